/*
 * Sends any caller-given command text with parameters to a DAS unit, raw in direct mode or wrapped
 * in MDFT for an address, and captures the text after the percent sign of the reply. The static
 * constructor registers the shared instance with Receiver6G. SetParams stops the timer and
 * notifies listeners but does not complete the command; the caller ends it through
 * CommandCompleted.
 */
using CommsLib6G;
namespace CommandsDAS
{
	public class CommandsAny : MDFTResp
	{
		public string m_sCmd;
		static CommandsAny s_Command;
		/// <summary>
		/// Kept so that SetParams can tell its own pattern from the base MDFT patterns by
		/// reference.
		/// </summary>
		ParamSet m_psCustom;
		CommandsAny()
			: base()
		{
			m_sName = "CustomDasCmd";
		}

		//==================================================================================================================
		static CommandsAny()
		{
			s_Command = new CommandsAny();
			Receiver6G.Add(s_Command);
		}


		//==================================================================================================================
		public static CommandsAny getCommand(string sCmd, string sAddress, string sParams)
		{
			s_Command.m_sCmd = sCmd;
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			return s_Command;
		}

		//==================================================================================================================
		public static void CommandCompleted()
		{
			// Marks the shared instance complete, then runs the normal completion path.
			s_Command.setComplete(true);
			s_Command.Completed();
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitCmd();
		}

		//==================================================================================================================
		void InitCmd()
		{
			// MDFT:FFFF;W60,RS3|%Params
			ParamSet ps = new ParamSet(@"(?<Percent>%)(?<Params>[0-9A-Z,;\-_/.]+)?", "Custom DAS Command Response");
			// The Params group is optional, so a bare percent sign still matches this set.
			ps.m_lsParams.Add(new ParseCfgParam("Percent"));
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_psCustom = ps;
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			string sMsg = "";
			ResetParams();
			if (bDirect)
			{
				// Direct mode sends the command and parameters with no #88, or DCMD: prefix.
				sMsg = string.Format("{0}{1}", m_sCmd, m_sParams);
			}
			else
			{
				// The wakeup value is the second argument here, but the result has the same form
				// as the other commands: MDFT:{address};W{wakeup},RS3|{command}{params}.
				sMsg = string.Format("MDFT:{0};W{1},RS3|{2}{3}", m_sAddress, GenericMsg.s_sWakeupValue, m_sCmd, m_sParams);
			}
			Report(DbgLevel.Debug, string.Format("Command: {0} Prepared", m_sName));
			return sMsg;
		}

		//==================================================================================================================
		protected override bool SetParams(ParamSet ps)
		{
			Report(DbgLevel.Debug, string.Format("Command: {0} SetParams ({1})", m_sName, m_sData));
			if (ps != m_psCustom)
				return base.SetParams(ps);
			foreach (ParseCfgParam pcp in ps.m_lsParams)
			{
				switch (pcp.m_sName)
				{
					case "Address":
						m_sAddress = pcp.sValue;
						break;
					case "Params":
						m_sParams = pcp.sValue;
						break;
				}
			}
			// The reply is accepted without calling Completed, so the command stays open until
			// CommandCompleted is called.
			StopTimer();
			Notify(); // used to process response
			return true;
		}
	}
}
