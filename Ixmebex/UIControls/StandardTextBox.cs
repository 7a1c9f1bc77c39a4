using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    public class StandardTextBox : TextBox
    {
        private readonly UserModifyHighlight m_Highlight;

        public StandardTextBox()
        {
            m_Highlight = new UserModifyHighlight(this);
        }

        public Color HighlightBackColor { get { return m_Highlight.BackColor; } set { m_Highlight.BackColor = value; } }
        public Color HighlightForeColor { get { return m_Highlight.ForeColor; } set { m_Highlight.ForeColor = value; } }
        public bool HighlightOnUserModify { get { return m_Highlight.bEnabled; } set { m_Highlight.bEnabled = value; } }
        public bool UserModified { get { return m_Highlight.bModified; } set { m_Highlight.bModified = value; } }

        /// <summary>
        /// A multiline box takes the Enter key as a new line instead of passing it to the form.
        /// </summary>
        public bool MultilineSupportsEnter { get { return AcceptsReturn; } set { AcceptsReturn = value; } }

        protected override void OnTextChanged(EventArgs e)
        {
            // Only typing counts as a user change; text set by code leaves the flag alone.
            if (Focused && !ReadOnly)
                UserModified = true;
            base.OnTextChanged(e);
        }
    }
}
