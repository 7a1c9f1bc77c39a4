using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixmebex.UIControls
{
    /// <summary>
    /// A read-only log view: each line is coloured by its LineDisplayTypes (sent lines green,
    /// errors orange-red, the rest in ForeColor), and only the last MaxLines lines are kept.
    /// </summary>
    public class ucRichText : RichTextBox
    {
        public ucRichText()
        {
            ReadOnly = true;
            MaxLines = 100;
            ShowTimestamp = true;
        }

        public int MaxLines { get; set; }
        public bool ShowTimestamp { get; set; }

        public void AddLine(string sSrc, string sMsg, LineDisplayTypes ldt)
        {
            string sLine = string.IsNullOrEmpty(sSrc) ? sMsg : string.Format("{0}: {1}", sSrc, sMsg);
            if (ShowTimestamp)
                sLine = string.Format("{0} {1}", DateTime.Now.ToLongTimeString(), sLine);

            int nStart = TextLength;
            AppendText(sLine + "\n");
            Select(nStart, sLine.Length);
            SelectionColor = (ldt == LineDisplayTypes.Error) ? Color.OrangeRed : (ldt == LineDisplayTypes.Outbound) ? Color.LightGreen : ForeColor;

            // The text ends with a line break, so Lines holds one empty line after the last one.
            int nExcess = Lines.Length - 1 - MaxLines;
            if (nExcess > 0)
            {
                Select(0, GetFirstCharIndexFromLine(nExcess));
                SelectedText = "";
            }
            Select(TextLength, 0);
            ScrollToCaret();
        }
    }
}
