/*
 * A settings dialog that edits a default command timeout, a message retry count and an extra delay
 * after each comms exchange. The caller sets m_nTimeout, m_nRetry and m_dDelay before the form
 * loads. The Load handler copies them into the controls, and the OK handler copies the selections
 * back, so the fields change only when OK is pressed. The two combo box lists are built once into
 * static arrays that every instance shares.
 */
using System;
using System.Windows.Forms;
using Ixmebex.UIControls;

namespace Ixmebex.LoggerExpress
{
    /// <summary>
    /// Timeout properties dialog
    /// </summary>
    public class fmTimeout : BaseForm
    {
        /// <summary>
        /// Default command timeouts, cached to speed up initialisation
        /// </summary>
        private static string[] s_saTimeout = null;

        /// <summary>
        /// Default retries, cached to speed up initialisation
        /// </summary>
        private static string[] s_saRetry = null;

        /// <summary>
        /// How long to wait after a successful comms exchange 
        /// </summary>
        public decimal m_dDelay;

        private System.ComponentModel.IContainer components;

        private StandardButton btnOK;
        private StandardButton btnCancel;
        private StandardLabel label1;
        private StandardGroupBox gbTimeouts;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost nudDefaultTimeout;
        private Ixmebex.WpfControls.WpfValidatingComboBoxHost nudRetry;
        private StandardLabel lblRetry;
        private NumericBox nudDelay;
        private StandardLabel label2;

        /// <summary>
        /// Initialisation of comboboxes
        /// </summary>
        private static void InitComboBoxes()
        {
            // To cut down on startup times, static lists are constructed only once.
            if (s_saTimeout == null)
            {
                // The timeout list holds "1" to "20" (twenty entries) and the retry list holds "0"
                // to "20" (twenty-one entries). So for n = 5, the retry array holds "5" at index 5
                // and the timeout array holds "5" at index 4.
                s_saTimeout = new string[20];
                s_saRetry = new string[21];

                for (int n = 0; n <= 20; ++n)
                {
                    s_saRetry[n] = n.ToString();
                    if (n > 0)
                        s_saTimeout[n - 1] = n.ToString();
                }
            }
        }

        /// <summary>
        /// The value the user has selected (1s .. 20s).
        /// </summary>
        public int m_nTimeout = 2;

        /// <summary>
        /// The value the user has selected as default number of retries.
        /// </summary>
        public int m_nRetry = 1;

        /// <summary>
        /// Constructor
        /// </summary>
        public fmTimeout()
        {
            // The static lists must exist before the constructor adds them to the combo boxes.
            InitComboBoxes();

            // The combo box hosts are created here, so the AddRange calls below must come after
            // it.
            InitializeComponent();

            // Populate combo boxes
            nudDefaultTimeout.AddRange(s_saTimeout);
            nudRetry.AddRange(s_saRetry);
        }

        /// <summary>
        /// Load event handler
        /// </summary>
        private void fmTimeout_Load(object sender, EventArgs e)
        {
            // Set timeouts
            nudDefaultTimeout.SelectedItem = m_nTimeout.ToString();
            nudRetry.SelectedItem = m_nRetry.ToString();
            // NumericBox holds a double and the field holds a decimal, so the value is cast in
            // both directions; the box accepts 0 to 2 in steps of 0.1.
            nudDelay.Value = (double) m_dDelay;
        }

        /// <summary>
        /// OK button handler
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Retrieve timeouts
            // Remember that the combo box is base 0,
            // but the DefaultTimeout is base 1
            m_nTimeout = nudDefaultTimeout.SelectedIndex + 1;
            // The retry list starts at "0", so its index equals the retry count: selecting "3"
            // gives index 3 and a retry count of 3.
            m_nRetry = nudRetry.SelectedIndex;
            m_dDelay = (decimal) nudDelay.Value;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnOK = new StandardButton();
            btnCancel = new StandardButton();
            label1 = new StandardLabel();
            gbTimeouts = new StandardGroupBox();
            this.nudDelay = new Ixmebex.UIControls.NumericBox();
            this.label2 = new Ixmebex.UIControls.StandardLabel();
            this.nudRetry = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            this.lblRetry = new Ixmebex.UIControls.StandardLabel();
            this.nudDefaultTimeout = new Ixmebex.WpfControls.WpfValidatingComboBoxHost();
            gbTimeouts.SuspendLayout();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnOK.BackColor = System.Drawing.Color.Transparent;
            btnOK.BorderWidth = 2;
            btnOK.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            btnOK.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            btnOK.Checked = false;
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            btnOK.ForeColor = System.Drawing.Color.SteelBlue;
            btnOK.HideImageWhenDisabled = false;
            btnOK.HorizontalImageOverlapWithText = 0;
            btnOK.Image = null;
            btnOK.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            btnOK.InsideBorderMargin = 2;
            btnOK.Label = "OK";
            btnOK.Location = new System.Drawing.Point(259, 98);
            btnOK.Margin = new System.Windows.Forms.Padding(1);
            btnOK.Name = "btnOK";
            btnOK.PressShift = 2;
            btnOK.Size = new System.Drawing.Size(83, 32);
            btnOK.TabIndex = 0;
            btnOK.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnOK.Toggle = false;
            btnOK.UseButtonPressedBorderColour = true;
            btnOK.VerticalTextShift = 0;
            btnOK.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            btnCancel.BackColor = System.Drawing.Color.Transparent;
            btnCancel.BorderWidth = 2;
            btnCancel.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            btnCancel.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            btnCancel.Checked = false;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            btnCancel.ForeColor = System.Drawing.Color.SteelBlue;
            btnCancel.HideImageWhenDisabled = false;
            btnCancel.HorizontalImageOverlapWithText = 0;
            btnCancel.Image = null;
            btnCancel.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            btnCancel.InsideBorderMargin = 2;
            btnCancel.Label = "Cancel";
            btnCancel.Location = new System.Drawing.Point(348, 98);
            btnCancel.Margin = new System.Windows.Forms.Padding(1);
            btnCancel.Name = "btnCancel";
            btnCancel.PressShift = 2;
            btnCancel.Size = new System.Drawing.Size(83, 32);
            btnCancel.TabIndex = 1;
            btnCancel.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            btnCancel.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            btnCancel.Toggle = false;
            btnCancel.UseButtonPressedBorderColour = true;
            btnCancel.VerticalTextShift = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.BackColor = System.Drawing.Color.Black;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.ForeColor = System.Drawing.Color.SteelBlue;
            label1.Location = new System.Drawing.Point(6, 17);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(142, 18);
            label1.TabIndex = 2;
            label1.Text = "Set Default Timeout:";
            // 
            // gbTimeouts
            // 
            gbTimeouts.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            gbTimeouts.BackColor = System.Drawing.Color.Black;
            gbTimeouts.Controls.Add(this.nudDelay);
            gbTimeouts.Controls.Add(this.label2);
            gbTimeouts.Controls.Add(this.nudRetry);
            gbTimeouts.Controls.Add(this.lblRetry);
            gbTimeouts.Controls.Add(this.nudDefaultTimeout);
            gbTimeouts.Controls.Add(label1);
            gbTimeouts.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            gbTimeouts.ForeColor = System.Drawing.Color.SteelBlue;
            gbTimeouts.Location = new System.Drawing.Point(12, 12);
            gbTimeouts.Name = "gbTimeouts";
            gbTimeouts.Padding = new System.Windows.Forms.Padding(0, 0, 4, 6);
            gbTimeouts.Size = new System.Drawing.Size(419, 80);
            gbTimeouts.TabIndex = 3;
            gbTimeouts.TabStop = false;
            gbTimeouts.Text = "Timeouts";
            // 
            // nudDelay
            // 
            this.nudDelay.AllowNegative = false;
            this.nudDelay.BackColor = System.Drawing.Color.Black;
            this.nudDelay.DecimalPlaces = ((uint)(1u));
            this.nudDelay.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.nudDelay.ForeColor = System.Drawing.Color.LightBlue;
            this.nudDelay.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudDelay.HighlightForeColor = System.Drawing.Color.Black;
            this.nudDelay.HighlightOnUserModify = true;
            this.nudDelay.Increment = 0.10000000000000001D;
            this.nudDelay.InvalidValue = "";
            this.nudDelay.Location = new System.Drawing.Point(156, 41);
            this.nudDelay.Margin = new System.Windows.Forms.Padding(5);
            this.nudDelay.MaxValue = 2D;
            this.nudDelay.MinValue = 0D;
            this.nudDelay.Name = "nudDelay";
            this.nudDelay.Size = new System.Drawing.Size(49, 26);
            this.nudDelay.TabIndex = 7;
            this.nudDelay.Text = "0.1";
            this.nudDelay.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.nudDelay.UserModified = false;
            this.nudDelay.Valid = true;
            this.nudDelay.Value = 0.1D;
            this.nudDelay.WordWrap = false;
            this.nudDelay.FireUACChangeEventOnUpdate = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Black;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.SteelBlue;
            this.label2.Location = new System.Drawing.Point(6, 44);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(145, 18);
            this.label2.TabIndex = 6;
            this.label2.Text = "Extra Comms Delay:";
            // 
            // nudRetry
            // 
            this.nudRetry.AllowKeyboardInput = true;
            this.nudRetry.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.nudRetry.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.nudRetry.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.nudRetry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nudRetry.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nudRetry.FormattingEnabled = false;
            this.nudRetry.HasBorder = true;
            this.nudRetry.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudRetry.HighlightForeColor = System.Drawing.Color.Black;
            this.nudRetry.HighlightOnUserModify = true;
            this.nudRetry.Location = new System.Drawing.Point(359, 17);
            this.nudRetry.Margin = new System.Windows.Forms.Padding(5);
            this.nudRetry.Name = "nudRetry";
            this.nudRetry.SelectedIndex = -1;
            this.nudRetry.SelectedItem = null;
            this.nudRetry.SelectedItemTag = null;
            this.nudRetry.Size = new System.Drawing.Size(49, 21);
            this.nudRetry.TabIndex = 5;
            this.nudRetry.UserModified = false;
            this.nudRetry.Validate = true;
            this.nudRetry.Child = null;
            // 
            // lblRetry
            // 
            this.lblRetry.AutoSize = true;
            this.lblRetry.BackColor = System.Drawing.Color.Black;
            this.lblRetry.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRetry.ForeColor = System.Drawing.Color.SteelBlue;
            this.lblRetry.Location = new System.Drawing.Point(213, 17);
            this.lblRetry.Name = "lblRetry";
            this.lblRetry.Size = new System.Drawing.Size(138, 18);
            this.lblRetry.TabIndex = 4;
            this.lblRetry.Text = "Set Message Retry:";
            // 
            // nudDefaultTimeout
            // 
            this.nudDefaultTimeout.AllowKeyboardInput = true;
            this.nudDefaultTimeout.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.None;
            this.nudDefaultTimeout.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.None;
            this.nudDefaultTimeout.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(127)))), ((int)(((byte)(157)))), ((int)(((byte)(185)))));
            this.nudDefaultTimeout.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.nudDefaultTimeout.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nudDefaultTimeout.FormattingEnabled = false;
            this.nudDefaultTimeout.HasBorder = true;
            this.nudDefaultTimeout.HighlightBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(164)))), ((int)(((byte)(0)))));
            this.nudDefaultTimeout.HighlightForeColor = System.Drawing.Color.Black;
            this.nudDefaultTimeout.HighlightOnUserModify = true;
            this.nudDefaultTimeout.Location = new System.Drawing.Point(156, 15);
            this.nudDefaultTimeout.Margin = new System.Windows.Forms.Padding(5);
            this.nudDefaultTimeout.Name = "nudDefaultTimeout";
            this.nudDefaultTimeout.SelectedIndex = -1;
            this.nudDefaultTimeout.SelectedItem = null;
            this.nudDefaultTimeout.SelectedItemTag = null;
            this.nudDefaultTimeout.Size = new System.Drawing.Size(49, 21);
            this.nudDefaultTimeout.TabIndex = 3;
            this.nudDefaultTimeout.UserModified = false;
            this.nudDefaultTimeout.Validate = true;
            this.nudDefaultTimeout.Child = null;
            // 
            // fmTimeout
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(444, 136);
            Controls.Add(gbTimeouts);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "fmTimeout";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            Text = "Settings";
            Load += new System.EventHandler(fmTimeout_Load);
            gbTimeouts.ResumeLayout(false);
            gbTimeouts.PerformLayout();
            ResumeLayout(false);

        }

        #endregion
    }
}
