/*
 * Represents one MySQL stored procedure or function as a tree node and produces SQL text for it.
 * The constructor picks the procedure or function form of the SHOW CREATE query from the parsed
 * location and builds its parameters. Source turns the fetched row into a DROP IF EXISTS statement
 * followed by the CREATE statement, with the DEFINER clause removed and the schema added. The
 * static handlers open that text in editors, build CALL or SELECT scripts from the parameter list,
 * and start new code from snippets. Init must run before any instance is created, because the
 * constructor and GetDropSql read the static Sql fields it fills.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Cache;
using Quest.Toad.Gui;
using Quest.Toad.Editor;
using Quest.Toad.Util;
using Quest.FastData;
using Quest.Toad.ActionManagement;
using Quest.Toad.Gui.Confirmations;
using System.Windows.Forms;
using System.Data;

namespace Quest.Toad.MySQL.Trl {
	public sealed class CodeTrl : SqlTrl, ITrlImages, ITrlComment, ITrlShowExtended, ITrlShow, ITrlSource, ITrlDrop, ITrlCode {

		private string comment;

		/// <summary>
		/// True only when the parsed type is exactly STOREDPROC. Every other type is treated as a
		/// function when choosing the SHOW CREATE, DROP, image and CALL/SELECT forms.
		/// </summary>
		private bool procedure;

		/// <summary>
		/// Decides both the shape of Parameters and whether Description shows a schema prefix.
		/// </summary>
		private bool passSchema;

		#region Sql

		/// <summary>
		/// These four statements are null until Init assigns them.
		/// </summary>
		static private Sql DescribeProcedureSql;
		static private Sql DescribeFunctionSql;
		static private Sql DropProcedureSql;
		static private Sql DropFunctionSql;

		public CodeTrl(string trl, string comment, IConnection conn) : base(trl, conn) {
			TrlParser parser = new TrlParser(this);
			this.procedure = parser.Type == "STOREDPROC";
			this.Sql = procedure ? DescribeProcedureSql : DescribeFunctionSql;
			this.passSchema = CodeListTrl.PassSchema(conn);
		// With a schema the array is {schema, object}, otherwise {object}. Its length has to match
		// the placeholders of whichever statement form is used: Init registers one-name forms for
		// 5.0.0 and schema.name forms for 5.0.1.
		if (passSchema) { this.Parameters = new object[] { parser.Schema, parser.DatabaseObject }; } else { this.Parameters = new object[] { parser.DatabaseObject }; }
			this.comment = comment;
		}

		#endregion

		#region BaseTrl

		protected override object EncapsulateData(object data) {
			return new SimpleObjectCache(this, data);
		}

		#endregion

		#region CodeTrl

		public bool Procedure { get { return procedure; } }

		#endregion

		#region SqlTrl

		/// <summary>
		/// For example, a function f in schema s gives "Function s.f" when the schema is passed,
		/// and "Function f" when it is not.
		/// </summary>
		public override string Description {
			get {
				TrlParser parser = new TrlParser(Location);
				if (passSchema) {
					if (procedure) {
						return Global.GetString(GetType(), "Procedure {0}.{1}", parser.Schema, parser.DatabaseObject);
					} else {
						return Global.GetString(GetType(), "Function {0}.{1}", parser.Schema, parser.DatabaseObject);
					}
				} else {
					if (procedure) {
						return Global.GetString(GetType(), "Procedure {0}", parser.DatabaseObject);
					} else {
						return Global.GetString(GetType(), "Function {0}", parser.DatabaseObject);
					}
				}
			}
			// Assigned values are discarded, so the text always comes from the location.
			set {
			}
		}

		#endregion

		#region ITrl

		public override TrlCollection GetTrls() {
			// The parameter child comes first. GenerateCall reads parameters only from children of
			// type ParameterListTrl.
			return new TrlCollection(new ParameterListTrl(this, Location + "/PARAMS", Connection),
									 new CodeSourceTrl(this, Location + "/SOURCE", Connection)
				);
		}

		#endregion

		#region ITrlComment

		public string Comment { get { return comment; } }

		#endregion

		#region ITrlImages

		/// <summary>
		/// The procedure and function icons differ only by this index. The selected image is the
		/// same icon, and no state image is used.
		/// </summary>
		public int ImageIndex { get { return procedure ? 96 : 87; } }

		public int SelectedImageIndex { get { return ImageIndex; } }

		public int StateImageIndex { get { return -1; } }

		#endregion

		#region ITrlSource

		public string Source {
			// Returns null when the SHOW CREATE result has no rows, and text ending in CRLF
			// otherwise.
			get {
				FastTable table = FastTable;
				if (table.Rows.Count > 0) {
					string pd = procedure ? "PROCEDURE" : "FUNCTION";

					string result = string.Format("DROP {0} IF EXISTS {1};\n", pd, TrlNameForSQL(this));

					FastRow row = table.Rows[0];
					string body = string.Empty;
					Match match = null;

					// The named column is tried first: "Create Procedure", then "Create Function".
					int sqlIndex = table.Columns.IndexOf("Create Procedure");
					if (sqlIndex < 0) {
						sqlIndex = table.Columns.IndexOf("Create Function");
					}

					if (sqlIndex < 0) {
						// With neither name present, each column is decoded in turn until one
						// matches findParts. The last decoded column is kept even when none
						// matches.
						for (int i = 0; i < row.ItemArray.Length; i++) {
							body = MySQLConnection.DecodeRaw(Connection, row, i);
							match = findParts.Match(body);
							if (match.Success) {
								break;
							}
						}
					} else {
						body = MySQLConnection.DecodeRaw(Connection, row, sqlIndex);
						// The trim makes the later ";" check see the statement's real last
						// character rather than trailing whitespace.
						body = body.TrimEnd();
						match = findParts.Match(body);
					}

					if (match.Success) {
						string create = match.Groups[1].Value;
						string type = match.Groups[2].Value;
						string schema = match.Groups[3].Value;
						string name = match.Groups[4].Value;
						string rest = match.Groups[5].Value;

						ITrlScheme scheme = Connection.Scheme;

						// When the server text has no schema, the schema comes from the location
						// and is quoted only if the scheme says it needs quoting.
						if (string.IsNullOrEmpty(schema)) {
							if (scheme.NeedsQuoteInSql(Connection, Parser.Schema)) {
								schema = scheme.Quote(Connection, Parser.Schema, true);
							} else {
								schema = Parser.Schema;
							}
						}
						// "CREATE DEFINER=`u`@`h` PROCEDURE `p`(IN a INT) BEGIN END" with schema
						// db becomes "CREATE PROCEDURE db.`p`(IN a INT) BEGIN END". The DEFINER
						// clause is dropped.
						body = string.Format("{0} {1} {2}.{3}{4}", create, type, schema, name, rest);
					} else {
						// If nothing matches, the script still starts with the DROP line and then
						// carries this marker comment.
						body = "-- Unable to find procedure body";
					}

					if (!body.EndsWith(";")) {
						body += ";";
					}

					body += "\r\n";

					return result + body;
				}
				return null;
			}
		}

		#endregion

		#region ITrlRecreateSource

		public string RecreateSource { get { return Source; } }

		#endregion

		#region static stuff

		public static void Init() {
			DescribeProcedureSql = new Sql(typeof(CodeTrl),
				"DescribeProcedure",
				"Get the code of the procedure",
				"SHOW CREATE PROCEDURE {{Quote(?)}}",
				"MySQL", "5.0.0");
			DescribeFunctionSql = new Sql(typeof(CodeTrl),
				"DescribeFunction",
				"Get the code of the function",
				"SHOW CREATE FUNCTION {{Quote(?)}}",
				"MySQL", "5.0.0");
			DropProcedureSql = new Sql(typeof(CodeTrl),
				"DropProcedure",
				"Drop a procedure",
				"DROP PROCEDURE `{0}`;",
				"MySQL", "5.0.0");
			DropFunctionSql = new Sql(typeof(CodeTrl),
				"DropFunction",
				"Drop a function",
				"DROP FUNCTION `{0}`;",
				"MySQL", "5.0.0");

			// These calls add the schema-qualified variants registered for 5.0.1, next to the
			// single-name forms above.
			DescribeProcedureSql.Add("SHOW CREATE PROCEDURE {{Quote(?)}}.{{Quote(?)}}", "MySQL", "5.0.1");
			DescribeFunctionSql.Add("SHOW CREATE FUNCTION {{Quote(?)}}.{{Quote(?)}}", "MySQL", "5.0.1");
			DropProcedureSql.Add("DROP PROCEDURE `{0}`.`{1}`;", "MySQL", "5.0.1");
			DropFunctionSql.Add("DROP FUNCTION `{0}`.`{1}`;", "MySQL", "5.0.1");
		}

		public Control Show() {
			return ObjectTrl.ShowTabs(this);
		}

		public Control Show(Control previous) {
			return ObjectTrl.ShowObjectControl(this, previous);
		}

		/// <summary>
		/// The SQL of each CodeTrl after the first is held back until the next one arrives, which
		/// flushes the gathered text into an editor. As a result each object opens in its own
		/// editor, and all of them use the first object's connection. Other kinds of Trl are
		/// skipped.
		/// </summary>
		public static void EditCode(object sender, ITrl[] trls) {
			StringBuilder s = new StringBuilder();
			IConnection conn = null;
			foreach (ITrl trl in trls) {
				CodeTrl ct = trl as CodeTrl;
				if (ct != null) {
					if (conn == null) {
						conn = trl.Connection;
					} else if (s.Length > 0) {
						EditorForm ef = new EditorForm();
						ef.ReceiveSql(s.ToString());
						ef.Connection = conn;
						Global.MainForm.AddDocument(ef);
						s = new StringBuilder();
					}
					s.Append(ct.Source);
				}
			}

			if (s.Length > 0) {
				EditorForm ef = new EditorForm();
				ef.ReceiveSql(s.ToString());
				ef.Connection = conn;
				Global.MainForm.AddDocument(ef);
			}
		}

		private static string TrlNameForSQL(ITrl trl) {
			return TrlScheme.ObjectName(trl);
		}

		private static string GenerateCall(ITrl trl) {
			StringBuilder Prefix = new StringBuilder();
			StringBuilder Call = new StringBuilder();
			StringBuilder Select = new StringBuilder();

			bool first = true;

			CodeTrl ct = (CodeTrl)trl;

			if (ct.Procedure) {
				Call.Append("CALL ");
			} else {
				Call.Append("SELECT ");
			}
			Call.Append(TrlNameForSQL(trl));
			Call.Append("(");
			foreach (ITrl t in ct.GetTrls()) {
				ParameterListTrl plt = t as ParameterListTrl;
				if (plt != null) {
					TrlCollection tc = plt.GetTrls();
					foreach (DeclarationTrl d in tc) {
						if (first) {
							first = false;
						} else {
							Call.Append(", ");
						}
						if ((d.Direction == ParameterDirection.InputOutput) ||
							(d.Direction == ParameterDirection.Output)) {
							if (d.Direction == ParameterDirection.InputOutput) {
								Prefix.AppendFormat("SET @{0}_global = :{0};\r\n", d.Name);
							}
							Call.AppendFormat("@{0}_global", d.Name);
							if (Select.Length == 0) {
								Select.AppendFormat("select @{0}_global as {0}", d.Name);
							} else {
								Select.AppendFormat(", @{0}_global as {0}", d.Name);
							}
						} else {
							Call.Append(":");
							Call.Append(d.Name);
						}
					}
				}
			}
			Call.Append(")");
			Call.Append(";\r\n");

			return Prefix.ToString() + Call.ToString() + Select.ToString();
		}

		/// <summary>
		/// All generated calls are joined into one script. It goes to the sender when the sender is
		/// an SQL document, and to the clipboard otherwise.
		/// </summary>
		public static void CallSql(object sender, ITrl[] trls) {
			StringBuilder result = new StringBuilder();
			foreach (ITrl trl in trls) {
				if (trl is CodeTrl) {
					result.Append(GenerateCall(trl));
				}
			}

			string resultTrl = result.ToString();

			if (resultTrl.Length > 0) {
				ISqlDocument isdc = sender as ISqlDocument;
				if (isdc != null) {
					isdc.ReceiveSql(resultTrl.ToString());
				} else {
					ConfirmationForm.Show(Confirmations.CommandExecution, Global.GetString(typeof(CodeTrl), "Confirmation"),
						Global.GetString(typeof(CodeTrl), "Script copied to clipboard"));
					// Passing true asks Windows Forms to keep the data on the clipboard after the
					// application exits.
					Clipboard.SetDataObject(resultTrl.ToString(), true);
				}
			}
		}

		/// <summary>
		/// Unlike CallSql, each object's call runs as its own background script on that object's
		/// connection.
		/// </summary>
		public static void CallCode(object sender, ITrl[] trls) {
			foreach (ITrl trl in trls) {
				CodeTrl ct = trl as CodeTrl;
				if (ct != null) {
					string call = GenerateCall(trl);
					if (call.Length > 0) {
						ScriptEngine execute = ScriptEngine.CreateResultScriptEngine((Connection)trl.Connection, ConnectionType.Default);
						execute.BackgroundExecuteScript(call);
					}
				}
			}
		}

		/// <summary>
		/// The editor keeps its default connection when none can be resolved from the click.
		/// </summary>
		private static void NewCode(string snippetShortcut, DevExpress.XtraBars.ItemClickEventArgs e) {
			EditorForm ef = new EditorForm();
			IConnection conn = ActionsRenderer.ResolveConnection(e);
			if (conn != null) {
				ef.Connection = conn;
			}
			ef.InsertSnippet(snippetShortcut);
			Global.MainForm.AddDocument(ef);
		}

		public static void NewProcedure(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			NewCode("proc", e);
		}

		public static void NewFunction(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			NewCode("func", e);
		}

		#endregion

		#region ITrlDrop Members

		public string GetDropSql(object options) {
			if (this.procedure) {
				// The identifiers are escaped before formatting, because the statement wraps them
				// in backticks.
				return string.Format(DropProcedureSql.String(Connection), EscapeIdentifiers(Parameters));
			} else {
				return string.Format(DropFunctionSql.String(Connection), EscapeIdentifiers(Parameters));
			}
		}

		/// <summary>
		/// Each backtick is doubled, so a`b becomes a``b and yields `a``b` inside the statement.
		/// Null entries stay null, and a value that is not an array gives null.
		/// </summary>
		private static object[] EscapeIdentifiers(object values) {
			object[] source = values as object[];
			if (source == null) {
				return null;
			}
			object[] escaped = new object[source.Length];
			for (int i = 0; i < source.Length; i++) {
				escaped[i] = source[i] == null ? null : source[i].ToString().Replace("`", "``");
			}
			return escaped;
		}

		public ITrl[] GetDropExtraTrls(object options) {
			return null;
		}

		public string Language {
			get { return "MySQL"; }
		}

		/// <summary>
		/// Groups: 1 CREATE; 2 FUNCTION or PROCEDURE; 3 the optional schema, bare or backquoted; 4
		/// the name; 5 everything from the first space, parenthesis or newline onward. An optional
		/// DEFINER clause is matched but not captured. Singleline lets group 5 span the whole
		/// multi-line body.
		/// </summary>
		private static Regex findParts = new Regex("^(CREATE)\\s+(?:DEFINER=(?:(?:\\S+)|(?:`[^`]*`))\\s+)?(FUNCTION|PROCEDURE)\\s+(?:((?:[^\\.`\\(\\s]+)|(?:`[^`]*`))\\.)?((?:[^`\\(\\s]+)|(?:`[^`]*`))((?:\\s|\\(|\\n).*)$", RegexOptions.Singleline);

		public bool CanDebugInformation() {
			return true;
		}

		/// <summary>
		/// Returns the same rebuilt script as Source, not the raw server text.
		/// </summary>
		public string TextFromServer {
			get { return Source; }
		}

		#endregion
	}
}
