/*
 * Maps each SQLObject kind to its object or collection counterpart, and to a progress step, name
 * and icon index.
 */
namespace Quest.Compare.Schema.Common.PlInterfaces
{
	public interface ICNSSwitcher
	{
		SQLObject GetCollectionType(SQLObject indObjType);
		SQLObject GetObjectType(SQLObject indCollType);
		ProgressSteps GetProgressStep(SQLObject indObjOrCollType);
		string GetName(SQLObject indObjOrCollType);
		int GetIconIndex(ProgressSteps indProgressStep);
		int GetIconIndex(SQLObject indObjOrCollType);
	}
}
