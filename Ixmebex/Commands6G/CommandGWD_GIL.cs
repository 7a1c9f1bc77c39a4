using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
	/// <summary>Response to GWD:GIL command received by PC</summary>
	public class CommandGWD_GIL : GenericMsg
	{
		/// <summary>
		/// One shared instance per command type; the static constructor registers it with
		/// Receiver6G once, so every caller gets the same object and its fields.
		/// </summary>
		private static CommandGWD_GIL s_Command;
		protected CommandGWD_GIL() { m_sName = "Get iWand List"; }
		static CommandGWD_GIL()
		{
			s_Command = new CommandGWD_GIL();
			Receiver6G.Add(s_Command);
		}
		public static CommandGWD_GIL getCommand() { return s_Command; }
		public List<Tuple<string, string, string>> m_lsData = new List<Tuple<string, string, string>>();
		public bool bProcessing = false;
		protected string m_sError = "";
		/// <summary>
		/// Patterns are added in this order, and the GIL-with-data pattern goes before the bare
		/// "&gt;GWD:GIL" so a reply that has entries is not taken as empty.
		/// </summary>
		protected override void InitCommandResponses()
		{
			base.InitNoReply("GWD");
			InitGIL();
			InitProcessing();
			InitGIL_Empty();
		}
		#region Enumerated Values

		/// <summary>Synchronisation flags for Instrument UIDs</summary>
		[Flags]
		public enum EInstrumentSyncFlags
		{
			flNone = 0, // Instrument is Unknown to software
			flSynchronised = 0x0001, EInstSyncPending = flSynchronised, // Instrument has very latest versions of UserData and Configuration
		}
		/// <summary>Synchronisation flags for PC UIDs</summary>
		[Flags]
		public enum EPCSyncFlags
		{
			flNone = 0,
			flSynchronised = 0x0001, // Instrument has very latest PC versions of UserData and Configuration
			flHasResponse = 0x0002, EPCSyncPending = flSynchronised, EPCReceivedNewResponses = flHasResponse, // Instrument has responded to the GWD
			
		}
		#endregion

		#region Parameter Sets
		/// <summary>Response to Get iWand List</summary>
		private void InitGIL()
		{
			ParamSet ps = new ParamSet(@">GWD:GIL(?<Params>[,0-9A-F]*)", @"Get iWand List Response");
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_lsRegEx.Add(ps);
		}
		/// <summary>Busy response to Get iWand List</summary>
		private void InitProcessing()
		{
			ParamSet ps = new ParamSet(@">GWD:(?<Processing>PROCESSING)", @"Get iWand List Busy Response");
			ps.m_lsParams.Add(new ParseCfgParam("Processing"));
			m_lsRegEx.Add(ps);
		}
		/// <summary>Response to Get iWand List with no entries</summary>
		private void InitGIL_Empty()
		{
			ParamSet ps = new ParamSet(@">GWD:(?<Empty>GIL)", @"Get iWand List Response - No entries");
			ps.m_lsParams.Add(new ParseCfgParam("Empty"));
			m_lsRegEx.Add(ps);
		}
		#endregion

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "GWD:GIL";
			resetParams();
			return sCmd;
		}
		/// <summary>
		/// Clears results from the previous request, since the shared instance would otherwise keep
		/// the old list and flags.
		/// </summary>
		public void resetParams()
		{
			m_lsData.Clear();
			m_sParams = "";
			m_sError = "";
			bProcessing = false;
		}

		protected override bool SetParams(ParamSet ps)
		{
			bool bNACK = HandleNoDataOrReply(ps);
			if (!bNACK)
			{
				foreach (ParseCfgParam cp in ps.m_lsParams)
				{
					switch (cp.m_sName)
					{
						case "Params":
							m_sParams = cp.sValue;
							// The reply may start with a comma before the first entry, so it is
							// dropped before the 16-character blocks are cut.
							if (!string.IsNullOrEmpty(m_sParams) && m_sParams.StartsWith(","))
							{
								m_sParams = m_sParams.Substring(1);
							}
							// An empty list yields no entries, but observers are still notified
							// below.
							if (string.IsNullOrEmpty(m_sParams))
							{
								continue;
							}
							PopulateData();
							break;
						case "Processing":
							m_sParams = cp.sValue;
							bProcessing = true;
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


		/// <summary>
		/// Each entry is 16 hex characters: two skipped, then 6 for the UID, 4 for the instrument
		/// flags and 4 for the PC flags. Example: 32 characters give two tuples, and 35 leave 3
		/// surplus characters that are reported as an error.
		/// </summary>
		protected void PopulateData()
		{
			Tuple<string, string, string> tpl = null;
			string sEntry = "";
			string sData = m_sParams;
			while (sData.Length >= 16)
			{
				sEntry = sData.Substring(0, 16);
				tpl = new Tuple<string, string, string>(sEntry.Substring(2, 6), sEntry.Substring(8, 4), sEntry.Substring(12, 4));
				m_lsData.Add(tpl);
				if (sData.Length > 16)
				{
					sData = sData.Substring(16);
				}
				else
				{
					sData = "";
				}
			}
			if (!string.IsNullOrEmpty(sData))
			{
				m_sError = string.Format("Parsing Error - surplus characters '{0}'", sData);
				Report(DbgLevel.Error, m_sError);
			}
		}

		public static string getUID(Tuple<string, string, string> tpl)
		{
			string sUID = tpl.Item1;  // eg. U21D034
			if (sUID.Length > 6)
			{
				sUID = sUID.Substring(sUID.Length - 6); // remove leading 'U'
			}
			return sUID;
		}
		/// <summary>
		/// Parses a 4-hex-digit flag field, for example "0001" gives flSynchronised. On bad input
		/// it reports the error and returns flNone.
		/// </summary>
		public static EInstrumentSyncFlags doesDeviceNeedUpdate(string sFlag)
		{
			EInstrumentSyncFlags iRetVal = EInstrumentSyncFlags.flNone;
			try
			{
				ushort ushVal = ushort.Parse(sFlag, System.Globalization.NumberStyles.HexNumber);
				iRetVal = (EInstrumentSyncFlags)ushVal;
			}
			catch (Exception ex)
			{
				CommsLib.Report(DbgLevel.Error, "Wand List", string.Format("Error parsing '{0}', {1}", sFlag, ex.ToString()));
			}
			return iRetVal;
		}
		/// <summary>
		/// Same parsing as above for PC flags, for example "0003" gives flSynchronised and
		/// flHasResponse.
		/// </summary>
		public static EPCSyncFlags doesPcNeedUpdate(string sFlag)
		{
			EPCSyncFlags iRetVal = EPCSyncFlags.flNone;
			try
			{
				ushort ushVal = ushort.Parse(sFlag, System.Globalization.NumberStyles.HexNumber);
				iRetVal = (EPCSyncFlags)ushVal;
			}
			catch (Exception ex)
			{
				CommsLib.Report(DbgLevel.Error, "Wand List", string.Format("Error parsing '{0}', {1}", sFlag, ex.ToString()));
			}
			return iRetVal;
		}

	}
}
