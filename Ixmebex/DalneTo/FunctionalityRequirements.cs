/*
 * Keeps a list of required function flags, each with the message to report when the flag is
 * missing. LoadConfig and SetConfigList read and write that list under a "Functionality" element,
 * with one "Restriction" child per requirement. Each child holds a flag value under a key that
 * reuses the outer element's name, plus its "Report" text. TestRequirements checks an available
 * flag set against the list and returns the first failing requirement's message.
 */
using System.Collections.Generic;
using Ixmebex.AssetConversion;
using Ixmebex.Helpers;
using Ixmebex.CommandsDAS;

namespace Ixmebex.DalneTo
{
    public class FunctionalityRequirements
    {
        public const string c_Element = "Functionality";
        protected const string c_Inner = "Restriction";

        private EFunctionFlags m_Fl;
        private string m_sError = "";

        public FunctionalityRequirements(EFunctionFlags fl, string sError)
        {
            m_Fl = fl;
            m_sError = sError;
        }

        protected FunctionalityRequirements(IXmlLoad xl)
        {
            // The flag text is read from a key named like the outer element. A missing "Report"
            // key gives a generic "not supported" message.
            string s = xl.Load(c_Element, "");
            m_Fl = FunctionFlags.ConvertToFuncLevel(s);
            m_sError = xl.Load("Report",
                               "Functionality not Supported");
        }

        public static void SetConfigList(IXmlSave xs, List<FunctionalityRequirements> lsRequirements, List<string> lsComments)
        {
            xs = xs.GetChild(c_Element);
            string sDefault = "Each line represents a functionality option that is required for this job.";
            // An empty comment list is written as one default explanatory line, so the saved
            // element still describes its purpose.
            if (lsComments.Count == 0)
                xs.SetComments(new string[] { sDefault });
            else
                xs.SetComments(lsComments.ToArray());

            foreach (FunctionalityRequirements fr in lsRequirements)
            {
                fr.SetConfig(xs);
            }
        }

        public static void LoadConfig(IXmlLoad xl, List<FunctionalityRequirements> lsRequirements, List<string> lsComments)
        {
            IXmlLoad xc;
            // When the element is absent, both lists are left as the caller passed them, so
            // earlier contents survive.
            if (xl.TryGetChild(c_Element, out xc))
            {
                lsRequirements.Clear();
                lsComments.Clear();
                lsComments.AddRange(xc.GetComments());
                foreach (IXmlLoad child in xc.GetArray(c_Inner))
                {
                    lsRequirements.Add(new FunctionalityRequirements(child));
                }
            }
        }

        public void SetConfig(IXmlSave xs)
        {
            xs = xs.GetChild(c_Inner);
            xs.Save(c_Element, m_Fl.ToString());
            xs.Save("Report", m_sError);
        }

        static public bool TestRequirements(List<FunctionalityRequirements> lsRequirements, EFunctionFlags fl, out string sError)
        {
            bool bGood = true;
            sError = "";
            foreach(FunctionalityRequirements fr in lsRequirements)
            {
                // HasFlag needs every bit of the requirement to be set in fl. The first failing
                // requirement ends the loop and supplies sError. An empty list passes, leaving
                // sError empty.
                if (!fl.HasFlag(fr.m_Fl))
                {
                    bGood = false;
                    sError = fr.m_sError;
                    break;
                }
            }
            return bGood;
        }
    }
}
