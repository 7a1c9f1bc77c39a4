/*
 * Event data that carries the popup form and the cursor location it opens at, plus a Cancel flag
 * that starts false and that handlers may set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Ixmebex.UIControls
{
    public class PopupCancelEventArgs : EventArgs
    {
        private bool cancel;
        private Point location;
        private Form popup;

        public PopupCancelEventArgs(Form popup, Point location)
        {
            this.popup = popup;
            this.location = location;
            this.cancel = false;
        }

        public System.Windows.Forms.Form Popup
        {
            get { return popup; }
        }

        public Point CursorLocation
        {
            get { return location; }
        }

        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }
    }
}
