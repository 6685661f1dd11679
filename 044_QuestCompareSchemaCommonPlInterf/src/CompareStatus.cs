namespace Quest.Compare.Schema.Common.PlInterfaces
{
    /// <summary>
    /// Added and Removed give a one-sided existence. None means not yet compared.
    /// </summary>
    public enum CompareStatus { None, Equal, NonEqual, Added, Removed,
    // Other spellings of the same statuses: not yet compared, equal, different, only in the source
    // (missing in the target), only in the target (missing in the source).
    Unknown = None, UnDefined = None, csUncknown = None, ObjUnknown = None,
    Identical = Equal, Same = Equal, csEqual = Equal, ELEMENT_EQUAL = Equal, ObjEqual = Equal,
    Different = NonEqual, NotEqual = NonEqual, Changed = NonEqual, csUnequal = NonEqual, ObjModified = NonEqual,
    TargetMissing = Added, OnlySource = Added, Extra = Added, Deleted = Added, csAddLeftOnly = Added, AddedToSource = Added, ELEMENT_LEFT_ONLY = Added, ObjAdded = Added,
    SourceMissing = Removed, OnlyTarget = Removed, Missing = Removed, Created = Removed, csAddRightOnly = Removed, AddedToTarget = Removed, ELEMENT_RIGHT_ONLY = Removed, ObjDeleted = Removed
    };
}
