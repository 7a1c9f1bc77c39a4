namespace Ixmebex.UIControls
{
    public static class ImageProvider
    {
        /// <summary>
        /// Registers the pack:// scheme, through which the WPF windows and buttons load their
        /// images; a Windows Forms program has no WPF application to do it.
        /// </summary>
        public static void InitializeWpfImages()
        {
            if (!System.UriParser.IsKnownScheme(System.IO.Packaging.PackUriHelper.UriSchemePack))
                System.UriParser.Register(new System.GenericUriParser(System.GenericUriParserOptions.GenericAuthority), System.IO.Packaging.PackUriHelper.UriSchemePack, -1);
        }
    }
}
