/*
 * Builds an outline with rounded top corners inside the tab bounds, fills it, draws a shadow line
 * just past its right edge, outlines it and centres the text over it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// Draws the tabs of a NavTabControl with rounded top corners.
    /// </summary>
    public class RoundedTabDrawer : Component
    {
        private const int c_nRadius = 6;

        public void DrawTab(Graphics g, Rectangle rc, string sText, Font font, Color back, Color fore, Color border, Color shadow)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                int d = 2 * c_nRadius;
                path.AddLine(rc.Left, rc.Bottom, rc.Left, rc.Top + c_nRadius);
                path.AddArc(rc.Left, rc.Top, d, d, 180, 90);
                // The right arc starts one pixel in because a Rectangle's Right lies just outside
                // it.
                path.AddArc(rc.Right - d - 1, rc.Top, d, d, 270, 90);
                // The path stays open at the bottom, so DrawPath leaves that edge undrawn while
                // FillPath still closes it for the fill.
                path.AddLine(rc.Right - 1, rc.Top + c_nRadius, rc.Right - 1, rc.Bottom);

                g.SmoothingMode = SmoothingMode.AntiAlias;
                using (Brush brush = new SolidBrush(back))
                    g.FillPath(brush, path);
                using (Pen pen = new Pen(shadow))
                    g.DrawLine(pen, rc.Right, rc.Top + c_nRadius, rc.Right, rc.Bottom);
                using (Pen pen = new Pen(border))
                    g.DrawPath(pen, path);
            }
            TextRenderer.DrawText(g, sText, font, rc, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
