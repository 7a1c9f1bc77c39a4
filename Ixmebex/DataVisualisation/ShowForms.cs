/*
 * Keeps one shared instance that owns a data form per sensor type, built in the constructor and
 * held in a dictionary keyed by type. ViewData clears every form and routes each recovered record
 * to the form for its type. It then asks each form whether it has anything to show, and shows or
 * raises it.
 */
namespace Ixmebex.DataVisualisation
{
    using DalneTo;
    using Ixmebex.DecodeData;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    public class ShowForms
    {
        private static ShowForms s_Singleton;

        /// <summary>
        /// Created on first call, so that call also builds every form.
        /// </summary>
        public static ShowForms getShowForms()
        {
            if (s_Singleton == null)
            {
                s_Singleton = new ShowForms();
            }
            return s_Singleton;
        }

        public void ViewData(RecoveredData[] recs)
        {
            // Clearing first keeps records from an earlier call out of this one.
            this.Clear();
            IDataForm dataForm = null;
            foreach (RecoveredData dataItem in recs)
            {
                // Records whose type has no configured form are dropped.
                if (this.m_Views.Keys.Contains<SensorDataTypes>(dataItem.DataType))
                {
                    dataForm = this.m_Views[dataItem.DataType];
                    if (dataForm != null)
                    {
                        dataForm.Add(dataItem);
                    }
                }
            }
            this.ViewForms();
        }

        private Dictionary<SensorDataTypes, IDataForm> m_Views = new Dictionary<SensorDataTypes, IDataForm>();

        private ShowForms()
        {
            this.ConfigureView(SensorDataTypes.eTemperatureSDT, "Temperature Data");
            this.ConfigureView(SensorDataTypes.ePressureSDT, "Pressure Data");
            this.ConfigureView(SensorDataTypes.ePressure2SDT, "Second Pressure Data");
            this.ConfigureView(SensorDataTypes.eSoundSpeedSDT, "SoundSpeed Data");
            this.ConfigureView(SensorDataTypes.eInclinometerSDT, "Inclinometer Data");
            this.ConfigureView(SensorDataTypes.eAccelerometerSDT, "Accelerometer Data");
            this.ConfigureView(SensorDataTypes.eAnalogueSDT, "Analogue Data");
            this.ConfigureView(SensorDataTypes.eHrpSDT, "Heading, Roll and Pitch Data");
            this.ConfigureView(SensorDataTypes.eHrphssSDT, "Heading, Roll, Pitch, Heave, Surge, Sway Data");
            this.ConfigureView(SensorDataTypes.eBatterySDT, "Battery Data");
            this.ConfigureView(SensorDataTypes.eBaselineSDT, "Baseline Data");
            this.ConfigureView(SensorDataTypes.eSoundVelProfileLogSDT, "SV Profile Data");
            this.ConfigureView(SensorDataTypes.eSoundVelProfileLog2SDT, "SV Profile Data 2");
            this.ConfigureView(SensorDataTypes.eSoundVelTempSDT, "SV Temperature Data");
            this.ConfigureView(SensorDataTypes.ePageSDT, "Page Number Data");
            this.ConfigureView(SensorDataTypes.eHiResTemperature, "Hi-Res Temperature Data");
            this.ConfigureView(SensorDataTypes.ePies, "PIES Data");
            // Both PIES types get separate forms that share a title.
            this.ConfigureView(SensorDataTypes.ePies4Diagnostics, "PIES Data");
        }

        private void Clear()
        {
            foreach (IDataForm form in this.m_Views.Values)
            {
                form.Clear();
            }
        }

        private void ConfigureView(SensorDataTypes eType, string sTitle)
        {
            fmDataView view = new fmDataView(eType);
            view.Text = sTitle;
            // Show followed by Hide makes the form create its window now, leaving it hidden until
            // ViewForms decides to show it.
            view.Show();
            view.Hide();
            // Dictionary.Add throws on a repeated key, so each type may be configured only once.
            this.m_Views.Add(eType, view);
        }

        private void ViewForms()
        {
            fmDataView fm = null;
            foreach (IDataForm form in this.m_Views.Values)
            {
                fm = form as fmDataView;
                // The && short-circuit means ViewData is asked only of fmDataView instances.
                if ((fm != null) && form.ViewData())
                {
                    // A form that is already open is raised rather than shown again.
                    if (fm.Visible)
                    {
                        fm.BringToFront();
                    }
                    else
                    {
                        fm.Show();
                    }
                }
            }
        }
    }
}
