/*
 * Supplies the fixed choice lists and shared settings that an acoustic configuration view reads
 * through ucAcousticInitInterface, and lets callers change some of them through
 * IConfigureAcoustic. The lists live in static fields that the constructor builds once, through
 * InitStringArrays, on first construction. As a result every instance hands out the same arrays,
 * the same PowerRange and the same Defaults object. Only TransceiverType and the values-changed
 * subscribers belong to one instance. Setting IsTransceiver, the PV111 flag, the simple-view flag
 * or the telemetry scheme list changes what every instance reports.
 */
using System;
using System.Windows.Forms;

namespace Ixmebex.Commands6G
{
    // Init
    public class ucAcousticInitialise : ucAcousticInitInterface, IConfigureAcoustic
    {
        /// <summary>
        /// Held per instance, unlike the static settings. Together with the shared s_bIsTransceiver
        /// it decides which RxGain list is returned.
        /// </summary>
        private eTransceiver m_TransceiverType = eTransceiver.eTsvrDunker;

        // Init
        public ucAcousticInitialise() 
        {
            // The null test skips rebuilding the shared arrays on every construction.
            // InitStringArrays repeats the same test, so an extra call does nothing.
            if (s_saHptRxGain == null)
            {
                InitStringArrays();
            }
        }

        /// <summary>
        /// Factory that returns a new instance typed as IConfigureAcoustic. Creating it runs the
        /// constructor, so the one-time list setup is done by the time the caller gets it.
        /// </summary>
        public static IConfigureAcoustic Configure()
        {
            return new ucAcousticInitialise();
        }

        /// <summary>
        /// These statics are shared by all instances, so a change made through any one instance is
        /// seen by the others.
        /// </summary>
        private static bool s_bShowSimpleView = true;
        private static bool s_bIsTransceiver = true;
        private static bool s_bTransceiverSupportsPV111 = false;
        private static PowerRange s_Power = new PowerRange();
        /// <summary>
        /// Null until InitStringArrays runs. This field also serves as the marker that all the
        /// lists have been built.
        /// </summary>
        private static string[] s_saHptRxGain = null;
        private static string[] s_saC6RxGain = null;
        private static string[] s_saTat = null;
        private static string[] s_saBlockDelay = null;
        private static string[] s_saDataDelay = null;
        private static string[] s_saModemDelay = null;
        private static string[] s_saUplink = null;
        private static string[] s_saTelemScheme = null;
        private static string[] s_saPortCfg = null;
        private static string[] s_saBaud = null;
        private static string[] s_saRxw = null;
        private static string[] s_saModemPackets = null;
        private static string[] s_saPorts = null;
        private static string[] s_saMasterRetries = null;

        private static ucAcousticValues s_Defaults = new ucAcousticValues();

        /// <summary>
        /// Init all constant arrays
        /// </summary>
        private static void InitStringArrays()
        {
            if (s_saHptRxGain == null)
            {
                // Seed of the receive window list. The loop below appends the remaining values
                // before the string is split into s_saRxw.
                String sRxw = "400";

                // Gain choices 0 to 70 in steps of one, 71 entries in all. They are offered only
                // when RxGain picks this list.
                s_saHptRxGain = new string[71];
                for (int i = 0; i < 71; i++)
                {
                    s_saHptRxGain[i] = i.ToString();
                }

                // Adds 800, 1200 and so on up to 25200 after the starting 400, so splitting sRxw
                // gives 63 window values.
                for (int i = 800; i <= 25200; i += 400)
                {
                    sRxw += string.Format(",{0}", i);
                }

                s_saC6RxGain = new string[] { "0", "6", "14", "20", "26", "34", "40" };
                s_saTat = new string[] { "80", "120", "160", "200", "240", "280", "320", "360", "400", "440", "480", "520", "560", "600", "640" };
                s_saBlockDelay = new string[] { "20", "100", "180", "260", "340", "420", "500", "580", "660", "740", "820", "900", "980", "1060", "1140" };
                s_saDataDelay = new string[] { "512", "1024", "2048", "4096" };
                s_saModemDelay = new string[] { "32", "64", "128", "256", "512", "1024", "2048", "4096", "8192", "16384", "32768" };
                s_saUplink = new string[] { "32", "64", "128", "256", "512", "1024", "2048", "4096" };
                // Order matters here. ConvertStringToTelemIndex maps a scheme text back to its
                // position in this list, and the model sends that position as TS. So "900 bps" is
                // 3 and "3500 bps" is 6, even though the rates are not in ascending order.
                s_saTelemScheme = new string[] { "100 bps", "200 bps", "400 bps", "900 bps", "3000 bps", "6000 bps", "3500 bps", "9000 bps" };
                s_saPortCfg = new string[] { "Command", "Modem" };
                s_saBaud = new string[] { "2400", "4800", "9600", "14400", "19200", "28800", "38400", "57600", "115200" };
                s_saRxw = sRxw.Split(',');
                s_saModemPackets = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
                s_saPorts = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
                s_saMasterRetries = new string[] { "0", "1", "2", "3", "4", "5", "6", "7" };
            }
        }

        #region Values changed handling
        /// <summary>
        /// Subscribers added through subscribeToValuesChanged, held per instance. Changing the
        /// shared simple-view flag notifies only the subscribers of the instance it was changed
        /// through.
        /// </summary>
        private Action m_actValuesChanged;
        protected void fireValuesChanged()
        {
            if(m_actValuesChanged != null)
                m_actValuesChanged();
        }
        #endregion
        #region ucAcousticInitInterface

        /// <summary>
        /// Each of these getters returns the shared array itself, not a copy. Changing an element
        /// therefore changes it for every instance.
        /// </summary>
        string[] ucAcousticInitInterface.Tats
        {
            get { return s_saTat; }
        }

        string[] ucAcousticInitInterface.BlockDelay
        {
            get { return s_saBlockDelay; }
        }

        string[] ucAcousticInitInterface.DataDelay
        {
            get { return s_saDataDelay; }
        }

        string[] ucAcousticInitInterface.ModemDelay
        {
            get { return s_saModemDelay; }
        }

        string[] ucAcousticInitInterface.Uplink
        {
            get { return s_saUplink; }
        }

        string[] ucAcousticInitInterface.TelemScheme
        {
            get { return s_saTelemScheme; }
        }

        string[] ucAcousticInitInterface.PortCfg
        {
            get { return s_saPortCfg; }
        }

        string[] ucAcousticInitInterface.Baud
        {
            get { return s_saBaud; }
        }

        string[] ucAcousticInitInterface.NavPower
        {
            get { return s_Power.NavPower; }
        }

        string[] ucAcousticInitInterface.TelemPower
        {
            get { return s_Power.TelemPower; }
        }

        string[] ucAcousticInitInterface.Rxw
        {
            get { return s_saRxw;}
        }

        string[] ucAcousticInitInterface.ModemPackets
        {
            get { return s_saModemPackets; }
        }

        string[] ucAcousticInitInterface.Ports
        {
            get { return s_saPorts; }
        }
        
        string[] ucAcousticInitInterface.MasterRetries
        {
            get { return s_saMasterRetries; }
        }

        string[] ucAcousticInitInterface.RxGain
        {
            // The 71-entry list 0..70 is used only when this instance is eTsvrDunker and the
            // shared IsTransceiver flag is set. Any other type, or IsTransceiver false, gives the
            // seven-entry list. Because IsTransceiver is static, setting it through one instance
            // switches the list for every eTsvrDunker instance.
            get { return (eTransceiver.eTsvrDunker == m_TransceiverType && s_bIsTransceiver) ? s_saHptRxGain : s_saC6RxGain; }
        }

        ucAcousticValues ucAcousticInitInterface.Defaults
        {
            // A single shared object, so an edit made through it changes the defaults seen by
            // every instance.
            get { return s_Defaults; }
        }

        eTransceiver ucAcousticInitInterface.TransceiverType
        {
            get { return m_TransceiverType; }
            set { m_TransceiverType = value; }
        }

        PowerRange ucAcousticInitInterface.power
        {
            get { return s_Power; }
        }

        bool ucAcousticInitInterface.bShowSimpleView
        {
            get { return s_bShowSimpleView; }
        }

        bool ucAcousticInitInterface.IsTransceiver
        {
            get { return s_bIsTransceiver; }
            set { s_bIsTransceiver = value; }
        }

        bool ucAcousticInitInterface.bTransceiverSupportsPV111
        {
            get { return s_bTransceiverSupportsPV111; }
            set { s_bTransceiverSupportsPV111 = value; }
        }
        #endregion

        #region IConfigureAcoustic
        void IConfigureAcoustic.setTelemetrySchemeOptions(String[] sa)
        {
            // Replaces the shared list for all instances. Unlike setSimpleView, it does not raise
            // the values-changed notice.
            s_saTelemScheme = sa;
        }

        void IConfigureAcoustic.setSimpleView(bool bSimple)
        {
            // The flag is set before the notice is raised, so subscribers read the new value.
            s_bShowSimpleView = bSimple;
            fireValuesChanged();
        }
        void IConfigureAcoustic.subscribeToValuesChanged(Action act)
        {
            // Adding to a null delegate is allowed in C#. An action added twice is called twice.
            m_actValuesChanged += act;
        }
        void IConfigureAcoustic.unsubscribeToValuesChanged(Action act)
        {
            if(m_actValuesChanged != null)
                m_actValuesChanged -= act;
        }
        #endregion
    }
}
