/*
 * Holds the display names of beacon models as string constants, so code that shows or compares a
 * model name uses one shared spelling.
 */
namespace Ixmebex.UI
{
    /// <summary>
    /// Only constants are declared, so the class is used through its type name. Some names differ
    /// only by a trailing number, such as WSM 6 and WSM.
    /// </summary>
    public class BeaconName
    {
        public const string Compatt6 = "Compatt 6";
        public const string Compatt5 = "Compatt 5";
        public const string DPT6G = "DPT 6G";
        public const string DPTi6G = "DPTi 6G";
        public const string DPT = "DPT";
        public const string DPTi = "DPTi";
        public const string WMT = "WMT";
        public const string WSM6 = "WSM 6";
        public const string WSM = "WSM";
        public const string GyroCompatt6 = "GyroCompatt 6";
        public const string GyroCompatt5 = "GyroCompatt 5";
        public const string RovNav6 = "RovNav 6";
        public const string NanoResponder = "NanoResponder";
        public const string AvTrak6 = "AvTrak 6";
        public const string AvTrak2 = "AvTrak 2";
        public const string HPR = "HPR";
        public const string PGT = "PGT";
        public const string AODC = "AODC";
    }
}
