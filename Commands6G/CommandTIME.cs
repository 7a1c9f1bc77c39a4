/*
 * Reads or sets a clock value at an address with a "TIME" command. The static constructor creates
 * a shared instance and passes it to Receiver6G.Add, and getCommand sets the address, the time
 * text and whether to set. Replies may carry a TD time or only the address. SetParams clears
 * m_sTime first, so an address-only reply leaves it empty.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
	public class CommandTIME : GenericMsg
	{
		private static CommandTIME s_Command;
		public string m_sTime;
		public bool m_bSet;

		private CommandTIME() : base()
		{
			m_sName = "TIME";
		}

		static CommandTIME()
		{
			s_Command = new CommandTIME();
			Receiver6G.Add(s_Command);
		}

		public static CommandTIME getCommand(string sAddress, string sTime, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sTime = sTime;
			s_Command.m_bSet = bSet;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			InitNoReply("TIME");
			InitTime();
			InitNoTime();
		}

		private void InitTime()
		{
			ParamSet ps4 = new ParamSet(">TIME:(?<Address>[0-9]+),TD(?<Time>[0-9./;]+)", "Real Time Clock Response");
			ps4.m_lsParams.Add(new ParseCfgParam("Address"));
			ps4.m_lsParams.Add(new ParseCfgParam("Time"));
			m_lsRegEx.Add(ps4);
		}

		private void InitNoTime()
		{
			// Not anchored at the end, so it also fits replies that do carry a TD part.
			ParamSet ps5 = new ParamSet(">TIME:(?<Address>[0-9]+)", "No Real time clock Response");
			ps5.m_lsParams.Add(new ParseCfgParam("Address"));
			m_lsRegEx.Add(ps5);
		}
        
		protected override string PrepareCommand(bool bDirect)
		{
            // Examples: a direct read gives "TIME:"; a non-direct set with address "4" and time
            // "1.2" gives "TIME:4;W", the wakeup value and ",TD1.2". The comma appears only when
            // both the prefix and the TD part are present.
            string sRet = String.Format("TIME:{0}{1}{2}{3}",
                bDirect ? "" : String.Format("{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue),
                (!bDirect && m_bSet) ? "," : "",
                m_bSet ? "TD" : "",
                m_bSet ? m_sTime : "");
            return sRet;

        }
        
        protected override bool SetParams(ParamSet ps)
		{
            // Cleared before the no-data check, so a no-reply result also leaves m_sTime empty.
            m_sTime = "";
            if (!HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;
                        case "Time":
                            m_sTime = pcp.sValue;
                            break;
                    }
                }
                Notify();
                Completed();
            }
			return true;
		}
	}
}
