/*
 * Queries or sets a DAS unit's clock with the STDT command and checks the time the unit reports
 * back. The static constructor creates the shared instance and registers it with Receiver6G, and
 * getCommand overwrites its address and set flag. A set request stamps the current UTC time into
 * the message. The %STDT reply stores the unit's time in m_sCurrentTime, and CheckResponse
 * compares it with the local clock.
 */
using System;
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandSTDT : MDFTResp
	{
		public string m_sCurrentTime;
		/// <summary>
		/// Largest allowed clock difference in seconds, compared strictly in CheckResponse.
		/// </summary>
		public int m_nMaxOffset = 10;

		static CommandSTDT s_Command = null;
		CommandSTDT()
			: base()
		{
			m_sName = "STDT";
		}

		//==================================================================================================================
		static CommandSTDT()
		{
			s_Command = new CommandSTDT();
			Receiver6G.Add(s_Command);
		}


		//==================================================================================================================
		public static CommandSTDT getCommand(string sAddress, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_bSet = bSet;
			return s_Command;
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSTDT();
		}

		//==================================================================================================================
		void InitSTDT()
		{
			ParamSet ps = new ParamSet("%STDT,(?<Time>[0-9]+)", "DAS Set Time Response");
			ps.m_lsParams.Add(new ParseCfgParam("Time"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			ResetParams();
			string sMsg = "STDT";
			if (m_bSet)
			{
				// The same string stays in m_sCurrentTime until a reply overwrites it.
				m_sCurrentTime = DasHelper.ConvertTimeToString(DateTime.UtcNow);
				sMsg += m_sCurrentTime;
			}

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
				sMsg = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sMsg, GenericMsg.s_sWakeupValue);
			}
			return sMsg;
		}

		//==================================================================================================================
		protected override bool SetParams(ParamSet ps)
		{
			bool bRes = false;

			// The base sees the reply first, whatever this method goes on to return.
			base.SetParams(ps); // MDFT response

			foreach (ParseCfgParam pcp in ps.m_lsParams)
			{
				switch (pcp.m_sName)
				{
					case "Time":
						m_sCurrentTime = pcp.sValue;
						bRes = true;
						break;
				}
			}
			if (bRes)
			{
				Notify(); // used to process response
				Completed();
			}
			return bRes;
		}

		//==================================================================================================================
		public bool CheckResponse(ref string sError)
		{
			TimeSpan ts;
			DateTime dtUnit;
			bool bTimeOK = true;
			if (bTimeOK)
			{
				if (ConvertStringToDT(m_sCurrentTime, out dtUnit))
				{
					// The difference is positive when the unit is ahead of the local UTC clock.
					ts = dtUnit - DateTime.UtcNow;
					// Convert.ToInt32 rounds to the nearest integer, so 9.6 s becomes 10 and fails
					// the default limit of 10, while 9.4 s becomes 9 and passes.
					int nSecsOffset = Convert.ToInt32(ts.TotalSeconds);
					bTimeOK = Math.Abs(nSecsOffset) < m_nMaxOffset;
					// The message is filled in on success too, so callers can report the
					// difference either way.
					sError = string.Format("Unit time difference {0} seconds", nSecsOffset);
				}
				else
				{
					sError = "Unit Time not set";
					bTimeOK = false;
				}
			}
			return bTimeOK;
		}
	}
}
