/*
 * Sends the fixed SID query and reads the reply into Recognised, ID and isUSB on a single static
 * instance registered with Receiver6G. SetParams stores these values and then calls Notify and
 * Completed.
 */
using Ixmebex.CommsLib6G;


namespace Ixmebex.Commands6G
{
    public class CommandSID : GenericMsg
    {
        public bool Recognised { get; private set; }
        public string ID { get; private set; }
        public bool isUSB { get; private set; }

        static CommandSID s_Command;
        private CommandSID(string sName) { m_sName = sName; }

        static CommandSID()
        {
            s_Command = new CommandSID("SID");
            Receiver6G.Add(s_Command);
        }

        public static CommandSID getCommand()
        {
            return s_Command;
        }

        protected override string PrepareCommand(bool bDirect)
        {
            

            // The text is the same whether or not bDirect is set; no address or wakeup value is
            // used.
            return "SID";
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (HandleNoDataOrReply(ps) == false)
            {
                foreach (ParseCfgParam pi in ps.m_lsParams)
                {
                    switch (pi.m_sName)
                    {
                        // Recognised is true only when ':' follows SID, and a '?' gives false.
                        // Example: '>SID:123;USB' gives Recognised true, ID 123 and isUSB true.
                        case "Recognised": Recognised = (pi.sValue == ":"); break;
                        case "ID": ID = pi.sValue; break;
                        case "PortType": isUSB = (pi.sValue == "USB"); break;
                    }
                }
                Notify();
                Completed();
            }
            return true;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("SID");
            InitSID();
        }

        private void InitSID()
        {
            // ID and port type are optional, so '>SID?' on its own matches.
            ParamSet ps = new ParamSet(
                ">SID(?<Recognised>[?:])(?<ID>[0-9]+)?;?(?<PortType>RS232|USB)?",
                "Stream ID Response");
            ps.m_lsParams.Add(new ParseCfgParam("Recognised"));
            ps.m_lsParams.Add(new ParseCfgParam("ID"));
            ps.m_lsParams.Add(new ParseCfgParam("PortType"));
            m_lsRegEx.Add(ps);
        }
    }
}
