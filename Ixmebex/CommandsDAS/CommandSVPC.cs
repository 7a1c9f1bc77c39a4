using System;
using System.Globalization;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// Values are sent as the word after "SVPC," in PrepareCommand; only Start and Stop are
    /// matched, so any other value, Status included, sends "STATUS".
    /// </summary>
    public enum SvpcCommands
    {
        Start = 0,      /// Start new recording
        Stop,           /// Stop recording
        Status,         /// Get current status
        GoInit = Start, EndLoggingAttempt = Stop, eSVPOFF = Stop,
        eGetSVP = Status, ShowStatus = Status, SVPCSTA = Status
    };

    // Used to model the state of the Svpc module, or to check a response, or calculate a state
    public enum SvpcState
    {
        /// <summary>
        /// convertState compares the raw ModuleState byte against these values, so they must stay 0
        /// to 3 in this order; 128 and any other unlisted byte are not members here.
        /// </summary>
        Inactive = 0,   //!< SVPC module is inactive
        Initialising,   //!< SVPC module is initialising
        Monitoring,     //!< SVPC module is monitoring Pressure and Velocity sensors waiting to exceed thresholds
        Acquiring       //!< SVPC module is acquiring sound velocity profile
    };

    /// <summary>
    /// One shared instance serves Start, Stop and Status, so its fields always hold the values from
    /// the most recent getCommand call and the latest parsed reply.
    /// </summary>
    public class CommandSVPC : MDFTResp, ISvpcResponse
    {
        // internal members exposed by the interface
        protected static CommandSVPC s_CommandSVPC;
        private SvpcCommands m_eCmd = SvpcCommands.Status;
        private bool m_bLogInclinometer;
        private int m_nRunStatus;
        private double m_dStartPressure;
        /// <summary>
        /// Minus one marks a field that no reply has set yet; a field whose text fails to parse
        /// keeps its previous value rather than resetting.
        /// </summary>
        private int m_nSize = -1;
        private int m_nPercentUsed = -1;
        private int m_nPageNum = -1;
        private byte m_btSvpState;
        private string m_sCurrentTime = "";
        private int m_nRemainingTime = -1;

        /// <summary>
        /// Get the single command object used to perform DAS Start/Stop/Status commands
        /// </summary>
        /// <param name="sAddress">Why is this needed on a Receiver Object?</param>
        /// <param name="cmd">Which command to perform</param>
        /// <param name="bInclinometer">Does this Sensor have an Inclinometer that must be managed</param>
        /// <returns></returns>
        public static CommandSVPC getCommand(string sAddress, SvpcCommands cmd, bool bInclinometer)
        {
            // The instance is created lazily and registered with Receiver6G only once, so later
            // calls just overwrite the address, command and flag on the same object.
            if (null == s_CommandSVPC)
            {
                s_CommandSVPC	= new CommandSVPC();

                Receiver6G.Add(s_CommandSVPC);
            }

            s_CommandSVPC.m_sAddress        = sAddress;
            s_CommandSVPC.m_eCmd            = cmd;
            s_CommandSVPC.m_bLogInclinometer = bInclinometer;

            return s_CommandSVPC;
        }

        /// <summary>
        /// Standard protected constructor
        /// </summary>
        protected CommandSVPC() : base()
        {
            m_sName = "SVPC";
        }

        /// <summary>
        /// Initialise the parameter sets used to recognise the SVPC responses
        /// </summary>
        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();

            InitSVPC();
        }

        /// <summary>
        /// Initialise the parameter sets used to recognise the SVPC responses
        /// </summary>
        private void InitSVPC()
        {
            // Every field but RunStatus allows a minus sign, so negative placeholder values parse
            // into the ints; RunStatus is hex, and Pressure also allows a decimal point.
            ParamSet ps = new ParamSet("%SVPC,(?<Size>[0-9\\-]+),(?<PercentUsed>[0-9\\-]+),(?<PageNum>[0-9\\-]+),(?<RunStatus>[0-9a-fA-F\\-]+),(?<Time>[0-9\\-]+),(?<RemainingTime>[0-9\\-]+),(?<Pressure>[0-9\\-.]+),(?<ModuleState>[0-9\\-]+)",
                                       "DAS Sound Velocity Profile Response");
            ps.m_lsParams.Add(new ParseCfgParam("Size"));
            ps.m_lsParams.Add(new ParseCfgParam("PercentUsed"));
            ps.m_lsParams.Add(new ParseCfgParam("PageNum"));
            ps.m_lsParams.Add(new ParseCfgParam("RunStatus"));
            ps.m_lsParams.Add(new ParseCfgParam("Time"));
            ps.m_lsParams.Add(new ParseCfgParam("RemainingTime"));
            ps.m_lsParams.Add(new ParseCfgParam("Pressure"));
            ps.m_lsParams.Add(new ParseCfgParam("ModuleState"));
            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// Prepare the DAS command to Start/Stop/Status an SVP recording, using the supplied flags
        /// </summary>
        /// <param name="bDirect">Is this a direct message to be sent as if from the external receiver</param>
        /// <returns>String al already wrapped up, if not direct</returns>
        protected override string PrepareCommand(bool bDirect)
        {
            string sMsg = "SVPC,";

            // Reply fields are cleared before each send so a new reply is not mixed with values
            // left by the last one.
            ResetParams();

            switch (m_eCmd)
            {
                case SvpcCommands.Start:
                    sMsg += "START";
                    // The inclinometer flag only changes Start, for example "SVPC,START,INC"; Stop
                    // and Status ignore it.
                    if (m_bLogInclinometer)
                    {
                        sMsg += ",INC";
                    }
                    break;
                case SvpcCommands.Stop:
                    sMsg += "STOP";
                    break;
                default:
                    sMsg += "STATUS";
                    break;
            }

            if (bDirect)
            {
                // A direct command is sent as, for example, "DCMD:SVPC,STOP".
                sMsg = string.Format("DCMD:{0}", sMsg);
            }
            else  // wrap the message up, so it can be sent via modem without a cable
            {
                // Argument order differs from placeholder order: {0} is the address, {2} the
                // wakeup value, {1} the command, giving "MDFT:addr;Wwake,RS3|SVPC,STATUS".
                sMsg = string.Format("MDFT:{0};W{2},RS3|{1}", m_sAddress, sMsg, s_sWakeupValue);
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
            int nValue;
            double dValue;
            byte btValue;

            foreach (ParseCfgParam p in ps.m_lsParams)
            {
                switch (p.m_sName)
                {
                    // Time is the only field that marks the reply as handled, so a ParamSet
                    // without a Time entry falls through to the base SetParams.
                    case "Time":
                        m_sCurrentTime = p.sValue;
                        bDone = true;
                        break;
                    case "Size":
                        if (int.TryParse(p.sValue, out nValue))
                        {
                            m_nSize = nValue;
                        }
                        break;
                    case "PercentUsed":
                        if (int.TryParse(p.sValue, out nValue))
                        {
                            m_nPercentUsed = nValue;
                        }
                        break;
                    case "PageNum":
                        if (int.TryParse(p.sValue, out nValue))
                        {
                            m_nPageNum = nValue;
                        }
                        break;
                    case "RunStatus":
                        // RunStatus is hex text, so the hex parser is used in place of
                        // int.TryParse.
                        if (TryInt32FromHex(p.sValue, out nValue))
                        {
                            m_nRunStatus = nValue;
                        }
                        break;
                    case "RemainingTime":
                        if (int.TryParse(p.sValue, out nValue))
                        {
                            m_nRemainingTime = nValue;
                        }
                        break;
                    case "Pressure":
                        if (double.TryParse(p.sValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out dValue))
                        {
                            m_dStartPressure = dValue;
                        }
                        break;
                    case "ModuleState":
                        if (byte.TryParse(p.sValue, out btValue))
                        {
                            m_btSvpState = btValue;
                        }
                        break;

                }
            }

            // Listeners are notified before Completed so they can read every field parsed from
            // this reply.
            if (bDone)	// nothing supplied further
            {
                Notify();
                Completed();
            }
            else
            {
                bDone = base.SetParams(ps);
            }

            return bDone;
        }

        /// <summary>
        /// Any byte outside 0 to 3 and 128 is reported as "Sensor Error".
        /// </summary>
        private string convertState(byte btState)
        {
            string sState = "Sensor Error";

            switch (btState)
            {
                case (byte)SvpcState.Inactive:
                    sState = "Inactive";
                    break;
                case (byte)SvpcState.Initialising:
                    sState = "Initialising";
                    break;
                case (byte)SvpcState.Monitoring:
                    sState = "Monitoring";
                    break;
                case (byte)SvpcState.Acquiring:
                    sState = "Acquiring";
                    break;
                case 128:
                    sState = "Required Sensors not fitted";
                    break;
            }

            return sState;
        }

        /// <summary>
        /// Accepts at most four hex digits, so the result lies between 0 and 0xFFFF; for example
        /// "1A3" gives 1*256 + 10*16 + 3 = 419. Null input throws at ToUpper before the empty check
        /// is reached.
        /// </summary>
        public static bool TryInt32FromHex(string sVal, out int nVal)
        {
            int nRet = 0;
            int nInd;
            bool bRet = false;
            string sVal2 = sVal.ToUpper();

            // Empty input, or five or more characters, returns false with nVal = 0.
            if (!string.IsNullOrEmpty(sVal2))
            {
                if (sVal2.Length < 5)
                {
                    bRet = true;
                    for (int i=0; i < sVal2.Length; i++)
                    {
                        nInd = c_sHex.IndexOf(sVal2[i]);
                        // An invalid character makes the result false, but the loop still runs and
                        // nVal holds only the valid digits, so check the return value.
                        if (nInd>-1)
                        {
                            nRet = nRet * 16 + nInd;
                        }
                        else
                        {
                            bRet = false;
                        }
                    }
                }
            }

            nVal = nRet;

            return bRet;
        }

        /// <summary>
        /// A digit's position in this string is its value, which is why IndexOf gives the digit
        /// directly.
        /// </summary>
        const string c_sHex = "0123456789ABCDEF";

        #region ISvpcResponse interface

        /// <summary>
        /// Size of Sound Velocity Profile page
        /// </summary>
        int ISvpcResponse.nSize { get { return m_nSize; } }

        /// <summary>
        /// Percent used in Sound Velocity Profile Buffer
        /// </summary>
        int ISvpcResponse.nPercentUsed { get { return m_nPercentUsed; } }

        /// <summary>
        /// Sound Velocity Profile page number
        /// </summary>
        int ISvpcResponse.nPageNum { get { return m_nPageNum; } }

        /// <summary>
        /// Status word for the Run
        /// </summary>
        int ISvpcResponse.nRunStatus { get { return m_nRunStatus; } }

        /// <summary>
        /// String value for the current time on the instrument
        /// </summary>
        string ISvpcResponse.sCurrentTime { get { return m_sCurrentTime; } }

        /// <summary>
        /// Receovery time of current run, if required
        /// </summary>
        int ISvpcResponse.nRemainingTime { get { return m_nRemainingTime; } }

        /// <summary>
        /// Pressure at the start of this run
        /// </summary>
        double ISvpcResponse.dStartPressure { get { return m_dStartPressure; } }

        /// <summary>
        /// State of the SVPC module as a value
        /// </summary>
        byte ISvpcResponse.btState { get { return m_btSvpState; } }

        /// <summary>
        /// State of the SVPC module as a string value
        /// </summary>
        string ISvpcResponse.sState { get { return convertState(m_btSvpState); } }

        #endregion

    }

}
