/*
 * Holds the data of a schema report as a DataSet of typed tables. The constructor creates six
 * keyed tables and four relations backed by constraints. Derived sets register property types with
 * AddPropertyType and then group types with AddPropertyGroupType, which also creates one contents
 * table per group type. The report is then filled row by row through the typed tables. ReportTable
 * supplies the plumbing the tables share: columns from name/type pairs, a primary key over the
 * leading columns, lookup by key, and typed row creation and enumeration.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Quest.Toad.SchemaReport
{
	/// <summary>
	/// The data of a schema report: the categories (a schema or a type folder), the objects of each
	/// category (relation ObjectCategories), the property groups each object has (relation
	/// ObjectPropertyGroups) and, for each group type, a contents table ObjectPropertyContents +
	/// GroupID with the object's Trl, the entry's ID and a column for each property (relation of the
	/// same name from PropertyGroup). The group and property types say how the report lays the
	/// contents out and which of them the settings offer to leave out.
	/// </summary>
	public class BaseReportDataSet : DataSet
	{
		/// <summary>
		/// Each field is created once and is the same instance that Tables holds and the matching
		/// property returns.
		/// </summary>
		private readonly CategoryDataTable category = new CategoryDataTable();
		private readonly DatabaseObjectDataTable databaseObject = new DatabaseObjectDataTable();
		private readonly PropertyGroupDataTable propertyGroup = new PropertyGroupDataTable();
		private readonly PropertyGroupTypeDataTable propertyGroupType = new PropertyGroupTypeDataTable();
		private readonly PropertyTypeDataTable propertyType = new PropertyTypeDataTable();
		private readonly PropertyGroupPropertiesDataTable propertyGroupProperties = new PropertyGroupPropertiesDataTable();

		public BaseReportDataSet()
		{
			DataSetName = "ReportDataSet";
			Tables.AddRange(new DataTable[] { category, databaseObject, propertyGroup, propertyGroupType, propertyType, propertyGroupProperties });
			// Relations.Add with a name and two columns also creates a unique constraint on the
			// parent column and a foreign key on the child. So a category must exist before any
			// object naming it, and an object before its property groups. A group type and a
			// property type must both exist before a PropertyGroupProperties row joins them.
			Relations.Add("ObjectCategories", category.Columns["CategoryID"], databaseObject.Columns["CategoryID"]);
			Relations.Add("ObjectPropertyGroups", databaseObject.Columns["Trl"], propertyGroup.Columns["Trl"]);
			Relations.Add("PropertyGroupTypeProperties", propertyGroupType.Columns["GroupID"], propertyGroupProperties.Columns["GroupID"]);
			Relations.Add("PropertyTypeGroupProperties", propertyType.Columns["PropertyID"], propertyGroupProperties.Columns["PropertyID"]);
		}

		public CategoryDataTable Category { get { return category; } }
		public DatabaseObjectDataTable DatabaseObject { get { return databaseObject; } }
		public PropertyGroupDataTable PropertyGroup { get { return propertyGroup; } }
		public PropertyGroupTypeDataTable PropertyGroupType { get { return propertyGroupType; } }
		public PropertyTypeDataTable PropertyType { get { return propertyType; } }
		public PropertyGroupPropertiesDataTable PropertyGroupProperties { get { return propertyGroupProperties; } }

		/// <summary>
		/// Adds a group type with its properties (in this order) and its contents table: Trl, ID for
		/// the identifying property, a column for each other property and its _link when the
		/// property carries a link.
		/// </summary>
		protected void AddPropertyGroupType(string groupID, string caption, string idPropertyID, bool included, params string[] propertyIDs)
		{
			// The group type's primary key rejects a second call with the same groupID here,
			// before Tables.Add would meet the duplicate table name.
			propertyGroupType.Rows.Add(groupID, caption, idPropertyID, included);
			// Columns added by name only are typed string.
			DataTable contents = Tables.Add("ObjectPropertyContents" + groupID);
			contents.Columns.Add("Trl");
			contents.Columns.Add("ID");
			// Example: properties ("Name", "Type") with idPropertyID "Name", where only Type
			// includes a link, give Order values 0 and 1 and the contents columns Trl, ID, Type,
			// Type_link.
			for (int order = 0; order < propertyIDs.Length; order++)
			{
				propertyGroupProperties.Rows.Add(groupID, propertyIDs[order], order);
				// The identifying property is held in ID rather than in a column of its own, but
				// its _link column is still added when it includes a link.
				if (propertyIDs[order] != idPropertyID)
					contents.Columns.Add(propertyIDs[order]);
				// Every listed property must already exist through AddPropertyType: otherwise the
				// row added above fails the foreign key, and FindByPropertyID would return null.
				if (propertyType.FindByPropertyID(propertyIDs[order]).IncludesLink)
					contents.Columns.Add(propertyIDs[order] + "_link");
			}
			// A group row's Trl is not unique over the groups, so the relation keeps no constraint.
			Relations.Add(new DataRelation(contents.TableName, propertyGroup.Columns["Trl"], contents.Columns["Trl"], false));
		}

		/// <summary>
		/// Values go in the column order of PropertyTypeDataTable, where PropertyID is the key, so
		/// a repeated propertyID fails on add.
		/// </summary>
		protected void AddPropertyType(string propertyID, string caption, int width, bool fixedWidth, bool alignRight, bool monoSpaced, bool includesLink, bool optional)
		{
			propertyType.Rows.Add(propertyID, caption, width, fixedWidth, alignRight, monoSpaced, includesLink, optional);
		}

		/// <summary>A table of typed rows, enumerable as them, keyed by its first columns.</summary>
		public abstract class ReportTable<TRow> : DataTable, IEnumerable<TRow> where TRow : DataRow
		{
			/// <summary>
			/// columns alternates name and type, for example "Trl", typeof(string), "GroupID",
			/// typeof(string). The first keyColumns columns become the primary key, which also
			/// makes them unique and non-null.
			/// </summary>
			protected ReportTable(string name, int keyColumns, params object[] columns)
				: base(name)
			{
				for (int i = 0; i < columns.Length; i += 2)
					Columns.Add((string)columns[i], (Type)columns[i + 1]);
				DataColumn[] key = new DataColumn[keyColumns];
				for (int i = 0; i < keyColumns; i++)
					key[i] = Columns[i];
				PrimaryKey = key;
			}

			protected TRow Find(object key)
			{
				// Returns null when no row has the key. A single value matches only a key of one
				// column, so the tables keyed on two columns offer no finder.
				return (TRow)Rows.Find(key);
			}

			protected override Type GetRowType()
			{
				// GetRowType, together with each table's NewRowFromBuilder, makes NewRow and
				// Rows.Add create TRow instances. That is what lets Find and the enumerator cast
				// rows to TRow.
				return typeof(TRow);
			}

			/// <summary>
			/// Enumerates Rows as TRow, so a table can be used directly in foreach over its typed
			/// rows.
			/// </summary>
			public IEnumerator<TRow> GetEnumerator()
			{
				foreach (TRow row in Rows)
					yield return row;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return GetEnumerator();
			}
		}

		public sealed class CategoryDataTable : ReportTable<CategoryRow>
		{
			public CategoryDataTable()
				: base("Category", 1, "CategoryID", typeof(string), "Enumeration", typeof(string), "Caption", typeof(string), "Introduction", typeof(string))
			{
			}

			public CategoryRow FindByCategoryID(string categoryID) { return Find(categoryID); }

			public CategoryRow AddCategoryRow(string categoryID, string enumeration, string caption, string introduction)
			{
				// Rows.Add takes values in column order and returns the created row, which is a
				// CategoryRow because of NewRowFromBuilder.
				return (CategoryRow)Rows.Add(categoryID, enumeration, caption, introduction);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new CategoryRow(builder); }
		}

		public sealed class CategoryRow : DataRow
		{
			internal CategoryRow(DataRowBuilder builder) : base(builder) { }

			/// <summary>
			/// Text columns that can be empty are read with as, so DBNull comes back as null.
			/// </summary>
			public string Enumeration { get { return this["Enumeration"] as string; } }
			public string Caption { get { return this["Caption"] as string; } }
			public string Introduction { get { return this["Introduction"] as string; } }
		}

		public sealed class DatabaseObjectDataTable : ReportTable<DatabaseObjectRow>
		{
			public DatabaseObjectDataTable()
				: base("DatabaseObject", 1, "Trl", typeof(string), "CategoryID", typeof(string), "Enumeration", typeof(string), "Caption", typeof(string), "Comment", typeof(string))
			{
			}

			public DatabaseObjectRow FindByTrl(string trl) { return Find(trl); }

			public DatabaseObjectRow AddDatabaseObjectRow(string trl, string categoryID, string enumeration, string caption, string comment)
			{
				return (DatabaseObjectRow)Rows.Add(trl, categoryID, enumeration, caption, comment);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new DatabaseObjectRow(builder); }
		}

		public sealed class DatabaseObjectRow : DataRow
		{
			internal DatabaseObjectRow(DataRowBuilder builder) : base(builder) { }

			/// <summary>
			/// Trl is the key column and never holds DBNull, so the direct cast always yields a
			/// string.
			/// </summary>
			public string Trl { get { return (string)this["Trl"]; } }
			public string Enumeration { get { return this["Enumeration"] as string; } }
			public string Caption { get { return this["Caption"] as string; } }
			public string Comment { get { return this["Comment"] as string; } }
		}

		public sealed class PropertyGroupDataTable : ReportTable<PropertyGroupRow>
		{
			/// <summary>
			/// Keyed on Trl and GroupID together, so an object can have many groups but each group
			/// type at most once.
			/// </summary>
			public PropertyGroupDataTable()
				: base("PropertyGroup", 2, "Trl", typeof(string), "GroupID", typeof(string))
			{
			}

			public PropertyGroupRow AddPropertyGroupRow(string trl, string groupID)
			{
				return (PropertyGroupRow)Rows.Add(trl, groupID);
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PropertyGroupRow(builder); }
		}

		public sealed class PropertyGroupRow : DataRow
		{
			internal PropertyGroupRow(DataRowBuilder builder) : base(builder) { }

			public string Trl { get { return (string)this["Trl"]; } }
			public string GroupID { get { return (string)this["GroupID"]; } }
		}

		public sealed class PropertyGroupTypeDataTable : ReportTable<PropertyGroupTypeRow>
		{
			public PropertyGroupTypeDataTable()
				: base("PropertyGroupType", 1, "GroupID", typeof(string), "Caption", typeof(string), "IDPropertyID", typeof(string), "Included", typeof(bool))
			{
			}

			public PropertyGroupTypeRow FindByGroupID(string groupID) { return Find(groupID); }

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PropertyGroupTypeRow(builder); }
		}

		public sealed class PropertyGroupTypeRow : DataRow
		{
			internal PropertyGroupTypeRow(DataRowBuilder builder) : base(builder) { }

			public string GroupID { get { return (string)this["GroupID"]; } }
			public string Caption { get { return this["Caption"] as string; } }
			public string IDPropertyID { get { return this["IDPropertyID"] as string; } }
			/// <summary>
			/// Included is cast directly; rows from AddPropertyGroupType always set it.
			/// </summary>
			public bool Included { get { return (bool)this["Included"]; } }
		}

		public sealed class PropertyTypeDataTable : ReportTable<PropertyTypeRow>
		{
			public PropertyTypeDataTable()
				: base("PropertyType", 1, "PropertyID", typeof(string), "Caption", typeof(string), "Width", typeof(int), "FixedWidth", typeof(bool),
					"AlignRight", typeof(bool), "MonoSpaced", typeof(bool), "IncludesLink", typeof(bool), "Optional", typeof(bool))
			{
			}

			public PropertyTypeRow FindByPropertyID(string propertyID) { return Find(propertyID); }

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PropertyTypeRow(builder); }
		}

		public sealed class PropertyTypeRow : DataRow
		{
			internal PropertyTypeRow(DataRowBuilder builder) : base(builder) { }

			public string PropertyID { get { return (string)this["PropertyID"]; } }
			public string Caption { get { return this["Caption"] as string; } }
			/// <summary>
			/// Width and the flags are cast directly, so each needs a value; AddPropertyType
			/// supplies all of them.
			/// </summary>
			public int Width { get { return (int)this["Width"]; } }
			public bool FixedWidth { get { return (bool)this["FixedWidth"]; } }
			public bool AlignRight { get { return (bool)this["AlignRight"]; } }
			public bool MonoSpaced { get { return (bool)this["MonoSpaced"]; } }
			public bool IncludesLink { get { return (bool)this["IncludesLink"]; } }
			public bool Optional { get { return (bool)this["Optional"]; } }

			public PropertyGroupPropertiesRow[] GetPropertyGroupPropertiesRows()
			{
				// Returns the group memberships of this property type through
				// PropertyTypeGroupProperties, converted to the typed row class.
				return Array.ConvertAll(GetChildRows("PropertyTypeGroupProperties"), row => (PropertyGroupPropertiesRow)row);
			}
		}

		public sealed class PropertyGroupPropertiesDataTable : ReportTable<PropertyGroupPropertiesRow>
		{
			/// <summary>
			/// Keyed on GroupID and PropertyID, so a property appears at most once in a group;
			/// Order keeps its index in the list given to AddPropertyGroupType.
			/// </summary>
			public PropertyGroupPropertiesDataTable()
				: base("PropertyGroupProperties", 2, "GroupID", typeof(string), "PropertyID", typeof(string), "Order", typeof(int))
			{
			}

			protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new PropertyGroupPropertiesRow(builder); }
		}

		public sealed class PropertyGroupPropertiesRow : DataRow
		{
			internal PropertyGroupPropertiesRow(DataRowBuilder builder) : base(builder) { }

			public string GroupID { get { return (string)this["GroupID"]; } }
			public string PropertyID { get { return (string)this["PropertyID"]; } }
			/// <summary>
			/// Returns the group type that owns this row; the relation's foreign key keeps that
			/// parent present.
			/// </summary>
			public PropertyGroupTypeRow PropertyGroupTypeRow { get { return (PropertyGroupTypeRow)GetParentRow("PropertyGroupTypeProperties"); } }
		}
	}
}
