using Ixmebex.DalneTo;
using Ixmebex.Pages;

namespace Ixmebex.NewJobWizard
{
    /// <summary>
    /// Modem jobs log no sensors, so their wizard ends at the Environment step.
    /// </summary>
    public class ModemJob : BaseJob
    {
        public ModemJob(JobTemplate jTpl) : base(jTpl)
        {
        }

        protected override ISensorCfg newSensorCfg()
        {
            return null;
        }
    }
}
