using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// MultiLine wraps the tabs onto several rows; the others keep one row and scroll.
    /// </summary>
    public enum NavScrollButtonStyle
    {
        Always,
        AllButtons,
        MultiLine,
    }

    /// <summary>
    /// A tab control whose tabs are drawn in its own colours: the selected tab in ActiveColor
    /// outlined in HighlightColor, the others in InactiveColor outlined in BorderColor.
    /// </summary>
    public class NavTabControl : TabControl
    {
        /// <summary>
        /// Raised when another tab is selected.
        /// </summary>
        public event EventHandler TabChanged;

        private NavScrollButtonStyle m_ScrollButtonStyle = NavScrollButtonStyle.Always;

        public NavTabControl()
        {
            DrawMode = TabDrawMode.OwnerDrawFixed;
            ActiveColor = Color.Black;
            InactiveColor = Color.Black;
            HighlightColor = Color.SteelBlue;
            BorderColor = Color.DarkGray;
            ShadowColor = Color.SteelBlue;
        }

        #region Properties

        public Color ActiveColor { get; set; }
        public Color InactiveColor { get; set; }
        public Color HighlightColor { get; set; }
        public Color BorderColor { get; set; }
        public Color ShadowColor { get; set; }
        public Font TabFont { get; set; }
        public RoundedTabDrawer TabDrawer { get; set; }
        public int ImageIndex { get; set; }

        public NavScrollButtonStyle ScrollButtonStyle
        {
            get { return m_ScrollButtonStyle; }
            set { m_ScrollButtonStyle = value; Multiline = (value == NavScrollButtonStyle.MultiLine); }
        }

        /// <summary>
        /// The side of the control that the tabs stand on.
        /// </summary>
        public DockStyle TabDock
        {
            get { return (DockStyle)Enum.Parse(typeof(DockStyle), Alignment.ToString()); }
            set { Alignment = (value == DockStyle.Bottom) ? TabAlignment.Bottom : (value == DockStyle.Left) ? TabAlignment.Left : (value == DockStyle.Right) ? TabAlignment.Right : TabAlignment.Top; }
        }

        #endregion

        #region Pages

        public void AddPage(NavTabPage page)
        {
            TabPages.Add(page);
        }

        public void InsertPage(int nIndex, NavTabPage page)
        {
            TabPages.Insert(Math.Min(nIndex, TabPages.Count), page);
        }

        public void RemovePage(NavTabPage page)
        {
            TabPages.Remove(page);
        }

        #endregion

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (TabChanged != null)
                TabChanged(this, e);
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            bool bSelected = (e.Index == SelectedIndex);
            Color back = bSelected ? ActiveColor : InactiveColor;
            Color border = bSelected ? HighlightColor : BorderColor;
            Font font = TabFont ?? Font;
            string sText = TabPages[e.Index].Text;

            (TabDrawer ?? new RoundedTabDrawer()).DrawTab(e.Graphics, e.Bounds, sText, font, back, ForeColor, border, ShadowColor);
            base.OnDrawItem(e);
        }
    }
}
