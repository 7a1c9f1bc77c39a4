/*
 * WinForms control that lets the user pick one of eight telemetry schemes, shown as radio buttons
 * in three columns under the All, HPT USBL and PV 1.11 labels. The constructor stores the init
 * interface, builds the designer controls, then InitRbList creates the buttons, whose text comes
 * from TelemScheme and whose TabIndex doubles as the scheme index. A user click updates the
 * selection, may warn based on TransceiverType and the last SetProtocol result, then raises the
 * changed callback. Setting nTSIndex from code checks the matching button with m_bAppChanged
 * raised, so no warning or callback follows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Ixmebex.UIControls;


namespace Ixmebex.Commands6G
{
    public class ucTelemetryScheme : BaseUserControl, IucTelemetryScheme
    {
        /// <summary>
        /// True only while UpdateTS checks a button, so rb_CheckedChanged ignores changes made by
        /// code.
        /// </summary>
        private bool m_bAppChanged = false;
        private bool m_bIsTransceiver = false;                      // determines Surface Unit or Subsea Title.
        private bool m_bTransceiverSupportsPV111 = false;           // so it won't try to adjust windows unless it's one that can change PV.
        List<StandardRadioButton> m_lsRadioTelem = new List<StandardRadioButton>();                     // create a button for each.
        ucAcousticInitInterface initialValues;
        /// <summary>
        /// Starts at 1, but no button is checked until nTSIndex is set.
        /// </summary>
        protected int m_nSelectedTS = 1;             // default telem slot to be used in the time transceiver
        /// <summary>
        /// Starts true, so schemes 6 and 7 warn until SetProtocol clears it.
        /// </summary>
        bool m_bWarnPv111 = true;

        private System.ComponentModel.IContainer components = null;
        private StandardGroupBox m_gbTelemetrySchemes;
        private System.Windows.Forms.Panel m_pnl;
        private System.Windows.Forms.Label m_lblPv111;
        private System.Windows.Forms.Label m_lblHpt;
        private System.Windows.Forms.Label m_lblAll;

        public ucTelemetryScheme(ucAcousticInitInterface init)
        {
            initialValues = init;
            // Must run before InitRbList, which adds buttons to m_pnl and positions the labels
            // created here.
            InitializeComponent();
            // iterate a list of RadioButtons e.g. T0, T1 ...
            InitRbList();
            SetTsTitle();
        }

        public int nTSIndex
        {
            get { return m_nSelectedTS; }
            set
            {
                // Indexes at or above the button count, 8, are ignored and keep the current
                // selection.
                if (value < m_lsRadioTelem.Count)
                {
                    m_nSelectedTS = value;
                    // UpdateTS selects the button without firing the changed callback.
                    UpdateTS();
                }
            }
        }

        public bool IsTransceiver
        {
            get { return m_bIsTransceiver; }
            set
            {
                m_bIsTransceiver = value;
                if (m_gbTelemetrySchemes != null)
                    SetTsTitle();
            }
        }



        public bool bTransceiverSupportsPV111
        {
            get { return m_bTransceiverSupportsPV111; }
            set { m_bTransceiverSupportsPV111 = value; }
        }


        private Action<object, int> m_actTsChanged;
        public void SubscribeToChanged(Action<object, int> act) { m_actTsChanged += act; }
        public void UnsubscribeToChanged(Action<object, int> act)
        {
            if (m_actTsChanged != null)
                m_actTsChanged -= act;
        }

        protected void FireTsChanged()
        {
            // Passes this control and the selected scheme index to every subscriber.
            if (m_actTsChanged != null)
                m_actTsChanged(this, m_nSelectedTS);
        }

        /// <summary>
        /// Returns true when PV 1.11 schemes should warn: "1.11" with bTransceiverSupportsPV111
        /// true returns false, while "1.10", unparsable text or an unsupported transceiver returns
        /// true. The flag is read at call time, so it must be set first; the invariant culture
        /// makes "1.11" parse the same under any locale.
        /// </summary>
        public bool SetProtocol(string sPV)
        {
            m_bWarnPv111 = true;
            double dPV = 0.0;
            if (Double.TryParse(sPV, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out dPV) && dPV >= 1.11 && m_bTransceiverSupportsPV111)
                m_bWarnPv111 = false;
            return m_bWarnPv111;


        }

        private void SetTsTitle()
        {
            if (m_gbTelemetrySchemes != null)
            {
                if (m_bIsTransceiver)
                    m_gbTelemetrySchemes.Text = ("Telemetry Scheme Downlink");
                else
                    m_gbTelemetrySchemes.Text = ("Telemetry Scheme Uplink");
            }
        }
        private void InitRbList()
        {
            StandardRadioButton radio = null;

            Point pt = new Point(10, 10);   // top left corner of first radio button


            // Column one holds schemes 0 to 3 at X 10 and Y 30, 58, 86 and 114.
            for (int nTS = 0; nTS < 4; nTS++)
            {
                radio = new StandardRadioButton();
                setDefaultRadioButton(radio, nTS);

                pt.Y = 30 + 28 * nTS;      // put the radio button in the desired position
                radio.Location = pt;
                radio.Text = initialValues.TelemScheme[nTS];

                m_lsRadioTelem.Add(radio);
                m_pnl.Controls.Add(radio);

                radio.CheckedChanged += new EventHandler(rb_CheckedChanged);
            }

            // Position the Label for All (telemetry schemes designed to work with row but not column)
            pt.X += (radio.Width - m_lblAll.Width) / 2;
            pt.Y = 10;                      // place it in line with the top radio button, horizontally centred
            m_lblAll.Location = pt;
            // Column two starts at X 110; the label X set above, 10 + (button width − label width)
            // / 2, centres "All" over the last button of column one.
            pt.X = 110;


            // Column two holds schemes 4 and 5 at Y 40 and 68.
            for (int nTS = 4; nTS < 6; nTS++)
            {
                radio = new StandardRadioButton();
                setDefaultRadioButton(radio, nTS);

                pt.Y = 40 + (28 * (nTS - 4));      // put the radio button in the desired position
                radio.Location = pt;
                radio.Text = initialValues.TelemScheme[nTS];

                m_lsRadioTelem.Add(radio);
                m_pnl.Controls.Add(radio);

                radio.CheckedChanged += new EventHandler(rb_CheckedChanged);
            }

            // Position the Label for HPT (telemetry schemes designed to work with HPT and not with USBL)
            pt.X += (radio.Width - m_lblHpt.Width) / 2;
            pt.Y = 10;                      // place it in line with the top radio button, horizontally centred
            m_lblHpt.Location = pt;
            pt.X = 220;

            // Column three starts at X 220, with schemes 6 and 7 below the PV 1.11 label: with its
            // designer height of 83 they sit at Y 98 and 126.
            for (int nTS = 6; nTS < 8; nTS++)
            {
                radio = new StandardRadioButton();
                setDefaultRadioButton(radio, nTS);

                pt.Y = (m_lblPv111.Height + 15) + (28 * (nTS - 6));      // put the radio button in the desired position
                radio.Location = pt;
                radio.Text = initialValues.TelemScheme[nTS];

                m_lsRadioTelem.Add(radio);
                m_pnl.Controls.Add(radio);

                radio.CheckedChanged += new EventHandler(rb_CheckedChanged);
            }

            // Position the Label for PV111 (telemetry schemes designed to work with Protocol Version 1.11 onwards)
            pt.X += (radio.Width - m_lblPv111.Width) / 2;
            pt.Y = 10;                                                 // start at the top
            m_lblPv111.Location = pt;
        }

        /// <summary>
        /// TabIndex is set to nTS and rb_CheckedChanged reads it back as the scheme index, so it
        /// must match the button's position in m_lsRadioTelem.
        /// </summary>
        private void setDefaultRadioButton(StandardRadioButton rb, int nTS)
        {
            rb.AllowClick = true;
            rb.BackColor = System.Drawing.Color.Black;
            rb.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F);
            rb.ForeColor = System.Drawing.Color.LightBlue;
            rb.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            rb.HighlightForeColor = System.Drawing.Color.Black;
            rb.HighlightOnUserModify = true;
            rb.Name = String.Format("radio{0}", nTS);
            rb.AutoSize = true;

            rb.Size = new System.Drawing.Size(78, 22);
            rb.TabIndex = nTS;
            rb.TabStop = true;
            rb.UseVisualStyleBackColor = true;
        }


        private void rb_CheckedChanged(object sender, EventArgs e)
        {

            // called when the user clicks on an item and App gets the click event.
            if (!m_bAppChanged)
            {
                StandardRadioButton rb = sender as StandardRadioButton;
                // The button being unchecked also raises CheckedChanged; only the newly checked
                // one acts.
                if (rb.Checked)
                {
                    m_nSelectedTS = rb.TabIndex;
                    // Schemes 4 and 5 warn for any type other than eTsvrHPT; Master, Type7K and
                    // the other aliases equal eTsvrHPT and do not warn.
                    if (initialValues.TransceiverType != eTransceiver.eTsvrHPT && m_nSelectedTS >= 4 && m_nSelectedTS < 6)
                    {
                        MessageForm.ShowDialog("Warning: This telemetry scheme is for use with a multi element transceiver i.e. HPT",
                                                MessageBoxButtons.OK);
                    }
                    // WarnPv111 is false if it's a class that supports Pv111 and we're pv111 or greater
                    else if (m_nSelectedTS >= 6 && m_bWarnPv111)
                    {
                        // The selection already holds the new index, so the scheme stays chosen
                        // after the warning is dismissed.
                        MessageForm.ShowDialog("Warning: This telemetry scheme requires Protocol Version 1.11\n or greater in surface and sub-sea units.",
                                                MessageBoxButtons.OK);
                    }
                    // Runs after any warning is closed, so subscribers get the new index even for
                    // warned schemes.
                    FireTsChanged();
                }
            }
        }

        private void UpdateTS()
        {
            // Re-queues itself on the UI thread when called from another thread; BeginInvoke
            // returns before the button is checked.
            if (this.InvokeRequired)
                BeginInvoke(new Action(UpdateTS));
            else
            {
                // Raised around the change so rb_CheckedChanged skips the warning and the
                // callback.
                m_bAppChanged = true;
                m_lsRadioTelem[m_nSelectedTS].Checked = true;
                m_lsRadioTelem[m_nSelectedTS].UserModified = false;
                m_bAppChanged = false;
            }
        }

        /// <summary>
        /// Draws the two column dividers at X 100 and 210, between the button columns at X 10, 110
        /// and 220, from Y 10 to 160.
        /// </summary>
        private void m_pnlComments_Paint(object sender, PaintEventArgs e)
        {
            Panel pnl = (sender as Panel);
            e.Graphics.Clear(pnl.BackColor);
            Brush brush = new SolidBrush(pnl.ForeColor);
            Pen pen = new Pen(brush, 2);

            // Column one.

            System.Drawing.Point pt = new Point(100, 10);            // top of the first column divider
            System.Drawing.Point pt2 = new Point(100, 160);            // bottom of the first column divider
            e.Graphics.DrawLine(pen, pt, pt2);
            pt.X = 210;
            pt2.X = 210;
            pt2.Y = 160;
            e.Graphics.DrawLine(pen, pt, pt2);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Disposes designer components; the radio buttons and labels go with m_pnl as
                // child controls through the base class.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the group box that fills the control, the anchored panel whose Paint draws the
        /// dividers, and the three column labels that InitRbList later moves.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_gbTelemetrySchemes = new StandardGroupBox();
            this.m_pnl = new System.Windows.Forms.Panel();
            this.m_lblPv111 = new System.Windows.Forms.Label();
            this.m_lblHpt = new System.Windows.Forms.Label();
            this.m_lblAll = new System.Windows.Forms.Label();
            this.m_gbTelemetrySchemes.SuspendLayout();
            this.m_pnl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_gbTelemetrySchemes
            // 
            this.m_gbTelemetrySchemes.BackColor = System.Drawing.Color.Black;
            this.m_gbTelemetrySchemes.Controls.Add(this.m_pnl);
            this.m_gbTelemetrySchemes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_gbTelemetrySchemes.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_gbTelemetrySchemes.ForeColor = System.Drawing.Color.SteelBlue;
            this.m_gbTelemetrySchemes.Location = new System.Drawing.Point(0, 0);
            this.m_gbTelemetrySchemes.Name = "m_gbTelemetrySchemes";
            this.m_gbTelemetrySchemes.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            this.m_gbTelemetrySchemes.Size = new System.Drawing.Size(370, 394);
            this.m_gbTelemetrySchemes.TabIndex = 5;
            this.m_gbTelemetrySchemes.TabStop = false;
            this.m_gbTelemetrySchemes.Text = "Telemetry Scheme";
            // 
            // m_pnl
            // 
            this.m_pnl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pnl.Controls.Add(this.m_lblPv111);
            this.m_pnl.Controls.Add(this.m_lblHpt);
            this.m_pnl.Controls.Add(this.m_lblAll);
            this.m_pnl.Location = new System.Drawing.Point(3, 20);
            this.m_pnl.Name = "m_pnl";
            this.m_pnl.Size = new System.Drawing.Size(360, 365);
            this.m_pnl.TabIndex = 0;
            this.m_pnl.Paint += new System.Windows.Forms.PaintEventHandler(this.m_pnlComments_Paint);
            // 
            // m_lblPv111
            // 
            this.m_lblPv111.Location = new System.Drawing.Point(225, 20);
            this.m_lblPv111.Name = "m_lblPv111";
            this.m_lblPv111.Size = new System.Drawing.Size(91, 83);
            this.m_lblPv111.TabIndex = 2;
            this.m_lblPv111.Text = "Special applications PV 1.11 onwards";
            this.m_lblPv111.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_lblHpt
            // 
            this.m_lblHpt.AutoSize = true;
            this.m_lblHpt.Location = new System.Drawing.Point(138, 20);
            this.m_lblHpt.Name = "m_lblHpt";
            this.m_lblHpt.Size = new System.Drawing.Size(81, 18);
            this.m_lblHpt.TabIndex = 1;
            this.m_lblHpt.Text = "HPT USBL";
            // 
            // m_lblAll
            // 
            this.m_lblAll.AutoSize = true;
            this.m_lblAll.Location = new System.Drawing.Point(43, 20);
            this.m_lblAll.Name = "m_lblAll";
            this.m_lblAll.Size = new System.Drawing.Size(23, 18);
            this.m_lblAll.TabIndex = 0;
            this.m_lblAll.Text = "All";
            // 
            // ucTelemetryScheme
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_gbTelemetrySchemes);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ucTelemetryScheme";
            this.Size = new System.Drawing.Size(370, 394);
            this.m_gbTelemetrySchemes.ResumeLayout(false);
            this.m_pnl.ResumeLayout(false);
            this.m_pnl.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
