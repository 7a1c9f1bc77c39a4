/*
 * Reads the comma-separated sensor status text from the check configuration, logs notable states
 * and decides whether the sensor check passes. A caller-supplied callback shows any user message
 * and says whether a retry is offered.
 */
namespace Ixmebex.Pages
{
    using System;
    using Ixmebex.DalneTo;
    using Ixmebex.CommsLib6G;
    using Ixmebex.MessageHandler;

    public class ConfigurationChecks
    {
        private ICheckConfig m_Config;
        private IBaseNode m_bn;

        public ConfigurationChecks(ICheckConfig cfg, IBaseNode bn)
        {
            m_Config = cfg;
            m_bn = bn;
        }

        /// <summary>
        /// actMsgBox receives the message text and the retry flag, and it is called at most once,
        /// after the status has been classified.
        /// </summary>
        public bool HaveSensorsPassed(Action<string, bool> actMsgBox)
        {
            bool bResult = true;
            String strSens = m_Config.SensorList;
            String strMsg = "";
            bool bMsg = false;
            bool bRetry = false;

            // The branches are tried in order, so a list containing both NO_DATA and ER1 fails
            // silently here, with no message.
            if (strSens.Contains("NO_REPLY") || strSens.Contains("NO_DATA"))
            {
                bResult = false;
            }
            else if (strSens.Contains("ER1") || strSens.Contains("ER2")|| strSens.Contains("ER3"))
            {
                
                bResult = false;
                bMsg = true;
                String strCheck = strSens;
                String[] arrSens = strCheck.Split(',');

                // Stays true only when every error entry starts with HRP. For example,
                // "HRP:ER1,ACC:OK" passes and shows the gyro message, while "ACC:ER2" fails and
                // shows the retry message.
                Boolean bNoBits = true;
                foreach (String val in arrSens)
                {                    
                    if ((val.StartsWith("HRP")) && (val.Contains("ER")))
                    {
                        strMsg = "The Gyro may be switched off, or is powering up";
                        CommsLib.Report(DbgLevel.DBG_ESSENTIAL, m_bn.getAddress(), strMsg);
                    }
                    else if(val.Contains("ER"))
                    {
                        bNoBits = false;
                    }
                }
                if (bNoBits)
                {
                    bResult = true;
                }
                else
                {
                    strMsg = "Some sensors are warming up\nPress Retry to try again.";
                    bRetry = true;
                }
            }
            else if (strSens.Contains("NONE"))
            {
                bResult = false;
                CommsLib.Report(DbgLevel.DBG_ESSENTIAL, m_bn.getAddress(), "No Sensors reported - DAS Calibration may be ON");
            }
            else if (strSens.Contains("UNSETTLED"))
            {
                bResult = true;
                CommsLib.Report(DbgLevel.DBG_ESSENTIAL, m_bn.getAddress(), "Gyro may be unsettled for the first 5 minutes after power is turned on");
                // An unsettled gyro still passes, but the user is told to wait.
                bMsg = true;
                strMsg = "The Gyro is unsettled - please allow 5 minutes\nAfter power is turned on";
            }

            if (bMsg)
            {
                actMsgBox(strMsg, bRetry);
            }
            
            return bResult;
        }
    }
}
