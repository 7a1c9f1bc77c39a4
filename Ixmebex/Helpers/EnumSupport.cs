/*
 * Maps enum members to and from the text of their DescriptionAttribute using reflection over the
 * enum's fields. A member without a DescriptionAttribute is skipped by the listing methods and
 * gets an empty string from the single-value lookup. All comparisons against description text are
 * exact and case-sensitive. The reverse lookup turns a null or empty description into "Unknown",
 * logs any exception through WindowsEvent and returns null. TryParse works on member names, not
 * descriptions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Ixmebex.Helpers
{
    /// <summary>
    /// Many useful enum loopkups.
    /// </summary>
    /// <example>
    ///     enum Planet
    ///     {
    ///         [Description("Mercury")] Mercury,
    ///         [Description("Venus")] Venus,
    ///         [Description("Earth")] Earth,
    ///         [Description("Mars")] Mars,
    ///         [Description("Jupiter")] Jupiter,
    ///         [Description("Saturn")] Saturn,
    ///         [Description("Uranus")] Uranus,
    ///         [Description("Neptune")] Neptune,
    ///         [Description("Pluto")] Pluto,
    ///     }
    /// 
    ///     static void Main(string[] args)
    ///     {
    ///         var enumType = typeof(Planet);
    ///         var descs = EnumSupport.GetDescriptionAttributesFromEnumType(enumType);  
    /// 
    ///         foreach (var desc in descs)
    ///         {
    ///             Console.WriteLine(desc);
    ///         }
    /// 
    ///         // Get a Planet from a description:
    ///         Planet p = (Planet)EnumSupport.GetEnumFromDescriptionAttribute(typeof(Planet), "Pluto");
    /// 
    ///         Console.WriteLine(p);
    ///     }
    /// </example>
    public class EnumSupport
    {
        /// <summary>
        /// Finds the field whose name matches the value's ToString and returns the first
        /// DescriptionAttribute's text. For example, Planet.Mars gives "Mars". A member with no
        /// attribute gives an empty string.
        /// </summary>
        public static string GetDescriptionAttributeFromEnumValue(System.Enum value)
        {
            string sDescription = "";
            FieldInfo fi = value.GetType().GetField(value.ToString());

            DescriptionAttribute[] attributes =
                (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes.Length > 0)
            {
                sDescription = attributes[0].Description.ToString();
            }
            else
            {
                sDescription = "";
            }

            return sDescription;
        }

        /// <summary>
        /// GetFields also returns the enum's hidden instance value field. It carries no
        /// DescriptionAttribute, so it is skipped along with any undescribed member. The strings
        /// come out in the order reflection returns the fields, and duplicates are kept.
        /// </summary>
        public static string[] GetDescriptionAttributesFromEnumType(System.Type enumType)
        {
            System.Collections.Generic.List<string> ls = new System.Collections.Generic.List<string>();

            System.Reflection.FieldInfo[] flds = enumType.GetFields();

            foreach (System.Reflection.FieldInfo fld in flds)
            {
                DescriptionAttribute[] attributes =
                    (DescriptionAttribute[])fld.GetCustomAttributes(typeof(DescriptionAttribute), false);
    
                if (attributes.Length > 0)
                {
                    ls.Add(attributes[0].Description.ToString());
                }
            }

            return ls.ToArray();
        }

        /// <summary>
        /// Works the same way as GetDescriptionAttributesFromEnumType, but leaves out every
        /// description exactly equal to sUnwanted. For example, passing "Pluto" for Planet returns
        /// the other eight names. A null sUnwanted removes nothing.
        /// </summary>
        public static string[] GetDescriptionAttributesFromEnumTypeAndRemoveUnwanted(System.Type enumType, string sUnwanted)
        {
            System.Collections.Generic.List<string> ls = new System.Collections.Generic.List<string>();

            System.Reflection.FieldInfo[] flds = enumType.GetFields();

            foreach (System.Reflection.FieldInfo fld in flds)
            {
                DescriptionAttribute[] attributes =
                    (DescriptionAttribute[])fld.GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attributes.Length > 0)
                {
                    if (attributes[0].Description.ToString() != sUnwanted)
                    ls.Add(attributes[0].Description.ToString());
                }
            }

            return ls.ToArray();
        }

        /// <summary>
        /// Returns the boxed member whose description matches. It returns null when nothing matches
        /// or an exception occurs.
        /// </summary>
        public static System.Enum GetEnumFromDescriptionAttribute(System.Type enumType, string sDescription)
        {
            System.Enum e = null;

            try
            {
                // Special rule. We want a default value in case the description is not found. We want a default value rather
                // than null.
                if (string.IsNullOrEmpty(sDescription))
                {
                    // An enum that describes a member as "Unknown" therefore gets that member back
                    // for missing input instead of null.
                    sDescription = "Unknown";
                }

                FieldInfo[] flds = enumType.GetFields();

                foreach (FieldInfo fld in flds)
                {
                    DescriptionAttribute[] attributes =
                        (DescriptionAttribute[])fld.GetCustomAttributes(typeof(DescriptionAttribute), false);

                    // The Literal check limits matches to the constant members and excludes the
                    // instance value field. When two members share a description, the first one
                    // found wins.
                    if (attributes.Length > 0)
                    {
                        // A match is required for us to extract the enum from the description.
                        if (((fld.Attributes & FieldAttributes.Literal) == FieldAttributes.Literal) &&
                            attributes[0].Description.ToString().Equals(sDescription))
                        {
                            // Parsing the field name gives a boxed value of enumType, which
                            // callers can cast, as in (Planet)result.
                            e = (Enum)Enum.Parse(enumType, fld.Name);
                            break;
                        }
                    }
                }
            }

            catch (System.Exception ex)
            {
                // The exception is logged and then swallowed, so callers see only the null result.
                Ixmebex.Helpers.WindowsEvent.Log(ex, "EnumSupport.GetEnumFromDescriptionAttribute");
                e = null;
            }

            return e;
        }

        /// <summary>
        /// Matches names only and is case-sensitive. For example, "Mars" succeeds, but "mars" and
        /// the numeric string "3" both return false with result left at default(T).
        /// </summary>
        public static bool TryParse<T>(string value, out T result) where T : struct
        {
            result = default(T);

            // IsDefined throws if T is not an enum type or value is null, so this method does not
            // guard against either.
            if (Enum.IsDefined(typeof(T), value))
            {
                result = (T)Enum.Parse(typeof(T), value, false);
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
