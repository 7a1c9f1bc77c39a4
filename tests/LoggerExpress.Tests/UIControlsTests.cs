/*
 * Tests two value controls. A NumericBox subclass feeds typed text and a key press through the key
 * handler, checking clamping, decimal places, stepping and change events; a combo box host is
 * checked for selection, count and clearing.
 */
using System.Windows.Forms;
using Ixmebex.UIControls;
using Ixmebex.WpfControls;
using Xunit;

namespace LoggerExpress.Tests
{
    /// <summary>
    /// The controls the sound speed, timeout and comms jobs read their values from (012 UIControls).
    /// </summary>
    public class UIControlsTests
    {
        /// <summary>
        /// Exposes the protected OnKeyDown so a test can act as a user typing text and pressing a
        /// key.
        /// </summary>
        private class TypedNumericBox : NumericBox
        {
            public void Type(string sText, Keys key)
            {
                Text = sText;
                OnKeyDown(new KeyEventArgs(key));
            }
        }

        [Fact]
        public void NumericBox_KeepsItsValueInRangeAndReportsUserChanges()
        {
            TypedNumericBox nb = new TypedNumericBox();
            nb.MinValue = 1400;
            nb.MaxValue = 1600;
            nb.DecimalPlaces = 1;
            nb.Increment = 10;
            int nChanges = 0;
            nb.UnitAwareControlChangeEvent += (s, e) => nChanges++;

            // 1700 is above MaxValue, so the value is held at 1600, and setting Value in code
            // raises no change event.
            nb.Value = 1700;
            Assert.Equal(1600, nb.Value);
            Assert.Equal("1600.0", nb.Text);
            Assert.Equal(0, nChanges);

            nb.Type("1482.44", Keys.Enter);
            Assert.Equal(1482.4, nb.Value);
            Assert.True(nb.UserModified);
            Assert.Equal(1, nChanges);

            // Up adds Increment: 1482.4 + 10 = 1492.4, compared to six places because the sum is
            // floating-point.
            nb.Type(nb.Text, Keys.Up);
            Assert.Equal(1492.4, nb.Value, 6);
            Assert.Equal(2, nChanges);

            // Text that is not a number marks the box invalid and leaves the value and change
            // count as they were.
            nb.Type("fast", Keys.Enter);
            Assert.False(nb.Valid);
            Assert.Equal(1492.4, nb.Value, 6);
            Assert.Equal(2, nChanges);
        }

        [Fact]
        public void ValidatingComboBox_SelectsByItem()
        {
            WpfValidatingComboBoxHost cmb = new WpfValidatingComboBoxHost();
            cmb.AddRange(new object[] { "1", "2", "3" });
            cmb.SelectedItem = "2";
            Assert.Equal(1, cmb.SelectedIndex);
            Assert.Equal(3, cmb.Count);
            cmb.Clear();
            Assert.Equal(0, cmb.Count);
        }
    }
}
