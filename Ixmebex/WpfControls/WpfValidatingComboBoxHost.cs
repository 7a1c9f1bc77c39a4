using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixmebex.UIControls;

namespace Ixmebex.WpfControls
{
    /// <summary>
    /// A drop-down list of choices. A user's choice shows in the highlight colours until the
    /// caller accepts it (UserModified set false). With Validate, typed text that matches no item
    /// is put back to the selected item when the box is left.
    /// </summary>
    public class WpfValidatingComboBoxHost : ComboBox
    {
        private readonly UserModifyHighlight m_Highlight;

        public WpfValidatingComboBoxHost()
        {
            m_Highlight = new UserModifyHighlight(this);
            AllowKeyboardInput = true;
            HasBorder = true;
            Validate = true;
        }

        #region Properties

        public Color HighlightBackColor { get { return m_Highlight.BackColor; } set { m_Highlight.BackColor = value; } }
        public Color HighlightForeColor { get { return m_Highlight.ForeColor; } set { m_Highlight.ForeColor = value; } }
        public bool HighlightOnUserModify { get { return m_Highlight.bEnabled; } set { m_Highlight.bEnabled = value; } }
        /// <summary>
        /// Only a user's committed choice sets this true; a selection made in code leaves it
        /// unchanged.
        /// </summary>
        public bool UserModified { get { return m_Highlight.bModified; } set { m_Highlight.bModified = value; } }

        public bool AllowKeyboardInput { get; set; }
        public bool Validate { get; set; }
        public bool HasBorder { get; set; }
        public Color BorderColor { get; set; }
        public object SelectedItemTag { get; set; }
        public object Child { get; set; }

        /// <summary>
        /// A copy of the items, in order.
        /// </summary>
        public new object[] Items
        {
            // Editing the returned array does not change the list; use Add, AddRange or Clear
            // instead.
            get
            {
                object[] aItems = new object[base.Items.Count];
                base.Items.CopyTo(aItems, 0);
                return aItems;
            }
        }

        public int Count
        {
            get { return base.Items.Count; }
        }

        #endregion

        #region Items

        public void Add(object item)
        {
            base.Items.Add(item);
        }

        public void AddRange(object[] aItems)
        {
            base.Items.AddRange(aItems);
        }

        public void Clear()
        {
            base.Items.Clear();
        }

        #endregion

        /// <summary>
        /// UserModified is set before the base call, so handlers of the committed event already
        /// read it as true.
        /// </summary>
        protected override void OnSelectionChangeCommitted(EventArgs e)
        {
            UserModified = true;
            base.OnSelectionChangeCommitted(e);
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Handled true discards the typed character. Keys that produce no character, such as
            // the arrows, still move the selection.
            e.Handled = !AllowKeyboardInput;
            base.OnKeyPress(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            // A DropDownList box cannot hold unmatched text, so it is skipped. FindStringExact
            // ignores case. With items "Red" and "Blue" and Blue selected, typed "grn" reverts to
            // "Blue", while "blue" stays as typed. Leaving the box is never cancelled.
            if (Validate && DropDownStyle != ComboBoxStyle.DropDownList && FindStringExact(Text) < 0)
                Text = (SelectedItem != null) ? SelectedItem.ToString() : "";
            base.OnValidating(e);
        }
    }
}
