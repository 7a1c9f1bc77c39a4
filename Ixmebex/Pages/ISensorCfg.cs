/*
 * Contract for a sensor settings page that exposes its WinForms UserControl and advice text, and
 * loads settings from a JobTemplate or an IBaseNode.
 */
using System.Windows.Forms;
using Ixmebex.DalneTo;

namespace Ixmebex.Pages
{
    public interface ISensorCfg
    {
        void PopulateList();
        void setConfig(JobTemplate jTpl);
        string GetAdviceText();
        UserControl GetControl();
        void updateConfig(IBaseNode bn);
        void setConfig(IBaseNode bn);
        bool Visible { set; }
        bool IsActive { get; }
        int nLogPeriod { set; }
    }
}
