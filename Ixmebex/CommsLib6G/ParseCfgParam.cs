/*
 * Holds one named regex group and the value last captured for it.
 */
using System.Xml.Serialization;



namespace Ixmebex.CommsLib6G
{
    public class ParseCfgParam 
    {
        public string m_sName = "" ;
        private string m_sValue ;
        public bool m_bSet = false;

        public ParseCfgParam(string sName)
        {
            this.m_sName = sName;
        }

        public ParseCfgParam(string sName, string sVal)
        {
            this.m_sName = sName;
            this.sValue = sVal;
        }

        /// <summary>
        /// m_bSet turns true on the first change of value, including a change to null, and is not
        /// cleared here; assigning the same value leaves it unchanged.
        /// </summary>
        public string sValue
        {
            get 
            { 
                return this.m_sValue; 
            }
            set 
            {
                if (this.m_sValue != value)
                {
                    this.m_sValue = value;
                    m_bSet = true;
                }
            }
        }
    }
}
