using System;
using System.Windows.Forms;
using Ixmebex.Colours;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// Base of the program's forms: a form takes the brightness scheme when it loads and follows
    /// it while open.
    /// </summary>
    public class BaseForm : Form
    {
        protected override void OnLoad(EventArgs e)
        {
            ApplicationColours.Manage(this);
            base.OnLoad(e);
        }
    }
}
