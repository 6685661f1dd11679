/*
 * Shows the triggers of one table in a grid, using TriggerListTrl's table trigger SQL with the
 * schema and table taken from this node's location. Each grid row becomes a child named by its
 * first column, and that child links to a TriggerTrl. Once the grid's columns are populated, a
 * static handler removes the third column when there are more than three.
 */
using System;
using System.Text;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.FastData;
using Quest.Toad.Util;
using Quest.Toad.Grid;

namespace Quest.Toad.MySQL.Trl
{
    /// <summary>
    /// Trl used to show triggers in a view.
    /// </summary>
    public sealed class TriggerViewTrl : ShowListTrl
    {
        /// <summary>
        /// Trls used to show triggers in view.
        /// </summary>
        /// <param name="description"></param>
        /// <param name="trl"></param>
        /// <param name="connection"></param>
        public TriggerViewTrl(string description, string trl, IConnection connection)
			: base(trl, connection, new ShowTrlCallback(CreateControl), new CreateTrlCallback(CreateChildTrl))
        {
			TrlParser parser = new TrlParser(this);
			HelpFile = "TS10.chm";
			HelpTopic = @"Tables\Tables.htm";

			Name = Global.GetString(typeof(TriggerViewTrl), "Triggers");
            Sql = TriggerListTrl.ListTableTriggerSql;

			Description = description;
			// The schema comes before the table here, which is the reverse of the index view's
			// parameter order.
			Parameters = new object[] { parser.Schema, parser.DatabaseObject };
		}

        /// <summary>
        /// Create trl.
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="conn"></param>
        /// <param name="description"></param>
        /// <returns></returns>
        public static ITrl CreateTrl(string uri, IConnection conn, string description)
        {
            return new TriggerViewTrl(description, uri, conn);
        }

        /// <summary>
        /// Create control 
        /// </summary>
        /// <param name="trl"></param>
        /// <param name="oldControl"></param>
        /// <returns></returns>
        public static System.Windows.Forms.Control CreateControl(ShowTrl trl, System.Windows.Forms.Control oldControl)
        {
            Quest.Toad.Dov.BaseGridViewControl control = Quest.Toad.Dov.BaseGridViewControl.CheckControl(trl, oldControl, new CreateTrlCallback(CreateChildTrl));
			// Only a newly created control is subscribed, so a reused control does not get the
			// handler a second time.
			if (control != oldControl)
			{
				control.Grid.ColumnsPopulated += new EventHandler(Grid_ColumnsPopulated);
			}
            control.Trl = trl;
            return control;
        }

		static void Grid_ColumnsPopulated(object sender, EventArgs e)
		{
			ToadGridControl grid = (ToadGridControl)sender;
			// With three or fewer columns nothing is removed. With four or more, the column at
			// index 2 goes.
			if (grid.CurrentView.Columns.Count > 3)
			{
				grid.CurrentView.Columns.RemoveAt(2);
			}
		}


		private static ITrl CreateChildTrl(ITrl parent, FastRow row)
		{
			// The child's location is this node plus the encoded first-column value, which is also
			// used as the trigger name.
			return new ChildTrl(row, parent.Location + "/" + TrlParser.Encode(row[0]), row[0].ToString(), parent.Connection);
		}
		private sealed class ChildTrl : BaseTrl, ITrlObjectLink
		{
			string triggerName;
			FastRow row;
			public ChildTrl(FastRow row, string trl, string triggerName, IConnection connection)
				: base(trl, connection)
			{
				// The row is kept and passed on to the TriggerTrl built in GetLinkObjectTrl.
				this.row = row;
				this.triggerName = triggerName;
			}
			#region ITrlObjectLink Members

			public ITrl GetLinkObjectTrl()
			{
				// Unlike the index link, the location is always retyped to TRIGGER, with the
				// trigger name as its only extra segment, so a link is always returned.
				TrlParser p = new TrlParser(Location);
				p.Type = "TRIGGER";
				p.Extra = new string[] { triggerName };
				return new TriggerTrl(p.Trl, Connection,row,p);
			}

			#endregion
		}

    }
}
