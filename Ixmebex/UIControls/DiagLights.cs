/*
 * Draws the diagnostic lights itself in OnPaint: an optional title, then one circle and label per
 * name in s_asNames, stacked downwards. Every setter that changes what is drawn calls Invalidate,
 * so the control repaints after each change of value, state or title.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// The signal lights of an acoustic link: one light each for cross-correlation (XC), signal to
    /// noise (SNR) and signal level (DBV), lit with their values while On, dark otherwise.
    /// </summary>
    public class DiagLights : UserControl
    {
        private static readonly string[] s_asNames = { "XC", "SNR", "DBV" };

        /// <summary>
        /// Indexed like s_asNames: 0 holds XC, 1 SNR, 2 DBV.
        /// </summary>
        private short[] m_anValues = new short[3];
        private bool m_bOn = false;
        private bool m_bShowText = false;

        public DiagLights()
        {
            // Painting into an off-screen buffer avoids flicker from the repaint each setter
            // triggers.
            DoubleBuffered = true;
        }

        #region Properties

        public bool bTCVR { get; set; }

        public short XC { get { return m_anValues[0]; } set { m_anValues[0] = value; Invalidate(); } }
        public short SNR { get { return m_anValues[1]; } set { m_anValues[1] = value; Invalidate(); } }
        public short DBV { get { return m_anValues[2]; } set { m_anValues[2] = value; Invalidate(); } }
        public bool On { get { return m_bOn; } set { m_bOn = value; Invalidate(); } }

        /// <summary>
        /// Shows Text as a title above the lights.
        /// </summary>
        public bool ShowText { get { return m_bShowText; } set { m_bShowText = value; Invalidate(); } }

        public override string Text { get { return base.Text; } set { base.Text = value; Invalidate(); } }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            int y = 4;
            if (m_bShowText)
            {
                TextRenderer.DrawText(e.Graphics, Text, Font, new Point(4, y), ForeColor);
                y += Font.Height + 4;
            }
            // One brush colours all three lights, since they are lit or dark together.
            using (Brush brush = new SolidBrush(m_bOn ? Color.LimeGreen : Color.DimGray))
            {
                for (int i = 0; i < s_asNames.Length; i++)
                {
                    e.Graphics.FillEllipse(brush, 4, y, 14, 14);
                    string sText = m_bOn ? string.Format("{0}: {1}", s_asNames[i], m_anValues[i]) : s_asNames[i];
                    TextRenderer.DrawText(e.Graphics, sText, Font, new Point(24, y), ForeColor);
                    // Each row is as tall as the larger of the font and the 14-pixel light, plus a
                    // 4-pixel gap; with a 13-pixel font and no title the rows start at 4, 22 and
                    // 40.
                    y += System.Math.Max(Font.Height, 14) + 4;
                }
            }
        }
    }
}
