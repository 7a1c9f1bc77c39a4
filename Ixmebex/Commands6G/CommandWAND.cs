/*
 * Queries, sets or initialises a wand unit's display and detection options through one shared
 * instance. getCommand stores the address, the option and, for Set only, the flags and colour
 * scheme, and PrepareCommand turns these into a WAND request. SetParams decodes each single-digit
 * field of the reply into the public fields, rebuilds the flag set from them in setWand, and calls
 * Notify and Completed. The public fields hold the last reply, while m_WandFlags and m_ColScheme
 * hold what the next Set sends until a reply overwrites the flags.
 */
using System;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Commands6G
{
    public class CommandWAND : GenericMsg
    {
        static CommandWAND s_Command;

        public bool bLMF;
        public bool bMF;
        public bool bHMF;
        public bool bWBV1;
        public bool bWBV2;
        public bool bWB2P;
        public WandColourScheme eColour;
        /// <summary>
        /// Cleared by PrepareCommand before each send.
        /// </summary>
        public bool m_bFailed; 
        public SleepTime m_SleepTime;
        public bool m_bGPS;
        /// <summary>
        /// These defaults stand until a reply supplies the So and Bl fields.
        /// </summary>
        public ScreenOrientation m_ScreenOrientation = ScreenOrientation.e180Rotate;
        public BacklightIntensity m_BacklightIntensity = BacklightIntensity.e100Percent;
        public bool m_bKeypadRotation;
        public bool m_bInertialWakeup;
        public StayOn m_StayOn;

        /// <summary>
        /// Holds the flags passed to the last Set call or, after a reply, the flags that setWand
        /// rebuilt from that reply.
        /// </summary>
        public WandFlags fWand
        {
            get
            {
                return m_WandFlags;
            }
        }

        /// <summary>
        /// The colour to send with Set; replies store the decoded colour in eColour instead and
        /// leave this field unchanged.
        /// </summary>
        private WandColourScheme m_ColScheme;
        private WandFlags m_WandFlags;

        public enum CommandOptions
        {
            Get,
            Set,
            Init,
            /// <summary>
            /// QueryWand and SetWand share the values of Get and Set, so they take the same
            /// branches.
            /// </summary>
            QueryWand = Get, SetWand = Set
        }
        CommandOptions m_optCmd;

        #region Command Responses

        private CommandWAND() { m_sName = "iWAND"; }
        static CommandWAND()
        {
            s_Command = new CommandWAND();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Flags and colour are stored only for Set, so Get and Init keep whatever an earlier Set
        /// or reply left in them.
        /// </summary>
        public static CommandWAND getCommand(
            string sAddress,
            CommandOptions optCmd = CommandOptions.Get,
            WandFlags flags = WandFlags.eNone, 
            WandColourScheme col = WandColourScheme.eDefault)
        {
            s_Command.m_sAddress = sAddress;
            s_Command.m_optCmd = optCmd;
            if (optCmd == CommandOptions.Set)
            {
                s_Command.m_ColScheme = col;
                s_Command.m_WandFlags = flags;
            }
            return s_Command;
        }

        #endregion
        protected override void InitCommandResponses()
        {
            InitNoReply("WAND");
            InitWAND();
        }

        #region CommandInitialisation

        private void InitWAND()
        {
            // Each field is a fixed label followed by one digit with its own range, for example
            // CSCH 0 to 4 and OT 0 to 5. The fields must appear in this order after the decimal
            // address, and a reply missing any field does not match.
            ParamSet ParmSet = new ParamSet(
                @">WAND:(?<Address>[0-9]+),LMF(?<Lmf>[0-1]),MF(?<Mf>[0-1]),HMF(?<Hmf>[0-1]),WBV2(?<Wbv2>[0-1]),WB2P(?<Wb2p>[0-1]),WBV1(?<Wbv1>[0-1]),CSCH(?<Csch>[0-4]),SL(?<Sl>[0-4]),GP(?<Gp>[0-1]),SO(?<So>[0-2]),KP(?<Kp>[0-1]),IW(?<Iw>[0-1]),OT(?<Ot>[0-5]),BL(?<Bl>[0-3])",
                "iWand Response");
            ParmSet.m_lsParams.Add(new ParseCfgParam("Address"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Lmf"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Mf"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Hmf"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Wbv2"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Wbv1"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Wb2p"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Csch"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Sl"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Gp"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("So"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Kp"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Iw"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Ot"));
            ParmSet.m_lsParams.Add(new ParseCfgParam("Bl"));

            m_lsRegEx.Add(ParmSet);
        }
        #endregion

        protected override string PrepareCommand(bool bDirect)
        {
            string sCommand = "WAND:";
            string cmd;

            // Get sends only "WAND:" and Init sends "WAND:INIT". For Set, flags eLMF and eHMF with
            // a scheme whose underlying value is 2 give
            // "WAND:LMF1,MF0,HMF1,WBV20,WB2P0,WBV10,CSCH2".
            switch (m_optCmd)
            {
                case CommandOptions.Set:
                     cmd = "LMF{0},MF{1},HMF{2},WBV2{3},WB2P{4},WBV1{5},CSCH{6}";
                     // Convert.ToInt32 sends the scheme's underlying enum value as a decimal
                     // number.
                     cmd = string.Format(
                            cmd,
                            bFlag(m_WandFlags.HasFlag(WandFlags.eLMF)),
                             bFlag(m_WandFlags.HasFlag(WandFlags.eMF)),
                             bFlag(m_WandFlags.HasFlag(WandFlags.eHMF)),
                             bFlag(m_WandFlags.HasFlag(WandFlags.eWBV2)),
                             bFlag(m_WandFlags.HasFlag(WandFlags.eWB2P)),
                             bFlag(m_WandFlags.HasFlag(WandFlags.eWBV1)),
                             Convert.ToInt32(m_ColScheme)
                             );
                    sCommand += cmd;
                    break;
                case CommandOptions.Init:
                    sCommand += "INIT"; 
                    break;
                default:
                    break;
            }

            m_bFailed = false;
            return sCommand;
        }

        /// <summary>
        /// Maps a flag to the "1" or "0" that the request text uses.
        /// </summary>
        private string bFlag(bool f)
        {
            if (!f) return "0";

            return "1";
        }

        /// <summary>
        /// This method will be called when a receiving class such Receiver6G receives a message sent by the unit at the other end
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            bool bRes = HandleNoDataOrReply(ps);
            if (!bRes)
            {
                // Shared by each numeric case. When TryParse fails, the target field keeps its
                // previous value, though the pattern only lets single digits through.
                ushort nVal;
                foreach (ParseCfgParam pr in ps.m_lsParams)
                {
                    switch (pr.m_sName)
                    {
                        case "Address":
                            m_sAddress = pr.sValue;
                            break;

                        case "Lmf":
                            // A flag is true only for "1"; any other value sets it false.
                            bLMF = pr.sValue == "1";
                            break;

                        case "Mf":
                            bMF = pr.sValue == "1";
                            break;

                        case "Hmf":
                            bHMF = pr.sValue == "1";
                            break;

                        case "Wbv2":
                            bWBV2 = pr.sValue == "1";
                            break;
                        
                        case "Wb2p":
                            bWB2P = pr.sValue == "1";
                            break;

                        case "Wbv1":
                            bWBV1 = pr.sValue == "1";
                            break;
                        case "Csch":
                            {
                                // Codes 1 to 3 pick a named scheme, while 0 and 4, both allowed by
                                // the pattern, map to eDefault.
                                if (ushort.TryParse(pr.sValue, out nVal))
                                {
                                    switch (nVal)
                                    {
                                        case 0x01: eColour = WandColourScheme.eHighColour; break;
                                        case 0x02: eColour = WandColourScheme.eHighGreen; break;
                                        case 0x03: eColour = WandColourScheme.eHighOrange; break;
                                        default: eColour = WandColourScheme.eDefault; break;
                                    }
                                }
                                break;
                            }
                        case "Sl":
                            {
                                // Codes 1 to 3 map to 2, 5 and 30 minutes, while 0 and 4 map to
                                // e1Minute.
                                if (UInt16.TryParse(pr.sValue, out nVal))
                                {
                                    switch (nVal)
                                    {
                                        case 0x01: m_SleepTime = SleepTime.e2Minutes; break;
                                        case 0x02: m_SleepTime = SleepTime.e5Minutes; break;
                                        case 0x03: m_SleepTime = SleepTime.e30Minutes; break;
                                        default: m_SleepTime = SleepTime.e1Minute; break;
                                    }
                                }
                                 break;
                            }
                        case "So":
                        {
                            // Code 1 gives e180Rotate, 2 gives e90Rotate and 0 gives eDisabled.
                            if (ushort.TryParse(pr.sValue, out nVal))
                            {
                                switch (nVal)
                                {
                                    case 0x01: m_ScreenOrientation = ScreenOrientation.e180Rotate; break;
                                    case 0x02: m_ScreenOrientation = ScreenOrientation.e90Rotate; break;
                                    default: m_ScreenOrientation = ScreenOrientation.eDisabled; break;
                                }
                            }
                            break;
                        }
                        case "Kp":
                            m_bKeypadRotation = pr.sValue == "1";
                            break;
                        
                        case "Iw":
                            m_bInertialWakeup = pr.sValue == "1";
                            break;

                        case "Ot":
                            {
                                // Codes 1 to 5 map to 30 minutes, 1, 2 and 8 hours, and eAlways; 0
                                // maps to e10Minutes.
                                if (UInt16.TryParse(pr.sValue, out nVal))
                                {
                                    switch (nVal)
                                    {
                                        case 0x01: m_StayOn = StayOn.e30Minutes; break;
                                        case 0x02: m_StayOn = StayOn.e1Hour; break;
                                        case 0x03: m_StayOn = StayOn.e2Hours; break;
                                        case 0x04: m_StayOn = StayOn.e8Hours; break;
                                        case 0x05: m_StayOn = StayOn.eAlways; break;
                                        default: m_StayOn = StayOn.e10Minutes; break;
                                    }
                                }
                                break;
                            }

                        case "Gp":
                            m_bGPS = pr.sValue == "1";
                            break;

                        case "Bl":
                            {
                                // Codes 1 to 3 map to 50, 75 and 100 percent, and 0 maps to
                                // e25Percent.
                                if (UInt16.TryParse(pr.sValue, out nVal))
                                {
                                    switch (nVal)
                                    {
                                        case 0x01: m_BacklightIntensity = BacklightIntensity.e50Percent; break;
                                        case 0x02: m_BacklightIntensity = BacklightIntensity.e75Percent; break;
                                        case 0x03: m_BacklightIntensity = BacklightIntensity.e100Percent; break;
                                        default: m_BacklightIntensity = BacklightIntensity.e25Percent; break;
                                    }
                                }
                                break;
                            }
                    }
                }

                // Runs after every field is decoded, so the flag set matches this reply; it
                // replaces any flags stored by an earlier Set call.
                setWand();

                Notify();
                Completed();
            }

            return true;
        }

        private void setWand()
        {
           // Starts from eNone so that flags cleared in the reply are removed. For example, LMF1
           // and HMF1 with the other four at 0 give eLMF | eHMF.
           m_WandFlags = WandFlags.eNone;
           if (bLMF)
               m_WandFlags |= WandFlags.eLMF;
           if (bMF)
               m_WandFlags |= WandFlags.eMF;
           if (bHMF)
               m_WandFlags |= WandFlags.eHMF;
           if (bWBV2)
               m_WandFlags |= WandFlags.eWBV2;
           if (bWBV1)
               m_WandFlags |= WandFlags.eWBV1;
           if (bWB2P)
               m_WandFlags |= WandFlags.eWB2P;
        }
    }
}
