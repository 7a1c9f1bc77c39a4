/*
 * Declares a shared timestamp format and the delegate signatures for plain reports, reports tagged
 * with a line display type, and change notices.
 */
namespace Ixmebex.CommsLib6G
{
    public class CommonUtils
    {
        public const string s_sDateTimeFormat = "yyyy/MM/dd HH:mm:ss";

        public delegate void ReportDelegate(string sMsg);
        public delegate void ReportDelegate2(string sMsg, Ixmebex.UIControls.LineDisplayTypes ldt);
        public delegate void PropertyChanged();
    }
}
