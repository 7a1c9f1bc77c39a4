using System.IO;
using System.Windows.Forms;
using Ixmebex.DalneTo;
using Ixmebex.UIControls;

namespace Ixmebex.Pages {
  /// <summary>
  /// Implement SensorCfgSVP page interface
  /// </summary>
  public partial class ucSensorCfgSVP : BaseUserControl, ISensorCfg {

    // File name to load advice text
    private const string c_sAdviceText = "Ixmebex.Pages.SensorSVP.rtf";

    /// <summary>
    /// Current environment
    /// </summary>
    
    public EnvironmentCfg m_Environment;

    /// <summary>
    /// Current selected Job
    /// </summary>
    public IJobConfiguration m_Job;

    /// <summary>
    /// Current Job Template
    /// </summary>
    private JobTemplate m_JobTpl;

    /// <summary>
    /// Constructor
    /// </summary>
    public ucSensorCfgSVP() {
      // The fixed sensor boxes are created checked and disabled; only the inclinometer box is
      // editable.
      InitializeComponent();
    }

    /// <summary>
    /// Initialize sensor configuration page from currently selected Job.
    /// </summary>
    /// <param name="jobTpl">JobTemplate</param>
    public void setConfig(JobTemplate jobTpl) {
      if (jobTpl != null) {
        // Store environment and Jobs references.
        m_Environment = jobTpl.Environment;
        m_Job = jobTpl.Job;
        m_JobTpl = jobTpl;
      }

      // Runs even when jobTpl is null, so the check box is still refreshed and the previous job
      // references are kept.
      PopulateList();
    }

    /// <summary>
    /// Initializes the deployment sensors list
    /// </summary>
    public void PopulateList() {
      // Initialize the Use Inclinometer check box
      m_cbInclinometer.Checked = SensorCfg.s_bUseInclinometer;
      // Programmatically setting Checked can raise CheckedChanged and look like a user edit;
      // clearing UserModified afterwards keeps the box from showing as modified when loaded from
      // the stored setting.
      m_cbInclinometer.UserModified = false;
    }

    /// <summary>
    /// Get the advice text for the SensorCfg page
    /// </summary>
    public string GetAdviceText() {
      // Returns the resource name of the advice text, not the text itself; the caller is expected
      // to load it.
      return c_sAdviceText;
    }

    /// <summary>
    /// Get the UserControl for the SensorCfg page
    /// </summary>
    public UserControl GetControl() {
      return this;
    }

    /// <summary>
    /// Called when the check state changes. Updates the inclinometer setting.
    /// </summary>
    private void m_cbInclinometer_CheckedChanged(object sender, System.EventArgs e) {
      // Update the internal checked value
      SensorCfg.s_bUseInclinometer = m_cbInclinometer.Checked;
    }

    // No node config data is taken from the GUI on this page
    public void updateConfig(IBaseNode bn) {
    }

    /// <summary>
    /// Refreshes the GUI controls from the sensor settings
    /// </summary>
    /// <param name="bn">Base node object</param>
    public void setConfig(IBaseNode bn) {
      PopulateList();
    }

    // Is enabled property
    public bool IsActive { get { return (m_Job != null); } }

    /// <summary>
    /// Set Log Period
    /// </summary>
    public int nLogPeriod {
      // Accepted to satisfy ISensorCfg; the value is discarded.
      set { /* not used*/ }
    }

    /// <summary>
    /// Show or hide the page
    /// </summary>
    bool ISensorCfg.Visible {
      // Explicit implementation so the interface can show or hide the page through the control's
      // own Visible.
      set { base.Visible = value; }
    }

  }
}
