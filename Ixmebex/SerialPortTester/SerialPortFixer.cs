using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace Ixmebex.SerialPortTester
{
    /// <summary>
    /// Takes the port handle from kernel32 and clears the abort-on-error flag in its DCB, so a line
    /// error does not stop all later reads and writes on the port.
    /// </summary>
    public static class SerialPortFixer
    {
        private const uint c_GenericReadWrite = 0xC0000000;
        private const int c_OpenExisting = 3;
        private const int c_DcbSize = 28;
        private const byte c_AbortOnError = 0x40;    // bit 14 of the DCB flags, in byte 9

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern SafeFileHandle CreateFile(string sFileName, uint nAccess, int nShareMode, IntPtr pSecurity, int nCreation, int nFlags, IntPtr hTemplate);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetCommState(SafeFileHandle hFile, byte[] baDcb);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool SetCommState(SafeFileHandle hFile, byte[] baDcb);

        /// <summary>
        /// Throws an IOException when the port cannot be opened.
        /// </summary>
        public static void Execute(string sPortName)
        {
            using (SafeFileHandle h = CreateFile(@"\\.\" + sPortName, c_GenericReadWrite, 0, IntPtr.Zero, c_OpenExisting, 0, IntPtr.Zero))
            {
                if (h.IsInvalid)
                    throw new System.IO.IOException(string.Format("Cannot open {0}, error {1}", sPortName, Marshal.GetLastWin32Error()));
                byte[] baDcb = new byte[c_DcbSize];
                BitConverter.GetBytes(c_DcbSize).CopyTo(baDcb, 0);
                if (GetCommState(h, baDcb))
                {
                    baDcb[9] &= unchecked((byte)~c_AbortOnError);
                    SetCommState(h, baDcb);
                }
            }
        }
    }
}
