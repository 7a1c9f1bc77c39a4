/*
 * Paints a solid black rectangle over the host's ClientRect each time Update is called. RenderOpen
 * replaces whatever the visual drew before, so repeated calls do not stack.
 */
using System.Windows;
using System.Windows.Media;

namespace Ixmebex.UIControls
{
    public class BackgroundDrawingVisual : DrawingVisual, IVisual
    {
        private static Brush m_BackgroundBrush = Brushes.Black;

        private FastAddressGridElement m_VisualHost;

        public BackgroundDrawingVisual(FastAddressGridElement visualHost)
        {
            m_VisualHost = visualHost;
        }

        public void Update()
        {
            DrawingContext dc = this.RenderOpen();
            dc.DrawRectangle(m_BackgroundBrush, null, m_VisualHost.ClientRect);
            dc.Close();
        }
    }
}
