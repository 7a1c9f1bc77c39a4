/*
 * Dialog for choosing the export file and the retrieval-date option. On OK it runs Export to write
 * the node's data.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Ixmebex.UIControls;
using Ixmebex.DalneTo;

namespace Ixmebex.Modem
{
    public partial class fmExport : BaseForm
    {
        IBaseNode m_bn = null;
        IBaseNodeStore m_ns = null;

        public fmExport(IBaseNode bn)
        {
            m_bn = bn;
            m_ns = BaseNodeStore.getNodeStore();
            InitializeComponent();
            // The default name ends in a 12-digit yyMMddHHmmss UTC stamp. The .csv extension keeps
            // it out of Export's *.dat search.
            tbSaveFile.Text = String.Format("{0}\\Data_{1}_{2}_{3}.csv", m_ns.getDataPath(), m_bn.Id, m_bn.getAddress(), DateTime.UtcNow.ToString("yyMMddHHmmss"));
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.DefaultExt = ".csv";
            sfd.FileName = tbSaveFile.Text;
            sfd.InitialDirectory = Directory.GetCurrentDirectory();
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                tbSaveFile.Text = sfd.FileName;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With an empty path no export runs, but the dialog still closes with OK.
            if (!String.IsNullOrEmpty(tbSaveFile.Text))
            {
                // Export works entirely inside its constructor, so this call blocks until every
                // file is written. An existing target file is appended to.
                new Export(m_bn, m_ns.getDataPath(), tbSaveFile.Text, cbInsertRetrieval.Checked);
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
