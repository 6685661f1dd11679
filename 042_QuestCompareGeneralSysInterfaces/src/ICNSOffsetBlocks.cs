/*
 * Describes a sorted collection of offset blocks built on ISortedListAdv. Its AddBlock overloads
 * take an end offset and a name, plus optional states, parent and label, or an existing block. Its
 * lookups map an offset to a block or to the block before it, and map a block back to its start
 * and end offsets.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ICNSOffsetBlocks : ISortedListAdv
    {
        ICNSOffsetBlock AddBlock(int nEndOffset, string sName);
        ICNSOffsetBlock AddBlock(int nEndOffset, string sName, ICNSOffsetBlock ioffsetblockParent);
        ICNSOffsetBlock AddBlock(int nEndOffset, string sName, ICNSOffsetBlock_States ioffsetblocks_States, ICNSOffsetBlock ioffsetblockParent);
        ICNSOffsetBlock AddBlock(int nEndOffset, string sName, ICNSOffsetBlock_States ioffsetblocks_States, ICNSOffsetBlock ioffsetblockParent, string sLabel);
        ICNSOffsetBlock AddBlock(ICNSOffsetBlock ioffsetblock);
        ICNSOffsetBlock GetBlockOfOffset(int nEndOffset);
        int GetStartOffsetOfValue(ICNSOffsetBlock ioffsetblock);
        int GetEndOffsetOfValue(ICNSOffsetBlock ioffsetblock);
        ICNSOffsetBlock GetPreviousBlock(int nEndOffset);
    }
}
