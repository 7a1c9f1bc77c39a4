/*
 * Sends any command text the caller supplies: direct, as the command plus parameters with no
 * prefix, or wrapped in the MDFT form with the unit address. One shared instance is added to
 * Receiver6G. SetParams accepts any reply that starts with %, keeps its parameter text, stops the
 * timer and notifies.
 */
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
	public class CommandsAny : MDFTResp
	{
		public string m_sCmd;

		// only 1 will ever be defined!
		static CommandsAny s_Command = new CommandsAny ();

		private CommandsAny ()
		{
			m_sName = "CustomDasCmd";
		}

		// need to be static so receiver6g can see them
		static CommandsAny()
		{
			Receiver6G.Add(s_Command);
		}

		public static CommandsAny getCommand(string sCmd, string sAddress, string sParams)
		{
			s_Command.m_sCmd = sCmd;
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			return s_Command;
		}

		/// <summary>
		/// Lets outside code mark the shared command as finished.
		/// </summary>
		public static void CommandCompleted()
		{
			s_Command.setComplete (true);
			s_Command.Completed ();
		}
		protected override void InitCommandResponses()
		{
			base.InitCommandResponses ();
			InitCmd ();
		}

		private void InitCmd()
		{
			// This is constructed to do sensible parsing of any % response to remove need for any custom parser.
			ParamSet RxRegEx0 = new ParamSet(@"(?<Percent>%)(?<Params>[0-9A-Z,;\-_/.]+)?", "Custom DAS Command Response");

			RxRegEx0.m_lsParams.Add(new ParseCfgParam("Percent"));
			RxRegEx0.m_lsParams.Add(new ParseCfgParam("Params"));

			m_lsRegEx.Add(RxRegEx0);
		}

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "";
			ResetParams ();

			if (bDirect)
			{
				// could be anything
				sCmd = string.Format("{0}{1}", m_sCmd, m_sParams);
			}
			else
			{
				sCmd = string.Format("MDFT:{0};W{1},RS3|{2}{3}", m_sAddress, GenericMsg.s_sWakeupValue, m_sCmd, m_sParams);
			}

			Report(DbgLevel.VERBOSE, string.Format ("Command: {0} Prepared",m_sName));
			return sCmd;
		}
			
		protected override bool SetParams(ParamSet ps)
		{
			Report (DbgLevel.VERBOSE, string.Format ("Command: {0} SetParams ({1})",m_sName, m_sData));
			foreach (ParseCfgParam item in ps.m_lsParams)
			{
				switch (item.m_sName)
				{
				case "Address":
					m_sAddress = item.sValue;
					break;
				case "Params":
					// The reply's parameters replace the request's in m_sParams, so call
					// getCommand again before resending.
					m_sParams = item.sValue;
					break;
				}
			}
			StopTimer ();
			Notify ();
			// Always returns true; the base SetParams is never consulted.
			return true;
		}
	}
}
