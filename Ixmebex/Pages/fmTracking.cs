/*
 * Shows a timed log of a node's depth and range readings. The constructor looks up the current
 * node from the node store, restores the saved inclinometer choice, and starts the first request.
 * Each request goes through TrackPlot, whose completion callback OnUpdate adds a row and restarts
 * the refresh timer. The timer tick, the Update button and a change of rate each lead to the next
 * request, so requests and rows follow one another without overlapping timers. Closing the form
 * stops the timer and drops the callback.
 */
using System;

using System.Windows.Forms;

using Ixmebex.Helpers;
using Ixmebex.CommsLib6G;
using Ixmebex.DalneTo;
using Ixmebex.MessageHandler;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
	public partial class fmTracking : BaseForm
	{
        private const string c_ParamUseInc = "UseInclinometerInTracking";
        /// <summary>
        /// Runs each request and holds the latest depth, range and inclinometer values that
        /// OnUpdate reads.
        /// </summary>
        private TrackPlot m_Tracking;

        private DalneTo.IBaseNodeStore m_ns;
        private DalneTo.IBaseNode m_bn;
        

		public fmTracking()
		{
			InitializeComponent();

            m_Tracking = new TrackPlot();
            m_Tracking.SubscribeToComplete(OnUpdate);

            m_ns = BaseNodeStore.getNodeStore();
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());

            // If we start the form and have no active node, then disable buttons that use
            // the individual node store and function from it, to prevent exceptions from
            // being caused
            m_btnUpdate.Enabled = (m_bn != null);

            // With no node, or a missing, empty or unparseable value, the inclinometer stays off
            // because TryParse leaves false on failure.
            string sUseInc = (m_bn != null) ? m_bn.FindParam(c_ParamUseInc) : null;
            bool bUseInc = false;
            if (!String.IsNullOrEmpty(sUseInc))
            {
                bool.TryParse(sUseInc, out bUseInc);
            }

            m_Tracking.UseInclinometer = bUseInc;
            m_cbInclinometer.Checked = bUseInc;

            // The timer is only ever started here or in StartTimer callers that check for a node,
            // so the tick handler and StartTimer can use m_bn without a null check.
            if (m_bn != null)
            {
                m_Tracking.Run(m_bn);
                StartTimer();
            }
		}


        private void m_tmRefresh_Tick(object sender, EventArgs e)
        {
            CommsLib.Report(DbgLevel.DEBUG, "Tracker", "Refresh Timer fired");

            ShowProgress(String.Format("Tracking {0} - Requesting Depth and Range", m_bn.getAddress()));
            m_Tracking.Run(m_bn);
        }


        private void OnUpdate()
        {
            if (FormHelper.InvokeRequired(this))
            {
                // Stops the timer before switching threads so it cannot fire again before the row
                // is added and StartTimer sets a new interval.
                m_tmRefresh.Enabled = false;

                FormHelper.BeginInvoke(this, new Action(OnUpdate), new object[0]);
                return;
            }

            CommsLib.Report(DbgLevel.DEBUG, "TrackPlot", "Displaying info");
                
            DateTime t = DateTime.UtcNow;

            string sTime = t.ToString("HH:mm:ss.ff");
            string sHRange = "-";
            string sRange = "-";
            string sDepth = "-";
            string sInc = "-";

            double dblDepth = m_Tracking.Depth;
            int iRange = 0;

            // A depth of zero or less leaves every column except the time as "-".
            if (dblDepth > 0)
            {
                sDepth = String.Format("{0:F0} m", dblDepth);

                if (int.TryParse(m_Tracking.m_sRange, out iRange) && (iRange > 0))
                {
                    // Example: a range of 2320000 gives 2000000, divided by 2000000 is 1, times a
                    // sound speed of 1500 gives 1500 m; below 100 m one metre is added.
                    double dblLineLength = iRange - 320000;
                    dblLineLength = dblLineLength / 2000000 * m_ns.dblSoundSpeed;

                    int iToAdd = (dblLineLength < 100 ? 1 : 0);

                    dblLineLength += iToAdd;

                    sRange = String.Format("{0:F0} m", dblLineLength);

                    // it's a slant range
                    if (dblLineLength > dblDepth)
                    {
                        dblLineLength = Math.Sqrt(dblLineLength * dblLineLength - dblDepth * dblDepth);

                        if (dblLineLength != double.NaN)
                        {
                            sHRange = String.Format("{0:F0} m", dblLineLength);
                        }
                    }
                }

                if (m_Tracking.UseInclinometer == true)
                {
                    sInc = m_Tracking.Inclinometer;
                }
            }

            AddLine(new String[] { sTime, sDepth, sHRange, sRange, sInc });

            StartTimer();
        }


        private void AddLine(String[] saText)
        {
            if (m_lvTrack.Items != null)
            {
                // Removing the oldest item before adding keeps the list at no more than 101 rows.
                if (m_lvTrack.Items.Count > 100)
                {
                    m_lvTrack.Items.RemoveAt(0);
                }

                m_lvTrack.Items.Add(new ListViewItem(saText));

                int iCount = m_lvTrack.Items.Count - 1;

                int iHeight = m_lvTrack.Height;
                int iItemHeight = m_lvTrack.GetItemRect(0).Height;
                // The number of whole rows that fit in the view sets the top item, so the newest
                // row lands at the bottom, and EnsureVisible then scrolls it into view.
                int iItemFit = iHeight / iItemHeight;
                int iStart = iCount - iItemFit;

                if (iStart > 0 && m_lvTrack.Items.Count > iStart && m_lvTrack.TopItem != null)
                {
                    m_lvTrack.TopItem = m_lvTrack.Items[iStart];
                }

                m_lvTrack.EnsureVisible(iCount);
            }
        }


        private void StartTimer()
        {
            double dPeriod = m_nudUpdateRate.Value;

            // The box holds seconds, from 20 to 360, while the timer wants milliseconds, so 60
            // becomes 60000.
            m_tmRefresh.Interval = Convert.ToInt32(dPeriod * 1000);
            m_tmRefresh.Start();

            DateTime NextRefresh = DateTime.UtcNow + new TimeSpan(0, 0, (int)dPeriod);

            ShowProgress(String.Format("Tracking {0} - waiting until {1}", m_bn.getAddress(), NextRefresh.ToString("HH:mm:ss")));

            m_Tracking.m_nUpdateRate = Convert.ToInt32(dPeriod);
            CommsLib.Report(DbgLevel.DEBUG, "Tracking", "start timer");
        }


        private void ShowProgress(string sText)
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action<string>(ShowProgress), sText);
            }
            else
            {
                this.Text = sText;
            }
        }


        private void m_btnUpdate_Click(object sender, EventArgs e)
        {
            // OnUpdate restarts the timer once this request completes, so the countdown begins
            // again from the manual update.
            m_tmRefresh.Enabled = false;
            m_Tracking.Run(m_bn);
        }


        private void fmTracking_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_tmRefresh.Enabled = false;
            // Without this, a request finishing after close would still call OnUpdate on this
            // form.
            m_Tracking.UnsubscribeToComplete(OnUpdate);
        }


        private void m_nudUpdateRate_UnitAwareControlChangeEvent(object sender, UnitAwareControlChangeEventArgs args)
        {
            m_tmRefresh.Enabled = false;
            if (m_bn != null)
            {
                StartTimer();
            }
        }


        private void m_cbInclinometer_CheckedChanged(object sender, EventArgs e)
        {
            m_Tracking.UseInclinometer = m_cbInclinometer.Checked;

            // setParam returns false when the parameter is not yet stored, so a new parameter is
            // added.
            if (m_bn != null && !m_bn.setParam(c_ParamUseInc, m_Tracking.UseInclinometer.ToString()))
            {
                m_bn.setParam(new DalneTo.BaseNodeParam(c_ParamUseInc, m_Tracking.UseInclinometer.ToString()));
            }
        }
	}
}
