/*
 * Builds the MI request string from the public fields and parses ">MI:" replies into the address
 * and the raw parameter text. A single shared instance is created in the static constructor and
 * registered with Receiver6G. Callers fetch it through getCommand, which wipes the previous
 * request, then set fields before the command is prepared. A reply that is not treated as no-data
 * stops the timer and notifies observers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>MI command that we transmit to iWand with our required range update</summary>
	public class CommandMI : GenericMsg
	{
		private static CommandMI s_Command;
		public string m_sSensors;
		public int m_nDiag;
		public int m_nInt;
		public int m_nAvg;
		public string m_sWkt;
		public string m_sTXW;
		public string m_sRXW;
		public List<string> m_lsII = new List<string>();
		private CommandMI() { m_sName = "MI"; }
		static CommandMI()
		{
			s_Command = new CommandMI();
			Receiver6G.Add(s_Command);
		}
		/// <summary>
		/// Resets every request field before storing the address, so options must be set after this
		/// call; values from an earlier request never carry over.
		/// </summary>
		public static CommandMI getCommand(string sAddress) { s_Command.ResetParameters(); s_Command.m_sAddress = sAddress; return s_Command; }
		public void ResetParameters()
		{
			m_sSensors = "";
			m_nDiag = 0;
			// INT and AVG default to 1, so a plain request still emits ",INT1" and ",AVG1";
			// setting m_nInt to 0 or below drops the INT term, but DIAG and AVG are always sent.
			m_nInt = 1;
			m_nAvg = 1;
			m_sWkt = "";
			m_sTXW = "";
			m_sRXW = "";
			m_lsII.Clear();
			m_sParams = "";
		}
		protected override void InitCommandResponses()
		{
			base.InitNoReply("MI");
			InitMI();
		}
		#region Parameter Sets
		/// <summary>Response with measured range to iWand</summary>
		private void InitMI()
		{
			// Address greedily takes every leading digit and Params needs at least one further
			// character, so ">MI:12" alone does not match this set.
			ParamSet ps = new ParamSet(@">MI:(?<Address>[0-9]+)(?<Params>.+)", @"Measure Individual Range");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_lsRegEx.Add(ps);
		}
		#endregion

		protected override string PrepareCommand(bool bDirect)
		{
			// Terms are appended in a fixed order: for address "5", default fields and m_lsII
			// {"A","B"} this gives "MI:5;W<wakeup>,INT1,DIAG0,AVG1,IIA,IIB".
			string sCmd = string.Format("MI:{0};W{1}", m_sAddress, s_sWakeupValue);
			if (!string.IsNullOrEmpty(m_sSensors))
				{ sCmd += string.Format(",{0}", m_sSensors); }
			if(!string.IsNullOrEmpty(m_sWkt))
				{ sCmd += string.Format(",WKT{0}", m_sWkt); }
			if (m_nInt > 0)
				{ sCmd += string.Format(",INT{0}", m_nInt); }
			sCmd += string.Format(",DIAG{0},AVG{1}", m_nDiag, m_nAvg);
			if(!string.IsNullOrEmpty(m_sTXW))
				{ sCmd += string.Format(",TXW{0}", m_sTXW); }
			if(!string.IsNullOrEmpty(m_sRXW))
				{ sCmd += string.Format(",RXW{0}", m_sRXW); }
			if(m_lsII.Count()>0)
				{
 				foreach(string s in m_lsII)
					{ sCmd += string.Format(",II{0}", s); }
				}
			return sCmd;
		}
		/// <summary>This method is called to receive Response message</summary>
		/// <param name="ps">Class instance with the message parameters</param>
		protected override bool SetParams(ParamSet ps)
		{
			// When HandleNoDataOrReply returns true nothing is stored or notified, yet true is
			// still returned.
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
							break;
						default:
							continue;
					}
				}
				StopTimer();
				Notify(); // Our observing classes might want to act now, ie receive a configuration response
			}
			return true;
		}
	}
}
