/*
 * Builds the SCNF sensor configuration request for a DAS unit and parses the %SNFG reply. The
 * request is sent either as a direct command or wrapped in an MDFT message for an address. The
 * static constructor creates one shared instance and registers it with Receiver6G. getCommand only
 * overwrites that instance's address, parameters and set flag, so all callers share that state.
 * When a reply matches, SetParams rebuilds the static SNFGResp sensor list, and CheckResponse
 * later compares a wanted configuration string against that list.
 */
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandSCNF : MDFTResp
	{
		/// <summary>
		/// Sensor count text from the last matched reply, stored as received.
		/// </summary>
		public string m_sNumSensors;

		static CommandSCNF s_Command;
		CommandSCNF()
			: base()
		{
			m_sName = "SCNF";
		}

		//==================================================================================================================
		static CommandSCNF()
		{
			s_Command = new CommandSCNF();
			// Registering here ties the instance to the receiver before any getCommand call can
			// hand it out.
			Receiver6G.Add(s_Command);
		}


		//==================================================================================================================
		public static CommandSCNF getCommand(string sAddress, string sParams, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			s_Command.m_bSet = bSet;
			return s_Command;
		}

		//==================================================================================================================
		public static CommandSCNF getCommand(string sAddress)
		{
			s_Command.m_sAddress = sAddress;
			// Clearing the parameters and the set flag makes the reused instance send a plain
			// query.
			s_Command.m_sParams = "";
			s_Command.m_bSet = false;
			return s_Command;
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSCNF();
		}

		//==================================================================================================================
		void InitSCNF()
		{
			// The reply must list exactly eleven sensor groups, each an index from 1 to 11
			// followed by three signed integers; a reply with fewer groups does not match this
			// set.
			ParamSet ps = new ParamSet("%SNFG,(?<NumSensors>[0-9]+)," +
				@"(?<Si1>1,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si2>2,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si3>3,-?[0-9]+,-?[0-9]+,-?[0-9]+)," + 
				@"(?<Si4>4,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si5>5,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si6>6,-?[0-9]+,-?[0-9]+,-?[0-9]+)," +
				@"(?<Si7>7,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si8>8,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si9>9,-?[0-9]+,-?[0-9]+,-?[0-9]+)," +
				@"(?<Si10>10,-?[0-9]+,-?[0-9]+,-?[0-9]+),(?<Si11>11,-?[0-9]+,-?[0-9]+,-?[0-9]+)",
				"Sensor Configuration Response");
			// Each param name must equal a named group in the pattern above, because SetParams
			// switches on these names.
			ps.m_lsParams.Add(new ParseCfgParam("NumSensors"));
			ps.m_lsParams.Add(new ParseCfgParam("Si1"));
			ps.m_lsParams.Add(new ParseCfgParam("Si2"));
			ps.m_lsParams.Add(new ParseCfgParam("Si3"));
			ps.m_lsParams.Add(new ParseCfgParam("Si4"));
			ps.m_lsParams.Add(new ParseCfgParam("Si5"));
			ps.m_lsParams.Add(new ParseCfgParam("Si6"));
			ps.m_lsParams.Add(new ParseCfgParam("Si7"));
			ps.m_lsParams.Add(new ParseCfgParam("Si8"));
			ps.m_lsParams.Add(new ParseCfgParam("Si9"));
			ps.m_lsParams.Add(new ParseCfgParam("Si10"));
			ps.m_lsParams.Add(new ParseCfgParam("Si11"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			string sMsg = "SCNF";
			ResetParams();
			if (bDirect)
			{
				// Example: with DCMD off, a set with m_sParams "1,0,10,5" gives
				// "#88,SCNF1,0,10,5", and a query gives "#88,SCNF".
				sMsg = string.Format("{0}SCNF{1}", s_bUsingDCMD ? "DCMD:" : "#88,", m_bSet ? m_sParams : "");
			}
			else
			{
				if (m_bSet)
				{
					// Outside direct mode the command is wrapped for the addressed unit with the
					// shared wakeup value, and the parameters follow SCNF only for a set.
					sMsg = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sMsg, m_sParams, GenericMsg.s_sWakeupValue);
				}
				else
				{
					sMsg = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sMsg, GenericMsg.s_sWakeupValue);
				}
			}
			return sMsg;
		}

		//==================================================================================================================
		protected override bool SetParams(ParamSet ps)
		{
			bool bParamsInResponse = false;
			foreach (ParseCfgParam pcp in ps.m_lsParams)
			{
				switch (pcp.m_sName)
				{
					case "NumSensors":
						// NumSensors is listed first in the ParamSet, so the list is cleared
						// before the Si groups are appended; putting it after them would wipe the
						// sensors just added.
						SNFGResp.Clear();
						m_sNumSensors = pcp.sValue;
						break;
					case "Si1":
					case "Si2":
					case "Si3":
					case "Si4":
					case "Si5":
					case "Si6":
					case "Si7":
					case "Si8":
					case "Si9":
					case "Si10":
					case "Si11":
						SNFGResp.AddSensor(pcp.sValue);
						bParamsInResponse = true;
						break;
				}
			}

			// Only this class's own pattern sets the flag; any other matched set, such as an MDFT
			// acknowledgement, is handed to base.SetParams.
			if (bParamsInResponse)
			{
				Notify(); // used to process response
				Completed();
			}
			else
			{
				bParamsInResponse = base.SetParams(ps); // MDFT response
			}
			return bParamsInResponse;
		}

		//==================================================================================================================
		public bool CheckResponse(string sInput, ref string sError)
		{
			// sInput is a sensor count followed by four fields per sensor: index, first log, log
			// count and samples.
			bool sensorsUpdated = false;
			sError = "";

			// first check the no. of sensors
			string[] sValues = sInput.Split(',');
			int Index = 0;
			int k = 1;
			int numSensors = 0;

			// A count that fails to parse, or is zero or less, goes to the else branch.
			if (int.TryParse(sValues[Index], out numSensors) && numSensors > 0)
			{
				// now check the sensor definitions...
				SNFGResp slog = null;
				string sSensor = "";
				string sFirst = "";
				string sCount = "";
				string sSamples = "";

				// Example: "2,1,0,10,5,2,3,20,5" reads sensor 1 with 0,10,5 and then sensor 2 with
				// 3,20,5, advancing k by four each time. The loop stops at the first sensor that
				// is missing from the list or differs.
				for (int i = 0; i < numSensors; i++)
				{
					sSensor = sValues[k++];
					sFirst = sValues[k++];
					sCount = sValues[k++];
					sSamples = sValues[k++];
					slog = SNFGResp.FindSensor(sSensor);
					// Compare matches exact strings against values SNFGResp has already
					// normalised, so "007" here would not match a stored "7".
					sensorsUpdated = slog != null && slog.Compare(sFirst, sCount, sSamples);
					if (!sensorsUpdated)
					{
						sError = string.Format("Sensor {0} configuration does not match", sSensor);
						break;
					}
				}
			}
			else
			{
				// With no sensors in the input, success depends on whether the request itself
				// asked for "0".
				if (m_sParams == "0")
				{
					sensorsUpdated = true;
				}
				else
				{
					sError = "No Sensors defined";
				}
			}
			return sensorsUpdated;
		}

	}
}
