using System;


namespace Quest.Compare.General.SysInterfaces
{
    /// <summary>
    /// Flag values may be combined, for example Modified | Region.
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
        StopOffset = 0x00000100
    }


    /// <summary>
    /// A marked span of a compared text, with an optional parent block and a display label.
    /// </summary>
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
