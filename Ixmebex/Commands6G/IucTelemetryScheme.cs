/*
 * Contract for a telemetry-scheme selector, implemented by ucTelemetryScheme: index, transceiver
 * flags, protocol check, change callbacks.
 */
using System;

namespace Ixmebex.Commands6G
{
    public interface IucTelemetryScheme
    {
        bool IsTransceiver { get; set; }
        bool bTransceiverSupportsPV111 { get; set; }
        int nTSIndex { get; set; }

        bool SetProtocol(string sPV);
        void SubscribeToChanged(Action<object, int> act);
        void UnsubscribeToChanged(Action<object, int> act);
    }
}
