/*
 * Sends the #17 warmup request to a DAS unit, captures the numeric list from its reply, and
 * compares a wanted list against it. The static constructor registers the shared instance with
 * Receiver6G. m_sParams serves two purposes: getCommand stores caller parameters there, and
 * SetParams replaces them with the captured reply, which CheckResponse then compares field by
 * field.
 */
using CommsLib6G;

namespace CommandsDAS
{
	public class CommandWarmup : MDFTResp
	{
		public string m_sNumSensors;

		static CommandWarmup s_Command;
		CommandWarmup()
			: base()
		{
			m_sName = "WARMUP";
		}

		//==================================================================================================================
		static CommandWarmup()
		{
			s_Command = new CommandWarmup();
			Receiver6G.Add(s_Command);
		}


		//==================================================================================================================
		public static CommandWarmup getCommand(string sAddress, string sParams, bool bSet)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = sParams;
			s_Command.m_bSet = bSet;
			return s_Command;
		}

		//==================================================================================================================
		public static CommandWarmup getCommand(string sAddress)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sParams = "";
			s_Command.m_bSet = false;
			return s_Command;
		}

		//==================================================================================================================
		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
			InitWarmup();
		}

		//==================================================================================================================
		void InitWarmup()
		{
			// %6,36,258,.13,31,93,1.16575e+06,5.20533e+07,1.52067e+06,1.5367e+06,5.40575e+06,68505,49085,68787,49353,69043,49641,69307,\r
			ParamSet ps = new ParamSet(@"%(?<Params>[0-9,.eE+-]+)\r", "Sensor Warmup Response");
			// The pattern above requires a carriage return after the number list, so a reply that
			// is not yet terminated does not match. Exponent forms such as 1.2e+06 are accepted.
			ps.m_lsParams.Add(new ParseCfgParam("Params"));
			m_lsRegEx.Add(ps);
		}

		//==================================================================================================================
		protected override string PrepareCommand(bool bDirect)
		{
			// The message is #17 in every case; address, set flag and bDirect are not used.
			string sMsg = string.Format("#17");
			// The base m_bProcessed flag is reset each time the request is prepared.
			m_bProcessed = false;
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
					case "Params":
						// This overwrites whatever getCommand stored, so CheckResponse compares
						// against the reply.
						m_sParams = pcp.sValue;
						bRes = true;
						break;
				}
			}

			if (bRes)
			{
				Notify(); // used to process response
			}
			else
			{
				bRes = base.SetParams(ps); // MDFT response
			}
			return bRes;
		}

		//==================================================================================================================
		public bool CheckResponse(string sInput, ref string sError)
		{
			bool bRes = true;
			sError = "";
			// A null or empty input returns true with no error.
			if (!string.IsNullOrEmpty(sInput))
			{
				string[] sValues = sInput.Split(new char[] { ',' });
				// Example: input "6,36,258" against a reply of "6,37,258" fails at index 1. A
				// different number of fields fails before any value is compared.
				string[] sValsWanted = m_sParams.Split(new char[]{','});
				if (sValues.Length != sValsWanted.Length)
				{
					sError = string.Format("Expected {0} parameters, received {1}", sValues.Length, sValsWanted.Length);
					bRes = false;
				}
				else
				{
					for (int i = 0; i < sValues.Length; i++)
					{
						// The comparison is on exact text, so "1.5e+06" and "1500000" differ.
						if (sValues[i] != sValsWanted[i])
						{
							sError = string.Format("Parameter {0}, expected {1}, received {2}", i, sValues[i], sValsWanted[i]);
							bRes = false;
							break;
						}
					}
				}
			}
			
			return bRes;
		}
	}
}
