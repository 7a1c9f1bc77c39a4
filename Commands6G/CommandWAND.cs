/*
 * Implements the iWAND request/reply message as a single shared instance that the static
 * constructor creates and registers with Receiver6G. Callers configure that instance through
 * getCommand. PrepareCommand then turns the stored option, flags and colour scheme into the
 * outgoing "WAND:" text. Replies are matched by the pattern built in InitWAND, and SetParams
 * decodes each captured digit into a boolean or enum field. setWand then rebuilds the combined
 * flag value before listeners are notified. Because every caller gets the same object, all its
 * fields are shared between uses.
 */
namespace Commands6G
{
    using System;
    using CommsLib6G;

    public class CommandWAND : global::CommsLib6G.GenericMsg
    {
        #region WAND Enum
        /// <summary>
        /// Chooses the request body: Get sends bare "WAND:", Set appends the flag bits and colour
        /// scheme, and Init appends "INIT".
        /// </summary>
        public enum CommandOptions
        {
            Get,
            Set,
            Init
        }
        #endregion

        /// <summary>
        /// The one instance of this class; getCommand reconfigures and returns it on every call.
        /// </summary>
        private static CommandWAND s_Command;
        private CommandOptions m_optCmd = CommandOptions.Get;
        private WandColourScheme m_ColScheme = WandColourScheme.eDefault;

        /// <summary>
        /// Written by getCommand for Set requests and rebuilt by setWand after each decoded reply,
        /// so fWand holds whichever happened last.
        /// </summary>
        private WandFlags m_WandFlags = WandFlags.eNone;
        public WandFlags fWand
        { get { return m_WandFlags; } }

        /// <summary>
        /// Reset to false each time PrepareCommand builds a message; no other code in this class
        /// sets it.
        /// </summary>
        public bool m_bFailed;
        /// <summary>
        /// These settings are filled only from decoded replies; the initializers shown are what
        /// callers see until the first reply arrives.
        /// </summary>
        public SleepTime m_SleepTime;
        public bool m_bGPS;
        public bool m_bKeypadRotation;
        public bool m_bInertialWakeup;
        public ScreenOrientation m_ScreenOrientation = ScreenOrientation.e180Rotate;
        public BacklightIntensity m_BacklightIntensity = BacklightIntensity.e100Percent;
        public StayOn m_StayOn = StayOn.e10Minutes;

        /// <summary>
        /// Private, so the static constructor is the only place an instance is made.
        /// </summary>
        private CommandWAND()
            : base()
        {
            m_sName = "iWAND";
        }

        /// <summary>
        /// Runs once, before the class is first used, so the shared instance already exists and is
        /// registered with Receiver6G before getCommand can return it.
        /// </summary>
        static
        CommandWAND()
        {
            s_Command = new CommandWAND();
            Receiver6G.Add(s_Command);
        }

        /// <summary>
        /// Address and option are overwritten on every call, but flags and colour scheme change
        /// only when optCmd is Set. For example, Set with eLMF followed by a plain Get keeps eLMF
        /// stored in m_WandFlags.
        /// </summary>
        public static CommandWAND getCommand(string sAddress,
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



        #region "Responses"
        /// <summary>
        /// Registers two ways a reply can be recognised: the no-data handling for "WAND", and the
        /// full settings reply pattern.
        /// </summary>
        protected override void InitCommandResponses()
        {
            InitNoReply("WAND");
            InitWAND();
        }

        private void InitWAND()
        {
            // Each field is a fixed prefix followed by a bounded digit range. For example,
            // ">WAND:3,LMF1,MF0,HMF0,WBV21,WB2P0,WBV10,CSCH2,SL1,GP0,SO1,KP0,IW1,OT3,BL2" matches,
            // and "WBV21" is the WBV2 field with value 1.
            ParamSet ps = new ParamSet(">WAND:(?<Address>[0-9]+),LMF(?<Lmf>[0-1])," +
                                       "MF(?<Mf>[0-1])," +
                                       "HMF(?<Hmf>[0-1])," +
                                       "WBV2(?<Wbv2>[0-1])," +
                                       "WB2P(?<Wb2p>[0-1])," +
                                       "WBV1(?<Wbv1>[0-1])," +
                                       "CSCH(?<Csch>[0-4]),SL(?<Sl>[0-4])," +
                                       "GP(?<Gp>[0-1])," +
                                       "SO(?<So>[0-2])," +
                                       "KP(?<Kp>[0-1])," +
                                       "IW(?<Iw>[0-1])," +
                                       "OT(?<Ot>[0-5])," +
                                       "BL(?<Bl>[0-3])",
                                       "iWand Response");
            // Names must equal the pattern's group names; the list order differs from the pattern
            // order, which is harmless because SetParams dispatches on the name.
            ps.m_lsParams.Add(new ParseCfgParam("Address"));
            ps.m_lsParams.Add(new ParseCfgParam("Lmf"));
            ps.m_lsParams.Add(new ParseCfgParam("Mf"));
            ps.m_lsParams.Add(new ParseCfgParam("Hmf"));
            ps.m_lsParams.Add(new ParseCfgParam("Wbv2"));
            ps.m_lsParams.Add(new ParseCfgParam("Wbv1"));
            ps.m_lsParams.Add(new ParseCfgParam("Wb2p"));
            ps.m_lsParams.Add(new ParseCfgParam("Csch"));
            ps.m_lsParams.Add(new ParseCfgParam("Sl"));
            ps.m_lsParams.Add(new ParseCfgParam("Gp"));
            ps.m_lsParams.Add(new ParseCfgParam("So"));
            ps.m_lsParams.Add(new ParseCfgParam("Kp"));
            ps.m_lsParams.Add(new ParseCfgParam("Iw"));
            ps.m_lsParams.Add(new ParseCfgParam("Ot"));
            ps.m_lsParams.Add(new ParseCfgParam("Bl"));

            m_lsRegEx.Add(ps);
        }
        #endregion


        /// <summary>
        /// Example: Set with eLMF|eWBV1 gives "WAND:LMF1,MF0,HMF0,WBV20,WB2P0,WBV11,CSCH" followed
        /// by the colour scheme's numeric enum value. Get leaves just "WAND:".
        /// </summary>
        protected  override string PrepareCommand(bool bDirect)
        {
            string sMsg = "WAND:";
            string sTmp;
            switch (m_optCmd)
            {
                case CommandOptions.Set:
                    // Only the six flag bits and the colour scheme are sent; the sleep,
                    // orientation, backlight and other fields decoded from replies are not part of
                    // this request.
                    sTmp = string.Format("LMF{0},MF{1},HMF{2},WBV2{3},WB2P{4},WBV1{5},CSCH{6}",
                                         bFlag(m_WandFlags.HasFlag(WandFlags.eLMF)),
                                         bFlag(m_WandFlags.HasFlag(WandFlags.eMF)),
                                         bFlag(m_WandFlags.HasFlag(WandFlags.eHMF)),
                                         bFlag(m_WandFlags.HasFlag(WandFlags.eWBV2)),
                                         bFlag(m_WandFlags.HasFlag(WandFlags.eWB2P)),
                                         bFlag(m_WandFlags.HasFlag(WandFlags.eWBV1)),
                                         Convert.ToInt32(m_ColScheme)
                                         );
                    sMsg += sTmp;
                    break;

                case CommandOptions.Init:
                    sMsg += "INIT";
                    break;

                default:
                    break;
            }
            m_bFailed = false;
            return sMsg;
        }

        /// <summary>
        /// Encodes a flag bit as the "1"/"0" digit the reply pattern uses.
        /// </summary>
        private string bFlag(bool f)
        {
            if (f)
            { return "1"; }
            else
            { return "0"; }
        }


        /// <summary>
        /// HandleNoDataOrReply returns false when the set carries data to decode, so only then are
        /// the fields updated and listeners notified. The method returns true in both cases.
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            ushort u16;

            // A field whose captured text does not parse as a ushort keeps its previous value. A
            // digit with no case of its own falls to the default branch; for example, CSCH4 gives
            // eDefault and SO0 gives eDisabled.
            if (!base.HandleNoDataOrReply(ps))
            {
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Address":
                            m_sAddress = pcp.sValue;
                            break;

                        case "Lmf":
                            bLMF = pcp.sValue == "1";
                            break;

                        case "Mf":
                            bMF = pcp.sValue == "1";
                            break;

                        case "Hmf":
                            bHMF = pcp.sValue == "1";
                            break;

                        case "Wbv2":
                            bWBV2 = pcp.sValue == "1";
                            break;

                        case "Wb2p":
                            bWB2P = pcp.sValue == "1";
                            break;

                        case "Wbv1":
                            bWBV1 = pcp.sValue == "1";
                            break;

                        // The decoded scheme is stored in eColour.
                        case "Csch":  //WandColourScheme
                            if (ushort.TryParse(pcp.sValue, out u16))
                            {
                                switch (u16)
                                {
                                    case 1:
                                        eColour = WandColourScheme.eHighColour;
                                        break;
                                    case 2:
                                        eColour = WandColourScheme.eHighGreen;
                                        break;
                                    case 3:
                                        eColour = WandColourScheme.eHighOrange;
                                        break;
                                    default:
                                        eColour = WandColourScheme.eDefault;
                                        break;
                                }
                            }
                            break;

                        // Digit 0, and any value without its own case, maps to e1Minute.
                        case "Sl":  // SleepTime
                            if (ushort.TryParse(pcp.sValue, out u16))
                            {
                                switch (u16)
                                {
                                    case 1:
                                        m_SleepTime = SleepTime.e2Minutes;
                                        break;
                                    case 2:
                                        m_SleepTime = SleepTime.e5Minutes;
                                        break;
                                    case 3:
                                        m_SleepTime = SleepTime.e30Minutes;
                                        break;
                                    default:
                                        m_SleepTime = SleepTime.e1Minute;
                                        break;
                                }
                            }
                            break;

                        case "So":  // ScreenOrientation
                            if (ushort.TryParse(pcp.sValue, out u16))
                            {
                                switch (u16)
                                {
                                    case 1:
                                        m_ScreenOrientation = ScreenOrientation.e180Rotate;
                                        break;
                                    case 2:
                                        m_ScreenOrientation = ScreenOrientation.e90Rotate;
                                        break;
                                    default:
                                        m_ScreenOrientation = ScreenOrientation.eDisabled;
                                        break;
                                }
                            }
                            break;

                        case "Kp":
                            m_bKeypadRotation = pcp.sValue == "1";
                            break;

                        case "Iw":
                            m_bInertialWakeup = pcp.sValue == "1";
                            break;

                        // Digits 1 to 5 map upward from 30 minutes to always on; 0 or anything
                        // else maps to e10Minutes.
                        case "Ot":  // StayOn
                            if (ushort.TryParse(pcp.sValue, out u16))
                            {
                                switch (u16)
                                {
                                    case 1:
                                        m_StayOn = StayOn.e30Minutes;
                                        break;
                                    case 2:
                                        m_StayOn = StayOn.e1Hour;
                                        break;
                                    case 3:
                                        m_StayOn = StayOn.e2Hours;
                                        break;
                                    case 4:
                                        m_StayOn = StayOn.e8Hours;
                                        break;
                                    case 5:
                                        m_StayOn = StayOn.eAlways;
                                        break;
                                    default:
                                        m_StayOn = StayOn.e10Minutes;
                                        break;
                                }
                            }
                            break;

                        case "Gp":
                            m_bGPS = pcp.sValue == "1";
                            break;

                        // Digit 3 maps to full intensity; 0 and unlisted values map to 25 percent.
                        case "Bl":
                            if (ushort.TryParse(pcp.sValue, out u16))
                            {
                                switch (u16)
                                {
                                    case 1:
                                        m_BacklightIntensity = BacklightIntensity.e50Percent;
                                        break;
                                    case 2:
                                        m_BacklightIntensity = BacklightIntensity.e75Percent;
                                        break;
                                    case 3:
                                        m_BacklightIntensity = BacklightIntensity.e100Percent;
                                        break;
                                    default:
                                        m_BacklightIntensity = BacklightIntensity.e25Percent;
                                        break;
                                }
                            }
                            break;
                    }
                }
                // The flag value must be rebuilt before Notify so listeners reading fWand see this
                // reply; Completed comes last to close out the exchange.
                setWand();
                Notify();
                Completed();
            }
            return true;
        }
        #region local variables that convert string flags to one enum
        /// <summary>
        /// Staging booleans filled one per reply field by SetParams and combined into m_WandFlags
        /// by setWand.
        /// </summary>
        public bool bLMF, bMF, bHMF, bWBV1, bWBV2, bWB2P;
        public WandColourScheme eColour;

        /// <summary>
        /// Clears the flags first so bits absent from this reply do not survive from an earlier
        /// one. For example, bLMF and bWBV2 true give eLMF|eWBV2.
        /// </summary>
        private void setWand()
        {
            m_WandFlags = WandFlags.eNone;
            if (bLMF)
            { m_WandFlags |= WandFlags.eLMF; }

            if (bMF)
            { m_WandFlags |= WandFlags.eMF; }

            if (bHMF)
            { m_WandFlags |= WandFlags.eHMF; }

            if (bWBV2)
            { m_WandFlags |= WandFlags.eWBV2; }

            if (bWBV1)
            { m_WandFlags |= WandFlags.eWBV1; }

            if (bWB2P)
            { m_WandFlags |= WandFlags.eWB2P; }

        }
        #endregion

    }
  
}
