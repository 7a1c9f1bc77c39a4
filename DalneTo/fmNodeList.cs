/*
 * Shows every node in the store as a list row with its id and address, plus its value for the
 * sDoneFlag parameter, ticked when that value is non-empty. Rows are filled on Load, and the tick
 * boxes only display status, since ItemCheck undoes any change made outside that fill.
 */
using System;
using Ixmebex.UIControls;

namespace DalneTo {

	public partial class fmNodeList : BaseForm
	{
        /// <summary>
        /// True only while Load fills the list, so ItemCheck lets those check states through.
        /// </summary>
        private bool m_bUpdating;

		public fmNodeList()
		{
			InitializeComponent();
		}

        /// <summary>
        /// Read on Load as the parameter name and the second column's header, so set it before the
        /// form loads.
        /// </summary>
        public string sDoneFlag = "Configured";

        private void AddNode(BaseNode bn)
        {
            String s = bn.FindParam(sDoneFlag);
            bool bDone = !string.IsNullOrEmpty(s);
            string sName = string.Format("{0}({1:D4})", bn.Id, bn.getAddress());
            System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem(sName);
            item.SubItems.Add(bn.FindParam(sDoneFlag));
            item.Checked = bDone;
            lvNodes.Items.Add(item);
        }

        private void fmNodeList_Load(object sender, EventArgs e)
        {
            IBaseNodeStore pBns = BaseNodeStore.getNodeStore();
            colDeployed.Text = sDoneFlag;

            // Add nodes
            m_bUpdating = true;
            foreach ( BaseNode bn in pBns.NodeList() )
            {
                AddNode(bn);
            }
            m_bUpdating = false;
        }

        private void lvNodes_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            // If this is an internal update, obey it
            if (!m_bUpdating)
            {
                e.NewValue = e.CurrentValue;
            }
        }

        private void lvNodes_Resize(object sender, EventArgs e)
        {
            // Gives the rest of the width to the Deployed column, less 20 pixels; at the designer
            // width of 676 with an address column of 95 that is 561.
            int nDWidth = lvNodes.Width - colAddress.Width - 20;
            colDeployed.Width = nDWidth;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
