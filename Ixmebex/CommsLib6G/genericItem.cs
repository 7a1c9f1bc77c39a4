/*
 * Pairs a 16-bit id with a name in two public fields.
 */
using System.Windows.Forms;
using System;

namespace Ixmebex.CommsLib6G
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
