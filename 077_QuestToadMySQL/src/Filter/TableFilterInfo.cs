/*
 * Describes a filter on tables, with one condition object per table column. The SqlFilterColumn
 * attribute on each property names the column expression to test, and string columns also carry a
 * LOWER() form. The other attributes set the category, order and name shown in a property grid.
 * Copies are deep: the copy constructor clones every condition, Clone goes through it, and Equals
 * compares them all after the base comparison.
 */
using System;
using Quest.Toad.Filter;
using Quest.Toad.GlobalizedProperties;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.MySQL.Filter
{
	[Serializable]
	public sealed class TableFilterInfo : SqlFilterInfo
	{
		// Options
		[SqlFilterColumn("ENGINE","LOWER(ENGINE)"), PropertyOrder(1), GlobalizedCategory("Options"), GlobalizedNameAttribute("Engine")]
		public StringFilterInfo Engine { get { return engine; } }
		private StringFilterInfo engine = new StringFilterInfo();
		[SqlFilterColumn("AUTO_INCREMENT"), PropertyOrder(2), GlobalizedCategory("Options"), GlobalizedNameAttribute("Auto Increment")]
		public NumberFilterInfo	AutoIncrement { get { return autoIncrement; } }
		private NumberFilterInfo autoIncrement = new NumberFilterInfo();
		
		[SqlFilterColumn("TABLE_COLLATION","LOWER(TABLE_COLLATION)"), GlobalizedCategory("Options"), GlobalizedNameAttribute("Table Collation")]
		public StringFilterInfo TableCollation { get { return tableCollation; } }
		private StringFilterInfo tableCollation = new StringFilterInfo();
		[SqlFilterColumn("CREATE_OPTIONS","LOWER(CREATE_OPTIONS)"), PropertyOrder(3), GlobalizedCategory("Options"), GlobalizedNameAttribute("Create Options")]
		public StringFilterInfo CreateOptions { get { return createOptions; } }
		private StringFilterInfo createOptions = new StringFilterInfo();

		[SqlFilterColumn("TABLE_COMMENT","LOWER(TABLE_COMMENT)"), PropertyOrder(4), GlobalizedCategory("Options"), GlobalizedNameAttribute("Table Comment")]
		public StringFilterInfo TableComment {get {return tableComment;}}
		private StringFilterInfo tableComment = new StringFilterInfo();

		//Statistics
		[SqlFilterColumn("AVG_ROW_LENGTH"),	PropertyOrder(4), GlobalizedCategory("Statistics"), GlobalizedNameAttribute("Avg Row Length")]
		public NumberFilterInfo AvgRowLength { get { return avgRowLength; } }
		private NumberFilterInfo avgRowLength = new NumberFilterInfo();
		
		[SqlFilterColumn("CREATE_TIME"), PropertyOrder(1), GlobalizedCategory("Statistics"), GlobalizedNameAttribute("Create Time")]
		public DateTimeFilterInfo CreateTime { get { return createTime; } }
		private DateTimeFilterInfo createTime = new DateTimeFilterInfo();
		[SqlFilterColumn("UPDATE_TIME"), PropertyOrder(2), GlobalizedCategory("Statistics"), GlobalizedNameAttribute("Update Time")]
		public DateTimeFilterInfo UpdateTime { get { return updateTime; } }
		private DateTimeFilterInfo updateTime = new DateTimeFilterInfo();
		[SqlFilterColumn("CHECK_TIME"), PropertyOrder(3), GlobalizedCategory("Statistics"), GlobalizedNameAttribute("Check Time")]
		public DateTimeFilterInfo CheckTime { get { return checkTime; } }
		private DateTimeFilterInfo checkTime = new DateTimeFilterInfo();

		/// <summary>
		/// The table name column is returned as is when CaseSensitive is set and wrapped in LOWER
		/// otherwise. The {{Count(Start)}} placeholder is kept as written in the returned text.
		/// </summary>
		protected override string GetColumnName()
		{
			if (CaseSensitive)
				return "{{Count(Start)}} table_name";
			return "LOWER({{Count(Start)}} table_name)";
		}

		public TableFilterInfo(){}

		/// <summary>
		/// Each condition is cloned, not shared, so editing a copy leaves the source filter
		/// unchanged. A new condition property needs its own line here and in Equals.
		/// </summary>
		public TableFilterInfo(TableFilterInfo copy)
			: base(copy)
		{
			engine = (StringFilterInfo)copy.engine.Clone();
			avgRowLength = (NumberFilterInfo)copy.avgRowLength.Clone();
			autoIncrement = (NumberFilterInfo)copy.autoIncrement.Clone();
			createTime = (DateTimeFilterInfo)copy.createTime.Clone();
			updateTime = (DateTimeFilterInfo)copy.updateTime.Clone();
			checkTime = (DateTimeFilterInfo)copy.checkTime.Clone();
			tableCollation = (StringFilterInfo)copy.tableCollation.Clone();
			createOptions = (StringFilterInfo)copy.createOptions.Clone();
			tableComment = (StringFilterInfo)copy.tableComment.Clone();
		}
	
		/// <summary>
		/// The base deserializing constructor is not called; ModuleSettings.CustomDeserializer
		/// fills this object. Field initializers have already created empty conditions before it
		/// runs.
		/// </summary>
		public TableFilterInfo(SerializationInfo sinfo, StreamingContext sc)
		{
			ModuleSettings.CustomDeserializer(this, sinfo, sc);
		}

		public override object Clone()
		{
			return new TableFilterInfo(this);
		}

		/// <summary>
		/// Only the base hash is used. Filters that Equals treats as equal therefore share a hash,
		/// and filters that differ only in these table conditions simply collide.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			if (!base.Equals (obj))
				return false;
			// The base check runs first, and this type test then rejects other filter kinds before
			// the cast.
			if (!(obj is TableFilterInfo))
				return false;
			TableFilterInfo other = (TableFilterInfo)obj; 
			return
				engine.Equals(other.engine) &&
				avgRowLength.Equals(other.avgRowLength) &&
				autoIncrement.Equals(other.autoIncrement) &&
				createTime.Equals(other.createTime) &&
				updateTime.Equals(other.updateTime) &&
				checkTime.Equals(other.checkTime) &&
				tableCollation.Equals(other.tableCollation) &&
				createOptions.Equals(other.createOptions) &&
				tableComment.Equals(other.tableComment);
		}
	}
}
