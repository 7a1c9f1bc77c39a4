/*
 * Adapts Serialport to Connection. Open copies baud rate, data bits and parity from the
 * ISerialConfig, rebinds this object's DataReceived and ConnectionUpdate handlers, switches the
 * port name when needed and opens the port. Writes go to the base class first and then to the port
 * asynchronously, but only while connected; errors are kept for getLastError, which falls back to
 * the port's own error.
 */
using System;
using System.IO.Ports;
using Ixmebex.Communication;
using Ixmebex.HubHelper;

namespace Ixmebex.HubComms
{
    public class SerialStream: Connection
    {
        // Serial port hook....
        protected Serialport m_Port;

        // Port Config;
        protected ISerialConfig m_PortConfig;

        /// <summary>
        /// Candidates matched by name in ConvertParityFromString.
        /// </summary>
        private Parity[] m_ParityList = new Parity[]{Parity.None, Parity.Mark, Parity.Even, Parity.Odd, Parity.Space};

        public SerialStream(ISerialConfig  sp):base(sp)
        {
            m_Port = new Serialport();
            m_PortConfig = sp;
        }

        public override string getLastError()
        {
            // This object's error takes priority; only when it is empty is the port's error
            // fetched, which also clears it on the port.
            string s = ((string.IsNullOrEmpty(m_sLastError) && m_Port != null)? m_Port.getLastError():m_sLastError);
            m_sLastError = "";
            return s;
        }


        /// <summary>
        /// Opens the serial port.
        /// </summary>
        public override void Open()
        {
            try
            {
                if (m_PortConfig != null)
                {

                    // A non-numeric setting makes Convert.ToInt32 throw, which is caught below and
                    // stored, leaving the port unopened.
                    m_Port.BaudRate = Convert.ToInt32(m_PortConfig.GetBaudRate());
                    m_Port.DataBits = Convert.ToInt32(m_PortConfig.GetDataBits());
                    m_Port.Parity = ConvertParityFromString(m_PortConfig.GetParity());

                    // if found....remove existing binding from class
                    m_Port.UnSubscribeForReception(this.DataReceived);
                    // Removing both handlers before adding them again keeps repeated Open calls
                    // from registering them twice; removing a handler that was never added has no
                    // effect.
                    m_Port.UnsubscribeToConnectionStatus(this.ConnectionUpdate);

                    //  If change to different port; or connecting to an open existing port
                    if (m_Port.PortName != m_PortConfig.GetPortId() && m_Port.IsOpen )
                    {
                        // Close Port - connect to different port
                         m_Port.Close();

                        // Order is important 
                        m_Port.PortName = m_PortConfig.GetPortId();
                    }
                    else if (!m_Port.IsOpen)
                        m_Port.PortName = m_PortConfig.GetPortId();
             
                    // Subscribe for updates - cable state & data received
                    m_Port.SubscribeToConnectionStatus(ConnectionUpdate);
                    // By now the port is closed if the configured name differs, because SerialPort
                    // refuses a name change while open; if it is open on the same name, Open below
                    // just re-reports CONNECTED.
                    m_Port.SubscribeForReception(this.DataReceived);
                    
                    // Open new port or send existing state 
                    m_Port.Open();
                 }
            }
            catch (Exception e)
            {
                this.setError(e.ToString());
            }
        }

        public override void UpdateConfig(IPortConfig sp)
        {
            base.UpdateConfig(sp);
        }

        /// <summary>
        /// Closes the serial port.
        /// </summary>
        public override void Close()
        {
            // Reception is unbound before closing so no data arrives afterwards, while the status
            // handler is removed only after Close so the DISCONNECTED update still reaches
            // ConnectionUpdate.
            try
            {
                // if found....
                if (m_Port != null)
                {
                    m_Port.UnSubscribeForReception(this.DataReceived);
                    m_Port.Close();
                    m_Port.UnsubscribeToConnectionStatus(this.ConnectionUpdate);
                }

                // Pass to container....
                base.Close();
            }
            catch (Exception e)
            {
                this.setError(e.ToString());
            }
        }

        public override void Write(ref byte[] data)
        {
            // Data written while not CONNECTED is dropped without error.
            if (m_Connected == ConnectionStatus.CONNECTED)
            {
                base.Write(ref data);
                m_Port.WriteAsync(data);
            }
        }
      
       
        public override void GetCounters(ref int nReceivedBytes, ref int nSentBytes)
        {
            m_Port.GetCounters(ref nReceivedBytes, ref nSentBytes);
        }

        public override void SendBreak(int nDuration)
        {
            if (m_Port !=null && m_Port.IsOpen)
            {
                // A duration of zero or less leaves the port's break timer at its previous
                // interval.
                m_Port.m_nBreakDuration = nDuration;
                m_Port.SendBreak();
            }
        }

        /// <summary>
        /// The match is exact and case-sensitive, and null or unknown text gives None; for example
        /// "Even" gives Parity.Even but "even" gives Parity.None.
        /// </summary>
        private Parity ConvertParityFromString(string p)
        {
            Parity parity = Parity.None;

            foreach (Parity pa in m_ParityList)
            {
                if (p == pa.ToString())
                {
                    parity = pa;
                    break;
                }
            }

            return parity;
        }
    }
}
