namespace Ixmebex.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Media;


    public partial class WpfSplashWindow : Window
    {

        public string PatchesFilePath { get; set; }

        bool                 m_bSplashScreenMode;
        ISplashScreenSettings m_iProduct;

        public WpfSplashWindow(ISplashScreenSettings    iProduct)
        {
            m_iProduct = iProduct;
            if (m_iProduct == null)
            {
                throw new NullReferenceException("We need the Product Details");
            }
            InitializeComponent();
            // WPF uses Left and Top only when the start location is Manual; other locations let it
            // place the window.
            this.WindowStartupLocation = m_iProduct.StartPosition;
            this.Left = m_iProduct.Left;
            this.Top = m_iProduct.Top;

            m_ProductNameLabel.Text = m_iProduct.ProductName;
            BackgroundBrush.ImageSource = m_iProduct.SplashImage;

            // Starts in about-box mode, so the status label and the animation stay hidden until
            // StartSplashScreenMode is called.
            StartAboutBoxMode();

            // Compares the XAML width with the image width before the window is resized to the
            // image. If the image is narrower, labels move left by fixed amounts, for example a
            // left margin of 200 becomes 20 with a shift of 180.
            if (this.Width > m_iProduct.SplashImage.PixelWidth)
            {   // Shift labels left so everything is in the graphic.
                m_ProductNameLabel.Margin = ShiftLeft(m_ProductNameLabel.Margin, 180);
                m_StatusLabel.Margin      = ShiftLeft(m_StatusLabel.Margin, 60);
                m_VersionLabel.Margin     = ShiftLeft(m_VersionLabel.Margin, 180);
                m_ExpiryLabel.Margin      = ShiftLeft(m_ExpiryLabel.Margin, 180);
                m_OptionsLabel.Margin     = ShiftLeft(m_OptionsLabel.Margin, 180);
                m_LinkLabel.Margin        = ShiftLeft(m_LinkLabel.Margin, 180);
                m_FlowLayoutPanel.Margin  = ShiftLeft(m_FlowLayoutPanel.Margin, 140);
            }
           

            // The window is sized to the image's pixel size; this must follow the width check
            // above, which would otherwise always be false.
            this.Height = iProduct.SplashImage.PixelHeight;
            this.Width  = iProduct.SplashImage.PixelWidth;

            m_VersionLabel.Text = GetDisplayedVersion();
            m_ExpiryLabel.Visibility = Visibility.Hidden;
            m_StatusLabel.Text = "";

            // Starts empty, so Window_Loaded hides the patches link unless a caller sets a path
            // before the window loads.
            PatchesFilePath = string.Empty;

            // Children declared in the XAML remain only in the designer; at runtime the panel
            // starts empty.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                ClearOptions();
            }
           
        }

        /// <summary>
        /// Thickness is a struct, so this returns a new value with only Left reduced.
        /// </summary>
        Thickness ShiftLeft(Thickness t, double shift) => new Thickness(t.Left - shift, t.Top, t.Right, t.Bottom);

        void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Checked once at load; changing PatchesFilePath afterwards does not change the link's
            // visibility.
            if (String.IsNullOrEmpty(PatchesFilePath))
                m_LinkLabel.Visibility = Visibility.Hidden;
            else
                m_LinkLabel.Visibility = Visibility.Visible;
        }

        public void ClearOptions()
        {
            m_FlowLayoutPanel.Children.Clear();
        }

        public void ShowOptions()
        {
            m_OptionsLabel.Visibility = Visibility.Visible;
            m_FlowLayoutPanel.Visibility = Visibility.Visible;
        }

        public void HideOptions()
        {
            m_OptionsLabel.Visibility = Visibility.Hidden;
            m_FlowLayoutPanel.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Appends a new Option to the panel with no duplicate check; ShowOptions is needed to make
        /// the panel visible.
        /// </summary>
        public void AddOption(bool bChecked, string label)
        {
            Option option = new Option();

            option.Text = label;
            option.Checked = bChecked;

            m_FlowLayoutPanel.Children.Add(option);
        }

        public void SetExpiresInfo(String Expires, bool bExpired = false)
        {
            m_ExpiryLabel.Text = Expires;
            m_ExpiryLabel.Visibility = Visibility.Visible;

            // Only sets red; a later call with bExpired false keeps whatever colour is current.
            if (bExpired)
                m_ExpiryLabel.Foreground = Brushes.Red;
        }

        public string StatusText
        {
            get
            {
                return m_StatusLabel.Text;
            }

            set
            {
                m_StatusLabel.Text = value;
            }
        }

        public void StartSplashScreenMode()
        {
            m_bSplashScreenMode = true;

            // Show Status and animated images.
            m_StatusLabel.Visibility = Visibility.Visible;
            m_AnimatedImage.Visibility = Visibility.Visible;

            // Hide Copyright Window Button
            m_LinkLabelCopyright.Visibility = Visibility.Hidden;

            // The timer runs until Window_Closing stops it.
            m_AnimatedImage.Start();
        }

        public void StartAboutBoxMode()
        {
            m_bSplashScreenMode = false;

            // Hide status and animated images.
            m_StatusLabel.Visibility = Visibility.Hidden;
            m_AnimatedImage.Visibility = Visibility.Hidden;

            // Show Copyright Window Button
            m_LinkLabelCopyright.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// For example, a description of "Beta" and a version of "1.2.3" give "Beta\nVersion
        /// 1.2.3", while an empty description gives "Version 1.2.3".
        /// </summary>
        public string GetDisplayedVersion()
        {
            string sVersion = "";
            string sVersionHeader = m_iProduct.AssemblyDescription;
            if (String.IsNullOrEmpty(sVersionHeader))
            {
                sVersion = "Version " + m_iProduct.AssemblyVersion;
            }
            else
            {
                sVersion = sVersionHeader + "\nVersion " + m_iProduct.AssemblyVersion;
            }
            return sVersion;
        }

        void Window_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Close the splash screen on any mouse up event, provided we're not in
            // splashscreen mode.
            if (!m_bSplashScreenMode)
            {
                // In splash-screen mode clicks are ignored, so only the caller can close the
                // window.
                Close();
            }
        }

        private void m_LinkLabelCopyright_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // open Copyright window
            CopyrightWindow oCopyright = new CopyrightWindow(m_iProduct);
            oCopyright.ShowDialog();
            // Marks the event handled so it does not bubble up to Window_MouseUp and close this
            // window.
            e.Handled = true;
        }

        private void m_LinkLabel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (!string.IsNullOrEmpty(PatchesFilePath))
            {
                Process procNotepad = new Process();

                procNotepad.StartInfo.FileName = "Notepad";
                procNotepad.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
                // Embedded quotes are removed and the path is wrapped in quotes, so a path with
                // spaces reaches Notepad as one argument.
                procNotepad.StartInfo.Arguments = "\"" + PatchesFilePath.Replace("\"", "") + "\"";
                procNotepad.Start();
                e.Handled = true;
            }
            else
            {
                // Left unhandled so the click bubbles up to Window_MouseUp, which closes the
                // window in about-box mode.
                e.Handled = false;
            }
            
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the animation timer so it does not keep ticking after the window closes.
            m_AnimatedImage.Stop();
        }
    }
}
