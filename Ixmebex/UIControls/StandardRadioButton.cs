using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    public class StandardRadioButton : RadioButton
    {
        private readonly UserModifyHighlight m_Highlight;

        public StandardRadioButton()
        {
            m_Highlight = new UserModifyHighlight(this);
            AllowClick = true;
        }

        public Color HighlightBackColor { get { return m_Highlight.BackColor; } set { m_Highlight.BackColor = value; } }
        public Color HighlightForeColor { get { return m_Highlight.ForeColor; } set { m_Highlight.ForeColor = value; } }
        public bool HighlightOnUserModify { get { return m_Highlight.bEnabled; } set { m_Highlight.bEnabled = value; } }
        public bool UserModified { get { return m_Highlight.bModified; } set { m_Highlight.bModified = value; } }

        /// <summary>
        /// When false, a click by the user does not change the choice.
        /// </summary>
        public bool AllowClick { get { return AutoCheck; } set { AutoCheck = value; } }

        protected override void OnClick(EventArgs e)
        {
            if (AllowClick)
                UserModified = true;
            base.OnClick(e);
        }
    }
}
