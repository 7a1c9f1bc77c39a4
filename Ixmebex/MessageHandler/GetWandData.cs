using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.CommsLib6G;
using Ixmebex.Commands6G;
using Ixmebex.CommandsDAS;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Commonhandling instance to obtain wand data from the Nav800
    /// 
    /// </summary>
    public class GetWandData : CommonHandling
    {

        #region Operations
        /// <summary>
        /// These values are bit flags, so several actions can be requested together.
        /// </summary>
        [Flags]
        public enum gwdActions
        {
            getNone = 0,
            getData = 1,  //bitmask fot the actions required.
            getResp = 2,
            getSet = 4,
            /// <summary>
            /// getAll is the three real actions combined: 1 | 2 | 4 = 7.
            /// </summary>
            getAll = 7 //exlcude get none.
        }
        public static gwdActions ConvertWandDataOperations(CommandGWD_GIL.EPCSyncFlags fl, CommandGWD_GIL.EInstrumentSyncFlags isf, bool SetAlreadyRetrieved)
        {
            gwdActions retVal = gwdActions.getNone;
            
            if (fl.HasFlag(CommandGWD_GIL.EPCSyncFlags.EPCSyncPending))
            {
                retVal |= gwdActions.getData;

            }
            if (fl.HasFlag(CommandGWD_GIL.EPCSyncFlags.EPCReceivedNewResponses))
            {
                // New responses also bring a set retrieval along with them.
                retVal |= gwdActions.getResp | gwdActions.getSet;
            }
            
            // A pending instrument sync asks for sets only if they have not been retrieved
            // already. This flag has no effect on the set request added for new responses.
            if (isf.HasFlag(CommandGWD_GIL.EInstrumentSyncFlags.EInstSyncPending) && !(SetAlreadyRetrieved))
            {
                retVal |= gwdActions.getSet;
            }

            return retVal;
        }
        #endregion

        #region Helpers
        public gwdActions myAction
        {
            get { return m_Actions; }
        }
        /// <summary>
        /// With no explicit action, only current data is fetched.
        /// </summary>
        protected gwdActions m_Actions = gwdActions.getData;
        #endregion

        /// <summary>
        /// current data associated with the wand
        /// </summary>
        public List<String> m_lsCurrent = new List<string>();

        /// <summary>
        /// Responses (only present!) associated with the wand
        /// </summary>
        public List<String> m_lsResponse = new List<string>();

        /// <summary>
        /// Sets waiting to be performed by the wand
        /// </summary>
        public List<String> m_lsSet = new List<string>();

        /// <summary>
        /// Indicate a further message is coming.
        /// </summary>
        public bool bProcessing; //indicate we are processing

        /// <summary>
        /// Init instance
        /// </summary>
        public GetWandData()
        {
            m_sName = "Get Wand Data";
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
        /// <param name="sUid">TP to interrogate</param>
        public void Run(string sUid, gwdActions gAct)
        {
            base.Run();
            m_sError = "";
            m_lsCurrent.Clear();
            m_lsResponse.Clear();
            m_lsSet.Clear();
            bProcessing = false;
            // Retry count and result lists are cleared, so an earlier run leaves nothing behind.
            m_nRetry = 0;
            m_sUid = sUid;
            m_Actions = gAct;
            NextAction();
        }

        /// <summary>
        /// Sequence the actions
        /// </summary>
        protected virtual void NextAction()
        {
            // Only one action runs at a time, in the fixed order data, responses, sets. Each
            // handler clears its bit and calls back here.
            if (m_Actions.HasFlag(gwdActions.getData))
            {
                resetRetry();
                s_NextAction = sendGid;
                sendGid();
            }
            else if (m_Actions.HasFlag(gwdActions.getResp))
            {
                resetRetry();
                s_NextAction = getGrd;
                getGrd();
            }
            //No overlap - odd but true
            else if (m_Actions.HasFlag(gwdActions.getSet))
            {
                resetRetry();
                s_NextAction = getSet;
                getSet();
            }
            else
            {
                // Completion happens here only when no flag is left. A run with getNone completes
                // at once.
                FireComplete();
            }
        }

        /// <summary>
        /// GID for the current list of data 
        /// </summary>
        protected virtual void sendGid()
        {
            CommandSWD_GID cm = null;

            cm = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.getCurrent);

            ShowProgress(String.Format("Retrieving iWAND Data for {0}", m_sUid), cm);
            cm.setSpecificHandler(ProcessWandResp);
            cm.Subscribe(this);
            // Only the data request sets this, and it stays set on the shared command for the
            // later requests.
            s_Command.bIgnorePipe = true; //this nav800 style...
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Process the response to the GID
        /// </summary>
        /// <param name="gm">Generic message instance</param>
        /// <returns>true if processed</returns>
        private bool ProcessWandResp(GenericMsg gm)
        {
            // Replies are always reported as handled, even when they are of an unexpected type.
            bool bReturn = true;
            CommandSWD_GID wandM = gm as CommandSWD_GID;
            if (wandM != null)
            {
                m_sAddress = wandM.m_sAddress;
                m_lsCurrent.AddRange(wandM.getCommands());
                m_sParams = wandM.m_sParams; //max number
                ProgressDone(String.Format("iWAND Data for {0} retrieved", m_sUid));
                // The bit must be cleared before NextAction, otherwise the same request would be
                // sent again.
                m_Actions &= ~gwdActions.getData;
                bProcessing = wandM.bProcessing;
                NextAction();
            }
            return bReturn;
        }

        /// <summary>
        /// GRD for the response list of data 
        /// </summary>
        protected virtual void getGrd()
        {
            CommandSWD_GID cm = null;

            cm = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.getResp);

            ShowProgress(String.Format("Retrieving iWAND Responses for {0}", m_sUid), cm);
            cm.setSpecificHandler(ProcessWandGrd);
            cm.Subscribe(this);
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Process the response to the GRD
        /// </summary>
        /// <param name="gm">Generic message instance</param>
        /// <returns>true if processed</returns>
        private bool ProcessWandGrd(GenericMsg gm)
        {
            bool bReturn = true;
            CommandSWD_GID wandM = gm as CommandSWD_GID;
            if (wandM != null)
            {
                m_sAddress = wandM.m_sAddress;
                String[] lsT = wandM.getCommands();
                m_lsResponse.AddRange(lsT);
                ProgressDone(String.Format("iWAND {0} responses for {1} retrieved", lsT.Length, m_sUid));
                // The bit must be cleared before NextAction, otherwise the response request would
                // repeat.
                m_Actions &= ~gwdActions.getResp;
                bProcessing = wandM.bProcessing;
                NextAction();
            }
            return bReturn;
        }

        /// <summary>
        /// GSL list for the Set commands 
        /// </summary>
        protected virtual void getSet()
        {
            CommandSWD_GID cm = null;

            cm = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.getSets);

            ShowProgress(String.Format("Retrieving iWAND Set list for {0}", m_sUid), cm);
            cm.setSpecificHandler(ProcessWandSet);
            cm.Subscribe(this);
            sendCommand(cm, m_nTimeout);
        }

        /// <summary>
        /// Set the GSP command... the reply to this causes the set to fail in the Nav!!
        /// 
        /// </summary>
        private bool ProcessWandSet(GenericMsg gm)
        {
            bool bReturn = true;
            CommandSWD_GID wandM = gm as CommandSWD_GID;
            if (wandM != null)
            {
                m_sAddress = wandM.m_sAddress;
                String[] lsT = wandM.getCommands();
                m_lsSet.AddRange(lsT);
                
                bProcessing = wandM.bProcessing;
                ProgressDone(String.Format("iWAND {0} Sets for {1} retrieved", lsT.Length, m_sUid));
                // Sets are always the last step, so completion is signalled directly here and the
                // getSet bit is not cleared.
                FireComplete();
            }
            return bReturn;
        }
    }
}
