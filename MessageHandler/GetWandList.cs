/*
 * Retrieves the list of iWand devices with one GWD_GIL command and offers lookups over the result.
 * Each device is a tuple of three strings, and the lookups here read only its first item.
 */
using System;
using System.Collections.Generic;
using Commands6G;
using CommsLib6G;

namespace MessageHandler
{
    public class GetWandList : CommonHandling
    {
        /// <summary>
        /// Replaced by the reply's list object when a reply arrives, and cleared at the start of
        /// every Run.
        /// </summary>
        protected List<Tuple<string, string, string>> m_lsDevices = new List<Tuple<string, string, string>>();
        public bool bProcessing = false;

        public int numDevices
        {
            get { return m_lsDevices.Count; }
        }

        /// <summary>
        /// Returns the first item of each device tuple, in list order.
        /// </summary>
        public string[] getDevices
        {
            get
            {
                var ls = new List<string>();
                foreach (var t in m_lsDevices)
                    ls.Add(t.Item1);

                return ls.ToArray();
            }
        }

        /// <summary>
        /// Matches any substring of the first item, and the first hit wins, so "12" matches "A123".
        /// Returns null when nothing matches.
        /// </summary>
        public Tuple<string, string, string> getDevice(string sDev)
        {
            Tuple<string, string, string> tRet = null;

            foreach (var t in m_lsDevices)
                if (t.Item1.Contains(sDev))
                {
                    tRet = t;
                    break;
                }

            return tRet;
        }

        public GetWandList()
        {
            m_sName = "Get iWand List";
        }

        protected override void Abort()
        {
        }

        /// <summary>
        /// Resets the error, retry count and bProcessing and clears the list before sending, so
        /// devices from an earlier run are gone once a new run starts.
        /// </summary>
        public void Run()
        {
            base.Run();
            m_sError = "";
            m_nRetry = 0;
            bProcessing = false;
            m_lsDevices.Clear();
            resetRetry();
            s_NextAction = sendGil;
            sendGil();
        }

        /// <summary>
        /// Virtual so a derived class can send a different request in place of this one.
        /// </summary>
        protected virtual void sendGil()
        {
            CommandGWD_GIL gWd = null;
            gWd = CommandGWD_GIL.getCommand();
            ShowProgress("Retrieving iWand device list", gWd);
            gWd.setSpecificHandler(ProcessWandResp);
            gWd.Subscribe(this);
            sendCommand(gWd, m_nTimeout);
        }

        /// <summary>
        /// Returns true even when the message is not a CommandGWD_GIL. Only a CommandGWD_GIL
        /// updates the list and bProcessing and calls FireComplete.
        /// </summary>
        private bool ProcessWandResp(GenericMsg gm)
        {
            var bRet = true;

            var gil = gm as CommandGWD_GIL;
            if (gil != null)
            {
                m_lsDevices = gil.m_lsData;
                bProcessing = gil.bProcessing;
                ProgressDone(string.Format("iWand list, {0} devices found.", numDevices));
                FireComplete();
            }

            return bRet;
        }
    }
}
