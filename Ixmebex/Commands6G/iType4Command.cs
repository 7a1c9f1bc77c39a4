/*
 * Base for commands whose parameter text is parsed into named IType4Parameter objects. A derived
 * class assigns m_pCmd and calls AddParam for each parameter, which links a capture name in m_pCmd
 * to a parameter object. DecodeString then matches m_pCmd's pattern, lets ParseCmds fill the
 * captured values, and SetParams passes each one to its parameter's setVal. ParameterSnap,
 * DecodeParam and ProcessRange are helpers for snapping a value, reading a single number and
 * splitting a range from diagnostics.
 */
using Ixmebex.CommsLib6G;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Ixmebex.Commands6G
{
    /// <summary>
    /// Type 4 command, with a dictionary of type 4 parameters
    /// </summary>
    public abstract class IType4Command
    {
        public string sParams 
        { 
            get 
            { 
              return m_sParams; 
            }
        }

        public int nRange
        {
            get
            {
                return m_nRange;
            }
        }

        public string[] saDiagnostics
        {
            get
            {
                return m_lsDiagnostics.ToArray();
            }
        }

        protected string m_sParams = "";
        protected List<string> m_lsDiagnostics = new List<string>();

        /// <summary>
        /// Never assigned here, so a derived class must set it before calling AddParam or
        /// DecodeString, both of which dereference it.
        /// </summary>
        protected ParamSet m_pCmd;

        /// <summary>
        /// Class variable defining a type 4 command
        /// that is defined
        /// key: Name of the type 4
        /// value: Parameter value
        /// </summary>
        protected Dictionary<string, IType4Parameter> m_lsParams = new Dictionary<string, IType4Parameter>();

        protected int m_nRange;

        private string m_sName;
        
        /// <summary>
        /// Constructor for a type4 command.
        /// </summary>
        /// <param name="sName">Name of the command</param>
        public IType4Command(string sName)
        {
            m_sName = sName;
        }

        #region Command Response

        /// <summary>
        /// The purpose of a parameter snap snaps the given parmeter to it's max, min, or value boundary.
        /// </summary>
        /// <param name="o_Parameter">Parameter</param>
        /// <param name="n32_ParameterValue">User value</param>
        public static int ParameterSnap(IType4Parameter o_Parameter, int n32_ParameterValue)
        {
            // Non-discrete values are taken relative to Min, rounded to the nearest step and
            // clamped to 0..Max-Min. Example: Min 10, Max 100, step 5 and input 37 give 27, 5.4
            // steps, 5 steps, 25, then 35. Input 3 gives -7, which rounds to -5, clamps to 0 and
            // returns 10. Math.Round rounds halves to even, so 2.5 steps becomes 2.
            int nVal = 0;
            if (!o_Parameter.DiscreteParameter)
            {
                n32_ParameterValue -= o_Parameter.Min;
                n32_ParameterValue = (int)(Math.Round((double)n32_ParameterValue / o_Parameter.StepSize) * o_Parameter.StepSize);
                if (n32_ParameterValue <= 0)
                    n32_ParameterValue = 0;
                else if (n32_ParameterValue > (o_Parameter.Max - o_Parameter.Min))
                    n32_ParameterValue = (o_Parameter.Max - o_Parameter.Min);
                n32_ParameterValue += o_Parameter.Min;
                nVal = n32_ParameterValue;
            }
            else
            {
                // The first entry not above the input wins, and any result below the last entry is
                // raised to it. With DiscreteValues {100, 50, 10}, input 60 gives 50 and input 5
                // gives 10.
                foreach (int nSet in o_Parameter.DiscreteValues)
                {
                    if (n32_ParameterValue >= nSet)
                    {
                        nVal = nSet;
                        break;
                    }
                }
                if (nVal < o_Parameter.DiscreteValues[o_Parameter.DiscreteValues.Count() - 1])
                    nVal = o_Parameter.DiscreteValues[o_Parameter.DiscreteValues.Count() - 1];
            }
            return nVal;
        }

        public virtual bool DecodeString(string sParams)
        {
            bool bRes = false;

            // The stored text gains a leading comma, so "A1" becomes ",A1", but the pattern is
            // matched against the text as passed in.
            if (!string.IsNullOrEmpty(sParams) && sParams[0] != ',')
            {
                m_sParams = ','+sParams;
            }
            else
            {
                m_sParams = sParams;
            }
            
            if (m_pCmd.m_RegEx.IsMatch(sParams))
            {
                // Succeeds only if the pattern matches, ParseCmds succeeds and SetParams succeeds.
                bRes = m_pCmd.ParseCmds(m_pCmd.m_RegEx.Match(sParams));

                if (bRes)
                {
                    bRes = SetParams();
                }
            }
            
            return bRes;
        }

        protected virtual bool SetParams()
        {
            bool bRes = false;
            IType4Parameter param = null;

            // Only captures that are marked set and registered in m_lsParams reach setVal. The
            // result is that of the last setVal call, or false when none runs.
            foreach (ParseCfgParam pr in m_pCmd.m_lsParams)
            {
                if (m_lsParams.Keys.Contains(pr.m_sName) && pr.m_bSet)
                {
                     param = m_lsParams[pr.m_sName];
                    if(param != null)
                        bRes = param.setVal(pr.sValue);
                }
            }

            return bRes;
        }

        #endregion

        #region CommandInitialisation

        protected void AddParam(IType4Parameter p)
        {
            m_pCmd.m_lsParams.Add(new ParseCfgParam(p.Name));
            // Dictionary.Add throws if a parameter with the same Name was already added.
            m_lsParams.Add(p.Name, p);
        }

        protected void DecodeParam(string s, Regex rg, IType4Parameter param)
        {
            int nVal;
            Match match = null;
         
            if (rg.IsMatch(s))
            {
                match = rg.Match(s);
                // Groups[0] is the whole match, so the pattern must match only the digits; if the
                // text does not parse, ParameterValue stays unchanged.
                if (Int32.TryParse(match.Groups[0].Value, out nVal))
                    param.ParameterValue = nVal;
            }
        }

        protected bool ProcessRange(string sParams)
        {
            bool bRes = true;
            string[] saParts = sParams.Split(';');
            // The first character is skipped before parsing. For example, "R150" gives 150. Only
            // the text before the first ';' is parsed as the range.
            string sVal = saParts[0].Substring(1);

            int nTemp;
            if (Int32.TryParse(sVal, out nTemp))
            {
                // Left unchanged when the text does not parse.
                m_nRange = nTemp;
            }

            // The list is rebuilt on each call, and each ';'-separated part after the range
            // becomes one entry; for example, "R150;A;B" gives "A" and "B".
            m_lsDiagnostics.Clear();
            if (saParts.Length > 1)
            {
                for (int i = 1; i < saParts.Length; i++)
                {
                    m_lsDiagnostics.Add(saParts[i]);
                }
            }

            return bRes;
        }
        #endregion
    }
}
