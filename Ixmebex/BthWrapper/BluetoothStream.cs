using System;
using System.Net.Sockets;
using Ixmebex.Communication;
using Ixmebex.HubHelper;
using System.Linq;
using System.Collections.Generic;

namespace Ixmebex.BthWrapper
{
    /// <summary>
    /// One read buffer reused for every BeginRead. m_Store gathers the bytes before they are passed
    /// on.
    /// </summary>
    class ClientStateObject
    {
        public const int BufferSize = 16384;
        public Socket m_Socket;
        public byte[] m_buffer = new byte[BufferSize];
        public List<byte> m_Store = new List<byte>();    // we may receive multiple packets before the data is passed on        
    }

    public class BluetoothStream : NetworkClientBase
    {
        private NetworkStream m_Stream = null;
        private ClientStateObject m_readState;
        private Action<Exception> actException = null;

        public void Init()
        {
            m_readState = new ClientStateObject();
        }

        public BluetoothStream(NetworkStream stream)
            : base(null, 0)
        {
            m_Stream = stream;
        }

        public override void Close()
        {
            if (m_Stream != null)
            {
                m_Stream.Close();
                m_Stream.Dispose();
                m_Stream = null;
            }
        }

        public override bool IsOpen()
        {
            return (m_Connected == ConnectionStatus.CONNECTED);
        }

        /// <summary>
        /// Each completed read passes its bytes on straight away, then starts the next read on the
        /// same state object, so only one read is outstanding at a time.
        /// </summary>
        protected override void OnCompleteRead(IAsyncResult asyncResult)
        {
            try
            {
                ClientStateObject rs = (ClientStateObject)asyncResult.AsyncState;
                // EndRead returning 0 means the remote end closed. Nothing is passed on and no new
                // read is started.
                int read = m_Stream.EndRead(asyncResult);
                if (read > 0)
                {
                    rs.m_Store.AddRange(rs.m_buffer.Take(read));
                    // The Store count is added after the append, so this counts the bytes of this
                    // read only because the Store is cleared after each read.
                    m_totalBytesRead += rs.m_Store.Count;
                    byte[] payload = rs.m_Store.ToArray();
                    DataReceived(ref payload);    // fire event                           
                    rs.m_Store.Clear();
                }

                // don't start a new listen if we're trying to close
                if (!m_bClose && read > 0)
                    m_Stream.BeginRead(m_readState.m_buffer, 0, ClientStateObject.BufferSize, new AsyncCallback(OnCompleteRead), m_readState);

            }
            catch (ObjectDisposedException)
            {
                // we closed the connection
                m_Connected = ConnectionStatus.IDLE;
            }
            catch (Exception e)
            {
                FireException(e);
            }
        }

        protected override void OnCompleteWrite(IAsyncResult asyncResult)
        {
            try
            {
                // AsyncState is the stream that was passed in Transmit.
                NetworkStream stream = (NetworkStream)asyncResult.AsyncState;
                if (stream != null)
                    stream.EndWrite(asyncResult);
            }
            catch (Exception e)
            {
                FireException(e);
            }
        }

        public override void Open()
        {
            try
            {
                m_Stream.BeginRead(m_readState.m_buffer, 0, ClientStateObject.BufferSize, new AsyncCallback(OnCompleteRead), m_readState);
            }
            catch (Exception e)
            {
                FireException(e);
            }
        }

        /// <summary>
        /// Returns true once the write has been queued. Its failures come later in OnCompleteWrite.
        /// The byte count grows before the write has finished.
        /// </summary>
        public override bool Transmit(byte[] DataToWrite)
        {
            bool bRet = false;
            try
            {
                if (DataToWrite != null)
                {
                    m_Stream.BeginWrite(DataToWrite, 0, DataToWrite.Length, new AsyncCallback(OnCompleteWrite), m_Stream);
                    bRet = true;
                    m_totalBytesSent += DataToWrite.Length;
                }
            }
            catch (Exception e)
            {
                Log(string.Format("Transmit: {0}", e.ToString()));
                ConnectionUpdate(ConnectionStatus.ERROR);
                FireException(e);
            }
            return bRet;
        }

        /// <summary>
        /// subscribe to the exceptions fired from this client
        /// </summary>
        /// <param name="act">Action to perform each exception</param>
        public void SubscribeToExceptions(Action<Exception> act)
        {
            actException += act;
        }

        /// <summary>
        /// unsubscribe to the exceptions fired from this client
        /// </summary>
        /// <param name="act">Action to perform each exception</param>
        public void UnsubscribeToExceptions(Action<Exception> act)
        {
            // becomes too messy two init null, so dont care if we decrease this
            if (actException != null)
                actException -= act;
        }

        private void FireException(Exception e)
        {
            if (actException != null)
                actException(e);
        }
    }
}
