/*
 * Lists conflict resolution choices; each has an All counterpart, plus Undefined.
 */
namespace Quest.Toad.VersionControl
{
	enum ResolveConflictType
	{
		CheckInCurrent,
		GetLatest,
		Refresh,
		Cancel,

		AllCheckInCurrent,
		AllGetLatest,
		AllRefresh,
		AllCancel,

		Undefined, 

	}
}
