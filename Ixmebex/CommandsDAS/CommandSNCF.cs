/*
 * Sends the SNCF query or set through one shared instance added to Receiver6G, and handles the
 * same %SNFG reply as CommandSCNF, storing sensors in the shared SNFGResp list. Its pattern also
 * accepts letters in sensor fields, but SNFGResp.ConvertNum still turns any non-numeric value into
 * "0", and entries with id "0" are not stored. CheckResponse differs only in its zero-sensor case,
 * which checks the count the unit last reported.
 */
using System;
using Ixmebex.CommsLib6G;


namespace Ixmebex.CommandsDAS
{
	public class CommandSNCF : MDFTResp, IResponseSNFG
	{
		public string m_sNumSensors;

		// only 1 will ever be defined!
		static protected CommandSNCF s_Command = new CommandSNCF ();

		protected CommandSNCF ()
		{
			m_sName = "SNCF";
		}
		// need to be static so receiver6g can see them
		static CommandSNCF()
		{
			Receiver6G.Add(s_Command);
		}
		public static CommandSNCF getCommand(string sAddress, string sParams, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			s_Command.m_bSet = bSet;
			return s_Command;
		}
		public static CommandSNCF getCommand(string sAddress)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = "";
			s_Command.m_bSet = false;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSNCF();
		}
		//%SNFG,2,DD9903,910,9,900,DD9802,910,9,900,
		//%SNFG,0,
		private void InitSNCF()
		{
			// SensorInfo is either empty or a run of comma-led letters and digits; the count must
			// be digits.
			var msg = new ParamSet(@"%SNFG,(?<NumSensors>[0-9]+)" +
				@"(?<SensorInfo>(,[0-9A-Za-z]+)*)", "Sensor Configuration Response");
			msg.m_lsParams.Add(new ParseCfgParam("NumSensors"));
			msg.m_lsParams.Add(new ParseCfgParam("SensorInfo"));

			m_lsRegEx.Add(msg);
		}

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "SNCF";
			ResetParams();
			if (bDirect)
			{
				// The direct form appends parameters only when setting, e.g. "DCMD:SNCF" for a
				// query.
				sCmd = string.Format("DCMD:{0}{1}", sCmd, m_bSet ? m_sParams : "");
			}
			else
			{
				if (m_bSet)
				{
					sCmd = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sCmd, m_sParams, GenericMsg.s_sWakeupValue);
				}
				else
				{
					sCmd = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sCmd, GenericMsg.s_sWakeupValue);
				}
			}
			return sCmd;
		}

		protected override bool SetParams(ParamSet ps)
		{
			bool isSet = false;
			foreach (ParseCfgParam item in ps.m_lsParams)
			{
				switch (item.m_sName)
				{
				// Clearing here, before SensorInfo is read from the same reply, drops the sensors
				// from any earlier reply.
				case "NumSensors":
					SNFGResp.Clear();
					m_sNumSensors = item.sValue;
					break;
				case "SensorInfo":
					if (!string.IsNullOrEmpty(item.sValue))
						SNFGResp.AddSensor(item.sValue);
					isSet = true;
					break;
				}
			}
			// isSet is true whenever the %SNFG pattern matched, even with no sensors; Notify and
			// Completed then run.
			if (isSet)
			{
				Notify ();
				Completed ();		// only use if search item
			}
			else
			{
				isSet = base.SetParams(ps);
			}
			return isSet;
		}

		// check against response and return true if all ok
		public bool CheckResponse(string sInput, ref string sError)
		{
			bool bResult = false;
			sError = "";
			var aParams = sInput.Split(',');
			var nCount = 0;
			var nIdx = 1;
			// Each listed sensor takes four fields after the count; the first sensor that is not
			// stored or differs ends the loop with its id in sError.
			if (int.TryParse(aParams[0], out nCount) && nCount > 0)
			{
				SNFGResp clResult = null;
				for (var i = 0; i < nCount; ++i)
				{
					bResult = false;
					var sId = aParams[nIdx++];
					var sFirstlog = aParams[nIdx++];
					var sLogCount = aParams[nIdx++];
					var sSamples = aParams[nIdx++];
					clResult = SNFGResp.FindSensor(sId);
					if (clResult != null)
					{
						bResult = clResult.Compare(sFirstlog, sLogCount, sSamples);
					}
					if (!bResult)
					{
						sError = string.Format("Sensor {0} configuration does not match", sId);
						break;
					}
				}
			}
			else if (m_sNumSensors == "0")
			{
				// A zero or non-numeric count passes only when the last %SNFG reply reported "0"
				// sensors.
				bResult = true;
			}
			else
			{
				sError = "No Sensors defined";
			}
			return bResult;
		}

		//interface IResponseSNFG
		string IResponseSNFG.getNumSensors()
		{
			return m_sNumSensors;
		}
		string IResponseSNFG.getResponse()
		{
			return m_sData;
		}
		bool IResponseSNFG.checkResponse(string sParams, ref string sError)
		{
			return CheckResponse(sParams, ref sError);
		}
	}
}
