/*
 * Builds the "Information" node for a MySQL table or view, which runs SHOW TABLE STATUS and shows
 * the result as grouped rows in a vertical grid. Init must run before CreateTrl, since CreateTrl
 * copies tableStatusSql, which is null until then.
 */
using System;
using System.Windows.Forms;
using Quest.FastData;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Grid;
using Quest.Toad.Grid.Vertical;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.MySQL.Trl {
    /// <summary>
    /// Summary description for TableInfoTrl.
    /// </summary>
    public static class TableInfoTrl {
        /// <summary>
        /// Shared by every node CreateTrl makes; assigned only in Init.
        /// </summary>
        private static Sql tableStatusSql;

        public static Control CreateControl(ShowTrl trl, Control oldControl) {
			// Categories and fields are cleared first, so the view holds only what is added below.
			BasePropertyViewControl view = BasePropertyViewControl.CheckControl(trl, oldControl);
			view.Categories.Clear();
			view.Fields.Clear();
			VerticalGridCategory gen = view.Categories.Add(Global.GetString(typeof(TableInfoTrl), "General"));
			VerticalGridCategory stat = view.Categories.Add(Global.GetString(typeof(TableInfoTrl), "Statistics"));
			VerticalGridCategory time = view.Categories.Add(Global.GetString(typeof(TableInfoTrl), "Times"));
			view.DefaultCategory = gen;
			// Avg_row_length and Max_data_length are added under the Rows field, not straight
			// under Statistics.
			VerticalGridField rows = view.Fields.Add("Rows", stat);
			view.Fields.Add("Avg_row_length", rows);
			view.Fields.Add("Max_data_length", rows);
			view.Fields.Add("Data_length", stat);
			view.Fields.Add("Data_free", stat);
			view.Fields.Add("Create_time", time);
			view.Fields.Add("Update_time", time);
			view.Fields.Add("Check_time", time);
			view.Fields.Add("Name", gen);
			view.Fields.Add("Engine", gen, "Version");
			view.Trl = trl;
            return view;
        }

        public static ITrl CreateTrl(string uri, IConnection conn, string description) {
            ShowTrl trl = new ShowTrl(uri, conn, new ShowTrlCallback(CreateControl));
			TrlParser parser = new TrlParser(uri);
			trl.HelpFile = "TS10.chm";
			if (parser.Type == "VIEW") {
				trl.HelpTopic = @"Views\Views.htm";
			} else {
				trl.HelpTopic = @"Tables\Tables.htm";
			}
			trl.Name = Global.GetString(typeof(TableInfoTrl), "Information");
			trl.Sql = tableStatusSql;
			trl.Description = description;
			// These fill the two placeholders in order: the schema goes into Quote(?) and the
			// object name into LIKE.
			trl.Parameters = new object[] {parser.Schema, parser.DatabaseObject};
			return trl;
        }

        public static void Init() {
			// The statement's schema name is quoted, while the table name is matched as a LIKE
			// pattern.
			tableStatusSql = new Sql(typeof(TableInfoTrl), "TableInfo", "Information about a table", "SHOW TABLE STATUS FROM {{Quote(?)}} LIKE ?", "MySQL", "3.23");
        }
    }
}
