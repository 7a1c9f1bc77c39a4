using System;
using System.Windows.Forms;

using Ixmebex.DalneTo;

namespace Ixmebex.Pages
{
    /// <summary>
    /// Logging page of the advanced configuration: the node's log period, first log time, jitter
    /// and sub-log period, as SLOG uses them. setConfig shows the node's values, UpdateNode stores
    /// them back.
    /// </summary>
    public class ucLogging : UserControl
    {
        /// <summary>
        /// Log period in minutes, kept in step with the box so the sensors page can use it.
        /// </summary>
        public int m_nLogPeriod = 0;

        private NumericUpDown m_nudLogPeriod = new NumericUpDown();
        private DateTimePicker m_dtpFirstLog = new DateTimePicker();
        private NumericUpDown m_nudJitter = new NumericUpDown();
        private NumericUpDown m_nudSubLog = new NumericUpDown();

        public ucLogging()
        {
            TableLayoutPanel tlp = new TableLayoutPanel();
            tlp.Dock = DockStyle.Fill;
            tlp.ColumnCount = 2;
            AddRow(tlp, "Log Period (minutes)", m_nudLogPeriod);
            AddRow(tlp, "First Log (UTC)", m_dtpFirstLog);
            AddRow(tlp, "Jitter (seconds)", m_nudJitter);
            AddRow(tlp, "Sub-log Period (seconds)", m_nudSubLog);
            Controls.Add(tlp);

            // Periods over 99 days and times over 240 s cannot be sent in SLOG; a zero period
            // would never let BaseNode.getStartTime find the first log time.
            m_nudLogPeriod.Minimum = 1;
            m_nudLogPeriod.Maximum = 143999;
            m_nudJitter.Maximum = 240;
            m_nudSubLog.Maximum = 240;
            m_dtpFirstLog.Format = DateTimePickerFormat.Custom;
            m_dtpFirstLog.CustomFormat = "yyyy-MM-dd HH:mm";
            m_nudLogPeriod.ValueChanged += (o, e) => m_nLogPeriod = (int)m_nudLogPeriod.Value;
        }

        private static void AddRow(TableLayoutPanel tlp, string sLabel, Control ctl)
        {
            Label lbl = new Label();
            lbl.Text = sLabel;
            lbl.AutoSize = true;
            tlp.Controls.Add(lbl);
            tlp.Controls.Add(ctl);
        }

        /// <summary>
        /// Missing or unreadable values show as 0, but the log period shows as getStartTime's
        /// default of 3 hours and the first log as the current time.
        /// </summary>
        public void setConfig(IBaseNode bn)
        {
            int n;
            DateTime dt;
            m_nudLogPeriod.Value = int.TryParse(bn.FindParam(BaseNode.s_ParamLogPeriod), out n) ? Math.Min(Math.Max(n, 1), 143999) : 3 * 60;
            m_dtpFirstLog.Value = DateTime.TryParse(bn.FindParam(BaseNode.s_ParamFirstLog), out dt) ? dt : DateTime.UtcNow;
            m_nudJitter.Value = int.TryParse(bn.FindParam(BaseNode.s_ParamJitter), out n) ? Math.Min(Math.Max(n, 0), 240) : 0;
            m_nudSubLog.Value = int.TryParse(bn.FindParam(BaseNode.s_ParamSubLogPeriod), out n) ? Math.Min(Math.Max(n, 0), 240) : 0;
            m_nLogPeriod = (int)m_nudLogPeriod.Value;
        }

        public void UpdateNode(IBaseNode bn)
        {
            IBaseNodeStore ns = BaseNodeStore.getNodeStore();
            ns.setParam(bn, BaseNode.s_ParamLogPeriod, m_nudLogPeriod.Value.ToString());
            ns.setParam(bn, BaseNode.s_ParamFirstLog, m_dtpFirstLog.Value.ToString());
            ns.setParam(bn, BaseNode.s_ParamJitter, m_nudJitter.Value.ToString());
            ns.setParam(bn, BaseNode.s_ParamSubLogPeriod, m_nudSubLog.Value.ToString());
        }
    }
}
