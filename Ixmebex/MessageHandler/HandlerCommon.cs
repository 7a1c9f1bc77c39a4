/*
 * Shared types for the message handlers: enums for configuration commands, set-config operations
 * and battery levels, interfaces for a configuration check and a connection test, and a static
 * checklist of configuration checks still to run. The checklist keys each action by its CfgCmds
 * value in a sorted dictionary, so the enum's declaration order decides which action getNextCmd
 * hands out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixmebex.DalneTo;
using Ixmebex.Commands6G;
using Ixmebex.CommsLib6G;
using Ixmebex.CommandsDAS;
using Ixmebex.HubComms;

namespace Ixmebex.MessageHandler
{
    /// <summary>
    /// Order matters: CfgCheckList sorts on these values, so CmdFS comes out first and CmdWKUL
    /// last.
    /// </summary>
    public enum CfgCmds
    {
        CmdFS,
        CmdCS,
        CmdVS,
        CmdMS,
        CmdSTAT,
        CmdSCNF,
        CmdSTDT,
        CmdCABL,
        CmdWKUL
    }

    /// <summary>
    /// Checks still outstanding, in CfgCmds order; a check leaves the list once it is set.
    /// </summary>
    public static class CfgCheckList
    {
        /// <summary>
        /// Static, so every caller shares one list until Clear empties it.
        /// </summary>
        private static SortedDictionary<CfgCmds, Action> s_dcOutstanding = new SortedDictionary<CfgCmds, Action>();

        public static void Clear() { s_dcOutstanding.Clear(); }

        /// <summary>
        /// Assigning through the indexer means a second Initialise for the same command replaces
        /// its action.
        /// </summary>
        public static void Initialise(CfgCmds cmd, Action act) { s_dcOutstanding[cmd] = act; }

        public static void SetCheck(CfgCmds cmd) { s_dcOutstanding.Remove(cmd); }

        /// <summary>
        /// Null once every check has been set; e.g. with CmdCS and CmdSTAT outstanding,
        /// SetCheck(CmdCS) makes STAT's action next.
        /// </summary>
        public static Action getNextCmd() { return s_dcOutstanding.Values.FirstOrDefault(); }
    }

    public enum eSetConfigOperations
    {
        eSetAddress,
        eSetMS,
        eSetCS
    }

    public interface ICheckConfig
    {
        string SensorList { get; }
    }

    public enum eBattery
    {
        Unknown,
        Low,
        Used,
        Good,
        Full
    }

    public interface ITestConnection
    {
        bool isTransceiver { get; }

        bool isTransponder { get; }

        bool isIWand { get; }

        bool isTimeValid { get; }

        bool isAuthenticationFailed { get; }

        WandFlags fWandFlags { get; }

        WandColourScheme eWandColour { get; }
        
        string sWandGpsTime { get; }

        string sWandTime { get; }

        void Test();

        void SendGetWandTime();

        void sendBreak();

        void setWand(WandFlags fw, WandColourScheme wcs);

        void setWandComplete(Action act);

        void unsetWandComplete(Action act);
    }

}
