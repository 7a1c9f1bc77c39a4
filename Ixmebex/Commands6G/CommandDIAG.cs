/*
 * Sends DIAG with caller-supplied text and stores the address and text of the reply. getCommand
 * overwrites the address and text on the shared instance, which is registered with Receiver6G when
 * the class is first used. The outgoing string carries only the text, while the reply pattern
 * expects an address, a comma and then the text.
 */
using System;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandDIAG : GenericMsg
    {
        private static CommandDIAG s_Command;

        private CommandDIAG() { m_sName = "DIAG"; }
        static CommandDIAG()
        {
            s_Command = new CommandDIAG();
            Receiver6G.Add(s_Command);
        }
        public static CommandDIAG getCommand(string sAddress, string sParams)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("DIAG");
            InitDiag();
        }

        private void InitDiag()
        {
            // A match needs digits, a comma, at least one character and a trailing carriage
            // return.
            ParamSet ps = new ParamSet(">DIAG:(?<Address>[0-9]+),(?<Params>.+)\r", "Diagnostic Response");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }
        
        protected override string PrepareCommand(bool bDirect)
        {
            // bDirect is not consulted and no address or wakeup value is added; for example, text
            // T1 gives DIAG:T1.
            return String.Format("DIAG:{0}", m_sParams);
        }
        protected override bool SetParams(ParamSet ps)
        {
            bool error = HandleNoDataOrReply(ps);
            if (!error)
            {
                foreach (ParseCfgParam param in ps.m_lsParams)
                {
                    switch (param.m_sName)
                    {
                        case "Address":
                            m_sAddress = param.sValue;
                            break;

                        case "Params":
                            // The reply text replaces the text that was sent, so m_sParams must be
                            // set again through getCommand before resending.
                            m_sParams = param.sValue;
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
