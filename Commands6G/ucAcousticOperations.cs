/*
 * Lets a view work with the acoustic settings model. Values holds the settings last read from the
 * device, and uiValues holds the copy the view edits. GetCfg starts a read, and each Process
 * method parses one reply and raises the matching Show event. SetCfg sends or formats whatever
 * differs between the two sets.
 */
using System;
using CommsLib6G;

namespace Commands6G
{
	public interface ucAcousticOperations
	{
		#region  properties

		/// <summary>
		/// In ucAcousticModel this is true when any CS, MS or port field differs between Values and
		/// uiValues.
		/// </summary>
		bool isDifferent { get; }
		ucAcousticValues Values { get; }
		ucAcousticValues uiValues { get; }

		string Address { get; set; }
		string UID { get; set; }
		int Timeout { get; set; }
		int[] PowerLevels { set; }

		// supports Advance button.
		string CurrentCS { get; }
		string CurrentMS { get; }
		string CurrentPort { get; }

		// supports the SIM and SOM strings in the view.
		string Firmware { get; }
		string Version { get; }
		string GetLimitedTPL();

		#endregion properties

		#region public functions

		void setCommand(IComms6G cmd);
		void setPowerLevels();
		/// <summary>
		/// In ucAcousticModel this returns false and sends nothing until setCommand has been
		/// called. Otherwise it starts the FS, CS, MS, PORT read chain.
		/// </summary>
		bool GetCfg();
		/// <summary>
		/// When bSend is false, ucAcousticModel only builds the parameter strings and returns them
		/// through the out arguments without sending.
		/// </summary>
		bool SetCfg(bool bSend, out string CS, out string MS, out string Port);
		// hopefully called to get the results of the command.
		void ProcessFS(string sUID, string Addr, string sParams);
		void ProcessCS(string sParams);
		void ProcessMS(string sParams);
		void ProcessPort(string sParams);

		void SubscribeToShowFS(Action act);
		void UnsubscribeToShowFS(Action act);
		void SubscribeToShowCS(Action act);
		void UnsubscribeToShowCS(Action act);
		void SubscribeToShowMS(Action act);
		void UnsubscribeToShowMS(Action act);
		void SubscribeToShowPort(Action act);
		void UnsubscribeToShowPort(Action act);

		#endregion public functions
	}
}
