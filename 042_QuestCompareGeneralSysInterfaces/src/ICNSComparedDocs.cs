/*
 * Joins the document, block and region contracts for a pair of compared documents into one
 * interface. It adds calls that append text to a document and record the block covering that text
 * in one step. The side is picked by the method name (First or Second) or by passing the document
 * object. Each new block gets a name, state flags, an optional parent and a label.
 * HighlightExtended is a read-write flag beside them.
 */
namespace Quest.Compare.General.SysInterfaces
{
    public interface ICNSComparedDocs : IComparedDocsSE, IComparedDocs, System.IDisposable, IComparedBlocks, IComparedRegions
    {
        /// <summary>
        /// Appends to both documents at once and returns the two new blocks through out parameters.
        /// Because the texts are passed by ref, an implementation may replace the caller's strings.
        /// </summary>
        bool AppendBlocks (ref string sText1,
                            ref string sText2,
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
        /// Same as the overload above, but without the two labels.
        /// </summary>
        bool AppendBlocks(ref string sText1,
                            ref string sText2,
                            string sName,
                            ICNSOffsetBlock_States ioffsetblocks_States1,
                            ICNSOffsetBlock_States ioffsetblocks_States2,
                            ICNSOffsetBlock ioffsetblockParent1,
                            ICNSOffsetBlock ioffsetblockParent2,
                            out ICNSOffsetBlock ioffsetblock1,
                            out ICNSOffsetBlock ioffsetblock2);

        /// <summary>
        /// Appends to both sides with one shared label and no parents. It returns only the bool,
        /// not the blocks.
        /// </summary>
        bool AppendBlocks(ref string sText1,
                            ref string sText2,
                            string sName,
                            ICNSOffsetBlock_States ioffsetblocks_States1,
                            ICNSOffsetBlock_States ioffsetblocks_States2,
                            string sLabel);

        ICNSOffsetBlock AppendBlockFirst(ref string sText,
                                            string sName,
                                            ICNSOffsetBlock_States ioffsetblocks_States,
                                            ICNSOffsetBlock ioffsetblockParent,
                                            string sLabel
            );

        ICNSOffsetBlock AppendBlockSecond(ref string sText,
                                            string sName,
                                            ICNSOffsetBlock_States ioffsetblocks_States,
                                            ICNSOffsetBlock ioffsetblockParent,
                                            string sLabel
            );

        /// <summary>
        /// oDocument picks the side, as the by-document calls in IComparedDocs do.
        /// </summary>
        ICNSOffsetBlock AppendBlock(object oDocument, 
                                       ref string sText,
                                       string sName,
                                       ICNSOffsetBlock_States ioffsetblocks_States,
                                       ICNSOffsetBlock ioffsetblockParent,
                                       string sLabel
            );


        bool HighlightExtended { get; set; }
    }
}
