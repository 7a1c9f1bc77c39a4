/*
 * Sends STLG, which takes no parameters, and reads the %STAT status reply into its fields. Unlike
 * the other commands here, the single instance is created and added to Receiver6G on the first
 * getCommand call, not when the class loads. Any reply matching the pattern stores all ten fields,
 * after which Notify and Completed run; other replies go to the base class.
 */
using System;
using Ixmebex.CommsLib6G;


namespace Ixmebex.CommandsDAS
{
	public class CommandSTLG : MDFTResp
	{
		public string m_sLogStart;
		// STAT response parameters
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
		public int m_nMaxOffset = 10;
		// Var used during recording Logging Period
		public bool m_bTimeOut = false;
		public bool m_bLoggingOff = false;

		// only 1 will ever be defined!
		static private CommandSTLG s_CommandSTLG ;

		private CommandSTLG ()
		{
			// % response is just STAT
			m_sName = "STLG";
		}
		static CommandSTLG()
		{
		}
		public static CommandSTLG getCommand(string sAddress)
		{
			// Receiver6G only sees this command after the first call; later calls reuse the
			// instance and just change the address.
			if (s_CommandSTLG == null)
			{
				s_CommandSTLG = new CommandSTLG();
				Receiver6G.Add(s_CommandSTLG);
			}
			s_CommandSTLG.m_sAddress = sAddress;
			return s_CommandSTLG;
		}

		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSTAT();
		}

		private void InitSTAT()
		{
			// All ten fields take only digits and minus signs, so a reply with letters in MemSize,
			// MemUsed or Page does not match here.
			var msg = new ParamSet(
				@"%STAT,(?<Time>[0-9\-]+),(?<NextLog>[0-9\-]+),(?<LogPeriod>[0-9\-]+),(?<Jitter>[0-9\-]+),(?<SubLog>[0-9\-]+),(?<Wkul>[0-9\-]+),(?<MemSize>[0-9\-]+),(?<MemUsed>[0-9\-]+),(?<Page>[0-9\-]+),(?<Flags>[0-9\-]+)",
				"DAS Status Response");

			msg.m_lsParams.Add(new ParseCfgParam("Time"));
			msg.m_lsParams.Add(new ParseCfgParam("NextLog"));
			msg.m_lsParams.Add(new ParseCfgParam("LogPeriod"));
			msg.m_lsParams.Add(new ParseCfgParam("Jitter"));
			msg.m_lsParams.Add(new ParseCfgParam("SubLog"));
			msg.m_lsParams.Add(new ParseCfgParam("Wkul"));
			msg.m_lsParams.Add(new ParseCfgParam("MemSize"));
			msg.m_lsParams.Add(new ParseCfgParam("MemUsed"));
			msg.m_lsParams.Add(new ParseCfgParam("Page"));
			msg.m_lsParams.Add(new ParseCfgParam("Flags"));

			    m_lsRegEx.Add (msg);
		}

		protected override string PrepareCommand(bool bDirect)
		{
			ResetParams();
			var sCmd = "STLG";
			if (bDirect)
			{
				sCmd = string.Format("DCMD:{0}", sCmd);
			}
			else
			{
				sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, GenericMsg.s_sWakeupValue);
			}
			return sCmd;
		}

		protected override bool SetParams(ParamSet ps)
		{
			// No field is cleared before parsing; the pattern requires all ten groups, so a match
			// overwrites every one of them.
			bool isSet = false;
			foreach (ParseCfgParam item in ps.m_lsParams)
			{
				switch (item.m_sName)
				{
				case "Time":
					m_sCurrentTime = item.sValue;
					isSet = true;
					break;
				case "NextLog":
					m_sNextLog = item.sValue;
					break;
				case "LogPeriod":
					m_sLogPeriod = item.sValue;
					break;
				case "Jitter":
					m_sJitter = item.sValue;
					break;
				case "SubLog":
					m_sSubLog = item.sValue;
					break;
				case "Wkul":
					m_sWkul = item.sValue;
					break;
				case "MemSize":
					m_sMemSize = item.sValue;
					break;
				case "MemUsed":
					m_sMemUsed = item.sValue;
					break;
				case "Page":
					m_sPage = item.sValue;
					break;
				case "Flags":
					m_sFlags = item.sValue;
					break;
				}
			}
			if (isSet)
			{
				Notify ();
				Completed ();
			}
			else
			{
				isSet = base.SetParams (ps);
			}
			return isSet;
		}

	}
}
