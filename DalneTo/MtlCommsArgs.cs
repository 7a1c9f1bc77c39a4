/*
 * Event argument types that each carry one packet: a hub text packet, or a general packet for
 * response and acknowledge events.
 */
using System;
using Comms1008;
using HubCfg;

namespace DalneTo
{
    public class SetTextHandlerEventArgs : EventArgs
    {
        public HubTextPacket text = null;
    }

    public class MtlCommResponseEventArgs : EventArgs
    {
        public GeneralPacket MtlPacket = null;
    }

    public class MtlCommAckEventArgs : EventArgs
    {
        public GeneralPacket MtlPacket = null;
    }

}
