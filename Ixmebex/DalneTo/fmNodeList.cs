/*
 * Shows every node from the node store as a read-only checklist. On load, each row shows the node
 * id with its address padded to four digits, then the value of the parameter named by sDoneFlag. A
 * row is ticked when that value is non-empty. The ItemCheck handler undoes user clicks, so ticks
 * can change only while m_bUpdating is set during loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixmebex.Helpers;
using Ixmebex.UIControls;


namespace Ixmebex.DalneTo
{
	public class fmNodeList : BaseForm
	{
        bool m_bUpdating = false;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private StandardButton btnClose;
        private StandardListView lvNodes;
        private ColumnHeader colAddress;
        private ColumnHeader colDeployed;

        /// <summary>
        /// Used both as the column header and as the parameter name; set it before the form loads,
        /// because the rows are not rebuilt later.
        /// </summary>
        public string sDoneFlag = "Configured";

        public fmNodeList()
		{
			InitializeComponent();
		}

        private void AddNode(BaseNode bn)
        {
            bool bValue = string.IsNullOrEmpty(bn.FindParam(sDoneFlag)) == false;

            // An address of 42 shows as 0042 after the id.
            System.Windows.Forms.ListViewItem it = new ListViewItem(string.Format("{0}({1:D4})", bn.Id, bn.getAddress()));
            it.SubItems.Add(bn.FindParam(sDoneFlag));
            it.Checked = bValue;
            lvNodes.Items.Add(it);
        }

		private void fmNodeList_Load(object sender, System.EventArgs e)
		{
            IBaseNodeStore nodeStore = BaseNodeStore.getNodeStore();

            colDeployed.Text = sDoneFlag;

             // Disable event handlers
            m_bUpdating = true;

			// 1. Find all of the nodes from the device
			foreach (BaseNode bn in nodeStore.NodeList())
            {
                AddNode(bn);
            }
            // Enable event handlers
            m_bUpdating = false;
        }

        private void lvNodes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Over-ride the change unless we are filling the list
            if (m_bUpdating == false)
            {
                // Restoring the current value cancels the click, so the ticks only ever show the
                // loaded state.
                e.NewValue = e.CurrentValue;
            }
        }

        private void lvNodes_Resize(object sender, EventArgs e)
        {
            // Gives the second column the width left after the address column and 20 pixels.
            colDeployed.Width = lvNodes.Width - colAddress.Width - 20;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(fmNodeList));
            this.btnClose = new Ixmebex.UIControls.StandardButton();
            this.lvNodes = new Ixmebex.UIControls.StandardListView();
            this.colAddress = new System.Windows.Forms.ColumnHeader();
            this.colDeployed = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.BorderWidth = 2;
            this.btnClose.ButtonNormalBorderColour = System.Drawing.Color.SteelBlue;
            this.btnClose.ButtonPressedBorderColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(170)))), ((int)(((byte)(0)))));
            this.btnClose.Checked = false;
            this.btnClose.ForeColor = System.Drawing.Color.SteelBlue;
            this.btnClose.HideImageWhenDisabled = false;
            this.btnClose.HorizontalImageOverlapWithText = 0;
            this.btnClose.Image = null;
            this.btnClose.ImageAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.InsideBorderMargin = 2;
            this.btnClose.Label = "Close";
            this.btnClose.Location = new System.Drawing.Point(583, 518);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4);
            this.btnClose.Name = "btnClose";
            this.btnClose.PressShift = 2;
            this.btnClose.Size = new System.Drawing.Size(105, 48);
            this.btnClose.TabIndex = 0;
            this.btnClose.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.Toggle = false;
            this.btnClose.UseButtonPressedBorderColour = true;
            this.btnClose.VerticalTextShift = 0;
            this.btnClose.Click += new Ixmebex.UIControls.StandardButton.StandardButtonDelegate(this.btnClose_Click);
            // 
            // lvNodes
            // 
            this.lvNodes.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvNodes.BackColor = System.Drawing.Color.Black;
            this.lvNodes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvNodes.CheckBoxes = true;
            this.lvNodes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colAddress,
            this.colDeployed});
            this.lvNodes.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lvNodes.ForeColor = System.Drawing.Color.SteelBlue;
            this.lvNodes.FullRowSelect = true;
            this.lvNodes.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.lvNodes.GridLines = true;
            this.lvNodes.HeaderLineColor = System.Drawing.Color.DimGray;
            this.lvNodes.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvNodes.HideSelection = false;
            this.lvNodes.HorizontalPadding = 2;
            this.lvNodes.Location = new System.Drawing.Point(12, 12);
            this.lvNodes.MultiSelect = false;
            this.lvNodes.Name = "lvNodes";
            this.lvNodes.OwnerDraw = true;
            this.lvNodes.SelectedRowColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(99)))));
            this.lvNodes.Size = new System.Drawing.Size(676, 499);
            this.lvNodes.TabIndex = 1;
            this.lvNodes.UseCompatibleStateImageBehavior = false;
            this.lvNodes.View = System.Windows.Forms.View.Details;
            this.lvNodes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lvNodes_ItemCheck);
            this.lvNodes.Resize += new System.EventHandler(this.lvNodes_Resize);
            // 
            // colAddress
            // 
            this.colAddress.Text = "Address";
            this.colAddress.Width = 95;
            // 
            // colDeployed
            // 
            this.colDeployed.Text = "Deployed";
            this.colDeployed.Width = 580;
            // 
            // fmNodeList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(706, 583);
            this.Controls.Add(this.lvNodes);
            this.Controls.Add(this.btnClose);
            this.ForeColor = System.Drawing.Color.SteelBlue;
            this.Icon = ((System.Drawing.Icon) (resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MinimumSize = new System.Drawing.Size(392, 500);
            this.Name = "fmNodeList";
            this.ShowIcon = false;
            this.Text = "Transponder List";
            this.Load += new System.EventHandler(this.fmNodeList_Load);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
