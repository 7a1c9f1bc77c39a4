/*
 * Holds a job template: name, job type, version and sound speed, plus job, environment and
 * acoustic settings, sensors, three range lookup tables and a list of named header parameters. It
 * is built either from defaults or by walking an XmlElement's children and sending each known
 * element name to its own loader. Parameter elements pass through the virtual newParam and are
 * then merged by name in setHeaderParam, so a later parameter with the same name overwrites the
 * earlier value. Any lookup table still empty after loading is filled from
 * CfgLookupCS.InitDefault. FindHeaderParam and getParamsEnumerable read back the merged parameter
 * list.
 */
using System;
using System.Xml;
using System.Linq;
using System.Collections.Generic;
using Ixmebex.HubHelper;

namespace DalneTo
{
    /// <summary>
    /// common to software based nodes
    /// </summary>
    public class BaseNodeParam : XmlHelper
    {
        /// <summary>
        /// Element name matched by the JobTemplate XML constructor and written by SetConfig, so
        /// both sides must use this constant.
        /// </summary>
        public const string s_xmlName = "Parameter";

        public string m_sName;
        public string m_sVal;

        public BaseNodeParam(string sName, string sVal)
        {
            m_sName = sName;
            m_sVal = sVal;
        }
        /// <summary>
        /// A missing Name or Value child becomes an empty string, which is the default passed to
        /// GetXmlString.
        /// </summary>
        public BaseNodeParam(XmlElement root)
        {
            m_sName = GetXmlString(root, "Name", "");
            m_sVal = GetXmlString(root, "Value", "");
        }
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            XmlElement cParam = doc.CreateElement(s_xmlName);
            cEl.AppendChild(cParam);
            SetXmlString(doc, cParam, "Name", m_sName);
            SetXmlString(doc, cParam, "Value", m_sVal);
        }
    }

    public class JobTemplate : XmlHelper
    {
        public const string c_Element = "JobTemplate";
        public const string s_hpCmdAutoConnect  = "CmdAutoConnect";
        public const string s_hpTimeout         = "Timeout";
        public const string s_hpCmdTimeout      = "CmdTimeout";
        public const string s_hpMdmTimeout      = "MdmTimeout";

        public JobCfg m_Job;
        public EnvironmentCfg m_Environment;
        public AcousticCfg m_TcvrAcoustic;
        /// <summary>
        /// Names are kept unique by setHeaderParam; an entry keeps its list position and only its
        /// value changes on a repeat.
        /// </summary>
        protected List<BaseNodeParam> m_lsParams        = new List<BaseNodeParam>();
        public List<SensorCfg> m_Sensors                = new List<SensorCfg>();
        public List<CfgLookupCS> m_CfgLookupOmni        = new List<CfgLookupCS>();
        public List<CfgLookupCS> m_CfgLookupDir         = new List<CfgLookupCS>();
        public List<CfgLookupCS> m_CfgLookupHPT         = new List<CfgLookupCS>();      
        
        public string m_sName           = "";
        public string m_sVersion        = "";
        public string m_sJobType        = "Logger";
        /// <summary>
        /// For example, AcousticCfg's three-argument constructor with range 100 and speed 1460
        /// gives (200/1460)*1000+640, about 776, which rounds up to the next multiple of 400,
        /// RXW800.
        /// </summary>
        public double m_dSoundSpeed     = 1460;
        // constructor

        public JobTemplate()
        {
            m_sName = "Default";
            m_sVersion = "1.00.29";
            m_dSoundSpeed = 1460;
            m_Job = new JobCfg(BaseNodeStore.getApplication);
            m_Environment = new EnvironmentCfg();
            m_TcvrAcoustic = new AcousticCfg();
            SensorCfg.InitDefaultSensors(m_Sensors);
            // InitDefault clears the list and adds new objects, so the three tables share no
            // instances and editing one leaves the others alone.
            CfgLookupCS.InitDefault(m_CfgLookupOmni);
            CfgLookupCS.InitDefault(m_CfgLookupDir);
            CfgLookupCS.InitDefault(m_CfgLookupHPT);
        }
        
        /// <summary>
        /// Without a matching child element, m_Job, m_Environment and m_TcvrAcoustic stay null and
        /// m_Sensors stays empty, unlike in the parameterless constructor.
        /// </summary>
        public JobTemplate(XmlElement cEl) : base()
        {
            m_sName = GetXmlString(cEl, "Name", c_Element);
            m_sJobType = GetXmlString(cEl, "JobType", "Logger");
            m_sVersion = GetXmlString(cEl, "Version", "1.00.29");
            m_dSoundSpeed = GetXmlVal(cEl, "SoundSpeed", 1460.0);

            BaseNodeParam bnp = null;

            XmlElement xEl = null;
            // Unknown element names are skipped. A repeated JobCfg, EnvironmentCfg or AcousticCfg
            // element replaces the earlier object, while repeated lookup elements append to the
            // same list.
            foreach (XmlNode xN in cEl.ChildNodes)
            {
                xEl = xN as XmlElement;
                if (xEl != null)
                {
                    switch (xEl.Name)
                    {
                        case "LookupOmni":
                            LoadLookup(m_CfgLookupOmni, xEl);
                            break;
                        case "LookupDir":
                            LoadLookup(m_CfgLookupDir, xEl);
                            break;
                        case "LookupHPT":
                            LoadLookup(m_CfgLookupHPT, xEl);
                            break;
                        case "JobCfg":
                            m_Job = new JobCfg(xEl);
                            break;
                        case "EnvironmentCfg":
                            m_Environment = new EnvironmentCfg(xEl);
                            break;
                        case "SensorList":
                            SensorCfg.LoadConfig(xEl, m_Sensors);
                            break;
                        case BaseNodeParam.s_xmlName:
                            // Derived templates override newParam to return their own parameter
                            // type; the result still goes through the same name merge.
                            bnp = newParam(xEl);
                            setHeaderParam(bnp);
                            break;
                        case AcousticCfg.c_Element:
                            m_TcvrAcoustic = new AcousticCfg(xEl);
                            break;
                    }
                }
            }
            // needs to be non-blank
            if (m_CfgLookupOmni.Count == 0)
            {
                // Defaults are used only when no Lookup child was read at all; a table that loaded
                // any entries is kept as it is and is not merged with defaults.
                CfgLookupCS.InitDefault(m_CfgLookupOmni);
            }
            if (m_CfgLookupDir.Count == 0)
            {
                CfgLookupCS.InitDefault(m_CfgLookupDir);
            }
            if (m_CfgLookupHPT.Count == 0)
            {
                CfgLookupCS.InitDefault(m_CfgLookupHPT);
            }
        }
        /// <summary>
        /// load a lookup table 
        /// used to build a lookup table for a device
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="modemCfg"></param>
        protected void LoadLookup(List<CfgLookupCS> ls, XmlElement root)
        {
            // Appends to whatever ls already holds; only children named Lookup are turned into
            // entries.
            XmlElement xEl = null;
            foreach (XmlNode xN in root.ChildNodes)
            {
                xEl = xN as XmlElement;
                if (xEl != null)
                {
                    switch (xEl.Name)
                    {
                        case CfgLookupCS.c_Element:
                            ls.Add(new CfgLookupCS(xEl));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the four scalar values straight into cEl, with no wrapping element; the lists,
        /// sub-configs and parameters are not written here.
        /// </summary>
        public override void SetConfig(XmlDocument doc, XmlElement cEl)
        {
            SetXmlString(doc, cEl, "Name", m_sName);
            SetXmlString(doc, cEl, "JobType", m_sJobType);
            SetXmlString(doc, cEl, "Version", m_sVersion);
            SetXmlString(doc, cEl, "SoundSpeed", m_dSoundSpeed.ToString());
        }
        /// <summary>
        /// useful for devices that want to use their derived class
        /// NOTE - do not foget to do this for your device
        /// </summary>
        /// <param name="xEl">XML element</param>
        /// <returns></returns>
        protected virtual BaseNodeParam newParam(XmlElement xEl)
        {
            return new BaseNodeParam(xEl);
        }


        // check to replace the existing value, or add a new one
        protected void setHeaderParam(BaseNodeParam newBnp)
        {
            bool bAdd = true;
            foreach (BaseNodeParam bnp in m_lsParams)
            {
                if (bnp.m_sName == newBnp.m_sName)
                {
                    bnp.m_sVal = newBnp.m_sVal;
                    bAdd = false;
                    break;
                }
            }
            if( bAdd ) 
            {
                m_lsParams.Add(newBnp);
            }
        }
        // find a header Param, or set as ""
        public string FindHeaderParam(string sName)
        {
            // Returns an empty string when the name is absent, so a missing parameter and an empty
            // value look the same to callers.
            string sVal = "";
            foreach (BaseNodeParam bnp in m_lsParams)
            {
                if (bnp.m_sName == sName)
                {
                    sVal = bnp.m_sVal;
                    break;
                }
            }
            return sVal;
        }
        public IEnumerable<BaseNodeParam> getParamsEnumerable()
        {
            // Enumeration runs over the live list, so parameters merged later show up in it.
            return m_lsParams.AsEnumerable<BaseNodeParam>();
        }
    }
}
