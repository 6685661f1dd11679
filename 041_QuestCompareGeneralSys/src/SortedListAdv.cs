/*
 * Adds two lookups to SortedList. KeyOfValue returns the key of the nth equal value in key order.
 * Search looks for a key inside an index window and returns its index, or a negative encoding of
 * where the key falls.
 */
using System;
using System.Collections;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	[Serializable]
	public class SortedListAdv : SortedList, ISortedListAdv
	{
		#region Overrides of System.Collections.SortedList
		/// <summary>
		/// For example, values [a, b, a] with nOrderNumber 2 stop at index 2 and return its key.
		/// Orders 0 and 1 both give the first occurrence. The result is null for a negative order,
		/// an absent value, or fewer occurrences than asked.
		/// </summary>
		public virtual object KeyOfValue(object oValue, int nOrderNumber)
		{
			object oRes = null;

			if (nOrderNumber >= 0)
			{
				int nIndex = this.IndexOfValue(oValue);
				int nDoubleIndex = 0;

				if (nIndex >= 0)
				{
					for (; nIndex<this.Count && nDoubleIndex < nOrderNumber; nIndex++)
					{
						if (oValue.Equals(this.GetByIndex(nIndex)))
						{
							if (++nDoubleIndex == nOrderNumber)
							{
								break;
							}
						}
					}
				}
				if (nIndex >= 0 && nIndex < this.Count)
				{
					oRes = this.GetKey(nIndex);
				}
			}

			return oRes;
		}
		#endregion

		#region ISortedListAdv Members

		public static int Search(ISortedListAdv isortedlistadv, int nIndexStart, int nLength, object oKey)
		{
			return SerialSearch(isortedlistadv, nIndexStart, nLength, oKey);
		}

		public int Search(int nIndexStart, int nLength, object oKey)
		{
			return SortedListAdv.Search(this, nIndexStart, nLength, oKey);
		}
#region SerialSearch
		private static int SerialSearch(ISortedListAdv isortedlistadv, int nIndexStart, int nLength, object oKey)
		{
			// A negative start is treated as 0, and a negative length as "to the end".
			if (nIndexStart < 0)
			{
				nIndexStart = 0;
			}
			if (nLength < 0)
			{
				nLength = isortedlistadv.Count - nIndexStart;
			}

			if (isortedlistadv.Contains(oKey))
			{
				int nReqIndex = isortedlistadv.IndexOfKey(oKey);
				// A key found outside the window is reported as -(index + 1), the same encoding
				// used for an insertion point.
				if (nReqIndex < nIndexStart || nReqIndex >= nIndexStart + nLength)
					return -(++nReqIndex);
				else
					return nReqIndex;
			}
			else
			{
				// The upper bound is clipped to Count, so an overlong length is safe to pass.
				int 
					nIndex = nIndexStart,
					nIndexUpBound = nIndexStart + nLength < isortedlistadv.Count ? nIndexStart + nLength : isortedlistadv.Count;

				for (; nIndex<nIndexUpBound; ++nIndex)
				{
					// Linear scan that needs IComparable keys. For example, with keys [10, 20,
					// 30], searching 25 first finds 30 at index 2 and returns -3. A key above
					// every key in the window returns -(upper bound + 1).
					if (((IComparable)isortedlistadv.GetKey(nIndex)).CompareTo(oKey) > 0)
					{
						return -(++nIndex);
					}
				}
				return -(++nIndex);
			}
		} 
#endregion

		#endregion
	}
}
