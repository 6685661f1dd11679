/*
 * Declares the manage-mode and storage-type enums; DATABASE shares DataCompare's value, so the two
 * names are interchangeable.
 */
using System;
using Quest.Compare.General.SysInterfaces;

namespace Quest.Compare.Schema.Common.Pl
{
    public enum CNSManageMode
    {
	    SchemaCompare									= 0,
	    DataCompare,
	    // The data compare reads tables only.
	    DATABASE										= DataCompare,
    }

    public enum StorageType
    {
        Undefined										= 0,
        Memory,
        HDD,
    }
}
