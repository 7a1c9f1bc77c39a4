/*
 * Works out a 6G beacon type name from the text of its command replies.
 * GetBeaconTypeFrom6GCommandReplies splits the text on '>' and keeps the replies that contain
 * "FS:". From each reply the helpers read a hex functionality level, the sensors and the first
 * transducer description, using shared static regexes. Each reply gets fresh Sensor and Transducer
 * objects, so the last FS reply alone feeds the decision tree. The tree tests the flag bits first
 * and then uses sensors, band, transducer type and power-level count, falling back to Custom.
 * maybeTransceiver gives a separate yes/no answer from the flags alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ixmebex.AssetConversion
{
    public static class _6GAssetConversion
    {
        /// <summary>
        /// String representation of 6G beacon types
        /// </summary>

        public const string
            Gyrocompatt6 = "GyroCompatt 6",
            Compatt6 = "Compatt 6",
            Dunker6 = "Dunker 6",
            Amt = "AMT",
            Sst = "SST",
            Fetch = "Fetch",
            Pies = "PIES",
            Slt = "SLT",
            Avnav = "AVNAV",
            AvTrack6 = "AVTRACK 6",
            Rovnav6 = "RovNav 6",
            Wmt = "WMT",
            Dpti6 = "DPTi 6",
            Dpt6 = "DPT 6",
            Hpt = "HPT",
            Modem = "Modem",
            ModemT = "Dunker Modem",
            WSM6Plus = "WSM6Plus",
            Pgt6 = "PGT 6",
            Wrt = "WRT",
            Custom = "Custom",
            Unknown = "Unknown";

        /// <summary>
        /// A GyroCompatt 6 needs both the HRP sensor name and the INT HRP type.
        /// </summary>
        public const string
            HeadingRollPitch = "HRP",
            InternalHeadingRollPitch = "INT";

        /// <summary>
        /// The tree compares these tokens with regex captures: OMNI and DIR choose AMT or Fetch,
        /// LMF chooses PIES, PR and INC are sensor names, and PA is matched as a substring of the
        /// transducer type.
        /// </summary>
        public const string
            OmniTransducerType = "OMNI",
            DirectionalTransducerType = "DIR",
            FrequencyBandLmf = "LMF",
            PressureSensor = "PR",
            InclinometerSensor = "INC",
            TransducerTypePA = "PA";

        public const string FsCommandMnemonic = "FS";

        /// <summary>
        /// Groups the type-name constants in one list, leaving out Dunker 6, SST, HPT, Modem,
        /// Dunker Modem, WSM6Plus and Unknown.
        /// </summary>
        static List<string> s__MarksmanSupportedBeacons = new List<string>{
            Amt,
            Gyrocompatt6,
            Compatt6,
            Pies,
            Avnav,
            AvTrack6,
            Rovnav6,
            Wmt,
            Dpti6,
            Dpt6,
            Slt,
            Custom,
            Fetch,
            Pgt6,
            Wrt};
        
        /// <summary>
        /// IgnorePatternWhitespace makes the literal spaces in the sensor pattern meaningless, so
        /// "PR100;SG;AC0.1" matches with no spaces. IgnoreCase lets "fl" or "hrp" match, but the
        /// captured text keeps the reply's own case, while later comparisons are exact.
        /// </summary>
        const RegexOptions RegexOptions =
                RegexOptions.IgnoreCase |
                RegexOptions.Multiline |
                RegexOptions.Compiled |
                RegexOptions.IgnorePatternWhitespace |
                RegexOptions.CultureInvariant;

        /// <summary>
        /// Any digits-hyphen-digits run in a reply, such as "150-190", counts as a class D power
        /// range. This regex is built without the shared options.
        /// </summary>
        static readonly Regex s__ClassDPowerRegex = new Regex(@"(?<ClassDPower>(?<Min>\d+)-(?<Max>\d+))");

        /// <summary>
        /// Exactly four hex digits are captured after FL, so the later 16-bit parse cannot
        /// overflow.
        /// </summary>
        static readonly Regex s__Fs_FunctionalityLevelRegex =
            new Regex(@"FL(?<FuntionalityLevel>[0-9a-fA-F]{4})", RegexOptions);

        /// <summary>
        /// Every alternative puts the sensor name in the same Sensor group: ADOP alone, HRP with
        /// ;INT or ;EXT, PR with a maximum, an optional SG/DQZ type and an accuracy, or T, INC, SV
        /// or HUM with minimum, maximum and accuracy. Later code reads only the Sensor and HrpType
        /// groups.
        /// </summary>
        static readonly Regex s__Fs_SensorInformationRegex =
            new Regex(
            @"(?<Sensor>ADOP)" +
            @"|((?<Sensor>HRP));((?<HrpType>(INT)|(EXT)))" +
            @"|((?<Sensor>PR)(?<PressureMaximum>\d+) " +
            @"(;(?<PressureType>(SG)|(DQZ)))? " +
            @";AC(?<PressureAccuracy>[0-9]+\.[0-9]+))" +
            @"|((?<Sensor>T|INC|SV) (?<SensorMinimum>[-+]?\d+\.?\d*) " +
            @";(?<SensorMaximum>[-+]?\d+\.?\d*) " +
            @";AC(?<SensorAccuracy>[0-9]+\.[0-9]+))" +
            @"|((?<Sensor>HUM) (?<SensorMinimum>[-+]?\d+\.?\d*) " +
            @";(?<SensorMaximum>[-+]?\d+\.?\d*) " +
            @";AC(?<SensorAccuracy>[0-9]+\.[0-9]+))",
            RegexOptions);

        // The following constant is for a FS 0 query with a single transducer. 
        static readonly Regex s__Fs_TransducerInformationRegex =
            new Regex(
            @"TDR;(?<Band>MF|LMF|HMF);?" +
            @"(?<AcousticSensor>OMNI|DIR|DIR_TI|DIR_H|PA5|PA7S|PA7|PA10|VLA5);?" +
            @"(?<PowerLevels>\d+(?:;)?)+",
            RegexOptions);

        /// <summary>
        /// Band and type stay "Unknown" when a reply has no TDR part, which fails every band and
        /// type comparison in the tree. A class D reply leaves the power-level list empty.
        /// </summary>
        private class Transducer
        {
            public bool bClassDPower = false;
            public List<int> powerLevelsByName = new List<int>();
            public string sFrequencyBand = Unknown;
            public string sTransducerType = Unknown;
        }

        /// <summary>
        /// Sensor names are kept in match order, duplicates included. sHrpType comes from the last
        /// HRP match.
        /// </summary>
        private class Sensor
        {
            public string sHrpType = Unknown;
            public List<string> sensorsByFsName = new List<string>();
        }

        #region Interface

        /// <summary>
        /// Gets a string containing all the command FS information of a Beacon
        /// and retrieves the Beacon type
        /// </summary>
        /// <param name="sResponses"> command replies separated by '>'; the replies
        /// containing "FS:" carry the functionality level (FL), the sensor
        /// and the transducer information</param>
        /*         
        The functionality level is encoded as a hexadecimal number
        "FL(?<FuntionalityLevel>[0-9a-fA-F]{4})"
        
        Functionality flags

           0x0001  Transceiver
           0x0002  HPR400
           0x0004  SMS
           0x0008  Modem
           0x0010  Navigation
           0x0020  Gen 5 commands
           0x0040  Gen 6 commands
           0x0080  not used
           0x0100  SonNav
           0x0200  SimpleNav
           0x0400  USBL
           0x0800  Authentication
           0x1000  Logging
        */
        
        public static string GetBeaconTypeFrom6GCommandReplies(string sResponses)
        {
            // Custom is returned when no reply contains "FS:" or when the flags reach no branch
            // that sets a type.
            string front;

            front = Custom;

            EFunctionFlags fl = EFunctionFlags.flNotUsed;
            Transducer transducer = new Transducer();
            Sensor sensor = new Sensor();

            List<string> fsReplies = new List<string>();

            if (!GetCommandReplies(sResponses, out fsReplies))
            {
                return front;
            }

            // Each FS reply replaces all three values, so if the last one lacks FL, fl drops to
            // flNotUsed. The loop runs at least once here, so the starting values above never
            // reach the tree.
            foreach (string s in fsReplies.Where(s => s.Contains(FsCommandMnemonic + ":")))
            {
                fl = ExtractFunctionalityLevel(s);
                sensor = ExtractSensors(s);
                transducer = ExtractTransducer(s);
            }

#region The Coding

            // Navigation without HPR400 sets nothing and stays Custom.
            if (fl.HasFlag(EFunctionFlags.flNavigation))
            {
                if (fl.HasFlag(EFunctionFlags.flHPR400))
                {
                    // A HUM sensor decides the type before any further flag is tested.
                    if (sensor.sensorsByFsName.Contains("HUM"))
                    {
                        front = Pgt6;
                    }
                    else // all regular beacons
                    {
                        if(fl.HasFlag(EFunctionFlags.flModem))
                        {
                            if (fl.HasFlag(EFunctionFlags.flGen6Cmds))
                            {
                                if (fl.HasFlag(EFunctionFlags.flLogging))
                                {
                                    // Without flSMS this branch sets nothing, leaving Custom.
                                    if (fl.HasFlag(EFunctionFlags.flSMS))
                                    {
                                        // Example: FL105E with HRP;INT gives GyroCompatt 6.
                                        // Otherwise OMNI gives AMT, DIR gives Fetch, and any other
                                        // type, DIR_TI or no TDR included, stays Custom.
                                        if (sensor.sensorsByFsName.Contains(_6GAssetConversion.HeadingRollPitch) &&
                                            sensor.sHrpType == _6GAssetConversion.InternalHeadingRollPitch )
                                        {
                                            front = Gyrocompatt6;
                                        }
                                        else if (transducer.sTransducerType == OmniTransducerType)
                                        {

                                            front = Amt;
                                        }
                                        else if (transducer.sTransducerType == DirectionalTransducerType)
                                        {

                                            front = Fetch;
                                        }
                                    }
                                }   // end of flLogging test
                                else
                                {
                                    // Gen 6 commands without logging give Compatt 6, whatever the
                                    // SMS bit, sensors or transducer.
                                    front = Compatt6;
                                }
                            } // end of flGen6Cmds==true
                            else if (fl.HasFlag(EFunctionFlags.flLogging))
                            {
                                //  if LMF then it's a PIES
                                if (transducer.sFrequencyBand == FrequencyBandLmf)
                                {
                                    // Only an exact LMF band gives PIES; MF, HMF or no TDR part
                                    // gives SLT.
                                    front = Pies;
                                }
                                else
                                {
                                    front = Slt;
                                }
                            }
                            else if (fl.HasFlag(EFunctionFlags.flTransceiver))
                            {
                                // Example: 0x041F (USBL, Navigation, Modem, SMS, HPR400,
                                // Transceiver) gives AVNAV; clearing 0x0400 gives AVTRACK 6.
                                if (fl.HasFlag(EFunctionFlags.flUSBL))
                                {
                                    front = Avnav;
                                }
                                else
                                {
                                    front = AvTrack6;
                                }
                            }
                        } // end of fl.HasFlag(EFunctionFlags.flModem)==true (Navigation && Modem flags)
                        else if (fl.HasFlag(EFunctionFlags.flAuthentication))
                        {
                            // Set when any sensor name is exactly "PR".
                            bool bPressure = false;
                            foreach (string s in sensor.sensorsByFsName.Where(s => s == _6GAssetConversion.PressureSensor))
                            {
                                bPressure = true;
                            }

                            if (bPressure)
                            {
                                front = Rovnav6;
                            }
                            else
                            {
                                front = Dunker6;
                            }

                        }


                        else
                        {
                            // The tests run in order: a class D range first, then exactly three
                            // power levels, then an INC sensor. Example: "TDR;MF;DIR;190;187;181"
                            // with no range gives WMT.
                            if (transducer.bClassDPower)
                            {
                                front = WSM6Plus;
                            }
                            else if (transducer.powerLevelsByName.Count == 3)
                            {
                                front = Wmt;
                            }
                            else if (sensor.sensorsByFsName.Contains(_6GAssetConversion.InclinometerSensor))
                            {
                                front = Dpti6;
                            }
                            else
                            {
                                front = Dpt6;
                            }
                        }

                    } // End of logic for compatible beacons
                }
            } // end of flNavigation test
            else
            {

                //  flNavigation bit is not set, so not a Navigation flavour.
                if (transducer.powerLevelsByName.Count == 1)
                {
                    // This test comes before any flag test, so one power level gives WRT whatever
                    // the modem or authentication bits say.
                    front = Wrt; // only one power level
                }
                else if (fl.HasFlag(EFunctionFlags.flModem))
                {
                    if (fl.HasFlag(EFunctionFlags.flTransceiver))
                    {
                        // The substring test catches PA5, PA7, PA7S and PA10; "Unknown", OMNI and
                        // the DIR types do not contain PA.
                        if (transducer.sTransducerType.Contains(TransducerTypePA))
                        {
                            front = Hpt;
                        }
                        else
                        {
                            front = ModemT;
                        }
                    }
                    else
                    {
                        front = Modem;
                    }
                }
                else if (fl.HasFlag(EFunctionFlags.flAuthentication))
                {
                    // With neither Modem nor Authentication the result stays Custom, which
                    // includes a missing FL part with zero or several power levels.
                    front = Hpt;
                }
            }

#endregion
            return front;
        }


#endregion

        /// <summary>
        /// True for Navigation with Modem and Transceiver but neither Gen6Cmds nor Logging, for
        /// Navigation with Authentication but no Modem, and for Modem with Transceiver but no
        /// Navigation. These are the flag tests behind AVNAV/AVTRACK 6, RovNav 6/Dunker 6 and
        /// HPT/Dunker Modem above, without the HPR400, sensor or power tests.
        /// </summary>
        public static bool maybeTransceiver(EFunctionFlags FL)
        {
            bool ret = false;

            if (FL.HasFlag(EFunctionFlags.flNavigation))
            {

                if (FL.HasFlag(EFunctionFlags.flModem))
                {
                    if (!FL.HasFlag(EFunctionFlags.flGen6Cmds) && !FL.HasFlag(EFunctionFlags.flLogging))
                    {
                        if (FL.HasFlag(EFunctionFlags.flTransceiver))
                        {
                            ret = true;
                        }
                    }
                } 
                else if (FL.HasFlag(EFunctionFlags.flAuthentication))
                {
                    ret = true;
                }
            }
            else
            {
                if (FL.HasFlag(EFunctionFlags.flModem))
                {
                    if (FL.HasFlag(EFunctionFlags.flTransceiver))
                    {
                        ret = true;

                    }
                }
            }

            // Of these four exact values, only bare flAuthentication (0x0800) is not already true
            // from the tests above, since it has neither Navigation nor Modem.
            if (FL == EFunctionFlags.flAuthentication ||
                FL == (EFunctionFlags.flAuthentication | EFunctionFlags.flNavigation | EFunctionFlags.flHPR400 ) ||
                FL == (EFunctionFlags.flSMS | EFunctionFlags.flModem | EFunctionFlags.flTransceiver |  EFunctionFlags.flHPR400 | EFunctionFlags.flNavigation) ||
                FL == (EFunctionFlags.flSMS | EFunctionFlags.flModem | EFunctionFlags.flTransceiver | EFunctionFlags.flHPR400 | EFunctionFlags.flNavigation | EFunctionFlags.flUSBL))
            {
                ret = true;
            }

            return ret;
        }

#region Helper methods

        /// <summary>
        /// Uses only the first FL match. With no match it returns flNotUsed, which lacks
        /// flNavigation and so sends the tree down its non-navigation branch. Example: "FS: FL041F"
        /// gives 0x041F.
        /// </summary>
        static EFunctionFlags ExtractFunctionalityLevel(string sFS)
        {
            EFunctionFlags ret = EFunctionFlags.flNotUsed;
            
            if (s__Fs_FunctionalityLevelRegex.IsMatch(sFS))
            {
                Match m = s__Fs_FunctionalityLevelRegex.Match(sFS);

                String sFuntionalityLevel = m.Groups["FuntionalityLevel"].Value;

                ret = FunctionFlags.getFunctionLevel(sFuntionalityLevel);

            }
            return ret;
        }

        /// <summary>
        /// Returns a fresh Sensor even when nothing matches, so the caller never gets null.
        /// </summary>
        private static Sensor ExtractSensors(string sFS)
        {
            Sensor ret = new Sensor();
            if (s__Fs_SensorInformationRegex.IsMatch(sFS))
            {
                MatchCollection mc = s__Fs_SensorInformationRegex.Matches(sFS);

                foreach (Match m in mc)
                {
                    ret.sensorsByFsName.Add(m.Groups["Sensor"].Value);

                    if (m.Groups["Sensor"].Value == _6GAssetConversion.HeadingRollPitch)
                    {
                        ret.sHrpType = m.Groups["HrpType"].Value;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Reads only the first TDR match: "TDR;", then MF, LMF or HMF, an optional ';', the type,
        /// and one or more digit runs. Backtracking lets DIR_TI match in full when DIR leaves no
        /// digit after it.
        /// </summary>
        private static Transducer ExtractTransducer(string sFS)
        {
            Transducer ret = new Transducer();

            if (s__Fs_TransducerInformationRegex.IsMatch(sFS))
            {

                Match m = s__Fs_TransducerInformationRegex.Match(sFS);

                ret.sTransducerType = m.Groups["AcousticSensor"].Value;

                ret.sFrequencyBand = m.Groups["Band"].Value;

                // The range test runs over the whole reply, not just the TDR part, and a hit skips
                // collecting power levels.
                if (s__ClassDPowerRegex.IsMatch(sFS))
                {
                    ret.bClassDPower = true;
                }
                else
                {
                    // Each capture of the repeated group is one level: "190;", "187;" and "181"
                    // become [190, 187, 181].
                    foreach (Capture c in m.Groups["PowerLevels"].Captures)
                    {
                        string s = c.Value;

                        if (s.Contains(";"))
                        {
                            s = s.Remove(s.IndexOf(';', 0));
                        }

                        // A digit run too large for an int makes Convert.ToInt32 throw
                        // OverflowException.
                        ret.powerLevelsByName.Add(Convert.ToInt32(s));
                    }
                }
            }
            return ret;
        }


        /// <summary>
        /// Returns true only when at least one piece contains "FS:" (case-sensitive). The list is
        /// always non-null and holds the matching pieces in order.
        /// </summary>
        private static bool GetCommandReplies(string sReply, out List<string> replyList)
        {
            bool ret = false;

            // For each command string, check if the reply is a valid "Command" reply.
            // Assumption: a command reply will contain "FS:"

            replyList = new List<string>();

            // Example: "FS: FL041F>OK>" splits into "FS: FL041F" and "OK", and only the first is
            // kept.
            foreach (string s in sReply.Split(new[] { '>' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (s.Contains("FS:"))
                {
                    ret = true;
                    replyList.Add(s);
                }
            }
            return ret;
        }
       
    #endregion
    }
}
