/*
 * Pairs a 16-bit numeric id with a name; the constructor stores both as given.
 */
using System;
using System.Windows.Forms;
using HubHelper;


namespace CommsLib6G
{
    public class genericItem
    {
        public UInt16 m_nId;
        public string m_sName;

        public genericItem(UInt16 nId, string sVal)
        {
            m_nId = nId;
            m_sName = sVal;
        }
    }
}
