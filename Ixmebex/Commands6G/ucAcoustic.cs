/*
 * Shows the acoustic settings as a table of labelled combo boxes, one per setting key, beside a
 * telemetry scheme panel, all backed by one ucAcousticModel. Each refresh refills every combo from
 * the shared ucAcousticInitialise lists and shows the model's uiValues: as text for most keys, and
 * as a list position for NavPower, TelemPower and the PortCfg keys. User edits flow back through
 * cb_TextChanged into uiValues. m_bLoading guards this path, so a refresh writes nothing back. The
 * model's show events, subscribed in the constructor, start the refresh, which is moved to the UI
 * thread when raised elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixmebex.CommsLib6G;
using Ixmebex.UIControls;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Acoustic settings page. Each CS, MS and PORT field of ucAcousticModel has a drop-down list
    /// filled from ucAcousticInitialise, and the telemetry scheme panel sits beside them. Edits go to
    /// the model's uiValues; replies shown by the model refill the lists.
    /// </summary>
    public class ucAcoustic : BaseUserControl
    {
        #region Fields
        /// <summary>
        /// Keys of the settings in row order. Each key gives its combo its name ("cb" + key) and
        /// its Tag, and picks the list and the uiValues field in getItems, getValue and setValue.
        /// Row i of the table holds s_saLabels[i] and the combo of s_saKeys[i], so the two arrays
        /// must keep the same length and order. ShowValues finds a label from its key's index here.
        /// </summary>
        private static readonly string[] s_saKeys = { "Tat", "BlockDelay", "Rxw", "NavPower", "TelemPower", "RxGain",
            "DataDelay", "ModemDelay", "Uplink", "ModemPackets", "Port", "MasterRetries", "Baud0", "PortCfg0", "Baud1", "PortCfg1" };
        private static readonly string[] s_saLabels = { "Turn Around Time", "Block Delay", "Receive Window", "Navigation Power",
            "Telemetry Power", "Receive Gain", "Data Delay", "Modem Delay", "Uplink Delay", "Modem Packets", "Modem Port",
            "Master Retries", "Port 0 Baud", "Port 0 Use", "Port 1 Baud", "Port 1 Use" };

        /// <summary>
        /// One instance supplies every list and is handed to the model and to the telemetry panel
        /// as well, so transceiver settings made here reach all three.
        /// </summary>
        private ucAcousticInitInterface m_Init = new ucAcousticInitialise();
        private ucAcousticOperations m_Model;
        private ucTelemetryScheme m_ucTs;
        /// <summary>
        /// Combo of each key, so ShowValues can refresh every row and know which key each combo
        /// belongs to.
        /// </summary>
        private Dictionary<string, ComboBox> m_Combos = new Dictionary<string, ComboBox>();
        /// <summary>
        /// When false, ShowValues hides the rows whose key ends in 1, that is Baud1 and PortCfg1,
        /// together with their labels.
        /// </summary>
        private bool m_bShowPort1 = true;
        /// <summary>
        /// Set while the lists are filled from the model, so their change events write nothing back.
        /// </summary>
        private bool m_bLoading = false;
        #endregion

        #region Construction
        public ucAcoustic()
        {
            // m_Model must exist before the closing ShowValues call reads its uiValues; the model
            // and the telemetry panel both take the same m_Init.
            m_Model = new ucAcousticModel(m_Init);
            TableLayoutPanel tlp = new TableLayoutPanel();
            tlp.Dock = DockStyle.Left;
            tlp.Width = 300;
            tlp.AutoScroll = true;
            tlp.ColumnCount = 2;
            for (int i = 0; i < s_saKeys.Length; i++)
            {
                Label lbl = new Label();
                lbl.Text = s_saLabels[i];
                lbl.AutoSize = true;
                ComboBox cb = new ComboBox();
                cb.Name = "cb" + s_saKeys[i];
                cb.Tag = s_saKeys[i];
                // Index settings get a fixed list, so their value is a position in it; the other
                // settings also accept typed text, which is stored as it stands.
                cb.DropDownStyle = isIndex(s_saKeys[i]) ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                // Every combo shares one handler, which finds its setting through the Tag.
                cb.TextChanged += new EventHandler(cb_TextChanged);
                m_Combos.Add(s_saKeys[i], cb);
                // Row i holds the label and the combo of key i; ShowValues relies on this to find
                // a label from its key's position in s_saKeys.
                tlp.Controls.Add(lbl, 0, i);
                tlp.Controls.Add(cb, 1, i);
            }
            m_ucTs = new ucTelemetryScheme(m_Init);
            m_ucTs.Dock = DockStyle.Fill;
            m_ucTs.SubscribeToChanged(OnTsChanged);
            // The Fill panel is added before the Left-docked table because WinForms docks the
            // last-added control first: the table takes the left strip and the panel fills what
            // remains.
            Controls.Add(m_ucTs);
            Controls.Add(tlp);

            // An FS reply also changes the telemetry panel's protocol; CS, MS and Port replies
            // only need the lists refreshed.
            m_Model.SubscribeToShowFS(OnShowFS);
            m_Model.SubscribeToShowCS(ShowValues);
            m_Model.SubscribeToShowMS(ShowValues);
            m_Model.SubscribeToShowPort(ShowValues);
            // Fills the lists once with the model's starting values.
            ShowValues();
        }
        #endregion

        #region Properties
        public bool bShowPort1
        {
            get { return m_bShowPort1; }
            // Refreshes at once, so the Port 1 rows appear or hide.
            set { m_bShowPort1 = value; ShowValues(); }
        }
        public string sAddress
        {
            get { return m_Model.Address; }
            set { m_Model.Address = value; }
        }
        public string sUid
        {
            get { return m_Model.UID; }
            set { m_Model.UID = value; }
        }
        /// <summary>
        /// The turn around time known for the unit; it is both the current and the shown value.
        /// </summary>
        public string Tat
        {
            get { return m_Model.uiValues.Tat; }
            set { m_Model.Values.Tat = value; m_Model.uiValues.Tat = value; ShowValues(); }
        }
        public int Timeout
        {
            get { return m_Model.Timeout; }
            set { m_Model.Timeout = value; }
        }
        public eTransceiver TransceiverType
        {
            get { return m_Init.TransceiverType; }
            // The lists are taken from m_Init, so ShowValues is called to refill them after the
            // change.
            set { m_Init.TransceiverType = value; ShowValues(); }
        }
        public bool IsTransceiver
        {
            get { return m_Init.IsTransceiver; }
            // Kept in step in m_Init and in the telemetry panel, then the lists are refilled.
            set { m_Init.IsTransceiver = value; m_ucTs.IsTransceiver = value; ShowValues(); }
        }
        public bool bTransceiverSupportsPV111
        {
            get { return m_Init.bTransceiverSupportsPV111; }
            // Passed to the telemetry panel as well; the lists are not refilled here.
            set { m_Init.bTransceiverSupportsPV111 = value; m_ucTs.bTransceiverSupportsPV111 = value; }
        }
        public string sCurrentCS { get { return m_Model.CurrentCS; } }
        public string sCurrentMS { get { return m_Model.CurrentMS; } }

        // The shown values, as SetCfg would send them.
        public string BlkDelay { get { return m_Model.uiValues.BlockDelay; } }
        public string RxWait { get { return m_Model.uiValues.Rxw; } }
        /// <summary>
        /// Turns the stored list index into the entry at that position; for example, NavPower_Index
        /// 1 gives m_Init.power.NavPower[1].
        /// </summary>
        public string NavPower { get { return m_Init.power.NavPower[m_Model.uiValues.NavPower_Index]; } }
        public int TelemPower { get { return m_Init.power.getTPL(m_Model.uiValues.TelemPower_Index); } }
        public string StartTelemPower { get { return m_Init.power.TelemPower[m_Model.uiValues.TelemPower_Index]; } }
        public string RxGain { get { return m_Model.uiValues.RxGain; } }
        public string DataDelay { get { return m_Model.uiValues.DataDelay; } }
        public string ModemDelay { get { return m_Model.uiValues.ModemDelay; } }
        public string UplinkDelay { get { return m_Model.uiValues.Uplink; } }
        /// <summary>
        /// Kept current by OnTsChanged from the telemetry panel.
        /// </summary>
        public int TelemScheme { get { return m_Model.uiValues.TelemSchem_Index; } }
        public string MasterRetries { get { return m_Model.uiValues.MasterRetries; } }
        public string ModemPackets { get { return m_Model.uiValues.ModemPackets; } }
        #endregion

        #region Operations
        public void setCommand(IComms6G cmd) { m_Model.setCommand(cmd); }
        public bool GetCfg() { return m_Model.GetCfg(); }
        /// <summary>
        /// Passes straight through to the model, which must assign all three out strings.
        /// </summary>
        public bool SetCfg(bool bSend, out string CS, out string MS, out string Port)
        {
            return m_Model.SetCfg(bSend, out CS, out MS, out Port);
        }
        /// <summary>
        /// Replies go straight to the model; the display changes only through the model's show
        /// events.
        /// </summary>
        public void ProcessFS(string sUid, string sAddress, string sParams) { m_Model.ProcessFS(sUid, sAddress, sParams); }
        public void ProcessCS(string sParams) { m_Model.ProcessCS(sParams); }
        public void ProcessMS(string sParams) { m_Model.ProcessMS(sParams); }
        public bool isDifferent() { return m_Model.isDifferent; }
        #endregion

        #region Display
        /// <summary>
        /// These keys are stored as a list position, not as text; the PortCfg prefix covers both
        /// PortCfg0 and PortCfg1.
        /// </summary>
        private static bool isIndex(string sKey)
        {
            return sKey == "NavPower" || sKey == "TelemPower" || sKey.StartsWith("PortCfg");
        }

        /// <summary>
        /// Keys not named fall to the default, so PortCfg0 and PortCfg1 share m_Init.PortCfg, just
        /// as Baud0 and Baud1 share m_Init.Baud.
        /// </summary>
        private string[] getItems(string sKey)
        {
            switch (sKey)
            {
                case "Tat": return m_Init.Tats;
                case "BlockDelay": return m_Init.BlockDelay;
                case "Rxw": return m_Init.Rxw;
                case "NavPower": return m_Init.NavPower;
                case "TelemPower": return m_Init.TelemPower;
                case "RxGain": return m_Init.RxGain;
                case "DataDelay": return m_Init.DataDelay;
                case "ModemDelay": return m_Init.ModemDelay;
                case "Uplink": return m_Init.Uplink;
                case "ModemPackets": return m_Init.ModemPackets;
                case "Port": return m_Init.Ports;
                case "MasterRetries": return m_Init.MasterRetries;
                case "Baud0":
                case "Baud1": return m_Init.Baud;
                default: return m_Init.PortCfg;
            }
        }

        /// <summary>
        /// Index fields come back as numbers in text, so ShowValues handles every key alike; any
        /// key not named, PortCfg1 among them, reads PortCfg1_Index.
        /// </summary>
        private string getValue(ucAcousticValues v, string sKey)
        {
            switch (sKey)
            {
                case "Tat": return v.Tat;
                case "BlockDelay": return v.BlockDelay;
                case "Rxw": return v.Rxw;
                case "NavPower": return v.NavPower_Index.ToString();
                case "TelemPower": return v.TelemPower_Index.ToString();
                case "RxGain": return v.RxGain;
                case "DataDelay": return v.DataDelay;
                case "ModemDelay": return v.ModemDelay;
                case "Uplink": return v.Uplink;
                case "ModemPackets": return v.ModemPackets;
                case "Port": return v.Port;
                case "MasterRetries": return v.MasterRetries;
                case "Baud0": return v.Baud0;
                case "Baud1": return v.Baud1;
                case "PortCfg0": return v.PortCfg0_Index.ToString();
                default: return v.PortCfg1_Index.ToString();
            }
        }

        /// <summary>
        /// Text keys take the typed or chosen text, and index keys take SelectedIndex, which is -1
        /// when nothing is chosen; an unknown key changes nothing.
        /// </summary>
        private void setValue(ucAcousticValues v, string sKey, ComboBox cb)
        {
            string s = cb.Text;
            int n = cb.SelectedIndex;
            switch (sKey)
            {
                case "Tat": v.Tat = s; break;
                case "BlockDelay": v.BlockDelay = s; break;
                case "Rxw": v.Rxw = s; break;
                case "NavPower": v.NavPower_Index = n; break;
                case "TelemPower": v.TelemPower_Index = n; break;
                case "RxGain": v.RxGain = s; break;
                case "DataDelay": v.DataDelay = s; break;
                case "ModemDelay": v.ModemDelay = s; break;
                case "Uplink": v.Uplink = s; break;
                case "ModemPackets": v.ModemPackets = s; break;
                case "Port": v.Port = s; break;
                case "MasterRetries": v.MasterRetries = s; break;
                case "Baud0": v.Baud0 = s; break;
                case "Baud1": v.Baud1 = s; break;
                case "PortCfg0": v.PortCfg0_Index = n; break;
                case "PortCfg1": v.PortCfg1_Index = n; break;
            }
        }

        /// <summary>
        /// Refills every list and shows the model's uiValues. Replies may arrive on a comms thread,
        /// so the work is posted to the UI thread.
        /// </summary>
        private void ShowValues()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowValues));
                return;
            }
            // Clearing and refilling the items raises TextChanged. The flag stops cb_TextChanged
            // from writing those passing empty or stale values into uiValues.
            m_bLoading = true;
            foreach (KeyValuePair<string, ComboBox> kv in m_Combos)
            {
                ComboBox cb = kv.Value;
                cb.Items.Clear();
                cb.Items.AddRange(getItems(kv.Key));
                string sValue = getValue(m_Model.uiValues, kv.Key);
                if (isIndex(kv.Key))
                {
                    // A stored index past the end of the new list selects nothing. With 4 items,
                    // index 3 selects the fourth item, and index 4 gives -1.
                    int n = int.Parse(sValue);
                    cb.SelectedIndex = (n < cb.Items.Count) ? n : -1;
                }
                else
                {
                    cb.Text = sValue;
                }
                // Only Baud1 and PortCfg1 end in 1 and so can be hidden; the label in column 0 of
                // the same row follows the combo.
                cb.Visible = m_bShowPort1 || !kv.Key.EndsWith("1");
                ((TableLayoutPanel)cb.Parent).GetControlFromPosition(0, Array.IndexOf(s_saKeys, kv.Key)).Visible = cb.Visible;
            }
            // The telemetry panel is set to the stored scheme as part of the same refresh.
            m_ucTs.nTSIndex = m_Model.uiValues.TelemSchem_Index;
            m_bLoading = false;
        }

        private void OnShowFS()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(OnShowFS));
                return;
            }
            // The telemetry panel takes the protocol version before ShowValues sets its scheme
            // index.
            m_ucTs.SetProtocol(m_Model.ProtocolVersion);
            ShowValues();
        }

        private void cb_TextChanged(object sender, EventArgs e)
        {
            ComboBox cb = sender as ComboBox;
            // Only user edits reach uiValues; the Tag holds the key set in the constructor.
            if (!m_bLoading && cb != null)
            {
                setValue(m_Model.uiValues, (string)cb.Tag, cb);
            }
        }

        private void OnTsChanged(object sender, int nTS)
        {
            // The panel's choice goes straight to uiValues, where TelemScheme reads it back.
            m_Model.uiValues.TelemSchem_Index = nTS;
        }
        #endregion
    }
}
