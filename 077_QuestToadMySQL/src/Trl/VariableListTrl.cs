/*
 * Serves MySQL server variables and status values as a list node with one child node per entry,
 * and both kinds are this same class. A location whose type is VARIABLE lists SHOW SESSION
 * VARIABLES; any other type lists SHOW STATUS. A Schema segment marks a single entry and holds its
 * name. Entry nodes keep their value string and a parent list node, return no Data or children,
 * and show the parent's view. ChangeValue sets a session variable and invalidates the list's
 * cache, and GenerateConfig writes all variables as name = 'value' lines into a new editor.
 */
using System;
using System.Text;

using System.Windows.Forms;
using DevExpress.XtraBars;

using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Cache;
using Quest.Toad.Db;
using Quest.Toad.Dov;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.MySQL.Dov;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;

namespace Quest.Toad.MySQL.Trl
{
	/// <summary>
	/// List of variables.
	/// </summary>
	public sealed class VariableListTrl : SqlTrl, ITrlType, ITrlShowExtended, ITrlShow, ITrlImages, ITrlHelpTopic, ITrlExtraColumns, ITrlUpdate
	{
		// variable  name value
		[SQLTemplate("List variables on a server instance", "MySQL", null, "MySQL", "3.0", @"SHOW {{Unquote(?)}} VARIABLES")]
		private static Sql ListVariableSql;
		[SQLTemplate("List status on a server instance", "MySQL", null, "MySQL", "3.0", @"SHOW STATUS")]
		private static Sql ListStatusSql;
		[SQLTemplate("Change the value of a variable", "MySQL", null, "MySQL", "3.0", @"SET {{Unquote(?)}} {{Unquote(?)}}=?")]
		private static Sql ChangeVariableSql;

		/// <summary>
		/// Value text of an entry node. It is null for list nodes, which makes ExtraColumns return
		/// null.
		/// </summary>
		private string value;
		private string type;
		/// <summary>
		/// List node that owns the query and the cache. It is null on the list node itself.
		/// </summary>
		private VariableListTrl parent;

		public VariableListTrl(string trl, string value, IConnection conn)
			: this(null, trl, value, conn)
		{
		}

		private VariableListTrl(VariableListTrl parent, string trl, string value, IConnection conn)
			: base(trl, conn)
		{
			this.parent = parent;
			TrlParser tmpParser = new TrlParser(trl);
			if (tmpParser.Type == "VARIABLE")
			{
				Sql = ListVariableSql;
				// Setting Type also sets the query parameter, so the template renders SHOW SESSION
				// VARIABLES.
				Type = "SESSION";

				if (tmpParser.Schema != null)
					Description = Global.GetString(typeof(VariableListTrl), "Variable {0}", tmpParser.Schema);
				else
					Description = Global.GetString(typeof(VariableListTrl), "Variables");
			}
			else
			{
				Sql = ListStatusSql;

				if (tmpParser.Schema != null)
					Description = Global.GetString(typeof(VariableListTrl), "Status {0}", tmpParser.Schema);
				else
					Description = Global.GetString(typeof(VariableListTrl), "Status");
			}

			this.value = value;

			// Clear out the unnecessary data
			if (tmpParser.Schema != null && parent == null)
			{
				// An entry created from a location alone gets a parent list node, built from the
				// same location with the name removed. Entries made by CreateTrl already pass
				// their parent in.
				tmpParser.Schema = null;

				// Retrieve the shared parent cache
				this.parent = new VariableListTrl(tmpParser.ToString(), null, conn);
			}
		}

        protected override object EncapsulateData(object data)
        {
            return new DBObjectLiveCache(this, data);
        }

		public override object Data
		{
			// Only the list node queries; entry nodes return null, so they never run the SQL.
			get { if (parent != null) return null; return base.Data; }
		}

		#region ITrlType Members

		public string Type
		{
			get { return type; }
			set
			{
				this.type = value;
				Parameters = new object[] { type };
			}
		}

		#endregion

		public override string Name
		{
			get
			{
				TrlParser tmpParser = new TrlParser(Location);
				if (tmpParser.Schema == null)
					if (tmpParser.Type == "VARIABLE")
						return Global.GetString(typeof(VariableListTrl), "Variables");
					else
						return Global.GetString(typeof(VariableListTrl), "Status");
				else
					return base.Name;
			}
		}

		protected override ITrl CreateTrl(FastRow row)
		{
			// Column 0 holds the name and column 1 the value, which may arrive as a string, a
			// UTF-8 byte array or another object. For example, a row (autocommit, ON) yields child
			// Location/autocommit with value ON.
			object o = row[1];
            string sValue = o as string;
            if (sValue == null)
            {
                byte[] buff = o as byte[];
                if (buff != null)
                    sValue = Encoding.UTF8.GetString(buff);
                else if (o != null)
                    sValue = o.ToString();
            }

            return new VariableListTrl(this, Location + "/" + TrlParser.Encode(row[0]), sValue, Connection);
		}

		public override TrlCollection GetTrls()
		{
			TrlParser tmpParser = new TrlParser(Location);
			if (tmpParser.Schema == null)
				return base.GetTrls();
			else
				// Don't cache variables
				return new TrlCollection();
		}

		public static void ChangeValue(object sender, ITrl[] trls)
		{
			foreach (ITrl trl in trls)
			{
				VariableListTrl variable = trl as VariableListTrl;
				if (variable != null)
				{
					TrlParser tmpParser = new TrlParser(trl);
					// Only VARIABLE entry nodes are editable. Status entries and list nodes in the
					// selection are ignored, and a cancelled prompt (null) changes nothing.
					if (tmpParser.Schema != null && tmpParser.Type == "VARIABLE")
					{
                        string newval = LineInputForm.Show(Global.GetString(typeof(VariableListTrl), "Enter new value"), Global.GetString(typeof(VariableListTrl), "New value for {0}", tmpParser.Schema), variable.value);
						if (newval != null)
						{
							try
							{
								// Runs SET with the entry's type and name, and with the new value
								// filling the last placeholder, e.g. SET SESSION name=value. On
								// success it updates the stored value and invalidates the list's
								// cache.
								trl.Connection.Execute(ChangeVariableSql.String(trl.Connection), variable.Type, tmpParser.Schema, newval);
                                variable.value = newval;
                                (variable.parent ?? variable).InvalidateCache();
							}
							catch (Exception exc)
							{
                                // A failure is rethrown as an InformationException, which ends the
                                // loop, so variables later in the selection are not attempted.
                                throw new InformationException(Confirmations.None, System.Drawing.SystemIcons.Information, Global.GetString(typeof(VariableListTrl), "Variable {0} could not be changed.", tmpParser.Schema), exc);
							}
						}
					}
				}
			}
		}

		public static void GenerateConfig(object sender, ItemClickEventArgs e)
		{
			UIActionEntry act = UIActionEntry.GetUIActionEntry(e.Item);
			if (act != null)
			{
				object ctrl = act.Instance;
				IConnectionControl connCtrl = ctrl as IConnectionControl;
				if (connCtrl != null)
				{
					IConnection conn = connCtrl.Connection;
					StringBuilder sb = new StringBuilder();

					// The foreach casts every item ListTypes returns to VariableListTrl. Each line
					// takes the name from the entry's Schema and the stored value, written as name
					// = 'value'.
					foreach (VariableListTrl trl in TrlScheme.ListTypes(false, conn, "VARIABLE", null))
					{
						TrlParser tmpParser = new TrlParser(trl.Location);
						sb.Append(tmpParser.Schema);
						sb.Append(" = '");
						sb.Append(trl.value);
						sb.Append("'\n");
					}

					Editor.EditorForm ef = new Editor.EditorForm();
					Global.MainForm.AddDocument(ef);
					ef.Editor.Text = sb.ToString();
				}
			}
		}

		#region ITrlInSchema Members

		public bool InSchema
		{
			get { return false; }
		}

		#endregion

		#region ITrlInFolder Members

		public string ParentDescription
		{
			get { return null; }
		}

		public string SubFolder
		{
			get { return null; }
		}

		#endregion
		public static void Init()
		{
			// Builds the three static Sql objects that the constructor and ChangeValue read; they
			// stay null until this runs.
			ListVariableSql = new Sql(typeof(VariableListTrl), "ListVariable", "List variables on a server instance", "SHOW {{Unquote(?)}} VARIABLES", "MySQL", "3.0");
			ListStatusSql = new Sql(typeof(VariableListTrl), "ListStatus", "List status on a server instance", "SHOW STATUS", "MySQL", "3.0");
            ChangeVariableSql = new Sql(typeof(VariableListTrl), "ChangeVariable", "Change the value of a variable", "SET {{Unquote(?)}} {{Unquote(?)}}=?", "MySQL", "3.0");
		}

		#region ITrlShowExtended Members

	    public System.Windows.Forms.Control Show()
	    {
            // Entry nodes show their parent's view, so the whole list appears whichever node is
            // chosen.
            return VariableViewControl.CreateControl((parent ?? this), null);
	    }

	    public System.Windows.Forms.Control Show(Control control)
        {
            return VariableViewControl.CreateControl((parent ?? this), control);
        }

		#endregion

		#region ITrlImages Members

		public int ImageIndex
		{
			get { return 13; }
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
			get
			{
				TrlParser tmpParser = new TrlParser(this.Location);
				// Only list nodes have a help topic; entry nodes return null.
				if (tmpParser.Schema == null)
					if (tmpParser.Type == "VARIABLE")
						return @"Variables\Variables.htm";
					else
						return @"Status\Status.htm";
				else
					return null;
			}
		}

		public string HelpFile
		{
			get { return "TS10.chm"; }
		}

		#endregion

		#region ITrlExtraColumns Members

		public System.Collections.Generic.List<TrlExtraColumnValue> ExtraColumns
		{
			get
			{
				if (this.value == null)
					return null;
				return new System.Collections.Generic.List<TrlExtraColumnValue>(new TrlExtraColumnValue[1] {
				    new TrlExtraColumnValue(new SimpleExtraColumn(Global.GetString(typeof(VariableListTrl), "Value"), "", true), this.value)
				});
			}
		}

		#endregion
	}
}
