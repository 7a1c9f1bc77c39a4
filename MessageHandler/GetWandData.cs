/*
 * Runs up to three wand-data requests for one UID in a fixed order: data first, then responses,
 * then sets. Run resets the shared state and calls NextAction. NextAction picks the first flag
 * still set in m_Actions and sends that request. Each reply handler stores the returned strings,
 * records address and processing state, and clears its flag so the next NextAction call moves on.
 * The set step ends the run with FireComplete.
 */
using CommandsDAS;
using CommsLib6G;
using Commands6G;
using System;
using System.Collections.Generic;

namespace MessageHandler
{
    public class GetWandData : CommonHandling
    {
        [Flags]
        public enum gwdActions
        {
            getNone = 0,
            /// <summary>
            /// Combines all three bits, so getAll is 7.
            /// </summary>
            getAll = (getData | getResp | getSet),
            getData = 1,

            getResp = 2,
            getSet = 4,

        }
        /// <summary>
        /// Maps the two sync-flag sets onto one action mask. For example, if fl has Get and
        /// Responses but isf lacks Get, the result is getData|getResp (3).
        /// </summary>
        public static gwdActions ConvertWandDataOperations(CommandGWD_GIL.EPCSyncFlags fl, CommandGWD_GIL.EInstrumentSyncFlags isf)
        {
            gwdActions gT = gwdActions.getNone;
            if (fl.HasFlag(CommandGWD_GIL.EPCSyncFlags.Get)) gT |= gwdActions.getData;
            if (fl.HasFlag(CommandGWD_GIL.EPCSyncFlags.Responses))gT |= gwdActions.getResp;
            if (isf.HasFlag(CommandGWD_GIL.EInstrumentSyncFlags.Get)) gT |= gwdActions.getSet;

            return gT;
        }

        public bool bProcessing;
        public gwdActions myAction { get { return m_Actions; } }
        /// <summary>
        /// Defaults to fetching data only until Run supplies the real mask.
        /// </summary>
        protected gwdActions m_Actions = gwdActions.getData;
        public List<string> m_lsCurrent = new List<string>();
        public List<string> m_lsResponse = new List<string>();
        public List<string> m_lsSet = new List<string>();
        public GetWandData()
        {
            m_sName = "Get Wand Data";
        }

        protected override void Abort() {            
        }

        /// <summary>
        /// Clears errors, lists, processing state and the retry count before NextAction. Replies
        /// append to the lists, so leftovers from an earlier run would otherwise mix in.
        /// </summary>
        public void Run(string sUid, gwdActions gAct)
        {
            base.Run();
            m_sError = "";
            m_lsCurrent.Clear();
            m_lsResponse.Clear();
            m_lsSet.Clear();
            bProcessing = false;
            m_nRetry = 0;
            m_sUid = sUid;
            m_Actions = gAct;
            NextAction();
        }
        /// <summary>
        /// Checks the flags in the order data, responses, sets. Each branch resets the retry count
        /// and stores its sender in the shared static slot before calling it. Once no flag is left,
        /// it fires completion.
        /// </summary>
        protected virtual void NextAction()
        {
            if (m_Actions.HasFlag(gwdActions.getData))
            {
                resetRetry();
                CommonHandling.s_NextAction = new Action(sendGid); sendGid(); 
            }
            else if (m_Actions.HasFlag(gwdActions.getResp))
            {
                resetRetry();
                CommonHandling.s_NextAction = new Action(getGrd); getGrd();
            }
            else if (m_Actions.HasFlag(gwdActions.getSet))
            {
                resetRetry();
                CommonHandling.s_NextAction = new Action(getSet); getSet();
            }
            else FireComplete();
        }
        protected virtual void sendGid()
        {
            CommandSWD_GID cm;
            cm = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.getAll);
            ShowProgress(string.Format("Retrieving iWand Data for {0}", m_sUid), cm);
            cm.setSpecificHandler(ProcessWandResp);
            cm.Subscribe(this);

            // Set only for this first request, on the shared command object.
            CommonHandling.s_Command.bIgnorePipe = true;
            sendCommand(cm, m_nTimeout);
        }
        /// <summary>
        /// Returns true whether or not the message is a CommandSWD_GID. A message of another type
        /// changes no state and starts no next step.
        /// </summary>
        private bool ProcessWandResp(GenericMsg gm)
        {
            bool bRet = true;
            var cm = gm as CommandSWD_GID;
            if (cm != null)
            {
                m_sAddress = cm.m_sAddress;
                m_lsCurrent.AddRange(cm.getCommands());
                m_sParams = cm.m_sParams;
                ProgressDone(string.Format("iWand Data for {0} retrieved", m_sUid));
                // Clearing getData makes the following NextAction move on. For example, a mask of
                // 7 becomes 6, so getGrd runs next.
                m_Actions &= ~ gwdActions.getData;
                bProcessing = cm.bProcessing;
                NextAction();
            }
            return bRet;
        }

        protected virtual void getGrd()
        {
            CommandSWD_GID cm;
            cm = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.getResponses);
            ShowProgress(string.Format("Retrieving iWand Responses for {0}", m_sUid), cm);
            cm.setSpecificHandler(ProcessWandGrd);
            cm.Subscribe(this);
            sendCommand(cm, m_nTimeout);
        }
        private bool ProcessWandGrd(GenericMsg gm)
        {
            bool bRet = true;
            var cm = gm as CommandSWD_GID;
            if (cm != null)
            {
                m_sAddress = cm.m_sAddress;
                var sa = cm.getCommands();
                m_lsResponse.AddRange(sa);
                ProgressDone(string.Format("iWand {0} responses for {1} retrieved", sa.Length, m_sUid));
                m_Actions &= ~gwdActions.getResp;
                bProcessing = cm.bProcessing;
                NextAction();
            }
            return bRet;
        }

        protected virtual void getSet()
        {
            CommandSWD_GID cm;
            cm = CommandSWD_GID.getCommand(m_sUid, CommandSWD_GID.swdActions.getSets);
            ShowProgress(string.Format("Retrieving iWand Set list for {0}", m_sUid), cm);
            cm.setSpecificHandler(ProcessWandSet);
            cm.Subscribe(this);
            sendCommand(cm, m_nTimeout);
        }
        /// <summary>
        /// Ends the run with FireComplete directly, because sets are the last step. Unlike the
        /// other two handlers, it leaves its own bit (getSet) set in m_Actions.
        /// </summary>
        private bool ProcessWandSet(GenericMsg gm)
        {
            bool bRet = true;
            var cm = gm as CommandSWD_GID;
            if (cm != null)
            {
                m_sAddress = cm.m_sAddress;
                var sa = cm.getCommands();
                m_lsSet.AddRange(sa);
                bProcessing = cm.bProcessing;
                ProgressDone(string.Format("iWand {0} Sets for {1} retrieved", sa.Length, m_sUid));
                FireComplete();
            }
            return bRet;
        }

    }
}
