using System;
using System.Windows.Forms;
using Ixmebex.HubComms;
using Ixmebex.Helpers;

namespace Ixmebex.HubConfig
{
    /// <summary>
    /// UI for configuring Serial ports
    /// </summary>
    public class SerialPortConfig : PortConfig, ISerialConfig
    {
        /// <summary>
        /// Usually points to the serial port. i.e. COM1
        /// </summary>
        private string m_PortId;
        /// <summary>
        /// Usually a number such as 9600
        /// </summary>
        private string m_BaudRate;
        /// <summary>
        /// Usually 8 or 7
        /// </summary>
        private string m_DataBits;
        /// <summary>
        /// Usually 1
        /// </summary>
        private string m_StopBits;
        /// <summary>
        /// Usually none
        /// </summary>
        private string m_Parity;
        /// <summary>
        /// Usually about 80 (ms)
        /// </summary>
        private string m_BreakDuration;
        /// <summary>
        /// Usually points to the serial port. i.e. COM1
        /// </summary>
        public string PortId
        {
            get { return m_PortId; }
            set
            {
                // As with the other settings, only a real change marks the config as changed; the
                // plain string compare also counts a change from null to a value.
                if (m_PortId != value)
                {
                    m_PortId = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Usually a number such as 9600
        /// </summary>
        public string BaudRate
        {
            get { return m_BaudRate; }
            set
            {
                if (m_BaudRate != value)
                {
                    m_BaudRate = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Usually 8 or 7
        /// </summary>
        public string DataBits
        {
            get { return m_DataBits; }
            set
            {
                if (m_DataBits != value)
                {
                    m_DataBits = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Usually 1
        /// </summary>
        public string StopBits
        {
            get { return m_StopBits; }
            set
            {
                if (m_StopBits != value)
                {
                    m_StopBits = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Usually none
        /// </summary>
        public string Parity
        {
            get { return m_Parity; }
            set
            {
                if (m_Parity != value)
                {
                    m_Parity = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Usually about 80 (ms)
        /// </summary>
        public string BreakDuration
        {
            get { return m_BreakDuration; }
            set
            {
                if (m_BreakDuration != value)
                {
                    m_BreakDuration = value;
                    m_bChanged = true;
                }
            }
        }
        /// <summary>
        /// Create the instance of this port config.
        /// </summary>
        /// <param name="xl">XML load interface actually pointing to the port config within the application's config file.</param>
        /// <returns>Port config class instance.</returns>
        public static new PortConfig Factory(IXmlLoad xl)
        {
            // A null loader gives the default settings: COM1, 9600 baud, 8 data bits, 1 stop bit,
            // no parity, 80 for break duration.
            PortConfig pc = null;
            if (xl == null)
                pc = new SerialPortConfig();
            else
                pc = new SerialPortConfig(xl);
            return pc;
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        public SerialPortConfig()
        {
            // Every setting is kept as text, exactly as entered or stored, and is not checked
            // here.
            PortId = "COM1";
            BaudRate = "9600";
            DataBits = "8";
            StopBits = "1";
            Parity = "None";
            BreakDuration = "80";
        }
        /// <summary>
        /// Read the port config for key settings to get it initialised.
        /// </summary>
        /// <param name="xl">XML interface pointing to the stored values.</param>
        public SerialPortConfig(IXmlLoad xl) : base(xl)
        {
            // Each missing value falls back to the same default the parameterless constructor
            // uses, so loading and creating agree.
            PortId = xl.Load("PortId", "COM1");
            BaudRate = xl.Load("BaudRate", "9600");
            DataBits = xl.Load("DataBits", "8");
            StopBits = xl.Load("StopBits", "1");
            Parity = xl.Load("Parity", "None");
            BreakDuration = xl.Load("BreakDuration", "80");
        }
        /// <summary>
        /// Save the instance configuration for retrieval later.
        /// </summary>
        /// <param name="xs">XML-save interface that remembers the value you are supposed to save against.</param>
        public override void SetConfig(IXmlSave xs)
        {
            // Everything below, including the base values, is written under the "Serial" child,
            // matching ToString.
            xs = xs.GetChild("Serial");
            base.SetConfig(xs);
            xs.Save("PortId", PortId);
            xs.Save("BaudRate", BaudRate);
            xs.Save("DataBits", DataBits);
            xs.Save("StopBits", StopBits);
            xs.Save("Parity", Parity);
            xs.Save("BreakDuration", BreakDuration);
        }
        /// <summary>
        /// Get the latest details from the form.
        /// </summary>
        public override bool UpdateDetails(IPortConfig pc)
        {
            // Starts from the base result; the setters below can only set the flag, never clear
            // it.
            m_bChanged = base.UpdateDetails(pc);
            try
            {
                // A pc of another config type makes this cast throw, and the exception is
                // swallowed, so only the base details are copied. A null pc passes the cast and is
                // caught by the null check.
                SerialPortConfig spc = (SerialPortConfig)pc;
                if (spc != null)
                {
                    PortId = spc.PortId;
                    BaudRate = spc.BaudRate;
                    DataBits = spc.DataBits;
                    StopBits = spc.StopBits;
                    Parity = spc.Parity;
                    BreakDuration = spc.BreakDuration;
                }
            }
            catch (Exception)
            {
            }
            // True when the base or any serial setting differed from before.
            return m_bChanged;
        }

        /// <summary>
        /// For proper debugging.
        /// </summary>
        /// <returns>Fixed string.</returns>
        public override string ToString()
        {
            return "Serial";
        }
        /// <summary>
        /// Get name of the serial port. e.g. COM1
        /// </summary>
        /// <returns>Serial port name.</returns>
        public string GetPortId()
        {
            return PortId;
        }
        /// <summary>
        /// Set name of the serial port. e.g. COM1
        /// </summary>
        public void SetPortId(string s)
        {
            PortId = s;
        }
        /// <summary>
        /// Get serial port baud rate. e.g. 57600
        /// </summary>
        public string GetBaudRate()
        {
            return BaudRate;
        }
        /// <summary>
        /// Set serial port baud rate. e.g. 57600
        /// </summary>
        public void SetBaudRate(string s)
        {
            BaudRate = s;
        }
        /// <summary>
        /// Get serial port data bits. e.g. 7
        /// </summary>
        public string GetDataBits()
        {
            return DataBits;
        }
        /// <summary>
        /// Set serial port data bits. e.g. 7
        /// </summary>
        public void SetDataBits(string s)
        {
            DataBits = s;
        }
        /// <summary>
        /// Get serial port stop bits. e.g. 1
        /// </summary>
        public string GetStopBits()
        {
            return StopBits;
        }
        /// <summary>
        /// Set serial port stop bits. e.g. 1
        /// </summary>
        public void SetStopBits(string s)
        {
            StopBits = s;
        }
        /// <summary>
        /// Get serial port parity. e.g. None
        /// </summary>
        public string GetParity()
        {
            return Parity;
        }
        /// <summary>
        /// Set serial port parity. e.g. None
        /// </summary>
        public void SetParity(string s)
        {
            Parity = s;
        }
        /// <summary>
        /// Get serial port break duration. e.g. 80
        /// </summary>
        public string GetBreakDuration()
        {
            return BreakDuration;
        }
        /// <summary>
        /// Set serial port break duration. e.g. 80
        /// </summary>
        public void SetBreakDuration(string s)
        {
            BreakDuration = s;
        }
        /// <summary>
        /// The summary shows only the port name, such as COM1.
        /// </summary>
        public override string getSummary()
        {
            return m_PortId;
        }

        /// <summary>
        /// Each call makes a new serial connection built from this config.
        /// </summary>
        public override IConnection CreateConnection()
        {
            return new SerialStream(this);
        }
    }
}
