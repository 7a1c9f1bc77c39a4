using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// Shows a control in its highlight colours while it holds a value the user has changed, and
    /// puts its own colours back when the change is accepted (UserModified set false).
    /// </summary>
    internal class UserModifyHighlight
    {
        private readonly Control m_Control;
        private Color m_NormalBackColor;
        private Color m_NormalForeColor;
        private bool m_bModified = false;

        public Color BackColor = Color.FromArgb(255, 164, 0);
        public Color ForeColor = Color.Black;
        public bool bEnabled = true;

        public UserModifyHighlight(Control control)
        {
            m_Control = control;
        }

        public bool bModified
        {
            get { return m_bModified; }
            set
            {
                if (value == m_bModified)
                    return;

                m_bModified = value;
                if (value && bEnabled)
                {
                    m_NormalBackColor = m_Control.BackColor;
                    m_NormalForeColor = m_Control.ForeColor;
                    m_Control.BackColor = BackColor;
                    m_Control.ForeColor = ForeColor;
                }
                else if (!value && !m_NormalBackColor.IsEmpty)
                {
                    m_Control.BackColor = m_NormalBackColor;
                    m_Control.ForeColor = m_NormalForeColor;
                }
            }
        }
    }
}
