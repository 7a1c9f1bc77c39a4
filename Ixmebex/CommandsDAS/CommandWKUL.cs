using System;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;
using System.Collections.Generic;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Command to set or query the WAKEUP Sensors configuration
    /// </summary>
    public class CommandWKUL : MDFTResp
    {
        /// <summary>
        /// count of the number of sensors configured
        /// </summary>
        public int m_nNumSensors;

        /// <summary>
        /// Static instance of Static Wake Up Sensor List  Request Object
        /// </summary>
        static private CommandWKUL	s_Command;

        /// <summary>
        /// Holds the sensor list from the latest reply; it is cleared when NumSensors is parsed, so
        /// that entry must come before Sensors.
        /// </summary>
        public List<string> m_lsSensors = new List<string>();

        /// <summary>
        /// Protected Constructor of Command Object
        /// </summary>
        private CommandWKUL()
            : base()
        {
            m_sName = "WKUL";
        }

        /// <summary>
        /// Static constructor of Command Object
        /// </summary>
        static CommandWKUL()
        {
            s_Command = new CommandWKUL();

            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Get the single command object used to perform Wakeup Sensor Requests
        /// </summary>
        /// <param name="sAddress">Why is this needed on a Receiver Object?</param>
        /// <param name="sParams">params to be sent with Set Command</param>
        /// <param name="bSet">whether this is to set or query</param>
        /// <returns>the single static Wakeup Sensor command object</returns>
        public static CommandWKUL getCommand(string sAddress, string sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;

            return s_Command;
        }

        /// <summary>
        /// Get the single command object used to perform Wakeup Sensor Requests command
        /// </summary>
        /// <param name="sAddress">Why is this needed on a Receiver Object?</param>
        /// <returns>the single static Wakeup Sensor command object</returns>
        public static CommandWKUL getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            s_Command.m_bSet = false;

            return s_Command;
        }

        /// <summary>
        /// Initialise the parameter sets used to recognise the WAKEUP SENSOR responses
        /// </summary>
        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();

            InitWKUL();
        }

        /// <summary>
        /// Initialise the parameter set for WAKEUP SENSORS device name responses
        /// </summary>
        private void InitWKUL()
        {
            // The sensor list is optional, so "%WKUL,0" matches with an empty Sensors group.
            ParamSet ps = new ParamSet("%WKUL,(?<NumSensors>[0-9]+),?(?<Sensors>[0-9,]+)?",
                           "Wake Up Log Configuration Response");
            ps.m_lsParams.Add(new ParseCfgParam("NumSensors"));
            ps.m_lsParams.Add(new ParseCfgParam("Sensors"));
            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// Prepare the WAKEUP SENSORS Command, using the supplied flags
        /// </summary>
        /// <param name="bDirect">Is this a direct message to be sent as if from the external receiver</param>
        /// <returns>String already wrapped up, if not direct</returns>
        protected override string PrepareCommand(bool bDirect)
        {
            string sMsg = "WKUL";

            ResetParams();

            if (bDirect)
            {
                if (m_bSet)
                {
                    // Set parameters are appended directly after "WKUL", so sParams must bring its
                    // own leading comma, for example ",2,3,5" gives "DCMD:WKUL,2,3,5".
                    sMsg = string.Format("DCMD:{0}{1}", sMsg, m_sParams);
                }
                else
                {
                    sMsg = string.Format("DCMD:{0}", sMsg);
                }
            }
            else
            {
                if (m_bSet)	// wrap the message up, so it can be sent via modem without a cable
                {
                    // Placeholders: {0} address, {1} "WKUL", {2} parameters, {3} wakeup value.
                    sMsg = string.Format("MDFT:{0};W{3},RS3|{1}{2}", m_sAddress, sMsg, m_sParams, s_sWakeupValue);
                }
                else
                {
                    sMsg = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sMsg, s_sWakeupValue);
                }
            }

            return sMsg;
        }

        /// <summary>
        /// Override to extract useful parameters from non-configuration responses in derived Command Objects
        /// </summary>
        /// <param name="ps">Much configured ParamSet with Parse information for checking and extracting parameters</param>
        /// <returns>True if all the parameters are now Set</returns>
        protected override bool SetParams(ParamSet ps)
        {
            bool bDone = false;

            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    case "NumSensors":
                        m_lsSensors.Clear();
                        // Convert.ToInt32 throws on text it cannot parse, but the regex only lets
                        // digits through here.
                        m_nNumSensors = Convert.ToInt32(p.sValue);
                        break;
                    case "Sensors":
                        if (!String.IsNullOrEmpty(p.sValue))
                        {
                            m_lsSensors.AddRange( p.sValue.Split(new char[] {','}));
                        }
                        // Reaching Sensors marks the reply as handled even when the list is empty.
                        bDone = true;
                        break;
                }
            }

            if (bDone)	// nothing supplied further
            {
                Notify();
            }
            else
            {
                bDone = base.SetParams(ps);
            }

            return bDone;
        }

        /// <summary>
        /// sInput is the count followed by each sensor, for example "2,3,5"; the count must equal
        /// the number of parsed sensors and each entry must match in order. Null sInput throws.
        /// </summary>
        public bool CheckResponse(string sInput, ref string sError)
        {
            sError = "";
            string[] vsInput = sInput.Split(new char[] { ',' });
            bool bRet = true;
            int n = 0;

            // A first field that is not a number is reported as "No Sensors defined" but still
            // returns true.
            if (bRet && int.TryParse(vsInput[0], out n))
            {
                bRet = (n == m_lsSensors.Count);
                if (!bRet)
                {
                    sError = string.Format("The count of sensors should be {0}", n);
                }
                for (int i = 0; bRet && i < n; i++)
                {
                    // If the count is larger than the entries in sInput, vsInput[1 + i] goes out
                    // of range and throws.
                    bRet = vsInput[1 + i] == m_lsSensors[i];
                    if (!bRet)
                    {
                        sError = string.Format("Sensor {0} should be {1}", i + 1, vsInput[1 + i]);
                    }
                }
            }
            else
            {
                sError = "No Sensors defined";
            }

            return bRet;
        }
    }

}
