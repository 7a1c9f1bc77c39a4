/*
 * Keeps a flat button's border colour in step with its state: ShowBorder picks the pressed colour
 * while the mouse is down or the button is checked. Each mouse press, release, Checked change or
 * colour change calls ShowBorder. A click first flips Checked on toggle buttons, then runs the
 * base click and finally raises the button's own Click event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// A flat button with a coloured border. The border takes the pressed colour while the mouse
    /// holds it down, and stays so while a toggle button is checked.
    /// </summary>
    public class StandardButton : Button
    {
        public delegate void StandardButtonDelegate(object sender, EventArgs e);

        /// <summary>
        /// Hides Button.Click with new, so handlers added through a StandardButton reference get
        /// this event, raised after the base click, while handlers added through a Button or
        /// Control reference get the base one.
        /// </summary>
        public new event StandardButtonDelegate Click;

        private Color m_ButtonNormalBorderColour = Color.SteelBlue;
        private Color m_ButtonPressedBorderColour = Color.FromArgb(255, 170, 0);
        private bool m_bChecked = false;
        private bool m_bPressed = false;

        public StandardButton()
        {
            FlatStyle = FlatStyle.Flat;
            UseButtonPressedBorderColour = true;
            ShowBorder();
        }

        #region Properties

        public string Label { get { return Text; } set { Text = value; } }
        public ContentAlignment TextAlignment { get { return TextAlign; } set { TextAlign = value; } }
        public ContentAlignment ImageAlignment { get { return ImageAlign; } set { ImageAlign = value; } }
        public int BorderWidth { get { return FlatAppearance.BorderSize; } set { FlatAppearance.BorderSize = value; } }
        /// <summary>
        /// Sets all four sides alike; when the sides differ, Padding.All and so this getter return
        /// -1.
        /// </summary>
        public int InsideBorderMargin { get { return Padding.All; } set { Padding = new Padding(value); } }
        public int PressShift { get; set; }
        public int VerticalTextShift { get; set; }
        public int HorizontalImageOverlapWithText { get; set; }
        public bool HideImageWhenDisabled { get; set; }
        /// <summary>
        /// Changing this alone does not repaint the border; it applies at the next ShowBorder call.
        /// </summary>
        public bool UseButtonPressedBorderColour { get; set; }
        public bool Toggle { get; set; }

        public Color ButtonNormalBorderColour
        {
            get { return m_ButtonNormalBorderColour; }
            set { m_ButtonNormalBorderColour = value; ShowBorder(); }
        }

        public Color ButtonPressedBorderColour
        {
            get { return m_ButtonPressedBorderColour; }
            set { m_ButtonPressedBorderColour = value; ShowBorder(); }
        }

        public bool Checked
        {
            get { return m_bChecked; }
            set { m_bChecked = value; ShowBorder(); }
        }

        #endregion

        private void ShowBorder()
        {
            bool bPressed = UseButtonPressedBorderColour && (m_bPressed || m_bChecked);
            FlatAppearance.BorderColor = bPressed ? m_ButtonPressedBorderColour : m_ButtonNormalBorderColour;
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            // Set before the base call so MouseDown handlers see the pressed border.
            m_bPressed = true;
            ShowBorder();
            base.OnMouseDown(mevent);
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            m_bPressed = false;
            ShowBorder();
            base.OnMouseUp(mevent);
        }

        protected override void OnClick(EventArgs e)
        {
            // Flipped before the base click so Click handlers already see the new Checked state.
            if (Toggle)
                Checked = !Checked;

            // The base click passes DialogResult on to the form.
            base.OnClick(e);
            if (Click != null)
                Click(this, e);
        }
    }
}
