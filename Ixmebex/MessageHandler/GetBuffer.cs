using System;
using System.Linq;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.DalneTo;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// CommonHandling instance to read the buffer, and/or reset.
    /// </summary>
    public class GetBuffer : CommonHandling
    {
        /// <summary>
        /// Flag to indicate a failure
        /// </summary>
        public bool m_bFailed;
                
        /// <summary>
        /// Flag for cross form processing, to indicate tht there is more buffered data availble.
        /// </summary>
        public bool m_bMoreData;
        
        /// <summary>
        /// Set by the form if the process has been asked to abort asap
        /// </summary>
        private bool m_bAbort;
        
        /// <summary>
        /// Returns bytes retrieved
        /// </summary>
        public int m_nBytesRetrieved;


        /// <summary>
        /// Read only access
        /// </summary>
        public bool bAbort { get { return m_bAbort; } }
        
        /// <summary>
        /// Init instance
        /// </summary>
        public GetBuffer()
        {
            // The name identifies this sequence in progress and log output.
            m_sName = "Get Buffer";
        }

        /// <summary>
        /// Abort processing 
        /// </summary>
        protected override void Abort()
        {
        }

        /// <summary>
        /// Mark us as aborted so processing stops after the current message
        /// </summary>
        protected override bool CanAbort()
        {
            // A buffer transfer cannot be cut off part-way, so abort is only recorded and refused
            // here.
            ShowProgress("Unable to Abort - will stop after current message completes",s_NextCmd);
            m_bAbort = true;
            // With retries zeroed, a failure of the current message is not retried after an abort
            // request.
            m_nRetry = 0;
            return false;
        }

        /// <summary>
        /// Run the sequence
        /// </summary>
        /// <param name="bReset">Reset befor eretrieve if set.</param>
        /// <param name="bn">Source node</param>
        public void Run(IBaseNode bn, bool bReset)
        {
            Run();
            m_bFailed = false;
            m_bMoreData = false;
            m_bAbort = false;
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.Direct);
            resetRetry();
            // A reset sends the request with the reset flag set. Otherwise the buffered data is
            // simply requested.
            if (bReset)
            {
                s_NextAction = sendBufferReset;
                sendBufferReset();
            }
            else
            {
                s_NextAction = sendBufferReq;
                sendBufferReq();   
            }
        }

        /// <summary>
        /// RBUF data request
        /// </summary>
        private void sendBufferReset()
        {
            CommandNone cm = CommandNone.getCommand(m_sAddress, true,"");
            cm.setSpecificHandler(ProcessBuffer);
            cm.Subscribe(this);
            ShowProgress("Reset Buffer", cm);
            sendCommand(cm, m_nTimeout);
        }
        /// <summary>
        /// RBUF data request
        /// </summary>
        private void sendBufferReq()
        {
            CommandNone cm = CommandNone.getCommand(m_sAddress, false, "");
            cm.setSpecificHandler(ProcessBuffer);
            cm.Subscribe(this);
            ShowProgress("Requesting Data", cm);
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Process the response from RBUF.  If data was available, retrieve this as binary and store to file
        /// </summary>
        /// <param name="gm">New genericmessage instance</param>
        /// <returns>True if processed</returns>
        private bool ProcessBuffer(GenericMsg gm)
        {
            CommandNone cm = gm as CommandNone;
            bool bReturn = false;
            if (cm != null)
            {
                bReturn = true;
                // Zero bytes counts as a failure, and nothing is written to disk.
                m_nBytesRetrieved = cm.m_lsBinaryData.Count;
                m_bFailed = cm.m_lsBinaryData.Count == 0;
                ShowProgress(String.Format("Retrieved {0} bytes", cm.m_lsBinaryData.Count),cm);
                if (!m_bFailed)
                {
                    SaveBinaryData(cm.m_lsBinaryData.ToArray());
                }
                // Only "1" sets the more-data flag. The caller decides whether to request the next
                // buffer.
                if (cm.m_sRda=="1")
                {
                    ShowProgress("More data is available", cm);
                    m_bMoreData = true;
                }
                // Completion is signalled even on failure. Callers check m_bFailed.
                FireComplete();
            }
            return bReturn;
        }

        /// <summary>
        /// Save Binary data
        /// </summary>
        /// <param name="bData">Data bytes</param>
        private void SaveBinaryData(byte[] bData)
        {
            if (m_bn != null)
            {
                // The file name holds the address and the UTC time to the millisecond.
                string sFile = System.IO.Path.Combine(s_ns.getDataPath(), String.Format("Data_{0}_{1}.dat", m_bn.getAddress(), DateTime.UtcNow.ToString("yyMMddHHmmssfff")));
                // The data folder is created on first use.
                if (System.IO.Directory.Exists(s_ns.getDataPath()) == false)
                {
                    System.IO.Directory.CreateDirectory(s_ns.getDataPath());
                }

                System.IO.FileStream fs = new System.IO.FileStream(sFile, System.IO.FileMode.Create);
                System.IO.BinaryWriter bwFile = new System.IO.BinaryWriter(fs);
                bwFile.Write(bData);
                bwFile.Close();
                CommsLib.Report(DbgLevel.DBG_NORMAL, m_sAddress, String.Format("Retrieved {0} bytes to file {1}", bData.Length, sFile));
            }
        }
    }
}
