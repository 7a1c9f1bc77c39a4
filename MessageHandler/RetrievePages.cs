/*
 * Retrieves a run of pages from a node with one RPAG command and saves each page as it arrives.
 * Run sets the node, the first page and the page count, and sendRPAG trims that count to the
 * node's limits. Each delivered page is written to a .dat file, decoded and reported to UpdatePage
 * subscribers. The RPAG reply then records the next page and the failure flags and raises
 * completion.
 */
using System;
using System.IO;
using CommandsDAS;
using CommsLib6G;
using DalneTo;
using HubHelper;

namespace MessageHandler
{
	public class RetrievePages : CommonHandling
	{
		public int m_nPage;
		public int m_nMultipage=1;
		/// <summary>
		/// Only Run clears this flag. Errors, aborts, a reply flagged abort, no data or no reply,
		/// and an undecodable page all set it.
		/// </summary>
		public bool m_bFailed;

		DecodeData m_dd = new DecodeData();
		Action<int> m_actUpdatePage;
		Func<bool> m_funcRetrieveRetry;

		#region constructor
		public RetrievePages()
		{
			m_sName = "Retrieve Pages";
		}
		#endregion // constructors
		#region Public methods
		public void Run( BaseNode bn, int nFirst, int nMulti)
		{
			Run();
			m_bFailed = false;
			m_bn = bn;
			m_sAddress = m_bn.getAddress();
			s_Command.setDirect( s_ns.getConnectedDevice() == enumConnectionType.DIRECT);
			m_nPage = nFirst;
			m_nMultipage = nMulti;
			resetRetry();
			s_NextAction = sendRPAG;				
			sendRPAG();
		}

		public void SubscribeToUpdatePage( Action<int> act)
		{
			m_actUpdatePage += act;
		}

		public void UnsubscribeToUpdatePage( Action<int> act)
		{
			m_actUpdatePage -= act;
		}

		


		public void SubscribeToRetrieveRetry( Func<bool> fn)
		{
			m_funcRetrieveRetry += fn;
		}

		public void UnsubscribeToRetrieveRetry( Func<bool> fn)
		{
			if( m_funcRetrieveRetry != null)
			{
				m_funcRetrieveRetry -= fn;
			}
		}
		#endregion // public methods

		#region protected methods
		protected void FireUpdatePage( int nPage)
		{
			if( m_actUpdatePage != null)
			{
				m_actUpdatePage( nPage);
			}
		}

		/// <summary>
		/// With several subscribers only the last one's return value counts, and with none the
		/// result is false, which keeps a timed-out RPAG away from base error handling.
		/// </summary>
		protected bool FireRetrieveRetry()
		{
			bool bOk = false;
			if( m_funcRetrieveRetry != null)
			{
				bOk = m_funcRetrieveRetry();
			}
			return bOk;
		}

		protected override void OnErrorHandling( Exception Error)
		{
			bool bError = true;
			// Only a timed-out RPAG asks the retry subscribers. Any other error always reaches the
			// base handler.
			if( s_NextCmd != null && s_NextCmd is CommandRPAG && s_NextCmd.m_bTimedout )
			{
				bError = FireRetrieveRetry();
			}
			m_bFailed = true;
			if( bError )
			{
				base.OnErrorHandling( Error );
			}
		}

		/// <summary>
		/// Acts only while RPAG is pending, and removes the save callback before aborting so no
		/// further pages are written.
		/// </summary>
		protected override void Abort()
		{
			if( s_NextCmd is cmdRPAG)
			{
				m_bFailed = true;
				cmdRPAG CmdRpag = s_NextCmd as cmdRPAG;
				CmdRpag.unsubscribeToSavePage(SaveBinaryData);
				s_Command.abortCmd();
				FireComplete();
			}
		}
		
		#endregion // protected methods

		#region private methods
		void sendRPAG()
		{
			int nMulti = m_nMultipage;
			int nLimit;

			string sBatchParam = s_ns.FindHeaderParam( "Batchpages");
			int nBatches = s_ns.nBatchLimit(m_bn.m_Test.m_nTS);
			// For example, with 40 pages requested, a node batch limit of 20, Batchpages of 10 and
			// a direct link, the count goes 40 → 20 → 10 and stays 10 under the cap of 15. A limit
			// of zero or less, or an unparsable header, leaves the count unchanged.
			if( nBatches > 0 && m_nMultipage > nBatches)
			{
				nMulti = nBatches;
			}
			if ( int.TryParse( sBatchParam, out nLimit) && nLimit > 0 &&  nMulti > nLimit )
			{
				CommsLib.Report( DbgLevel.Info, m_sAddress, string.Format( "Limit Batch of records to {0} pages", nLimit));
				nMulti = nLimit;
			}
			if( s_Command.isDirect())
			{
				nMulti = Math.Min( nMulti, 15);
			}
			cmdRPAG RPAG = cmdRPAG.getCommand( m_sAddress, m_nPage, nMulti);
			RPAG.Subscribe( this );
			// Removing the callback before adding it keeps it registered once if this command
			// object already holds it, so each page is saved once.
			RPAG.unsubscribeToSavePage(SaveBinaryData);
			RPAG.subscribeToSavePage(SaveBinaryData);
			RPAG.setSpecificHandler( ProcessRPAG);
			string sProgress = "";
			if( nMulti > 1 )
			{
				sProgress = string.Format( "Requesting page {0} to {1}", m_nPage, m_nPage + nMulti-1);
				CommsLib.Report( DbgLevel.Info, m_sAddress, sProgress);
			}
			else
			{
				sProgress = string.Format( "Requesting page {0}", m_nPage);
				CommsLib.Report( DbgLevel.Info, m_sAddress, sProgress);
			}
			m_nRetry = 0;
			ShowProgress( sProgress, RPAG );
			sendCommand( RPAG, m_nTimeout);
		}

		bool ProcessRPAG( GenericMsg gm )
		{
			cmdRPAG dlr = gm as cmdRPAG;
			bool bReturn = false;
            if (dlr != null)
            {
                bReturn = true;
                m_bFailed |= (dlr.m_bAbort || dlr.m_bNoData || dlr.m_bNoReply);
                // For example, a first page of 10 with a current page of 4 gives 14.
                m_nPage = dlr.m_nFirstPage + dlr.m_nCurrentPage;
                CommsLib.Report(DbgLevel.Debug, m_sAddress, string.Format("Processing RPAG, page {0}", m_nPage));
                dlr.unsubscribeToSavePage(SaveBinaryData);
                FireComplete();
            }
			return bReturn;
		}

		void SaveBinaryData( byte [] bData, int nPage )
		{
			// create a new file
			
			if( m_bn != null)
			{
				m_dd.m_dtRetrievalTime = DateTime.UtcNow;
				m_dd.m_nNodeID = m_bn.Id;
				string sFilename = string.Format( "{0}\\Data_{1}_{2}_{3}.dat", s_ns.getDataPath(), m_bn.getAddress(), nPage, DateTime.UtcNow.ToString("yyMMddHHmmss"));
				if( !Directory.Exists( s_ns.getDataPath() ) )
				{
					Directory.CreateDirectory(s_ns.getDataPath());
				}
				FileStream fs = new FileStream (sFilename, FileMode.Create);
				BinaryWriter bw = new BinaryWriter(fs);
				bw.Write (bData);
				bw.Close();    
				bool bDecodeError;
				string sDecoded = "";
				// The raw bytes are already on disk, so a page that fails to decode keeps its
				// file. In that case the decoder's text is reported and the run is marked failed.
				m_dd.DecodeFrame( m_dd.m_dtRetrievalTime, bData, ref sDecoded, out bDecodeError );
				string sReport = string.Format( "Retrieved page {0} to {1}", nPage, sFilename);
				if( bDecodeError )
				{
					CommsLib.Report( DbgLevel.Info, m_sAddress, sDecoded);
					m_bFailed = bDecodeError;
				}
				else
				{
					CommsLib.Report( DbgLevel.Info, m_sAddress, sReport);
				}
				FireUpdatePage( nPage);
			}
		}
		#endregion // private methods

	}
}
