/*
 * Sends the STLG command to a DAS unit, directly or wrapped in MDFT for an address, and parses the
 * %STAT status reply into public string fields. Unlike most commands here, the shared instance is
 * created and registered with Receiver6G lazily, on the first getCommand call. When the reply
 * carries a time field, SetParams notifies listeners and completes the command; other patterns are
 * passed to the MDFTResp base.
 */
using System;
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandSTLG : MDFTResp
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

		public int m_nMaxOffset = 10;

		static CommandSTLG s_CommandSTLG;
		CommandSTLG()
			: base()
		{
			m_sName = "STLG";
		}

		//==================================================================================================================
		public static CommandSTLG getCommand(string sAddress)
		{
			// Nothing is registered with the receiver until the first call.
			if (s_CommandSTLG == null)
			{
				s_CommandSTLG = new CommandSTLG();
				Receiver6G.Add(s_CommandSTLG);
			}
			s_CommandSTLG.m_sAddress = sAddress;
			return s_CommandSTLG;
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
			// Every field, including MemSize, MemUsed and Page, accepts only digits and minus
			// signs, so a reply with letters in those fields does not match here.
			ParamSet ps = new ParamSet(@"%STAT,(?<Time>[0-9\-]+),(?<NextLog>[0-9\-]+),(?<LogPeriod>[0-9\-]+),(?<Jitter>[0-9\-]+),(?<SubLog>[0-9\-]+),(?<Wkul>[0-9\-]+),(?<MemSize>[0-9\-]+),(?<MemUsed>[0-9\-]+),(?<Page>[0-9\-]+),(?<Flags>[0-9\-]+)",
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
			// The message carries no parameters, so only the prefix, address and wakeup value
			// vary.
			string sMsg = "STLG";
			ResetParams();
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
				// The resulting form is MDFT:{address};W{wakeup},RS3|STLG.
				sMsg = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sMsg, GenericMsg.s_sWakeupValue);
			}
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
					case "Time":
						// Time is mandatory in the pattern, so every match on this set completes
						// the command below.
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
						// Values are stored as received, without the memory-error check that
						// CommandSLOG makes.
						m_sMemSize = pcp.sValue;
						break;
					case "MemUsed":
						m_sMemUsed = pcp.sValue;
						break;
					case "Page":
						m_sPage = pcp.sValue;
						break;
					case "Flags":
						m_sFlags = pcp.sValue;
						break;
				}
			}
			if (bRes)
			{
				Notify(); // used to process response
				Completed();
			}
			else
			{
				bRes = base.SetParams(ps); // MDFT response
			}
			return bRes;
		}
	}
}
