/*
 * Wraps the WPF WpfAddressSelector in a WinForms dialog that picks one address. The constructor
 * shows only the tabs for the given bands, with OK/Cancel and single selection. When the control
 * raises its selection event, the dialog keeps the first selected address, sets the result to OK
 * and closes. Setting Range or SelectedAddress before showing the dialog marks the current address
 * in the control.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Ixmebex.UI;
using Ixmebex.UIControls;

namespace Ixmebex.DalneTo
{
    public class fmAddressSelector : BaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ElementHost elementHost1;
        private WpfAddressSelector ucTas;

        private string m_sSelectedAddress = "";
        /// <summary>
        /// Defaults to 1, so refreshPage keeps single selection until a larger range is set.
        /// </summary>
        private ushort m_nRange = 1;

        public fmAddressSelector(BandType availableBands)
        {
            InitializeComponent();

            // Setup the dialog
            ucTas.RestrictAddressRanges = true;

            ucTas.HideAllTabs();
            ucTas.ShowTab(availableBands);

            ucTas.IsOKCancelVisible = true;
            ucTas.Multiselect = false;

            ucTas.SelectionMadeEvent += new WpfAddressSelector.SelectionMadeDelegate(ucTas_SelectedEvent);
        }

        #region public
        public ushort Range
        {
            get
            {
                return m_nRange;
            }

            set
            {
                m_nRange = value;
                refreshPage();
            }
        }

        public string SelectedAddress
        {
            get
            {
                return m_sSelectedAddress;
            }

            set
            {
                m_sSelectedAddress = value;
                refreshPage();
            }
        }

        public void setLMF(bool bSet)
        {
            ucTas.LMFAddressRanges = bSet;
        }
        #endregion

        /// <summary>
        /// A null or empty selection closes without setting OK, so a modal ShowDialog returns
        /// Cancel and SelectedAddress keeps its earlier value.
        /// </summary>
        private void ucTas_SelectedEvent(object sender, List<AddressCell> selectedCells)
        {
            if (selectedCells != null && selectedCells.Count > 0)
            {
                DialogResult = DialogResult.OK;
                m_sSelectedAddress = selectedCells[0].Address;
            }

            Close();
        }

        #region protected
        protected void refreshPage()
        {
            // Does nothing while no address is set, so setting Range alone changes nothing until
            // SelectedAddress is assigned.
            if (!string.IsNullOrEmpty(m_sSelectedAddress))
            {
                ucTas.Multiselect = (m_nRange > 1) ? true : false;
                ucTas.SetCellState(m_sSelectedAddress, Status.Selected);
            }
        }

        /// <summary>
        /// The checks run in ascending order and the later one overrides: 1699 gives Banding1, 1700
        /// gives Banding6, and 5000 and above give BandingLMF.
        /// </summary>
        protected BandType ConvertAddressToBandType(int nAddress)
        {
            BandType type = BandType.Banding1;
            
            if (nAddress >= 1700)
            {
                type = BandType.Banding6;
            }
    
            if (nAddress >= 5000)
            {
                type = BandType.BandingLMF;
            }
           
            return type;
        }

        /// <summary>
        /// Adds the offset and pads the sum to four digits: start 17 with offset 3 gives "0020";
        /// sums above 9999 print in full.
        /// </summary>
        protected string getAddress(int nStartAddress, ushort nOffset)
        {
            int nAddress = nStartAddress;

            if (nStartAddress < 1700)
            {
                nAddress = nAddress + nOffset ;
            }
            else if (nStartAddress < 5000)
            {
                nAddress = nAddress + nOffset;
            }
            else
            {
                nAddress = nAddress + nOffset;
            }

            return nAddress.ToString("0000");
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.ucTas = new Ixmebex.UI.WpfAddressSelector();

            this.SuspendLayout();

            // elementHost1
            this.elementHost1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
                | AnchorStyles.Left) 
                | AnchorStyles.Right)));
            this.elementHost1.Location = new System.Drawing.Point(5, 5);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(721, 564);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = this.ucTas;

            // fmAddressSelector
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = Color.Black;
            this.ClientSize = new System.Drawing.Size(731, 574);
            this.Controls.Add(this.elementHost1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.Name = "fmAddressSelector";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Address Selector";

            this.ResumeLayout(false);
        }
        #endregion
    }
}
