/*
 * Sends a bare MDFT wake-up to an address, optionally with RS3 and any command text the caller
 * supplies, and collects the bytes that come back. Its ReceiveBinary keeps each byte as raw binary
 * and, unlike MDFTResp, never decodes or re-parses them; it notifies once the expected count is
 * reached. CommandCompleted lets other code mark the shared instance complete.
 */
using CommsLib6G;
using System;

namespace CommandsDAS
{
   
    //no command, what we have is data on the port from the timeout!
    public class CommandNone : MDFTResp
    {
        private String m_sCmd = "";
        static private CommandNone s_Command;

        private CommandNone()
        {
            m_sName = "MDFT";
        }

        static CommandNone()
        {
            //makes a singleton of this class.
            s_Command = new CommandNone();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// bReset adds ",RS3" after the wake-up value, and sCommand is appended after that
        /// unchanged. So address "5" with reset and no command gives "MDFT:5;W", then the wake-up
        /// value, then ",RS3".
        /// </summary>
        static public CommandNone getCommand(string sAddress, Boolean bReset, String sCommand = "")
        {
            s_Command.m_sAddress = sAddress;
            if (bReset)
            {
                s_Command.m_sParams = ",RS3";
            }
            else
            {
                s_Command.m_sParams = "";
            }
            s_Command.m_sCmd = sCommand;
            return s_Command;
        }

        public static void CommandCompleted()
        {
            // Sets the complete flag before calling Completed on the shared instance.
            s_Command.setComplete(true);
            s_Command.Completed();
        }

        protected override String PrepareCommand(Boolean bDirect) 
        {
            String sCmd = "";
            ResetParams();
            sCmd = string.Format("MDFT:{0};W{1}{2}{3}", m_sAddress, s_sWakeupValue, m_sParams, m_sCmd);
            Report(DbgLevel.DbgArnd, string.Format("Command: {0} Prepared", m_sName));
            return sCmd;
        }
        public override Boolean ReceiveBinary(Byte b)
        {
            bool bComplete = false;
            StartTimer();
            m_nReceivedBytes++;
            if (!m_bRecording)
            {
                m_bRecording = true;
            }


            if (m_bRecording)
            {
                m_lsBinaryData.Add(b);
                // When no expected count has been set (0), the first byte already satisfies this
                // test.
                bComplete = (m_nReceivedBytes >= m_nExpectedBytes);
                Report(DbgLevel.DbgArnd, string.Format("{0} bytes received, expecting {1} ", m_nReceivedBytes, m_nExpectedBytes));
                if (bComplete)
                {
                    Report(DbgLevel.DbgArnd, string.Format("{0} bytes received, expected {1} ", m_nReceivedBytes, m_nExpectedBytes));
                    // Notify follows in both cases. Only an RDA that is non-empty and not "0" also
                    // stops recording.
                    if (m_sRda != "0" && m_sRda != "")
                    {
                        //this is a processed response, we don't wait for any responses from the modem, so stop recording
                        m_bRecording = false;
                    }
                    Notify();
                }
            }

            return bComplete;
        }

    }

}
