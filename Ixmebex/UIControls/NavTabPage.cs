/*
 * A plain TabPage subclass that adds no behaviour of its own.
 */
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    public class NavTabPage : TabPage
    {
    }
}
