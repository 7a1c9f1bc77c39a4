/*
 * A UserControl that shows a line of text with an optional tick beside it. Checked puts a shared
 * tick bitmap into m_Image or clears it, and Text reads and writes the m_Text element directly.
 * The static constructor loads the tick bitmap once from the assembly's Images resources, and
 * every instance shares it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

using System.Reflection;

namespace Ixmebex.Wpf
{
    /// <summary>
    /// Interaction logic for Option.xaml
    /// </summary>
    public partial class Option : UserControl
    {

        private bool m_Checked;
        static string s_ModuleName = System.IO.Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);
        static string s_ImageURIbase = "pack://application:,,,/" + s_ModuleName + ";component/Images/";
        /// <summary>
        /// A single bitmap shared by all Option instances, so adding many options does not reload
        /// the image.
        /// </summary>
        static BitmapImage s_TickImage = null;

        static Option()
        {
            s_TickImage = new BitmapImage();
            s_TickImage.BeginInit();
            s_TickImage.UriSource = new Uri(s_ImageURIbase + "DarkGreenTick20x20.png");
            s_TickImage.EndInit();
        }

        public Option()
        {
            InitializeComponent();
        }

        public bool Checked
        {
            get 
            {
                return m_Checked;
            }

            set
            {
                // The flag is stored before the image is updated, so the getter and the display
                // always agree.
                m_Checked = value;

                if (m_Checked)
                {
                    m_Image.Source = s_TickImage;
                }
                else
                {
                    m_Image.Source = null;
                }
            }
        }

        /// <summary>
        /// No separate field backs this property; the displayed text is the value.
        /// </summary>
        public String Text
        {
            get
            {
                return m_Text.Text;
            }

            set
            {
                m_Text.Text = value;
            }
        }


    }
}
