using System;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Media.Imaging;
using Ixmebex.Wpf;

namespace Ixmebex.LoggerExpress
{
    public class SplashScreenSettings : ISplashScreenSettings
    {
        /// <summary>
        /// The assembly's file name without its extension; Assembly.Load uses it to reach the
        /// embedded resources.
        /// </summary>
        private static string s_ModuleName = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);

        private static BitmapImage s_SplashImage = null;

        public string ProductName { get { return "Monitor"; } }

        public BitmapImage SplashImage { get {
            if (s_SplashImage == null)
            {
                Assembly assembly = Assembly.Load(s_ModuleName);
                // Takes the first manifest resource whose name contains "BackgroundImage"; First
                // throws if no resource name matches.
                String sImageStreamPath = assembly.GetManifestResourceNames().Where(s => s.Contains("BackgroundImage")).First();
                Stream sImageStream = assembly.GetManifestResourceStream(sImageStreamPath);

                s_SplashImage = new BitmapImage();
                s_SplashImage.BeginInit();
                // The image is decoded from this stream when EndInit runs; the stream is not
                // closed here.
                s_SplashImage.StreamSource = sImageStream;
                s_SplashImage.EndInit();
            }
            return s_SplashImage;
        } }

        BitmapFrame ISplashScreenSettings.Icon { get {

            Assembly assembly = Assembly.Load(s_ModuleName);
            // Uses the same lookup as the background image but caches nothing, so each read of
            // Icon opens the resource again and builds a new frame.
            String sIconStreamPath = assembly.GetManifestResourceNames().Where(s => s.Contains("app.ico")).First();
            Stream sIconStream = assembly.GetManifestResourceStream(sIconStreamPath);

            return BitmapFrame.Create(sIconStream);
        } }

        double ISplashScreenSettings.Top { get { return 0.0; } }

        double ISplashScreenSettings.Left { get { return 0.0; } }

        public WindowStartupLocation StartPosition { get { return WindowStartupLocation.CenterOwner; } }

        public string MajoritySoftwareVersion { get; set; }

        public string AssemblyCopyright
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }

        public string AssemblyVersion { get {
            string sVersion = String.Empty;
            if (String.IsNullOrEmpty(MajoritySoftwareVersion))
            {
                // Determine the assembly version
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                sVersion = String.Concat(version.Major.ToString(), '.', version.Minor.ToString("00"), '.', version.Build.ToString("00"), '.', version.Revision.ToString());
            }
            else
            {
                sVersion = MajoritySoftwareVersion;
            }

            return sVersion;
        } }

        public string AssemblyDescription
        {
            get
            {
                object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false);
                if (attributes.Length == 0)
                {
                    return "";
                }
                return ((AssemblyDescriptionAttribute)attributes[0]).Description;
            }
        }
    }
}
