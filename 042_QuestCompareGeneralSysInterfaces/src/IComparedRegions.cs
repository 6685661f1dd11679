/*
 * Gives each compared document a region list and a correspondence list. It adds regions by
 * explicit start and stop offsets, rather than by appending text as ICNSComparedDocs does. Each
 * add takes the offsets, a name, state flags, an optional parent and a label.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface IComparedRegions
    {
        ICNSOffsetBlocks RegionsFirst { get; set; }
        ICNSOffsetBlocks RegionsSecond { get; set; }
        ICNSOffsetBlocks CorrespondRegsFirst { get; set; }
        ICNSOffsetBlocks CorrespondRegsSecond { get; set; }

        /// <summary>
        /// Adds a region to both documents in one call, with separate offsets, states, parents and
        /// labels for each side. It returns both new regions through out parameters and reports
        /// success as the bool.
        /// </summary>
        bool AddRegions(
                            int nStartOffset1, int nStopOffset1, int nStartOffset2, int nStopOffset2,
                            string sName,
                            ICNSOffsetBlock_States ioffsetblocks_States1,
                            ICNSOffsetBlock_States ioffsetblocks_States2,
                            ICNSOffsetBlock ioffsetblockParent1,
                            ICNSOffsetBlock ioffsetblockParent2,
                            string sLabel1,
                            string sLabel2,

                            out ICNSOffsetBlock ioffsetblock1,
                            out ICNSOffsetBlock ioffsetblock2
                         );

        /// <summary>
        /// Adds to the first document only and returns the new region directly instead of through
        /// an out parameter.
        /// </summary>
        ICNSOffsetBlock AddRegionFirst(
                                         int nStartOffset,
                                         int nStopOffset,
                                         string sName,
                                         ICNSOffsetBlock_States ioffsetblocks_States,
                                         ICNSOffsetBlock ioffsetblockParent,
                                         string sLabel
            );

        ICNSOffsetBlock AddRegionSecond(
                                         int nStartOffset,
                                         int nStopOffset,
                                         string sName,
                                         ICNSOffsetBlock_States ioffsetblocks_States,
                                         ICNSOffsetBlock ioffsetblockParent,
                                         string sLabel
            );

        /// <summary>
        /// oDocument picks which document gets the region, as in the First and Second variants.
        /// </summary>
        ICNSOffsetBlock AddRegion(object oDocument,
                                     int nStartOffset,
                                     int nStopOffset,
                                     string sName,
                                     ICNSOffsetBlock_States ioffsetblocks_States,
                                     ICNSOffsetBlock ioffsetblockParent,
                                     string sLabel
            );

        /// <summary>
        /// The clear calls follow the same First, Second or by-document pattern.
        /// </summary>
        void ClearRegionsFirst();
        void ClearRegionsSecond();
        void ClearRegions(object oDocument);

    }
}
