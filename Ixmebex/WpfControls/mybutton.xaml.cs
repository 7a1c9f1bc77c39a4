/*
 * Acts as a button built from an optional icon and a label in a stack panel inside a border. A
 * left press captures the mouse and shows a pressed look, and Click is raised only if the release
 * happens within the control's bounds. Icons come from PresetStyle, SetImage or the Image setter,
 * and all of them go through AddImage, which keeps at most one icon at the front of the panel.
 * Greyed disables the control, dims the border and label, and hides the icon.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Reflection;
using System.IO;

namespace Ixmebex.WpfControls
{
    /// <summary>
    /// Interaction logic for MyButton.xaml
    /// </summary>
    public partial class MyButton : UserControl
    {
        /// <summary>
        /// None leaves the icon and label as they are; every other value sets both through
        /// PresetStyle.
        /// </summary>
        public enum Style
        {
            None,
            OK,
            Apply,
            Cancel,
            Close,
            Print,
        };

        /// <summary>
        /// Raised only from the left-button release handler, after a press on this control ends
        /// over it.
        /// </summary>
        public event EventHandler Click;

        private MyButton.Style m_Style;
        private bool m_bPressed = false;
        private bool m_bMouseOver = false;
        private bool m_bGreyed = false;

        public MyButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Greying also disables the control and hides the icon. AddImage re-applies this state, so
        /// an icon added later follows it.
        /// </summary>
        public bool Greyed
        {
            get
            {
                return m_bGreyed;
            }
            set
            {
                m_bGreyed = value;
                this.IsEnabled = !m_bGreyed;
                m_Border.BorderBrush = m_bGreyed ? Brushes.DimGray : Brushes.LightSkyBlue;
                m_Label.Foreground = m_bGreyed ? Brushes.DimGray : Brushes.LightSkyBlue;

                // Only the first child is checked, which works because AddImage always inserts the
                // icon at index 0.
                if (m_StackPanel.Children.Count > 0 && m_StackPanel.Children[0] is Image)
                {
                    // Make the icon visible or not depending on the state
                    m_StackPanel.Children[0].Visibility = m_bGreyed ? Visibility.Hidden : Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Returns the first Image child, or null when none has been added. Setting it centres the
        /// image at its natural size and replaces any earlier icon.
        /// </summary>
        public Image Image
        {
            get
            {
                Image image = null;
                foreach (UIElement element in m_StackPanel.Children)
                {
                    if (element is Image)
                    {
                        image = element as Image;
                        break;
                    }
                }
                return image;
            }
            set
            {
                value.Stretch = Stretch.None;
                value.HorizontalAlignment = HorizontalAlignment.Center;
                value.VerticalAlignment = VerticalAlignment.Center;
                AddImage(value);
            }
        }

        public string Text
        {
            get
            {
                // Reads back null if the label's content is anything other than a string.
                return m_Label.Content as string;
            }
            set
            {
                m_Label.Content = value;
                this.InvalidateVisual();
            }
        }

        public MyButton.Style PresetStyle
        {
            get
            {
                return m_Style;
            }
            set
            {
                // None only records the style; the current icon and label are kept.
                if (value != MyButton.Style.None)
                {
                    BitmapImage b = new BitmapImage();

                    Assembly asm = System.Reflection.Assembly.GetExecutingAssembly();
                    // The pack URI names the assembly by its file name without extension, so the
                    // images must be resources of the assembly containing this control, under an
                    // Images folder.
                    string assemblyName = System.IO.Path.GetFileNameWithoutExtension(asm.Location);
                    string prefixString = "pack://application:,,,/" + assemblyName + ";component/Images/";

                    b.BeginInit();

                    switch (value)
                    {
                        case MyButton.Style.Cancel:
                            b.UriSource = new Uri(prefixString + "Cancel20x20.png");
                            m_Label.Content = "Cancel";
                            break;

                        case MyButton.Style.Close:
                            b.UriSource = new Uri(prefixString + "Close20x20.png");
                            m_Label.Content = "Close";
                            break;

                        case MyButton.Style.Apply:
                            b.UriSource = new Uri(prefixString + "Tick20x20.png");
                            m_Label.Content = "Apply";
                            break;

                        // Every style without its own case, OK included, gets the tick image and
                        // the label OK.
                        default:
                            b.UriSource = new Uri(prefixString + "Tick20x20.png");
                            m_Label.Content = "OK";
                            break;
                    }

                    b.EndInit();

                    Image img = new Image();
                    img.Source = b;
                    img.Stretch = Stretch.None;
                    img.HorizontalAlignment = HorizontalAlignment.Center;
                    img.VerticalAlignment = VerticalAlignment.Center;
                    AddImage(img);
                }
                // Setting Text later overrides the preset label, while PresetStyle still reports
                // the preset.
                m_Style = value;
            }
        }

        public void SetImage(string clientResourceName)
        {
            BitmapImage bitmapImage = new BitmapImage();

            // Even if this user control is included in a DLL, this call returns the assembly
            // of the calling client
            Assembly myAssembly = System.Reflection.Assembly.GetCallingAssembly();

            string assemblyName = System.IO.Path.GetFileNameWithoutExtension(myAssembly.Location);
            // clientResourceName is a path relative to the root of the calling assembly's
            // resources.
            string prefixString = "pack://application:,,,/" + assemblyName + ";component/" + clientResourceName;

            bitmapImage.BeginInit();
            bitmapImage.UriSource = new Uri(prefixString);
            bitmapImage.EndInit();

            Image img = new Image();
            img.Source = bitmapImage;
            img.Stretch = Stretch.None;
            img.HorizontalAlignment = HorizontalAlignment.Center;
            img.VerticalAlignment = VerticalAlignment.Center;
            AddImage(img);
        }

        /// <summary>
        /// Removes every existing Image from the panel before inserting the new one first, so the
        /// panel holds at most one icon and it always sits before the label.
        /// </summary>
        private void AddImage(Image image)
        {
            // The old images are gathered first and removed afterwards, so the Children collection
            // is not changed while it is being enumerated.
            List<UIElement> oldImages = new List<UIElement>();
            foreach (UIElement element in m_StackPanel.Children)
            {
                if (element is Image)
                {
                    oldImages.Add(element);
                }
            }
            foreach (UIElement element in oldImages)
            {
                m_StackPanel.Children.Remove(element);
            }
            m_StackPanel.Children.Insert(0, image);
            this.InvalidateVisual();

            // Re-applying Greyed shows or hides the new icon to match the current state.
            Greyed = m_bGreyed;
        }

        private void UserControl_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The pointer starts over the button, so the pressed look appears at once.
            m_bPressed = true;
            m_bMouseOver = true;
            // The mouse is captured, so a release off the button still ends the press.
            CaptureMouse();

            ShowPressState();
        }

        private void UserControl_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Click fires only when a press on the button is released while the pointer is still
            // over it. Under capture the position, not enter and leave, tells where it is.
            Point pt = e.GetPosition(this);
            // m_bPressed means a release without a press on this control gives no click. With
            // ActualWidth 80, a release at X 85 falls outside, and the press ends without a click.
            m_bMouseOver = m_bPressed && pt.X >= 0 && pt.Y >= 0 && pt.X <= ActualWidth && pt.Y <= ActualHeight;
            ReleaseMouseCapture();
            if (m_bMouseOver)
            {
                // Raise button click event
                if (Click != null)
                {
                    Click(this, EventArgs.Empty);
                }
                m_bMouseOver = false;
            }
            // Both flags end false, so ShowPressState restores the normal look whether or not
            // Click fired.
            m_bPressed = false;

            ShowPressState();
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            // Enter and leave only change the look while a press is in progress; outside a press,
            // hovering alters nothing.
            if (m_bPressed)
            {
                m_bMouseOver = true;
                ShowPressState();
            }
        }

        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (m_bPressed)
            {
                m_bMouseOver = false;
                ShowPressState();
            }
        }

        /// <summary>
        /// The pressed look is a 2-unit margin on every side of the border and a font one point
        /// smaller, 11 against 12. It shows only while the button is pressed and the pointer is
        /// over it.
        /// </summary>
        private void ShowPressState()
        {
            if (m_bPressed && m_bMouseOver)
            {
                m_Border.Margin = new Thickness(2);
                m_Label.FontSize = 11;
            }
            else
            {
                m_Border.Margin = new Thickness(0);
                m_Label.FontSize = 12;
            }
            this.InvalidateVisual();
        }
    }
}
