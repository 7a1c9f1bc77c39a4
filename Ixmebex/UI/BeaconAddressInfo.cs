/*
 * Holds one beacon address string with its band type and status, all three settable after
 * construction.
 */
namespace Ixmebex.UI
{
    public class BeaconAddressInfo
    {
        public BeaconAddressInfo(string addr, BandType bt, Status st)
        {
            this.Address = addr;
            this.BandType = bt;
            this.State = st;
        }

        public string Address { get; set; }

        public BandType BandType { get; set; }

        public Status State { get; set; }


    }
}
