/*
 * Declares int-backed product-type enums with display text, plus the fixed-layout key records for
 * four product families: survey tool, INS app, Ranger and Fusion. Each record has an explicit
 * 255-byte layout with every field in its own 4-byte slot and an eProductMapType at offset 0, so
 * the same block of bytes can be marshalled to or from unmanaged memory. The enums are backed by
 * int so they fit the I4 slots that hold them, and their Description attributes supply the text
 * shown for each value.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using Ixmebex.UIControls;
using System.ComponentModel;

namespace Ixmebex.Security
{
    // E4D Nav Product type
    public enum e4DNavProductType : int
    {
        /// <summary>
        /// Zero is the default of an int enum, so a zeroed field or buffer reads as the Unknown
        /// member here and in each other product enum.
        /// </summary>
        [ Description( "Unknown" ) ]
        Unknown4DNavProduct = 0x0,

        [Description( "Master" )]
        Master4DNav = 0x1,

        [ Description( "Remote" )]
        Remote4DNav = 0x2,
    }

    // Time based simple product keys (valid for X days)
    // This is a general product key and could be used
    // for any product. It effectively adds time-based
    // expiry on top of product-specific keys
    public enum eTimedSimpleProductType : int
    {
        [ Description( "Unknown" ) ]
        UnknownTimedSimpleProduct = 0x0,

        [ Description( "SE46 Service Key" )]
        SE46ServiceKey = 0x1,
    }
        

    // Survey tool product keys
    // May not expire..
    public enum eSurveyToolType : int
    {
        [ Description( "Unknown" ) ]
        UnknownSurveyTool = 0x0,

        [ Description( "USBL System Error" ) ]
        USBLSystemErrorTool = 0x1,
    }

    /// <summary>
    /// Size = 255 fixes the marshalled size at 255 bytes although the fields end at byte 28, so the
    /// remainder is padding that travels with the record.
    /// </summary>
    [ StructLayout( LayoutKind.Explicit, Size = 255 ) ]
    public struct SurveyTool
    {
        /// <summary>
        /// All four records put eType at offset 0, which is the only offset they share.
        /// </summary>
        [ FieldOffset( 0 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eProductMapType eType;

        [ FieldOffset( 4 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eSurveyToolType SurveyToolType;

        [ FieldOffset( 8 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eKeyType SurveyToolKeyType;

        /// <summary>
        /// The countdown is marshalled unsigned (U4) while ExpiryInfo beside it is signed (I4).
        /// </summary>
        [ FieldOffset( 12 ) ]
        [ MarshalAs( UnmanagedType.U4 ) ]
        public UInt32 ExpiryCountDown;

        [ FieldOffset( 16 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 ExpiryInfo;

        [ FieldOffset( 20 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eExpiryType ExpiryType;

        [ FieldOffset( 24 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 Status;
    }


    // INS Product Keys.
    public enum eINSProductType : int
    {
        [ Description( "Unknown" ) ]
        UnknownINSProduct = 0x0,

        /// <summary>
        /// The Description text, not the member name, is what a lookup of this attribute returns,
        /// and here the two differ.
        /// </summary>
        [ Description( "Janus" ) ]
        INSPostProcessing = 0x1,

        [ Description( "SPRINT" ) ]
        SPRINT = 0x2,
    }

    /// <summary>
    /// Fields of this record end at byte 68, and the rest of the 255 bytes is padding.
    /// </summary>
    [ StructLayout( LayoutKind.Explicit, Size = 255 ) ]
    public struct INSApp
    {
        [ FieldOffset( 0 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eProductMapType eType;

        [ FieldOffset( 4 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eINSProductType INSAppType;

        [ FieldOffset( 8 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eKeyType INSAppKeyType;        

        [ FieldOffset( 12 ) ]
        [ MarshalAs( UnmanagedType.U4 ) ]
        public UInt32 ExpiryCountDown;

        [ FieldOffset( 16 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 ExpiryInfo;

        // Feature Specific..
        [ FieldOffset( 20 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool USBL;

        /// <summary>
        /// Each bool is marshalled as a 4-byte Win32 BOOL (UnmanagedType.Bool), which is why the
        /// flags sit 4 bytes apart; any nonzero value reads as true.
        /// </summary>
        [ FieldOffset( 24 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool LBL;

        [ FieldOffset( 28 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool GPS;

        [ FieldOffset( 32 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool ExtPosition;

        [ FieldOffset( 36 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool DVL;

        [ FieldOffset( 40 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool Pressure;

        [ FieldOffset( 44 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool Engineering;

        // State
        [ FieldOffset( 48 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eExpiryType ExpiryType;

        [ FieldOffset( 52 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 Status;

        /// <summary>
        /// These three flags come after the state fields at 56, 60 and 64. FieldOffset, not
        /// declaration order, sets the layout, so moving a field in source changes nothing, but
        /// changing an offset moves where its value is read.
        /// </summary>
        [ FieldOffset( 56 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool ZUPT;

        [ FieldOffset( 60 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool ZMD;

        [ FieldOffset( 64 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool Metrology;        
    }

    /// <summary>
    /// Unlike the other records, Ranger has no product-type field; its key type sits at 44, after
    /// the feature flags.
    /// </summary>
    [ StructLayout( LayoutKind.Explicit, Size = 255 ) ]
    public struct Ranger
    {
        [ FieldOffset( 0 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eProductMapType eType;

        [ FieldOffset( 4 ) ]
        [ MarshalAs( UnmanagedType.U4 ) ]
        public UInt32 MaxTrackTpdr;

        [ FieldOffset( 8 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool MFTcvrs;

        [ FieldOffset( 12 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool ScoutTcvrs;

        [ FieldOffset( 16 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool HPRChannels;

        [ FieldOffset( 20 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool MFSonChannels;

        [ FieldOffset( 24 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool HFSonChannels;

        [ FieldOffset( 28 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool Compatts;

        [ FieldOffset( 32 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool PingStacking;

        [ FieldOffset( 36 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool RgrDiagnostics;

        [ FieldOffset( 40 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool RgrMaxRangeUnlimited;        

        [ FieldOffset( 44 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eKeyType RgrKeyType;

        /// <summary>
        /// Same-named fields sit at different offsets per record: ExpiryCountDown is at 12 in
        /// SurveyTool and INSApp, 48 here and 16 in Fusion, so a field can be read only through the
        /// struct that matches eType.
        /// </summary>
        [ FieldOffset( 48 ) ]
        [ MarshalAs( UnmanagedType.U4 ) ]
        public UInt32 ExpiryCountDown;

        [ FieldOffset( 52 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 ExpiryInfo;

        [ FieldOffset( 56 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eExpiryType ExpiryType;

        /// <summary>
        /// Status at 60 is the last field, so Ranger data ends at byte 64.
        /// </summary>
        [ FieldOffset( 60 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 Status;        
    }

    // Fusion product type
    public enum eFusionProductType : int
    {
        // This value is used only for DEMO Fusion products.
        [ Description( "Demo" ) ]
        UnknownFusionProduct = 0x0,

        [ Description( "Fusion LBL" ) ]
        FusionLBL = 0x1,

        [ Description( "Fusion Navigation" ) ]
        FusionNavigation = 0x2,

        [ Description( "Fusion Office" ) ]
        FusionOffice = 0x3,

        [ Description( "Pharos" ) ]
        Pharos = 0x4,

        [ Description( "Starfix.Acoustics" ) ]
        StarfixAcoustics = 0x5,

        [ Description( "Starfix.Acoustics Navigation" ) ]
        StarfixAcousticsNavigation = 0x6,

        [ Description( "Starfix.Acoustics Office" ) ]
        StarfixAcousticsOffice = 0x7,
    }

    /// <summary>
    /// Version takes offset 12, which pushes ExpiryCountDown to 16; ExpiryInfo moves after the
    /// flags to 52.
    /// </summary>
    [ StructLayout( LayoutKind.Explicit, Size = 255 ) ]
    public struct Fusion
    {
        [ FieldOffset( 0 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eProductMapType eType;

        [ FieldOffset( 4 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eFusionProductType FusionType;

        [ FieldOffset( 8 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eKeyType FusionKeyType;

        [ FieldOffset( 12 ) ]
        [ MarshalAs( UnmanagedType.U4 ) ]
        public UInt32 Version;

        [ FieldOffset( 16 ) ]
        [ MarshalAs( UnmanagedType.U4 ) ]
        public UInt32 ExpiryCountDown;

        [ FieldOffset( 20 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool BlueMarble;

        [ FieldOffset( 24 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool DVL;

        [ FieldOffset( 28 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool PSONRNG;

        [ FieldOffset( 32 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool INS;

        [ FieldOffset( 36 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool MaxRangeUnlimited;

        [ FieldOffset( 40 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool Diagnostics;

        [ FieldOffset( 44 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool NotUsed;

        [ FieldOffset( 48 ) ]
        [ MarshalAs( UnmanagedType.Bool ) ]
        public bool SimMode;

        /// <summary>
        /// Placed after the flag block, unlike SurveyTool and INSApp, where ExpiryInfo directly
        /// follows the countdown.
        /// </summary>
        [ FieldOffset( 52 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 ExpiryInfo;

        // State
        [ FieldOffset( 56 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public eExpiryType ExpiryType;

        /// <summary>
        /// Ends the Fusion data at byte 64, well inside the 255-byte size.
        /// </summary>
        [ FieldOffset( 60 ) ]
        [ MarshalAs( UnmanagedType.I4 ) ]
        public Int32 Status;
    }
}
