/*
 * The tables, or the views, of one schema are listed; views are chosen when the parsed type is
 * "VIEW". From MySQL 5.0.2 the list comes from information_schema, or from SHOW FULL TABLES when
 * no filter and no count are asked for. Older servers use SHOW TABLE STATUS with a LIKE pattern.
 * Each row becomes a TableTrl with an image picked from the storage engine and, when present, the
 * table comment. Fetched data is wrapped in a TableListCache. Init registers both statement
 * variants on the shared CommonSql.ListTables.
 */
using System;
using System.Data;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Filter;
using Quest.Toad.MySQL.Filter;
using Quest.Toad.MySQL.LiveCache;

namespace Quest.Toad.MySQL.Trl
{
	public class TableListTrl : FilteredSqlTrl, ITrlImages, ITrlHelpTopic, ITrlListSource, ITrlHasColumnList
	{
		private const int TableImageIndex = 111;
		private const int ViewImageIndex = 115;

		private bool needtype = true;
		public bool NeedType
		{
			get	{ return needtype; }
			set	{ needtype = value; }
		}

		public TableListTrl(string trl, TrlParser parser, IConnection conn)
			: base(trl, conn)
		{
			Sql = CommonSql.ListTables;
			// From 5.0.2 the second parameter is a raw comparison fragment, which the 5.0.2
			// statement inserts unquoted after table_type. For example, views give table_type =
			// 'VIEW'. Older servers get two slots, and CreateAdapter overwrites the last one with
			// the LIKE pattern.
			if (conn.Version >= new DatabaseVersion("5.0.2"))
			{
				if (Views)
					Parameters = new object[] { parser.Schema, "= 'VIEW'", null };
				else
					Parameters = new object[] { parser.Schema, "!= 'VIEW'", null };
			}
			else
			{
				Parameters = new object[] { parser.Schema, null };
			}

			Description = Global.GetString(typeof(TableListTrl),
				Views ? "Views {0}" : "Tables {0}", parser.Schema);
		}

		protected virtual bool Views
		{
			get { return Parser.Type == "VIEW"; }
		}

		public TableListTrl(string trl, IConnection conn)
			: this(trl, new TrlParser(trl), conn)
		{
		}

		/// <summary>
		/// TableFilterInfo is offered only from 5.0.2, matching the information_schema statement
		/// that has a filter slot.
		/// </summary>
		public override Type FilterInfoType
		{
			get
			{
				if (Connection.Version >= new DatabaseVersion("5.0.2"))
					return typeof(TableFilterInfo);
				return base.FilterInfoType;
			}
		}

		protected override ToadDataAdapter CreateAdapter(IDbConnection connection, FilterInfo filterInfo, bool onlyCount)
		{
			if (Connection.Version >= new DatabaseVersion("5.0.2"))
			{
				// With no filter and no count, the list is read with SHOW FULL TABLES. Views keep
				// only Table_Type 'VIEW'; tables keep base tables together with system and virtual
				// views.
				if (!onlyCount && (filterInfo == null || filterInfo.Unfiltered))
				{
					return (ToadDataAdapter)Connection.Adapter(connection,
						Views
						? "SHOW FULL TABLES FROM {{Quote(?)}} WHERE Table_Type = 'VIEW'"
						: "SHOW FULL TABLES FROM {{Quote(?)}} WHERE Table_Type IN ('BASE TABLE', 'SYSTEM VIEW', 'VIRTUAL VIEW')",
						(object[])Parameters);
				}
				else
				{
					return base.CreateAdapter(connection, filterInfo, onlyCount);
				}
			}
			else
			{
				// "%" matches every name. A filter that is empty or inverted leaves it unchanged,
				// so an inverted filter lists everything.
				string str = "%";

				if (filterInfo is SimpleFilterInfo)
				{
					SimpleFilterInfo sfi = (SimpleFilterInfo)filterInfo;

					if (!sfi.Unfiltered && !sfi.InvertSelection)
						str = sfi.LikePattern;
				}

				((object[])this.Parameters)[((object[])this.Parameters).Length - 1] = str;

				// In count mode the statement is rewritten by ReplaceCount. The parameter array
				// written above is the shared Parameters object, modified in place.
				string sql = this.Statement;

				if (onlyCount)
					sql = ReplaceCount(sql);

				return (ToadDataAdapter)((Connection)Connection).Adapter(connection, sql, (object[])this.Parameters);
			}
		}

		protected override object EncapsulateData(object data)
		{
			return new TableListCache(this, data);
		}

		public override string Name
		{
			get
			{
				return Views ? Global.GetString(typeof(TableListTrl), "Views") :
					Global.GetString(typeof(TableListTrl), "Tables");
			}
		}

		/// <summary>
		/// Picks a tree image from the engine in column 1. Rows with fewer than three columns, or a
		/// null engine, get the plain table image, and so does any engine name not matched below.
		/// The name is lowercased first. For example, "MRG_MyISAM" contains "mrg" and gets the
		/// Merge image, and "NDBCLUSTER" starts with "ndb" and gets the NDB image.
		/// </summary>
		public static int DecodeType(IConnection connection, FastRow row)
		{
			if (row.ItemArray.Length < 3 || row.IsNull(1))
				return TableImageIndex;

			string type = MySQLConnection.DecodeRaw(connection, row, 1);

			int imgIndex = TableImageIndex;
			if (!string.IsNullOrEmpty(type))
			{
				type = type.ToLower();
				if ((type.IndexOf("mrg") >= 0 || type == "merge"))
				{
					imgIndex = MySQLImageList.Merge;
				}
				else if (type == "bdb")
				{
					imgIndex = MySQLImageList.BDB;
				}
				else if (type == "falcon")
				{
					imgIndex = MySQLImageList.Falcon;
				}
				else if (type == "heap")
				{
					imgIndex = MySQLImageList.Heap;
				}
				else if (type == "innodb")
				{
					imgIndex = MySQLImageList.InnoDB;
				}
				else if (type == "isam")
				{
					imgIndex = MySQLImageList.ISAM;
				}
				else if (type == "memory")
				{
					imgIndex = MySQLImageList.Memory;
				}
				else if (type == "myisam")
				{
					imgIndex = MySQLImageList.MyISAM;
				}
				else if (type.StartsWith("ndb"))
				{
					imgIndex = MySQLImageList.NDB;
				}
				else if (type == "archive")
				{
					imgIndex = MySQLImageList.ARCHIVE;
				}
				else if (type == "view")
				{
					imgIndex = ViewImageIndex;
				}
			}

			return imgIndex;
		}

		protected override ITrl CreateTrl(FastRow row)
		{
			// Views always get the view image without decoding an engine.
			int imgIndex = Views ? ViewImageIndex : DecodeType(Connection, row);

			string comment = null;

			bool hasComment = false;
			object[] itemArray = row.ItemArray;
			// Before 5.0, no view node is built, and the comment is taken from the last column
			// whenever a row has more than two columns.
			if (Connection.Version < new DatabaseVersion("5.0"))
			{
				if (Views)
					return null;

				if (itemArray.Length > 2)
				{
					comment = MySQLConnection.DecodeRaw(Connection, row, itemArray.Length - 1);
					hasComment = true;
				}
			}
			else
			{
				// From 5.0 only tables take the last column as a comment.
				if (itemArray.Length > 2 && !Views)
				{
					comment = MySQLConnection.DecodeRaw(Connection, row, itemArray.Length - 1);
					hasComment = true;
				}
			}

			// The node name comes from column 0 and is appended to Location. The comment overload
			// is used only when a comment column was read.
			if (hasComment)
				return new TableTrl(imgIndex,
					Location + "/" + MySQLConnection.DecodeRaw(Connection, row, 0),
					comment, Connection);

			return new TableTrl(imgIndex,
				Location + "/" + MySQLConnection.DecodeRaw(Connection, row, 0),
				Connection);
		}

		public override void InvalidateCache()
		{
			// Sql is reset to the list statement before invalidating, because ConnectionType
			// compares Sql against it.
			Sql = CommonSql.ListTables;
			base.InvalidateCache();
		}

		public override ConnectionType ConnectionType
		{
			get
			{
				// During background processing, any statement other than the list query asks for a
				// long connection, and the list query asks for a background one.
				if (BackgroundProcessing)
				{
					if (Sql != CommonSql.ListTables)
						return ConnectionType.Long;
					return ConnectionType.Background;
				}
				return base.ConnectionType;
			}
		}

		public static void Init()
		{
			// The 3.12 form takes the schema and a LIKE pattern. The 5.0.2 form reads the schema
			// from :f1 and the type comparison from :f2.
			CommonSql.ListTables.Add(
				"SHOW TABLE STATUS FROM {{Quote(?)}} LIKE {{StringQuote(?)}}",
				"MySQL", "3.12");
			CommonSql.ListTables.Add(
				"SELECT {{Count(Start)}} table_name, table_comment {{Count(End)}} FROM information_schema.tables WHERE table_schema = :f1 AND table_type {{Unquote(:f2)}}{{Filter}} {{Count(Start)}} ORDER BY table_name {{Count(End)}}",
				"MySQL", "5.0.2");
		}

		public int ImageIndex
		{
			// Views and tables each use one fixed node image, whatever their engine.
			get { return Views ? ViewImageIndex : TableImageIndex; }
		}

		public int SelectedImageIndex
		{
			get { return ImageIndex; }
		}

		public int StateImageIndex
		{
			// -1 shows no state image.
			get { return -1; }
		}

		public string HelpTopic
		{
			get { return Views ? @"Views\Views.htm" : @"Tables\Tables.htm"; }
		}

		public string HelpFile
		{
			get { return "TS10.chm"; }
		}

		public bool Sources
		{
			// Only a view list reports Sources as true.
			get { return Views; }
		}

		public string Caption
		{
			get { return Name; }
		}

		public string DeeperTrlLocation
		{
			get { return null; }
		}

		public bool HasColumnList
		{
			get { return true; }
		}
	}
}
