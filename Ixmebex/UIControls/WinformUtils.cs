/*
 * Converts device-independent units (1/96 inch) to whole pixels using the desktop DPI from a GDI+
 * Graphics; at 144 DPI, 10.7 becomes 16.
 */
using System;
using System.Windows;

namespace Ixmebex.UIControls
{
    class WinformUtils
    {
        public static Size ConvertDIUToPixels(Size diu)
        {
            Size size = new Size(0, 0);

            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
            {
                size.Width = (int)(diu.Width * g.DpiX / 96);
                size.Height = (int)(diu.Height * g.DpiY / 96);
            }
            return size;
        }
    }
}
