using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ixmebex.Helpers;

namespace Ixmebex.UsageCounters
{
    /// <summary>
    /// One extra name and value that splits a category's count into finer entries.
    /// </summary>
    public class NameValue
    {
        public NameValue()
        {
            Name = ""; Value = ""; Type = Type.Unknown;
        }

        //A little bit of convenience here so we don't keep re-entering the type...
        public NameValue(string name, string value, Type ct)
        {
            Name = name; Value = value; Type = ct;
        }

        /// <summary>
        /// A field-by-field copy. The strings are immutable, so sharing them is enough.
        /// </summary>
        public NameValue Clone()
        {
            NameValue clone = new NameValue();
            clone.Name = Name;
            clone.Value = Value;
            clone.Type = Type;

            return clone;
        }

        [XmlAttribute]
        public string Name { get; set; }
        [XmlAttribute]
        public string Value { get; set; }
        [XmlAttribute]
        public Type Type { get; set; }

        // == to ensure a value is present when enumerating over. Count increments with each + for the same value.
        // However, be careful! List<NV> must be consistent over time, otherwise totals won't be consistent. For example,
        // with enums, it wouldn't be wise to index a specific enum with an index by position.
        public override int GetHashCode()
        {
            return Name.GetHashCode() ^ Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // If not the same type, return false.
            if (obj is NameValue)
            {
                NameValue nv = obj as NameValue;

                if (ReferenceEquals(this, obj))
                {
                    return true;
                }

                if (this.Name == nv.Name && this.Value == nv.Value && this.Type == nv.Type)
                {
                    return true;
                }

                return false;
            }
            return false;
        }

        /// <summary>
        /// Compares the lists as unordered collections of equal length. Duplicates are not counted,
        /// so [a, a] equals [a, b] only if b equals a. Two empty lists are equal, and a null list
        /// throws.
        /// </summary>
        public static bool IsEqual(List<NameValue> nv1, List<NameValue> nv2)
        {
            bool bRetVal = (nv1.Count == nv2.Count);

            if (bRetVal == true)
            {
                foreach (NameValue nv1Item in nv1)
                {
                    bool bFound = false;

                    foreach (NameValue nv2Item in nv2)
                    {
                        if (nv1Item.Equals(nv2Item) == true)
                        {
                            bFound = true;
                            break;
                        }
                    }

                    if (bFound == false)
                    {
                        bRetVal = false;
                        break;
                    }
                }
            }

            return bRetVal;
        }
    }
}
