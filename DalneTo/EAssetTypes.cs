/*
 * Lists the asset kinds the program can tell apart, with Unknown as the fallback.
 */
namespace DalneTo
{
    public enum EAssetTypes
    {
        C6_8300,
        DPTi_8301,
        AMT_8305,
        Fetch_8306,
        Pies_8306,
        WMT_8190,
        AvTrak6,
        AvNav,
        Transceiver,
        Authentication,
        Modem_8307,
        GyroCompatt,
        Unknown
    }
}
