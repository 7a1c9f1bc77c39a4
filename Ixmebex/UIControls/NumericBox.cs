using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    public class UnitAwareControlChangeEventArgs : EventArgs
    {
    }

    public delegate void UnitAwareControlChangeDelegate(object sender, UnitAwareControlChangeEventArgs args);

    /// <summary>
    /// A text box for a number kept between MinValue and MaxValue and shown with DecimalPlaces
    /// decimals in the display units of its UnitType. The user's entry is taken on Enter or when
    /// the box loses focus; the Up and Down keys step the value by Increment.
    /// </summary>
    public class NumericBox : TextBox
    {
        public event UnitAwareControlChangeDelegate UnitAwareControlChangeEvent;

        private readonly UserModifyHighlight m_Highlight;
        private double m_dValue = 0;
        private uint m_nDecimalPlaces = 0;
        private string m_sShown = "";

        public NumericBox()
        {
            m_Highlight = new UserModifyHighlight(this);
            MaxValue = double.MaxValue;
            MinValue = double.MinValue;
            Increment = 1;
            Valid = true;
            InvalidValue = "";
        }

        #region Properties

        public Color HighlightBackColor { get { return m_Highlight.BackColor; } set { m_Highlight.BackColor = value; } }
        public Color HighlightForeColor { get { return m_Highlight.ForeColor; } set { m_Highlight.ForeColor = value; } }
        public bool HighlightOnUserModify { get { return m_Highlight.bEnabled; } set { m_Highlight.bEnabled = value; } }
        public bool UserModified { get { return m_Highlight.bModified; } set { m_Highlight.bModified = value; } }

        public double MaxValue { get; set; }
        public double MinValue { get; set; }
        public double Increment { get; set; }
        public bool AllowNegative { get; set; }
        public UnitType UnitType { get; set; }
        public UnitValue UnitValue { get; set; }

        /// <summary>
        /// False while the text is not a number in range; the text is then left as typed.
        /// </summary>
        public bool Valid { get; set; }

        /// <summary>
        /// Text that stands for no value, e.g. an empty box; it is not reported as invalid.
        /// </summary>
        public string InvalidValue { get; set; }

        /// <summary>
        /// When set, a value written by code raises UnitAwareControlChangeEvent too, not only a
        /// value entered by the user.
        /// </summary>
        public bool FireUACChangeEventOnUpdate { get; set; }

        public uint DecimalPlaces
        {
            get { return m_nDecimalPlaces; }
            set { m_nDecimalPlaces = value; ShowValue(); }
        }

        /// <summary>
        /// The value in internal units, held between MinValue and MaxValue (and not below zero
        /// unless AllowNegative).
        /// </summary>
        public double Value
        {
            get { return m_dValue; }
            set
            {
                SetValue(value);
                if (FireUACChangeEventOnUpdate)
                    FireChangeEvent();
            }
        }

        #endregion

        private void SetValue(double dValue)
        {
            if (!AllowNegative && dValue < 0)
                dValue = 0;
            m_dValue = Math.Round(Math.Max(MinValue, Math.Min(MaxValue, dValue)), (int)Math.Min(m_nDecimalPlaces, 15u));
            Valid = true;
            ShowValue();
        }

        private void ShowValue()
        {
            double dDisplay = DisplayUnits.ConvertInternalToDisplayValue(UnitType, UnitValue, m_dValue);
            m_sShown = dDisplay.ToString("F" + m_nDecimalPlaces, CultureInfo.InvariantCulture);
            Text = m_sShown;
        }

        private void FireChangeEvent()
        {
            if (UnitAwareControlChangeEvent != null)
                UnitAwareControlChangeEvent(this, new UnitAwareControlChangeEventArgs());
        }

        /// <summary>
        /// Takes changed text as the new value and reports it; text that is not a number is marked
        /// invalid and left for the user to correct.
        /// </summary>
        private void AcceptText()
        {
            double dDisplay;
            if (Text == m_sShown || Text == InvalidValue)
                return;
            if (!double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out dDisplay))
            {
                Valid = false;
                return;
            }
            StepTo(DisplayUnits.ConvertDisplayToInternalValue(UnitType, UnitValue, dDisplay));
        }

        private void StepTo(double dValue)
        {
            SetValue(dValue);
            UserModified = true;
            FireChangeEvent();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                AcceptText();
            else if (e.KeyCode == Keys.Up)
                StepTo(m_dValue + Increment);
            else if (e.KeyCode == Keys.Down)
                StepTo(m_dValue - Increment);
            base.OnKeyDown(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            AcceptText();
            base.OnLeave(e);
        }
    }
}
