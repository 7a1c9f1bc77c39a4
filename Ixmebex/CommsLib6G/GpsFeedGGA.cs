/*
 * Parses GGA position lines from a GPS stream into time, latitude and longitude strings. The first
 * getFeed call creates one shared instance, loads its single pattern and registers it with
 * ReceiverGps. Each matching line then goes through ParseMsg to SetParams, which stores the fields
 * and calls Notify. EndTransmission completes the feed, which clears its observers and pattern.
 */
namespace Ixmebex.CommsLib6G
{
    public class GpsFeedGGA : GenericMsg
    {
        public string m_sTime;
        public string m_sLatDeg;
        public string m_sLatNS;
        public string m_sLongDeg;
        public string m_sLongEW;

        private static GpsFeedGGA s_Feed = null;

        private GpsFeedGGA()
        {
            m_sName = "GGA";
        }

        /// <summary>
        /// Later calls return the same instance even after EndTransmission; its pattern then stays
        /// cleared until getCommand runs Initialise again.
        /// </summary>
        public static GpsFeedGGA getFeed()
        {
            if (s_Feed == null)
            {
                s_Feed = new GpsFeedGGA();
                s_Feed.Initialise();
                ReceiverGps.Add(s_Feed);
            }

            return s_Feed;
        }

        protected override void InitCommandResponses()
        {
 
            InitGGA();
        }

        private void InitGGA()
        {
            // Matches lines such as "$GPGGA,123519.00,4807.038,N,01131.000,E": any two characters
            // after $, then digits and dots for time and coordinates; fields after the longitude
            // hemisphere are ignored.
            ParamSet ps = new ParamSet("\\$..GGA,(?<Time>[0-9.]+),(?<LatDeg>[0-9.]+),(?<LatNS>[NS]),(?<LongDeg>[0-9.]+),(?<LongEW>[EW])","GPS GGA Feed");
            ps.m_lsParams.Add(new ParseCfgParam("Time"));
            ps.m_lsParams.Add(new ParseCfgParam("LatDeg"));
            ps.m_lsParams.Add(new ParseCfgParam("LatNS"));
            ps.m_lsParams.Add(new ParseCfgParam("LongDeg"));
            ps.m_lsParams.Add(new ParseCfgParam("LongEW"));

            m_lsRegEx.Add(ps);
        }

        /// <summary>
        /// The feed only receives, so it has no command text.
        /// </summary>
        protected override string PrepareCommand(bool bDirect)
        {
            return "";
        }


        /// <summary>
        /// Always returns true, so ParseMsg treats every GGA match as the reply and stops the
        /// timer; a group that captured nothing leaves its field null.
        /// </summary>
        protected override bool SetParams(ParamSet ps)
        {
            foreach (ParseCfgParam cfg in ps.m_lsParams)
            {
                switch (cfg.m_sName)
                {
                    case "Time" :
                        this.m_sTime = cfg.sValue ;
                        break;

                    case "LatDeg":
                        this.m_sLatDeg = cfg.sValue;
                        break;

                    case "LatNS":
                        this.m_sLatNS = cfg.sValue;
                        break;

                    case "LongDeg" :
                        this.m_sLongDeg = cfg.sValue;
                        break;

                    case "LongEW":
                        this.m_sLongEW = cfg.sValue;
                        break;
                }
            }


            Notify();

            return true;
        }


        public void EndTransmission()
        {
            Completed();
        }
    }
}
