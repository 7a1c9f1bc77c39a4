/*
 * StringWriter that reports UTF-8, so serialized XML declares UTF-8 instead of StringWriter's
 * default UTF-16.
 */
using System.IO;
using System.Text;

namespace Ixmebex.UsageCounters
{
    public class Utf8StringWriter : StringWriter
    {
        public Utf8StringWriter(StringBuilder sb)
            : base(sb)
        {
        }

        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
