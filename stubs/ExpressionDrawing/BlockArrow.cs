// Stand-in for the Blend drawing library's BlockArrow shape (Microsoft.Expression.Drawing is not
// served by any package). It holds only what FrequencyAdvice.xaml uses: a filled block arrow that
// points left or right and stretches to its size.
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]

namespace Microsoft.Expression.Shapes
{
    public enum ArrowOrientation
    {
        Left,
        Right,
    }

    public class BlockArrow : Shape
    {
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register("Orientation",
            typeof(ArrowOrientation), typeof(BlockArrow), new FrameworkPropertyMetadata(ArrowOrientation.Left, FrameworkPropertyMetadataOptions.AffectsRender));

        public BlockArrow()
        {
            Stretch = Stretch.Fill;
        }

        public ArrowOrientation Orientation
        {
            get { return (ArrowOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        protected override Geometry DefiningGeometry
        {
            get
            {
                // Right-pointing outline on a unit square: shaft half the height, head the last 40%.
                double[] x = { 0, 0.6, 0.6, 1, 0.6, 0.6, 0 };
                double[] y = { 0.25, 0.25, 0, 0.5, 1, 0.75, 0.75 };
                PathFigure figure = new PathFigure { IsClosed = true, IsFilled = true };
                for (int n = 0; n < x.Length; n++)
                {
                    Point pt = new Point(Orientation == ArrowOrientation.Left ? 1 - x[n] : x[n], y[n]);
                    if (n == 0)
                        figure.StartPoint = pt;
                    else
                        figure.Segments.Add(new LineSegment(pt, true));
                }
                return new PathGeometry(new[] { figure });
            }
        }
    }
}
