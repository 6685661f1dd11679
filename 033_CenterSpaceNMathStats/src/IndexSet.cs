/*
 * Tracks which integers in 0..maxIndex-1 are members, with one bit per index and a running count
 * so Count needs no scan. Add and Remove test the bit before changing the count, so adding or
 * removing the same index twice leaves Count unchanged.
 */
using System;
using System.Collections;

namespace CenterSpace.NMath.Stats
{
	#region ItemSet

	/// <summary>
	///  Maintain a set of integers whose range is (0,1,2,...,size-1).
	/// </summary>
	internal class IndexSet
	{
		private BitArray bArray;
		private int count;
		
		internal IndexSet(int maxIndex)
		{
			bArray = new BitArray(maxIndex);
			count = 0;
		}
		
		internal void Clear()
		{
			count = 0;
			bArray.SetAll(false);
		}
		
		internal int Capacity { get { return bArray.Length; } }
		
		internal int Count { get { return count; } }
		
		internal bool Contains(int index)
		{
			// An index outside 0..Capacity-1 makes BitArray throw ArgumentOutOfRangeException.
			return bArray[index];
		}
		
		internal void Add(int index)
		{
			if(!bArray[index]) 
				count ++;

			bArray[index] = true;
		}
		
		internal void Remove(int index)
		{
			if(bArray[index]) 
				count --;
			
			bArray[index] = false;
		}
		
		internal int[] ToArray()
		{
			// Members come out in ascending order. The array is sized from count, which stays
			// equal to the number of set bits.
			int[] indices = new int[count];
			int next = 0;
			for(int i=0; i<bArray.Length; i++)
				if(bArray[i])
					indices[next++] = i;
			return indices;
		}
	}
	#endregion
}
