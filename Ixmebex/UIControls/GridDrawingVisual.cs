/*
 * Draws the host's grid lines: RowCount + 1 horizontal and ColumnCount + 1 vertical lines at
 * multiples of RowHeight and ColumnWidth. The outer lines use the full brush and the inner ones
 * are drawn at half opacity. For 4 rows of height 20, the horizontal lines fall at 0, 20, 40, 60
 * and 80, with the first and last thick.
 */
using System.Windows;
using System.Windows.Media;

namespace Ixmebex.UIControls
{
    public class GridDrawingVisual : DrawingVisual, IVisual
    {
        private static Brush m_ThickBrush = Brushes.LightSkyBlue;

        private FastAddressGridElement m_VisualHost;

        public GridDrawingVisual(FastAddressGridElement visualHost)
        {
            m_VisualHost = visualHost;
        }

        public void Update()
        {
            try
            {
                if (m_VisualHost.ColumnWidth <= 0 || m_VisualHost.RowHeight <= 0)
                {
                    // This can happen when the container is resized so small that each cell has been
                    // reduced to 0 size.  (This can happen when user tries to minimise the container).
                    return;
                }

                DrawingContext dc = this.RenderOpen();
                double thickness = 1;
                double thinThickness = 1;

                // The static brush is cloned before its opacity is changed, so the outer-line
                // brush keeps full opacity.
                Brush thinBrush = m_ThickBrush.Clone();
                thinBrush.Opacity = 0.5;
                Pen thickPen = new Pen(m_ThickBrush, thickness);
                Pen thinPen = new Pen(thinBrush, thinThickness);

                // Half a unit puts each 1-wide line on the centre of a pixel instead of across
                // two, which keeps it sharp.
                double dirtyFix= 0.5;
                double yFix = 0;
                Rect grid = m_VisualHost.GridRect;
                for (int i = 0; i <= m_VisualHost.RowCount; ++i)
                {
                    int y = i * m_VisualHost.RowHeight;
                    Point startPoint = new Point(0 + dirtyFix, y + yFix);
                    Point endPoint = new Point(grid.Right + dirtyFix, y + yFix);
                    Pen lineStyle = i == 0 || i == m_VisualHost.RowCount ? thickPen : thinPen;
                    dc.DrawLine(lineStyle, startPoint, endPoint);
                }

                for (int i = 0; i <= m_VisualHost.ColumnCount; ++i)
                {
                    int x = i * m_VisualHost.ColumnWidth;
                    Point startPoint = new Point(x + dirtyFix, 0 + yFix);
                    Point endPoint = new Point(x + dirtyFix, grid.Bottom + yFix);

                    Pen lineStyle = i == 0 || i == m_VisualHost.ColumnCount ? thickPen : thinPen;
                    dc.DrawLine(lineStyle, startPoint, endPoint);
                }

                dc.Close();
            }
            catch
            {
                // Drawing errors are deliberately ignored.
            }
        }
    }
}
