/*
 * Static helpers over arrays and non-generic collections. They cover copying an array minus one
 * element, picking list items by a Subset's indices, joining a collection into text, and linear
 * searches by Equals. IndicesOf builds on IndexOf, and IsUnique relies on what the Set type's Add
 * returns.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace CenterSpace.NMath.Stats
{
	#region Engineers' Models (Util)
	internal class Functions
	{
		internal static void Drop( Array source, int index, Array target )
		{
			int length = source.GetLength( 0 );
			// For an index inside the array, every element except that one is copied, so target
			// needs length-1 slots: {a,b,c,d} with index 1 gives {a,c,d}. Otherwise the whole
			// source is copied into target starting at position index.
			if( index >= 0 && index < length )
			{
				Array.Copy(source, 0, target, 0, index); 
				Array.Copy(source, index+1, target, index, length-1-index);
			}
			else
				source.CopyTo(target, index);
		}
		internal static ArrayList SubList(ArrayList list, Subset subset)
		{
			object [] element = new object[subset.Length];
			int[] indices = subset.Indices;
			// The result follows the order of subset.Indices, including any repeats.
			for(int i=0; i<indices.Length; i++ )
				element[i] = list[indices[i]];

			return new ArrayList(element);
		}
		internal static string ToString(ICollection c, string linker1)
		{
			return ToString(c, linker1, null, false); 
		}
		internal static string ToString(ICollection c, string linker1, string linker2, bool linkElement)
		{
			// Elements are joined by linker1, and the trailing linker1 is removed at the end. A
			// DictionaryEntry writes its key. Only when linkElement is set and the value is
			// non-null does it add linker2 and then the value. A value that is itself a collection
			// is written recursively in brackets with commas, so key a with value {1,2}, linker2
			// "=", gives "a=[1,2]".
			IEnumerator ie = c.GetEnumerator();
			StringBuilder sb = new StringBuilder();
			while(ie.MoveNext())
			{
				object one = ie.Current;
				if(one is DictionaryEntry)
				{
					DictionaryEntry de = (DictionaryEntry)one;
					sb.Append(de.Key);
					if(de.Value!=null)
					{
						if(linkElement)
						{
							sb.Append(linker2);
							ICollection x = de.Value as ICollection;
							if(x != null)
								sb.Append("["+ToString(x,",", linker2, true)+"]");
							else
								sb.Append(de.Value);
						}
					}
				}
				else
					sb.Append(one);
				
				sb.Append(linker1);
			}
			if(c.Count > 0)
				sb.Remove(sb.Length-linker1.Length, linker1.Length);

			return sb.ToString();
		}
		internal static int IndexOf(ICollection c, object obj)
		{
			if(c==null) 
				return -1;

			int index = 0;
			// Positions count in enumeration order and the first match wins. obj.Equals is called,
			// so a null obj throws.
			for(IEnumerator e=c.GetEnumerator(); e.MoveNext(); index++)
				if(obj.Equals(e.Current))
					return index;

			return -1;
		}
		internal static int[] IndicesOf(ICollection c, ICollection subC)
		{
			if(c==null || subC==null) 
				return new int[0];

			IntList indexList = new IntList();
			IEnumerator e = subC.GetEnumerator();
			while(e.MoveNext())
			{
				// Items of subC not found in c are skipped. The result can therefore be shorter
				// than subC, and its entries line up only with the items that were found.
				int index = IndexOf(c,e.Current);
				if(index>=0)
					indexList.Add(index);
			}

			return indexList.ToArray();
		}

		internal static bool Contains(ICollection c, object obj)
		{
			for(IEnumerator e=c.GetEnumerator(); e.MoveNext(); )
				if(obj.Equals(e.Current))
					return true;

			return false;
		}
		internal static bool IsUnique(ICollection ic)
		{
			Set aSet = new Set(SetType.HashSet);
			// Stops at the first element for which the hash set's Add does not return 1.
			for(IEnumerator e = ic.GetEnumerator(); e.MoveNext(); )
				if(aSet.Add(e.Current)!=1)
					return false;

			return true;
		}

	}
	#endregion
}
