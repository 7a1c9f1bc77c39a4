/*
 * Lets the user edit three port settings (direct, command and modem), each in its own ucPortConfig
 * control. Callers set configs and connections through the properties before showing the form.
 * Load fills the port and baud lists, creates a SerialPortConfig for any config still null, and
 * chooses which tab opens. OK and Test copy edited settings from the controls back into the
 * properties. Closing is usually turned into hiding, so one instance can be shown again with its
 * state intact.
 */
using Ixmebex.HubComms;
using System;
using System.Linq;
using System.Windows.Forms;
using Ixmebex.HubConfig;
using Ixmebex.NshApi;

namespace Ixmebex.UiForms
{
  public partial class fmCommunications : Form
  {
    /// <summary>
    /// When true, OK and Cancel hide the form. When false, every close attempt is cancelled and the
    /// form is hidden instead.
    /// </summary>
    private bool m_bSingleton = true;    // Assume this form can only be used by one caller
    private bool m_bShowDirect = true;   // Assume that direct connection is an option in the interface

    // Direct connection port stuff
    private bool m_bDirectActive = false;
    private Ixmebex.HubComms.IPortConfig m_DirectCfg = null;
    private Connection m_DirectConnect = null;

    // Radio port stuff
    private Ixmebex.HubComms.IPortConfig m_CmdCfg = null;
    private Connection m_CmdConnect = null;

    // Modem port stuff
    private bool m_bSinglePort = false;
    private Ixmebex.HubComms.IPortConfig m_ModemCfg = null;
    private Connection m_MdmConnect = null;

    #region Exposed

    public bool Singleton
    {
      get { return m_bSingleton; }
      set { m_bSingleton = value; }
    }

    public bool DirectActive
    {
      get { return m_bDirectActive; }
      set { m_bDirectActive = value; }
    }

    public bool ShowDirectOption
    {
      get { return m_bShowDirect; }
      set { m_bShowDirect = value; }
    }

    public bool SinglePort
    {
      get { return m_bSinglePort; }
      set 
      { 
        // If the checked state changes, cbModem_CheckedChanged runs, sets m_bSinglePort from the
        // box and updates the modem control. The next line stores the same value again.
        this.cbModem.Checked = !value;
        m_bSinglePort = value; 
      }
    }

    public Ixmebex.HubComms.IPortConfig DirectCfg
    {
      get { return m_DirectCfg; }
      set 
      { 
        m_DirectCfg = value;
        // The setter also pushes the config into the control and redraws it, so Load and
        // btnClose_Click can assign through it and the screen follows.
        this.ucPcDirectConn.PortCfg = m_DirectCfg;
        this.ucPcDirectConn.PopulateDisplay();
      }
    }

    public Ixmebex.HubComms.IPortConfig CommandCfg
    {
      get { return m_CmdCfg; }
      set
      {
        m_CmdCfg = value;
        this.ucPcCommand.PortCfg = m_CmdCfg;
        this.ucPcCommand.PopulateDisplay();
      }
    }

    public Ixmebex.HubComms.IPortConfig ModemCfg
    {
      get { return m_ModemCfg; }
      set
      {
        m_ModemCfg = value;
        this.ucPcModemConn.PortCfg = m_ModemCfg;
        this.ucPcModemConn.PopulateDisplay();
      }
    }

    public Connection DirectConnection
    {
      get { return m_DirectConnect; }
      set
      {
        m_DirectConnect = value;
        // Only hands the connection to the control; the display is not redrawn here.
        ucPcDirectConn.Connection = m_DirectConnect;
      }
    }

    public Connection CommandConnection
    {
      get { return m_CmdConnect; }
      set
      {
        m_CmdConnect = value;
        ucPcCommand.Connection = m_CmdConnect;
      }
    }

    public Connection ModemConnection
    {
      get { return m_MdmConnect; }
      set
      {
        m_MdmConnect = value;
        this.ucPcModemConn.Connection = m_MdmConnect;
      }
    }


    #endregion

    #region Initialisation

    public fmCommunications()
    {
      InitializeComponent();
    }

    /// <summary>
    /// With m_bSinglePort true, the modem control is disabled and its connection section hidden.
    /// With it false, both come back.
    /// </summary>
    private void UpdateSinglePort()
    {
      this.ucPcModemConn.Enabled = !m_bSinglePort;
      ucPcModemConn.ShowConnection = !m_bSinglePort;
    }

    #endregion

    #region Events

    /// <summary>
    /// A test handler gets a callback through which it can report whether the test succeeded.
    /// </summary>
    public delegate void TestConnectionDelegate(TestResultDelegate evResult);
    private event TestConnectionDelegate m_evTest;
    public delegate void TestResultDelegate(bool bOk);

    public void AddTestConnection(TestConnectionDelegate ev)
    {
      m_evTest += ev;
    }

    public void RemoveTestConnection(TestConnectionDelegate ev)
    {
      m_evTest -= ev;
    }

    /// <summary>
    /// Load calls this to decide whether the Test button is shown, so handlers must be added before
    /// the form loads.
    /// </summary>
    public bool IsTestable()
    {
      return m_evTest != null;
    }

    #endregion


    #region Event handlers

    private void TestResultHandler(bool bOk)
    {
    }

    private void fmCommunications_FormClosing(object sender, FormClosingEventArgs e)
    {
      // A close by the user or the owner, or any close while m_bSingleton is false, is cancelled
      // and turned into a hide, which keeps the instance and its settings.
      if (e.CloseReason == CloseReason.FormOwnerClosing ||
          e.CloseReason == CloseReason.UserClosing ||
          m_bSingleton == false)
      {
        e.Cancel = true;
        this.Hide();
      }
    }

    private void fmCommunications_Load(object sender, EventArgs e)
    {
      // One snapshot of the port list is shared by all three controls.
      PortAccumulator[] portList = Ixmebex.NshApi.PortAccumulator.portList.ToArray();
      string[] baudList = { "2400", "4800", "9600", "19200", "38400", "115200" };

      this.ucPcDirectConn.sPortList = portList;
      this.ucPcDirectConn.sBaudList = baudList;

      this.ucPcModemConn.sPortList = portList;
      this.ucPcModemConn.sBaudList = baudList;
      this.ucPcModemConn.ShowConnection = !m_bSinglePort;

      this.ucPcCommand.sPortList = portList;
      this.ucPcCommand.sBaudList = baudList;
      this.ucPcCommand.ShowConnection = true;

      // Assigning through the properties, not the fields, also loads each new default into its
      // control.
      if (m_DirectCfg == null)
      {
        DirectCfg = new SerialPortConfig();
      }
      if (m_CmdCfg == null)
      {
        CommandCfg = new SerialPortConfig();
      }
      if (m_ModemCfg == null)
      {
        ModemCfg = new SerialPortConfig();
      }
      this.ucPcDirectConn.PopulateDisplay();
      this.ucPcModemConn.PopulateDisplay();
      this.ucPcCommand.PopulateDisplay();

      // This may fire cbModem_CheckedChanged, which computes the same m_bSinglePort from the box.
      cbModem.Checked = !m_bSinglePort;

      // Adjust the appearance of the display if there is only 1 port mode
      if (m_bShowDirect == false)
      {
        // Removes the direct-connection page, which is index 0. The count check stops a second
        // Load from removing the Transceiver page as well.
        if (tcComms.TabPages.Count > 1)
          tcComms.TabPages.RemoveAt(0);

        m_bDirectActive = false;
      }
      else if (m_bDirectActive == false)
      {
        // Direct is offered but not active, so the form opens on the Transceiver tab.
        tcComms.SelectedIndex = 1;
      }

      this.UpdateSinglePort();

      btnTest.Visible = this.IsTestable();
    }

    private void btnClose_Click(object sender, EventArgs e)
    {
      // Only controls reporting a change are copied back. The others keep their earlier config and
      // connection objects.
      if (ucPcDirectConn.IsChanged())
      {
        DirectCfg = ucPcDirectConn.getNewConfig();
        DirectConnection = ucPcDirectConn.Connection;
      }
      if (ucPcCommand.IsChanged())
      {
        CommandCfg = ucPcCommand.getNewConfig();
        CommandConnection = ucPcCommand.Connection;
      }
      if (ucPcModemConn.IsChanged())
      {
        ModemCfg = ucPcModemConn.getNewConfig();
        ModemConnection = ucPcModemConn.Connection;
      }
      if (m_bSingleton == true)
      {
        this.Hide();
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      if (m_bSingleton == true)
      {
        this.Hide();
      }
    }

    private void cbModem_CheckedChanged(object sender, EventArgs e)
    {
      // Checked means two ports, so m_bSinglePort becomes false and the modem control is enabled.
      m_bSinglePort = !cbModem.Checked;
      UpdateSinglePort();
    }

    private void btnTest_Click(object sender, EventArgs e)
    {
      if (m_evTest != null)
      {
        // Applies the same copy-back as OK, so handlers read the on-screen settings through the
        // properties. These stay applied even if the user then presses Cancel.
        if (ucPcDirectConn.IsChanged())
        {
          DirectCfg = ucPcDirectConn.getNewConfig();
          DirectConnection = ucPcDirectConn.Connection;
        }
        if (ucPcCommand.IsChanged())
        {
          CommandCfg = ucPcCommand.getNewConfig();
          CommandConnection = ucPcCommand.Connection;
        }
        if (ucPcModemConn.IsChanged())
        {
          ModemCfg = ucPcModemConn.getNewConfig();
          ModemConnection = ucPcModemConn.Connection;
        }
        // Calls every subscribed handler, passing TestResultHandler as the callback.
        m_evTest(TestResultHandler);
      }
    }
    #endregion

  }
}
