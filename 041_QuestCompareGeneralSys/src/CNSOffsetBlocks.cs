using System;

using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.General.Sys
{
	/// <summary>
	/// The blocks of one compared document by their end offsets. Script builders also keep their
	/// named script parts here (key: part name, value: its text).
	/// </summary>
	[Serializable]
	public class CNSOffsetBlocks : SortedListAdv, ICNSOffsetBlocks
	{
		#region ICNSOffsetBlocks Members

		public ICNSOffsetBlock AddBlock(int nEndOffset, string sName)
		{
			return AddBlock(nEndOffset, sName, ICNSOffsetBlock_States.None, null, null);
		}

		public ICNSOffsetBlock AddBlock(int nEndOffset, string sName, ICNSOffsetBlock ioffsetblockParent)
		{
			return AddBlock(nEndOffset, sName, ICNSOffsetBlock_States.None, ioffsetblockParent, null);
		}

		public ICNSOffsetBlock AddBlock(int nEndOffset, string sName, ICNSOffsetBlock_States ioffsetblocks_States, ICNSOffsetBlock ioffsetblockParent)
		{
			return AddBlock(nEndOffset, sName, ioffsetblocks_States, ioffsetblockParent, null);
		}

		/// <summary>
		/// Returns null when a block already ends at that offset.
		/// </summary>
		public ICNSOffsetBlock AddBlock(int nEndOffset, string sName, ICNSOffsetBlock_States ioffsetblocks_States, ICNSOffsetBlock ioffsetblockParent, string sLabel)
		{
			return AddBlock(new CNSOffsetBlock(this, nEndOffset, sName, ioffsetblocks_States, ioffsetblockParent, sLabel));
		}

		public ICNSOffsetBlock AddBlock(ICNSOffsetBlock ioffsetblock)
		{
			if (ContainsKey(ioffsetblock.GetEndOffset()))
				return null;
			Add(ioffsetblock.GetEndOffset(), ioffsetblock);
			return ioffsetblock;
		}

		/// <summary>
		/// The block that holds the offset: the first one ending at or after it.
		/// </summary>
		public ICNSOffsetBlock GetBlockOfOffset(int nEndOffset)
		{
			for (int i = 0; i < Count; i++)
				if ((int)GetKey(i) >= nEndOffset)
					return (ICNSOffsetBlock)GetByIndex(i);
			return null;
		}

		public int GetStartOffsetOfValue(ICNSOffsetBlock ioffsetblock)
		{
			int nIndex = IndexOfValue(ioffsetblock);
			if (nIndex < 0)
				return -1;
			return nIndex == 0 ? 0 : (int)GetKey(nIndex - 1) + 1;
		}

		public int GetEndOffsetOfValue(ICNSOffsetBlock ioffsetblock)
		{
			int nIndex = IndexOfValue(ioffsetblock);
			return nIndex < 0 ? -1 : (int)GetKey(nIndex);
		}

		/// <summary>
		/// The last block that ends before the offset.
		/// </summary>
		public ICNSOffsetBlock GetPreviousBlock(int nEndOffset)
		{
			ICNSOffsetBlock ioffsetblock = null;
			for (int i = 0; i < Count && (int)GetKey(i) < nEndOffset; i++)
				ioffsetblock = (ICNSOffsetBlock)GetByIndex(i);
			return ioffsetblock;
		}

		#endregion
	}
}
