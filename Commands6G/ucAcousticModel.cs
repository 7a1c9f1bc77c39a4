using System;
using CommsLib6G;

namespace Commands6G
{
	/// <summary>
	/// Holds the device values (oldValues) and the user's edited values (newValues). It reads FS,
	/// CS, MS and PORT in a chain and writes back only the fields that differ.
	/// </summary>
	public class ucAcousticModel : ucAcousticOperations, IObserver<GenericMsg>
	{
		#region variables

		// command to process
		IComms6G m_Command = null;

		// variables used to track commands sent. true would normally mean not use the old params.
		bool m_bSendPort = false;
		bool m_bGetPort = false;
		/// <summary>
		/// Set when CS was sent first; the MS send then waits for the CS reply before it goes out,
		/// and the port send waits the same way for MS, or for CS when no MS send is pending.
		/// </summary>
		bool m_bSendMS = false; // chain of send functions MS CS Port
		bool m_bGetMS = false;

		// strings used to correctly decode the composite commands.
		string sCS = null;
		string sMS = null;
		string sPort = null;

		string sAddress = null;
		string sUID = null; // unused but part of the ucAcousticOperations interface
		string sVersion = "";
		string sFirmware = null;
		string sCurrentCS = "";
		string sCurrentMS = "";
		string sCurrentPort = "";

		// timeout for sending commands
		int nTimeout = 1;

		// for events
		Action actShowFS = null;
		Action actShowCS = null;
		Action actShowMS = null;
		Action actShowPort = null;

		// values for UI
		ucAcousticValues oldValues = new ucAcousticValues();
		ucAcousticValues newValues = new ucAcousticValues();

		// variables that are handling some initialisation
		ucAcousticInitInterface init;

		#endregion variables

		#region public functions

		public ucAcousticModel(ucAcousticInitInterface Iinit)
		{
			init = Iinit;
		}

		#endregion public functions

		#region private functions

		/// <summary>
		/// True if any modem (MS) field differs between device and UI values.
		/// </summary>
		bool CompareMS()
		{
			bool bDiff = false;
			if (!bDiff && (oldValues.Uplink != newValues.Uplink)) bDiff = true;
			if (!bDiff && (oldValues.ModemDelay != newValues.ModemDelay)) bDiff = true;
			if (!bDiff && (oldValues.DataDelay != newValues.DataDelay)) bDiff = true;
			if (!bDiff && (oldValues.TelemSchem_Index != newValues.TelemSchem_Index)) bDiff = true;
			if (!bDiff && (oldValues.ModemPackets != newValues.ModemPackets)) bDiff = true;
			if (!bDiff && (oldValues.Port != newValues.Port)) bDiff = true;
			if (!bDiff && (oldValues.MasterRetries != newValues.MasterRetries)) bDiff = true;

			return bDiff;
		}

		bool CompareCS()
		{
			// order not important
			bool bDiff = (oldValues.NavPower_Index != newValues.NavPower_Index) ||
						 (oldValues.TelemPower_Index != newValues.TelemPower_Index) ||
						 (oldValues.RxGain != newValues.RxGain) ||
						 (oldValues.Rxw != newValues.Rxw) ||
						 (oldValues.BlockDelay != newValues.BlockDelay) ||
						 (oldValues.Tat != newValues.Tat);
			return bDiff;
		}

		/// <summary>
		/// Builds a comma-separated list of only the changed CS fields. With bSend false it just
		/// returns the string; with bSend true it sends only when no command is busy. Returns
		/// whether a send was made.
		/// </summary>
		private bool setCS(bool bSend, out string sParams)
		{
			bool bRet = false;
			sParams = "";
			string sDelim = "";
			if (oldValues.NavPower_Index != newValues.NavPower_Index)
			{
				sParams += string.Format("NPL{0}", init.power.NavPower[newValues.NavPower_Index]);
				sDelim = ",";
			}
			if (oldValues.TelemPower_Index != newValues.TelemPower_Index)
			{
				// we need to send an SPL and TPL
				sParams += string.Format("{0}TPL{1}", sDelim, init.power.getTPL(newValues.TelemPower_Index));
				sDelim = ",";
				sParams += string.Format("{0}SPL{1}", sDelim, init.power.TelemPower[newValues.TelemPower_Index]);
				sDelim = ",";
			}
			if (oldValues.RxGain != newValues.RxGain)
			{
				sParams += string.Format("{0}LG{1}", sDelim, newValues.RxGain);
				sDelim = ",";
			}
			if (oldValues.Rxw != newValues.Rxw)
			{
				sParams += string.Format("{0}RXW{1}", sDelim, newValues.Rxw);
				sDelim = ",";
			}
			if (oldValues.BlockDelay != newValues.BlockDelay)
			{
				sParams += string.Format("{0}BLK{1}", sDelim, newValues.BlockDelay);
				sDelim = ",";
			}
			if (oldValues.Tat != newValues.Tat)
			{
				sParams += string.Format("{0}TAT{1}", sDelim, newValues.Tat);
				sDelim = ",";
			}

			// An empty string means nothing changed, so no command is built.
			if (!string.IsNullOrEmpty(sParams))
			{
				if (bSend == true)
				{
					if (GenericMsg.isBusy() == null)
					{
						CommandCS cs = CommandCS.getCommand(sAddress, sParams, true);
						cs.Subscribe(this);
						cs.clearSpecificHandler();
						bRet = m_Command.sendCmd(cs, nTimeout, false);
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// Same pattern as setCS for the modem fields. TS is sent as the list index, not the text.
		/// </summary>
		private bool setMS(bool bSend, out string sParams)
		{
			bool bRet = false;
			sParams = "";
			string sDelim = "";
			if (oldValues.Uplink != newValues.Uplink)
			{
				sParams += string.Format("{0}UD{1}", sDelim, newValues.Uplink);
				sDelim = ",";
			}
			if (oldValues.ModemDelay != newValues.ModemDelay)
			{
				sParams += string.Format("{0}MD{1}", sDelim, newValues.ModemDelay);
				sDelim = ",";
			}
			if (oldValues.DataDelay != newValues.DataDelay)
			{
				sParams += string.Format("{0}DD{1}", sDelim, newValues.DataDelay);
				sDelim = ",";
			}
			if (oldValues.ModemPackets != newValues.ModemPackets)
			{
				sParams += string.Format("{0}SM{1}", sDelim, newValues.ModemPackets);
				sDelim = ",";
			}
			if (oldValues.Port != newValues.Port)
			{
				sParams += string.Format("{0}P{1}", sDelim, newValues.Port);
				sDelim = ",";
			}
			if (oldValues.MasterRetries != newValues.MasterRetries)
			{
				sParams += string.Format("{0}MR{1}", sDelim, newValues.MasterRetries);
				sDelim = ",";
			}
			if (oldValues.TelemSchem_Index != newValues.TelemSchem_Index)
			{
				sParams += string.Format("{0}TS{1}", sDelim, newValues.TelemSchem_Index.ToString());
				sDelim = ",";
			}

			// don't send a command if there are no changes.
			if (!string.IsNullOrEmpty(sParams))
			{
				if (bSend == true)
				{
					// check the command isn't busy, if it is it will mean we are exciting one process and entering a new parallel one.
					if (GenericMsg.isBusy() == null)
					{
						CommandMS ms = CommandMS.getCommand(sAddress, sParams, true);
						ms.Subscribe(this);
						ms.clearSpecificHandler();

						// the send doesn't send if it's busy, it goes in list, doesn't actually matter what we return here (except debugging).
						bRet = m_Command.sendCmd(ms, nTimeout, false);
					}
				}
			}
			return bRet;
		}

		/// <summary>
		/// Starts the read chain FS -&gt; CS -&gt; MS -&gt; PORT. Each reply handler issues the
		/// next request.
		/// </summary>
		private void getFS()
		{
			CommandFS fs = CommandFS.getCommand(sAddress);
			fs.setSpecificHandler(ProcessFS);
			fs.Subscribe(this);
			fs.clearSpecificHandler();
			m_Command.sendCmd(fs, nTimeout, false);
		}

		private void getCS()
		{
			CommandCS cs = CommandCS.getCommand(sAddress, "", false);
			cs.Subscribe(this);
			cs.clearSpecificHandler();
			m_Command.sendCmd(cs, nTimeout, false);
			// Tells ProcessCS to request MS once the CS reply arrives.
			m_bGetMS = true;
		}

		private bool ProcessFS(GenericMsg gm)
		{
			CommandFS fs = gm as CommandFS;
			bool bResult = false;
			if (fs != null)
			{
				bResult = true;
				(this as ucAcousticOperations).ProcessFS(fs.m_sUID, fs.m_sAddress, fs.m_sParams);
				getCS();
			}
			return bResult;
		}

		/// <summary>
		/// After a CS reply, either continues the read chain or sends the MS or port changes that
		/// were held back by SetCfg.
		/// </summary>
		private void ProcessCS(CommandCS cmd)
		{
			sAddress = cmd.m_sAddress;

			if (cmd != null)
			{
				(this as ucAcousticOperations).ProcessCS(cmd.m_sParams);

				if (m_bGetMS == true)
				{
					m_bGetMS = false;
					getMS();
				}
				else if (m_bSendMS == true)
				{
					m_bSendMS = false;
					setMS(true, out var mdlSendMS);
				}
				else if (m_bSendPort == true)
				{
					m_bSendPort = false;
					setPort(true, out var mdlSendPort);
				}
			}
		}

		/// <summary>
		/// Returns 0 when the text matches no entry.
		/// </summary>
		int ConvertStringToTelemIndex(string sVal)
		{
			int nTelemIndex = 0;
			for (int i = 0; i < init.TelemScheme.Length; ++i)
			{
				if (sVal == init.TelemScheme[i])
				{
					nTelemIndex = i;
					break;
				}
			}

			return nTelemIndex;
		}

		private void ProcessMS(CommandMS cmd)
		{
			(this as ucAcousticOperations).ProcessMS(cmd.m_sParams);

			if (m_bGetPort == true)
			{
				m_bGetPort = false;
				getPort();
			}
			else if (m_bSendPort == true)
			{
				m_bSendPort = false;
				setPort(true, out var sParamsSend);
			}
		}

		/// <summary>
		/// Defaults are set first, so a null command leaves 9600 baud and port configs 0/1.
		/// </summary>
		private void ProcessPort(CommandPORT cmd)
		{
			InitPortParams();

			if (cmd != null)
			{
				oldValues.Baud0 = cmd.m_sBaud0;
				oldValues.Baud1 = cmd.m_sBaud1;
				// Any cfg other than "0" maps to index 1 (Modem).
				oldValues.PortCfg0_Index = (cmd.m_sCfg0 == "0" ? 0 : 1);
				oldValues.PortCfg1_Index = (cmd.m_sCfg1 == "0" ? 0 : 1);
				newValues.Baud0 = oldValues.Baud0;
				newValues.Baud1 = oldValues.Baud1;
				newValues.PortCfg0_Index = oldValues.PortCfg0_Index;
				newValues.PortCfg1_Index = oldValues.PortCfg1_Index;
				FireShowPort();
			}
		}

		private void InitPortParams()
		{
			oldValues.Baud0 = "9600";
			oldValues.Baud1 = "9600";
			oldValues.PortCfg0_Index = 0;
			oldValues.PortCfg1_Index = 1;
		}

		private void getMS() // chains with getPort
		{
			CommandMS ms = CommandMS.getCommand(sAddress, "", false);
			ms.clearSpecificHandler();
			ms.Subscribe(this);
			m_Command.sendCmd(ms, nTimeout, false);
			m_bGetPort = true;
		}

		private void getPort()
		{
			CommandPORT port = CommandPORT.getCommand(sAddress, CommandPORT.eSetPort.eGetPorts);
			port.clearSpecificHandler();
			port.Subscribe(this);
			m_Command.sendCmd(port, nTimeout, false);
		}

		/// <summary>
		/// Port 1 is compared only when the device reported a Baud1 value.
		/// </summary>
		bool ComparePort()
		{
			bool bDiff = (oldValues.Baud0 != newValues.Baud0) ||
							(oldValues.PortCfg0_Index != newValues.PortCfg0_Index);

			// when the hsp is connected, the second string will be null. At this time, we don't want to send new values (1,0).
			if (!string.IsNullOrEmpty(oldValues.Baud1))
			{
				bDiff |= (oldValues.Baud1 != newValues.Baud1) ||
							(oldValues.PortCfg1_Index != newValues.PortCfg1_Index);
			}

			return bDiff;
		}

		/// <summary>
		/// Starts as a get-ports command; m_eSet changes only if port 0 or port 1 differs. If both
		/// differ, one eSetPortBoth command carries them.
		/// </summary>
		private bool setPort(bool bSend, out string sParams)
		{

			bool bRet = false;
			sParams = "";
			CommandPORT port = CommandPORT.getCommand(sAddress, CommandPORT.eSetPort.eGetPorts);
			if ((oldValues.Baud0 != newValues.Baud0) ||
				(oldValues.PortCfg0_Index != newValues.PortCfg0_Index))
			{
				port.m_sBaud0 = newValues.Baud0;
				port.m_sCfg0 = newValues.PortCfg0_Index.ToString();
				port.m_eSet = CommandPORT.eSetPort.eSetPort0;
			}

			// when the hsp is connected, the second string will be null. At this time, we don't want to send new values (1,0).
			if (!string.IsNullOrEmpty(newValues.Baud1))
			{
				if ((oldValues.Baud1 != newValues.Baud1) ||
					(oldValues.PortCfg1_Index != newValues.PortCfg1_Index))
				{
					port.m_sBaud1 = newValues.Baud1;
					port.m_sCfg1 = newValues.PortCfg1_Index.ToString();
					// this is a bodge, but if baud0 and baud1 are both the same (most of the time), 
					// these will be sent together to make the transition cleaner.
					if (port.m_eSet == CommandPORT.eSetPort.eSetPort0)
						port.m_eSet = CommandPORT.eSetPort.eSetPortBoth;
					else
						port.m_eSet = CommandPORT.eSetPort.eSetPort1;
				}
			}

			if (port.m_eSet != CommandPORT.eSetPort.eGetPorts)
			{
				// if not bSend, then we just want to return the command message so we can send it 
				// together with others to reduce port hopping.
				if ((bSend == true) && (GenericMsg.isBusy() == null))
				{
					port.Subscribe(this);
					port.clearSpecificHandler();

					// if busy, it goes in the queue, doesn't matter what ret is in this case. Log it anyway.
					bRet = m_Command.sendCmd(port, nTimeout, false);
				}
				else
				{
					// Returned when not sending, or when a command is busy, so the caller can send
					// the port text with the others.
					sParams = port.getCommand(false, null);
				}
			}
			return bRet;
		}
		#endregion private functions

		#region interface functions

		// main.cs is going to give us an (IComms6G) cmd link. we will then use it in a private
		// and send something on ready when required.
		void ucAcousticOperations.setCommand(IComms6G cmd)
		{
			m_Command = cmd;
		}

		int[] ucAcousticOperations.PowerLevels
		{
			set
			{
				init.power.PowerLevels = value;
			}
		}

		void ucAcousticOperations.setPowerLevels()
		{
			init.power.setPowerLevels();
		}

		/// <summary>
		/// Returns false, and sends nothing, until setCommand has supplied a link.
		/// </summary>
		bool ucAcousticOperations.GetCfg()
		{
			bool sRet = (m_Command != null);
			// we don't want them sent when the command is ready, we want them trapped and
			// sent to the respective handlers.
			if (sRet == true)
				getFS();
			return sRet;
		}

		/// <summary>
		/// Sends CS, then MS, then port changes, at most one at a time. If one is sent, the next is
		/// flagged so it goes out from the reply handler. With bSend false all three strings are
		/// built even when nothing changed.
		/// </summary>
		bool ucAcousticOperations.SetCfg(bool bSend, out string CS, out string MS, out string Port)
		{
			bool bRet = (m_Command != null);
			bool bResend = false;
			if (bRet == true)
			{
				if (CompareCS() || (bSend == false))
				{
					string sParams;
					bResend = setCS(bSend, out sParams);
					sCS = sParams;
				}
			}
			if (bRet == true)
			{
				if (CompareMS() || (bSend == false))
				{
					if (bResend == true)
						m_bSendMS = true;
					else
					{
						string sParams;
						bResend = setMS(bSend, out sParams);
						sMS = sParams;
					}
				}
			}
			if (bRet == true)
			{
				if (ComparePort() || (bSend == false))
				{
					if (bResend == true)
						m_bSendPort = true;
					else
					{
						string sParams;
						bResend = setPort(bSend, out sParams);
						sPort = sParams;
					}
				}
			}
			// The out strings keep their last built value when a section is skipped in this call.
			CS = sCS;
			MS = sMS;
			Port = sPort;
			return bRet;
		}

		void ucAcousticOperations.ProcessFS(string sUid, string Addr, string sParams)
		{
			sUID = sUid;
			sAddress = Addr;
			sFirmware = "";
			var tokens = sParams.Split(',');
			foreach (var s in tokens)
			{
				if (s.StartsWith("FV") == true)
				{
					sFirmware = s.Substring(2);
				}
				else if (s.StartsWith("TDR") == true)
				{
					init.power.PopulatePower(s);
				}
			}
			FireShowFS();
		}

		/// <summary>
		/// Copies each field into both oldValues and newValues, so the UI starts from no pending
		/// changes. BlockDelay is cleared first, so it stays empty if the reply has no BLK.
		/// </summary>
		void ucAcousticOperations.ProcessCS(string sParams)
		{
			sCurrentCS = sParams;
			var tokens = sParams.Split(',');

			// we need keep track of these two becausre one overwrites another.
			oldValues.BlockDelay = "";
			// SPL overrides TPL whatever their order. TPL is used only until an SPL is seen.
			bool bCheckSPL = true; // once we have an spl, ignore all tpl's.
			foreach (var s in tokens)
			{
				if (s.StartsWith("TAT") == true)
				{
					// remove 'TAT' from return
					oldValues.Tat = s.Substring(3);
					newValues.Tat = oldValues.Tat;
				}
				else if (s.StartsWith("BLK") == true)
				{
					// remove 'BLK' from return
					oldValues.BlockDelay = s.Substring(3);
					newValues.BlockDelay = oldValues.BlockDelay;
				}
				else if (s.StartsWith("NPL") == true)
				{
					oldValues.NavPower_Index = init.power.convertNPLtoIndex(s.Substring(3));
					newValues.NavPower_Index = oldValues.NavPower_Index;
				}
				else if (s.StartsWith("SPL") == true)
				{
					oldValues.TelemPower_Index = init.power.convertTPLtoIndex(s.Substring(3));
					newValues.TelemPower_Index = oldValues.TelemPower_Index;
					bCheckSPL = false;
				}
				else if (s.StartsWith("TPL") == true)
				{
					if (bCheckSPL == true)
					{
						oldValues.TelemPower_Index = init.power.convertTPLtoIndex(s.Substring(3));
						newValues.TelemPower_Index = oldValues.TelemPower_Index;
					}
				}
				else if (s.StartsWith("LG") == true)
				{
					oldValues.RxGain = s.Substring(2);
					newValues.RxGain = oldValues.RxGain;
				}
				else if (s.StartsWith("RXW") == true)
				{
					oldValues.Rxw = s.Substring(3);
					newValues.Rxw = oldValues.Rxw;
				}
			}
			FireShowCS();
		}

		void ucAcousticOperations.ProcessMS(string sParams)
		{
			sCurrentMS = sParams;
			var tokens = sParams.Split(',');
			sVersion = "";
			foreach (var s in tokens)
			{
				if (s.StartsWith("MV") == true)
				{
					sVersion = s.Substring(2);
				}
				else if (s.StartsWith("UD") == true)
				{
					oldValues.Uplink = s.Substring(2);
					newValues.Uplink = oldValues.Uplink;
				}
				else if (s.StartsWith("MD") == true)
				{
					oldValues.ModemDelay = s.Substring(2);
					newValues.ModemDelay = oldValues.ModemDelay;
				}
				else if (s.StartsWith("DD") == true)
				{
					oldValues.DataDelay = s.Substring(2);
					newValues.DataDelay = oldValues.DataDelay;
				}
				else if (s.StartsWith("SM") == true)
				{
					oldValues.ModemPackets = s.Substring(2);
					newValues.ModemPackets = oldValues.ModemPackets;
				}
				else if (s.StartsWith("P") == true)
				{
					oldValues.Port = s.Substring(1);
					newValues.Port = oldValues.Port;
				}
				else if (s.StartsWith("MR") == true)
				{
					oldValues.MasterRetries = s.Substring(2);
					newValues.MasterRetries = oldValues.MasterRetries;
				}
				else if (s.StartsWith("TS") == true)
				{
					// special handling for telemSchemeIndex
					int nIndex = 0;
					if (int.TryParse(s.Substring(2), out nIndex))
					{
						oldValues.TelemSchem_Index = nIndex;
						newValues.TelemSchem_Index = oldValues.TelemSchem_Index;
					}
				}
			}
			FireShowMS();
		}

		void ucAcousticOperations.ProcessPort(string sParams)
		{
			if (!string.IsNullOrEmpty(sParams))
			{
				sCurrentPort = sParams;
				// A missing port entry leaves that port's previous values unchanged.
				var port = new PORT(sParams);
				PortCfg cfg = port.getPort(0);
				if (cfg != null)
				{
					oldValues.Baud0 = port.getPort(0).sBaud;
					oldValues.PortCfg0_Index = port.getPort(0).sCfg == "0" ? 0 : 1;
					newValues.Baud0 = oldValues.Baud0;
					newValues.PortCfg0_Index = oldValues.PortCfg0_Index;
				}

				cfg = port.getPort(1);
				if (cfg != null)
				{
					oldValues.Baud1 = port.getPort(1).sBaud;
					oldValues.PortCfg1_Index = port.getPort(1).sCfg == "0" ? 0 : 1;
					newValues.Baud1 = oldValues.Baud1;
					newValues.PortCfg1_Index = oldValues.PortCfg1_Index;
				}
			}
			FireShowPort();
		}

		bool ucAcousticOperations.isDifferent { get { return CompareCS() || CompareMS() || ComparePort(); } }
		ucAcousticValues ucAcousticOperations.Values { get { return oldValues; } }
		ucAcousticValues ucAcousticOperations.uiValues { get { return newValues; } }
		
		string ucAcousticOperations.Address { 
			get { return sAddress; } 
			set { sAddress = value; }
		}

		string ucAcousticOperations.UID
		{
			get { return sUID; }
			set { sUID = value; }
		}

		int ucAcousticOperations.Timeout
		{
			get { return nTimeout; }
			set { nTimeout = value; }
		}

		// supports Advance button.
		string ucAcousticOperations.CurrentCS { get { return sCurrentCS; } }
		string ucAcousticOperations.CurrentMS { get { return sCurrentMS; } }
		string ucAcousticOperations.CurrentPort { get { return sCurrentPort; } }

		// supports the SIM and SOM strings in the view.
		string ucAcousticOperations.Firmware { get { return sFirmware; } }
		string ucAcousticOperations.Version { get { return sVersion; } }
		string ucAcousticOperations.GetLimitedTPL()
		{
			return init.power.getTPL(oldValues.TelemPower_Index).ToString();
		}

		void ucAcousticOperations.SubscribeToShowFS(Action act)
		{
			this.actShowFS += act;
		}

		void ucAcousticOperations.UnsubscribeToShowFS(Action act)
		{
			if (this.actShowFS != null)
			{
				this.actShowFS -= act;
			}
		}


		void ucAcousticOperations.SubscribeToShowCS(Action act)
		{
			this.actShowCS += act;
		}

		void ucAcousticOperations.UnsubscribeToShowCS(Action act)
		{
			if (this.actShowCS != null)
			{
				this.actShowCS -= act;
			}
		}

		void ucAcousticOperations.SubscribeToShowMS(Action act)
		{
			this.actShowMS += act;
		}

		void ucAcousticOperations.UnsubscribeToShowMS(Action act)
		{
			if (this.actShowMS != null)
			{
				this.actShowMS -= act;
			}
		}

		void ucAcousticOperations.SubscribeToShowPort(Action act)
		{
			this.actShowPort += act;
		}

		void ucAcousticOperations.UnsubscribeToShowPort(Action act)
		{
			if (this.actShowPort != null)
			{
				this.actShowPort -= act;
			}
		}
		void FireShowFS()
		{
			if (this.actShowFS != null)
			{
				this.actShowFS();
			}
		}

		void FireShowCS()
		{
			if (this.actShowCS != null)
			{
				this.actShowCS();
			}
		}

		void FireShowMS()
		{
			if (this.actShowMS != null)
			{
				this.actShowMS();
			}
		}

		void FireShowPort()
		{
			if (this.actShowPort != null)
			{
				this.actShowPort();
			}
		}

		#endregion interface functions

		#region IObserver<GenericMsg> pub
		public void OnCompleted()
		{
		} // OnCompleted

		public void OnError(Exception error)
		{
		} // OnError

		/// <summary>
		/// Replies are dispatched by message name; other names are ignored.
		/// </summary>
		public void OnNext(GenericMsg gm)
		{
			switch (gm.sName)
			{
				case "FS":
				{
					ProcessFS(gm);
					break;
				}
				case "CS":
				{
					ProcessCS(gm as CommandCS);
					break;
				}
				case "MS":
				{
					ProcessMS(gm as CommandMS);
					break;
				}
				case "PORT":
				{
					ProcessPort(gm as CommandPORT);
					break;
				}
				default:
				{ break; }
			}
		} //OnNext
		#endregion

	}
}
