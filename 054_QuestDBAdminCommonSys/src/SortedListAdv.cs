/*
 * Serializable SortedList that also finds the key of the n-th occurrence of a value and searches
 * for a key within a range of indexes. Both Search methods pass to SerialSearch. It returns the
 * key's index when the key lies in the range, and otherwise a negative bitwise complement in the
 * style of Array.BinarySearch.
 */
using System;
using System.Collections;
using Quest.Compare.General.SysInterfaces;

namespace Quest.DBAdmin.Common.Sys
{ // namespace

	[Serializable]
	public class SortedListAdv	: SortedList, ISortedListAdv
	{ // class SortedListAdv
		#region [-- extended methods: KeyOfValue, Search --]

		/// <param name="oValue">Value which is looking for key.</param>
		/// <param name="nOrderNumber">Order number of value which needs to be found.
		/// <remarks>There can be some similar values than you can use 
		/// the 'nOrderNumber' parameter to specify the order number of the similar values.
		/// For example: if 'oValue' is '7' then 'nOrderNumber' '1' means first appearance of value 7 in the list,
		/// 'nOrderNumber' 2 invokes finding second appearance of value 7, etc.</remarks></param>
		public virtual object KeyOfValue(object oValue, int nOrderNumber)
		{ // method KeyOfValue
			object	oKey = null;
			// A negative nOrderNumber returns null; 0 and 1 both select the first occurrence.
			if (nOrderNumber >= 0)
			{ // initial value - we search any value
				int nValueIndex = base.IndexOfValue(oValue);
				int nOccurCounter = 0;

				if (nValueIndex >= 0)
				{ // we search forwards only
					for (; nValueIndex < base.Count; nValueIndex++)
					{ // we count equal values
						// Counts equal values from the first occurrence on: with values 7, 3, 7 in
						// key order and nOrderNumber 2, the loop stops at index 2 and that key is
						// returned.
						if (oValue.Equals(base.GetByIndex(nValueIndex)) && ++nOccurCounter >= nOrderNumber)
							break;
					}
				}

				// When fewer occurrences exist the loop runs to Count and no key is returned.
				if (nValueIndex >= 0 && nValueIndex < base.Count)
					oKey = base.GetKey(nValueIndex);
			}
			return oKey;
		} // method KeyOfValue

		/// <summary>
		/// 'Search' method which has the same functionality as 'IndexOfKey' method, but
		/// also provides searching in the sub 'ISortedListAdv', which begins from 'nIndexStart' position
		/// and has 'nLength' length.
		/// </summary>
		/// <remarks><b>To remark:</b> Only serial searching is implemented at the moment.</remarks>
		public static int Search(ISortedListAdv isortedlistadv, 
														int nIndexStart, 
														int nLength,
														object oKey)
		{ // method Search
			return SerialSearch(isortedlistadv, nIndexStart, nLength, oKey);
		} // method Search

		/// <summary>
		/// 'Search' method which provides searching in sub 'ISortedListAdv', which begins
		/// from 'nIndexStart' position and has 'nLength' length.
		/// </summary>
		/// <remarks><b>To remark:</b> Only serial searching is implemented at the moment.</remarks>
		public int Search(int nIndexStart, int nLength, object oKey)
		{
			return Search(this, nIndexStart, nLength, oKey);
		}

		private static int SerialSearch(ISortedListAdv	isortedlistadv, 
				 							 	int	nIndexStart, 
			 							 		int	nLength,
			 							 		object oKey)
		{  // method SerialSearch
			if (nIndexStart < 0)
				nIndexStart = 0;
			
			// A negative length means the range runs to the end of the list.
			if (nLength < 0)
				nLength = isortedlistadv.Count - nIndexStart;

			if (((ISortedListAdv)isortedlistadv).Contains(oKey))
			{ // method returns index of the item
				int nKeyIndex = ((ISortedListAdv)isortedlistadv).IndexOfKey(oKey);
				if (nKeyIndex < nIndexStart || nKeyIndex >= nIndexStart + nLength)
				{ // we don't find this key in the specified sub ISortedListAdv part
					// -++n equals ~n, the bitwise complement of the index: a key found at index 5
					// outside the range yields -6.
					return -++nKeyIndex; // index with sign - as bitwise operationcomplement NOT-operation
				}
				return nKeyIndex;
			}

			// we need to find index of any key, which is more
			// than key we looking for, moving from the index 'nIndexStart':
			int	i = nIndexStart;
			// The scan stops at the range end or the list end, whichever comes first; keys must
			// implement IComparable.
			for (int j = ((nIndexStart + nLength) < ((ISortedListAdv)isortedlistadv).Count)?
				(nIndexStart + nLength):(((ISortedListAdv)isortedlistadv).Count);
				i < j;
				i++)
			{ // if next key more than serched key than it is 
				// the index of the first "more key"
				if (((IComparable)isortedlistadv.GetKey(i)).CompareTo(oKey) > 0)
					return -++i; // index with sign - as bitwise operationcomplement NOT-operation
			} // for
			// When no key in the range is greater, the complement of the end index is returned:
			// keys 10 and 20 with oKey 25 over the whole list give ~2 = -3.
			return -++i; // index with sign - as bitwise operationcomplement NOT-operation
		}  // method SerialSearch
		#endregion
	} // class SortedListAdv
} // namespace
