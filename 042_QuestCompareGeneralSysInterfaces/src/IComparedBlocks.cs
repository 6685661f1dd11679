/*
 * Gives each compared document a block list and a correspondence list. The clear calls are chosen
 * by side name or by document object.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface IComparedBlocks
    {
        ICNSOffsetBlocks BlocksFirst { get; set; }
        ICNSOffsetBlocks BlocksSecond { get; set; }
        ICNSOffsetBlocks CorrespondencesFirst { get; set; }
        ICNSOffsetBlocks CorrespondencesSecond { get; set; }

        void ClearBlocksFirst();
        void ClearBlocksSecond();
        void ClearBlocks(object oDocument);
    }
}
