using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixmebex.UIControls.Properties;

namespace Ixmebex.Colours
{
    /// <summary>
    /// The brightness schemes of the View menu. A managed control, with everything on it that has
    /// the scheme background, takes the background of the saved scheme, now and whenever the
    /// scheme changes; menus and status strips take it throughout.
    /// </summary>
    public static class ApplicationColours
    {
        /// <summary>
        /// Background of each scheme: Night, Twilight, Day, Bright.
        /// </summary>
        private static readonly Color[] s_aBackColours = { Color.Black, Color.FromArgb(40, 40, 40), Color.Gainsboro, Color.White };

        public static Color BackColour
        {
            get { return s_aBackColours[Math.Max(0, Math.Min(Settings.Default.ColourScheme, s_aBackColours.Length - 1))]; }
        }

        public static void AssignColoursToMenuStrip_Managed(MenuStrip ms)
        {
            Manage(ms);
        }

        public static void AssignColoursToStatusStrip_Managed(StatusStrip ss)
        {
            Manage(ss);
        }

        public static void SetMenuItemColours_Managed(this ToolStripItemCollection items)
        {
            ApplyToItems(items);
            Settings.Default.PropertyChanged += (sender, e) => ApplyToItems(items);
        }

        public static void Manage(Control ctrl)
        {
            // The forms are designed in the Night colours.
            Color from = s_aBackColours[0];
            PropertyChangedEventHandler handler = null;
            handler = (sender, e) =>
            {
                if (ctrl.IsDisposed)
                {
                    Settings.Default.PropertyChanged -= handler;
                    return;
                }
                Apply(ctrl, from);
                from = BackColour;
            };
            handler(null, null);
            Settings.Default.PropertyChanged += handler;
        }

        /// <summary>
        /// Gives the scheme background to a strip and to every control whose background is the
        /// colour being replaced.
        /// </summary>
        private static void Apply(Control ctrl, Color from)
        {
            ToolStrip ts = ctrl as ToolStrip;
            if (ts != null || ctrl.BackColor.ToArgb() == from.ToArgb())
                ctrl.BackColor = BackColour;
            if (ts != null)
                ApplyToItems(ts.Items);
            foreach (Control child in ctrl.Controls)
                Apply(child, from);
        }

        private static void ApplyToItems(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                item.BackColor = BackColour;
                ToolStripDropDownItem dropDown = item as ToolStripDropDownItem;
                if (dropDown != null)
                    ApplyToItems(dropDown.DropDownItems);
            }
        }
    }
}
