/*
 * Defines the bit flags of a functionality level and turns text into them, either from
 * comma-separated flag names or from a hexadecimal number. Each named flag owns one bit from
 * 0x0001 to 0x1000, so values combine with bitwise OR and are tested with HasFlag.
 */
using System;
using System.Globalization;

namespace Ixmebex.AssetConversion
{
    [Flags]
    public enum EFunctionFlags : int
    {
        flTransceiver = 0x0001,  //0
        flHPR400 = 0x0002,       //1
        flSMS = 0x0004,          //2
        flModem = 0x0008,        //3
        flNavigation = 0x0010,   //4
        flGen5Cmds = 0x0020,     //5
        flGen6Cmds = 0x0040,     //6
        flNotUsed = 0x0080,      //7
        flSonNav = 0x0100,       //8
        flSimpleNav = 0x0200,    //9
        flUSBL = 0x0400,         //10
        flAuthentication = 0x0800,  //11
        flLogging = 0x1000,     //12   
        /// <summary>
        /// Aliases share the bit of an existing flag, so HasFlag on TDCR or AMT is the same test as
        /// on flLogging. ConvertToFuncLevel does not recognise these alias names.
        /// </summary>
        TDCR = flLogging, AMT = flLogging, DASDataStorage = flLogging, SW2_DAS = flLogging,
        /// <summary>
        /// miscNoAuthRequired shares 0x0080 with flNotUsed, which ExtractFunctionalityLevel returns
        /// when a reply has no FL part.
        /// </summary>
        miscCommunications = flAuthentication, miscNoAuthRequired = flNotUsed
    }

    public static class FunctionFlags
    {
        /// <summary>
        /// Names are matched exactly and case-sensitively after trimming. Unknown or alias names
        /// are skipped, and repeats do no harm because OR is idempotent. Example: " flSMS, flModem
        /// ,foo" gives 0x0004 | 0x0008 = 0x000C. A null string throws on Split.
        /// </summary>
        public static EFunctionFlags ConvertToFuncLevel(string sFl)
        {
            EFunctionFlags eFl = 0;    // Zero all bits for start.
            string[] stringPieces = sFl.Split(',');
            
            foreach (var item in stringPieces )
            {
                // Add to eFl all those flags we find in the command reply msg.
                switch (item.Trim())
                {
                    case "flTransceiver":
                        eFl |= EFunctionFlags.flTransceiver;
                        break;
                    case "flHPR400":
                        eFl |= EFunctionFlags.flHPR400;
                        break;
                    case "flSMS":
                        eFl |= EFunctionFlags.flSMS;
                        break;
                    case "flModem":
                        eFl |= EFunctionFlags.flModem;
                        break;
                    case "flNavigation":
                        eFl |= EFunctionFlags.flNavigation;
                        break;
                    case "flGen5Cmds":
                        eFl |= EFunctionFlags.flGen5Cmds;
                        break;
                    case "flGen6Cmds":
                        eFl |= EFunctionFlags.flGen6Cmds;
                        break;
                    case "flNotUsed":
                        eFl |= EFunctionFlags.flNotUsed;
                        break;
                    case "flSonNav":
                        eFl |= EFunctionFlags.flSonNav;
                        break;
                    case "flSimpleNav":
                        eFl |= EFunctionFlags.flSimpleNav;
                        break;
                    case "flUSBL":
                        eFl |= EFunctionFlags.flUSBL;
                        break;
                    case "flAuthentication":
                        eFl |= EFunctionFlags.flAuthentication;
                        break;
                    case "flLogging":
                        eFl |= EFunctionFlags.flLogging;
                        break;
                }
            }

            return eFl;
        }

        /// <summary>
        /// Four hex digits, as captured by the FL pattern, always fit a ushort; a value above FFFF
        /// throws OverflowException. Example: "105E" gives flLogging | flGen6Cmds | flNavigation |
        /// flModem | flSMS | flHPR400.
        /// </summary>
        public static EFunctionFlags getFunctionLevel(string sFL)
        {
            // 16 bit value
            // Hex digits only, with no "0x" prefix; anything else throws FormatException. Bits
            // with no named flag are kept in the cast.
            return (EFunctionFlags)ushort.Parse(sFL, NumberStyles.HexNumber);
        }
    }



}
