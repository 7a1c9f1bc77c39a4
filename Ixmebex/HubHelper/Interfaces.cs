using System;
using Ixmebex.Helpers;

namespace Ixmebex.HubHelper
{
    /// <summary>
    /// Telegram filter loaded from a plug-in DLL; it reads and writes its own settings.
    /// </summary>
    public interface ITgFilter
    {
        void Initialise(IXmlLoad xl);
        void SetConfig(IXmlSave xs);
    }

    /// <summary>
    /// Clock used for log file naming and telegram times.
    /// </summary>
    public interface IDateTimeHandler
    {
        DateTime getNow();
    }

    /// <summary>
    /// Display name of an enum member, read like a Description attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EnumStringAttribute : System.ComponentModel.DescriptionAttribute
    {
        public EnumStringAttribute(string sName) : base(sName)
        {
        }
    }
}
