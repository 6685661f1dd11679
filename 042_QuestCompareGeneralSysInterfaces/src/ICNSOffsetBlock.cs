/*
 * Declares the state flags for offset blocks and the block contract itself. A block is a named
 * span in one document, with flags, a parent block, a label, and start and end offsets. Each block
 * is held by an ICNSOffsetBlocks owner. Equeal, Modified and Different are read-only views beside
 * the States property.
 */
using System;


namespace Quest.Compare.General.SysInterfaces
{
    /// <summary>
    /// The bits combine: for example, Equal | Region | StartOffset is 0x1 | 0x40 | 0x80 = 0xC1. The
    /// underlying type is uint so that EndOfParagragh can use the top bit.
    /// </summary>
    [Flags]
    public enum ICNSOffsetBlock_States : uint
    {
        None = 0x00000000,
        Equal = 0x00000001,
        Modified = 0x00000002,
        Different = 0x00000004,
        Ignored = 0x00000008,
        OffsetBlock = 0x00000020,
        Region = 0x00000040,
        StartOffset = 0x00000080,
        StopOffset = 0x00000100,
        /// <summary>
        /// These aliases share bits with the main names, so testing Conflict or blkNotEqual is the
        /// same as testing Different.
        /// </summary>
        Identical = Equal, Conflict = Different, blkEqual = Equal, blkNotEqual = Different,
        OB_SCRIPT_DIFFERENT = Different, OB_SCRIPT_EXCLUDE = Ignored,
        Target = 0x00000010,
        OB_SCRIPT_EXTRATARGET = Target,
        IdenticalName = 0x00000200,
        IsServiceData = 0x00000400,
        IsText = 0x00000800,
        MarkFileBegins = 0x00001000,
        MarkFileBody = 0x00002000,
        MarkFileEnds = 0x00004000,
        MarkInsideValidRs = 0x00008000,
        MarkInsideValidRsIRh = 0x00010000,
        MarkRegionBegin = 0x00020000,
        MarkRegionEnd = 0x00040000,
        OB_SCRIPTTYPE_APPEND_TO_TYPE = 0x00080000,
        OB_SCRIPTTYPE_CHILD = 0x00100000,
        /// <summary>
        /// Type covers two bits. (States &amp; Type) != 0 matches either one, while == Type needs
        /// both.
        /// </summary>
        Type = OB_SCRIPTTYPE_APPEND_TO_TYPE | OB_SCRIPTTYPE_CHILD,
        OB_SCRIPT_EXTRASRC = 0x00200000,
        blkDependent = 0x00400000,
        blkEmpty = 0x00800000,
        blkEqualityOptional = 0x01000000,
        blkIdleRequestOptional = 0x02000000,
        blkIdleRequired = 0x04000000,
        Apply_Margin_Function = 0x08000000,
        CollapseRegion = 0x10000000,
        FirstBlock = 0x20000000,
        m_external = 0x40000000,
        NotEquealBlock = Different,
        EndOfParagragh = 0x80000000
    }


    public interface ICNSOffsetBlock : ICNSNamedObject
    {
        ICNSOffsetBlocks Owner { get; }
        ICNSOffsetBlock_States States { get; set; }
        int GetStartOffset();
        int GetEndOffset();
        bool Equeal { get; }
        bool Modified { get; }
        bool Different { get; }
        ICNSOffsetBlock Parent { get; set; }
        string Label { get; set; }
    }
}
