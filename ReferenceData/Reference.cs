using System;

namespace ReferenceData
{
    /// <summary>
    /// A reference is a transponder on the seafloor whose Easting, Northing and Depth position
    /// have been fixed, either by transponder calibration or by external
    /// measurements, and which is used to determine the position of a remote transponder.
    /// </summary>
    public class Reference
    {
        private Int32 m_Node;
        private Int32 m_Name;
        private Int32 m_UID;
        private double m_Easting;
        private double m_Northing;
        private double m_Depth;
        private double m_PositionError;
        private double m_DepthError;
        private double m_TAT;

        public Reference()
        {
            m_Node = 0;
            m_Name = 0;
            m_UID = 0;
            m_Easting = 0.0;
            m_Northing = 0.0;
            m_Depth = 0.0;
            m_PositionError = 0.0;
            m_DepthError = 0.0;
            // The default turnaround time is 125, the same default given in the TAT property's
            // documentation.
            m_TAT = 125.0;
        }

        public Reference(Int32 nNode, Int32 nName, Int32 nUID, double dEasting, double dNorthing, double dDepth, double dPositionError, double dDepthError, double dTAT)
        {
            m_Node = nNode;
            m_Name = nName;
            m_UID = nUID;
            m_Easting = dEasting;
            m_Northing = dNorthing;
            m_Depth = dDepth;
            m_PositionError = dPositionError;
            m_DepthError = dDepthError;
            m_TAT = dTAT;
        }

        /// <summary>
        /// A null source leaves every field at the type default, so TAT is 0 here and not the 125
        /// set by the parameterless constructor.
        /// </summary>
        public Reference(Reference aRef)
        {
            if (aRef != null)
            {
                m_Node = aRef.Node;
                m_Name = aRef.Name;
                m_UID = aRef.UID;
                m_Easting = aRef.Easting;
                m_Northing = aRef.Northing;
                m_Depth = aRef.Depth;
                m_PositionError = aRef.PositionError;
                m_DepthError = aRef.DepthError;
                m_TAT = aRef.TAT;
            }
        }

        /// <summary>
        /// The network address of the transponder in hexadecimal (range 1-65535)
        /// </summary>
        public Int32 Node
        {
            // The value is stored as given; the 1-65535 range in the documentation is not checked
            // here.
            get { return m_Node; }
            set { m_Node = value; }
        }

        /// <summary>
        /// The name of the transponder. 
        /// </summary>
        public Int32 Name
        {
            // Name is held as an Int32, and no text name is stored.
            get { return m_Name; }
            set { m_Name = value; }
        }

        /// <summary>
        /// The unique ID associated with this transponder
        /// </summary>
        public Int32 UID
        {
            get { return m_UID; }
            set { m_UID = value; }
        }

        /// <summary>
        /// The 'Easting' or 'X' position of the transponder on the seafloor (world) coordinate system
        /// </summary>
        public double Easting
        {
            get { return m_Easting; }
            set { m_Easting = value; }
        }

        /// <summary>
        /// The 'Northing' or 'Y' position of the transponder on the seafloor (world) coordinate system
        /// </summary>
        public double Northing
        {
            get { return m_Northing; }
            set { m_Northing = value; }
        }

        /// <summary>
        /// The transponder's depth
        /// </summary>
        public double Depth
        {
            get { return m_Depth; }
            set { m_Depth = value; }
        }
        
        /// <summary>
        /// One standard deviation in meters of the Easting, Northing seafloor position of the transponder.
        /// </summary>
        public double PositionError
        {
            get { return m_PositionError; }
            set { m_PositionError = value; }
        }

        /// <summary>
        /// One standard deviation in meters of the Depth of the transponder.
        /// </summary>
        public double DepthError
        {
            get { return m_DepthError; }
            set { m_DepthError = value; }
        }
        
        /// <summary>
        /// The Turnaround time. Default value = 125
        /// </summary>
        public double TAT
        {
            get { return m_TAT; }
            set { m_TAT = value; }
        }
    }
}
