/*
 * Declares callbacks and codes for data cleansing: change notifications, action kinds, export
 * targets, and the contract for screens that build a cleansing action.
 */
namespace Quest.Toad.DataCleansing
{
	public delegate void ActionListChanged();
	
	public delegate void ConditionChanged(string condition);
	
	public delegate void EnterCustom();
	
	/// <summary>
	/// The explicit values start at 1, so 0 matches no action kind.
	/// </summary>
	public enum CleansingTypes
	{
		FindAndReplace = 1,
		Filter = 2,
		AddColumn = 3,
		AddGroup = 4,
		FindDuplicates = 5
	}
	
	public enum ExportType
	{
		LocalStorage = 1,
		Csv = 2,
		Updates = 3,
		Visualize = 4,
		Report = 5,
		Chart = 6,
		Pivot = 7,
		QuickExport = 8,
		ExportWizard = 9
	}
	
	/// <summary>
	/// IsActionValid lets a caller check an editor's input before asking it for the action.
	/// </summary>
	public interface IDataCleansing
	{
		CleansingAction GetCleansingAction();
		
		bool IsActionValid();
	}
} // Namespace
