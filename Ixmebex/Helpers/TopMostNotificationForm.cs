using System.Windows.Forms;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// A small window that tells the user which delegate is firing too slowly; DecimatedDelegate shows it on its own thread.
    /// </summary>
    public class TopMostNotificationForm : Form
    {
        public TopMostNotificationForm(string sMessage)
        {
            Text = "Notification";
            Label lbl = new Label();
            lbl.Dock = DockStyle.Fill;
            lbl.Text = sMessage;
            Controls.Add(lbl);
        }
    }
}
