// Stand-in for Microsoft Visual SourceSafe automation (SSAPI): item types, check-out states and flags.
using System;

namespace Quest.Toad.Interop.SSAPI
{
    public enum VSSItemType
    {
        VSSITEM_PROJECT = 0,
        VSSITEM_FILE = 1,
    }

    public enum VSSFileStatus
    {
        VSSFILE_CHECKEDOUT = 1,
        VSSFILE_CHECKEDOUT_ME = 2,
    }

    /// <summary>
    /// Operation flags; the check-in and check-out dialogs' options are passed on in the same value.
    /// </summary>
    [Flags]
    public enum VSSFlags
    {
        VSSFLAG_SKIPPROMPTNO = 0x1,
        VSSFLAG_RECURSNO = 0x2,
        VSSFLAG_REPREPLACE = 0x4,
        VSSFLAG_KEEPNO = 0x8,
        LOCK_OBJECT = 0x10,
        RM_LOCAL_COPY = 0x20,
        UP_YES_TO_ALL = 0x40,
        UP_RO_REPLACE = VSSFLAG_REPREPLACE,
        UP_RO_OVERWRITE = 0x80,
        UP_RO_SKIP = 0x100,
    }
}
