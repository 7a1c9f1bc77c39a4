/*
 * A form with a point-count list and a Plot button above a drawing panel. Plot passes the chosen
 * count to a NoisePlot run. When the run completes, OnPoints moves to the UI thread, copies the
 * levels, puts the report and level range in the title and repaints. Paint scales the levels to
 * the panel and draws them as one line.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Ixmebex.Commands6G;
using Ixmebex.Helpers;
using Ixmebex.MessageHandler;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Noise plot: Plot asks the unit for its noise spectrum with the chosen number of points and
    /// draws the returned levels against the bin number.
    /// </summary>
    public class fmNoisePlot : BaseForm
    {
        private NoisePlot m_NoisePlot = new NoisePlot();
        private Panel m_pnlPlot = new Panel();
        private ComboBox m_cmbPoints = new ComboBox();
        private double[] m_dblPoints = null;

        public fmNoisePlot()
        {
            m_pnlPlot.Dock = DockStyle.Fill;
            m_pnlPlot.Paint += m_pnlPlot_Paint;
            // The points are scaled to the panel's current size, so a resize needs a full repaint.
            m_pnlPlot.Resize += (o, e) => m_pnlPlot.Invalidate();

            m_cmbPoints.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cmbPoints.Items.AddRange(new object[] { "128", "256", "512" });
            // The list style admits only the three entries, and 256 points is preselected.
            m_cmbPoints.SelectedIndex = 1;
            m_cmbPoints.Dock = DockStyle.Left;
            StandardButton btnPlot = new StandardButton();
            btnPlot.Text = "Plot";
            btnPlot.Dock = DockStyle.Left;
            btnPlot.Click += btnPlot_Click;

            Panel pnl = new Panel();
            pnl.Dock = DockStyle.Top;
            pnl.Height = 32;
            pnl.Controls.Add(btnPlot);
            pnl.Controls.Add(m_cmbPoints);
            Controls.Add(m_pnlPlot);
            Controls.Add(pnl);
            BackColor = Color.Black;
            ForeColor = Color.SteelBlue;
            ClientSize = new Size(640, 400);
            Text = "Noise Plot";

            // Subscribed once here, so every completed run, from any Plot click, updates this
            // form.
            m_NoisePlot.SubscribeToComplete(OnPoints);
        }

        private void btnPlot_Click(object sender, EventArgs e)
        {
            CmdFftParams.NumPoints np;
            CmdFftParams.TryParse(m_cmbPoints.Text, out np);
            m_NoisePlot.Run(np);
        }

        /// <summary>
        /// Shows the points of the last reply; until one arrives the plot stays empty.
        /// </summary>
        private void OnPoints()
        {
            // Completion may be raised off the UI thread; the call is posted back to it and this
            // pass returns.
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnPoints));
                return;
            }
            // An empty reply leaves the previous title but blanks the plot, since Paint needs at
            // least two points.
            m_dblPoints = m_NoisePlot.m_dblPoints;
            if (m_dblPoints != null && m_dblPoints.Length > 0)
            {
                Text = string.Format("Noise Plot - {0}, levels {1:F1} to {2:F1}", m_NoisePlot.sReport, m_dblPoints.Min(), m_dblPoints.Max());
            }
            m_pnlPlot.Invalidate();
        }

        /// <summary>
        /// The levels run left to right by bin, scaled from the lowest (bottom) to the highest (top).
        /// </summary>
        private void m_pnlPlot_Paint(object sender, PaintEventArgs e)
        {
            // At least two points are needed, both for DrawLines and for the (Length - 1) divisor
            // of the x scale.
            if (m_dblPoints != null && m_dblPoints.Length > 1)
            {
                double dMin = m_dblPoints.Min();
                // double.Epsilon keeps the division defined when all levels are equal; every point
                // then draws along the bottom edge.
                double dRange = Math.Max(m_dblPoints.Max() - dMin, double.Epsilon);
                PointF[] pts = new PointF[m_dblPoints.Length];
                for (int i = 0; i < pts.Length; i++)
                {
                    // With 256 points on a 640 pixel wide panel, x = i * 639 / 255, so the last
                    // bin lands on pixel 639; the lowest level lands at Height - 1 and the highest
                    // at 0.
                    pts[i] = new PointF(i * (m_pnlPlot.Width - 1f) / (pts.Length - 1),
                        (float)((m_pnlPlot.Height - 1) * (1.0 - (m_dblPoints[i] - dMin) / dRange)));
                }
                using (Pen pen = new Pen(ForeColor))
                {
                    e.Graphics.DrawLines(pen, pts);
                }
            }
        }
    }
}
