/*
 * Parses the sensor configuration reply (%SNFG) and checks an expected configuration against it.
 * SNFGResp keeps a static list of sensor entries, each made of four numbers normalised by
 * ConvertNum. CommandSCNF is one shared instance, added to Receiver6G, that sends the SCNF query
 * or set. When a reply matches, SetParams clears the list on the count field and refills it from
 * the sensor fields; CheckResponse later looks up each expected sensor by id and compares its
 * other three values. IResponseSNFG lets callers use this command and CommandSNCF the same way.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;


namespace Ixmebex.CommandsDAS
{
	public class SNFGResp
	{
		// Only references in id as no point storing all as they are remade everytime.
		static private List<SNFGResp> s_lsSlogs = new List<SNFGResp>();
		#region properties
		private string m_sId;
		private string m_sFirstLog;
		private string m_sLogCount;
		private string m_sSamples;
		/// <summary>
		/// An entry is valid only when its id parses as an int above zero; ConvertNum turns bad or
		/// non-positive ids into "0", so those entries never count.
		/// </summary>
		public bool isValid
		{
			get 
			{ 
				var isGood = false;
				int val;
				if (int.TryParse(m_sId, out val))
				{
					if (val > 0) isGood = true;
				}
				return isGood; 
			}
		}
		public string sId
		{
			get { return m_sId; }
		}
		public string firstLog
		{
			get { return m_sFirstLog; }
		}
		public string logCount
		{
			get { return m_sLogCount; }
		}
		public string samples
		{
			get { return m_sSamples; }
		}
		#endregion

		static public void Clear()
		{
			s_lsSlogs.Clear();
		}
		/// <summary>
		/// Reads the comma-separated text in groups of four (id, first log, log count, samples) and
		/// skips empty items, such as the one before a leading comma. Example: ",11,910,9,900"
		/// splits into five items; item 0 is empty, and item 1 starts the group 11/910/9/900.
		/// Returns the last entry built, valid or not, or null if none was built.
		/// </summary>
		static public SNFGResp AddSensor(string sSensorInfo)
		{
			SNFGResp rtn = null;
			var aSensors = sSensorInfo.Split(',');
			for (var i = 0; i < (aSensors.Length - 3); ++i)
			{
				if (!string.IsNullOrEmpty(aSensors[i]))
				{
					// Arguments are evaluated left to right, so each ++i takes the next field and
					// also advances the loop index.
					rtn = new SNFGResp(aSensors[i], aSensors[++i], aSensors[++i], aSensors[++i]);
					if (rtn.isValid)
					{
						s_lsSlogs.Add(rtn);
					}
				}
			}
			return rtn;
		}
		// Finds sensor from ID
		static public SNFGResp FindSensor(string sId)
		{
			SNFGResp rtn = null;

			foreach (var clResp in s_lsSlogs)
			{
				// Matches on the normalised id, so "011" will not find an entry stored as "11"; if
				// an id repeats, the first match wins.
				if (clResp.m_sId == sId)
				{
					rtn = clResp;
					break;
				}
			}
			return rtn;
		}
		private SNFGResp(string sId, string sFirstlog, string sLogCount, string sSamples)
		{
			m_sId = ConvertNum(sId);
			m_sFirstLog = ConvertNum(sFirstlog);
			m_sLogCount = ConvertNum(sLogCount);
			m_sSamples = ConvertNum(sSamples);
		}
		/// <summary>
		/// short.TryParse rejects text and values above 32767. Those, zero and negatives become
		/// "0", and valid numbers are rewritten without leading zeros, e.g. "0910" becomes "910".
		/// </summary>
		private string ConvertNum(string sVal)
		{
			string rtn = "0";
			short val;
			if (short.TryParse(sVal, out val))
			{
				if (val > 0)
					rtn = val.ToString();
			}
			return rtn;
		}
		public bool Compare(string sFirst, string sCount, string sSamples)
		{
			return (sFirst == m_sFirstLog && sCount == m_sLogCount && sSamples == m_sSamples);
		}
	}

	interface IResponseSNFG
	{
		string getNumSensors();
		string getResponse();
		bool checkResponse(string sParams, ref string sError);
	}

	public class CommandSCNF : MDFTResp, IResponseSNFG
	{
		public string m_sNumSensors;

		// only 1 will ever be defined!
		static protected CommandSCNF s_Command = new CommandSCNF ();

		protected CommandSCNF ()
		{
			m_sName = "SCNF";
		}
		// need to be static so receiver6g can see them
		static CommandSCNF()
		{
			Receiver6G.Add(s_Command);
		}
		public static CommandSCNF getCommand(string sAddress, string sParams, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			s_Command.m_bSet = bSet;
			return s_Command;
		}
		public static CommandSCNF getCommand(string sAddress)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = "";
			s_Command.m_bSet = false;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitSCNF();
		}
		//%SNFG,2,DD9903,910,9,900,DD9802,910,9,900,
		//%SNFG,0,
		private void InitSCNF()
		{
			// SensorInfo captures everything after the count as comma-led digit groups, so it is
			// either empty or begins with a comma.
			var msg = new ParamSet(@"%SNFG,(?<NumSensors>[0-9]+)" +
									@"(?<SensorInfo>(,[0-9]+)*)", "Sensor Configuration Response");
			msg.m_lsParams.Add(new ParseCfgParam("NumSensors"));
			msg.m_lsParams.Add(new ParseCfgParam("SensorInfo"));

			m_lsRegEx.Add(msg);
		}

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "SCNF";
			ResetParams();
			if (bDirect)
			{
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
			// NumSensors is listed before SensorInfo, so the list is cleared before it is refilled
			// from the same reply.
			foreach (ParseCfgParam item in ps.m_lsParams)
			{
				switch (item.m_sName)
				{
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
			// Any match of the %SNFG pattern reaches here, even one with no sensor data; other
			// replies go to the base class.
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
			// Input is "count,id,first,logcount,samples,...", e.g. "1,11,910,9,900". Every listed
			// sensor must be stored and must match, and the first failure stops the check with its
			// id in sError.
			bool isOk = false;
			sError = "";
			var aParams = sInput.Split(',');
			var nCount = 0;
			var nIdx = 1;
			if (int.TryParse(aParams[0], out nCount) && nCount > 0)
			{
				SNFGResp clResult = null;
				for (var i = 0; i < nCount; ++i)
				{
					isOk = false;
					var sId = aParams[nIdx++];
					var sFirstlog = aParams[nIdx++];
					var sLogCount = aParams[nIdx++];
					var sSamples = aParams[nIdx++];
					clResult = SNFGResp.FindSensor(sId);
					if (clResult != null)
					{
						isOk = clResult.Compare(sFirstlog, sLogCount, sSamples);
					}
					if (!isOk)
					{
						sError = string.Format("Sensor {0} configuration does not match", sId);
						break;
					}
				}
			}
			else
			if (m_sParams == "0")
			{
				// Reached when the count is zero or not a number; the check passes only when
				// m_sParams, as set by getCommand, is "0".
				isOk = true;
			}
			else
			{
				sError = "No Sensors defined";
			}
			return isOk;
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
