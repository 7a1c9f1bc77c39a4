/*
 * Callback signatures for connection status changes and received bytes, one taking the buffer by
 * reference and returning a flag.
 */
using System;
using Ixmebex.HubHelper;

namespace Ixmebex.Communication
{
   public delegate void ConnectionStatusEvent(ConnectionStatus conn);
   public delegate void MarshalledDataReceivedEvent(byte[] BytesReceived);
   public delegate Boolean DataReceivedEvent(ref byte[] BytesReceived);
}
