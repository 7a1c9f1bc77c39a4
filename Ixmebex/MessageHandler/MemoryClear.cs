/*
 * Clears a node's memory as a chain of commands, where each reply handler starts the next step.
 * For the "PIES" job type an MMC FORMAT goes first; every other job type starts at PERM. After
 * PERM comes MCLR, then a memory status request, and the chain finishes in OnStatComplete. A DAS
 * failure reported on the PERM or MCLR reply ends the chain early. In both cases m_bComplete is
 * set and completion is fired. Run must be given the node, because every command is built from
 * that node's address.
 */
using System;
using System.Linq;

using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.DecodeData;

namespace Ixmebex.MessageHandler
{
    public class MemoryClear : CommonHandling
    {
        /// <summary>
        /// Reset to false by Run; set true only when the chain has ended, either after the status
        /// step or early on a DAS failure.
        /// </summary>
        public bool m_bComplete;
        public MemoryClear()
        {
            m_sName = "Clear Memory";
        }
        protected override void Abort() { }
        public void Run(IBaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            m_bComplete = false;

            // Direct only when the connected device is Memory. sendFormat reads this flag to
            // choose between the plain MMC command and the relayed form.
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Memory);
            m_nTimeout = s_ns.getTimeout();

            resetRetry();
            var jt = s_ns.getJobType();
            // The job type picks the first step, and s_NextAction records whichever step is about
            // to be sent.
            if (jt == "PIES")
            {
                s_NextAction = sendFormat;
                sendFormat();
            }
            else
            {
                s_NextAction = sendPERM;
                sendPERM();
            }
        }
        void sendFormat()
        {
            GenericMsg gm = null;
            if (s_Command.isDirect())
            {
                gm = Commands6G.CommandsAny.getCommand("MMC", m_sAddress, "FORMAT");
            }
            else
            {
                gm = CommandRLY.getCommand(m_sAddress, "MMC:FORMAT", "RXW25400");
            }
            gm.setSpecificHandler(ProcessFormat);
            gm.Subscribe(this);
            ShowProgress("Sending FORMAT", gm);
            // The shared timeout is raised to 30 only for the FORMAT send and restored once
            // sendCommand returns, so later steps keep the configured value.
            var nTimeoutProp = s_ns.nTimeout;
            s_ns.nTimeout = 30;
            sendCommand(gm, s_ns.nTimeout);
            s_ns.nTimeout = nTimeoutProp;
        }
        bool ProcessFormat(GenericMsg gm)
        {
            resetRetry();

            // The reply parameters are split on commas and semicolons, and only the last field is
            // checked. For example, "a,b;0" gives ["a","b","0"], so the last field "0" triggers
            // the warning. A failed format is only reported: the chain still moves on to PERM.
            char[] delimiters = new char[] { ',', ';' };
            var strArray = gm.m_sParams.Split(delimiters);
            var last = strArray.Last();
            if (last == "0")
            {
                Report(DbgLevel.Warning, "Memory Card Format failed to complete");
            }

            s_NextAction = sendPERM;
            sendPERM();

            return true;
        }
        void sendPERM()
        {
            var cmd = CommandPERM.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessPERM);
            cmd.Subscribe(this);

            ShowProgress("Preparing the Transponder", cmd);
            sendCommand(cmd, m_nTimeout);
        }
        bool ProcessPERM(GenericMsg gm)
        {
            // Returns false for any message that is not a CommandPERM, leaving it unhandled here.
            var cmd = gm as CommandPERM;
            var bhandled = false;
            if (cmd != null)
            {
                bhandled = true;
                resetRetry();
                // A DAS failure ends the sequence here, so MCLR is never sent.
                if (CheckForDasFail(gm as MDFTResp))
                {
                    m_bComplete = true;
                    FireComplete();
                }
                else
                {
                    s_NextAction = sendMCLR;
                    sendMCLR();
                }
            }
            return bhandled;
        }
        void sendMCLR()
        {
            var cmd = CommandMCLR.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessMCLR);
            cmd.Subscribe(this);

            ShowProgress("Clearing the memory", cmd);
            sendCommand(cmd, m_nTimeout);
        }
        bool ProcessMCLR(GenericMsg gm)
        {
            var cmd = gm as CommandMCLR;
            var bhandled = false;
            if (cmd != null)
            {
                bhandled = true;
                // Log parameters are cleared before the status step, which also clears them again
                // itself.
                resetLogParams();
                resetRetry();

                if (CheckForDasFail(gm as MDFTResp))
                {
                    m_bComplete = true;
                    FireComplete();
                }
                else
                {
                    s_NextAction = getSTAT;
                    getSTAT();
                }
            }
            return bhandled;
        }
        /// <summary>
        /// The reply is routed to ProcessSTAT, and the chain finishes through the OnStatComplete
        /// override.
        /// </summary>
        void getSTAT()
        {
            resetLogParams();

            var cmd = CommandSLOG.getCommand(m_sAddress);
            cmd.setSpecificHandler(ProcessSTAT);

            sendCommand(cmd, m_nTimeout);
            ShowProgress("Get Memory Status", cmd);
        }
        /// <summary>
        /// The normal end of the chain: it marks the clear as complete and fires completion.
        /// </summary>
        protected override void OnStatComplete()
        {
            m_bComplete = true;
            FireComplete();
        }
    }
}
