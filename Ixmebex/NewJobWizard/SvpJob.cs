using Ixmebex.DalneTo;
using Ixmebex.Pages;

namespace Ixmebex.NewJobWizard
{
    /// <summary>
    /// SVP jobs take the SVP sensor page in the Sensors step.
    /// </summary>
    public class SvpJob : BaseJob
    {
        public SvpJob(JobTemplate jTpl) : base(jTpl)
        {
        }

        protected override ISensorCfg newSensorCfg()
        {
            return new ucSensorCfgSVP();
        }
    }
}
