/*
 * Reads a node's pressure and, optionally, inclinometer values, then its range. Run always clears
 * direct mode, clears earlier readings and sends a SENS request naming the sensors. ProcessSENS
 * keeps the PR and INC readings and sends an MR command, whose reply supplies the range before
 * completion fires. Depth turns the stored pressure text into a depth figure.
 */
using System;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.Commands6G;

namespace Ixmebex.MessageHandler
{
    public class TrackPlot : CommonHandling
    {

        private bool m_bUseInclinometer = false;

        private string m_sSensorList = "";
        private string m_sPressure = "";
        private string m_sInclinometer = "";

        /// <summary>
        /// Above 8, the SENS request also asks for SWT12.
        /// </summary>
        public int m_nUpdateRate = 30;

        public TrackPlot()
            : base()
        {
            m_sName = "TrackPlot";
        }

        public double Depth
        {
            get
            {
                double dDepth = -1;
                double dBar;

                // Returns -1 when no pressure was read or the text isn't a number in invariant
                // format.
                if (string.IsNullOrEmpty(m_sPressure) == false && double.TryParse(m_sPressure, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dBar) == true)
                {
                    dDepth = (dBar - 110) / 10.0;

                    const double MOD2 = 100.0;
                    // Above 100 the correction is ((d - 100) / 100) * 1.5 - 2; e.g. 2110 gives d =
                    // 200, correction -0.5 and depth 200.5, while up to 100 nothing is changed.
                    double dDepthCorr = (dDepth > MOD2) ? (((dDepth - MOD2) / MOD2) * 1.5) - 2 : 0;
                    dDepth = dDepth - dDepthCorr;
                }
                return dDepth;
            }
        }

        public string Inclinometer
        {
            get { return m_sInclinometer; }
        }

        public bool UseInclinometer
        {
            get { return m_bUseInclinometer; }
            set { m_bUseInclinometer = value; }
        }

        protected override void Abort()
        {
        }

        public void Run(IBaseNode bn)
        {
            base.Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();

            s_Command.setDirect(false);
            m_nTimeout = s_ns.getTimeout();

            resetRetry();

            s_NextAction = this.getSens;
            ResetValues();
            
            getSens();
        }

        private void ResetValues()
        {
            // Cleared so a run that gets no fresh values can't report the previous run's.
            m_sRange="";
            
            m_sPressure = "";
            m_sInclinometer = "";
        }

        private void sendMR()
        {
            CommandMR mr = CommandMR.getCommand(m_sAddress);
            mr.setSpecificHandler(ProcessMR);

            mr.Subscribe(this);
            sendCommand(mr, m_nTimeout);
        }

        private bool ProcessMR(GenericMsg gm)
        {
            bool bValid = false;

            CommandMR cMR = gm as CommandMR;
            if (cMR != null)
            {
                
                // An empty MR reply leaves m_sParams holding the SENS text.
                if (string.IsNullOrEmpty(cMR.m_sParams) == false)
                {
                    m_sParams = stripDiag(cMR.m_sParams);
                }
                m_sRange = cMR.m_sRange;
                
                bValid = true;
                FireComplete();
            }
            return bValid;

        }

        private void getSens()
        {
            // e.g. with the inclinometer on and the default rate of 30 the request is
            // "PR,INC,SWT12".
            string sSensors = "PR";
            if ( m_bUseInclinometer )
                sSensors += ",INC";

            if (m_nUpdateRate > 8)
                sSensors += ",SWT12";
            
            CommandSENS sens = CommandSENS.getCommand(m_sAddress, sSensors);

            sens.setSpecificHandler(ProcessSENS);

            m_sSensorList = "";
            // The SENS wait is 12 longer than the usual timeout.
            sendCommand(sens, m_nTimeout+12);

        }
        
        private bool ProcessSENS(GenericMsg gm)
        {
            bool bValid= false;
            CommandSENS cSensors = gm as CommandSENS;
            if (cSensors != null)
            {
                m_sParams = stripDiag(cSensors.m_sParams);
                m_sSensorList = m_sParams;
                 // Now get the sensor readings
                var sensorList = CommandSENS.ProcessSensors(m_sSensorList);
                foreach( var item in sensorList)
                {
                    switch (item.Item1) 
                    {
                        case "PR":
                            // Only readings whose third field starts with "AG" are kept; otherwise
                            // the value stays empty from ResetValues, and Depth reports -1.
                            if (item.Item3.StartsWith("AG")) 
                            {
                                m_sPressure = item.Item2;
                            }
                            break;
                        case "INC":
                            if (item.Item3.StartsWith("AG")) 
                            {
                                m_sInclinometer = item.Item2;
                            }
                            break;
                    }
                }
                

                bValid = true;
                // The MR step only follows a SENS reply, so the range is read after the sensor
                // values.
                resetRetry();
                s_NextAction = sendMR;
                sendMR();
            }
            return bValid;
        }

    }
}
