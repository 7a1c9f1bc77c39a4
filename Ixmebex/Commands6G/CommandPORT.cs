/*
 * Sends one of three commands chosen by m_eSet: a PORT query or set, UNLK, or RS. It parses the
 * PORT reply into per-port baud, CF, TDM and RS values plus trailing parameters, and flags failure
 * when "UNLK?" comes back. One static instance is registered with Receiver6G. m_bFailed is cleared
 * each time a command is prepared and is set only by the UNLK error reply.
 */
using System.Linq;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>PORT command that we transmit to iWand with our PORT request</summary>
	public class CommandPORT : GenericMsg
	{
		/// <summary>
		/// Normal is the same value as eGetPorts and CommandsOnly the same as eUnlk, so each alias
		/// produces the identical command string.
		/// </summary>
		public enum eSetPort
		{
			eGetPorts = 0,
			eSetPort0,
			eSetPort1,
			eSetPortBoth,
			eUnlk,
			eRS,
			Normal = eGetPorts, CommandsOnly = eUnlk,
		}
		protected static CommandPORT s_Command;
		public string m_sBaud0;
		public string m_sCfg0;
		public string m_sTdm0;
		public string m_sCable0;
		public string m_sBaud1;
		public string m_sCfg1;
		public string m_sTdm1;
		public string m_sCable1;
		/// <summary>
		/// Chooses the branch in PrepareCommand; it stays set on the shared instance until the next
		/// getCommand call.
		/// </summary>
		public eSetPort m_eSet;
		public bool m_bFailed;

		protected CommandPORT() { m_sName = "PORT"; }
		static CommandPORT()
		{
			s_Command = new CommandPORT();
			Receiver6G.Add(s_Command);
		}
		/// <summary>
		/// Omitting eSet gives eGetPorts, so a bare call prepares a read-only port query.
		/// </summary>
		public static CommandPORT getCommand(string sAddress, eSetPort eSet=eSetPort.eGetPorts) 
			{ s_Command.m_sAddress = sAddress; s_Command.m_eSet = eSet; return s_Command; }
		protected override void InitCommandResponses()
		{
			base.InitNoReply("PORT");
			InitPORT();
			InitUNLK();
		}
		#region Parameter Sets
		/// <summary>Response to PORT command</summary>
		private void InitPORT()
		{
			// The P1 block and each TDM and RS part are optional, so a single-port reply still
			// matches. Anything after a final ';' lands in Params.
			ParamSet ps = new ParamSet(@">PORT:(?<Address>[0-9]+),P0;BR(?<Baud0>[0-9]+);CF(?<Cfg0>[0-1])(;TDM(?<Tdm0>[0-9]+.[0-9]+))?(;RS(?<Cable0>[0-9]+))?(,P1;BR(?<Baud1>[0-9]+);CF(?<Cfg1>[0-1])(;TDM(?<Tdm1>[0-9]+.[0-9]+))?(;RS(?<Cable1>[0-9]+))?)?(;(?<Params>.+))?", @"Port Response");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Baud0"));
			ps.m_lsParams.Add(new ParseCfgParam("Baud1"));
			ps.m_lsParams.Add(new ParseCfgParam("Cfg0"));
			ps.m_lsParams.Add(new ParseCfgParam("Cfg1"));
			ps.m_lsParams.Add(new ParseCfgParam("Tdm0"));
			ps.m_lsParams.Add(new ParseCfgParam("Tdm1"));
			ps.m_lsParams.Add(new ParseCfgParam("Cable0"));
			ps.m_lsParams.Add(new ParseCfgParam("Cable1"));
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_lsRegEx.Add(ps);
		}
		/// <summary>Response to UNLK command. No data(ACK) received - but an error message from other end</summary>
		private void InitUNLK()
		{
			// Matches only the literal "UNLK?" reply; its Error capture is what sets m_bFailed.
			ParamSet ps = new ParamSet(@">UNLK(?<Error>\?)", @"UNLK Response");
			ps.m_lsParams.Add(new ParseCfgParam("Error"));
			m_lsRegEx.Add(ps);
		}
		#endregion

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "PORT:";
			// UNLK and RS are sent bare: the address, the wakeup value and bDirect are all
			// ignored.
			if (m_eSet == eSetPort.eUnlk)
			{
				sCmd = "UNLK";
			}
			else if (m_eSet == eSetPort.eRS)
			{
				sCmd = "RS";
			}
			else
			{
				// With address "3", eSetPortBoth, BR 9600/CF1 on P0 and BR 19200/CF0 on P1, the
				// result is "PORT:3;W<wakeup>,P0;BR9600;CF1,P1;BR19200;CF0". eGetPorts gives
				// "PORT:3;W<wakeup>" with no comma. Direct sends or an empty address start the
				// port blocks right after "PORT:".
				if (!bDirect && !string.IsNullOrEmpty(m_sAddress))
					{ sCmd = string.Format("{0}{1};W{2}", sCmd, m_sAddress, s_sWakeupValue); if (m_eSet != eSetPort.eGetPorts) { sCmd += ","; } }
				if (m_eSet == eSetPort.eSetPort0 || m_eSet == eSetPort.eSetPortBoth)
				{
					sCmd += string.Format("P0;BR{0};CF{1}", m_sBaud0, m_sCfg0);
					if (m_eSet == eSetPort.eSetPortBoth) { sCmd += ","; }
				}
				if (m_eSet == eSetPort.eSetPort1 || m_eSet == eSetPort.eSetPortBoth)
				{
					sCmd += string.Format("P1;BR{0};CF{1}", m_sBaud1, m_sCfg1);
				}
			}
			// Cleared here so that a failure from an earlier UNLK is not reported for this
			// command.
			m_bFailed = false;
			return sCmd;
		}
		/// <summary>This method is called to receive Response message</summary>
		/// <param name="ps">Class instance with the message parameters</param>
		protected override bool SetParams(ParamSet ps)
		{
			// A reply that HandleNoDataOrReply treats as no-data leaves every field untouched and
			// skips Notify and Completed, yet true is still returned.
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
						case "Baud0":
							m_sBaud0 = cp.sValue;
							break;
						case "Cfg0":
							m_sCfg0 = cp.sValue;
							break;
						case "Tdm0":
							m_sTdm0 = cp.sValue;
							break;
						case "Cable0":
							m_sCable0 = cp.sValue;
							break;
						case "Baud1":
							m_sBaud1 = cp.sValue;
							break;
						case "Cfg1":
							m_sCfg1 = cp.sValue;
							break;
						case "Tdm1":
							m_sTdm1 = cp.sValue;
							break;
						case "Cable1":
							m_sCable1 = cp.sValue;
							break;
						// Only the UNLK parameter set supplies Error, so a successful PORT reply
						// leaves m_bFailed false.
						case "Error":
							m_bFailed = true;
							break;
						case "Params":
							m_sParams = cp.sValue;
							break;
					}
				}
				Notify(); // Our observing classes might want to act now, ie receive a configuration response
				Completed();
			}
			return true;
		}
	}
}
