/*
 * Builds the RPAG page-read request and assembles its binary reply into per-page buffers, using
 * one shared instance that is added to Receiver6G when the class loads. getCommand overwrites that
 * instance's settings and allocates one empty RetrievedData per page. PrepareCommand then resets
 * the byte and page counters, and ReceiveBinary is fed the reply one byte at a time until the
 * expected byte count is reached.
 */
using System;
using System.Collections.Generic;
using Ixmebex.CommsLib6G;

namespace Ixmebex.CommandsDAS
{
	public class CommandRPAG : MDFTResp
	{
		public string m_sPage;
		public int m_dMultiPage = 1;
		public List<RetrievedData> m_bMultiBuffer = new List<RetrievedData>();
		public bool m_bAcoustic = false;
		public int m_nCurrentPage = 0;

		// only 1 will ever be defined!
		static CommandRPAG s_Command = new CommandRPAG ();

		protected CommandRPAG ()
		{
			m_sName = "RPAG";
		}

		// need to be static so receiver6g can see them
		static CommandRPAG()
		{
			Receiver6G.Add(s_Command);
		}
		public static CommandRPAG getCommand(string sAddress, string sPage, int dMultiPage, bool bAcoustic)
		{
			s_Command.m_sAddress = sAddress;
			s_Command.m_sPage = sPage;
			s_Command.m_dMultiPage = dMultiPage;
			s_Command.m_bMultiBuffer.Clear ();

			// ReceiveBinary indexes this list by m_nCurrentPage, so it needs one entry per page
			// before any byte arrives.
			for (int i = 0; i < dMultiPage; ++i) {
				s_Command.m_bMultiBuffer.Add (new RetrievedData ());
			}
			s_Command.m_bAcoustic = bAcoustic;
			return s_Command;
		}

		protected override void InitCommandResponses()
		{
			base.InitCommandResponses();
		}

		protected override string PrepareCommand(bool bDirect)
		{
			string sCmd = "RPAG";
			m_bProcessed = false;
			m_bRecording = !bDirect;
			m_nCurrentPage = 0;
			m_nReceivedBytes = 0;

			if (bDirect)
			{
				// Direct requests ask for at most 15 pages: a request for 20 is sent as 15, and
				// m_dMultiPage also becomes 15 for ReceiveBinary.
				m_dMultiPage = Math.Min (m_dMultiPage, 15);
				sCmd = string.Format ("DCMD:RPAG{0},{1}", m_sPage, m_dMultiPage);
			}
			else
			{
				sCmd = string.Format ("MDFT:{0};W{4},RS3|{1}{2},{3}", m_sAddress, sCmd, m_sPage, m_dMultiPage, GenericMsg.s_sWakeupValue);
			}
			return sCmd;
		}

		public override bool ReceiveBinary (byte b)
		{
			bool bRecordingComplete = false;
			bool bStartFrame = false;
			base.StartTimer ();
			++m_nReceivedBytes;

			// Outside acoustic mode, bytes are dropped until one equal to 38 appears; that byte
			// starts recording but is not stored. In acoustic mode every byte is stored.
			if (!m_bAcoustic && !m_bRecording) {
				if (b == 38) {
					m_bRecording = true;
					bStartFrame = true;
				}
			} else {
				m_bRecording = true;
			}
			if (m_bRecording && !bStartFrame && m_nCurrentPage < m_dMultiPage) {
				var rdCurrent = m_bMultiBuffer [m_nCurrentPage];
				// The byte that follows a full page is that page's checksum, and it moves
				// reception on to the next buffer.
				if (rdCurrent.isFull ()) {
					rdCurrent.setChecksum (b);
					Report (DbgLevel.MINOR, string.Format("ReceiveBinary: Current Page processed {0}", m_nCurrentPage));
					// completed a page!
					++m_nCurrentPage;
				} else {
					rdCurrent.addByte (b);
				}

				// carry on until all bytes received
				bRecordingComplete = m_nReceivedBytes >= m_nExpectedBytes;

				// Completion compares every byte received, including dropped ones and the start
				// byte, against m_nExpectedBytes.
				if (bRecordingComplete) {
					Report (DbgLevel.VERBOSE, string.Format ("{0} bytes received, expected {1} ", m_nReceivedBytes, m_nExpectedBytes));
					if (m_sRda == "0" || m_sRda == "") {
						Report (DbgLevel.MINOR, string.Format ("ReceiveBinary: {1} Pages done, expected {0} ", m_nCurrentPage, m_dMultiPage));
					}
					m_bRecording = false;
					Notify ();
				}
			}
			return bRecordingComplete;
		}
	}
}
