using System;

namespace CenterSpace.NMath.Stats
{
	// The index of array is fixed by extracting a part of original array
	// Also the index of array depends on another IndexMap, so called chained indexer, 
	// whish make the index cannot be changed. IndexMap is defined quite simple, just a original order;	
	internal class IndexMap
	{
		// Use the {i, j, k} as the original indices, so the one which the index map returns is just its current index.
		internal IndexMap(int length)
		{
			// Starts as the identity, so map i returns i.
			map_ = new int[length];
			for(int i=0; i<length; i++)
				map_[i] = i;
		}
		private int[] map_;
		private IndexMap indexMap_ = null;
		
		// The index will be a new order which is specified by the order array or whose element is given by another IndexMap
		public IndexMap(IndexMap map, int[] order)
		{
			indexMap_ = map;
			map_ = order;
		}
		// The map's indexer. If indexMap_ is null, the index of map will be simply returned; if there is another chained index for this index map, one need extra operations
		public int this[int i]
		{
			get
			{
				// A map with no inner map always returns i unchanged, even when an order array is
				// held.
				if(indexMap_==null)
					return i;

				return indexMap_[map_[i]];
			}
		}
		public string Debug()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			for(int i=0; i<map_.Length; i++)
			{
				sb.Append(map_[i]);
				sb.Append(",");
			}

			// Removes the last comma; an empty map has no comma and this throws.
			sb.Remove(sb.Length-1, 1);
			if(indexMap_!=null)
			{
				sb.Append(" ==> ");
				sb.Append(indexMap_.Debug());
			}

			return sb.ToString();
		}
	}
}
