using System.Windows;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// Colour scheme of a window
    /// </summary>
    public enum eColor
    {
        NotStarted,
    }

    /// <summary>
    /// Base of the product's WPF windows: title from the product type, optional caption buttons.
    /// </summary>
    public class BaseWindow : Window
    {
        public eColor ColorScheme { get; set; }

        public string ProductType
        {
            get { return Title; }
            set { Title = value; }
        }

        /// <summary>
        /// A window without its maximise button can no longer be resized.
        /// </summary>
        public bool HideMaximizeButton
        {
            set { if (value && ResizeMode != ResizeMode.NoResize) ResizeMode = ResizeMode.CanMinimize; }
        }

        /// <summary>
        /// WPF hides the minimise button only together with the maximise button.
        /// </summary>
        public bool HideMinimizeButton
        {
            set { if (value) ResizeMode = ResizeMode.NoResize; }
        }
    }
}
