/*
 * A UserControl that plays a spinner by cycling 24 bitmaps from the assembly's Images resources
 * through its m_Image element on a 60 ms DispatcherTimer. The static constructor loads the bitmap
 * array once, and every instance shares it; each instance keeps its own frame index and timer.
 * Start shows frame 0 and starts the timer, each tick shows the next frame and wraps to the first,
 * and Stop clears the image and halts the timer.
 */
namespace Ixmebex.Wpf
{
    using System;
    using System.Windows;
    using System.Windows.Media.Imaging;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.ComponentModel;
    using System.Reflection;
    using System.IO;

    public partial class AnimatedImage : UserControl
    {
        /// <summary>
        /// The executing assembly's file name, without extension, is used as the assembly part of
        /// the pack URI below.
        /// </summary>
        static string s_ModuleName = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);
        /// <summary>
        /// Static field initializers run in order before the static constructor body, so this base
        /// is ready when the bitmaps are loaded.
        /// </summary>
        static string s_ImageURIbase = "pack://application:,,,/" + s_ModuleName + ";component/Images/";
        /// <summary>
        /// Filled by the static constructor; index n holds the bitmap for s_FrameFiles[n].
        /// </summary>
        static BitmapImage[] s_BitmapImages = null;
        /// <summary>
        /// The array order is the order in which the frames are shown.
        /// </summary>
        static string[] s_FrameFiles = { "Wait000.png", "Wait015.png", "Wait030.png", "Wait045.png",
                                      "Wait060.png", "Wait075.png", "Wait090.png", "Wait105.png",
                                      "Wait120.png", "Wait135.png", "Wait150.png", "Wait165.png",
                                      "Wait180.png", "Wait195.png", "Wait210.png", "Wait225.png",
                                      "Wait240.png", "Wait255.png", "Wait270.png", "Wait285.png",
                                      "Wait300.png", "Wait315.png", "Wait330.png", "Wait345.png" };

        // Use a static constructor to load the bitmaps once only.
        static AnimatedImage()
        {
            s_BitmapImages = new BitmapImage[s_FrameFiles.Length];
            for (int n = 0; n < s_FrameFiles.Length; n++)
            {
                BitmapImage bitmap = new BitmapImage();
                // UriSource must be set between BeginInit and EndInit for the bitmap to load from
                // it.
                bitmap.BeginInit();
                bitmap.UriSource = new Uri(s_ImageURIbase + s_FrameFiles[n]);
                bitmap.EndInit();
                s_BitmapImages[n] = bitmap;
            }
        }
        private int   m_nIndex;
        /// <summary>
        /// Each instance has its own timer, so several spinners animate independently over the
        /// shared bitmaps.
        /// </summary>
        private DispatcherTimer m_AnimationTimer = new DispatcherTimer();

        public AnimatedImage()
        {
            InitializeComponent();

            // Put up a default image when designing.
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // Shows a still frame in the designer, where the timer is never started.
                m_Image.Source = s_BitmapImages[0];
            }

            // 60 ms per frame, so one full pass over 24 frames takes 24 × 60 = 1440 ms.
            m_AnimationTimer.Interval = new TimeSpan(0, 0, 0, 0, 60);
            m_AnimationTimer.Tick += new EventHandler(m_AnimationTimer_Tick);
        }

        public void Start()
        {
            m_Image.Source = s_BitmapImages[0];
            // Frame 0 is already on screen, so the first tick shows frame 1.
            m_nIndex = 1;
            m_AnimationTimer.Start();
        }

        public void Stop()
        {
            m_Image.Source = null;
            m_nIndex = 0;
            m_AnimationTimer.Stop();
        }

        void m_AnimationTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Shows the current frame, then advances; after index 23 is shown the index
                // becomes 24, which is not less than the length 24, so it wraps to 0.
                m_Image.Source = s_BitmapImages[m_nIndex];
                m_nIndex++;
                if (m_nIndex >=  s_BitmapImages.Length)
                {
                    m_nIndex = 0;
                }
            }
            catch
            {
            }
        }

    }
}
