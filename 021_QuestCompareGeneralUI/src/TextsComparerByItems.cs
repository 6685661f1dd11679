using System.Collections;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.Sys;

namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Compares two texts as rows of items (ids from a dictionary shared by both sides): the
	/// longest common subsequence gives the items that coincide; the others differ.
	/// </summary>
	public class TextsComparerByItems
	{
		protected TextAdaptor m_txtadaptorFirst = new TextAdaptor();
		protected TextAdaptor m_txtadaptorSecond = new TextAdaptor();
		/// <summary>Item text to item id, for both sides.</summary>
		protected Hashtable m_htblDictionary;

		/// <summary>
		/// Fills the item indexes of both sides that coincide; returns the edit distance.
		/// </summary>
		public int Compare(out int[] anLCSFirst, out int[] anLCSSecond)
		{
			return Quest.DBAdmin.Common.Sys.StrCompareByWagner.Compare(ref m_txtadaptorFirst.m_abyteID, ref m_txtadaptorSecond.m_abyteID,
				TypeHelper.TypeSizeof.Int32Size, out anLCSFirst, out anLCSSecond);
		}

		public int LengthFirst
		{
			get { return m_txtadaptorFirst.Length; }
		}

		public int LengthSecond
		{
			get { return m_txtadaptorSecond.Length; }
		}

		public void GetItemFirst(int nItem, ref int nStart)
		{
			nStart = m_txtadaptorFirst.m_anStart[nItem];
		}

		public void GetItemFirst(int nItem, ref int nStart, ref int nLength)
		{
			nStart = m_txtadaptorFirst.m_anStart[nItem];
			nLength = m_txtadaptorFirst.m_anLength[nItem];
		}

		public void GetItemSecond(int nItem, ref int nStart)
		{
			nStart = m_txtadaptorSecond.m_anStart[nItem];
		}

		public void GetItemSecond(int nItem, ref int nStart, ref int nLength)
		{
			nStart = m_txtadaptorSecond.m_anStart[nItem];
			nLength = m_txtadaptorSecond.m_anLength[nItem];
		}

		/// <summary>
		/// Starts a search of the items equal to the text; false when no item of either side is.
		/// </summary>
		public bool SearchItemPrepareFirst(string sText)
		{
			return SearchItemPrepare(m_txtadaptorFirst, sText);
		}

		public bool SearchItemPrepareSecond(string sText)
		{
			return SearchItemPrepare(m_txtadaptorSecond, sText);
		}

		/// <summary>
		/// The next found item: its index, offset and length; -1 when there is no more.
		/// </summary>
		public int SearchItemNextFirst(out int nStart, out int nLength)
		{
			return SearchItemNext(m_txtadaptorFirst, out nStart, out nLength);
		}

		public int SearchItemNextSecond(out int nStart, out int nLength)
		{
			return SearchItemNext(m_txtadaptorSecond, out nStart, out nLength);
		}

		private bool SearchItemPrepare(TextAdaptor txtadaptor, string sText)
		{
			object objValue = m_htblDictionary == null ? null : m_htblDictionary[sText];
			txtadaptor.m_nSearchID = objValue == null ? -1 : (int)objValue;
			txtadaptor.m_nSearchIndex = 0;
			return objValue != null;
		}

		private int SearchItemNext(TextAdaptor txtadaptor, out int nStart, out int nLength)
		{
			nStart = nLength = 0;
			while (txtadaptor.m_nSearchID >= 0 && txtadaptor.m_nSearchIndex < txtadaptor.Length)
			{
				int nItem = txtadaptor.m_nSearchIndex++;
				if (ConvertHelper.ByteArrayToInt32(ref txtadaptor.m_abyteID, nItem * TypeHelper.TypeSizeof.Int32Size) == txtadaptor.m_nSearchID)
				{
					nStart = txtadaptor.m_anStart[nItem];
					nLength = txtadaptor.m_anLength[nItem];
					return nItem;
				}
			}
			return -1;
		}
	}
}
