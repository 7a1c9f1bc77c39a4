/*
 * Edits a job's name, description, folder, beacon count and default address as a column of
 * labelled controls; setConfig copies a job into the controls and Apply writes them back into the
 * job.
 */
using System.Drawing;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.NewJobWizard
{
    /// <summary>
    /// Job Details step of the wizard: the job's name, description, folder, number of beacons and
    /// default address.
    /// </summary>
    public class ucJobDetails : UserControl
    {
        private TextBox m_tbName = new TextBox();
        private TextBox m_tbDescription = new TextBox();
        private TextBox m_tbFolder = new TextBox();
        private NumericUpDown m_nudBeacons = new NumericUpDown();
        private TextBox m_tbAddress = new TextBox();

        public ucJobDetails()
        {
            BackColor = Color.Black;
            ForeColor = Color.SteelBlue;
            // With a minimum of 1, setConfig throws if a job holds fewer than one beacon, because
            // NumericUpDown rejects a Value outside its range.
            m_nudBeacons.Minimum = 1;
            AddRow("Job Name", m_tbName);
            AddRow("Description", m_tbDescription);
            AddRow("Folder", m_tbFolder);
            AddRow("Beacons", m_nudBeacons);
            AddRow("Default Address", m_tbAddress);
        }

        public void setConfig(IJobConfiguration job)
        {
            m_tbName.Text = job.Name;
            m_tbDescription.Text = job.Description;
            m_tbFolder.Text = job.Folder;
            m_nudBeacons.Value = job.NumberOfBeacons;
            m_tbAddress.Text = job.DefaultAddress;
        }

        /// <summary>
        /// Stores the entries in the job and returns false while the job has no name.
        /// </summary>
        public bool Apply(IJobConfiguration job)
        {
            // Name and folder are trimmed, so a name of only spaces is stored empty and Apply
            // returns false; the description is stored as typed.
            job.Apply(m_tbName.Text.Trim(), m_tbDescription.Text, m_tbFolder.Text.Trim());
            job.UpdateBeaconCount((int)m_nudBeacons.Value);
            job.UpdateDefaultAddress(m_tbAddress.Text.Trim());
            // The name is read back from the job, so the result depends on what the job stored
            // rather than on the text box.
            return !string.IsNullOrEmpty(job.Name);
        }

        private void AddRow(string sLabel, Control ctrl)
        {
            // Each row adds two controls, so Controls.Count / 2 is the row index: the fourth row
            // (index 3) sits at 20 + 3 * 40 = 140, with its label 3 pixels lower to line up with
            // the control's text.
            int nY = 20 + (Controls.Count / 2) * 40;
            StandardLabel lbl = new StandardLabel();
            lbl.Text = sLabel;
            lbl.AutoSize = true;
            lbl.Location = new Point(10, nY + 3);
            ctrl.Location = new Point(170, nY);
            ctrl.Width = 320;
            Controls.Add(lbl);
            Controls.Add(ctrl);
        }
    }
}
