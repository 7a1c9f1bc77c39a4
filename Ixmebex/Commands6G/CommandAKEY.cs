/*
 * Builds and parses the AKEY authentication exchange. A single shared instance is created and
 * passed to Receiver6G.Add when the type is first touched. getCommand gives that instance a device
 * address and key, and PrepareCommand runs the key through the native Combine104 routine to form
 * the outgoing text. When a reply matches the AKEY pattern, SetParams records the address and
 * reply text and sets isAuthenticated if that text contains ACCEPTED. Because the instance is
 * shared, each getCommand call overwrites the address and key left by an earlier caller.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandAKEY : GenericMsg
    {
        /// <summary>
        /// Set only from a parsed reply in SetParams. getCommand does not clear it, so it keeps its
        /// last value until the next matching reply.
        /// </summary>
        private bool m_bAuthenticated;
        private static CommandAKEY s_Command;
        /// <summary>
        /// Native routines from the Atcn library, bound by their exported entry names. Each takes
        /// an input string and writes its output into a StringBuilder buffer that the caller
        /// allocates.
        /// </summary>
        [DllImport("Atcn", CharSet = CharSet.Ansi, EntryPoint = "?Combine@@YGXPAD0@Z")]
        protected static extern void Combine(string k2, StringBuilder k3);
        [DllImport("Atcn", CharSet = CharSet.Ansi, EntryPoint = "?Combine104@@YGXPAD0@Z")]
        protected static extern void Combine104(string k2, StringBuilder k3);
        private string m_sKey = "";
        public bool isAuthenticated 
        {
            get { return m_bAuthenticated; }
        }

        private CommandAKEY() { m_sName = "AKEY"; }
        static CommandAKEY()
        {
            s_Command = new CommandAKEY();
            Receiver6G.Add(s_Command);
        }
        /// <summary>
        /// Returns the one shared instance after overwriting its address and key and clearing the
        /// reply text, so every caller reuses the same object.
        /// </summary>
        public static CommandAKEY getCommand(string sAddress, string sKey)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sKey = sKey;
            s_Command.m_sParams = "";
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("AKEY");
            InitAKEY();
        }

        private void InitAKEY()
        {
            // Address takes the leading digits and Params takes everything after them with no
            // separator in between, so the reply text starts with whatever character follows the
            // address.
            ParamSet ps = new ParamSet(">AKEY:(?<Address>[0-9]+)(?<Params>.+)", "Authentication Key Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        /// <summary>
        /// In direct mode the result holds only the uppercased native output, with no address.
        /// Otherwise the address and wakeup value come before the output, which is left in its
        /// original case. If the native call throws, the error is reported and an empty string is
        /// returned.
        /// </summary>
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            StringBuilder k3 = new StringBuilder(500);
            try
            {
                Combine104(m_sKey, k3);
                if (bDirect)
                {
                    sCmd = String.Format("AKEY:PK{1}", m_sAddress, k3.ToString().ToUpper());
                }
                else
                {
                    sCmd = String.Format("AKEY:{0};W{1},PK{2}", m_sAddress, GenericMsg.s_sWakeupValue, k3.ToString());
                }
                m_sParams = "";
            }
            catch (Exception ex)
            {
                Report(DbgLevel.dbgNormal, String.Format("Unable to access Security DLL - {0}", ex.ToString()));
            }
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam param in ps.m_lsParams)
                {
                    switch (param.m_sName)
                    {
                        case "Address":
                            m_sAddress = param.sValue;
                            break;

                        case "Params":
                            m_sParams = param.sValue;
                            // A case-sensitive substring test: any reply text holding ACCEPTED
                            // anywhere counts as authenticated, and everything else counts as not.
                            m_bAuthenticated = m_sParams.Contains("ACCEPTED");
                            break;
                    }
                }
                StopTimer();
                Notify();
                Completed();
            }
            return true;
        }
    }

}
