/*
 * Sends the GWD:GIL request and turns the reply into a list of three-part entries held on one
 * shared instance. The static constructor builds that instance and passes it to Receiver6G.Add,
 * and getCommand returns the same object, so every caller reads the same m_lsData. PrepareCommand
 * clears the previous results before returning the text. SetParams then copies the matched reply
 * into m_sParams, splits it with PopulateData into m_lsData, and calls Notify and Completed; a
 * PROCESSING reply sets bProcessing instead. The static helpers read a field out of an entry and
 * turn hex flag strings into flag enums.
 */
using System;
using CommsLib6G;
using System.Collections.Generic;

namespace Commands6G
{
    public class CommandGWD_GIL : GenericMsg
    {
        // ============================================================================================
        //  Singleton Objects
        //
        private static CommandGWD_GIL s_Command;

        /// <summary>
        /// Use this when you need something after the command completes.
        /// </summary>
        public List<Tuple<String, String, String>> m_lsData = new List<Tuple<String, String, String>>();
        /// <summary>
        /// Holds the surplus-character message from PopulateData; resetParams empties it before
        /// each send.
        /// </summary>
        protected String m_sError = "";
        /// <summary>
        /// Set when the device answers PROCESSING instead of with the list; resetParams clears it.
        /// </summary>
        public bool bProcessing;

        protected CommandGWD_GIL()
            : base()
        {
            m_sName = "Get iWand List";
        }

        static CommandGWD_GIL()
        {
            // This object is the one getCommand returns, and it is handed to Receiver6G.Add once,
            // when the type is first used.
            s_Command = new CommandGWD_GIL();
            Receiver6G.Add(s_Command);
        }

        public static CommandGWD_GIL getCommand()
        {
            return (s_Command);
        }

        // ============================================================================================
        #region Initialisation
        protected override void InitCommandResponses()
        {
            // InitGIL, InitProcessing and InitGIL_Empty each append one ParamSet to m_lsRegEx, in
            // that order.
            base.InitNoReply(m_sName);						// Command Acknowlegment
            InitGIL();							// Command Response
            InitProcessing();
            InitGIL_Empty();
        }
        #endregion


        // ============================================================================================
        #region Response Initialisation
        private void InitGIL()
        {
            // Params accepts only commas and uppercase hex digits and may be empty, so a bare
            // >GWD:GIL also fits this pattern with an empty Params.
            ParamSet ps = new ParamSet(
                ">GWD:GIL(?<Params>[,0-9A-F]*)",					// REGEX to match response
                "Get iWand List Response"						// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Params"));				// Mandatory Parameter

            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }

        private void InitProcessing()
        {
            // The word PROCESSING is captured as its own group so that SetParams can recognise
            // this reply by the parameter name Processing.
            ParamSet ps = new ParamSet(
                @">GWD:(?<Processing>PROCESSING)",					// REGEX to match response
                "Get iWand List Busy Response"						// Name
            );
            ps.m_lsParams.Add(new ParseCfgParam("Processing"));				// Mandatory Parameter

            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }


        private void InitGIL_Empty()
        {
            ParamSet ps = new ParamSet(
                @">GWD:(?<Empty>GIL)",                  					// REGEX to match response
                "Get iWand List Response - No entries"   					// Name
            );
            // SetParams has no case for the Empty name, so this reply skips PopulateData and goes
            // straight to Notify and Completed with m_lsData as resetParams left it.
            ps.m_lsParams.Add(new ParseCfgParam("Empty")); 				// Mandatory Parameter
                                                                                // Pretending that the response is 'GIL' so it'll get further processing if using this class.

            m_lsRegEx.Add(ps);								// Add to list of accepted responses
        }



        #endregion

        // ============================================================================================
        #region Formulate Messages
        /// <summary>
        /// Creates Command for TX.
        /// </summary>
        protected override String PrepareCommand(Boolean bDirect)
        {
            // The request carries no address or parameters, and bDirect is not read, so direct and
            // relayed sends use the same text.
            String result = "GWD:GIL";

            // Clearing here keeps results from the previous request out of the new reply; m_lsData
            // stays empty from this point until the reply is parsed.
            resetParams();
            return (result);
        }

        /// <summary>
        /// Public, so callers can also empty the results without sending anything.
        /// </summary>
        public void resetParams()
        {
            m_lsData.Clear();
            m_sParams = "";
            m_sError = "";
            bProcessing = false;
        }

        protected override bool SetParams(ParamSet ps)
        {
            bool bRet;

            // The reply is treated as data only when HandleNoDataOrReply returns false; the method
            // returns true either way.
            bRet = HandleNoDataOrReply(ps);
            if (!bRet)
            {
                // For multi-response responses, parameters are not necessarily in order
                // The following syntax (Very similar to a Hash Map) allows pot-luck parameters
                foreach (ParseCfgParam pcp in ps.m_lsParams)
                {
                    switch (pcp.m_sName)
                    {
                        case "Params":
                            m_sParams = pcp.sValue;
                            // Only one leading comma is removed; for example ",01A1B2C30002FFFF"
                            // becomes "01A1B2C30002FFFF" before it is split.
                            if (!String.IsNullOrEmpty(m_sParams) && m_sParams.StartsWith(","))
                                m_sParams = m_sParams.Substring(1);
                            if (!String.IsNullOrEmpty(m_sParams))
                                PopulateData();
                            break;
                        case "Processing":
                            m_sParams = pcp.sValue;
                            // The busy reply still reaches Notify and Completed below, with
                            // bProcessing true and no entries added.
                            bProcessing = true;
                            break;
                    } // switch
                } // foreach
                Notify();								// Call Calling object or event callback
                Completed();							// Call Flagged for removal - sequential listing
            } //if
            return (true);
        }

        /// <summary>
        /// Cuts m_sParams into 16-character groups and keeps characters 2–7, 8–11 and 12–15 of each
        /// group as Item1, Item2 and Item3, dropping the first two. For example, "01A1B2C30002FFFF"
        /// gives ("A1B2C3", "0002", "FFFF").
        /// </summary>
        protected void PopulateData()
        {
            Tuple<String, String, String> tplData = null;
            String sTpl = "";
            String s = m_sParams;

            while (s.Length >= 16)
            {
                sTpl = s.Substring(0, 16);
                tplData = new Tuple<string, string, string>(sTpl.Substring(2, 6), sTpl.Substring(8, 4), sTpl.Substring(12, 4));
                m_lsData.Add(tplData);
                // A remainder shorter than 16 ends the loop; a 20-character string yields one
                // entry and leaves 4 characters over.
                if (s.Length > 16)
                    s = s.Substring(16);
                else
                    s = "";
            }
            // Leftover characters are reported and kept in m_sError, but entries already added
            // stay in m_lsData.
            if (!String.IsNullOrEmpty(s))
            {
                m_sError = String.Format("Parsing Error - surplus characters '{0}'", s);
                Report(DbgLevel.ERROR, m_sError);
            }
        }

        #endregion
        // ============================================================================================



        public static String getUID(Tuple<String, String, String> tpl)
        {
            String s = tpl.Item1;
            if (s.Length > 6)
                s = s.Substring(s.Length - 6);
            return s;
        }
        #region EInstrumentSyncFlags
        [Flags]
        public enum EInstrumentSyncFlags
        {
            flNone = 0,
            flSynchronised = 1,
        };
        #endregion
        #region Bitmasks
        /// <summary>
        /// Parses sFlag as hexadecimal into a 16-bit value and casts it to the enum without
        /// masking, so bits other than flSynchronised survive: "0003" gives flSynchronised plus an
        /// unnamed bit 2. A null, non-hex or over-FFFF string is caught and reported, and the
        /// method returns flNone.
        /// </summary>
        public static EInstrumentSyncFlags doesDeviceNeedUpdate(string sFlag)

        {
            EInstrumentSyncFlags eFlag = EInstrumentSyncFlags.flNone;

            try
            {
                UInt16 o_flag = UInt16.Parse(sFlag, System.Globalization.NumberStyles.HexNumber);
                EInstrumentSyncFlags my_flag = (EInstrumentSyncFlags)o_flag;
                eFlag = my_flag;
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.ERROR, "Wand List", String.Format("Error parsing '{0}', {1}", sFlag, ex.ToString()));
            }

            return eFlag;
        }

        #endregion


        #region EPCSyncFlags
        [Flags]
        public enum EPCSyncFlags
        {
            flNone = 0,
            flSynchronised = 1,
            flHasResponse = 2,

        };
        #endregion
        #region Bitmasks
        /// <summary>
        /// Parses the same way as doesDeviceNeedUpdate but into EPCSyncFlags: "0003" gives
        /// flSynchronised | flHasResponse, and any parse failure is reported and yields flNone.
        /// </summary>
        public static EPCSyncFlags doesPcNeedUpdate(string sFlag)

        {
            EPCSyncFlags eFlag = EPCSyncFlags.flNone;

            try
            {
                UInt16 o_flag = UInt16.Parse(sFlag, System.Globalization.NumberStyles.HexNumber);
                EPCSyncFlags my_flag = (EPCSyncFlags)o_flag;
                eFlag = my_flag;
            }
            catch (Exception ex)
            {
                CommsLib.Report(DbgLevel.ERROR, "Wand List", String.Format("Error parsing '{0}', {1}", sFlag, ex.ToString()));
            }

            return eFlag;
        }

        #endregion

    } // GWD





} // namespace Commands6G
