/*
 * Clears a node's memory through a fixed chain of three exchanges. Run records the node's address
 * and timeout and sends PERM. A PERM reply triggers MCLR, and an MCLR reply triggers a status-log
 * request whose reply goes to ProcessSTAT. The completion override then sets m_bComplete and
 * raises completion. Before each send, the step stores itself in s_NextAction and resets the retry
 * count. Each handler returns false for a message that is not its expected command type.
 */
using System;
using CommandsDAS;
using CommsLib6G;
using DalneTo;

namespace MessageHandler
{
	public class MemoryClear: CommonHandling
	{
		/// <summary>
		/// Cleared at the start of every Run and set only in OnStatComplete, so it is true only
		/// once all three steps have finished.
		/// </summary>
		public bool m_bComplete;

		#region constructor
		public MemoryClear()
		{
			m_sName = "Clear Memory";
		}
		#endregion // constructors
		#region public methods
		// override method in base class to prevent losing a record
		protected override void Abort()
		{
			return;
		}

		public void Run( BaseNode bn )
		{
			Run();
			m_bn = bn;
			m_sAddress = m_bn.getAddress();
			m_bComplete = false;
			s_Command.setDirect( s_ns.getConnectedDevice() == enumConnectionType.DIRECT );
			m_nTimeout = s_ns.getTimeout();
			resetRetry();
			s_NextAction = sendPERM;
			sendPERM();
		}
		#endregion // public methods

		#region private methods
		void sendPERM()
		{
			CommandPERM Perm = CommandPERM.getCommand( m_sAddress );
			Perm.setSpecificHandler( ProcessPERM );
			Perm.Subscribe( this );
			ShowProgress( "Preparing the Transponder", Perm );
			sendCommand( Perm, m_nTimeout );
		}

		bool ProcessPERM( GenericMsg gm )
		{
			bool bReturn = false;
			CommandPERM dlr = gm as CommandPERM;
			if( dlr != null )
			{
				bReturn = true;
				resetRetry();
				s_NextAction = sendMCLR;
				sendMCLR();
			}
			return bReturn;
		}

		void sendMCLR()
		{
			CommandMCLR Mclr = CommandMCLR.getCommand( m_sAddress );
			Mclr.setSpecificHandler( ProcessMCLR );
			Mclr.Subscribe( this );
			ShowProgress("Clearing the memory", Mclr );
			sendCommand( Mclr, m_nTimeout );
		}

		bool ProcessMCLR( GenericMsg gm )
		{
			bool bReturn = false;
			CommandMCLR dlr = gm as CommandMCLR;
			if( dlr != null)
			{
				bReturn = true;
				resetLogParams();
				resetRetry();
				s_NextAction = getSTAT;
				getSTAT();
			}
			return bReturn;
		}

		/// <summary>
		/// Unlike the other steps, this one sends before showing progress and does not subscribe
		/// the handler object to the command.
		/// </summary>
		void getSTAT()
		{
			resetLogParams();
			CommandSLOG SLog = CommandSLOG.getCommand( m_sAddress );
			SLog.setSpecificHandler( ProcessSTAT );
			sendCommand( SLog, m_nTimeout);
			ShowProgress( "Get Memory Status", SLog);
		}

		protected override void OnStatComplete()
		{
			m_bComplete = true;
			FireComplete();
		}
		#endregion private methods
	}
}
