namespace Ixmebex.Wpf
{
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Media.Imaging;
    using System.Reflection;
    using System.Windows.Controls;

    /// <summary>
    /// Supplied by the host product. SplashImage must be non-null because its pixel size sets the
    /// window size. Left and Top only apply when StartPosition is Manual.
    /// </summary>
    public interface ISplashScreenSettings
    {
        string ProductName      { get; }        // eg "MegaLogger"
        BitmapImage SplashImage { get; }        // BitmapImage for the main image
        BitmapFrame Icon        { get; }        // BitmapFrame for the Icon
        string AssemblyCopyright{ get; }        // Use AssemblyInfo.cs to set these
        string AssemblyVersion  { get; }        // Use AssemblyInfo.cs to set these
        string AssemblyDescription { get; }        // Use AssemblyInfo.cs to set these
        WindowStartupLocation StartPosition { get; }    // eg WindowStartupLocation.CenterScreen
        double Left             { get; }        // Left
        double Top              { get; }        // Top
    }
}
