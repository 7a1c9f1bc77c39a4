/*
 * Fixed 255-byte layout for marshalling: seven 4-byte fields at offsets 0 through 24, with the
 * bytes from offset 28 onward left unnamed.
 */
using System.Runtime.InteropServices;

namespace Ixmebex.Security
{
    [StructLayout(LayoutKind.Explicit, Size = 255)]
    public struct FourDNav
    {
        [MarshalAs(UnmanagedType.I4), FieldOffset(0)]
        public eProductMapType eType;
        [MarshalAs(UnmanagedType.I4), FieldOffset(4)]
        public e4DNavProductType e4DNavType;
        [MarshalAs(UnmanagedType.I4), FieldOffset(8)]
        public eKeyType FourDNavKeyType;
        /// <summary>
        /// Marshalled as an unsigned 32-bit value; every other field is signed 32-bit.
        /// </summary>
        [MarshalAs(UnmanagedType.U4), FieldOffset(12)]
        public uint ExpiryCountDown;
        [MarshalAs(UnmanagedType.I4), FieldOffset(16)]
        public int ExpiryInfo;
        [MarshalAs(UnmanagedType.I4), FieldOffset(20)]
        public eExpiryType ExpiryType;
        [MarshalAs(UnmanagedType.I4), FieldOffset(24)]
        public int Status;
    }
}
