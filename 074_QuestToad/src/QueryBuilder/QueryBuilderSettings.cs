using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.QueryBuilder
{
	/// <summary>
	/// Settings of the query builder: how joins are written and made, the column order of new
	/// tables, how many objects one drop may add, the zoom and layout of new documents and the
	/// colours and styles of the difference highlighting between generated and edited SQL.
	/// </summary>
	[Serializable]
	public sealed class QueryBuilderSettings : ModuleSettings
	{
		private bool ansiJoins = true;
		private bool autoJoin = true;
		private bool includeTableName = true;
		private ColumnSortOrderEnum columnSortOrder = ColumnSortOrderEnum.Original;
		private decimal maximumObjects = 10;
		private int zoomPercentage = 100;
		private Size criteriaGridSize;
		private bool restoreDefaultDocLayout;
		private bool useDifferenceHighlighting = true;
		private Color differenceHighlightInsertColor = Color.PaleGreen;
		private Color differenceHighlightModificationColor = Color.PaleTurquoise;
		private Color differenceHighlightCharacterColor = Color.Yellow;
		private bool differenceInsertStyleBold;
		private bool differenceInsertStyleItalic;
		private bool differenceInsertStyleStrikeOut;
		private bool differenceInsertStyleUnderline;
		private bool differenceModifyStyleBold;
		private bool differenceModifyStyleItalic;
		private bool differenceModifyStyleStrikeOut;
		private bool differenceModifyStyleUnderline;
		private bool differenceCharacterStyleBold;
		private bool differenceCharacterStyleItalic;
		private bool differenceCharacterStyleStrikeOut;
		private bool differenceCharacterStyleUnderline;

		public QueryBuilderSettings()
		{
		}

		public QueryBuilderSettings(SerializationInfo sinfo, StreamingContext context)
			: base(sinfo, context)
		{
		}

		public static QueryBuilderSettings Instance
		{
			get { return (QueryBuilderSettings)GetInstance(typeof(QueryBuilderSettings)); }
		}

		/// <summary>Joins are written as ANSI JOIN ... ON rather than in the WHERE clause.</summary>
		[DefaultValue(true)]
		public bool AnsiJoins { get { return ansiJoins; } set { ansiJoins = value; } }

		/// <summary>Tables added together are joined along their foreign keys.</summary>
		[DefaultValue(true)]
		public bool AutoJoin { get { return autoJoin; } set { autoJoin = value; } }

		/// <summary>Select-list columns are written with their table.</summary>
		[DefaultValue(true)]
		public bool IncludeTableName { get { return includeTableName; } set { includeTableName = value; } }

		public ColumnSortOrderEnum ColumnSortOrder { get { return columnSortOrder; } set { columnSortOrder = value; } }

		/// <summary>Above this many objects in one drop the user is asked before all are added.</summary>
		public decimal MaximumObjects { get { return maximumObjects; } set { maximumObjects = value; } }

		[DefaultValue(100)]
		public int ZoomPercentage { get { return zoomPercentage; } set { zoomPercentage = value; } }

		/// <summary>The criteria panel's last size; empty until the user sizes it.</summary>
		public Size CriteriaGridSize { get { return criteriaGridSize; } set { criteriaGridSize = value; } }

		/// <summary>The next document lays its windows out afresh, once.</summary>
		[DefaultValue(false)]
		public bool RestoreDefaultDocLayout { get { return restoreDefaultDocLayout; } set { restoreDefaultDocLayout = value; } }

		[DefaultValue(true)]
		public bool UseDifferenceHighlighting { get { return useDifferenceHighlighting; } set { useDifferenceHighlighting = value; } }

		public Color DifferenceHighlightInsertColor { get { return differenceHighlightInsertColor; } set { differenceHighlightInsertColor = value; } }
		public Color DifferenceHighlightModificationColor { get { return differenceHighlightModificationColor; } set { differenceHighlightModificationColor = value; } }
		public Color DifferenceHighlightCharacterColor { get { return differenceHighlightCharacterColor; } set { differenceHighlightCharacterColor = value; } }

		public bool DifferenceInsertStyleBold { get { return differenceInsertStyleBold; } set { differenceInsertStyleBold = value; } }
		public bool DifferenceInsertStyleItalic { get { return differenceInsertStyleItalic; } set { differenceInsertStyleItalic = value; } }
		public bool DifferenceInsertStyleStrikeOut { get { return differenceInsertStyleStrikeOut; } set { differenceInsertStyleStrikeOut = value; } }
		public bool DifferenceInsertStyleUnderline { get { return differenceInsertStyleUnderline; } set { differenceInsertStyleUnderline = value; } }
		public bool DifferenceModifyStyleBold { get { return differenceModifyStyleBold; } set { differenceModifyStyleBold = value; } }
		public bool DifferenceModifyStyleItalic { get { return differenceModifyStyleItalic; } set { differenceModifyStyleItalic = value; } }
		public bool DifferenceModifyStyleStrikeOut { get { return differenceModifyStyleStrikeOut; } set { differenceModifyStyleStrikeOut = value; } }
		public bool DifferenceModifyStyleUnderline { get { return differenceModifyStyleUnderline; } set { differenceModifyStyleUnderline = value; } }
		public bool DifferenceCharacterStyleBold { get { return differenceCharacterStyleBold; } set { differenceCharacterStyleBold = value; } }
		public bool DifferenceCharacterStyleItalic { get { return differenceCharacterStyleItalic; } set { differenceCharacterStyleItalic = value; } }
		public bool DifferenceCharacterStyleStrikeOut { get { return differenceCharacterStyleStrikeOut; } set { differenceCharacterStyleStrikeOut = value; } }
		public bool DifferenceCharacterStyleUnderline { get { return differenceCharacterStyleUnderline; } set { differenceCharacterStyleUnderline = value; } }
	}
}
