using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>M command that we transmit to iWand with our Request</summary>
	public class CommandMS : GenericMsg
	{
		public bool m_bSet = false;
		private static CommandMS s_Command;
		public MS MS = new MS("");
		private CommandMS() { m_sName = "MS"; }
		static CommandMS()
		{
			s_Command = new CommandMS();
			Receiver6G.Add(s_Command);
		}
		public static CommandMS getCommand(string sAddress, string sParams, bool bSet) { s_Command.m_sAddress = sAddress; s_Command.m_sParams = sParams; s_Command.m_bSet = bSet; return s_Command; }
		public static CommandMS getCommand(string sAddress) { s_Command.m_sAddress = sAddress; s_Command.m_sParams = ""; s_Command.m_bSet = false; return s_Command; }
		protected override void InitCommandResponses()
		{
			base.InitNoReply("MS");
			InitMS();
		}
		#region Parameter Sets
		/// <summary>Modem status response</summary>
		private void InitMS()
		{
			ParamSet ps = new ParamSet(@">MS:(?<Address>[0-9]+)(?<Params>.+)", @"Modem Status Response");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_lsRegEx.Add(ps);
		}
		#endregion

		/// <summary>
		/// A direct link sends no address or wake-up. A remote command sends the address and
		/// wake-up, plus the parameters when setting.
		/// </summary>
		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "";
			if (bDirect)
			{
				if (m_bSet)
					{ sCmd = string.Format("MS:{0}", m_sParams); }
				else
					{ sCmd = "MS:"; }
			}
			else
			{
				if (m_bSet)
					{ sCmd = string.Format("MS:{0};W{2},{1}", m_sAddress, m_sParams, s_sWakeupValue); }
				else
					{ sCmd = string.Format("MS:{0};W{1}", m_sAddress, s_sWakeupValue); }
			}
			return sCmd;
		}
		/// <summary>This method is called to receive Response message</summary>
		/// <param name="ps">Class instance with the message parameters</param>
		protected override bool SetParams(ParamSet ps)
		{
			// Cleared before parsing, so a NACK leaves empty parameters rather than the text that
			// was sent.
			m_sParams = "";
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
						case "Params":
							m_sParams = cp.sValue;
							MS = new MS(m_sParams);
							break;
						default:
							continue;
					}
				}
				StopTimer();
				Notify(); // Our observing classes might want to act now, ie receive a configuration response
				Completed(); // Unless m_nCount says otherwise, Receiver6G will delete this class instance
			}
			return true;
		}
	}
}
