/*
 * Reads and writes typed values on an XmlElement, pairing each save format with a parse that reads
 * it back. Scalars and enums become attributes named by the caller. Size, SizeF, Point, PointF and
 * Color become a child element of that name, with one attribute per component. Loaders that take a
 * default return it on absence or on a parse failure, and can log a warning through
 * WindowsEvent.Log; their shorter overloads pass true for logging. The loaders with an out
 * bPresent flag instead return a fixed fallback and report success through the flag.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// This class provides help for loading data from and saving data to an XMLDocument and its
    /// collection of XMLElements.  Notice that these functions are specific to the data types used in C#.
    /// </summary>
    public class XMLHelper
    {
        /// <summary>
        /// Returns dDefault unchanged and without logging when the attribute is absent; only a
        /// present value that fails to parse is logged. Parsing uses NumberStyles.Any in the
        /// invariant culture, so " 1,234.5 " gives 1234.5 and "1e3" gives 1000 whatever the
        /// machine's culture.
        /// </summary>
        public static double LoadAttribute(XmlElement e, string sName, double dDefault, bool logEventIfNotPresent)
        {
            double dValue = dDefault;
            // TryParse runs only when the attribute exists, because && short-circuits. On failure
            // it has already overwritten dValue with 0, which is why the default is put back
            // inside the block.
            if ((e.Attributes[sName] != null) &&
                (!double.TryParse(e.Attributes[sName].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out dValue)) )
            {
                // Failed to parse the string, return the default value instead
                dValue = dDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return dValue;
        }

        /// <summary>
        /// Shorter overloads like this one fix logEventIfNotPresent to true, so parse failures are
        /// always logged.
        /// </summary>
        public static double LoadAttribute(XmlElement e, string sName, double dDefault)
        {
            return LoadAttribute(e, sName, dDefault, true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Double.ToString(System.String)")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, double value)
        {
            // CreateAttribute must be called on the document that owns e, otherwise Append throws.
            // If e already has an attribute of this name, Append replaces it, so saving twice
            // keeps the later value.
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // "R" writes enough digits to parse back to the identical double, and the invariant
            // culture keeps '.' as the decimal mark, so the loader above reads the same value
            // back.
            attribute.Value = value.ToString("R", CultureInfo.InvariantCulture);
            e.Attributes.Append(attribute);
        }

        // Bool Helpers *******************************************************
        public static bool LoadAttribute(XmlElement e, string sName, bool bDefault, bool logEventIfNotPresent)
        {
            bool bValue = bDefault;
            // bool.TryParse ignores case and surrounding whitespace, so "True", "true" and " false
            // " all load, while "1" or "yes" fail and yield bDefault.
            if ((e.Attributes[sName] != null) &&
                (!bool.TryParse(e.Attributes[sName].Value, out bValue)) )
            {
                // Failed to parse the string, return the default value instead
                bValue = bDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return bValue;
        }

        public static bool LoadAttribute(XmlElement e, string sName, bool bDefault)
        {
            return LoadAttribute(e, sName, bDefault, true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Boolean.ToString")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, bool value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // Boolean.ToString gives "True" or "False"; lowering it writes the XML-schema style
            // "true" or "false", which the loader above still accepts.
            attribute.Value = value.ToString(CultureInfo.InvariantCulture).ToLowerInvariant();
            e.Attributes.Append(attribute);
        }

        // String Helpers *******************************************************
        public static string LoadAttribute(XmlElement e, string sName, string sDefault, bool logEventIfNotPresent)
        {
            string sValue = sDefault;
            // Unlike the numeric loaders, absence is what triggers the log here, and a present but
            // empty attribute is returned as "" rather than the default.
            if (e.Attributes[sName] != null)
            {
                sValue = e.Attributes[sName].Value;
            }
            else
            {
                // Return the default value instead
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return sValue;
        }
        public static string LoadAttribute(XmlElement e, string sName, string sDefault)
        {
            return LoadAttribute(e, sName, sDefault, true);
        }

        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, string value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // The string is stored verbatim; XmlDocument escapes characters such as < and & when
            // the document is written out.
            attribute.Value = value;
            e.Attributes.Append(attribute);
        }

        // UInt16 (ushort) Helpers *******************************************************


        public static ushort LoadAttribute(XmlElement e, string sName, ushort nDefault, bool logEventIfNotPresent)
        {
            ushort nValue = nDefault;
            // NumberStyles.Any lets "1,000" load as 1000, but negatives such as "-1" and anything
            // above 65535 fail and return nDefault.
            if ((e.Attributes[sName] != null) &&
                (!ushort.TryParse(e.Attributes[sName].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out nValue)) )
            {
                // Failed to parse the string, return the default value instead
                nValue = nDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return nValue;
        }

        public static ushort LoadAttribute(XmlElement e, string sName, ushort nDefault)
        {
            return LoadAttribute(e, sName, nDefault, true);
        }

        // UInt32 (uint) Helpers *******************************************************
        public static uint LoadAttribute(XmlElement e, string sName, uint nDefault, bool logEventIfNotPresent)
        {
            uint nValue = nDefault;
            // The uint range is 0 to 4294967295, so "-5" or "4294967296" fail the parse and fall
            // back to nDefault.
            if ((e.Attributes[sName] != null) &&
                (!uint.TryParse(e.Attributes[sName].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out nValue)) )
            {
                // Failed to parse the string, return the default value instead
                nValue = nDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return nValue;
        }

        public static uint LoadAttribute(XmlElement e, string sName, uint nDefault)
        {
            return LoadAttribute(e, sName, nDefault, true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.UInt16.ToString")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, ushort value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // "D" writes plain decimal digits with no grouping, for example 1234 as "1234", which
            // the NumberStyles.Any loaders read back.
            attribute.Value = value.ToString("D", CultureInfo.InvariantCulture);
            e.Attributes.Append(attribute);
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.UInt32.ToString")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, uint value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            attribute.Value = value.ToString("D", CultureInfo.InvariantCulture);
            e.Attributes.Append(attribute);
        }

        // Int32 (int) Helpers *******************************************************
        public static int LoadAttribute(XmlElement e, string sName, int nDefault, bool logEventIfNotPresent)
        {
            int nValue = nDefault;
            // Same flow as the other numeric loaders. NumberStyles.Any also accepts accounting
            // parentheses, so "(12)" loads as -12.
            if ((e.Attributes[sName] != null) &&
                (!int.TryParse(e.Attributes[sName].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out nValue)) )
            {
                // Failed to parse the string, return the default value instead
                nValue = nDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return nValue;
        }

        public static int LoadAttribute(XmlElement e, string sName, int nDefault)
        {
            return LoadAttribute(e, sName, nDefault, true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, int value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // A negative value keeps its invariant '-' sign, so -7 is written as "-7".
            attribute.Value = value.ToString("D", CultureInfo.InvariantCulture);
            e.Attributes.Append(attribute);
        }

        // Int64 (long) Helpers *******************************************************
        public static long LoadAttribute(XmlElement e, string sName, long nDefault, bool logEventIfNotPresent)
        {
            long nValue = nDefault;
             // Out-of-range text such as 9223372036854775808 makes TryParse return false instead
             // of overflowing, so nDefault is returned.
             if ((e.Attributes[sName] != null) &&
                 (!long.TryParse(e.Attributes[sName].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out nValue)) )
             {
                 nValue = nDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
             }
             return nValue;
         }

         public static long LoadAttribute(XmlElement e, string sName, long nDefault)
         {
            return LoadAttribute(e, sName, nDefault, true);
         }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int64.ToString")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, long value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            attribute.Value = value.ToString("D", CultureInfo.InvariantCulture);
            e.Attributes.Append(attribute);
        }
        // DateTime Helpers *******************************************************
        public static DateTime LoadAttribute(XmlElement e, string sName, DateTime nDefault, bool logEventIfNotPresent)
        {
            DateTime nValue = nDefault;
            // A null provider means the current culture is used, which only matters for text not
            // in round-trip form. RoundtripKind restores the DateTimeKind that the "o" format
            // below encodes: a trailing Z gives Utc, an offset gives Local, and neither gives
            // Unspecified.
            if ((e.Attributes[sName] != null) &&
                  (!DateTime.TryParse(e.Attributes[sName].Value, null, DateTimeStyles.RoundtripKind, out nValue)) )
            {
                 nValue = nDefault;
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
             }
             return nValue;
         }

         public static DateTime LoadAttribute(XmlElement e, string sName, DateTime nDefault)
         {
            return LoadAttribute(e, sName, nDefault, true);
         }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.DateTime.ToString")]
        public static void SaveAttribute(ref XmlDocument doc, ref XmlElement e, string sName, DateTime value)
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // "o" is the ISO 8601 round-trip pattern with seven fractional-second digits, so ticks
            // and Kind survive a save and load. The pattern is culture-independent even without a
            // provider.
            attribute.Value = value.ToString("o");
            e.Attributes.Append(attribute);
        }

        // Enum Helpers *******************************************************
        public static T LoadEnumAttribute<T>(XmlElement e, string sName, T Default, bool logEventIfNotPresent) where T : struct
        {
            T stTValue = Default;
            // Parsing is handed to EnumSupport.TryParse. As with the numeric loaders, a missing
            // attribute returns Default silently. A failure restores Default because the out
            // argument is always assigned by the call.
            if ((e.Attributes[sName] != null) && 
                (!EnumSupport.TryParse<T>(e.Attributes[sName].Value, out stTValue)) )
            {
                // Failed to parse the string, return the default value instead
                stTValue = Default;
                // This warning also carries the rejected text, which the other loaders leave out.
                if (logEventIfNotPresent)
                    WindowsEvent.Log("XMLHelper.LoadAttribute " + sName + " : " + e.Attributes[sName].Value + " -> Failed", System.Diagnostics.EventLogEntryType.Warning);
            }
            return stTValue;
        }

        public static T LoadEnumAttribute<T>(XmlElement e, string sName, T Default) where T:struct
        {
            return LoadEnumAttribute<T>(e, sName, Default, true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Enum.ToString")]
        public static void SaveEnumAttribute<T>(ref XmlDocument doc, ref XmlElement e, string sName, T value) where T:struct
        {
            XmlAttribute attribute = doc.CreateAttribute(sName);
            // For an enum, ToString writes the member name, a comma list for combined flags, or
            // the number if the value is undefined. Renaming a member therefore stops files saved
            // before the rename from loading that value.
            attribute.Value = value.ToString();
            e.Attributes.Append(attribute);
        }

        // Size Helpers *******************************************************
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public static void SaveSize(ref XmlDocument doc, ref XmlElement e, string sName, Size size)
        {
            // Writes a child element named sName that carries Width and Height attributes instead
            // of a single attribute; LoadSize finds it again by the same name.
            XmlElement node = doc.CreateElement(sName);
            e.AppendChild(node);
            XmlAttribute attbWidth = doc.CreateAttribute("Width");
            attbWidth.Value = size.Width.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbWidth);
            XmlAttribute attbHeight = doc.CreateAttribute("Height");
            attbHeight.Value = size.Height.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbHeight);
        }

        public static Size LoadSize(XmlElement e, string sName, Size nDefault, bool logEventIfNotPresent)
        {
            Size nValue = nDefault;
            // SelectSingleNode treats sName as an XPath expression relative to e, so a plain name
            // matches the first child element of that name. A missing element returns nDefault
            // with no log.
            XmlElement node = e.SelectSingleNode(sName) as XmlElement;
            if (node != null)
            {
                int width, height;
                // Both attributes are parsed before checking. A failure in either is reported as
                // one warning, and the whole default is kept rather than half of it being
                // replaced.
                bool w = int.TryParse(node.Attributes["Width"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out width);
                bool h = int.TryParse(node.Attributes["Height"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out height);
                if (w && h)
                {
                    nValue = new Size(width, height);
                }
                else if (logEventIfNotPresent)
                {
                    WindowsEvent.Log("XMLHelper.LoadSize " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
                }
            }

            return nValue;
        }

        public static Size LoadSize(XmlElement e, string sName, Size nDefault) 
        {
            return LoadSize(e, sName, nDefault, true);
        }

        // SizeF Helpers *******************************************************
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Single.ToString(System.String)")]
        public static void SaveSizeF(ref XmlDocument doc, ref XmlElement e, string sName, SizeF size)
        {
            XmlElement node = doc.CreateElement(sName);
            e.AppendChild(node);
            XmlAttribute attbWidth = doc.CreateAttribute("Width");
            // "R" keeps every significant digit of each float, so the SizeF reloads to the same
            // values.
            attbWidth.Value = size.Width.ToString("R", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbWidth);
            XmlAttribute attbHeight = doc.CreateAttribute("Height");
            attbHeight.Value = size.Height.ToString("R", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbHeight);
        }

        public static SizeF LoadSizeF(XmlElement e, string sName, SizeF nDefault, bool logEventIfNotPresent)
        {
            SizeF nValue = nDefault;
            XmlElement node = e.SelectSingleNode(sName) as XmlElement;
            if (node != null)
            {
                float width, height;
                // Same pattern as LoadSize, but the values are parsed as floats in the invariant
                // culture, so "2.5" keeps its fraction.
                bool w = float.TryParse(node.Attributes["Width"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out width);
                bool h = float.TryParse(node.Attributes["Height"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out height);
                if (w && h)
                {
                    nValue = new SizeF(width, height);
                }
                else if (logEventIfNotPresent)
                {
                    WindowsEvent.Log("XMLHelper.LoadSizeF " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
                }
            }

            return nValue;
        }

        public static SizeF LoadSizeF(XmlElement e, string sName, SizeF nDefault)
        {
            return LoadSizeF(e, sName, nDefault, true);
        }

        // Point Helpers *******************************************************
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public static void SavePoint(ref XmlDocument doc, ref XmlElement e, string sName, Point point)
        {
            XmlElement node = doc.CreateElement(sName);
            e.AppendChild(node);
            XmlAttribute attbX = doc.CreateAttribute("X");
            // Point components are stored under X and Y, the names LoadPoint looks up.
            attbX.Value = point.X.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbX);
            XmlAttribute attbY = doc.CreateAttribute("Y");
            attbY.Value = point.Y.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbY);
        }

        public static Point LoadPoint(XmlElement e, string sName, Point nDefault, bool logEventIfNotPresent)
        {
            Point nValue = nDefault;
            XmlElement node = e.SelectSingleNode(sName) as XmlElement;
            if (node != null)
            {
                int x, y;
                // X and Y are parsed with the same invariant rules as Size, and a Point is built
                // only when both succeed.
                bool w = int.TryParse(node.Attributes["X"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                bool h = int.TryParse(node.Attributes["Y"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out y);
                if (w && h)
                {
                    nValue = new Point(x, y);
                }
                else if (logEventIfNotPresent)
                {
                    WindowsEvent.Log("XMLHelper.LoadPoint " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
                }
            }

            return nValue;
        }

        public static Point LoadPoint(XmlElement e, string sName, Point nDefault)
        {
            return LoadPoint(e, sName, nDefault, true);
        }


        // PointF Helpers *******************************************************
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Single.ToString(System.String)")]
        public static void SavePointF(ref XmlDocument doc, ref XmlElement e, string sName, PointF point)
        {
            XmlElement node = doc.CreateElement(sName);
            e.AppendChild(node);
            XmlAttribute attbX = doc.CreateAttribute("X");
            // Mirrors SavePoint but uses "R" float formatting so fractional coordinates are kept
            // exactly.
            attbX.Value = point.X.ToString("R", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbX);
            XmlAttribute attbY = doc.CreateAttribute("Y");
            attbY.Value = point.Y.ToString("R", CultureInfo.InvariantCulture);
            node.Attributes.Append(attbY);
        }

        public static PointF LoadPointF(XmlElement e, string sName, PointF nDefault, bool logEventIfNotPresent)
        {
            PointF nValue = nDefault;
            XmlElement node = e.SelectSingleNode(sName) as XmlElement;
            if (node != null)
            {
                float x, y;
                bool w = float.TryParse(node.Attributes["X"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out x);
                bool h = float.TryParse(node.Attributes["Y"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out y);
                // If either coordinate fails, the whole PointF stays at nDefault.
                if (w && h)
                {
                    nValue = new PointF(x, y);
                }
                else if (logEventIfNotPresent)
                {
                    WindowsEvent.Log("XMLHelper.LoadPointF " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
                }
            }

            return nValue;
        }

        public static PointF LoadPointF(XmlElement e, string sName, PointF nDefault)
        {
            return LoadPointF(e, sName, nDefault, true);
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1305:SpecifyIFormatProvider", MessageId = "System.Int32.ToString")]
        public static void SaveColor(ref XmlDocument doc, ref XmlElement e, string sName, Color color)
        {
            // Stores each channel as its own decimal attribute, alpha first. A named color such as
            // Color.Red is saved only as its four ARGB numbers.
            XmlElement node = doc.CreateElement(sName);
            e.AppendChild(node);

            XmlAttribute atbA = doc.CreateAttribute("A");
            atbA.Value = color.A.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(atbA);

            XmlAttribute atbR = doc.CreateAttribute("R");
            atbR.Value = color.R.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(atbR);

            XmlAttribute atbG = doc.CreateAttribute("G");
            atbG.Value = color.G.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(atbG);

            XmlAttribute atbB = doc.CreateAttribute("B");
            atbB.Value = color.B.ToString("D", CultureInfo.InvariantCulture);
            node.Attributes.Append(atbB);
        }

        public static Color LoadColor(XmlElement e, string sName, Color nDefault, bool logEventIfNotPresent)
        {
            Color nValue = nDefault;
            XmlElement node = e.SelectSingleNode(sName) as XmlElement;
            if (node != null)
            {
                int a, r, g, b;
                bool wa = int.TryParse(node.Attributes["A"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out a);
                bool wr = int.TryParse(node.Attributes["R"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out r);
                bool wg = int.TryParse(node.Attributes["G"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out g);
                bool wb = int.TryParse(node.Attributes["B"].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out b);

                // All four channels must parse before Color.FromArgb is called. Its arguments are
                // alpha, red, green and blue in that order, each written by SaveColor as 0 to 255.
                if (wa && wr && wg && wb)
                {
                    nValue = Color.FromArgb(a, r, g, b);
                }
                else if (logEventIfNotPresent)
                {
                    WindowsEvent.Log("XMLHelper.LoadColor " + sName + " Failed", System.Diagnostics.EventLogEntryType.Warning);
                }
            }

            return nValue;
        }

        public static Color LoadColor(XmlElement e, string sName, Color nDefault)
        {
            return LoadColor(e, sName, nDefault, true);
        }

        public static T LoadEnumAttribute<T>(XmlElement e, string sName, out bool bPresent) where T : struct
        {
            bPresent = false;

            // There is no default argument here: new T() is the zero value of T. bPresent is true
            // only when the attribute exists and EnumSupport.TryParse succeeds.
            T value = new T();
            if (e.Attributes[sName] != null)
            {
                bPresent = EnumSupport.TryParse<T>(e.Attributes[sName].Value, out value);
            }

            return value;
        }

        public static int LoadInt32Attribute(XmlElement e, string sName, out bool bPresent)
        {
            // -1 comes back only when the attribute is absent; if it is present but unparsable,
            // int.TryParse has set the result to 0. Callers must therefore read bPresent rather
            // than test for -1. This overload parses with the current culture and
            // NumberStyles.Integer, unlike the invariant loaders above.
            int iVaue = -1;
            bPresent = false;

            if (e.Attributes[sName] != null)
            {
                bPresent = int.TryParse(e.Attributes[sName].Value, out iVaue);
            }

            return iVaue;
        }

        public static double LoadDoubleAttribute(XmlElement e, string sName, out bool bPresent)
        {
            // Likewise, NaN marks an absent attribute while an unparsable one comes back as 0.
            // double.TryParse here uses the current culture, so the accepted decimal separator
            // depends on the thread's culture.
            double dVaue = Double.NaN;
            bPresent = false;

            if (e.Attributes[sName] != null)
            {
                bPresent = double.TryParse(e.Attributes[sName].Value, out dVaue);
            }

            return dVaue;
        }

        public static bool LoadBoolAttribute(XmlElement e, string sName, out bool bPresent)
        {
            // false is both the fallback and a possible parsed value, so bPresent is the only way
            // to tell them apart.
            bool bValue = false;
            bPresent = false;
            if (e.Attributes[sName] != null)
            {
                bPresent = bool.TryParse(e.Attributes[sName].Value, out bValue);
            }
            return bValue;
        }

        public static string LoadStringAttribute(XmlElement e, string sName, out bool bPresent)
        {
            string sValue = string.Empty;
            bPresent = false;
            if (e.Attributes[sName] != null)
            {
                sValue = e.Attributes[sName].Value;
                // A present but empty attribute returns "" with bPresent false, the same as an
                // absent one.
                bPresent = !String.IsNullOrEmpty(sValue);
            }
            return sValue;
        }
    }
}
