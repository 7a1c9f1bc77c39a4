/*
 * Builds port configurations, connections and stream formatters from loaded settings. Port configs
 * come from a lazily built table that maps an XML element name to a factory delegate. The three
 * built-in entries are added on first use, and callers may register more. CreateStream and
 * CreateFormatter then turn a PortConfig into a Connection and the formatter matching its stream
 * format, and return null where no case applies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using HubComms;
using Ixmebex.HubHelper;
using CustomControls;

namespace HubConfig
{
    public class HubConfigMain
    {
        public static IErrorReport s_Reporter;      //  Set by caller, such that we can use our error handler

        static Dictionary<string, System.Func<XmlElement, PortConfig>> s_dicPortConfigLoaders;

        private static void InitConfigurations()
        {
            if (s_dicPortConfigLoaders == null)
            {
                s_dicPortConfigLoaders = new Dictionary<string, Func<XmlElement, PortConfig>>();
                s_dicPortConfigLoaders.Add("Serial", SerialPortConfig.Factory);
                s_dicPortConfigLoaders.Add("NetServer", NetServer.Factory);
                s_dicPortConfigLoaders.Add("NetClient", NetClient.Factory);
            }
        }

        public static void RegisterCustomConfigurations(string sName, System.Func<XmlElement, PortConfig> func)
        {
            InitConfigurations();
            // Dictionary.Add throws ArgumentException if sName is already present, and that
            // includes the built-in names.
            s_dicPortConfigLoaders.Add(sName, func);
        }

        public static PortConfig LoadPortConfig(XmlElement el)
        {
            InitConfigurations();
            PortConfig pc = null;
            // The element's own name picks the loader, so an element named NetServer goes to
            // NetServer.Factory. An unregistered name, or a registered null delegate, returns
            // null.
            if (s_dicPortConfigLoaders.ContainsKey(el.Name))
            {
                System.Func<XmlElement, PortConfig> fx = s_dicPortConfigLoaders[el.Name];
                if (fx != null)
                {
                    pc = fx(el);
                }
            }
            return pc;
        }

        public static PortConfig CreatePortConfig(IPortConfig ipc)
        {
            InitConfigurations();
            PortConfig pc = null;
            if (s_dicPortConfigLoaders.ContainsKey(ipc.ToString()))
            {
                System.Func<XmlElement, PortConfig> fx = s_dicPortConfigLoaders[ipc.ToString()];
                if (fx != null)
                {
                    // The lookup is keyed by ipc.ToString(). The factory gets null, which for the
                    // shown factories builds a default instance, and UpdateDetails then copies the
                    // source's settings onto it.
                    pc = fx(null);
                }
            }
            if (pc != null)
            {
                pc.UpdateDetails(ipc);
            }
            return pc;
        }

        public static Connection CreateStream(PortConfig pCfg)
        {
            Connection s = null;
            // A config that is neither ISerialConfig nor INetClient gets a null Connection.
            if (pCfg is ISerialConfig)
            {
                s = new SerialStream(pCfg as ISerialConfig);
            }
            else if (pCfg is INetClient)
            {
                s = new ClientStream(pCfg as INetClient);
            }
            return s;
        }

        public static StreamFormatter CreateFormatter(PortConfig pCfg, Connection Conn)
        {
            StreamFormatter sf = null;
            AsciiFormat af;
            BinaryFormat bf;

            // Clearing the NshPartner bits lets a format that differs from a case only by those
            // bits select that case. Any value left unmatched, like Nothing, leaves sf null.
            switch (pCfg.GetFormat() & (~StreamFormat.NshPartner))      //  We ignore this Partner flag
            {
                case StreamFormat.A55A:
                    sf = new A55AStreamFormatter(Conn);
                    break;
                case StreamFormat.Ascii:
                    // The Ascii and Binary formatters need the matching format subclass, so if
                    // m_BaseFormat is of another type the result is null.
                    af = pCfg.m_BaseFormat as AsciiFormat;
                    if (af != null)
                    {
                        sf = new AsciiStreamFormatter(Conn, af);
                    }
                    break;
                case StreamFormat.ByteStuffed:
                    sf = new ByteStuffedStreamFormatter(Conn);
                    break;
                case StreamFormat.LsStuffed:
                    sf = new LsStuffedStreamFormatter(Conn);
                    break;
                case StreamFormat.Binary:
                    bf = pCfg.m_BaseFormat as BinaryFormat;
                    if (bf != null)
                    {
                        sf = new BinaryStreamFormatter(Conn, bf);
                    }
                    break;
                case StreamFormat.Nothing:
                    break;
            }
            if (sf != null)
            {
                // Alarm trigger counts and format flags are copied only onto a formatter that was
                // actually created.
                sf.m_nAlarmTriggerRecv = pCfg.m_nAlarmTriggerRx;      //  Passing the Alarm Trigger down, now it's here (as it moved from the PortConfig)
                sf.m_nAlarmTriggerTx = pCfg.m_nAlarmTriggerTx;
                sf.m_FormatFlags = pCfg.GetFormatFlags();
            }
            return sf;
        }
    }
}
