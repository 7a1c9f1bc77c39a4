using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Commonhandling instance to find and retrieve iWAnd data from the Nav800
    /// 
    /// </summary>
    public class GetWandList : CommonHandling
    {

        /// <summary>
        /// List of iWAND UID and Title
        /// </summary>
        protected List<Tuple<string, string, string>> m_lsDevices = new List<Tuple<string, string, string>>();
        /// <summary>
        /// The count reflects the list from the most recent reply.
        /// </summary>
        public int numDevices { get { return m_lsDevices.Count; } }
        /// <summary>
        /// Return just the iWAND UIDs 
        /// </summary>
        public string[] getDevices
        {
            get
            {
                List<String> lsT = new List<string>();
                foreach (Tuple<string, string, string> tT in m_lsDevices)
                {
                    lsT.Add(tT.Item1);
                }
                return lsT.ToArray();
            }
        }

        /// <summary>
        /// Retrieve a specific Item1 by UID
        /// </summary>
        /// <param name="sDev"></param>
        /// <returns>Null if not found</returns>
        public Tuple<String, String, String> getDevice(string sDev)
        {
            Tuple<String, String, String> tT = null;
            foreach (Tuple<string, string, string> t in m_lsDevices)
            {
                // Matching is by substring, and the first device whose UID contains the text is
                // returned.
                if (t.Item1.Contains(sDev))
                {
                    tT = t;
                    break;
                }
            }
            return tT;
        }

        /// <summary>
        /// Indicate a further message is coming.
        /// </summary>
        public bool bProcessing; //indicate we are processing

        /// <summary>
        /// Init instance
        /// </summary>
        public GetWandList()
        {
            m_sName = "Get iWAND List";
        }

        /// <summary>
        /// Abort processing 
        /// </summary>
        protected override void Abort()
        {
        }

        /// <summary>
        /// Kick off the process
        /// </summary>
        public void Run()
        {
            // The device list is cleared before sending, so a failed or unexpected reply leaves it
            // empty.
            base.Run();
            m_sError = "";
            m_nRetry = 0;
            bProcessing = false;
            m_lsDevices.Clear();
            resetRetry();
            // A retry calls s_NextAction, so it must name the list request.
            s_NextAction = sendGil;
            sendGil();
        }

        /// <summary>
        /// Wand List command
        /// </summary>
        protected virtual void sendGil()
        {
            CommandGWD_GIL cm = null;

            cm = CommandGWD_GIL.getCommand();

            ShowProgress("Retrieving iWAND device list", cm);
            cm.setSpecificHandler(ProcessWandResp);
            cm.Subscribe(this);
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Process the response to the GWD_GIL
        /// </summary>
        /// <param name="gm">Generic message instance</param>
        /// <returns>true if processed</returns>
        private bool ProcessWandResp(GenericMsg gm)
        {
            // Replies are always reported as handled, even when they are of an unexpected type.
            bool bReturn = true;
            CommandGWD_GIL wandM = gm as CommandGWD_GIL;
            if (wandM != null)
            {
                //now we save the list
                m_lsDevices = wandM.m_lsData;
                // The reply's flag shows whether a further message is coming.
                bProcessing = wandM.bProcessing;
                ProgressDone(String.Format("iWAND list, {0} devices found.", numDevices));
                // Completion is signalled after the list is stored, so handlers see the new
                // devices.
                FireComplete();
            }
            return bReturn;
        }
    }
}
