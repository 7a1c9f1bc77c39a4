using System;
using System.Collections.Generic;

using Ixmebex.DalneTo;
using Ixmebex.DecodeData;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Estimates the pages logged per day and the charge drawn per year from the enabled sensors,
    /// either of a job template being planned or of a node in the job store.
    /// </summary>
    public class PageAndBatteryCalculator : IPageAndBatteryCalculator
    {
        private IEnumerable<SensorCfg> m_Sensors;
        private IJobConfiguration m_Job;
        private IEnvironmentCfg m_Environment;
        private bool m_bHighPower;
        private double m_dPagesPerDay = 0;
        private double m_dAhPerYear = 0;

        public PageAndBatteryCalculator(IJobTemplate jobTpl, IEnvironmentCfg env)
        {
            m_Sensors = jobTpl.Sensors;
            m_Job = jobTpl.Job;
            m_Environment = env;
            CfgLookupCS cs = env.TransponderType.HasFlag(EnvironmentCfg.eTransponderType.Directional)
                ? jobTpl.DirectionalTpdr[env.MaxBaseLine] : jobTpl.Omni[env.MaxBaseLine];
            m_bHighPower = cs.isHighPower();
        }

        public PageAndBatteryCalculator(IBaseNodeStore ns, IBaseNode bn)
        {
            m_Sensors = bn.getSensors();
            m_Job = ns.getJob();
            m_Environment = ns.getEnvironment();
            m_bHighPower = bn.isBaselineHighPower;
        }

        public double PagesPerDay
        {
            get { return m_dPagesPerDay; }
        }

        public double AhPerYear
        {
            get { return m_dAhPerYear; }
        }

        /// <summary>
        /// Pages hold 512 bytes. Each awakening adds 5 bytes of diagnostics, wakeup logging 5 bytes
        /// per beacon (at most 14), and memory blocks a 9 byte footer per 512. High power baselines
        /// draw eight times the charge, and 0.072 Ah a day is drawn whatever is logged.
        /// </summary>
        public void RecalcPagesPerDay()
        {
            double dSize = 0;
            double dAh = 0;
            bool bLogBlock = false;
            int nBeacons = m_Job.NumberOfBeacons;
            foreach (SensorCfg sc in m_Sensors)
            {
                bool bBaseline = (sc.m_nSensorType == SensorDataTypes.eBaselineSDT);
                if (sc.m_isSensor && sc.m_bEnabled && (m_Environment.AreBaselinesEnabled || !bBaseline))
                {
                    dSize += sc.getSize(nBeacons);
                    dAh += sc.getAh(nBeacons) * ((bBaseline && m_bHighPower) ? 8.0 : 1.0);
                    bLogBlock |= sc.m_bWakeupLog;
                }
            }
            if (bLogBlock)
            {
                dSize += Math.Min(14, nBeacons) * 5;
            }
            dSize += 5.0;
            dSize += dSize * 9.0 / 512.0;

            double dAwakeningsPerDay = TimeSpan.FromDays(1).TotalMinutes / m_Job.LogPeriod;
            m_dPagesPerDay = dSize * dAwakeningsPerDay / 512.0;
            m_dAhPerYear = (dAh * dAwakeningsPerDay + 0.072) * 365.0;
        }
    }
}
