/*
 * Builds REL release commands for one addressed unit and parses three shapes of REL reply back
 * into one shared instance. The static constructor creates a single instance and registers it with
 * Receiver6G. Each getCommand call overwrites that instance's address, UID, release number and
 * variant and returns it, so every caller shares one set of fields and a new request replaces the
 * previous one. PrepareCommand turns those fields into the outgoing text. SetParams loads the
 * matched reply fields, then either fires the progress subscribers or calls Notify, and calls
 * Completed only when m_bDone is set.
 */
using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandREL : GenericMsg
    {
        public string m_sUID;
        public cmdVariants m_eCmd;
        /// <summary>
        /// -1 means no release number, and PrepareCommand then leaves out the RL field; a parsed
        /// RelNum replaces this value only when it reads as an integer.
        /// </summary>
        public int m_nRelNum = -1;
        public bool m_bDone;
        public string m_sType = "";
        public string m_sProgress = "";
        public string m_sAction = "";
        /// <summary>
        /// The upper-case names are aliases that share values with the e-prefixed members, so
        /// STATUS is eNone and is sent with no action suffix; eAbort has no alias.
        /// </summary>
        public enum cmdVariants
        {
            eNone, eArm, eOpen, eClose, eFopen, eFclose, eAbort, eJig,
            STATUS = eNone, ARM = eArm, OPEN = eOpen, CLOSED = eClose, OPEN_CHANNEL = eFopen,
            CLOSED_CHANNEL = eFclose, JIGGLE = eJig
        }
        /// <summary>
        /// Multicast delegate: SubscribeToProgress combines handlers into it, and FireProgress
        /// invokes all of them with this instance whenever a reply carries a Progress value.
        /// </summary>
        Action<CommandREL> m_actProgress;
        public void SubscribeToProgress(Action<CommandREL> act)
        {
            m_actProgress += act;
        }
        public void UnsubscribeToProgress(Action<CommandREL> act)
        {
            if (m_actProgress != null)
            {
                m_actProgress -= act;
            }
        }
        protected void FireProgress()
        {
            if (m_actProgress != null)
            {
                m_actProgress(this);
            }
        }

        static CommandREL s_Command;
        private CommandREL() { m_sName = "REL"; }

        static CommandREL()
        {
            s_Command = new CommandREL();
            Receiver6G.Add(s_Command);
        }

        public static CommandREL getCommand(string sAddress, string sUid, int nRelease, cmdVariants eCmd)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sUID = sUid;
            s_Command.m_nRelNum = nRelease;
            s_Command.m_eCmd = eCmd;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("REL");
            InitREL();
            InitRELProgress();
            InitRelNone();
        }

        private void InitRelNone()
        {
            // Catch-all reply: an address and UID followed by anything, which fills only Address,
            // Uid and Params.
            ParamSet ps = new ParamSet(
                ">REL:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+),(?<Params>.+)", "Release Response none");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }
        private void InitREL()
        {
            // Full release reply: address, hex UID, an optional upper-case action, one release
            // digit from 1 to 9, a type word, then the rest as Params. For example
            // '>REL:12,U1A2B,ARM,RL2,ABC,x' gives Action ARM, RelNum 2, Type ABC and Params x.
            ParamSet ps = new ParamSet(
                ">REL:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+)(,(?<Action>[A-Z_]+))?,RL(?<RelNum>[1-9]),(?<Type>[A-Z]+)(,)?(?<Params>.+)", 
                "Release Response");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Action"));
            ps.m_lsParams.Add(new ParseCfgParam("RelNum"));
            ps.m_lsParams.Add(new ParseCfgParam("Type"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }

        private void InitRELProgress()
        {
            // A RELEASING line carries no UID; filling Progress from it is what sends SetParams to
            // FireProgress rather than Notify.
            ParamSet ps = new ParamSet(
                ">REL:(?<Address>[0-9]+),(?<Progress>RELEASING)(?<Params>.+)",
                "Release Progress");
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Progress"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            // Direct sends carry only the UID; otherwise the address and wakeup prefix are added.
            // Example: UID 1A2B, release 2 and eArm give 'REL:U1A2B,RL2,ARM' when direct, or
            // 'REL:12;W' plus the wakeup value plus ',U1A2B,RL2,ARM' for address 12.
            string sCommand = String.Format("REL:U{0}", m_sUID);
            if (!bDirect)
            {
                sCommand = String.Format("REL:{0};W{1},U{2}", m_sAddress, s_sWakeupValue, m_sUID);
            }
            if (m_nRelNum != -1)
            {
                sCommand += String.Format(",RL{0}", m_nRelNum);
            }
            switch (m_eCmd)
            {
                case cmdVariants.eAbort:
                    sCommand += String.Format(",ABORT");
                    break;
                case cmdVariants.eArm:
                    sCommand += String.Format(",ARM");
                    break;
                case cmdVariants.eClose:
                    sCommand += String.Format(",CLOSE");
                    break;
                case cmdVariants.eFclose:
                    sCommand += String.Format(",FCLOSE");
                    break;
                case cmdVariants.eFopen:
                    sCommand += String.Format(",FOPEN");
                    break;
                case cmdVariants.eJig:
                    sCommand += String.Format(",JIG");
                    break;
                case cmdVariants.eOpen:
                    sCommand += String.Format(",OPEN");
                    break;
                // eNone (STATUS) adds no action, so the unit receives only its UID, the optional
                // release number and, when not direct, the address prefix.
                case cmdVariants.eNone:
                    break;
            }
            return sCommand;
        }

        protected void ResetParams()
        {
            m_sType = "";
            m_sProgress = "";
            m_sParams = "";
        }
        protected override bool SetParams(ParamSet ps)
        {
            // Type, Progress and Params are cleared for every reply, so a plain reply that follows
            // a progress line does not fire progress again. Action, UID and RelNum keep their
            // earlier values when a reply omits them.
            ResetParams();
            if (HandleNoDataOrReply(ps) == false)
            {
                Int32 l_nVal;
                foreach (ParseCfgParam pi in ps.m_lsParams)
                {
                    switch (pi.m_sName)
                    {
                        case "Address": m_sAddress = pi.sValue; break;
                        case "Uid": m_sUID = pi.sValue; break;
                        case "RelNum": if (Int32.TryParse(pi.sValue, out l_nVal)) { m_nRelNum = l_nVal; } break;
                        case "Type": m_sType = pi.sValue; break;
                        case "Progress": m_sProgress = pi.sValue; break;
                        case "Params": m_sParams = pi.sValue; break;
                        case "Action": m_sAction = pi.sValue; break;
                    }
                }
                // A non-empty Progress means the RELEASING pattern matched; that path informs only
                // the subscribers and skips Notify.
                if (!String.IsNullOrEmpty(m_sProgress))
                {
                    FireProgress();
                }
                else
                {
                    Notify();
                }
                if (m_bDone)
                {
                    Completed();
                }
            }
            return true;
        }
    }
}
