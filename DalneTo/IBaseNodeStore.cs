/*
 * Defines the contract for the store of nodes and job settings: adding nodes and finding them by
 * id, address or UID, reading and writing node and header parameters, loading and saving XML
 * configuration, and holding comms settings such as retries, timeout and delay. The node list form
 * reaches it through BaseNodeStore.getNodeStore() and walks NodeList() to fill its rows.
 * Current-node changes are delivered to Action<int> callbacks registered with
 * SubscribeToCurrentNode and removed with UnsubscribeToCurrentNode.
 */
namespace DalneTo
{
    using HubComms;
    using System;
    using System.Xml;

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
        /// sError is passed by ref, so callers must give it an initialized string and read any
        /// message back from it after the call returns.
        /// </summary>
        bool CompareParameters(string sExpected, string sResult, ref string sError, string sExclusions);
        /// <summary>
        /// bn is optional and is null when the caller leaves it out.
        /// </summary>
        string ConvertRange(int nRange, BaseNode bn = null);
        double dblSoundSpeed { get; set; }
        string FindHeaderParam(string sName);
        BaseNode findNodeFromAddress(string sAddress);
        BaseNode findNodeFromId(int nId);
        BaseNode findNodeFromUID(string sUid);
        IPortConfig getCommandCfg();
        int getCurrentNode();
        string GetFileName();
        string GetJobName();
        string getJobType();
        enumConnectionType getConnectedDevice();
        void setConnectedDevice(enumConnectionType eType);
        string getDataPath();
        EnvironmentCfg getEnvironment();
        JobCfg getJob();
        string getParam(BaseNode node, string sParam);
        string getSpecificParam(string sParam, string sVal, string sDefault);
        object[] getTelemetrySchemes();
        int getTimeout();
        Commands6G.FS getTransceiverFS();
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
        void SaveXml(string sFile);
        void setCommandCfg(IPortConfig pCfg);
        void SetConfig(XmlDocument doc, XmlElement cEl);
        void setCurrentNode(int nIndex);
        void setHeaderParam(BaseNodeParam newBnp);
        void setParam(BaseNode node, string sParam, string sVal);
        void setTransceiverAuth(Commands6G.FS fsResp, bool bAuthenticated);
        void SubscribeToCurrentNode(Action<int> act);
        AcousticCfg TransceiverCfg();
        /// <summary>
        /// Follows the Try pattern: the bool result and the out value bOut come back separately,
        /// with bDefault supplied by the caller.
        /// </summary>
        bool TryHeaderParam(string sParam, bool bDefault, out bool bOut);
        void UnsubscribeToCurrentNode(Action<int> act);
        void UpdatePaths(string sFolder);
    }
}
