using System;
using Ixmebex.CommsLib6G;
using Ixmebex.HubComms;

namespace Ixmebex.CommandsDAS
{
    /// <summary>
    /// WARMUP Command Object.  Issued to Enable or Disable Sensors
    /// </summary>
    public class CommandWarmup : MDFTResp
    {
        /// <summary>
        /// String value holding the second parameter.
        /// If the first parameter is zero, this value is 0,0 for USBL1 and 0,0,0,0,0,0 for THRU-HULL/USBL2
        /// </summary>
        public string m_sNumSensors;

        /// <summary>
        /// Static instance of Static Status Report Request Object
        /// </summary>
        static private CommandWarmup	s_Command;

        private CommandWarmup()
            : base()
        {
            m_sName = "WARMUP";
        }

        /// <summary>
        /// Static constructor of Command Object
        /// </summary>
        static CommandWarmup()
        {
            // The instance exists and is registered before any getCommand, so getCommand never
            // sees a null instance.
            s_Command = new CommandWarmup();

            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Get the single command object used to perform WARMUP Command commands
        /// </summary>
        /// <param name="sAddress">Why is this needed on a Receiver Object?</param>
        /// <param name="sParams">params to be sent with Set Command</param>
        /// <param name="bSet">to set not query the current value</param>
        /// <returns>the single static Warmup command object</returns>
        public static CommandWarmup getCommand(string sAddress, string sParams, bool bSet)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = sParams;
            s_Command.m_bSet = bSet;

            return s_Command;
        }

        /// <summary>
        /// Get the single command object used to perform WARMUP Command commands
        /// </summary>
        /// <param name="sAddress">Why is this needed on a Receiver Object?</param>
        /// <returns>the single static Warmup command object</returns>
        public static CommandWarmup getCommand(string sAddress)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_sParams = "";
            // Query form: parameters are cleared, so a reply later fills m_sParams with what the
            // instrument reports.
            s_Command.m_bSet = false;

            return s_Command;
        }

        /// <summary>
        /// Initialise the parameter sets used to recognise the WARMUP responses
        /// </summary>
        protected override void InitCommandResponses()
        {
            base.InitCommandResponses();

            InitWarmup();
        }

        /// <summary>
        /// Initialise the parameter set for WARMUP device name responses
        /// </summary>
        private void InitWarmup()
        {
            // The reply must end with a carriage return, so a reply cut off before it does not
            // match.
            ParamSet ps = new ParamSet("%(?<Params>[0-9,.eE+-]+)\r",
                           "Sensor Warmup Response");
            ps.m_lsParams.Add(new ParseCfgParam("Params"));
            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// Prepare the WARMUP Command, using the supplied flags
        /// </summary>
        /// <param name="bDirect">Is this a direct message to be sent as if from the external receiver</param>
        /// <returns>String already wrapped up, if not direct</returns>
        protected override string PrepareCommand(bool bDirect)
        {
            // The command text is fixed, so address, parameters and bDirect do not change what is
            // sent.
            string sMsg = "#17";
            
            m_bProcessed = false;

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
                    case "Params":
                        m_sParams = p.sValue;
                        bDone = true;
                        break;
                }
            }

            // Unlike the SVPC command, Completed is not called here, only Notify.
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
        /// Compares sInput field by field with the last parsed m_sParams; null or empty input
        /// always counts as a match.
        /// </summary>
        public bool CheckResponse(string sInput, ref string sError)
        {
            bool bRet = true;

            sError = "";

            if (!string.IsNullOrEmpty(sInput))
            {
                string[] vsInput, vsMyInput;

                vsInput = sInput.Split(new char[] {',' });
                vsMyInput = m_sParams.Split(new char[] { ',' });

                if (vsInput.Length != vsMyInput.Length)
                {
                    // The argument order is reversed: "expected" prints the count in sInput and
                    // "received" prints the count in m_sParams.
                    sError = string.Format("Expected {0} parameters, received {1}", vsInput.Length, vsMyInput.Length);
                    bRet = false;
                }
                else
                {
                    for (int i = 0; i < vsInput.Length; i++)
                    {
                        if (vsInput[i] != vsMyInput[i])
                        {
                            sError = string.Format("Parameter {0}, expected {1}, received {2}", i, vsInput[i], vsMyInput[i]);
                            bRet = false;
                            break;
                        }
                    }
                }
            }

            return bRet;
        }

    }

}
