/*
 * Holds one pipe's id and transmit count, filled in by HubReport.AddPipe.
 */
using System;

namespace HubComms
{
    public class HubPipeReport
    {
        public UInt16 m_Id;
        public UInt16 m_tx = 0;
    }
}
