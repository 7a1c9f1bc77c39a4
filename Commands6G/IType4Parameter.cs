namespace Commands6G
{
    using System;

    /// <summary>
    /// Integer setting that is either continuous (Min to Max in StepSize steps) or one of a fixed
    /// list; the value starts at Default.
    /// </summary>
    public class IType4Parameter
    {
        //--------------------------------------------------------------------------
        // Private members

        private Int32 m_nMin;
        private Int32 m_nMax;
        private Int32 m_nStepSize;
        private Int32 m_nDefault;
        private Int32 m_nValue;

        private Boolean m_bDiscreteParameter;
        private Int32[] m_anValues;

        private String m_sName;

        //--------------------------------------------------------------------------
        // Properties

        public Int32 Min
        {
            get { return m_nMin; }
            set { m_nMin = value; }
        }

        public Int32 Max
        {
            get { return m_nMax; }
            set { m_nMax = value; }
        }

        public Int32 StepSize
        {
            get { return m_nStepSize; }
            set { m_nStepSize = value; }
        }

        public Int32 Default
        {
            get { return m_nDefault; }
            set { m_nDefault = value; }
        }

        public Int32 ParameterValue
        {
            get { return m_nValue; }
            set { m_nValue = value; }
        }

        public Boolean DiscreteParameter
        {
            get { return m_bDiscreteParameter; }
        }

        public Int32[] DiscreteValues
        {
            get { return m_anValues; }
        }

        public String Name
        {
            get { return m_sName; }
        }

        //--------------------------------------------------------------------------
        // Constructors

        /// <summary>
        /// Continuous parameter linked to Int32 value
        /// </summary>
        /// <param name="nMin">MIN value of parameter</param>
        /// <param name="nMax">MAX value of parameter</param>
        /// <param name="nStepSize">Step size of parameter</param>
        /// <param name="nDefault">Default of parameter</param>
        public IType4Parameter(String sName, Int32 nMin, Int32 nMax, Int32 nStepSize, Int32 nDefault)
        {
            m_bDiscreteParameter = false;

            m_nMin = nMin;
            m_nMax = nMax;
            m_nStepSize = nStepSize;
            m_nDefault = nDefault;
            m_sName = sName;

            m_nValue = m_nDefault;
        }

        /// <summary>
        /// Discrete parameter linked to Int32 value
        /// </summary>
        /// <param name="aValues">List of possible values of parameter</param>
        /// <param name="nDefault">Default of parameter</param>
        public IType4Parameter(String sName, Int32[] aValues, Int32 nDefault)
        {
            m_bDiscreteParameter = true;

            m_anValues = aValues;
            m_nDefault = nDefault;
            m_sName = sName;

            m_nValue = m_nDefault;
        }

        //--------------------------------------------------------------------------
        // Virtual Functions

        /// <summary>
        /// Sets object value from string
        /// </summary>
        /// <param name="sVal">Input string</param>
        /// <returns>true if value sucessfully set, else false</returns>
        public virtual Boolean setVal(String sVal)
        {
            Boolean bRet = false;
            int n;
            if ((int.TryParse(sVal, out n)) && (isValid(n)))
            {
                m_nValue = n;
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Returns True if Integer val is valid for this parameter
        /// </summary>
        /// <param name="nVal">Integer input</param>
        /// <returns>True if valid, false if not</returns>
        public virtual Boolean isValid(Int32 nVal)
        {
            Boolean bRet = false;

            // value must be one of discrete values
            if (m_bDiscreteParameter)
            {
                foreach (Int32 n32_IterationValue in m_anValues)
                {
                    if (nVal == n32_IterationValue)
                    {
                        bRet = true;
                        break;
                    }
                }
            }

            // value must be within continuous limits
            else
            {
                if ((nVal >= m_nMin) && (nVal <= m_nMax))
                {
                    Int32 n32_Count = m_nMin;

                    // iterate through values and return if find a valid one
                    while ((bRet == false) && (n32_Count <= m_nMax))
                    {
                        if (nVal == n32_Count)
                        {
                            bRet = true;
                            break;
                        }

                        n32_Count += m_nStepSize;
                    }
                }
            }

            return bRet;
        }

        /// <summary>
        /// Converts string 0 or 1 representation to False/True/NotAvailable
        /// </summary>
        protected ParameterFlag ConvertParamFlag(String sParam)
        {
            ParameterFlag eRet = ParameterFlag.NotAvailable;

            if (sParam == "0")
            {
                eRet = ParameterFlag.False;
            }
            else if (sParam == "1")
            {
                eRet = ParameterFlag.True;
            }

            return eRet;
        }

        /// <summary>
        /// Accepts text such as a key followed by a number, parsing what follows the key as a
        /// decimal. On failure dVal is left at 0.
        /// </summary>
        protected bool TryParse(string sVal, string sKey, out decimal dVal)
        {
            bool bRet = false;
            dVal = 0;
            decimal d;

            if (sVal.StartsWith(sKey) && decimal.TryParse(sVal.Substring(sKey.Length), out d))
            {
                dVal = d;
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Returns a string suitable for putting into a request eg test{val},
        /// </summary>
        public override string ToString()
        {
            // For example, Name "BR" with value 9600 gives "BR9600,", ready to be concatenated
            // into a request.
            return m_sName + m_nValue.ToString() + ",";
        }
        //--------------------------------------------------------------------------
    }
}
