using System;

namespace Ixmebex.Generic.DataTypes.Primitives
{
    /// <summary>
    /// The handler form that DecimatedDelegate subscribers take; subscribers are called with a null sender.
    /// </summary>
    public delegate void BaseDelegate(object sender, EventArgs e);
}
