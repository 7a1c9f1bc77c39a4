/*
 * Keeps a static, process-wide list of sensor configuration entries built from SNFG reply groups,
 * and looks them up by sensor id. Each entry is parsed from an "id,first,count,samples" string.
 * ConvertNum normalises the three numbers so that later Compare calls can match on exact text.
 * Callers clear the list before adding the entries of a new reply.
 */
using System.Collections.Generic;
using CommsLib6G;

namespace CommandsDAS
{
	public class SNFGResp
	{
		public string m_sId;
		public string m_sFirstLog;
		public string m_sLogCount;
		public string m_sSamples;

		//==================================================================================================================
		public static void Clear()
		{
			s_lsSlogs.Clear();
		}

		//==================================================================================================================
		public static SNFGResp AddSensor(string sId)
		{
			SNFGResp slog = new SNFGResp(sId);
			s_lsSlogs.Add(slog);
			return slog;
		}

		//==================================================================================================================
		public static SNFGResp FindSensor(string sId)
		{
			SNFGResp slog = null;
			foreach (SNFGResp s in s_lsSlogs)
			{
				// Returns the first entry with the id, so with duplicates the earliest added wins;
				// returns null when none matches.
				if (s.m_sId == sId)
				{
					slog = s;
					break;
				}
			}
			return slog;
		}

		//==================================================================================================================
		private SNFGResp(string sId)
		{
			// The input must have at least four comma-separated fields.
			string[] sIds = sId.Split(new char[]{','});
			m_sId = sIds[0];
			m_sFirstLog = ConvertNum(sIds[1]);
			m_sLogCount = ConvertNum(sIds[2]);
			m_sSamples = ConvertNum(sIds[3]);
		}

		//==================================================================================================================
		string ConvertNum(string sVal)
		{
			string sConverted = "0";
			short val;
			// Example: "-5", "0", "abc" and "40000" (beyond the short range) all give "0", while
			// "007" gives "7".
			if (short.TryParse(sVal, out val))
			{
				if(val > 0)
				{
					sConverted = val.ToString();
				}
			}
			return sConverted;
		}

		//==================================================================================================================
		public bool Compare(string sFirst, string sCount, string sSamples)
		{
			return sFirst == m_sFirstLog && sCount == m_sLogCount && sSamples == m_sSamples;
		}

		/// <summary>
		/// One list is shared by every caller and every command that uses it.
		/// </summary>
		static List<SNFGResp> s_lsSlogs = new List<SNFGResp>();
	}
}
