/*
 * Reads four bookmark counts from a node with a single GBMK command. Run sets the target address
 * and sends the command, and ProcessGBMK copies the reply's four count fields into public strings
 * before calling FireComplete.
 */
using System;
using CommandsDAS;
using CommsLib6G;
using DalneTo;

namespace MessageHandler
{
    public class GetBookmark : CommonHandling
    {
        /// <summary>
        /// Filled from m_sBmCount1 to m_sBmCount4 of the reply, in that order.
        /// </summary>
        public string m_sBookmark1 = "";
        public string m_sBookmark2 = "";
        public string m_sBookmark3 = "";
        public string m_sBookmark4 = "";

        public GetBookmark()
        {
            m_sName = "Get Bookmark";
        }

        protected override void Abort()
        {
        }

        public void Run(BaseNode bn)
        {
            Run();
            m_bn = bn;
            m_sAddress = m_bn.getAddress();
            // Direct mode is used only for a ctWandHiDef connection.
            s_Command.setDirect(s_ns.getConnectedDevice() == enumConnectionType.ctWandHiDef);
            m_nTimeout = s_ns.getTimeout();
            resetRetry();
            s_NextAction = sendGBMK;
            sendGBMK();
        }

        private void sendGBMK()
        {
            // The command is always sent with the fixed argument "0".
            var cframe = CommandGBMK.getCommand(m_sAddress, "0");
            cframe.setSpecificHandler(ProcessGBMK);
            cframe.Subscribe(this);
            ShowProgress("Requesting Bookmarks", cframe);
            sendCommand(cframe, m_nTimeout);
        }

        private bool ProcessGBMK(GenericMsg gm)
        {
            var ext = gm as CommandGBMK;
            var bRet = false;

            // All four fields are cleared before the type check, so a message of another type
            // leaves them empty, returns false and does not complete.
            m_sBookmark1 = "";
            m_sBookmark2 = "";
            m_sBookmark3 = "";
            m_sBookmark4 = "";
            if (ext != null)
            {
                bRet = true;
                m_sBookmark1 = ext.m_sBmCount1;
                m_sBookmark2 = ext.m_sBmCount2;
                m_sBookmark3 = ext.m_sBmCount3;
                m_sBookmark4 = ext.m_sBmCount4;
                FireComplete();
            }
            return bRet;
        }
    }
}
