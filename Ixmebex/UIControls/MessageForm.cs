/*
 * Replaces the standard message box with a fixed dialog whose buttons come from a table indexed by
 * the MessageBoxButtons value. The constructor lays out a wrapping label and a right-to-left
 * button row and sizes the form to fit both. ShowDialog applies placement, shows the form modally
 * and disposes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// A message box in the program's own colours.
    /// </summary>
    public class MessageForm : BaseForm
    {
        /// <summary>
        /// The buttons of each MessageBoxButtons value, left to right.
        /// </summary>
        private static readonly DialogResult[][] s_aResults =
        {
            new[] { DialogResult.OK },
            new[] { DialogResult.OK, DialogResult.Cancel },
            new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore },
            new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel },
            new[] { DialogResult.Yes, DialogResult.No },
            new[] { DialogResult.Retry, DialogResult.Cancel },
        };

        private MessageForm(string sMsg, MessageBoxButtons buttons)
        {
            BackColor = Color.Black;
            ForeColor = Color.SteelBlue;
            Font = new Font("Microsoft Sans Serif", 11.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = Application.ProductName;

            StandardLabel lbl = new StandardLabel();
            lbl.AutoSize = true;
            lbl.MaximumSize = new Size(480, 0);
            lbl.Location = new Point(12, 12);
            lbl.Text = sMsg;
            Controls.Add(lbl);

            FlowLayoutPanel flp = new FlowLayoutPanel();
            flp.Dock = DockStyle.Bottom;
            flp.FlowDirection = FlowDirection.RightToLeft;
            flp.Height = 44;
            // Table rows follow the numeric order of MessageBoxButtons; a value past the last row
            // throws IndexOutOfRangeException.
            DialogResult[] aResults = s_aResults[(int)buttons];
            // A right-to-left flow puts the first added button at the right, so adding in reverse
            // keeps table order; for YesNoCancel, Cancel lands rightmost.
            for (int i = aResults.Length - 1; i >= 0; i--)
            {
                StandardButton btn = new StandardButton();
                btn.Label = aResults[i].ToString();
                btn.DialogResult = aResults[i];
                btn.Size = new Size(83, 32);
                flp.Controls.Add(btn);
            }
            Controls.Add(flp);
            // The last button added is the table's first result, e.g. Yes, pressed by Enter; the
            // first added, e.g. Cancel, answers Escape; with OK alone both are one button.
            AcceptButton = (IButtonControl)flp.Controls[flp.Controls.Count - 1];
            CancelButton = (IButtonControl)flp.Controls[0];

            Size szText = lbl.GetPreferredSize(lbl.MaximumSize);
            // Width is the wider of text plus 12-pixel margins and 90 per button plus 12, e.g. 282
            // for three; height adds margins and the 44-pixel row.
            ClientSize = new Size(Math.Max(szText.Width + 24, 90 * aResults.Length + 12), szText.Height + 68);
        }

        /// <summary>
        /// Shows the message and returns the button pressed. A location or size left at its
        /// default is not applied.
        /// </summary>
        public static DialogResult ShowDialog(string sMsg, MessageBoxButtons buttons = MessageBoxButtons.OK, bool bTopMost = false,
            FormStartPosition startPosition = FormStartPosition.CenterScreen, Point ptLocation = default(Point), Size size = default(Size))
        {
            using (MessageForm fm = new MessageForm(sMsg, buttons))
            {
                fm.TopMost = bTopMost;
                fm.StartPosition = startPosition;
                // A default Point is (0, 0), so that exact corner cannot be requested.
                if (ptLocation != default(Point))
                    fm.Location = ptLocation;
                if (size != default(Size))
                    fm.Size = size;
                return fm.ShowDialog();
            }
        }
    }
}
