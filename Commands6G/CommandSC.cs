/*
 * Builds "SC" command strings and parses their replies through one shared instance, which the
 * static constructor creates and passes to Receiver6G.Add. Callers pick a variant through one of
 * the getCommand overloads, which overwrite the shared fields. PrepareCommand turns those fields
 * into outgoing text, and SetParams writes a matched reply's fields back into the same instance,
 * including a new SC built from the trailing parameters. Every caller receives the same object, so
 * a second getCommand call replaces the fields of the first before they are prepared.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
    public class CommandSC : GenericMsg
	{
		/// <summary>
		/// eNone has no case in PrepareCommand and falls to the default branch, which appends the
		/// raw parameters only when there are any.
		/// </summary>
		public enum cmdVariants {eNone, eStore, eLock, eUnlock, eAddress};
        
        private static CommandSC s_Command;
        public SC SC = new SC("");
		/// <summary>
		/// Target of the non-direct prefix; the eAddress overload keeps it apart from m_sAddress,
		/// which then holds the new address.
		/// </summary>
		public string m_sOldAddress;
		public string m_sUID;
		public cmdVariants m_eCmd;

        private CommandSC()
            : base()
        {
            base.m_sName = "SC";
        }

        static CommandSC()
        {
            s_Command = new CommandSC();
            Receiver6G.Add(s_Command);
        }
        
        /// <summary>
        /// Selects eAddress, so PrepareCommand sends "AD" plus sAddress and sParams to sOldAddress.
        /// </summary>
        public static CommandSC getCommand(string sOldAddress, string sUid, string sAddress, string sParams)
        {
			s_Command.m_eCmd = cmdVariants.eAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_sAddress = sAddress;
			s_Command.m_sOldAddress = sOldAddress;
			s_Command.m_sUID = sUid;
            return s_Command;
        }

        public static CommandSC getCommand(string sAddress, string sUid, cmdVariants eCmd)
        {
            if (s_Command == null)
            {
                s_Command = new CommandSC();
                s_Command.Initialise();
                Receiver6G.Add(s_Command);
            }

            s_Command.m_eCmd = eCmd;
            s_Command.m_sAddress = sAddress;
            // Both addresses are the same here, so the prefix and the target agree.
            s_Command.m_sOldAddress = sAddress;
            s_Command.m_sUID = sUid;
			// Cleared so params left from an earlier eAddress call do not reach the default
			// branch.
			s_Command.m_sParams = "";
            return s_Command;
        }        
             
        protected override void InitCommandResponses()
        {
			InitNoReply("SC");
			InitSC();
        }

        private void InitSC()
        {
            // The reply must end in a carriage return; everything between the hexadecimal UID and
            // it becomes Params.
            ParamSet sc = new ParamSet(@">SC:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+)(?<Params>.+)\r", "Secure command Response");
            sc.m_lsParams.Add(new ParseCfgParam("Address"));
            sc.m_lsParams.Add(new ParseCfgParam("Uid"));
            sc.m_lsParams.Add(new ParseCfgParam("Params"));
            this.m_lsRegEx.Add(sc);
        }

        protected override string PrepareCommand(bool bDirect)
        {
			string sCmd = "SC:";
			if (!bDirect)
			{
				sCmd += m_sOldAddress + ",";
				// Example: m_sOldAddress "12", eLock and UID "AB" give "SC:12;W", the wakeup value
				// and ",UAB,LKD1"; in direct mode the same command is "SC:UAB,LKD1".
				sCmd = String.Format("SC:{0};W{1},", m_sOldAddress, GenericMsg.s_sWakeupValue );
			}
            switch (m_eCmd)
			{
    			case cmdVariants.eStore:
					sCmd = String.Format("{0}U{1},STR;CS;MS", sCmd, m_sUID);
					break;
    			case cmdVariants.eLock:
					sCmd = String.Format("{0}U{1},LKD1", sCmd, m_sUID);
					break;
    			case cmdVariants.eUnlock:
					sCmd = String.Format("{0}U{1},LKD0", sCmd, m_sUID);
					break;
    			case cmdVariants.eAddress:
					sCmd = String.Format("{0}U{1},AD{2},{3}", sCmd, m_sUID, m_sAddress, m_sParams);
					break;
				default:
					if (!String.IsNullOrEmpty(m_sParams))
					{
						sCmd = String.Format("{0}U{1},{2}", sCmd, m_sUID, m_sParams);
					}
					break;
			}
            // Params are cleared after each build, so preparing again without a fresh getCommand
            // sends no earlier parameter text.
            m_sParams = "";
            return sCmd;
        }

        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
                        case "Uid":
                            m_sUID = pcp.sValue;
                            break;
                        case "Params":
                            m_sParams = pcp.sValue;
                            // SC is replaced on each reply that has Params; otherwise it keeps the
                            // previous object.
                            SC = new SC(m_sParams);
                            break;
                    }
                }
                Notify();
                Completed();
            }
            // Returns true whether or not HandleNoDataOrReply reported a no-data or no-reply case.
            return true;
        }
    }
}
