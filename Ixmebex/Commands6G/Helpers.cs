using System;

namespace Ixmebex.Commands6G
{
	public class Helpers
	{

		/// <summary>
		/// A convert for the 6G displayable type of transponder hardware to the enum value
		/// </summary>
		/// <returns></returns>
		static public object[] s_Transceiver = new object[]{ eTransceiver.eTsvrHPT, eTransceiver.eTsvrDunker, eTransceiver.eTsvrROV };
		public static eTransceiver CvtStringToTransceiver(string s)
		{
			eTransceiver tcvr = eTransceiver.eTsvrHPT;
			foreach (eTransceiver tcvrThis in s_Transceiver)
			{
				if (Enum.TryParse(s, out eTransceiver eNamed) && eNamed == tcvrThis)
				{
					tcvr = tcvrThis;
					break;
				}
			}
			return tcvr;
		}

		// For the selectedIndexChanged of a Transceiver comboBox.
		public static eTransceiver CvtIndexToTransceiver(int n)
		{
			return (eTransceiver)n;
		}

		public static string TransceiverToString(eTransceiver tcvr)
		{
			string str = "";
			switch (tcvr)
			{
				case eTransceiver.eTsvrHPT:
					str = "HPT USBL";
					break;
				case eTransceiver.eTsvrDunker:
					str = "DUNKER6";
					break;
				case eTransceiver.eTsvrROV:
					str = "ROVNav6";
					break;
			}
			return str;
		}


		/// <summary>
		/// A convert for the string to the Sensor type
		/// </summary>
		public static object[] s_SensorTypes = new object[]{ eSensor.T, eSensor.PR, eSensor.INC, eSensor.SV, eSensor.HRP };



		/// <summary>
		/// s is assumed to be a sensor string followed by commas, example:
		/// FMSV,0.0,2500.0,M,3,6.01,4.31,4.31
		/// </summary>
		/// <param name="sSens"></param>
		/// <returns></returns>
		public static eSensor CvtStringToSensor(string sSens, out string sParams)
		{
			eSensor eRet = eSensor.None;
			sParams = "";

			foreach (eSensor eThis in s_SensorTypes)
			{
				if (sSens.StartsWith(eThis.ToString()))
				{
					eRet = eThis;
					sParams = sSens.Substring(eThis.ToString().Length);
					break;
				}
			}

			return eRet;
		}

		/// <summary>
		/// For displaying
		/// </summary>
		/// <param name="e"></param>
		/// <returns></returns>
		public static string CvtSensorToString(eSensor e)
		{
			string sRet = "Unknown";

			switch(e)
			{
				case eSensor.HRP:
					sRet = "Lodestar";
					break;
				case eSensor.INC:
					sRet = "Inclinometer";
					break;
				case eSensor.PR:
					sRet = "Pressure";
					break;
				case eSensor.SV:
					sRet = "Sound Velocity";
					break;
				case eSensor.T:
					sRet = "Temperature";
					break;
			}

			return sRet;
		}


		/// <summary>
		/// Used often to 'snap' a value to an accepted value
		/// </summary>
		/// <param name="nValues"></param>
		/// <param name="nVal"></param>
		/// <returns></returns>
		public static int SnapToValue(int[] nValues, int nVal)
		{
			int nRet = nValues[0];
			// For edge cases
			foreach (int nThis in nValues)
			{
				if (nVal > nThis)
				{
					nRet = nThis;
				}
				else if ((nThis - nRet) / 2 + nVal <= nThis)
				{
					break;
				}
				else
				{
					nRet = nThis;
					break;
				}
			}

			return nRet;
		}
	}
}
