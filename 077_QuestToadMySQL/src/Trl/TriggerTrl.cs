/*
 * Represents one MySQL trigger, located by schema, table and trigger name, where the trigger name
 * is the first extra part of the location. Its data is a one-row table, either built from the row
 * given by the listing code or fetched with TriggerListTrl's per-table query and filtered by name.
 * It exposes two child nodes, properties and script, which read that data through the parent. From
 * the same row it builds a DROP TRIGGER statement and a rebuilt CREATE TRIGGER statement.
 */
using System;
using System.Text;
using System.Data;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.MySQL.Trl
{
    public sealed class TriggerTrl : ObjectTrl, ITrlDrop, ITrlSource
    {
        /// <summary>
        /// Row supplied at construction. While set, it is returned in place of the cached data.
        /// InvalidateCache clears it, so the next read goes to the server.
        /// </summary>
        private FastData.FastTable table;

        public TriggerTrl(string trl, IConnection connection, FastData.FastRow row, TrlParser parser)
            : base(trl, connection)
        {
            ImageIndex = 113;
            Description = Global.GetString(typeof(TriggerTrl), "Trigger {0}.{1}.{2}", parser.Schema, parser.DatabaseObject, parser.Extra[0]);
            // Builds a one-row table with the list row's columns and values.
            table = row.Table.Clone();
            table.AddRowAccepted(row.ItemArray);
        }

        public TriggerTrl(string trl, IConnection connection)
            : base(trl, connection)
        {
            TrlParser parser = new TrlParser(this);
            ImageIndex = 113;
            Description = Global.GetString(typeof(TriggerTrl), "Trigger {0}.{1}.{2}", parser.Schema, parser.DatabaseObject, parser.Extra[0]);
        }

        protected override object GenerateData
        {
            get
            {
                TrlParser parser = new TrlParser(this);
                // The query returns every trigger on the table, and rows whose column 0 differs
                // from the trigger name are removed; triggers t1 and t2 with this node named t2
                // leave only the t2 row.
                FastData.IFastDataAdapter adapter = Connection.Adapter(TriggerListTrl.ListTableTriggerSql.String(Connection), parser.Schema, parser.DatabaseObject);
                FastData.FastTable table = new FastData.FastTable();
                adapter.Fill(table);

                foreach (FastData.FastRow row in new IterIsolate(table.Rows))
                {
                    if (row[0].ToString() != parser.Extra[0])
                    {
                        table.Rows.Remove(row);
                    }
                }

                return table;
            }
        }

        public override object Data
        {
            get
            {
                if (table != null)
                {
                    return table;
                }
                return base.Data;
            }
        }

        /// <summary>
        /// Dropping the preloaded row makes the next Data read fall through to base data, which
        /// regenerates.
        /// </summary>
        public override void InvalidateCache()
        {
            table = null;
            base.InvalidateCache();
        }

        public override TrlCollection GetTrls()
        {

            // Both children append a fixed suffix to this location and hold a reference to this
            // node.
            return new TrlCollection(
                    new ITrl[] {
                    new PropertyTrl(this, Location + "/PROPERTIES", Connection),
                    new SourceTrl(this, Location + "/SOURCE", Connection)
                });
        }

        #region Property

        /// <summary>
        /// Cached node whose data is the trigger's Data, shown in a property view. Processing is
        /// always false, and the BackgroundProcessing setter ignores its value.
        /// </summary>
        private class PropertyTrl : CachedTrl, ITrlShowExtended, ITrlShow, ITrlUpdate, ITrlHelpTopic
        {
            protected TriggerTrl parent;

            public PropertyTrl(TriggerTrl parent, string location, IConnection conn)
                : base(location, conn)
            {
                this.parent = parent;
                Name = Global.GetString(typeof(TriggerTrl), "Properties");
            }

            protected override object GenerateData
            {
                get
                {
                    return parent.Data;
                }
            }

            #region ITrlShowExtended Members

            public virtual System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
            {
                // Takes the view from CheckControl with the previous control, then points it at
                // this node.
                Quest.Toad.Dov.BasePropertyViewControl ctrl = Quest.Toad.Dov.BasePropertyViewControl.CheckControl(this, previous);
                ctrl.Trl = this;
                return ctrl;
            }

            public System.Windows.Forms.Control Show()
            {
                return Show(null);
            }

            public bool Processing
            {
                get
                {
                    return false;
                }
            }

            public bool BackgroundProcessing
            {
                get
                {
                    return false;
                }
                set
                {
                }
            }

            #endregion

            #region ITrlHelpTopic Members
            public virtual string HelpTopic
            {
                get { return @"Triggers\Triggers.htm"; }
            }

            public string HelpFile
            {
                get { return "TS10.chm"; }
            }
            #endregion
        }
        #endregion

        #region Source
        /// <summary>
        /// Reuses the property node's data and help file, but shows a script view and exposes the
        /// parent's rebuilt CREATE statement.
        /// </summary>
        private sealed class SourceTrl : PropertyTrl, ITrlSource
        {
            public SourceTrl(TriggerTrl parent, string location, IConnection conn)
                : base(parent, location, conn)
            {
                Name = Global.GetString(typeof(TriggerTrl), "Script");
            }

            public override System.Windows.Forms.Control Show(System.Windows.Forms.Control previous)
            {
                return MySQL.Dov.ScriptViewControl.CreateControl(this, previous);
            }

            #region ITrlSource Members

            public string Source
            {
                get
                {
                    return parent.Source;
                }
            }

            public string RecreateSource
            {
                get
                {
                    return Source;
                }
            }

            #endregion

            #region ITrlHelpTopic Members

            public override string HelpTopic
            {
                get
                {
                    return "Script.htm";
                }
            }

            #endregion
        }

        #endregion

        /// <summary>
        /// Doubles backticks for use inside a backtick-quoted identifier, e.g. a`b becomes a``b.
        /// </summary>
        private static string QuoteIdentifier(string value)
        {
            return value == null ? null : value.Replace("`", "``");
        }

        #region ITrlDrop Members

        public string GetDropSql(object options)
        {
            TrlParser parser = new TrlParser(this);
            // The table is not part of the statement; schema shop and trigger trg1 give DROP
            // TRIGGER `shop`.`trg1`;
            return string.Format("DROP TRIGGER `{0}`.`{1}`;", QuoteIdentifier(parser.Schema), QuoteIdentifier((string) parser.Extra[0]));
        }

        public ITrl[] GetDropExtraTrls(object options)
        {
            return null;
        }

        #endregion

        #region ITrlSource Members

        /// <summary>
        /// Rebuilds the statement from the first data row: column 4 gives the timing, column 1 the
        /// event and column 3 the body. The table name comes from TrlScheme.ObjectName.
        /// </summary>
        public string Source
        {
            get
            {
                StringBuilder sb = new StringBuilder();

                TrlParser parser = new TrlParser(this);

                sb.Append("CREATE");
                FastData.FastTable tbl = (FastData.FastTable)Data;
                FastData.FastRow row = tbl.Rows[0];
                if (tbl.Columns.Contains("Definer"))
                {
                    sb.Append(" DEFINER=`");
                    // Splitting on "@" quotes user and host separately, so root@localhost becomes
                    // DEFINER=`root`@`localhost`.
                    sb.Append(((string)(row["Definer"])).Replace("@", "`@`"));
                    sb.Append("`");
                }
                sb.Append(" TRIGGER `");
                sb.Append(parser.Schema);
                sb.Append("`.`");
                sb.Append(parser.Extra[0]);
                sb.Append("` ");
                sb.Append(row[4]);//Timing
                sb.Append(" ");
                sb.Append(row[1]);//Event
                sb.Append(" ON ");
                sb.Append(TrlScheme.ObjectName(this));
                sb.Append(" FOR EACH ROW\n");
                sb.Append(row[3]);//Statement
                sb.Append(";");

                return sb.ToString();
            }
        }

        public string RecreateSource
        {
            get
            {
                return Source;
            }
        }

        #endregion
    }
}
