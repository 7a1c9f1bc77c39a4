/*
 * Supplies the fixed option lists for the acoustic settings view through ucAcousticInitInterface.
 * The lists, the default values and the PowerRange are static, so every instance shares them. The
 * first constructor call fills the arrays once. Most properties return those shared arrays
 * directly. RxGain picks one of two gain lists from the per-instance TransceiverType, and NavPower
 * and TelemPower come from the shared PowerRange.
 */
using System;
using System.Windows.Forms;

namespace Commands6G
{
	public class ucAcousticInitialise : ucAcousticInitInterface
	{
		#region variables

		/// <summary>
		/// One PowerRange is shared by all instances, so power levels set through any instance are
		/// seen by every other.
		/// </summary>
		static PowerRange s_Power = new PowerRange();

		// HPR
		static string[] s_saHptRxGain = null;
		// C6
		static string[] s_saC6RxGain = null;
		// Common
		static string[] s_saTat = null;
		static string[] s_saBlockDelay = null;
		static string[] s_saDataDelay = null;
		static string[] s_saModemDelay = null;
		static string[] s_saUplink = null;
		static string[] s_saTelemScheme = null;
		static string[] s_saPortCfg = null;
		static string[] s_saBaud = null;
		static string[] s_saRxw = null;
		static string[] s_saModemPackets = null;
		static string[] s_saPorts = null;
		static string[] s_saMasterRetries = null;
		/// <summary>
		/// Every instance returns this same object from Defaults, so changing its fields through
		/// one instance changes them for all.
		/// </summary>
		static ucAcousticValues s_Defaults = new ucAcousticValues();

		/// <summary>
		/// This starts as dunker, so RxGain returns the C6 list until the type is set to eTsvrHPT.
		/// </summary>
		eTransceiver m_TransceiverType = eTransceiver.eTsvrDunker;

		#endregion variables

		#region properties

		string[] ucAcousticInitInterface.Tats { get { return s_saTat; } }
		string[] ucAcousticInitInterface.BlockDelay { get { return s_saBlockDelay; } }
		string[] ucAcousticInitInterface.DataDelay { get { return s_saDataDelay; } }
		string[] ucAcousticInitInterface.ModemDelay { get { return s_saModemDelay; } }
		string[] ucAcousticInitInterface.Uplink { get { return s_saUplink; } }
		string[] ucAcousticInitInterface.TelemScheme { get { return s_saTelemScheme; } }
		string[] ucAcousticInitInterface.PortCfg { get { return s_saPortCfg; } }
		string[] ucAcousticInitInterface.Baud { get { return s_saBaud; } }
		/// <summary>
		/// NavPower and TelemPower come from the shared PowerRange rather than from arrays built
		/// here.
		/// </summary>
		string[] ucAcousticInitInterface.NavPower { get { return s_Power.NavPower; } }
		string[] ucAcousticInitInterface.TelemPower { get { return s_Power.TelemPower; } }
		string[] ucAcousticInitInterface.Rxw { get { return s_saRxw; } }
		string[] ucAcousticInitInterface.ModemPackets { get { return s_saModemPackets; } }
		string[] ucAcousticInitInterface.Ports { get { return s_saPorts; } }
		string[] ucAcousticInitInterface.MasterRetries { get { return s_saMasterRetries; } }

		string[] ucAcousticInitInterface.RxGain
		{
			get
			{
				// Only eTsvrHPT selects the 0 to 80 list. Dunker and ROV both get the seven-entry
				// C6 list.
				if (m_TransceiverType == eTransceiver.eTsvrHPT)
				{
					//HPT Rx Gain No -> -N -> 20.log(10)^(-N/20)
					return s_saHptRxGain;
				}
				else // C6 Transceiver Rx Gain No -> +N
				{
					return s_saC6RxGain;
				}
			}
		}

		ucAcousticValues ucAcousticInitInterface.Defaults
		{
			get
			{
				return s_Defaults;
			}
		}

		eTransceiver ucAcousticInitInterface.TransceiverType
		{
			get
			{
				return m_TransceiverType;
			}
			set
			{
				m_TransceiverType = value;
			}
		}

		PowerRange ucAcousticInitInterface.power { get { return s_Power; } }

		#endregion properties

		#region public functions

		/// <summary>
		/// The arrays are filled only while s_saHptRxGain is null, so later instances reuse the
		/// lists the first one built.
		/// </summary>
		public ucAcousticInitialise()
		{
			if (s_saHptRxGain == null)
				InitStringArrays();
		}

		/// <summary>
		/// Everything is keyed off s_saHptRxGain, which is assigned first. A non-null value
		/// therefore means the block has already started or run.
		/// </summary>
		private static void InitStringArrays()
		{
			// static array init
			if (s_saHptRxGain == null)
			{
				const string sStart = "400";
				// HPT
				s_saHptRxGain = new string[81];
				// This builds 81 strings, "0" through "80", with each index equal to its value.
				for (int idx = 0; idx <= 80; ++idx)
					s_saHptRxGain[idx] = idx.ToString();

				// C6
				s_saC6RxGain = new string[] { "0", "6", "14", "20", "26", "34", "40" };

				// common
				s_saTat = new string[] { "80", "120", "160", "200", "240", "280", "320", "360", "400", "440", "480", "520", "560", "600", "640" };
				s_saBlockDelay = new string[] { "20", "100", "180", "260", "340", "420", "500", "580", "660", "740", "820", "900", "980", "1060", "1140" };
				s_saDataDelay = new string[] { "512", "1024", "2048", "4096" };
				s_saModemDelay = new string[] { "32", "64", "128", "256", "512", "1024", "2048", "4096", "8192", "16384", "32768" };
				s_saUplink = new string[] { "32", "64", "128", "256", "512", "1024", "2048", "4096" };
				s_saTelemScheme = new string[] { "100 bps", "200 bps", "400 bps", "900 bps", "3000 bps", "6000 bps" };
				s_saPortCfg = new string[] { "Command", "Modem" };
				s_saBaud = new string[] { "2400", "4800", "9600", "14400", "19200", "28800", "38400", "57600", "115200" };
				// Acoustic Application Manual May 2017 middle of page 64
				// RxWindow, "200" is not used, ni though list 1000, 1400 and 1600.
				string sTemp = sStart;
				// The string begins as "400", and the loop appends ",800", ",1200" and so on up to
				// ",25200". The split then yields 63 entries: "400" followed by 62 steps of 400.
				for (var i = 800; i <= 25200; i = i + 400)
				{
					sTemp += String.Format(",{0}", i);
				}
				s_saRxw = sTemp.Split(',');
				s_saModemPackets = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
				s_saPorts = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
				s_saMasterRetries = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
			}
		}

		#endregion public functions

	}
}
