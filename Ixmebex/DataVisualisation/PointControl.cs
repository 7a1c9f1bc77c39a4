/*
 * Wraps a chart series, plotting time-stamped values while tracking the lowest and highest X and Y
 * seen, then offers axis bounds from them. Y bounds are rounded outward to NumberOfDecimalPlaces
 * (6 by default), and when all X or all Y values are equal the bound pair is pushed apart so the
 * axis keeps a visible width.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;

namespace Ixmebex.DataVisualisation
{
    public class PointControl
    {
        private bool m_bFirstValue = true;
        private double m_Max;
        private double m_Min;
        /// <summary>
        /// DateTime.MinValue marks "no X yet": AddXY tests for it before taking a minimum, while
        /// the maximum needs no test because any real date exceeds it.
        /// </summary>
        private DateTime m_dtMax = DateTime.MinValue;
        private DateTime m_dtMin = DateTime.MinValue;
        private Series m_series;

        public PointControl(Series sc)
        {
            this.m_series = sc;
            this.NumberOfDecimalPlaces = 6;
        }

        public void AddXY(DateTime dtX, double dY)
        {
            if ((this.m_dtMin == DateTime.MinValue) || (dtX < this.m_dtMin))
            {
                this.m_dtMin = dtX;
            }
            if (this.m_dtMax < dtX)
            {
                this.m_dtMax = dtX;
            }
            // A flag rather than a sentinel seeds Y, since any double is a legal reading; the
            // first value becomes both minimum and maximum.
            if (this.m_bFirstValue)
            {
                this.m_Min = dY;
                this.m_Max = dY;
                this.m_bFirstValue = false;
            }
            else
            {
                if (this.m_Min > dY)
                {
                    this.m_Min = dY;
                }
                if (this.m_Max < dY)
                {
                    this.m_Max = dY;
                }
            }
            this.m_series.Points.AddXY(dtX, new object[] { dY });
        }

        private double RoundDown(double dVal)
        {
            double num = Math.Pow(10.0, (double) this.NumberOfDecimalPlaces);
            // With equal min and max of 2.5 and 6 places, 2500000 - 0.1 floors to 2499999, giving
            // 2.499999; RoundUp likewise gives 2.500001.
            double d = (dVal * num) - this.dRoundingNudge;
            return (Math.Floor(d) / num);
        }

        private double RoundUp(double dVal)
        {
            double num = Math.Pow(10.0, (double) this.NumberOfDecimalPlaces);
            double d = (dVal * num) + this.dRoundingNudge;
            return (Math.Ceiling(d) / num);
        }

        public int NumberOfDecimalPlaces { get; set; }

        public TimeSpan Range
        {
            get
            {
                return (this.m_dtMax - this.m_dtMin);
            }
        }

        /// <summary>
        /// When every point shares one timestamp, the X axis is widened by an hour on each side.
        /// </summary>
        public DateTime MinimumX
        {
            get
            {
                if (this.m_dtMin == this.m_dtMax)
                {
                    return this.m_dtMin.AddHours(-1.0);
                }
                return this.m_dtMin;
            }
        }

        public DateTime MaximumX
        {
            get
            {
                if (this.m_dtMax == this.m_dtMin)
                {
                    return this.m_dtMax.AddHours(1.0);
                }
                return this.m_dtMax;
            }
        }

        public double MinimumY
        {
            get
            {
                return this.RoundDown(this.m_Min);
            }
        }

        public double MaximumY
        {
            get
            {
                return this.RoundUp(this.m_Max);
            }
        }

        /// <summary>
        /// With distinct values there is no widening, only rounding: 1.2345674 at 6 places gives
        /// 1.234567 down and 1.234568 up.
        /// </summary>
        private double dRoundingNudge
        {
            get
            {
                if (this.m_Max != this.m_Min)
                {
                    return 0.0;
                }
                return 0.1;
            }
        }
    }
}
