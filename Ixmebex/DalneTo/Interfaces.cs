/*
 * Declares the contracts for the job configuration, the store of nodes, single nodes, their test
 * state, the environment settings and the clock, with no implementation here. IBaseNodeStore is
 * the hub. Its getters hand out the IJobConfiguration, IEnvironmentCfg and IBaseNode views, and
 * its find methods look nodes up by address, id or UID. IBaseNode exchanges SensorCfg arrays
 * through getSensors and StoreSensors. IJobTemplate exposes the sensor list and the
 * TransponderRestrictions that the other classes in this namespace load, save and test.
 */
using System;
using System.Collections.Generic;
using Ixmebex.Helpers;

namespace Ixmebex.DalneTo
{
    /*********************************************************
     * System Independent DalneTo Interfaces please        *
     *********************************************************/
    public interface IJobConfiguration
    {
        double LogPeriod { get; set; }
        int NumberOfBeacons { get; }
        int CIS { get; }
        string TransducerType { get; }
        DateTime LogStartTime { get; }
        string DefaultAddress { get; }
        int WKT { get; }
        int HPR { get; }
        /// <summary>
        /// getRanges and setRanges pass an int array for one index; setRangesfromString and
        /// getRangesAsString are the string counterparts, and the latter also takes a baseline
        /// string.
        /// </summary>
        int[] getRanges(int Index);
        void setRanges(int Index, int[] aRanges);
        void setRangesfromString(int Index, string sVal);
        string getRangesAsString(int Index, string sBaseline);
        string Description { get; }
        string Folder { get; }
        string Name { get; }
        void UpdateCIS(int NewCIS);
        void Apply(string sName, string sDescription, string sFolder);
        void UpdateBeaconCount(int nVal);
        void UpdateDefaultAddress(string sAddress);
        void UpdateWakeup(int nWakeup);
    }

    public interface IBaseNodeStore
    {
        BaseNode AddNode(JobTemplate jobTpl);
        bool bDongleEnabled { get; }
        bool bShowPort1 { get; }
        bool bShowTimeoutForm { get; }
        bool bAuthenticated { get; }
        string[] getCmdHistory();
        int CmdHistoryCount { get; set; }
        void setCmdHistory(string[] saCmds);
        /// <summary>
        /// The node argument is optional and defaults to null, so a range can be converted without
        /// naming a node.
        /// </summary>
        string ConvertRange(int nRange, BaseNode bn = null);
        double dblSoundSpeed { get; set; }
        string FindHeaderParam(string sName);
        /// <summary>
        /// The three finders return an IBaseNode by address string, numeric id or UID string; the
        /// result when nothing matches is left to the implementation.
        /// </summary>
        IBaseNode findNodeFromAddress(string sAddress);
        IBaseNode findNodeFromId(int nId);
        IBaseNode findNodeFromUID(string sUid);
        Ixmebex.HubComms.IPortConfig getCommandCfg();
        int getCurrentNode();
        string GetFileName();
        string GetJobName();
        string getJobType();
        enumConnectionType getConnectedDevice();
        void setConnectedDevice(enumConnectionType eType);
        string getDataPath();
        IEnvironmentCfg getEnvironment();
        IJobConfiguration getJob();
        string getParam(IBaseNode node, string sParam);
        string getSpecificParam(string sParam, string sVal, string sDefault);
        object[] getTelemetrySchemes();
        int getTimeout();
        Ixmebex.Commands6G.FS getTransceiverFS();
        bool isCurrentNodeSelected();
        void LoadXml(string sFile);
        int nBatchLimit(int nTs);
        int nRetry { get; set; }
        int nTimeout { get; set; }
        decimal decCommsDelay { get; set; }
        BaseNode[] NodeList();
        void ResetNodeByAddress(string sAddress);
        void ResetConfiguration(string sFile, JobTemplate jTpl);
        void ResetDongle(bool bSet);
        void ResetTransceiver();
        /// <summary>
        /// sFile defaults to the empty string, so SaveXml() can be called with no path.
        /// </summary>
        void SaveXml(string sFile = "");
        void setCommandCfg(Ixmebex.HubComms.IPortConfig pCfg);
        void setCurrentNode(int nIndex);
        void setHeaderParam(BaseNodeParam newBnp);
        void setParam(IBaseNode node, string sParam, string sVal);
        void setTransceiverAuth(Ixmebex.Commands6G.FS fsResp, bool bAuthenticated);
        /// <summary>
        /// Subscribers are Action&lt;int&gt; delegates; UnsubscribeToCurrentNode takes the same
        /// delegate type to remove one.
        /// </summary>
        void SubscribeToCurrentNode(Action<int> act);
        AcousticCfg TransceiverCfg();
        /// <summary>
        /// Returns success as a bool and hands the value back through bOut, with bDefault passed in
        /// alongside.
        /// </summary>
        bool TryHeaderParam(string sParam, bool bDefault, out bool bOut);
        void UnsubscribeToCurrentNode(Action<int> act);
        void UpdatePaths(string sFolder);
        /// <summary>
        /// Same parameters as TransponderRestrictions.TestRequirements: function flags, the sensor
        /// strings a unit reports, and an out error message.
        /// </summary>
        bool TestRequirements(Ixmebex.AssetConversion.EFunctionFlags fl, string[] saSensors, out string sError);
        bool NeedsToCheckVersions();
        /// <summary>
        /// Takes two version strings, matching TransponderRestrictions.CheckVersions.
        /// </summary>
        bool CheckVersions(string sDV, string sFV);
    }

    public interface IBaseNode
    {
        bool CheckUID(string sUid);
        /// <summary>
        /// Takes the sensor strings reported by a unit, the same kind of array that SensorChecking
        /// receives as its provided sensors.
        /// </summary>
        bool CheckSensors(string[] saSensorsFromFS);
        string FindParam(string sName);
        string getAddress();
        string[] getAddressAndTimes();
        int getOffset();
        string getSensorCfg();
        string getSensorWkul();
        string getSlogParams();
        /// <summary>
        /// Returns one string and passes a second one back through sPeriod.
        /// </summary>
        string getStartTime(out string sPeriod);
        string getUID();
        bool hasSensors();
        SensorCfg[] getSensors();
        void StoreSensors(SensorCfg[] saCfg);
        int Id { get;  }
        bool isLoggingRequired();
        bool isSet();
        void setAddress(string sAddr);
        void setParam(BaseNodeParam newBnp);
        /// <summary>
        /// Of the two setParam overloads, one takes a ready BaseNodeParam and returns nothing, and
        /// the other takes name and value strings and returns a bool.
        /// </summary>
        bool setParam(string sName, string sVal);
        string setTat(IJobTemplate jobTpl);
        void setUID(string sUID);
        int TAT { get; }
        bool isTelemetryHighPower { get; }
        bool isBaselineHighPower { get; }
        INodeTest getTest();
        string FSresponse { get; set; }
        int nOffset { get; set; }
    }

    public interface IJobTemplate
    {
        IJobConfiguration Job { get; }
        EnvironmentCfg Environment { get; }
        AcousticCfg Acoustic { get;  }
        /// <summary>
        /// A List of SensorCfg, the kind of list that the static SensorCfg helpers accept as their
        /// optional scList argument.
        /// </summary>
        List<SensorCfg> Sensors { get; }
        List<CfgLookupCS> Omni { get; }
        List<CfgLookupCS> Directional { get; }
        List<CfgLookupCS> DirectionalTpdr { get; }
        List<CfgLookupCS> HPT { get; }
        TransponderRestrictions Restrictions { get; }
        string Name { get; }
        string Version { get; }
        string JobType { get; }
        double SoundSpeed { get; }
    }

    public interface IEnvironmentCfg
    {
        bool AreBaselinesEnabled { get; }
        Ixmebex.Commands6G.eTransceiver TransceiverType { get; }
        EnvironmentCfg.eTransponderType TransponderType { get; }
        bool IsDunkerDirectional { get; }
        int MaxBaseLine { get; }
        int Depth { get; }
    }

    public interface INodeTest
    {
        string getTime(eTimeType eT);
        void getTimes(string[] sa);
        void setTime(eTimeType eT);
        void setLastCurrentPage(int last, int current);
        void setLastRetrievedPage(int last, int retrieved);
        void setMemory(string sSize, string sUsed);
        void setLogDue(string sDue);
        string sMemSize { get; }
        string sMemUsed { get; }
        string sLogDue { get; }
        int nTS { get; set; }
        int nLastPage { get; }
        int nRetrievedPage { get; }
        int nCurrentPage { get; }
        int nCurrentLastPage { get; }
    }

    public interface ITimeProvider
    {
        /// <summary>
        /// Exposes the current time as a DateTimeOffset in UTC.
        /// </summary>
        DateTimeOffset UtcNow { get; }
    }
}
