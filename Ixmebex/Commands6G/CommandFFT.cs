/*
 * Requests a noise spectrum from a unit and turns the reply into an array of doubles. CmdFftParams
 * holds the request settings and renders them as the E, N, A, F, SN and GAIN field list.
 * CommandFFT.getCommand stores a caller's CmdFftParams and address on the shared instance, and for
 * remote units PrepareCommand puts the address and wakeup value before that list. Two reply
 * patterns, one without and one with a leading address, feed SetParams, which copies the echoed
 * settings into the instance's own fields and passes the data text to ProcessArray. ProcessArray
 * depends on m_ePoints already being set from the same reply, and both patterns add NumPoints
 * before Params.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CmdFftParams
    {
        /// <summary>
        /// Each value is the point count itself, so converting to a number gives the N field. _256
        /// and _512 are aliases of Medium and Large with the same values.
        /// </summary>
        public enum NumPoints
        {
            Small = 128,
            Medium = 256,
            Large = 512,
            _256 = Medium, _512 = Large
        }

        /// <summary>
        /// With these defaults, getCommand produces E0,N256,A16,F0,SN,GAINA.
        /// </summary>
        public NumPoints m_ePoints = NumPoints.Medium;
        public UInt16 m_nElement = 0;
        public UInt16 m_nAveraging = 16;
        public UInt16 m_nFrequency = 0;
        public bool m_bSpectralNoise = true;
        public string m_sGain = "A";

        /// <summary>
        /// Fields are written as element, points, averaging, frequency, while replies echo F before
        /// A. SN is appended only when spectral noise is on, and GAIN always comes last.
        /// </summary>
        public string getCommand()
        {
            string sCmd = "E{0},N{1},A{2},F{3}";     // default: E0,N256,A16,F0,SN   SN is spectral noise
            // Convert.ToUInt16 on the enum yields its numeric value; for example, Large gives
            // N512.
            sCmd = string.Format(sCmd, m_nElement, Convert.ToUInt16(m_ePoints), m_nAveraging, m_nFrequency);
            if (m_bSpectralNoise)
            {
                sCmd += ",SN";
            }
            sCmd += string.Format(",GAIN{0}", m_sGain);
            return sCmd;
        }
        /// <summary>
        /// Succeeds only for text that parses to 128, 256 or 512. Anything else returns false and
        /// leaves np at Medium.
        /// </summary>
        public static bool TryParse(string s, out NumPoints np)
        {
            bool success = false;
            np = NumPoints.Medium;

            int nValue;
            if (int.TryParse(s, out nValue))
            {
                switch(nValue)
                {
                    case 128:
                        np = NumPoints.Small;
                        success = true;
                        break;
                    case 256:
                        np = NumPoints.Medium;
                        success = true;
                        break;
                    case 512:
                        np = NumPoints.Large;
                        success = true;
                        break;
                }
            }
            return success;
        }
    }

    public class CommandFFT : GenericMsg
    {
        /// <summary>
        /// Holds the caller's settings, which are used only to build the outgoing command; the
        /// public fields below instead hold what the reply echoed.
        /// </summary>
        private CmdFftParams m_Input;
        /// <summary>
        /// Defaults match CmdFftParams. Each field is overwritten only when the reply carries a
        /// value that parses; otherwise the previous value stays.
        /// </summary>
        public CmdFftParams.NumPoints m_ePoints = CmdFftParams.NumPoints.Medium;
        public UInt16 m_nElement = 0;
        public UInt16 m_nAveraging = 16;
        public UInt16 m_nFrequency = 0;
        public bool m_bSpectralNoise = true;
        public string m_sGain = "A";
        /// <summary>
        /// Null until the first matching reply. After that it holds however many values
        /// ProcessArray accepted, which can be none.
        /// </summary>
        public double [] m_dblPoints = null;

        protected static CommandFFT s_Command;

        protected CommandFFT() { m_sName = "FFT"; }
        static CommandFFT() { s_Command = new CommandFFT(); Receiver6G.Add(s_Command); }
        /// <summary>
        /// p is held by reference and read only when PrepareCommand runs, so changes made to it
        /// before sending still take effect. A null p makes PrepareCommand throw.
        /// </summary>
        public static CommandFFT getCommand(CmdFftParams p, string sAddress = "") 
        {  
            s_Command.m_Input = p;
            s_Command.m_sAddress = sAddress;
            return s_Command; 
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("FFT");
            InitFFT();
            // Both reply patterns are registered: the older one expects E right after the colon,
            // and the newer one expects an address and a comma first.
            InitFFT_v1_11();
        }

        private void InitFFT()
        {
            // SN and GAIN are optional. When SN is absent its group is empty, which SetParams
            // reads as spectral noise off. Params takes all text after the comma that follows the
            // last matched field.
            ParamSet ps = new ParamSet(@">FFT:E(?<Element>[0-9]+),N(?<NumPoints>[0-9]+),F(?<Freq>[0-9]+),A(?<Avg>[0-9]+)(,(?<SN>SN))?(,GAIN(?<Gain>[A0-9]+))?,(?<Params>.+)", "Noise Plot Response v1.10");

            ps.m_lsParams.Add(new ParseCfgParam("Element"));
            ps.m_lsParams.Add(new ParseCfgParam("NumPoints"));
            ps.m_lsParams.Add(new ParseCfgParam("Freq"));
            ps.m_lsParams.Add(new ParseCfgParam("Avg"));
            ps.m_lsParams.Add(new ParseCfgParam("SN"));
            ps.m_lsParams.Add(new ParseCfgParam("Gain"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }
        private void InitFFT_v1_11()
        {
            ParamSet ps = new ParamSet(@">FFT:(?<Address>[0-9]+),E(?<Element>[0-9]+),N(?<NumPoints>[0-9]+),F(?<Freq>[0-9]+),A(?<Avg>[0-9]+)(,(?<SN>SN))?(,GAIN(?<Gain>[A0-9]+))?,(?<Params>.+)", "Noise Plot Response v1.11");

            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Element"));
            ps.m_lsParams.Add(new ParseCfgParam("NumPoints"));
            ps.m_lsParams.Add(new ParseCfgParam("Freq"));
            ps.m_lsParams.Add(new ParseCfgParam("Avg"));
            ps.m_lsParams.Add(new ParseCfgParam("SN"));
            ps.m_lsParams.Add(new ParseCfgParam("Gain"));
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);

        }

        /// <summary>
        /// For example, address 5 with default settings gives FFT:5;W, the wakeup value, a comma,
        /// then E0,N256,A16,F0,SN,GAINA. Direct mode gives FFT:E0,N256,A16,F0,SN,GAINA with no
        /// address or comma.
        /// </summary>
        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "FFT:";
            string sSeparator = "";
            if (!bDirect)
            {
                sCmd += string.Format("{0};W{1}", m_sAddress, GenericMsg.s_sWakeupValue);
                sSeparator = ",";
            }
            sCmd += sSeparator + m_Input.getCommand();

            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                UInt16 nValue;
                string sValue;
                CmdFftParams.NumPoints np;

                foreach (ParseCfgParam param in ps.m_lsParams)
                {
                    switch (param.m_sName)
                    {
                        case "Address":
                            m_sAddress = param.sValue;
                            break;

                        case "Element":
                            sValue = param.sValue;
                            // Values that are empty or fall outside 0 to 65535 are ignored, and
                            // the previous setting is kept.
                            if (!string.IsNullOrEmpty(sValue) && UInt16.TryParse(sValue, out nValue))
                            {
                                m_nElement = nValue;
                            }
                            break;

                        case "NumPoints":
                            sValue = param.sValue;
                            // A point count other than 128, 256 or 512 leaves m_ePoints unchanged,
                            // so ProcessArray then checks the data against the old count.
                            if (!string.IsNullOrEmpty(sValue) && CmdFftParams.TryParse(sValue, out np))      
                            {
                                m_ePoints = np;
                            }
                            break;
                        
                        case "Freq":
                            sValue = param.sValue;
                            if (!string.IsNullOrEmpty(sValue) && UInt16.TryParse(sValue, out nValue))      
                            {
                               m_nFrequency = nValue;
                            }
                            break;
                        case "Avg":
                            sValue = param.sValue;
                            if (!string.IsNullOrEmpty(sValue) && UInt16.TryParse(sValue, out nValue))
                            {
                                m_nAveraging = nValue;
                            }
                            break;

                        case "SN":
                            sValue = param.sValue;
                            // Spectral noise is on exactly when the optional SN group matched.
                            m_bSpectralNoise = !string.IsNullOrEmpty(sValue);
                            break;

                        case "Gain":
                            m_sGain = param.sValue;
                            break;

                        case "Params":
                            m_sParams = param.sValue;
                            // Runs only after the earlier parameters in the list have updated
                            // m_ePoints, which sets how many fields are expected.
                            ProcessArray(m_sParams);
                            break;
                    }
                }
                StopTimer();
                Notify();
                Completed();
            }

            return true;
        }
        /// <summary>
        /// Splits the text on semicolons and accepts the data only if the field count equals the
        /// point count. For example, N128 with 128 fields parses each one, while 127 fields produce
        /// a report and an empty array.
        /// </summary>
        protected void ProcessArray(string sParams)
        {
            double dbl;
            string [] saFields;

            saFields = sParams.Split(';');

            List<double> oData = null;  
            // The list's capacity also serves as the expected field count, which the check below
            // reads back.
            switch (m_ePoints) 
	        {
                case CmdFftParams.NumPoints.Small:
                       oData = new List<double>(128);
                       break;

                case CmdFftParams.NumPoints.Medium:
                       oData = new List<double>(256);
                       break;

                case CmdFftParams.NumPoints.Large:
                       oData = new List<double>(512);
                       break;
	        }
            if (saFields.Length != oData.Capacity)
            {
                CommsLib.Report(DbgLevel.dbgNormal, m_sName, string.Format("Number of returned fields doesn't match expected {0}", saFields.Length));
            }
            else
            {
                foreach (string result in saFields)
                {
                    // Invariant culture with Float and AllowThousands accepts forms such as -12.5
                    // or 1e3 whatever the machine's locale.
                    if (double.TryParse(result, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out dbl))
                    {
                        oData.Add(dbl);
                    }
                    else
                    {
                        CommsLib.Report(DbgLevel.dbgNormal, m_sName, string.Format("Parameter {0} failed to Parse '{1}", oData.Count, result));
                        // Parsing stops at the first bad field, so m_dblPoints keeps only the
                        // values before it; a failure at field 10 leaves 10 values.
                        break;
                    }
                }
            }
            // Runs even when the count check fails, replacing any earlier array with an empty one.
            m_dblPoints = oData.ToArray();
        }

    }
}
