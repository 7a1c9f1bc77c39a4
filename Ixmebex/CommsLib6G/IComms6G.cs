/*
 * Extends ICommsWrap with command sending: send, resend and abort a GenericMsg with an Int32 time
 * argument, plus a wakeup, a direct-mode flag and three-integer diagnostic callbacks.
 */
using System;

namespace Ixmebex.CommsLib6G
{
    public interface IComms6G : ICommsWrap
    {
        void abortCmd();
        bool isDirect();

        Int32 nBlockingDelay { get; set;}
        bool resendCmd(GenericMsg gm, Int32 nSecs);
        bool sendCmd(GenericMsg gm, Int32 nSecs, bool bResend=false);
        void sendWakeup();
        void setDirect(bool bDirect);
        void SubscribeToDiagnostics(Action<Int32,Int32,Int32> act);
        void UnsubscribeFromDiagnostics(Action<Int32, Int32, Int32> act);
    }
}
