/*
 * Single shared object that owns one prebuilt, hidden window per sensor data type. The windows are
 * created once, in the private constructor. ViewData first clears every window, then routes each
 * record to the window keyed by its DataType. Finally it shows, or brings to the front, each
 * window whose ViewData reports that it displayed something. Records whose type has no configured
 * window are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using MtlIDP;
using DalneTo;
using ConvUtilities;

namespace DataVisualisation
{
    public class ShowForms
    {
        #region Public Methods

        /// <summary>
        /// The first call builds the instance, and with it all fourteen windows. Later calls return
        /// that same instance.
        /// </summary>
        public static ShowForms getShowForms()
        {
			if (s_Singleton == null)
            {
				s_Singleton = new ShowForms();
			}

            return s_Singleton;
        }

		/// <summary>
		/// Each ArrayList element is cast to RecoveredData by the foreach, so an element of another
		/// type throws InvalidCastException. The list itself is not reassigned here.
		/// </summary>
		public void ViewData(ref System.Collections.ArrayList recs)
		{
            // Every window is cleared before the new batch is routed.
            Clear();
        
            IDataForm frm = null;
            
            foreach (RecoveredData r in recs)
            {
                // Find the form for the data type.
                if (m_Views.Keys.Contains(r.DataType))
                {
                    frm = m_Views[r.DataType];

                    // Add it to the form.
                    if (frm != null)
                    {
                        frm.Add(r);
                    }
                }

            }
                
			// Display all windows with data.
            ViewForms();

		}

        #endregion

        /// <summary>
        /// Filled only by ConfigureView. Dictionary.Add throws ArgumentException if the same data
        /// type were configured twice.
        /// </summary>
        private Dictionary<SensorDataTypes, IDataForm> m_Views = new Dictionary<SensorDataTypes, IDataForm>();


        // The Singleton - there is only one of these pig ugly class.
        private static ShowForms s_Singleton;
 
        #region Singleton Manitence
        // private constructor
        // - hide default so that it can't be instantiated.
        private ShowForms()
        {
            // One window per data type. The string becomes that window's caption.
            ConfigureView(SensorDataTypes.Temperature, "Temperature Data");
            ConfigureView(SensorDataTypes.Pressure, "Pressure Data");
            ConfigureView(SensorDataTypes.PressureSpare, "Second Pressure Data");
            ConfigureView(SensorDataTypes.SoundSpeed, "SoundSpeed Data");
            ConfigureView(SensorDataTypes.Inclinometer, "Inclinometer Data");
            ConfigureView(SensorDataTypes.Accelerometer, "Accelerometer Data");
            ConfigureView(SensorDataTypes.Analogue, "Analogue Data");
            ConfigureView(SensorDataTypes.Attitude, "Heading, Roll and Pitch Data");
            ConfigureView(SensorDataTypes.SeatexGyro, "Heading, Roll, Pitch, Heave, Surge, Sway Data");
            ConfigureView(SensorDataTypes.BatteryData, "Battery Data");
            ConfigureView(SensorDataTypes.Baseline, "Baseline Data");
            ConfigureView(SensorDataTypes.SvProfile, "SV Profile Data");
            ConfigureView(SensorDataTypes.SvTemperature, "SV Temperature Data");
            ConfigureView(SensorDataTypes.PageNumber, "Page Number Data");
        }

        private void Clear()
        {
            foreach (IDataForm frm in m_Views.Values)
            {
                frm.Clear();
            }
        }

        private void ConfigureView(SensorDataTypes eType, string sTitle)
        {
            // The window's constructor picks its data-view object for this type.
            fmDataView frm = new fmDataView(eType);

            // Set it's title.
            frm.Text = sTitle;

            // Force a handle get created.
            frm.Show();
            // The window stays hidden until ViewForms finds data for it.
            frm.Hide();

            m_Views.Add(eType, frm);
        }

        private void ViewForms()
        {
            // Windows that report no data are left in their current state, so one already open
            // stays open.
            fmDataView frm = null;

            foreach (IDataForm v in m_Views.Values)
            {
                // The cast succeeds for every entry ConfigureView adds.
                frm = v as fmDataView;

                if (frm != null)
                {
                    // Display it if it has data.
                    if (v.ViewData())
                    {
                        // Bring to front or show
                        if (frm.Visible)
                        {
                            // A visible window is only raised. A hidden one is shown again, which
                            // works because closing a window only hides it.
                            frm.BringToFront();
                        }
                        else
                        {
                            frm.Show();
                        }
                    }
                }
            }
		}

#endregion
    }
}
