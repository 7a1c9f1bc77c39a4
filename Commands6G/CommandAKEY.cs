/*
 * Sends an AKEY request that carries a key and records whether the unit's reply reports
 * acceptance. The static constructor creates one shared instance and registers it with Receiver6G.
 * getCommand overwrites that instance's address and key. PrepareCommand passes the stored key
 * through the native Combine104 routine to build the outgoing text. SetParams copies the matched
 * reply fields back and sets the authenticated flag. Every caller gets the same instance, so a
 * second getCommand made before the first request is prepared replaces the first key.
 */
using System;
using System.Linq;
using System.Text;
using CommsLib6G;
using System.Runtime.InteropServices;

namespace Commands6G
{
    public class CommandAKEY : GenericMsg
    {
        private string m_sKey = "";
        private CommandAKEY()
        {
            m_sName = "AKEY";
        }
        static CommandAKEY()
        {
            s_Command = new CommandAKEY();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandAKEY s_Command;
        /// <summary>
        /// Clears m_sParams left over from the last reply before the instance is reused.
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

        [DllImport("Atcn", EntryPoint = "?Combine@@YGXPAD0@Z", CharSet = CharSet.Ansi)]
        public static extern void Combine(string k2, StringBuilder k3);

        [DllImport("Atcn", EntryPoint = "?Combine104@@YGXPAD0@Z", CharSet = CharSet.Ansi)]
        public static extern void Combine104(string k2, StringBuilder k3); 

        private bool m_bAuthenticated = false;
        public bool isAuthenticated { get { return m_bAuthenticated; } }
        private void InitAKEY()
        {
            ParamSet p = new ParamSet(">AKEY:(?<Address>[0-9]+)(?<Params>.+)", "Authentication Key Response");
            p.m_lsParams.Add(new ParseCfgParam("Address"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            // The native call writes its result into this buffer, which is created with a capacity
            // of 500 characters.
            StringBuilder sb = new StringBuilder(500);
            try
            {
                // If the native library cannot be loaded or the entry point is not found, the
                // exception is caught below, reported, and an empty command string is returned.
                Combine104(m_sKey, sb);
                if (bDirect)
                {
                    sCmd = String.Format("AKEY:PK{1}", m_sAddress, sb.ToString().ToUpper());
                }
                else
                {
                    sCmd = String.Format("AKEY:{0};W{1},PK{2}", m_sAddress, s_sWakeupValue, sb.ToString());
                }

                m_sParams = "";
            }
            catch (Exception exc)
            {
                Report(DbgLevel.DBG_ERROR, String.Format("Unable to access Security DLL - {0}", exc.ToString()));
            }
            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Address":
                            m_sAddress = p.sValue;
                            break;
                        case "Params":
                            m_sParams = p.sValue;
                            // This is a case-sensitive substring test. A reply such as
                            // >AKEY:12,ACCEPTED gives Params ",ACCEPTED" and sets the flag. Any
                            // reply without that word clears the flag.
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
