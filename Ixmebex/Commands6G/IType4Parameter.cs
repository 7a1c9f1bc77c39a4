using System;

namespace Ixmebex.Commands6G
{
	/// <summary>
	/// Holds either a stepped range (Min, Max, StepSize) or a list of discrete values, depending on
	/// which constructor is used. In list mode Min, Max and StepSize stay 0.
	/// </summary>
	public class IType4Parameter
	{
		private int m_nMin, m_nMax, m_nStepSize, m_nDefault, m_nValue;
		private bool m_bDiscreteParameter;
		private int[] m_anValues;
		private string m_sName;

		public int Min { get { return m_nMin; } set { m_nMin = value; } }
		public int Max { get { return m_nMax; } set { m_nMax = value; } }
		public int StepSize { get { return m_nStepSize; } set { m_nStepSize = value; } }
		public int Default { get { return m_nDefault; } set { m_nDefault = value; } }
		public int ParameterValue { get { return m_nValue; } set { m_nValue = value; } }
		public bool DiscreteParameter { get { return m_bDiscreteParameter; } }
		public int[] DiscreteValues { get { return m_anValues; } }
		public string Name { get { return m_sName; } }

		/// <summary>
		/// Constructor for stepped values
		/// </summary>
		/// <param name="nMin"></param>
		/// <param name="nMax"></param>
		/// <param name="nStepSize"></param>
		/// <param name="nDefault"></param>
		public IType4Parameter(string sName, int nMin, int nMax, int nStepSize, int nDefault)
		{
			m_bDiscreteParameter = false;
			m_nMin = nMin;
			m_nMax = nMax;
			m_nStepSize = nStepSize;
			m_nDefault = nDefault;
			m_sName = sName;
			// The default is not checked against the range.
			m_nValue = m_nDefault;		// NOTE: this is an inital value
		}

		/// <summary>
		/// Constructor for discete values
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="aValues"></param>
		/// <param name="nDefault"></param>
		public IType4Parameter(string sName, int[] aValues, int nDefault)
		{
			m_bDiscreteParameter = true;
			// The caller's array is kept, not copied, so later changes to it change what isValid
			// accepts. A null list makes isValid throw.
			m_anValues = aValues;
			m_nDefault = nDefault;
			m_sName = sName;
			m_nValue = m_nDefault;		// NOTE: this is an inital value
		}

		#region Value Functions

		/// <summary>
		/// Common input from 6G Command Parser.  Text format must be what is expected from Spec
		/// </summary>
		/// <param name="sVal"></param>
		/// <returns></returns>
		public virtual bool setVal(string sVal)
		{
			bool bThis = false;
			int nVal;
			// On a parse failure or an invalid value, the previous value is kept and false is
			// returned. For TAT, "190" fails because the steps run 80, 120, 160, 200.
			if(Int32.TryParse(sVal, out nVal) && isValid(nVal))
			{
				m_nValue = nVal;
				bThis = true;
			}

			return bThis;
		}

		/// <summary>
		/// Validates that this value compared to the container Type 4 Command
		/// </summary>
		/// <param name="nVal"></param>
		/// <returns></returns>
		public virtual bool isValid(int nVal)
		{
			bool bThis = false;
			int nThis;

			if(m_bDiscreteParameter)
			{
				// Is this one of our discrete values
				foreach(int iThis in m_anValues)
				{
					if(nVal == iThis)
					{
						bThis = true;
						break;
					}
				}

			}
			else
			{
				if((nVal >= m_nMin) && (nVal <= m_nMax))
				{
					// What steps is this one in, as much as a sanity check of it's accuracy
					nThis = m_nMin;
					// A value must equal Min plus a whole number of steps. StepSize must be
					// positive for this walk to end.
					while(bThis == false && nThis <= m_nMax)
					{
						if(nVal == nThis)
						{
							bThis = true;
							break;
						}
						else
						{
							nThis += m_nStepSize;
						}
					}
				}
				// else out of range
			}

			return bThis;
		}

		#endregion

		#region Common Conversion functions
		/// <summary>
		/// Returns a ParameterFlag of the sParam
		/// </summary>
		/// <param name="sParam"></param>
		/// <returns></returns>
		protected ParameterFlag ConvertParamFlag(string sParam)
		{
			ParameterFlag pFlag = ParameterFlag.NotAvailable;
			// Only the exact strings "0" and "1" map to a flag. Inputs such as "01", " 1" or null
			// give NotAvailable.
			if(sParam == "0")
			{
				pFlag = ParameterFlag.False;
			}
			else if(sParam == "1")
			{
				pFlag = ParameterFlag.True;
			}
			// else there is no else, it's not applicable

			return pFlag;
		}

		/// <summary>
		/// Returns false if unable to pull out a value
		/// </summary>
		protected bool TryParse(string sVal, string sKey, out decimal dVal)
		{
			bool bRet = false;
			dVal = 0;
			decimal dValTest;
			// TryParse("DET48", "DET", out d) gives 48. A bare key leaves nothing after it, so the
			// call returns false with dVal 0.
			if((sVal.StartsWith(sKey)) && decimal.TryParse(sVal.Substring(sKey.Length), out dValTest))
			{
				dVal = dValTest;
				bRet = true;
			}
			return bRet;
		}
		#endregion

		public override string ToString()
		{
			// CS.ToString strips this trailing comma from its last parameter.
			return m_sName + m_nValue + ",";
		}

	}
}
