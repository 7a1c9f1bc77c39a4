/*
 * Contract for a control that holds acoustic configuration values, reads them with GetCfg, builds
 * outgoing CS, MS and Port settings with SetCfg and processes FS, CS, MS and Port replies. Each
 * reply kind has a subscribe and unsubscribe pair for its show notification. Address, UID and
 * Timeout are settable alongside the comms object given to setCommand.
 */
using System;

using Ixmebex.UIControls;

namespace Ixmebex.Commands6G
{
    public interface ucAcousticOperations
    {
        void setCommand(CommsLib6G.IComms6G cmd);

        void setPowerLevels();
        bool GetCfg();
        string GetLimitedTPL();
        /// <summary>
        /// SetCfg hands back the CS, MS and Port strings through out parameters as well as its bool
        /// result.
        /// </summary>
        bool SetCfg(bool bSend, out string CS, out string MS, out string Port);


        void ProcessFS(string sUid, string sAddress, string sParams);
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


        ucAcousticValues Values { get; }
        ucAcousticValues uiValues { get; }
        int[] PowerLevels { set; }
        string Address { get; set; }
        string UID { get; set; }
        int Timeout { get; set; }
        bool isDifferent { get; }
        string CurrentCS { get; }
        string CurrentMS { get;}
        string CurrentPort { get; }
        string Firmware { get; }
        string Version { get; }
        string ProtocolVersion { get; }
    }
}
