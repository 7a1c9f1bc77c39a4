using System;
using System.Windows.Forms;
using Ixmebex.UIControls;

namespace Ixmebex.LoggerExpress
{
    /// <summary>
    /// Start-up window: the splash screen in splash mode, which closes by itself so the start
    /// never waits for a click.
    /// </summary>
    public class fmStartup : SplashScreenForm
    {
        /// <summary>
        /// How long the splash screen stays up, in ms.
        /// </summary>
        private const int c_nShowTime = 2000;

        private Timer m_tmClose = new Timer();

        public fmStartup()
        {
            StartSplashScreenMode();
            StatusText = "Starting...";

            m_tmClose.Interval = c_nShowTime;
            m_tmClose.Tick += new EventHandler(m_tmClose_Tick);
            m_tmClose.Start();
        }

        private void m_tmClose_Tick(object sender, EventArgs e)
        {
            m_tmClose.Dispose();
            Close();
        }
    }
}
