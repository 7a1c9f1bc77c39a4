using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>M command that we transmit to iWand with our Request</summary>
	public class CommandOPT : GenericMsg
	{
		private static CommandOPT s_Command;
		public string m_sOldAddress;
		public string m_sUID;
		public cmdVariants m_eCmd;
		public enum cmdVariants
		{ 
			eOther = 0,
			eExtPowerOn,
			eExtPowerOff,
			eLCIS,
			
		}
		private CommandOPT() { m_sName = "OPT"; }
		static CommandOPT()
		{
			s_Command = new CommandOPT();
			Receiver6G.Add(s_Command);
		}
		/// <summary>Set up the command for the next transmission.  This version handles address change</summary>
		/// <param name="sOldAddress">iWand's present ADDRESS</param>
		/// <param name="sUid">iWand's unique serial number</param>
		/// <param name="sAddress">new ADDRESS - must be within range 0 to 255</param>
		/// <param name="sParams">Other parameters to load switches</param>
		public static CommandOPT getCommand(string sOldAddress, string sUid, string sAddress, string sParams)
		{
			s_Command.m_eCmd = cmdVariants.eOther;
			s_Command.m_sParams = sParams;
			s_Command.m_sAddress = sAddress; s_Command.m_sOldAddress = sOldAddress; s_Command.m_sUID = sUid;
			return s_Command;
		}
		/// <summary>Set up the command for the next transmission.  For OPT commands the address is also the 'old' address</summary>
		/// <param name="sAddress">iWand's Current ADDRESS</param>
		/// <param name="sUid">iWand's unique serial number</param>
		/// <param name="eCmd">The Command variant</param>
		/// <param name="sParams">Other parameters to load switches</param>
		public static CommandOPT getCommand(string sAddress, string sUid, cmdVariants eCmd, string sParams="")
		{
			// Recreated if missing so this overload works even when the static instance is null.
			// Initialise is called by hand here.
			if (s_Command == null)
			{
				s_Command = new CommandOPT();
				s_Command.Initialise();
				Receiver6G.Add(s_Command);
			}
			s_Command.m_eCmd = eCmd;
			s_Command.m_sAddress = sAddress; s_Command.m_sOldAddress = sAddress; s_Command.m_sUID = sUid;
			s_Command.m_sParams = sParams;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			base.InitNoReply("OPT");
			InitOPT();
		}
		#region Parameter Sets
		/// <summary>Response to OPT command</summary>
		private void InitOPT()
		{
			// The pattern needs a trailing carriage return, so a reply without \r does not match.
			ParamSet ps = new ParamSet(@">OPT:(?<Address>[0-9]+),U(?<Uid>[0-9A-F]+),(?<Params>.+)\r", @"Advanced Options Response");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Uid"));
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_lsRegEx.Add(ps);
		}
		#endregion

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "OPT:";
			if (!bDirect)
			{
				// We always need to send the OLD address to the iWand
				sCmd = sCmd + m_sOldAddress + ",";
				// This line replaces the string built above, so the result is "OPT:addr;Wwake,"
				// and nothing is added twice.
				sCmd = string.Format("OPT:{0};W{1},", m_sOldAddress, s_sWakeupValue);
			}
			switch (m_eCmd)
			{
				case cmdVariants.eExtPowerOff:
					sCmd = string.Format("{0}U{1},EXTP_OFF", sCmd, m_sUID);
					break;
				case cmdVariants.eExtPowerOn:
					sCmd = string.Format("{0}U{1},EXTP_REG", sCmd, m_sUID);
					break;
				case cmdVariants.eLCIS:
					sCmd = string.Format("{0}U{1},LCIS{2}", sCmd, m_sUID, m_sParams);
					break;
				// eOther sends the caller's parameters as given after the UID.
				default: // eg "OTHER"
					sCmd = string.Format("{0}U{1},{2}", sCmd, m_sUID, m_sParams);
					break;
			}
			return sCmd;
		}
		/// <summary>This method is called to receive Response message</summary>
		/// <param name="ps">Class instance with the message parameters</param>
		protected override bool SetParams(ParamSet ps)
		{
			bool bNACK = HandleNoDataOrReply(ps);
			if (!bNACK)
			{
				foreach (ParseCfgParam cp in ps.m_lsParams)
				{
					switch (cp.m_sName)
					{
						case "Address":
							m_sAddress = cp.sValue;
							break;
						case "Uid":
							m_sUID = cp.sValue;
							break;
						case "Params":
							m_sParams = cp.sValue;
							break;
						default:
							continue;
					}
				}
				Notify(); // Our observing classes might want to act now, ie receive a configuration response
				Completed(); // Unless m_nCount says otherwise, Receiver6G will delete this class instance
			}
			return true;
		}
	}
}
