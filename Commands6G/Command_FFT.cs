/*
 * Builds an FFT request from a CmdFftParams set, then parses the settings echoed in the reply and
 * its semicolon-separated values into a double array. CmdFftParams formats the request fields and
 * maps point counts to NumPoints. CommandFFT is the shared instance registered with Receiver6G; it
 * takes a CmdFftParams from getCommand, and PrepareCommand puts FFT: in front of its text.
 * SetParams copies each echoed setting into CommandFFT's own public fields, then ProcessArray
 * fills m_dblPoints. The point count echoed in the reply, not the one in the request, decides how
 * many values ProcessArray expects.
 */
using System;
using System.Windows.Forms;
using CommsLib6G;

namespace Commands6G
{
    public class CmdFftParams
    {
        /// <summary>
        /// Each value equals its point count, so casting to ushort gives the number sent after N.
        /// </summary>
        public enum NumPoints
        {
            Small=128,
            Medium=256,
            Large=512,
        }
        public ushort m_nElement = 0;
        public ushort m_nFrequency = 0;
        public NumPoints m_ePoints = NumPoints.Medium;
        public ushort m_nAveraging = 16;
        public bool m_bSpectralNoise = true;
        public string m_sGain = "A";

        #region NumPoints Conversions
        public string getCommand()
        {
            // With the default values this produces E0,N256,A16,F0,SN,GAINA. SN is appended only
            // when m_bSpectralNoise is true.
            string sCmd = "E{0},N{1},A{2},F{3}";
            sCmd = string.Format(sCmd, m_nElement, (ushort)m_ePoints, m_nAveraging, m_nFrequency);
            
            if (m_bSpectralNoise)
            {
                sCmd += ",SN";
            }
            sCmd += string.Format(",GAIN{0}", m_sGain);
            return sCmd;
        }
        /// <summary>
        /// Accepts only the exact decimal strings 128, 256 or 512. Anything else, such as "300" or
        /// "abc", returns false and leaves np at Medium.
        /// </summary>
        public static bool TryParse(string s, out NumPoints np)
        {
            bool bSuccess = false;
            np = NumPoints.Medium;
            int i;
            if (Int32.TryParse(s, out i))
            {
                switch(i)
                {
                    case 128:
                        np = NumPoints.Small;
                        bSuccess = true;
                        break;
                    case 256:
                        np = NumPoints.Medium;
                        bSuccess = true;
                        break;
                    case 512:
                        np = NumPoints.Large;
                        bSuccess = true;
                        break;
                }
            }
            return bSuccess;
        }
        #endregion
    }

    public class CommandFFT : GenericMsg
    {
        /// <summary>
        /// Set by getCommand and read in PrepareCommand. Reply values go into the separate public
        /// fields below, not into this object.
        /// </summary>
        CmdFftParams m_Input;

        public ushort m_nElement = 0;
        public ushort m_nFrequency = 0;
        public CmdFftParams.NumPoints m_ePoints = CmdFftParams.NumPoints.Medium;
        public ushort m_nAveraging = 16;
        public bool m_bSpectralNoise = true;
        public string m_sGain = "A";
        /// <summary>
        /// Holds the values parsed from the last reply. It is null until ProcessArray first runs.
        /// </summary>
        public double[] m_dblPoints = null;


        private CommandFFT()
        {
            m_sName = "FFT";
        }
        static CommandFFT()
        {
            s_Command = new CommandFFT();
            CommsLib6G.Receiver6G.Add(s_Command);
        }
        private static CommandFFT s_Command;
        /// <summary>
        /// Stores the reference, not a copy, so later changes to p alter the next request.
        /// </summary>
        public static CommandFFT getCommand(CmdFftParams p)
        {
            s_Command.m_Input = p;
            return s_Command;
        }

        protected override void InitCommandResponses()
        {
            InitNoReply("FFT");
            InitFFT();
        }
        private void InitFFT()
        {
            // The reply lists F before A, in the reverse order from the request. SN and GAIN are
            // optional groups, and Gain accepts A or digits.
            ParamSet p = new ParamSet(">FFT:E(?<Element>[0-9]+),N(?<NumPoints>[0-9]+),F(?<Freq>[0-9]+),A(?<Avg>[0-9]+)(,(?<SN>SN))?(,GAIN(?<Gain>[A0-9]+))?,(?<Params>.+)", "Noise Plot Response");
            p.m_lsParams.Add(new ParseCfgParam("Element"));
            p.m_lsParams.Add(new ParseCfgParam("NumPoints"));
            p.m_lsParams.Add(new ParseCfgParam("Freq"));
            p.m_lsParams.Add(new ParseCfgParam("Avg"));
            p.m_lsParams.Add(new ParseCfgParam("SN"));
            p.m_lsParams.Add(new ParseCfgParam("Gain"));
            p.m_lsParams.Add(new ParseCfgParam("Params"));
            
            m_lsRegEx.Add(p);
        }
        protected override string PrepareCommand(bool bDirect)
        {
            // No address or wake-up framing is added, and bDirect is not used.
            string sCmd = "FFT:";
            
            // Add parameters here
            sCmd += m_Input.getCommand();

            return sCmd;
        }
        protected override bool SetParams(ParamSet ps)
        {
            if (!HandleNoDataOrReply(ps))
            {
                ushort nTmp;
                string sTmp;
                CmdFftParams.NumPoints np;
                foreach (ParseCfgParam p in ps.m_lsParams)
                {
                    switch (p.m_sName)
                    {
                        case "Element":
                            {
                                sTmp = p.sValue;
                                // A value that fails to parse or is out of ushort range, such as
                                // 70000, leaves the previous field value in place.
                                if (!String.IsNullOrEmpty(sTmp) && UInt16.TryParse(sTmp, out nTmp))
                                {
                                    m_nElement = nTmp;
                                }
                            }
                            break;
                        case "NumPoints":
                            {
                                sTmp = p.sValue;
                                // An unrecognised count keeps the previous m_ePoints, which then
                                // sets the expected length in ProcessArray.
                                if (!String.IsNullOrEmpty(sTmp) && CmdFftParams.TryParse(sTmp, out np))
                                {
                                    m_ePoints = np;
                                }
                            }
                            break;
                        case "Freq":
                            {
                                sTmp = p.sValue;
                                if (!String.IsNullOrEmpty(sTmp) && UInt16.TryParse(sTmp, out nTmp))
                                {
                                    m_nFrequency = nTmp;
                                }
                            }
                            break;
                        case "Avg":
                            {
                                sTmp = p.sValue;
                                if (!String.IsNullOrEmpty(sTmp) && UInt16.TryParse(sTmp, out nTmp))
                                {
                                    m_nAveraging = nTmp;
                                }
                            }
                            break;
                        case "SN":
                            {
                                sTmp = p.sValue;
                                // True only when the optional SN group produced a non-empty value.
                                m_bSpectralNoise = !String.IsNullOrEmpty(sTmp);
                            }
                            break;
                        case "Gain":
                            m_sGain = p.sValue;
                            break;
                        case "Params":
                            m_sParams = p.sValue;
                            // Params is registered after NumPoints in InitFFT, so m_ePoints has
                            // already been updated from this reply when ProcessArray reads it.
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
        protected void ProcessArray(string sParams)
        {
            string sTmp = sParams;
            double dblTmp;

            string[] sFields = sTmp.Split(';');
            System.Collections.Generic.List<double> points=null;
            // The capacity is set to the expected point count and is then used as the length check
            // below.
            switch (m_ePoints)
            {
                case CmdFftParams.NumPoints.Small: points = new System.Collections.Generic.List<double>(128); break;
                case CmdFftParams.NumPoints.Medium: points = new System.Collections.Generic.List<double>(256); break;
                case CmdFftParams.NumPoints.Large: points = new System.Collections.Generic.List<double>(512); break;
            }

            // For example, with Medium a reply of 255 or 257 fields is reported as an error and no
            // values are added, which leaves m_dblPoints empty.
            if (sFields.Length != points.Capacity)
            {
                CommsLib.Report(DbgLevel.DBG_ERROR, m_sName, string.Format("Number of returned fields doesn't match expected {0}", sFields.Length));
            }
            else
            {
                foreach (string p in sFields)
                {
                    // The invariant culture makes '.' the decimal point, and AllowThousands lets
                    // ',' group digits inside a field.
                    if (Double.TryParse(p, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out dblTmp))
                    {
                        points.Add(dblTmp);
                    }
                    else
                    {
                        CommsLib.Report(DbgLevel.DBG_ERROR, m_sName, string.Format("Parameter {0} failed to Parse '{1}", points.Count, p));
                        // Parsing stops at the first bad field, but the values parsed before it
                        // are still kept in m_dblPoints.
                        break;
                    }
                }
            }
            m_dblPoints = points.ToArray();
        }
    }
}
