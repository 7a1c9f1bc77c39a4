/*
 * Wraps a communications link behind one interface. Connect and Disconnect drive the IConnection
 * returned by getConnection, which setConnection can replace. Port settings come from getConfig
 * and are changed through UpdateConfig. Callers register delegates for connection status, received
 * data and exceptions. Methods covering the view, serial ports, break signalling and text output
 * sit alongside these.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Ixmebex.HubComms;
using Ixmebex.HubHelper;
using Ixmebex.Communication;

namespace Ixmebex.CommsLib6G
{
    public interface ICommsWrap
    {
        void Connect();
        void Disconnect();
        Point DockView(bool Enable, Point p);
        void expectBinary(GenericMsg gm);
        IPortConfig getConfig();
        IConnection getConnection();
        string getLastError();
        DateTime getLastReceipt();
        String[] GetSerialPorts();
        bool isViewVisible();
        bool isUSB { get; }
        void ResetConnection();
        void sendBreak();

        void setConnection(IConnection newConn);

        void ShowView(bool bShow);
        string sLogPath { get; set; }
        bool bIgnorePipe { get; set; }

        /// <summary>
        /// Each Subscribe method has an Unsubscribe counterpart that takes the same delegate type.
        /// </summary>
        void SubscribeToConnection( Action<ConnectionStatus> ev);
        void SubscribeToData(DataReceivedEvent ev);
        void SubscribeToExceptions(Action<Exception> ex);
        
        void UnsubscribeToConnection(Action<ConnectionStatus> ev );
        void UnsubscribeToData(DataReceivedEvent ev);
        void UnsubscribeToExceptions(Action<Exception> ex);

        IPortConfig UpdateConfig(IPortConfig pc);
        void Write(string sMsg);
        void WriteLn(string sMsg);
    }
}
