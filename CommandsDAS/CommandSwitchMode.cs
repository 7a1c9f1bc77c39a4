/*
 * Switches a DAS unit between modes with single-character messages and recognises the BOOT and
 * DIRECT banners it prints. It derives from GenericMsg rather than MDFTResp and does not call the
 * base InitCommandResponses, so only these two patterns are matched. The static constructor
 * registers the shared instance with Receiver6G. A listener called from Notify can keep the
 * command open by setting m_bSendAgain.
 */
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandSwitchMode : GenericMsg
	{
		/// <summary>
		/// Holds the requested mode after getCommand, then is overwritten with the matched banner
		/// text.
		/// </summary>
		public string m_sMode;
		public bool m_bSwitch;
		public bool m_bSendAgain;

		static CommandSwitchMode s_Command;
		CommandSwitchMode()
			: base()
		{
			m_sName = "DASMODE";
		}

		//==================================================================================================================
		static CommandSwitchMode()
		{
			s_Command = new CommandSwitchMode();
			Receiver6G.Add(s_Command);
		}


		//==================================================================================================================
		public static CommandSwitchMode getCommand(bool bSet, string sMode)
		{
			s_Command.m_sMode = sMode;
			s_Command.m_bSwitch = bSet;
			return s_Command;
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			InitBoot();
			InitDirect();
		}

		//==================================================================================================================
		void InitBoot()
		{
			// The BOOT banner matches only when the characters 02 come before it.
			ParamSet ps = new ParamSet(@"02(?<Mode>BOOT)", "Switch DAS Mode");
			ps.m_lsParams.Add(new ParseCfgParam("Mode"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		void InitDirect()
		{
			ParamSet ps = new ParamSet(@"(?<Mode>DIRECT)", "Switch DAS Mode");
			ps.m_lsParams.Add(new ParseCfgParam("Mode"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			// A switch sends "Q", and otherwise a single space is sent; the address, the direct
			// flag and the mode text do not change the message.
			string sMsg = m_bSwitch ? "Q" : " ";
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
					case "Mode":
						m_sMode = pcp.sValue;
						break;
				}
			}

			// The flag is cleared before Notify so that only a listener during this reply can ask
			// for another send. If it does, the command stays open and false is returned.
			m_bSendAgain = false;
			Notify(); // used to process response

			if(!m_bSendAgain)
			{
				Completed();
				bRes = true;
			}
			return bRes;
		}
	}
}
