/*
 * Sets the unit's clock to the local time, or reads it back, through one shared instance added to
 * Receiver6G, then checks the reported time against the local clock. PrepareCommand stamps the
 * time only when m_bSet is true. SetParams takes Time from the %STDT reply, and CheckResponse
 * compares it with the local clock.
 */
using System;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;

namespace Ixmebex.CommandsDAS
{
	public class CommandSTDT : MDFTResp
	{
		///#STDT,TTTTTTTT Set DAS Time
		public string m_sCurrentTime;
		public int m_nMaxOffset = 10;

		// only 1 will ever be defined!
		static CommandSTDT s_Command = new CommandSTDT ();

		private CommandSTDT ()
		{
			m_sName = "STDT";
		}

		// need to be static so receiver6g can see them
		static CommandSTDT()
		{
			Receiver6G.Add(s_Command);
		}
		public static CommandSTDT getCommand(string sAddress, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_bSet = bSet;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSTDT();
		}

		private void InitSTDT()
		{
			ParamSet RxRegEx0 = new ParamSet(@"%STDT,(?<Time>[0-9]+)", "DAS Set Time Response");

			RxRegEx0.m_lsParams.Add(new ParseCfgParam("Time"));

			m_lsRegEx.Add (RxRegEx0);
		}

		protected override string PrepareCommand(bool bDirect)
		{
			ResetParams();
			var sCmd = "STDT";
			if (m_bSet)
			{
				// The time is taken when the command text is built, and it stays in m_sCurrentTime
				// until a reply overwrites it.
				m_sCurrentTime = DasHelper.ConvertTimeToString(GenericWriter.getNow());
				sCmd += m_sCurrentTime;
			}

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

		// still check for errors / warnings / hardware errors
		protected override bool SetParams(ParamSet ps)
		{
			bool isSet = false;
			// Runs the base handling first on every reply, so error and warning replies are still
			// processed.
			base.SetParams(ps);
			foreach (ParseCfgParam item in ps.m_lsParams)
			{
				switch (item.m_sName)
				{
				case "Time":
					m_sCurrentTime = item.sValue;
					isSet = true;
					break;
				}
			}
			if (isSet)
			{
				Notify ();
				Completed ();
			}
			return isSet;
		}

		// check time is good to compare against our time
		public bool CheckResponse(ref string sError)
		{
			var isOk = true;
			if (isOk)
			{
				DateTime dtOtherDateTime;
				if (ConvertStringToDT(m_sCurrentTime, out dtOtherDateTime))
				{
					// A positive value means the unit is ahead. For example, a unit 12 s behind
					// gives -12, and 12 is not under the 10 s limit, so the check fails; sError
					// gets the offset either way.
					TimeSpan timeDifference = dtOtherDateTime - GenericWriter.getNow();

					int nOffset = Convert.ToInt32(timeDifference.TotalSeconds);
					isOk = Math.Abs(nOffset) < m_nMaxOffset;
					sError = string.Format("Unit time difference {0} seconds", nOffset);
				}
				else
				{
					sError = "Unit Time not set";
					isOk = false;
				}
			}
			return isOk;
		}
	}
}
