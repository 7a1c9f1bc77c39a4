/*
 * Gathers everything a job template holds: name, job type, version and sound speed; four lookup
 * lists; the job, environment, acoustic and sensor settings; named header parameters; and
 * transponder restrictions. The parameterless constructor fills every part with defaults. The XML
 * constructor reads each part from its own child element and uses defaults where a lookup child is
 * missing. SetConfig writes only the four top-level values. The properties return the held lists
 * and objects themselves, so changes made through them alter the template.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.Helpers;
using Ixmebex.CommandsDAS;


namespace Ixmebex.DalneTo
{
    public class JobTemplate : IJobTemplate
    {
        public const string c_Element = "JobTemplate";
        public const string s_hpCmdAutoConnect = "CmdAutoConnect";
        public const string s_hpTimeout = "Timeout";
        public const string s_hpCmdTimeout = "CmdTimeout";
        public const string s_hpMdmTimeout = "MdmTimeout";

        protected JobCfg m_Job;
        protected EnvironmentCfg m_Environment;
        protected AcousticCfg m_TcvrAcoustic;
        /// <summary>
        /// Parameters are kept unique by name through setHeaderParam.
        /// </summary>
        protected List<BaseNodeParam> m_lsParams = new List<BaseNodeParam>();
        protected List<SensorCfg> m_Sensors = new List<SensorCfg>();
        protected List<CfgLookupCS> m_CfgLookupOmni = new List<CfgLookupCS>();
        protected List<CfgLookupCS> m_CfgLookupDir = new List<CfgLookupCS>();
        protected List<CfgLookupCS> m_CfgLookupHPT = new List<CfgLookupCS>();
        protected List<CfgLookupCS> m_CfgLookupDirTpdr = new List<CfgLookupCS>();
        protected TransponderRestrictions m_TransponderRestrictions = new TransponderRestrictions();

        protected string m_sName = "";
        protected string m_sVersion = "";

        protected string m_sJobType = "Logger";
        protected double m_dSoundSpeed = 1460;

        // Create a default template for defunct jobs
        public JobTemplate()
        {
            // Builds the job with the current application name, so its folder defaults to that
            // application's data directory.
            m_sName = "Default";
            m_sVersion = "1.00.29";
            m_dSoundSpeed = 1460;

            m_Job = new JobCfg(BaseNodeStore.getApplication);
            m_Environment = new EnvironmentCfg();
            m_TcvrAcoustic = new AcousticCfg();
            SensorCfg.InitDefaultSensors(m_Sensors);
            CfgLookupCS.InitDefault(m_CfgLookupOmni);
            CfgLookupCS.InitDefault(m_CfgLookupDir);
            CfgLookupCS.InitDefault(m_CfgLookupHPT);
            CfgLookupCS.InitDefault(m_CfgLookupDirTpdr);
        }
        
        /// <summary>
        /// m_Job, m_Environment and m_TcvrAcoustic are assigned only when their child elements
        /// exist; otherwise they keep null.
        /// </summary>
        public JobTemplate(IXmlLoad xl)
        {
            // Top level string
            m_sName = xl.Load("Name", JobTemplate.c_Element);
            m_sJobType = xl.Load("JobType", "Logger");
            m_sVersion = xl.Load("Version", "1.00.29");
            m_dSoundSpeed = xl.Load("SoundSpeed", 1460d);

            BaseNodeParam BNP = null;
            IXmlLoad xc;
            if (xl.TryGetChild("LookupOmni", out xc))
                LoadLookup(m_CfgLookupOmni, xc);
            else
                CfgLookupCS.InitDefault(m_CfgLookupOmni);

            if (xl.TryGetChild("LookupDir", out xc))
                LoadLookup(m_CfgLookupDir, xc);
            else
                CfgLookupCS.InitDefault(m_CfgLookupDir);

            // A missing transponder directional lookup takes the directional list's entries
            // instead. That is why LookupDir must be loaded before this step.
            if (xl.TryGetChild("LookupDirTpdr", out xc))
                LoadLookup(m_CfgLookupDirTpdr, xc);
            else
                m_CfgLookupDirTpdr.AddRange(m_CfgLookupDir);

            if (xl.TryGetChild("LookupHPT", out xc))
                LoadLookup(m_CfgLookupHPT, xc);
            else
                CfgLookupCS.InitDefault(m_CfgLookupHPT);

            // Child Elements
            if (xl.TryGetChild(JobCfg.c_Element, out xc))
            {
                m_Job = new JobCfg(xc);
            }
            if (xl.TryGetChild("EnvironmentCfg", out xc))
            {
                m_Environment = new EnvironmentCfg(xc);
            }

            // Sensors are read from the template element itself, not from a child found here.
            SensorCfg.LoadConfig(xl, m_Sensors);

            // Parameters, no Child element present
            foreach (IXmlLoad xcParam in xl.GetArray("Parameter"))
            {
                BNP = newParam(xcParam);
                setHeaderParam(BNP);
            }
            if (xl.TryGetChild("AcousticCfg", out xc))
            {
                m_TcvrAcoustic = new AcousticCfg(xc);
            }

            m_TransponderRestrictions.LoadConfig(xl);
        }

        /// <summary>
        /// Appends to the given list without clearing it first.
        /// </summary>
        protected void LoadLookup(List<CfgLookupCS> ls, IXmlLoad xl)
        {
            foreach (IXmlLoad xc in xl.GetArray("Lookup"))
            {
                ls.Add(new CfgLookupCS(xc));
            }
        }

        /// <summary>
        /// Writes into xs directly, not into a child, and covers only the four top-level values.
        /// </summary>
        public void SetConfig(IXmlSave xs)
        {
            xs.Save("Name", m_sName);
            xs.Save("JobType", m_sJobType);
            xs.Save("Version", m_sVersion);
            xs.Save("SoundSpeed", m_dSoundSpeed);
        }

        /// <summary>
        /// Virtual so a derived template can build its own parameter type while loading.
        /// </summary>
        protected virtual BaseNodeParam newParam(IXmlLoad xl)
        {
            return new BaseNodeParam(xl);
        }

        protected void setHeaderParam(BaseNodeParam newBnp)
        {
            bool Found = false;
            foreach (BaseNodeParam bnp in m_lsParams)
            {
                // Names must match exactly, including case. On a match only the value is copied,
                // and the existing object stays in place.
                if (bnp.m_sName == newBnp.m_sName)
                {
                    bnp.m_sVal = newBnp.m_sVal;
                    Found = true;
                    break;
                }
            }
            if (!Found)
            {
                m_lsParams.Add(newBnp);
            }
        }

        /// <summary>
        /// Returns an empty string when the name is absent, so a missing parameter looks the same
        /// as one with an empty value.
        /// </summary>
        public String FindHeaderParam(string sName)
        {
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
            // Returns the live list as a sequence, not a copy.
            return m_lsParams.AsEnumerable<BaseNodeParam>();
        }

        public JobCfg getJob()
        {
            return m_Job;
        }

        #region IJobTemplate Interface

        public IJobConfiguration Job
        {
            get
            {
                return m_Job;
            }
        }

        public EnvironmentCfg Environment
        {
            get
            {
                return m_Environment;
            }
        }

        public AcousticCfg Acoustic
        {
            get
            {
                return m_TcvrAcoustic;
            }
        }

        public List<SensorCfg> Sensors
        {
            get
            {
                return m_Sensors;
            }
        }

        public List<CfgLookupCS> Omni
        {
            get
            {
                return m_CfgLookupOmni;
            }
        }

        public List<CfgLookupCS> Directional
        {
            get
            {
                return m_CfgLookupDir;
            }
        }

        public List<CfgLookupCS> DirectionalTpdr
        {
            get
            {
                return m_CfgLookupDirTpdr;
            }
        }

        public List<CfgLookupCS> HPT
        {
            get
            {
                return m_CfgLookupHPT;
            }
        }

        public TransponderRestrictions Restrictions
        {
            get
            {
                return m_TransponderRestrictions;
            }
        }

        public string Name
        {
            get
            {
                return m_sName;
            }
        }

        public string Version
        {
            get
            {
                return m_sVersion;
            }
        }

        public string JobType
        {
            get
            {
                return m_sJobType;
            }
        }

        public double SoundSpeed
        {
            get
            {
                return m_dSoundSpeed;
            }
        }

        #endregion
    }
}
