/*
 * Lists the triggers of one schema with SHOW TRIGGERS and maps each result row to a TriggerTrl
 * child. The file also defines ColumnTypeTrl, a node that simply serves a trl collection handed to
 * it. Init builds the SQL objects, and the constructor binds the schema from the parsed location
 * as the query's single parameter.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using Quest.FastData;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// List of Triggers.
	/// </summary>
	public sealed class TriggerListTrl : SortedFilteredSqlTrl, ITrlImages, ITrlHelpTopic, ITrlListSource
	{
		[SQLTemplate("List triggers for all tables", "MySQL", null, "MySQL", "5.10", @"SHOW TRIGGERS FROM {{Quote(:f1)}}")]
		internal static Sql ListTriggerSql;
		[SQLTemplate("List triggers for all tables", "MySQL", null, "MySQL", "5.10", @"SHOW TRIGGERS FROM {{Quote(:f1)}} LIKE {{StringQuote(:f2)}}")]
		internal static Sql ListTableTriggerSql;
		
		public TriggerListTrl(string trl, IConnection conn, TrlParser parser)
			: base(parser, conn)
		{
			Sql = ListTriggerSql;

			this.Description = Global.GetString(typeof(TriggerListTrl), "Triggers");
			// The :f1 placeholder is filled from this one-element array, so a schema named shop
			// renders SHOW TRIGGERS FROM with shop quoted.
			Parameters = new object[] { parser.Schema };
			Name = Description;
		}

		public TriggerListTrl(string trl, IConnection conn)
			: this(trl, conn, new TrlParser(trl))
		{
		}


		/// <summary>
		/// Creates a new TriggerTrl
		/// </summary>
		/// <param name="row ">Row containing data</param>
		/// <returns>A new instance of TriggerTrl for the row.</returns>
		protected override ITrl CreateTrl(FastRow row)
		{
			// In SHOW TRIGGERS output, column 0 is the trigger name and column 2 is its table. The
			// child location is therefore Location/table/trigger, with each segment encoded.
			string uri = string.Format("{0}/{1}/{2}", Location, TrlParser.Encode(row[2]), TrlParser.Encode(row[0]));
			return new TriggerTrl(uri, Connection, row, new TrlParser(uri));
		}

		protected override object EncapsulateData(object data)
		{
			return new DBObjectLiveCache(this, data);
		}

		public static void Init()
		{
			// Fills the static Sql fields. Until it runs, ListTriggerSql is null, and the
			// constructor would assign null as Sql.
			ListTriggerSql = new Sql(typeof(TriggerListTrl), "ListTrigger", "List triggers for all tables", "SHOW TRIGGERS FROM {{Quote(:f1)}}", "MySQL", "5.10");
			ListTableTriggerSql = new Sql(typeof(TriggerListTrl), "ListTableTrigger", "List triggers for all tables", "SHOW TRIGGERS FROM {{Quote(:f1)}} LIKE {{StringQuote(:f2)}}", "MySQL", "5.10");
		}

		#region ITrlicon Members

		public int ImageIndex
		{
			get { return 113; }
		}

		public int SelectedImageIndex
		{
			get { return ImageIndex; }
		}

		public int StateImageIndex
		{
			get { return -1; }
		}

		#endregion

		#region ITrlHelpTopic Members

		public string HelpTopic
		{
			get { return @"Triggers\Triggers.htm"; }
		}

		public string HelpFile
		{
			get { return "TS10.chm"; }
		}

		#endregion

		#region ITrlListSource Members

		public bool Sources
		{
			get { return true; }
		}

		#endregion

		#region IConnectionTrl_old Members

		public string Caption
		{
			get { return Name; }
		}

		#endregion

		#region IDeeablemTrl Members

		public string DeeperTrlLocation
		{
			get { return null; }
		}

		#endregion
	}


	/// <summary>
	/// List view of string descriptions for all datatypes.
	/// </summary>
	public sealed class ColumnTypeTrl : BaseTrl, ITrlList
	{
		/// <summary>
		/// Holds the collection supplied by the creator. GetTrls returns this same instance every
		/// time, so later changes to it are visible to callers.
		/// </summary>
		TrlCollection trls;
		public ColumnTypeTrl(TrlCollection trls, string uri, IConnection conn)
			: base(uri, conn)
		{
			this.trls = trls;
		}

		#region ITrlList Members

		public TrlCollection GetTrls()
		{
			return trls;
		}

		#endregion
	}
}
