/*
 * Lets the user pick a range of node log pages, retrieve them in batches of up to 500 and export
 * the stored data to CSV. RefreshPage must run first: it loads the node store and current node
 * into m_ns and m_bn, which most handlers use without a null check, and fills the page boxes from
 * the node's test data. The find, bookmark and telemetry buttons start message objects whose
 * completion callbacks post themselves to the UI thread, update the page boxes and recalculate the
 * page count and time estimate. A retrieve click runs the first batch, and OnRetrievePages chains
 * further batches through a 100 ms one-shot timer, with OnRetrieveRetry rerunning failed ones.
 * Page updates and beacon diagnostics move the progress bar along the way.
 */
using System;
using System.Windows.Forms;

using Ixmebex.DalneTo;
using Ixmebex.MessageHandler;
using Ixmebex.CommsLib6G;
using Ixmebex.Helpers;
using Ixmebex.Commands6G;
using Ixmebex.UIControls;

namespace Ixmebex.Pages
{
    public partial class ucRetrieveData : UserControl, IucTabPage
    {
        /// <summary>
        /// Ranges larger than this are split: OnRetrievePages starts the next batch at the page
        /// reached. For example, pages 1 to 1200 run as 500 pages, then 500 more from wherever the
        /// first run stopped, and so on.
        /// </summary>
        private const int c_nMaxMultiPage = 500;    // Maximum pages to retrieve in one go
        /// <summary>
        /// The ordinal values index ilResults, whose images are keyed OK at 0 and Failed at 1 in
        /// InitializeComponent.
        /// </summary>
        private enum eImg { OK, Failed };           // Images in ilResults

        /// <summary>
        /// Both are set by RefreshPage. If no current node is found, the control is disabled
        /// instead of leaving handlers to use a null node.
        /// </summary>
        private IBaseNodeStore m_ns = null;
        private IBaseNode m_bn = null;

        // Messages
        private FindPage m_FindPage = null;
        /// <summary>
        /// Created on the first retrieve click and reused for every batch and retry, so its three
        /// subscriptions are added only once.
        /// </summary>
        private RetrievePages m_RetrievePages = null;
        /// <summary>
        /// Replaced on each bookmark click. OnGetBookmark unsubscribes itself from it.
        /// </summary>
        private GetBookmark m_GetBookmark = null;
        private ExportData m_Export = null;
        private SetTelemetry m_SetTelemetry = null;

        /// <summary>
        /// Set by RefreshPage to the inclusive page count shown in tbPagesTotal.
        /// </summary>
        private int m_nPagesToRetrieve = 1;
        /// <summary>
        /// Created once, disabled, by ScheduleRetrieve. Each Change call arms it for a single
        /// firing.
        /// </summary>
        private System.Threading.Timer tmDelayRetrieve = null;

        // Retrieval timing
        private DateTime m_dtRetrieveStartTime = DateTime.UtcNow;
        /// <summary>
        /// The whole-range estimate. CalculatePageTiming sets it while no run is active, and
        /// UpdateTime sets it during a run.
        /// </summary>
        private TimeSpan m_tsToComplete = new TimeSpan();

        /// <summary>
        /// True from Retrieve starting a batch until OnRetrievePages handles its completion. It
        /// gates the diagnostic-driven progress bar advance.
        /// </summary>
        private bool m_bRetrieving = false;

        /// <summary>
        /// Reset to true on each retrieve click. Once any batch reports failure it stays false for
        /// the rest of the range, so the final icon is Failed.
        /// </summary>
        private bool m_bRetrievalSuccessfulSoFar = true;

        /// <summary>
        /// Names come from ucAcousticInitialise and are indexed by m_nCurrentTelemetryScheme. The
        /// same index also selects mapTStoPageRate and the progress shift in OnDiagnostic. It
        /// starts at 3 until RefreshPage or OnSetTelemetry reads the node's nTS.
        /// </summary>
        private string[] m_saTelemetrySchemes;
        private int m_nCurrentTelemetryScheme = 3;

        /// <summary>
        /// Divided into 60 × pages in CalcTotalSeconds to give seconds, so each entry is pages per
        /// minute for that scheme index. With eight entries, only indexes 0 to 7 are valid.
        /// </summary>
        private int[] mapTStoPageRate =
        {
            1,
            2,
            8,
            16,
            36,
            84,
            40,
            150
        };
        /// <summary>
        /// Retries left for the current batch. It is reloaded from m_ns.nRetry on each click and
        /// each new batch, and counted down by OnRetrieveRetry.
        /// </summary>
        private int m_nRetry = 1;
        /// <summary>
        /// Set when a retry is scheduled so that OnRetrievePages ignores the completion of the
        /// failed run. DelayedRetrieve clears it just before rerunning.
        /// </summary>
        private bool m_bRetryInProgress = false;

        // Create ucRetrieveData object
        public ucRetrieveData()
        {
            InitializeComponent();
            // Overrides the designer's false so the beacon shows its text.
            ucBeacon.ShowText = true;

            // Built only to read its TelemScheme name list.
            ucAcousticInitInterface aii = new ucAcousticInitialise();
            m_saTelemetrySchemes = aii.TelemScheme;
        }

        // Update the timer display
        public void UpdateTime()
        {
            // Runs only during an active run with more than a second estimated. It re-derives the
            // estimate from whatever count tbPagesTotal currently shows.
            if (m_RetrievePages != null && m_RetrievePages.isRunning() && m_tsToComplete.TotalSeconds > 1)
            {
                int nPages;
                // If the text does not parse, the previous estimate is kept but still redisplayed.
                if (Int32.TryParse(tbPagesTotal.Text, out nPages))
                {
                    int nSeconds = CalcTotalSeconds(nPages);
                    m_tsToComplete = new TimeSpan(0, 0, nSeconds);
                }

                tbTimeToComplete.Text = m_tsToComplete.ToString();
            }
        }

        // Calculate total seconds performed
        // n page = nPages
        private int CalcTotalSeconds(double nPages)
        {
            int nSeconds = 0;
            // A direct link allows 0.8 s per page, truncated: 32 pages gives 25 s. Acoustic at
            // scheme 3 (rate 16) gives 60 × 32 / 16 = 120 s for the same 32 pages, and scheme 0
            // gives 1920 s.
            if (CommonHandling.getConnection().isDirect())
            {
                nSeconds = (int)( nPages * 80 / 100.00);
            }
            else
            {
                nSeconds = (int)(60.0 * nPages / mapTStoPageRate[m_nCurrentTelemetryScheme]);
            }
            return nSeconds;
        }

        // Calculate the per-page timing and total retrieval time
        protected void CalculatePageTiming()
        {
            try
            {
                // Inclusive count: pages 5 to 7 give 3. When first is one past last the count is
                // 0, which is still written out.
                double nPages = nudLastPage.Value - nudFirstPage.Value + 1;

                // Update node test values
                if (nPages >= 0)
                {
                    tbPagesTotal.Text = nPages.ToString();
                    // Stores the range in the node's test data. Any exception here, including one
                    // from a null m_bn, is logged by the catch instead of escaping to the UI
                    // handler.
                    INodeTest nt = m_bn.getTest();
                    nt.setLastCurrentPage((int)nudLastPage.Value, (int)nudFirstPage.Value);
                }

                // During a run the estimate is left to UpdateTime.
                if (m_RetrievePages == null || !m_RetrievePages.isRunning())
                {
                    // Determine time to retrieve pages
                    int nSeconds = CalcTotalSeconds(nPages);

                    m_tsToComplete = new TimeSpan(0, 0, nSeconds);

                    tbTimeToComplete.Text = m_tsToComplete.ToString();
                }
            }
            catch (Exception ex)
            {
                WindowsEvent.Log(ex);
            }
        }

        /// <summary>
        /// Initialise comms lig 6g to get diagnostics
        /// </summary>
        /// <param name="Comms"></param>
        public void ListenForDiagnostics(Comms6G Comms)
        {
            // OnDiagnostic marshals itself to the UI thread, so the subscription may deliver on
            // any thread.
            Comms.SubscribeToDiagnostics(OnDiagnostic);
        }

        //
        // Event Handlers
        //

        private void OnFirstPage()
        {
            // Completion callbacks may arrive off the UI thread. They re-post themselves with
            // BeginInvoke and return, and the work is done on the second, UI-thread pass.
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnFirstPage));
            }
            else
            {
                // Unsubscribed first so the handler acts once per find request.
                m_FindPage.UnsubscribeToComplete(this.OnFirstPage);

                double firstPage;
                double lastPage;

                // Both strings must parse, otherwise the boxes are left unchanged.
                if (Double.TryParse(m_FindPage.m_sFirstPage, out firstPage) &&
                    Double.TryParse(m_FindPage.m_sLastPage, out lastPage))
                {
                    // Both maxima are widened before Value is set, so the found page is not capped
                    // by the old limit on either box.
                    if (lastPage > nudFirstPage.MaxValue)
                    {
                        nudFirstPage.MaxValue = lastPage;
                        nudLastPage.MaxValue = lastPage;
                    }

                    // Keeps first ≤ last by pushing the last box up, then recounts pages through
                    // nudUpdatePageTotal.
                    nudFirstPage.Value = firstPage;
                    if (nudFirstPage.Value > nudLastPage.Value)
                    {
                        nudLastPage.Value = nudFirstPage.Value;
                    }

                    nudUpdatePageTotal(null, null);
                }
            }
        }

        private void OnLastPage()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnLastPage));
            }
            else
            {
                m_FindPage.UnsubscribeToComplete(this.OnLastPage);

                double firstPage;
                double lastPage;

                if (Double.TryParse(m_FindPage.m_sFirstPage, out firstPage)
                    && Double.TryParse(m_FindPage.m_sLastPage, out lastPage))
                {
                    if (lastPage > nudFirstPage.MaxValue)
                    {
                        nudFirstPage.MaxValue = lastPage;
                        nudLastPage.MaxValue = lastPage;
                    }

                    // Takes the same parsed m_sFirstPage field that OnFirstPage uses. If it falls
                    // below the first box, the first box is pulled down to match.
                    nudLastPage.Value = firstPage;
                    if (nudFirstPage.Value > nudLastPage.Value)
                    {
                        nudFirstPage.Value = nudLastPage.Value;
                    }

                    nudUpdatePageTotal(null, null);
                }
            }
        }

        private void OnGetBookmark()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnGetBookmark));
            }
            else
            {
                m_GetBookmark.UnsubscribeToComplete(this.OnGetBookmark);

                double firstPage;
                double lastPage;

                // Bookmark 2 becomes the first page and bookmark 3 the last.
                if (Double.TryParse(m_GetBookmark.m_sBookmark2, out firstPage)
                    && Double.TryParse(m_GetBookmark.m_sBookmark3, out lastPage))
                {
                    // Clamp values 
                    if (firstPage < 1) firstPage = 1;
                    // Clamped to 1, the boxes' minimum.
                    if (lastPage < 1) lastPage = 1;

                    if (lastPage > nudFirstPage.MaxValue)
                    {
                        nudFirstPage.MaxValue = lastPage;
                        nudLastPage.MaxValue = lastPage;
                    }

                    // Last is set before first so the comparison below uses the new last page. For
                    // example, with the first box at 900 and bookmarks 10 to 500, last becomes 500
                    // and first becomes 500 rather than 10.
                    nudLastPage.Value = lastPage;

                    // Don't allow start page > nudLastPage.Value
                    if (nudFirstPage.Value > nudLastPage.Value)
                    {
                        nudFirstPage.Value = nudLastPage.Value;
                    }
                    else
                    {
                        nudFirstPage.Value = firstPage;
                    }

                    INodeTest test = m_bn.getTest();
                    // Records the clamped bookmark pair, not the box values, as the last retrieved
                    // range.
                    test.setLastRetrievedPage((int)lastPage, (int)firstPage);

                    nudUpdatePageTotal(null, null);
                }
            }
        }

        //
        // Retrieve page
        //

        private void ScheduleRetrieve()
        {
            // Created with infinite due time and period so it does not fire until Change arms it.
            if (tmDelayRetrieve == null)
            {
                tmDelayRetrieve = new System.Threading.Timer(DelayedRetrieve, this, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
            }

            // This timer runs once after 100 milliseconds
            tmDelayRetrieve.Change(100, System.Threading.Timeout.Infinite);
        }

        /// <summary>
        /// Completion of a run that OnRetrieveRetry is rerunning is ignored.
        /// </summary>
        private void OnRetrievePages()
        {
            if (!m_bRetryInProgress)
            {
                if (FormHelper.InvokeRequired(this))
                {
                    FormHelper.BeginInvoke(this, new Action(OnRetrievePages));
                }
                else
                {
                    bool bShowResult = true;
                    m_bRetrieving = false;

                    if (m_bRetrievalSuccessfulSoFar)
                    {
                        // Sticky: one failed batch marks the whole range as failed.
                        m_bRetrievalSuccessfulSoFar = !m_RetrievePages.m_bFailed;
                    }

                    // Unless the run was aborted, got no reply or failed without getting past its first
                    // page, the next batch starts at the page reached. Its retry count is reset, and
                    // the result icon is held back until the whole range is done.
                    if (!m_RetrievePages.m_bAborted && !m_RetrievePages.m_bNoReply
                        && (!m_RetrievePages.m_bFailed || m_RetrievePages.m_nPage > nudFirstPage.Value)
                        && m_RetrievePages.m_nPage < nudFirstPage.MaxValue)
                    {
                        // m_nPage is one past the last confirmed page, from
                        // OnUpdateRetrieveProgress. For example, with range 1 to 1200 and a first
                        // batch ending at 501, first becomes 501. Since 1200 ≥ 501, the next batch
                        // is scheduled and the icon waits.
                        nudFirstPage.Value = m_RetrievePages.m_nPage;

                        // Once first passes last, control falls through to show the result.
                        if (nudLastPage.Value >= nudFirstPage.Value)
                        {
                            // Each new batch gets a fresh retry budget.
                            m_nRetry = m_ns.nRetry;
                            ScheduleRetrieve();
                            bShowResult = false;
                        }
                    }
                    else if (m_RetrievePages.m_nPage > nudFirstPage.MaxValue)
                    {
                        // A run that reached past the maximum pins the first box at that maximum.
                        nudFirstPage.Value = nudFirstPage.MaxValue;
                    }

                    if (bShowResult)
                    {
                        // The icon reflects the sticky flag across every batch, not just the last
                        // one.
                        pbRetrieve.Image = ilResults.Images[m_bRetrievalSuccessfulSoFar ? (int)eImg.OK : (int)eImg.Failed];
                        pbRetrieve.Visible = true;

                        // Resets the bar, refreshes the estimate for the range now in the boxes,
                        // and stamps the node's last time.
                        pBar.Value = pBar.Minimum;
                        CalculatePageTiming();

                        m_bn.getTest().setTime(eTimeType.Last);
                    }
                }
            }
        }

        // We've retrieved a page, so update the first page and the progress bar
        private void OnUpdateRetrieveProgress(int nPage)
        {
            // The bar uses 16 units per page, starting at first × 16. For example, with first page
            // 10 and 5 pages the range is 160 to 240, and page 12 sets 192. A value below Minimum
            // throws ArgumentOutOfRangeException, which the catch reports.
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<int>(OnUpdateRetrieveProgress), nPage);
            }
            else
            {
                try
                {
                    // Avoid errors if the progress goes over the maximum
                    pBar.Value = Math.Min(nPage * 16, pBar.Maximum);

                    // Avoid flicker with the node would make me think something went wrong and restated
                    if (!m_RetrievePages.m_bFailed)
                    {
                        // There is only one response to 'set blocks', match the wanted page to the response we got...
                        nudFirstPage.Value = Math.Min(nPage + 1, nudFirstPage.MaxValue);
                        // Makes OnRetrievePages continue from the page after this one.
                        m_RetrievePages.m_nPage = nPage + 1;
                    }
                }
                catch (Exception ex)
                {
                    CommsLib.Report(DbgLevel.Exception, "Retrieve Pages", ex.ToString());
                }
            }
        }

        // Called when the set ts message has completed
        private void OnSetTelemetry()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(OnSetTelemetry));
            }
            else
            {
                // Only on success. The scheme is read back from the node's test data, not from the
                // dialog choice.
                if (m_SetTelemetry.m_bSetOk)
                {
                    INodeTest test = m_bn.getTest();
                    m_nCurrentTelemetryScheme = test.nTS;
                    tbTS.Text = m_saTelemetrySchemes[m_nCurrentTelemetryScheme];

                    CalculatePageTiming();
                }
            }
        }

        /// <summary>
        /// Beacon diagnostic messgaes
        /// </summary>
        /// <param name="nXc">Signal Quality</param>
        /// <param name="nSnr">Signal to Noise</param>
        /// <param name="nDbv">Signal Strength</param>
        private void OnDiagnostic(int nXc, int nSnr, int nDbv)
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action<int, int, int>(OnDiagnostic), nXc, nSnr, nDbv);
            }
            else
            {
                try
                {
                    CommsLib.Report(DbgLevel.Data, "Diagnostic", string.Format("Received Signal Quality {0}, Signal to Noise {1}, Signal Strength {2}", nXc, nSnr, nDbv));

                    // Any diagnostic turns the lights on.
                    ucBeacon.On = true;
                    ucBeacon.XC = (short)nXc;
                    ucBeacon.SNR = (short)nSnr;
                    ucBeacon.DBV = (short)nDbv;

                    if (m_bRetrieving && pBar.Value < pBar.Maximum)
                    {
                        CommsLib.Report(DbgLevel.Data, "Retrieve Progress", string.Format("Updating Progress Min {0}, Value {1}, Max {2}", pBar.Minimum, pBar.Value, pBar.Maximum));
                        // Advances 2^scheme units per diagnostic, capped at Maximum. At scheme 3
                        // that is 8 units, half of the 16 units per page, so the bar moves between
                        // page updates.
                        int nUnitsPerTick = 1 << m_nCurrentTelemetryScheme;
                        pBar.Value = Math.Min(pBar.Value + nUnitsPerTick, pBar.Maximum);
                    }
                }
                catch (Exception ex)
                {
                    CommsLib.Report(DbgLevel.Exception, "Retrieve Pages", ex.ToString());
                }
            }
        }

        /// <summary>
        /// ucRetrieveData object callback
        /// </summary>
        /// <param name="o">Pass in ucRetrieveData object</param>
        private static void DelayedRetrieve(object o)
        {
            // Runs on a thread-pool thread from the timer. Retrieve marshals itself to the UI
            // thread.
            CommsLib.Report(DbgLevel.Data, "Retrieve Progress", "Delayed Retrieve");
            ucRetrieveData rd = o as ucRetrieveData;
            if (rd != null)
            {
                // Cleared before Retrieve so the new run's completion is handled.
                rd.m_bRetryInProgress = false;
                rd.Retrieve();
            }
        }

        /// <summary>
        /// Retrieve data from node
        /// </summary>
        private void Retrieve()
        {
            if (FormHelper.InvokeRequired(this))
            {
                FormHelper.BeginInvoke(this, new Action(Retrieve));
            }
            else
            {
                // Read at call time, so retries and later batches start from the current first
                // page. For example, pages 1 to 1200 give 1200, capped to a 500-page batch.
                double nPages = nudLastPage.Value - nudFirstPage.Value + 1;

                int nPagesToRetrieve = (int)Math.Min(nPages, c_nMaxMultiPage);

                m_RetrievePages.Run(m_bn, (int)nudFirstPage.Value, nPagesToRetrieve);
                m_bRetrieving = true;
            }
        }

        /// <summary>
        /// Refresh the attached node information if the user has changed it
        /// </summary>
        public void RefreshPage()
        {
            // Fetched afresh on each refresh.
            m_ns = BaseNodeStore.getNodeStore();

            // Show or hide the transponder type control
            switch (m_ns.getConnectedDevice())
            {
                case enumConnectionType.None:
                    // If a node is found below, the control is re-enabled with only export usable.
                    Enabled = false;
                    gbTelem.Visible = false;
                    tbTS.Visible = false;
                    lblTelemSet.Text = "Connected unit unknown";
                    lblTelemSet.Visible = true;
                    break;

                case enumConnectionType.Direct:
                    // Serial connection
                    gbTelem.Visible = false;
                    tbTS.Visible = false;
                    lblTelemSet.Text = "Serial connection to Transponder";
                    lblTelemSet.Visible = true;
                    break;

                case enumConnectionType.Acoustic:
                    gbTelem.Visible = true;
                    tbTS.Visible = true;
                    lblTelemSet.Text = "Telemetry Setting:";
                    lblTelemSet.Visible = true;
                    break;
            }
            // The beacon is shown only when the telemetry group is, which is for acoustic
            // connections.
            ucBeacon.Visible = gbTelem.Visible;

            pbRetrieve.Visible = false;
            pBar.Value = pBar.Minimum;

            // Without a current node the whole control is disabled and the rest is skipped.
            m_bn = m_ns.findNodeFromId(m_ns.getCurrentNode());
            if (m_bn == null)
            {
                Enabled = false;
                return;
            }

            if (m_ns.getConnectedDevice() == enumConnectionType.None)
            {
                Enabled = true;
                gbPages.Enabled = false;
                ucBeacon.Enabled = false;
                gbProgress.Enabled = false;
                gbSelectPages.Enabled = false;
                gbTelem.Enabled = false;
                btnRetrieve.Enabled = false;
                btnExport.Enabled = true;
            }
            else
            {
                ucBeacon.Text = string.Format("Signal from {0}", m_bn.getAddress());
                ucBeacon.On = false;
                Enabled = true;
                ucBeacon.Enabled = true;
                gbProgress.Enabled = true;
                gbPages.Enabled = true;
                gbSelectPages.Enabled = true;
                gbTelem.Enabled = true;
                btnRetrieve.Enabled = true;

                // Uses the node's stored last time if it parses, otherwise the current UTC time.
                DateTime dtPage = DateTime.UtcNow;
                INodeTest nt = m_bn.getTest();
                if (!DateTime.TryParse(nt.getTime(eTimeType.Last), out dtPage))
                {
                    dtPage = DateTime.UtcNow;
                }
                dtpLastPage.Value = dtPage;
                // Clamped to at least 1, the boxes' minimum. MaxValue is set before Value on each
                // box so the value is not capped by an old maximum.
                // The stored pages are read first: setting the last page stores both boxes' pages.
                int nStoredLastPage = nt.nCurrentLastPage;
                int nStoredFirstPage = nt.nCurrentPage;
                nudLastPage.MaxValue = Math.Max(nt.nLastPage, 1);
                nudLastPage.Value = Math.Max(nStoredLastPage, 1);
                nudFirstPage.MaxValue = Math.Max(nt.nLastPage, 1);
                nudFirstPage.Value = Math.Max(nStoredFirstPage, 1);

                // Below sets the date time of the first page box via recovered page time
                if (!DateTime.TryParse(nt.getTime(eTimeType.First), out dtPage))
                {
                    dtPage = dtpLastPage.Value;
                }
                dtpFirstPage.Value = dtPage;

                // Below sets the date time of the first page box based on the value read from the node
                string sFirstPage = m_bn.FindParam("FirstLog");

                if (DateTime.TryParse(sFirstPage, out dtPage))
                {
                    dtpFirstPage.Value = dtPage;
                }

                m_nCurrentTelemetryScheme = nt.nTS;
                // nTS indexes the scheme names directly, so it must be within the list.
                tbTS.Text = m_saTelemetrySchemes[m_nCurrentTelemetryScheme];

                double nPages = nudLastPage.Value - nudFirstPage.Value;

                // Inclusive count, matching CalculatePageTiming.
                m_nPagesToRetrieve = (int)nPages + 1;
                tbPagesTotal.Text = m_nPagesToRetrieve.ToString();
                CalculatePageTiming();

                pbRetrieve.Visible = false;
                btnExport.Enabled = true;
            }
        }

        /// <summary>
        /// Called when the hciRetrievePages.m_bFailed is true
        /// meaning there is likely to be reattempts for the transponder retrieval
        /// </summary>
        private bool OnRetrieveRetry()
        {
            // Returns false when a retry is scheduled and true when the budget is spent. With
            // nRetry 2, the first two failures retry and the third returns true.
            bool bDontRetry = true;

            if (m_nRetry > 0)
            {
                m_nRetry--;
                ScheduleRetrieve();
                bDontRetry = false;
                // Makes OnRetrievePages ignore the failed run's completion until DelayedRetrieve
                // clears the flag.
                m_bRetryInProgress = true;
            }

            return bDontRetry;
        }

        //
        // UI Handlers
        //

        // Retrieve data
        private void btnRetrieve_Click(object sender, EventArgs e)
        {
            // Subscriptions are made only when the object is created, so repeated clicks do not
            // add handlers.
            if (m_RetrievePages == null)
            {
                m_RetrievePages = new RetrievePages();

                m_RetrievePages.SubscribeToComplete(this.OnRetrievePages);
                m_RetrievePages.SubscribeToUpdatePage(this.OnUpdateRetrieveProgress);
                m_RetrievePages.SubscribeToRetrieveRetry(this.OnRetrieveRetry);
            }

            // 16 progress units per page. For example, first 10 and last 14 give Minimum 160, 5
            // pages and Maximum 240.
            pBar.Minimum = (int)nudFirstPage.Value * 16;
            pBar.Value = pBar.Minimum;

            double nPages = nudLastPage.Value - nudFirstPage.Value + 1;
            // Reset before the range check, so even an empty range clears an earlier failure.
            m_bRetrievalSuccessfulSoFar = true;

            // An empty range starts nothing.
            if (nPages > 0)
            {
                pBar.Maximum = (int)(pBar.Minimum + nPages * 16);

                CalculatePageTiming();

                pbRetrieve.Visible = false;

                m_nRetry = m_ns.nRetry;
                Retrieve();
            }
        }

        // Get first page
        private void btnFirstPage_Click(object sender, EventArgs e)
        {
            // A fresh FindPage per click. OnFirstPage reads its result and unsubscribes.
            m_FindPage = new FindPage();
            m_FindPage.SubscribeToComplete(this.OnFirstPage);
            m_FindPage.Run(m_bn, dtpFirstPage.Value);
        }

        // Get last page
        private void btnLastPage_Click(object sender, EventArgs e)
        {
            m_FindPage = new FindPage();
            m_FindPage.SubscribeToComplete(this.OnLastPage);
            m_FindPage.Run(m_bn, dtpLastPage.Value);
        }

        // Update the total pages
        private void nudUpdatePageTotal(object sender, UnitAwareControlChangeEventArgs args)
        {
            // From and To precedence higher than datatime pickers
            if (nudFirstPage.Value > nudLastPage.Value + 1)
            {
                if (nudLastPage.MaxValue < nudFirstPage.MaxValue)
                {
                    // Widened first so the last box can hold the first box's value.
                    nudLastPage.MaxValue = nudFirstPage.MaxValue;
                }
                nudLastPage.Value = nudFirstPage.Value;
            }

            double nPages = nudLastPage.Value - nudFirstPage.Value + 1;

            // Make sure there is a page to be retrieved
            if (nPages >= 0)
            {
                tbPagesTotal.Text = nPages.ToString();
                CalculatePageTiming();
            }

            btnRetrieve.Enabled = nPages > 0;
        }

        // Get Bookmarks
        private void btnBookmarks_Click(object sender, EventArgs e)
        {
            m_GetBookmark = new GetBookmark();
            m_GetBookmark.SubscribeToComplete(this.OnGetBookmark);
            m_GetBookmark.Run(m_bn);
        }

        // Export data retrieved to CSV file
        private void btnExport_Click(object sender, EventArgs e)
        {
            // Needs only a node, so export works even with no connection.
            if (m_bn != null)
            {
                if (m_Export == null)
                {
                    m_Export = new ExportData();
                }

                SaveFileDialog sd = new SaveFileDialog();
                sd.DefaultExt = ".csv";
                // Named from the node id, address and current UTC time, and placed by default in
                // the node store file's folder.
                sd.FileName = string.Format("Data_{0}_{1}_{2}.csv", m_bn.Id, m_bn.getAddress(), DateTime.UtcNow.ToString("yyMMddHHmmss"));
                sd.InitialDirectory = System.IO.Path.GetDirectoryName(m_ns.GetFileName());
                if (sd.ShowDialog() == DialogResult.OK)
                {
                    m_Export.ProcessData(m_bn, sd.FileName, cbVisualiseData.Checked);
                }
            }
        }

        // Setting the telemtery scheme
        private void btnUpdateTS_Click(object sender, EventArgs e)
        {
            // Prompt user to verify they wish to update the telemetry scheme
            fmTelemetry form = new fmTelemetry(m_bn);

            // The telemetry is changed only if the dialog returns OK. The SetTelemetry object and
            // its subscription are created once.
            if (form.ShowDialog() == DialogResult.OK)
            {
                if (m_SetTelemetry == null)
                {
                    m_SetTelemetry = new SetTelemetry();
                    m_SetTelemetry.SubscribeToComplete(this.OnSetTelemetry);
                }

                m_SetTelemetry.Run(m_bn, form.TelemetryScheme);
            }
        }

        private void cbVisualiseData_CheckedChanged(object sender, EventArgs e)
        {
            // Clears UserModified on every toggle, so the box is not left in its user-modified
            // state.
            cbVisualiseData.UserModified = false;
        }
    }
}
