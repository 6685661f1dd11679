/*
 * Defines the shared enumerations of the comparison UI: positions in the toolbar and object image
 * lists, application, look-and-feel and recent-list open modes, a bit-flag filter over comparison
 * results, and extended check states. Several members are aliases that share a value with another
 * member, so any mapping or switch on them treats both names as one case.
 */
using System;

namespace Quest.Compare.General.UI
{
	#region Global Enums

	#region Enums

	// ImageList Type: enumeration for accessing ImageList
	public enum ImageGroupList 
	{
		ToolBarList			= 0,
		ObjectList			= 1
	}
		
	// Toolbar ImageList: enumeration constants for the toolbar ImageList
	public enum ImageTypeTool
	{
		Save				= 0,
		Open				= 1,
		Compare				= 2,
		Refresh				= 3,
		Filter				= 4,
		Synchronize			= 5,
		Application			= 6,
		Properties			= 7,
		Print				= 8,
		ToRight				= 9,
		ToLeft				= 10,
		Different			= 11,
		Idential			= 12,
		Missing				= 13
	}

		
	// Object ImageList: enumeration constants for the Object ImageList
	public enum ImageTypeObj 
	{
		/// <summary>
		/// ClosedFolder takes 0 here, while ImageType puts Custom at 0, keeps 1 to 31 the same and
		/// adds 32 to 36.
		/// </summary>
		ClosedFolder		= 0,
		Properties			= 1,
		Property			= 2,
		Server				= 3,
		Packages			= 4,
		Package				= 5,
		PackageSteps		= 6,
		PackageStep			= 7,
		PackageTasks		= 8,
		PackageTask			= 9,
		Connections			= 10,
		Connection			= 11,
		Variables			= 12,
		Variable			= 13,
		Users				= 14,
		User				= 15,
		Roles				= 16,
		Role				= 17,
		Operators			= 18,
		Operator			= 19,
		Jobs				= 20,
		Job					= 21,
		JobSteps			= 22,
		JobStep				= 23,
		JobSchedules		= 24,
		JobSchedule			= 25,
		Alerts				= 26,
		Alert				= 27,
		Configuration		= 28,
		LinkedServer		= 29,
		RemoteServer		= 30,
		MemberOf			= 31

	}

    //Reference singleimage ImageList: enumeration constants for the Object ImageList
    public enum ImageType
    {
        Custom = 0,
        Properties = 1,
        Property = 2,
        Server = 3,
        Packages = 4,
        Package = 5,
        PackageSteps = 6,
        PackageStep = 7,
        PackageTasks = 8,
        PackageTask = 9,
        Connections = 10,
        Connection = 11,
        Variables = 12,
        Variable = 13,
        Users = 14,
        User = 15,
        Roles = 16,
        Role = 17,
        Operators = 18,
        Operator = 19,
        Jobs = 20,
        Job = 21,
        JobSteps = 22,
        JobStep = 23,
        JobSchedules = 24,
        JobSchedule = 25,
        Alerts = 26,
        Alert = 27,
        Configuration = 28,
        LinkedServer = 29,
        RemoteServer = 30,
        MemberOf = 31,
        DB = 32,
        Added = 33,
        Modified = 34,
        Deleted = 35,
        Filter = 36
    }


	// Set Application kind that used by control 
	public enum WhoUseIt
	{
		TOAD					= 0,
		DataCompare				= 1,
		SchemaCompare			= 2
	}

	// Look and feel styles used by the controls
	public enum LookAndFeelExStyle
	{
		Style3D				= 0,
		Flat				= 1,
		UltraFlat			= 2,
		XP					= 3,
		Office2003			= 4,
		MixedXP				= 5
	}

	// Way of invoking the open action for a recent list item
	public enum RecentOpenType
	{
		UseDynamicInvoke	= 0,
		UseBeginInvoke		= 1,
		DirectCall			= 2,
		/// <summary>
		/// Project equals DirectCall (2), so code cannot tell the two names apart.
		/// </summary>
		Project				= DirectCall
	}
	
	#endregion


	#region Flags

	[Flags]
	public enum FilterOptions
	{
		/// <summary>
		/// Each base flag owns its own bit, so values combine with OR and are tested with AND.
		/// </summary>
		Identical = 0x0001,

		Different = 0x0002,

		Missing =0x0004,

		Addition =0x0008,

		/// <summary>
		/// Worked values: NoneEqual is 0x2|0x4|0x8 = 0xE (14), which is every result except
		/// Identical, and All adds 0x1 to give 0xF (15).
		/// </summary>
		NoneEqual = Different | Missing | Addition,

		All =Identical | NoneEqual,

		/// <summary>
		/// These aliases share bits with the base flags, so Equal, Modified, Added and Deleted test
		/// exactly as Identical, Different, Addition and Missing.
		/// </summary>
		Equal = Identical,
		Modified = Different,
		Added = Addition,
		Deleted = Missing
	}
	#endregion



	#region CheckState 

	public enum CheckStateAdv
	{
		
		/// <summary>
		/// Unchecked starts at 1 and NoIcon takes 0, so a default-initialised field of this type
		/// reads as NoIcon.
		/// </summary>
		Unchecked			= 1,
		Checked				= 2,
		GreyUnchecked		= 3,
		GreyChecked			= 4,
		Disabled			= 5,
		GrayDisabled		= 6,
		GreyCheckedDisabled	= 7,
		CheckedDisabled		= 8,
		NoIcon				= 0,
		UnChecked			= Unchecked,
		Disable				= Disabled,
		/// <summary>
		/// Unknown, PartiallyChecked and IndeterminateEx all equal GreyChecked (4), CheckedAndLock
		/// equals Checked (2) and CheckedUsePermission equals GreyCheckedDisabled (7).
		/// </summary>
		Unknown				= GreyChecked,
		PartiallyChecked	= GreyChecked,
		IndeterminateEx		= GreyChecked,
		CheckedAndLock		= Checked,
		CheckedUsePermission	= GreyCheckedDisabled
	}
	#endregion
	
	#endregion Global Enums
}
