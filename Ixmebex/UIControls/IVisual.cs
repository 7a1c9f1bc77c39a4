using System.Windows;
using Ixmebex.UI;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// Lets code refresh a custom control's visuals without knowing its concrete type.
    /// </summary>
    public interface IVisual
    {
        //Need a method on our custom control to update it's visualization.
        void Update();
    }
}
