/*
 * Decides which configuration-check operations a page should offer, using the node store's
 * connection type, job details and authentication. Each method reads the store again on every
 * call.
 */
using Ixmebex.DalneTo;
using Ixmebex.CommsLib6G;

namespace Ixmebex.Pages
{
    public class CheckCfgModel
    {
        private readonly IBaseNodeStore m_ns;
        private readonly IBaseNode m_bn;

        public CheckCfgModel(IBaseNodeStore iNodeStore, IBaseNode iNode)
        {
            m_ns = iNodeStore;
            m_bn = iNode;
        }

        public bool AreOperationsDisabled()
        {
            bool bDisable = false;
            // When the node is null, the check stops there and the store is not queried.
            if (m_bn == null || m_ns.getConnectedDevice() == Ixmebex.DalneTo.enumConnectionType.None)
                bDisable = true;

            return bDisable;
        }

        public bool ShouldRangingBeAvailable()
        {
            bool bRanging = false;

            // For example, a beacon connection on a job with 3 beacons gives false, and a PIES job
            // always gives false.
            if (m_ns.getConnectedDevice() == Ixmebex.DalneTo.enumConnectionType.Modem ||
                m_ns.getJob().NumberOfBeacons < 2)
            {
                if (m_ns.getJobType() != "PIES")
                    bRanging = true;
            }
            return bRanging;
        }

        public bool ShouldAllRangingBeAvailable()
        {
            bool bAllRanging = true;

            // && binds tighter than ||, so a PIES job disables all ranging whatever the
            // connection. Otherwise it is disabled only for an unauthenticated beacon lacking the
            // SW2_DAS flag.
            if (m_ns.getConnectedDevice() == Ixmebex.DalneTo.enumConnectionType.Beacon &&
                !m_ns.getTransceiverFS().FL.HasFlag(Ixmebex.AssetConversion.EFunctionFlags.SW2_DAS) &&
                !m_ns.bAuthenticated || m_ns.getJobType() == "PIES")
                bAllRanging = false;

            return bAllRanging;
        }

    }
}
