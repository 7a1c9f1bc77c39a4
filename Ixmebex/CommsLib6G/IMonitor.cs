/*
 * Receives text as an IObserver of strings and shows each line tagged with a source and display
 * type. It reacts to connection status, exposes display and logging settings, and holds the comms
 * wrapper it reports on.
 */
using System;
using Ixmebex.HubHelper;
using Ixmebex.UIControls;

namespace Ixmebex.CommsLib6G
{
    public interface IMonitor : IObserver<string>
    {
        void AddLine(string sSrc, string sMsg);
        void AddLine(string sSrc, string sMsg, LineDisplayTypes ldt);
        void ConnectionHandler( ConnectionStatus conn);
        void Clear();
        string sTitle { get; set; }
        ICommsWrap pComm { get; set; }
        bool bWrapLines { get; set; }
        UInt16 nMaxColumn { get; set; }
        Int32 nMaxLines { get; set; }
        bool bLogging { get; set; }
    }
}
