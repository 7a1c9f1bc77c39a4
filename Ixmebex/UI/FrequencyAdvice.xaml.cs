/*
 * Shows frequency advice markers whose content depends on a band type. Setting BandType rewrites
 * two frequency labels and shows or hides the range, USBL and high-elevation arrows and labels.
 * The SizeChanged handler moves the high-elevation line, its two arrows and its label to match the
 * control's current width. The setter touches named XAML elements, so it can only run after
 * InitializeComponent, which is why the constructor sets the band afterwards.
 */
using System.Windows;
using System.Windows.Controls;

namespace Ixmebex.UI
{
    /// <summary>
    /// Interaction logic for FrequencyAdvice.xaml
    /// </summary>
    public partial class FrequencyAdvice : UserControl
    {
        /// <summary>
        /// Starts as WB1, but the field alone changes no element; the constructor still calls the
        /// setter so the XAML elements match it.
        /// </summary>
        private BandType m_BandType = BandType.WB1;

        public BandType BandType
        {
            get
            {
                return m_BandType;
            }
            set
            {
                m_BandType = value;
                // WB2 and WB2_Plus give the same layout. WB1 keeps the frequency labels but hides
                // every arrow, line and label of the other markers.
                switch (m_BandType)
                {
                    case BandType.WB1:
                        m_19kHzLabel.Text = "(27kHz)";
                        m_33kHzLabel.Text = "(33.5kHz)";

                        m_19kHzLabel.Visibility = Visibility.Visible;
                        m_33kHzLabel.Visibility = Visibility.Visible;
                        m_LongerRangeArrow.Visibility = Visibility.Hidden;
                        m_LongerRangeLabel.Visibility = Visibility.Hidden;
                        m_USBLArrow.Visibility = Visibility.Hidden;
                        m_USBLLabel.Visibility = Visibility.Hidden;
                        m_HighElevArrowRight.Visibility = Visibility.Hidden;
                        m_HighElevArrowLeft.Visibility = Visibility.Hidden;
                        m_HighElevLine.Visibility = Visibility.Hidden;
                        m_HighElevLabel.Visibility = Visibility.Hidden;
                        break;

                    case BandType.WB2:
                        m_19kHzLabel.Text = "(19kHz)";
                        m_33kHzLabel.Text = "(33kHz)";

                        m_19kHzLabel.Visibility = Visibility.Visible;
                        m_33kHzLabel.Visibility = Visibility.Visible;
                        m_LongerRangeArrow.Visibility = Visibility.Visible;
                        m_LongerRangeLabel.Visibility = Visibility.Visible;
                        m_USBLArrow.Visibility = Visibility.Visible;
                        m_USBLLabel.Visibility = Visibility.Visible;
                        m_HighElevArrowRight.Visibility = Visibility.Visible;
                        m_HighElevArrowLeft.Visibility = Visibility.Visible;
                        m_HighElevLine.Visibility = Visibility.Visible;
                        m_HighElevLabel.Visibility = Visibility.Visible;
                        break;

                    case BandType.WB2_Plus:
                        m_19kHzLabel.Text = "(19kHz)";
                        m_33kHzLabel.Text = "(33kHz)";

                        m_19kHzLabel.Visibility = Visibility.Visible;
                        m_33kHzLabel.Visibility = Visibility.Visible;
                        m_LongerRangeArrow.Visibility = Visibility.Visible;
                        m_LongerRangeLabel.Visibility = Visibility.Visible;
                        m_USBLArrow.Visibility = Visibility.Visible;
                        m_USBLLabel.Visibility = Visibility.Visible;
                        m_HighElevArrowRight.Visibility = Visibility.Visible;
                        m_HighElevArrowLeft.Visibility = Visibility.Visible;
                        m_HighElevLine.Visibility = Visibility.Visible;
                        m_HighElevLabel.Visibility = Visibility.Visible;
                        break;

                    case BandType.HPR300_400:
                    case BandType.QuickSetWB1:
                    case BandType.QuickSetWB2:
                    // Any band without its own case also hides both frequency labels. Their text
                    // is left as the last band set it and shows again only after a later change to
                    // WB1, WB2 or WB2_Plus.
                    default:
                        m_19kHzLabel.Visibility = Visibility.Hidden;
                        m_33kHzLabel.Visibility = Visibility.Hidden;
                        m_LongerRangeArrow.Visibility = Visibility.Hidden;
                        m_LongerRangeLabel.Visibility = Visibility.Hidden;
                        m_USBLArrow.Visibility = Visibility.Hidden;
                        m_USBLLabel.Visibility = Visibility.Hidden;
                        m_HighElevArrowRight.Visibility = Visibility.Hidden;
                        m_HighElevArrowLeft.Visibility = Visibility.Hidden;
                        m_HighElevLine.Visibility = Visibility.Hidden;
                        m_HighElevLabel.Visibility = Visibility.Hidden;
                        break;
                }
            }
        }

        public bool ShowAdvice { get; set; }

        public FrequencyAdvice()
        {
            InitializeComponent();
            this.BandType = BandType.WB1;
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // A width of zero, as before the first layout, is skipped. For a width of 300 and a
            // label 60 wide, the line sits at 8.5 × 300 / 15 = 170, the space left is 170 − 60 − 6
            // = 104, and each arrow gets 52.
            if (this.ActualWidth != 0)
            {
                // Location of the high elevation marker line
                double highElevLocation = ((8.5 * this.ActualWidth) / 15.0);
                // Length of the text
                double labelLen = m_HighElevLabel.ActualWidth;
                // The 3 × 2 reserves a gap of 3 on each side of the label, between the two arrows.
                double avail = (highElevLocation - labelLen - (3 * 2));
                double arrowLen = avail / 2;
                // When the label is wider than the space left, the arrows keep a width of 2 rather
                // than going to zero or below.
                if(arrowLen < 2)
                {
                    arrowLen = 2;
                }
                m_HighElevArrowRight.Width = m_HighElevArrowLeft.Width = arrowLen;

                // The right arrow's left edge is set so that its end meets the line: in the
                // example it starts at 170 − 52 = 118.
                m_HighElevArrowRight.Margin = new Thickness(highElevLocation - arrowLen, 15.0, 0.0, 0.0);
                m_HighElevArrowLeft.Margin = new Thickness(0.0, 15.0, 0.0, 0.0);


                // The label starts 3 after the left arrow's end, at 55 in the example.
                // m_HighElevLabel.ActualWidth is the width from the last layout, not one measured
                // here.
                m_HighElevLabel.Margin = new Thickness(arrowLen + 3.0, 18.0, 0.0, 0.0);
                m_HighElevLine.X1 = m_HighElevLine.X2 = highElevLocation;
            }
        }
    }
}
