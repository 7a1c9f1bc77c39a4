/*
 * Pairs an enum value with its description text; ToString returns that text so the item displays
 * readably.
 */
using System;

namespace Ixmebex.Helpers
{
    public class ComboEnumItem
    {
        public string Text { get; set; }
        /// <summary>
        /// Typed as object, so reading it back needs a cast to the enum type.
        /// </summary>
        public object Value { get; set; }

        public ComboEnumItem(Enum originalEnum)
        {
            this.Value = originalEnum;

            this.Text = EnumSupport.GetDescriptionAttributeFromEnumValue(originalEnum);
        }

        public override string ToString()
        {
            return this.Text.ToString();
        }
    }
}
