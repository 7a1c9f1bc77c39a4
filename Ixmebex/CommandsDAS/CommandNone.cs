/*
 * Sends a bare MDFT wake-up to an address, with an optional RS3 reset suffix and an optional raw
 * command, and collects the binary bytes that follow. The static constructor registers the shared
 * object, and getCommand overwrites its address, suffix and command on each use. CommandCompleted
 * lets other code mark that object finished from outside.
 */
using System.Diagnostics;
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
    public class CommandNone : MDFTResp
    {
        static private CommandNone s_Command;
        private string m_sCmd = "";

        private CommandNone()
        {
            m_sName = "MDFT";
        }

        static CommandNone()
        {
            s_Command = new CommandNone();
            Receiver6G.Add(s_Command);
        }

        public static CommandNone getCommand(string sAddress, bool bReset, string sCommand = "")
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
            s_Command.setComplete(true);
            s_Command.Completed();
        }

        protected override string PrepareCommand(bool bDirect)
        {
            string sCmd = "";
            ResetParams();
            // No separator is inserted between the parts. For example, address 5 with reset and no
            // command gives MDFT:5;W<wakeup>,RS3.
            sCmd = string.Format("MDFT:{0};W{1}{2}{3}", m_sAddress, s_sWakeupValue, m_sParams, m_sCmd);
            Report(DbgLevel.Debug, string.Format("Command: {0} Prepared", m_sName));
            return sCmd;
        }

        /// <summary>
        /// This version finishes once the received count reaches m_nExpectedBytes even when that
        /// count is zero, so with no expected size the first byte finishes it. It also never
        /// decodes the bytes as text, unlike the MDFTResp version.
        /// </summary>
        public override bool ReceiveBinary(byte b)
        {
            bool bFinished = false;
            StartTimer();
            ++m_nReceivedBytes;
            if (!m_bRecording)
            {
                m_bRecording = true;
            }
            if (m_bRecording)
            {
                m_lsBinaryData.Add(b);
                bFinished = (m_nReceivedBytes >= m_nExpectedBytes);
                Report(DbgLevel.Debug, string.Format("{0} bytes received, expecting {1} ", m_nReceivedBytes, m_nExpectedBytes));
                if (bFinished)
                {
                    Report(DbgLevel.Debug, string.Format("{0} bytes received, expected {1} ", m_nReceivedBytes, m_nExpectedBytes));
                    // Recording stops only when m_sRda is neither "0" nor empty; otherwise it
                    // stays on for further bytes.
                    if (this.m_sRda != "0" && this.m_sRda != "")
                    {
                        m_bRecording = false;
                    }
                    Notify();
                }
            }
            return bFinished;
        }

    }
}
