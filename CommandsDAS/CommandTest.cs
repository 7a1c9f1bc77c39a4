/*
 * Sends any command text to a DAS unit and captures the %-prefixed reply. The shared instance is
 * created and registered with Receiver6G on the first getCommand call, and every match notifies
 * listeners and completes the command.
 */
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandTest : GenericMsg
	{
		public string m_sCmd;
		public string m_sResp;
		static CommandTest s_Command;
		CommandTest() : base()
		{
			m_sName = "DASTEST";
		}

		//==================================================================================================================
		public static CommandTest getCommand(string sCmd)
		{
			if (s_Command == null)
			{
				s_Command = new CommandTest();
				Receiver6G.Add(s_Command);
			}
			s_Command.m_sCmd = sCmd;
			return s_Command;
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			InitResp();
		}

		//==================================================================================================================
		void InitResp()
		{
			// Captures digits, uppercase letters, commas and dots after the percent sign; the
			// capture stops at the first other character, such as a lowercase letter or a minus
			// sign.
			ParamSet ps = new ParamSet(@"%(?<Resp>[0-9A-Z,\.]+)", "Test DAS Response");
			ps.m_lsParams.Add(new ParseCfgParam("Resp"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			// The #88, prefix is used whatever bDirect and the DCMD setting are, and no address is
			// sent.
			string sMsg = string.Format("#88,{0}", m_sCmd);
			return sMsg;
		}

		//==================================================================================================================
		protected override bool SetParams(ParamSet ps)
		{
			foreach (ParseCfgParam pcp in ps.m_lsParams)
			{
				switch (pcp.m_sName)
				{
					case "Resp":
						m_sResp = pcp.sValue;
						break;
				}
			}
			Notify();
			Completed();
			return true;
		}
	}
}
