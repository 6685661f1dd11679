using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.Diagramming
{
	/// <summary>
	/// Settings of new diagrams: what tables show, their size, how far references are followed
	/// when a table is added, how many objects one drop may add, and whether tables are checked
	/// against the database for changes.
	/// </summary>
	[Serializable]
	public sealed class DefaultDiagramSettings : ModuleSettings
	{
		private bool showColumnDetails = true;
		private bool showPrimaryKey = true;
		private bool showDependencies;
		private bool showReferences = true;
		private bool showOnlyForeignKeys;
		private int defaultTableHeight = 150;
		private int defaultTableWidth = 150;
		private int followReferences;
		private decimal maximumObjects = 10;
		private bool checkNeedsRefresh;

		public DefaultDiagramSettings()
		{
		}

		public DefaultDiagramSettings(SerializationInfo sinfo, StreamingContext context)
			: base(sinfo, context)
		{
		}

		public static DefaultDiagramSettings Instance
		{
			get { return (DefaultDiagramSettings)GetInstance(typeof(DefaultDiagramSettings)); }
		}

		[DefaultValue(true)]
		public bool ShowColumnDetails { get { return showColumnDetails; } set { showColumnDetails = value; } }

		[DefaultValue(true)]
		public bool ShowPrimaryKey { get { return showPrimaryKey; } set { showPrimaryKey = value; } }

		[DefaultValue(false)]
		public bool ShowDependencies { get { return showDependencies; } set { showDependencies = value; } }

		[DefaultValue(true)]
		public bool ShowReferences { get { return showReferences; } set { showReferences = value; } }

		[DefaultValue(false)]
		public bool ShowOnlyForeignKeys { get { return showOnlyForeignKeys; } set { showOnlyForeignKeys = value; } }

		[DefaultValue(150)]
		public int DefaultTableHeight { get { return defaultTableHeight; } set { defaultTableHeight = value; } }

		[DefaultValue(150)]
		public int DefaultTableWidth { get { return defaultTableWidth; } set { defaultTableWidth = value; } }

		/// <summary>How many levels of referenced tables come along with an added table.</summary>
		[DefaultValue(0)]
		public int FollowReferences { get { return followReferences; } set { followReferences = value; } }

		public decimal MaximumObjects { get { return maximumObjects; } set { maximumObjects = value; } }

		[DefaultValue(false)]
		public bool CheckNeedsRefresh { get { return checkNeedsRefresh; } set { checkNeedsRefresh = value; } }
	}
}
