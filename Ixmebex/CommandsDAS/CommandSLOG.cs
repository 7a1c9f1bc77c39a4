/*
 * Sends SLOG to set the logging start, period and extra parameters, or STAT to query status,
 * through one shared instance added to Receiver6G. Its name is "STAT", the reply type, for both
 * commands. The set overload of getCommand calls resetParams before setting m_bSet. PrepareCommand
 * calls resetParams again after formatting, so a repeat send falls back to a query unless
 * getCommand is called again. SetParams copies the ten status fields out of the reply.
 */
using System;
using Ixmebex.CommsLib6G;


namespace Ixmebex.CommandsDAS
{
	public class CommandSLOG : MDFTResp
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
		public bool m_bMemoryError = false;

		// only 1 will ever be defined!
		static protected CommandSLOG s_Command = new CommandSLOG ();

		protected CommandSLOG ()
		{
			// % response is just STAT
			m_sName = "STAT";
		}
		// need to be static so receiver6g can see them
		static CommandSLOG()
		{
			Receiver6G.Add(s_Command);
		}
		public static CommandSLOG getCommand(string sAddress, string sLogStart, string sPeriod, string sParams)
		{
			s_Command.resetParams();
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			s_Command.m_sLogStart = sLogStart;
			s_Command.m_sLogPeriod = sPeriod;
			s_Command.m_bSet = true;
			return s_Command;
		}
		public static CommandSLOG getCommand(string sAddress)
		{
			s_Command.resetParams();
			s_Command.m_sAddress = sAddress;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSTAT();
		}

		private void InitSTAT()
		{
			// MemSize, MemUsed and Page also allow lowercase letters; the other fields take only
			// digits and minus signs.
			var msg = new ParamSet(
 				@"%STAT,(?<Time>[0-9\-]+),(?<NextLog>[0-9\-]+),(?<LogPeriod>[0-9\-]+),(?<Jitter>[0-9\-]+),(?<SubLog>[0-9\-]+),(?<Wkul>[0-9\-]+),(?<MemSize>[a-z0-9\-]+),(?<MemUsed>[a-z0-9\-]+),(?<Page>[a-z0-9\-]+),(?<Flags>[0-9\-]+)",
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
			var sCmd = m_bSet ? "SLOG" : "STAT";
			if (m_bSet)
			{
				if (bDirect)
				{
					sCmd = string.Format("DCMD:{0}{1},{2},{3}", sCmd, m_sLogStart, m_sLogPeriod, m_sParams);
				}
				else
				{
					sCmd = string.Format("MDFT:{0};W{5},RS3|{1}{2},{3},{4}", m_sAddress, sCmd, m_sLogStart, m_sLogPeriod, m_sParams, GenericMsg.s_sWakeupValue);
				}
			}
			else
			{
				if (bDirect)
				{
					sCmd = string.Format("DCMD:{0}", sCmd);
				}
				else
				{
					sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sParams, GenericMsg.s_sWakeupValue);
				}
			}
			// Clears m_bSet, m_sParams and m_sLogPeriod once the text is built, so resending
			// without calling getCommand sends a plain STAT query.
			resetParams();
			return sCmd;
		}

		protected override bool SetParams(ParamSet ps)
		{
			bool isSet = false;
			foreach (ParseCfgParam item in ps.m_lsParams)
			{
				switch (item.m_sName)
				{
				// The pattern requires Time, so any matched %STAT reply sets isSet; only Notify
				// follows, with no Completed call.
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
					// CheckForMemoryError reads m_sMemSize before this assignment, so for MemSize
					// it sees the previous size. MemUsed and Page come later and see the new one,
					// so a reply with size "0" is flagged at the MemUsed step.
					m_sMemSize = CheckForMemoryError(item.sValue);
					break;
				case "MemUsed":
					m_sMemUsed = CheckForMemoryError(item.sValue);
					break;
				case "Page":
					m_sPage = CheckForMemoryError(item.sValue);
					break;
				case "Flags":
					m_sFlags = item.sValue;
					break;
				}
			}
			if (isSet)
			{
				Notify ();
			}
			else
			{
				isSet = base.SetParams (ps);
			}
			return isSet;
		}



		private string CheckForMemoryError(string s)
		{
			if (m_sMemSize == "0") {
				m_bMemoryError = true;
			}
			return s;
		}
		/// <summary>
		/// m_sMemSize and m_sLogStart are left unchanged, so the size from the last reply stays
		/// available to CheckForMemoryError.
		/// </summary>
		public void resetParams ()
		{
			m_sCurrentTime = "";
			m_sNextLog = "";
			m_sLogPeriod = "";
			m_sJitter = "";
			m_sSubLog = "";
			m_sWkul = "";
			// m_sMemSize - persistent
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
