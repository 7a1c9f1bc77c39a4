/*
 * Sends a DAS unit either a status query (STAT) or a logging setup (SLOG with start, period and
 * extra parameters), and parses the %STAT status reply into public string fields. The static
 * constructor builds one shared instance and registers it with Receiver6G. Both getCommand
 * overloads call resetParams first, so values from a previous exchange do not carry into the next
 * request. PrepareCommand picks the message form from the set flag, the direct flag and the DCMD
 * setting, then calls resetParams again once the message is built.
 */
using System;
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandSLOG : MDFTResp
	{
		public string m_sLogStart;
		public string m_sCurrentTime;
		public string m_sNextLog;
		public string m_sLogPeriod;
		public string m_sJitter;
		public string m_sSubLog;
		public string m_sWkul;
		public string m_sMemSize;
		public string m_sMemUsed;
		public string m_sPage;
		public string m_sFlags;
		public bool m_bTimeOut;
		public bool m_bLoggingOff;
		public bool m_bMemoryError;

		public int m_nMaxOffset = 10;

		protected static CommandSLOG s_Command;
		protected CommandSLOG()
			: base()
		{
			m_sName = "STAT";
		}

		//==================================================================================================================
		static CommandSLOG()
		{
			s_Command = new CommandSLOG();
			Receiver6G.Add(s_Command);
		}


		//==================================================================================================================
		public static CommandSLOG getCommand(string sAddress, string sLogStart, string sPeriod, string sParams)
		{
			// The reset comes first so that the values assigned below are not wiped.
			s_Command.resetParams();
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			s_Command.m_sLogStart = sLogStart;
			s_Command.m_sLogPeriod = sPeriod;
			s_Command.m_bSet = true;
			return s_Command;
		}
		
		//==================================================================================================================
		public static CommandSLOG getCommand(string sAddress)
		{
			// The reset leaves m_bSet false, so this overload always yields a STAT query.
			s_Command.resetParams();
			s_Command.m_sAddress = sAddress;
			return s_Command;
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSTAT();
		}

		//==================================================================================================================
		void InitSTAT()
		{
			// MemSize, MemUsed and Page also accept lowercase letters, while the other fields take
			// only digits and minus signs.
			ParamSet ps = new ParamSet("%STAT,(?<Time>[0-9\\-]+),(?<NextLog>[0-9\\-]+),(?<LogPeriod>[0-9\\-]+),(?<Jitter>[0-9\\-]+),(?<SubLog>[0-9\\-]+),(?<Wkul>[0-9\\-]+),(?<MemSize>[a-z0-9\\-]+),(?<MemUsed>[a-z0-9\\-]+),(?<Page>[a-z0-9\\-]+),(?<Flags>[0-9\\-]+)",
				"DAS Status Response");
			ps.m_lsParams.Add(new ParseCfgParam("Time"));
			ps.m_lsParams.Add(new ParseCfgParam("NextLog"));
			ps.m_lsParams.Add(new ParseCfgParam("LogPeriod"));
			ps.m_lsParams.Add(new ParseCfgParam("Jitter"));
			ps.m_lsParams.Add(new ParseCfgParam("SubLog"));
			ps.m_lsParams.Add(new ParseCfgParam("Wkul"));
			ps.m_lsParams.Add(new ParseCfgParam("MemSize"));
			ps.m_lsParams.Add(new ParseCfgParam("MemUsed"));
			ps.m_lsParams.Add(new ParseCfgParam("Page"));
			ps.m_lsParams.Add(new ParseCfgParam("Flags"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			ResetParams();
			string sMsg = m_bSet ? "SLOG" : "STAT";
			if (m_bSet)
			{
				if (bDirect)
				{
					// NB: the Set command does not have Line ending!
					if (MDFTResp.s_bUsingDCMD)
					{
						// Example: with DCMD off, start "100", period "60" and params "1", the
						// message is "#88,SLOG100,60,1".
						sMsg = string.Format("DCMD:{0}{1},{2},{3}", sMsg, m_sLogStart, m_sLogPeriod, m_sParams);
					}
					else
					{
						sMsg = string.Format("#88,{0}{1},{2},{3}", sMsg, m_sLogStart, m_sLogPeriod, m_sParams);
					}
				}
				else
				{
					sMsg = string.Format("MDFT:{0};W{5},RS3|{1}{2},{3},{4}", m_sAddress, sMsg, m_sLogStart, m_sLogPeriod, m_sParams,
						GenericMsg.s_sWakeupValue);
				}
			}
			else
			{
				if (bDirect)
				{
					if (MDFTResp.s_bUsingDCMD)
					{
						sMsg = string.Format("DCMD:{0}", sMsg);
					}
					else
					{
						sMsg = string.Format("#88,{0}", sMsg);
					}
				}
				else
				{
					// A query still appends m_sParams; after getCommand(sAddress) it is empty, so
					// the message ends in STAT.
					sMsg = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sMsg, m_sParams, GenericMsg.s_sWakeupValue);

				}
			}
			// The request fields and m_bSet are cleared only after they have been formatted into
			// sMsg, so the next PrepareCommand sends a query unless getCommand sets them again.
			resetParams();
			return sMsg;
		}

		//==================================================================================================================
		protected override bool SetParams(ParamSet ps)
		{
			bool bRes = false;
			foreach (ParseCfgParam pcp in ps.m_lsParams)
			{
				switch (pcp.m_sName)
				{
					// Time is required by the pattern, so every match on this set reaches here and
					// marks the reply as handled.
					case "Time":
						m_sCurrentTime = pcp.sValue;
						bRes = true;
						break;
					case "NextLog":
						m_sNextLog = pcp.sValue;
						break;
					case "LogPeriod":
						m_sLogPeriod = pcp.sValue;
						break;
					case "Jitter":
						m_sJitter = pcp.sValue;
						break;
					case "SubLog":
						m_sSubLog = pcp.sValue;
						break;
					case "Wkul":
						m_sWkul = pcp.sValue;
						break;
					case "MemSize":
						m_sMemSize = CheckForMemoryError(pcp.sValue);

						break;
					case "MemUsed":
						m_sMemUsed = CheckForMemoryError(pcp.sValue);
						break;
					case "Page":
						m_sPage = CheckForMemoryError(pcp.sValue);
						break;
					case "Flags":
						m_sFlags = pcp.sValue;
						break;
				}
			}
			// Only Notify is called here, not Completed, unlike in CommandSTLG and CommandSCNF.
			if (bRes)
			{
				Notify(); // used to process response
			}
			else
			{
				bRes = base.SetParams(ps); // MDFT response
			}
			return bRes;
		}

		//==================================================================================================================
		private string CheckForMemoryError(string s)
		{
			// This reads the m_sMemSize field as it stands at the call, not the value passed in.
			// In the MemSize case that is the value from before the assignment, and resetParams
			// does not clear m_sMemSize.
			if (m_sMemSize == "0")
			{
				m_bMemoryError = true;
			}
			// The value is returned unchanged, so the fields hold the raw reply text.
			return s;
		}

		//==================================================================================================================
		public void resetParams()
		{
			// Resets every request and reply field except m_sLogStart and m_sMemSize.
			m_sCurrentTime = "";
			m_sNextLog = "";
			m_sLogPeriod = "";
			m_sJitter = "";
			m_sSubLog = "";
			m_sWkul = "";
			m_sMemUsed = "";
			m_sPage = "";
			m_sFlags = "";
			m_sParams = "";
			m_bLoggingOff = false;
			m_bTimeOut = false;
			m_bMemoryError = false;
			m_bSet = false;
		}
	}
}
