/*
 * Event arguments that carry no data beyond those of EventArgs.
 */
using System;

namespace Ixmebex.UIControls
{
    public class PopupClosedEventArgs : EventArgs
    {
    }
}
