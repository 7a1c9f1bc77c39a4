/*
 * Drives a numbered release on a device identified by address and UID, and reports both interim
 * progress and final replies. getCommand sets the address, UID, release number and action on the
 * one shared instance, and PrepareCommand turns them into REL text with an optional RL number and
 * an action keyword. Three reply patterns are registered. SetParams clears the per-reply fields,
 * copies the captured groups, and then calls FireProgress for a RELEASING reply or Notify
 * otherwise. Completed runs only when the public m_bDone flag is true.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandREL : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //
        private Action<CommandREL> m_actProgress;
        private static CommandREL s_Command;
        public String m_sUID;
        /// <summary>
        /// Chooses the keyword that PrepareCommand appends; eNone appends nothing.
        /// </summary>
        public cmdVariants m_eCmd;
        public enum cmdVariants {
            eNone,
            eArm,
            eOpen,
            eClose,
            eFopen,
            eFclose,
            eAbort,
            eJig
        };
     

        /// <summary>
        /// Handlers are combined into one multicast delegate, so adding the same handler twice
        /// makes it run twice for each progress reply.
        /// </summary>
        public void SubscribeToProgress(Action<CommandREL> act)
        {
            m_actProgress += act;
        }

        /// <summary>
        /// Removing a handler that was never added leaves the delegate unchanged.
        /// </summary>
        public void UnsubscribeToProgress(Action<CommandREL> act)
        {
            if (m_actProgress != null)
                m_actProgress -= act;
        }

        /// <summary>
        /// Runs every subscriber with this instance, so subscribers read m_sProgress and m_sParams
        /// from the shared fields.
        /// </summary>
        protected void FireProgress()
        {
            if (m_actProgress != null)
                m_actProgress(this);
        }

        /// <summary>
        /// -1 means no RL part is sent; a reply's RelNum overwrites it.
        /// </summary>
        public int m_nRelNum = -1;
        public String m_sType = "";
        public String m_sProgress = "";
        public String m_sAction = "";
        /// <summary>
        /// This class never assigns it; SetParams calls Completed only while it is true.
        /// </summary>
        public bool m_bDone;

        private CommandREL() : base()
        {
            m_sName = "REL";
        }
        static CommandREL()
        {
            s_Command = new CommandREL();
            Receiver6G.Add(s_Command);
        }
        public static CommandREL getCommand(String sAddress,  String sUid, int nRelease,cmdVariants eCmd)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sUID = sUid;
            s_Command.m_nRelNum = nRelease;
            s_Command.m_eCmd = eCmd;
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation
        
        protected override void InitCommandResponses()
        {
            base.InitNoReply("REL");	// Command acknowledge				  
            InitREL();		// Command Response
            InitRELProgress();
            InitRelNone();
        }

        private void InitRelNone()
        {
            // Matches any REL reply that has an address and a UID followed by text, with Params
            // taking the rest unparsed. It has no Action, RelNum or Type group, so m_sAction and
            // m_nRelNum keep their earlier values and m_sType stays empty after ResetParams.
            ParamSet ps = new ParamSet(			// For the response from RFIDA modem
               @">REL:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+),(?<Params>.+)",
               "Release Response none"						// Name
           );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }

        private void InitREL()
        {
            // Action is optional and made of uppercase letters and underscores, RL takes a single
            // digit from 1 to 9, and Type is an uppercase word followed by an optional comma
            // before Params.
            ParamSet ps = new ParamSet(			// For the response from RFIDA modem
               @">REL:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+)(,(?<Action>[A-Z_]+))?,RL(?<RelNum>[1-9]),(?<Type>[A-Z]+)(,)?(?<Params>.+)",
               "Release Response"						// Name
           );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Uid"));
            ps.m_lsParams.Add(new ParseCfgParam("Action"));
            ps.m_lsParams.Add(new ParseCfgParam("RelNum"));
            ps.m_lsParams.Add(new ParseCfgParam("Type"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }

        private void InitRELProgress()
        {
            // Params must hold at least one character after RELEASING.
            ParamSet ps = new ParamSet(			// For the response from RFIDA modem
               @">REL:(?<Address>[0-9]+),(?<Progress>RELEASING)(?<Params>.+)",
               "Release Progress"						// Name
           );
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Progress"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }

        #endregion

        // ============================================================================================
        #region Formulate Messages
        /// <summary>
        /// Creates Command for TX.
        /// </summary>
        protected override String PrepareCommand(Boolean bDirect)
        {
            // A direct send is REL:U plus the UID. A relayed send with address "3", UID "0A1B",
            // release 2 and eOpen gives REL:3;W, then s_sWakeupValue, then ,U0A1B,RL2,OPEN.
            String result = String.Format("REL:U{0}", m_sUID);
           

            if (!bDirect)
            {
                result = String.Format("REL:{0};W{1},U{2}",m_sAddress,s_sWakeupValue,m_sUID);
            }
            // RL is left out only when m_nRelNum is exactly -1.
            if (m_nRelNum != -1)
                result += String.Format(",RL{0}",m_nRelNum);
          switch(m_eCmd){
              case cmdVariants.eAbort:
                  result += ",ABORT";
                  break;
              case cmdVariants.eArm:
                  result += ",ARM";
                  break;
              case cmdVariants.eClose:
                  result += ",CLOSE";
                  break;
              case cmdVariants.eFclose:
                  result += ",FCLOSE";
                  break;
              case cmdVariants.eFopen:
                  result += ",FOPEN";
                  break;
              case cmdVariants.eJig:
                  result += ",JIG";
                  break;
              case cmdVariants.eOpen:
                  result += ",OPEN";
                  break;
          }
            return (result);
        }
        /// <summary>
        /// m_sAction and m_nRelNum are not reset, so a reply without those groups keeps the
        /// previous values.
        /// </summary>
        protected void ResetParams()
        {
            m_sType = "";
            m_sProgress = "";
            m_sParams = "";
        }
        protected override bool SetParams(ParamSet ps)
        {
            // Cleared before the HandleNoDataOrReply check, so m_sProgress is empty even when no
            // values are copied.
            ResetParams();
            bool bRet;

            bRet = HandleNoDataOrReply(ps);
            if (!bRet)
            {
                // For multi-response responses, parameters are not necessarily in order
                // The following syntax (Very similar to a Hash Map) allows pot-luck parameters
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    int nRelNum;
                    switch (pcp.m_sName)
                    {

                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
                        case "Uid":
                            m_sUID = pcp.sValue;
                            break;
                        case "RelNum":
                            // A value that fails to parse leaves m_nRelNum unchanged.
                            if (!int.TryParse(pcp.sValue, out nRelNum))
                                break;
                            m_nRelNum = nRelNum;
                            break;
                        case "Type":
                            m_sType = pcp.sValue;
                            break;
                        case "Progress":
                            m_sProgress = pcp.sValue;
                            break;
                        case "Params":
                            m_sParams = pcp.sValue;
                            break;
                        case "Action":
                            m_sAction = pcp.sValue;
                            break;
                    } // switch
                } // foreach
                // A non-empty m_sProgress, which only the RELEASING pattern supplies, sends the
                // reply to progress subscribers in place of Notify.
                if (!String.IsNullOrEmpty(m_sProgress))
                   FireProgress();
                else
                    Notify();								// Call Calling object or event callback
                // Completed depends on m_bDone, not on which reply arrived.
                if (m_bDone)
                    Completed();							// Call Flagged for removal - sequential listing
            } //if
            return (true);
        }
        #endregion
        // ============================================================================================

    }
}
