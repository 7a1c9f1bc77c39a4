using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>MR command that we transmit to iWand with our required range update</summary>
	public class CommandMR : GenericMsg
	{
		private static CommandMR s_Command;
		public string m_sRange;
		public string m_sTf;
		public string m_sJx;
		public string m_sJy;
		public string m_sRt;
		public string m_sQj;
		private CommandMR() { m_sName = "MR"; }
		static CommandMR()
		{
			s_Command = new CommandMR();
			Receiver6G.Add(s_Command);
		}
		/// <summary>
		/// Unlike MI, the previous reply's values are not reset here, so range and the extra fields
		/// keep their old values until a new reply sets them.
		/// </summary>
		public static CommandMR getCommand(string sAddress) { s_Command.m_sAddress = sAddress; return s_Command; }
		protected override void InitCommandResponses()
		{
			// The three patterns share a prefix. The full pattern comes first so optional TF, JX,
			// JY, RT and QJ are captured, and the range-only and OK/FAILED forms follow.
			base.InitNoReply("MR");
			InitMR();
			InitMR2();
			InitMR3();
		}
		#region Parameter Sets
		/// <summary>Range response with optional extra values</summary>
		private void InitMR()
		{
			// [0-9OKFAILED] is a character set, not a word, so Range may hold digits or a status
			// text such as OK or FAILED.
			ParamSet ps = new ParamSet(@">MR:(?<Address>[0-9]+);R(?<Range>[0-9OKFAILED]+)(;TF(?<TF>[0-9]+))?(;JX(?<JX>[0-9e\.\-]+))?(;JY(?<JY>[0-9e\.\-]+))?(;RT(?<RT>[0-9]+))?(;QJ(?<QJ>[0-9e\.\-]+))?", @"Range Response");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Range"));
			ps.m_lsParams.Add(new ParseCfgParam("TF"));
			ps.m_lsParams.Add(new ParseCfgParam("JX"));
			ps.m_lsParams.Add(new ParseCfgParam("JY"));
			ps.m_lsParams.Add(new ParseCfgParam("RT"));
			ps.m_lsParams.Add(new ParseCfgParam("QJ"));
			m_lsRegEx.Add(ps);
		}
		/// <summary>Range-only response</summary>
		private void InitMR2()
		{
			ParamSet ps = new ParamSet(@">MR:(?<Address>[0-9]+);R(?<Range>[0-9]+)", @"Just Range Response");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Range"));
			m_lsRegEx.Add(ps);
		}
		private void InitMR3()
		{
			ParamSet ps = new ParamSet(@">MR:(?<Address>[0-9]+);(?<Ok>[OKFAILED]+)", @"Just Range Response");
			ps.m_lsParams.Add(new ParseCfgParam("Address"));
			ps.m_lsParams.Add(new ParseCfgParam("Ok"));
			m_lsRegEx.Add(ps);
		}
		#endregion

		protected override string PrepareCommand(bool bDirect)
		{
			return string.Format("MR:{0};W{1}", m_sAddress, s_sWakeupValue);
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
						case "Range":
						// An OK/FAILED reply lands in m_sRange, so readers must handle non-numeric
						// text there.
						case "Ok":
							m_sRange = cp.sValue;
							break;
						case "TF":
							m_sTf = cp.sValue;
							break;
						case "JX":
							m_sJx = cp.sValue;
							break;
						case "JY":
							m_sJy = cp.sValue;
							break;
						case "RT":
							m_sRt = cp.sValue;
							break;
						case "QJ":
							m_sQj = cp.sValue;
							break;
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
