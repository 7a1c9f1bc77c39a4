/*
 * A dialog based on BaseWindow that takes its product type, icon and start position from the
 * ISplashScreenSettings passed in. It hides the minimize and maximize buttons, stays out of the
 * taskbar, and closes itself when its button is clicked.
 */
namespace Ixmebex.Wpf
{
    using System;
    using System.Windows;

    public partial class CopyrightWindow : UIControls.BaseWindow
    {
        public CopyrightWindow(ISplashScreenSettings iProduct)
        {
            this.InitializeComponent();

            this.HideMaximizeButton = true;
            this.HideMinimizeButton = true;
            
            this.ProductType = iProduct.ProductName;
            this.Icon = iProduct.Icon;
            this.ShowInTaskbar = false;

            this.WindowStartupLocation = iProduct.StartPosition;
            this.ColorScheme = Ixmebex.UIControls.eColor.NotStarted;
        }

        private void UACButton_Click(Object sender, EventArgs e)
        {
            Close();
        }
    }
}
