/*
 * Abstract base for commands whose parameter text is parsed by a regex in a ParamSet. A subclass
 * builds m_pCmd and registers IType4Parameter objects keyed by name. DecodeString matches the
 * text, fills the captured values, then calls SetParams to copy them into those objects. Also
 * offers a static value-snapping helper and range/diagnostic splitting.
 */
namespace Commands6G
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using CommsLib6G;

    public abstract class IType4Command
    {     
        #region local variables
        protected ParamSet m_pCmd;
        protected int m_nRange;
        protected string m_sParams = "";
        protected List<String> m_lsDiagnostics = new List<string>();
        /// <summary>
        /// Keyed by parameter name; AddParam adds to this and to m_pCmd's list so the two stay
        /// aligned.
        /// </summary>
        protected Dictionary<string, IType4Parameter> m_lsParams = new Dictionary<string, IType4Parameter>();
        private string m_sName;
        #endregion

        public string sParams { get { return m_sParams; } }
        public int nRange { get { return m_nRange; } }
        public string[] saDiagnostics { get { return m_lsDiagnostics.ToArray(); } }


        #region SETUP
        public IType4Command(string sName)
        {
            m_sName = sName;
        }
        #endregion


        #region public static functions
        // snaps value to allowable value accordigin to the Paramter range object given
        public static int ParameterSnap(IType4Parameter o_Parameter, int n32_ParameterValue)
        {
            // Continuous example: Min 10, Max 100, Step 5, input 23 gives 13, then 13/5=2.6 rounds
            // to 3, giving 15, then 25. Math.Round rounds exact halves to even.
            int n32_Result = 0;

            // continuous value
            if (!o_Parameter.DiscreteParameter)
            {
                n32_ParameterValue -= o_Parameter.Min;
                n32_ParameterValue = (int)(Math.Round((double)n32_ParameterValue / o_Parameter.StepSize) * o_Parameter.StepSize);

                // range check result
                if (n32_ParameterValue <= 0)
                {
                    n32_ParameterValue = 0;
                }
                else if (n32_ParameterValue > o_Parameter.Max - o_Parameter.Min)
                {
                    n32_ParameterValue = o_Parameter.Max - o_Parameter.Min;
                }

                n32_ParameterValue += o_Parameter.Min;
                n32_Result = n32_ParameterValue;
            }
            // discrete values
            else
            {
                // Takes the first listed value not above the input, which rounds down when the
                // list is descending. For example, {100,50,10} with 60 gives 50, and with 5
                // nothing matches, so the check below raises 0 to 10.
                foreach (int n32_TestValue in o_Parameter.DiscreteValues)
                {
                    if (n32_ParameterValue >= n32_TestValue)
                    {
                        n32_Result = n32_TestValue;
                        break;
                    }
                }

                // range check
                if (n32_Result < o_Parameter.DiscreteValues[o_Parameter.DiscreteValues.Count() - 1])
                {
                    n32_Result = o_Parameter.DiscreteValues[o_Parameter.DiscreteValues.Count() - 1];
                }
            }

            return n32_Result;
        }
        #endregion

        public virtual bool DecodeString(string sParams)
        {
            bool bRet = false;
            // The stored copy gains a leading comma when it lacks one, but the regex is matched
            // against the unmodified argument.
            if (!string.IsNullOrEmpty(sParams) && sParams[0] != ',')
            { m_sParams = "," + sParams; }
            else
            { m_sParams = sParams; }
            // m_pCmd must be built by the subclass before this runs; SetParams is reached only
            // when the text matches and ParseCmds succeeds.
            if (m_pCmd.m_RegEx.IsMatch(sParams))
            {
                bRet = m_pCmd.ParseCmds(m_pCmd.m_RegEx.Match(sParams));
                if (bRet)
                {
                    bRet = SetParams();
                }
            }
            return bRet;
        }

        /// <summary>
        /// Copies only captured parameters that have a registered object. The result is that of the
        /// last setVal call, or false if none ran.
        /// </summary>
        protected virtual bool SetParams()
        {
            bool bRet = false;
            IType4Parameter param = null;
            foreach (ParseCfgParam pcp in m_pCmd.m_lsParams)
            {
                if (m_lsParams.Keys.Contains(pcp.m_sName))
                {
                    if (pcp.m_bSet)
                    {
                        param = m_lsParams[pcp.m_sName];
                        System.Diagnostics.Debug.Assert(param != null);

                        if(param != null)
                            bRet = param.setVal(pcp.sValue);
                    }
                }
            }
            return bRet;
        }

        protected void AddParam(IType4Parameter p)
        {
            m_pCmd.m_lsParams.Add(new ParseCfgParam(p.Name));
            // Dictionary.Add throws on a duplicate name, so each parameter can be registered once.
            m_lsParams.Add(p.Name, p);
        }

        protected void DecodeParam(string s, Regex rg, IType4Parameter param)
        {
            Match m = null;
            int n;

            if (rg.IsMatch(s))
            {
                m = rg.Match(s);
                // Group 0 is the whole match, so the regex must match only the digits for the
                // parse to succeed.
                if (int.TryParse(m.Groups[0].Value, out n))
                {
                    param.ParameterValue = n;
                }
            }
        }

        protected bool ProcessRange(string sParams)
        {
            bool bRet = true;
            string[] saData = sParams.Split(';');

            // The first ';' segment minus its first character is the range. For example,
            // "R150;A;B" gives range 150 and diagnostics "A","B"; if it does not parse, the
            // previous range is kept.
            string sRange = saData[0].Substring(1);
            int nRange;
            if (int.TryParse(sRange, out nRange))
            { m_nRange = nRange; }
            m_lsDiagnostics.Clear();
            if (saData.Length > 1)
            {
                for (int n = 1; n < saData.Length; n++)
                {
                    m_lsDiagnostics.Add(saData[n]);
                }
            }
            return bRet;
        }
    }
}
