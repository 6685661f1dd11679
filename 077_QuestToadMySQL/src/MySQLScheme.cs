/*
 * Maps MySQL object descriptions to TRL strings and to the TRL objects that represent them.
 * ImplementTrl builds a TRL string from a type and names, then dispatches on type, object name and
 * the Extra path segments to the class for that node. Quote and Unquote apply MySQL backtick and
 * single-quote escaping. NeedsQuoteInSql checks identifiers against a reserved-word set built on
 * first use. The insight template is also loaded once and reused.
 */
using System;
using System.Text;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using System.Collections.Generic;
using Quest.Toad.MySQL.Trl;
using static Quest.Toad.MySQL.Dov.UserAccessViewControl;
using static Quest.Toad.MySQL.Dov.UserInfoViewControl;

namespace Quest.Toad.MySQL
{
	/// <summary>
	///  Contains information about the MySQL TRL schema.
	/// </summary>
	public class MySQLScheme : TrlScheme
	{
		#region Data
		
		/// <summary>
		/// Loaded by the first CodeInsight call and shared by every dialect it creates afterwards.
		/// </summary>
		private XmlDocument doc;

		#endregion
		#region Methods

		/// <summary>
		/// Initializes an instance of this class.
		/// </summary>
		public MySQLScheme()
            : base()
		{
		}

		/// <summary>
		/// Creates a <see cref="ITrl"/> object from the given type, database and object name.
		/// </summary>
		/// <param name="type">The object type.</param>
		/// <param name="dbName">The database connected to.</param>
		/// <param name="objName">The object-name.</param>
		/// <param name="dbOwner">The database owner (not used).</param>
		/// <param name="objOwner">The object owner (not used).</param>
		/// <param name="conn">The connection used.</param>
		/// <returns>A TRL object representing that object.</returns>
		public override ITrl ImplementTrl(string type, string dbName, string objName, string dbOwner, string objOwner, IConnection conn)
		{
			// Starting from the connection's type TRL keeps its connection part, so only type,
			// schema and object name need to be set.
			TrlParser parser = new TrlParser(conn.TypeTrl);
			parser.Type = type;
			if (type == "USER")
			{
				// A user arrives as user@host. For example, `bob`@`localhost` splits into `bob`
				// and `localhost`, which unquote to bob and localhost. The host becomes Schema and
				// the user becomes DatabaseObject.
				string[] names = dbName.Split('@');
				for (int i = 0; i < names.Length; i++)
				{
					names[i] = Unquote(conn, names[i], true);
				}
				parser.Schema = names[1];
				parser.DatabaseObject = names[0];
			}
			else
			{
				parser.Schema = Unquote(conn, dbName, true);
				// An empty object name leaves DatabaseObject unset, which gives the schema-level
				// list node.
				if (!String.IsNullOrEmpty(objName))
				{
					parser.DatabaseObject = Unquote(conn, objName, true);
				}
			}
			// Delegates to the string overload, so both entry points share one dispatch.
			return ImplementTrl(parser.ToString(), conn);
		}
		
		/// <summary>
		/// Static, so the set is filled from the lexical patterns of whichever connection first
		/// calls NeedsQuoteInSql and is then used for every connection.
		/// </summary>
		private static HashSet<string> reservedWords;

		/// <summary>
		/// Implements a TRL and returns the class.
		/// </summary>
		/// <param name="trl">The TRL to implement.</param>
		/// <param name="conn">The connection used for retrieving information from the database.</param>
		/// <returns>The generated TRL object.</returns>
		public override ITrl ImplementTrl(string trl, IConnection conn)
		{
			TrlParser parser = new TrlParser(trl);
			if (parser.Type == null)
			{
				// A TRL with no type is the top-level list of object types.
				return new TypeListTrl(trl, conn);
			}
			switch (parser.Type)
			{
				case "TABLE":
					if (parser.DatabaseObject == null)
					{
						return new TableListTrl(trl, parser, conn);
					}
					else if (parser.Extra != null && parser.Extra.Length > 0)
					{
						// Under COLUMNS, the bare segment lists the columns. Exactly two segments
						// give a column with no name. Three or more name the column from Extra[2],
						// so .../COLUMNS/x/id yields column id.
						if (parser.Extra[0] == "COLUMNS")
						{
							if (parser.Extra.Length > 1)
							{
								if (parser.Extra.Length >= 3)
								{
									return new ColumnTrl(trl, null, parser.Extra[2], false, false, conn, null, null);
								}
								else
								{
									return new ColumnTrl(trl, null, null, false, false, conn, null, null);
								}
							}
							return ColumnListTrl.CreateTrl(trl, conn, null);
						}
						if (parser.Extra[0] == "INDEXES")
						{
							return IndexColumnViewTrl.CreateTrl(trl, conn, null);
						}
						else if (parser.Extra[0] == "DATA")
						{
							return Quest.Toad.Dov.TableDataViewControl.CreateTrl(trl, conn, (string)null, (string)null);
						}
						else if (parser.Extra[0] == "CONSTRAINT")
						{
							// CONSTRAINT/name gives that constraint, and longer paths get the
							// localized "Unknown" name. A bare CONSTRAINT builds the list from the
							// table's script TRL.
							if (parser.Extra.Length > 1)
							{
								if (parser.Extra.Length == 2)
								{
									return new ConstraintTrl(trl, parser.Extra[1], conn);
								}
								else
								{
									return new ConstraintTrl(trl, Global.GetString(typeof(MySQLScheme), "Unknown"), conn);
								}
							}
							// The parser is rewritten so its ToString points at the SCRIPT node,
							// while the list keeps the original trl as its own.
							parser.Extra = new string[] { "SCRIPT" };
							return new ConstraintListTrl(Dov.ScriptViewControl.CreateTableTrl(parser.ToString(), conn, null), trl, conn, null);
						}
						else if (parser.Extra[0] == "PROPERTIES")
						{
							return TableInfoTrl.CreateTrl(trl, conn, null);
						}
						else if (parser.Extra[0] == "SCRIPT")
						{
							return Dov.ScriptViewControl.CreateTableTrl(trl, conn, null);
						}
						// An unrecognized Extra segment falls back to a plain BaseTrl.
						return new BaseTrl(trl, conn);
					}
					// A named table with no Extra is the table node itself.
					return new TableTrl(trl, conn);
				case "VIEW":
					// Views follow the table layout but have no INDEXES or CONSTRAINT branches,
					// and their SCRIPT uses the view script.
					if (parser.DatabaseObject == null)
					{
						return new TableListTrl(trl, parser, conn);
					}
					else if (parser.Extra != null && parser.Extra.Length > 0)
					{
						if (parser.Extra[0] == "COLUMNS")
						{
							if (parser.Extra.Length > 1)
							{
								if (parser.Extra.Length >= 3)
								{
									return new ColumnTrl(trl, null, parser.Extra[2], false, false, conn, null, null);
								}
								else
								{
									return new ColumnTrl(trl, null, null, false, false, conn, null, null);
								}
							}
							return ColumnListTrl.CreateTrl(trl, conn, null);
						}
						if (parser.Extra[0] == "DATA")
						{
							return Quest.Toad.Dov.TableDataViewControl.CreateTrl(trl, conn, (string)null, (string)null);
						}
						else if (parser.Extra[0] == "PROPERTIES")
						{
							return TableInfoTrl.CreateTrl(trl, conn, null);
						}
						else if (parser.Extra[0] == "SCRIPT")
						{
							return Dov.ScriptViewControl.CreateViewTrl(trl, conn, null);
						}
						return new BaseTrl(trl, conn);
					}
					return new TableTrl(trl, conn);
				case "INDEX":
					if (parser.DatabaseObject == null)
					{
						// Server version 5.0.3 is the cutoff between the two index list
						// implementations.
						if (conn.Version >= new DatabaseVersion("5.0.3"))
						{
							return new IndexSchemaListTrl(trl, conn);
						}
						else
						{
							return new IndexListTrl(trl, conn);
						}
					}
					else if (parser.Extra != null && parser.Extra.Length > 1)
					{
						// Two Extra segments give the index column view, three or more give a
						// single column, and one segment falls through to the index node.
						if (parser.Extra.Length > 2)
						{
							return new ColumnTrl(trl, null, null, false, false, conn, null, null);
						}
						return IndexColumnViewTrl.CreateTrl(trl, conn, null);
					}
					return new IndexTrl(88, trl, conn);
				case "DATABASE":
					if (parser.Schema == null)
					{
						return new DatabaseListTrl(trl, conn);
					}
					else
					{
						return new DatabaseTrl(trl, conn);
					}
				case "SESSION":
					return new SessionListTrl(trl, null, conn, false, null);
				case "VARIABLE":
				case "STATUS":
					return new VariableListTrl(trl, (string)null, conn);
				case "STOREDPROC":
				case "FUNCTION":
					if (parser.DatabaseObject == null)
					{
						return new CodeListTrl(trl, conn);
					}
					// The routine's CodeTrl is built first because the SOURCE and PARAMETERS nodes
					// wrap it. Without a matching Extra segment, the routine itself is returned.
					CodeTrl code = new CodeTrl(trl, null, conn);
					if (parser.Extra != null && parser.Extra.Length > 0)
					{
						if (parser.Extra[0] == "SOURCE")
						{
							return new CodeSourceTrl(code, trl, conn);
						}
						else if (parser.Extra[0] == "PARAMETERS")
						{
							return new ParameterListTrl(code, trl, conn);
						}
					}
					return code;
				case "TRIGGER":
					// Any Extra array, even an empty one, makes a TriggerTrl. A named trigger with
					// no Extra is only a BaseTrl.
					if (parser.Extra != null)
					{
						return new TriggerTrl(trl, conn);
					}
					else if (parser.DatabaseObject == null)
					{
						return new TriggerListTrl(trl, conn, parser);
					}
					else
					{
						return new BaseTrl(trl, conn);
					}
				case "TABLETYPES":
					return new TableTypeTrl(trl, conn);
				case "COLUMNTYPES":
					return new ColumnTypeListTrl(trl, conn);
				case "CHARACTERSETS":
					// With a schema segment, the node lists collations instead of character sets.
					if (parser.Schema == null)
					{
						return new CharacterSetListTrl(trl, conn);
					}
					else
					{
						return new CollationListTrl(trl, conn);
					}
				case "USER":
					// For users, Schema holds the host as set by the first ImplementTrl overload,
					// so a user node needs it. Without it, the user list is returned.
					if (parser.Schema != null)
					{
						if (parser.Extra != null && parser.Extra.Length > 0)
						{
							if (parser.Extra[0] == "PROPERTIES")
							{
								return new UserInfoTrl(trl, conn);
							}
							else if (parser.Extra[0] == "ACCESS")
							{
								return new UserAccessTrl(trl, conn);
							}
							else if (parser.Extra[0] == "SCRIPT")
							{
								return Dov.ScriptViewControl.CreateUserTrl(trl, conn, null);
							}
						}
						return new UserTrl(trl, conn);
					}
					return new UserListTrl(trl, conn);
				case "HOST":
					if (parser.Schema != null)
					{
						return new HostTrl(trl, conn);
					}
					return new HostListTrl(trl, conn);
			}
			// Types with no case above, such as SNAPSHOT from ResolveTrlName, get a plain BaseTrl.
			return new BaseTrl(trl, conn);
		}

		/// <summary>
		/// Quotes a string.
		/// </summary>
		/// <param name="conn">Not used.</param>
		/// <param name="name">The name to quote.</param>
		/// <param name="objectName">True if it is an object name, and false otherwise.</param>
		/// <returns>The quoted string.</returns>
		public override string Quote(IConnection conn, string name, bool objectName)
		{
			if (objectName)
			{
				// Backticks are doubled, so my`tbl becomes `my``tbl`.
				return "`" + name.Replace("`", "``") + "`";
			}
			else
			{
				// Single quotes and backslashes are both doubled, so O'Br\x becomes 'O''Br\\x'.
				return "'" + name.Replace("'", "''").Replace(@"\", @"\\") + "'";
			}
		}

		/// <summary>
		/// Unquotes a string.
		/// </summary>
		/// <param name="conn">Not used.</param>
		/// <param name="name">The name to unquote.</param>
		/// <param name="objectName">True if it is an object name, and false otherwise.</param>
		/// <returns>The unquoted string.</returns>
		public override string Unquote(IConnection conn, string name, bool objectName)
		{
			if (objectName)
			{
				// Length > 1 stops a lone backtick from counting as both the opening and the
				// closing quote. For example, `a``b` becomes a`b, and a name that is not fully
				// quoted comes back unchanged.
				if (name.Length > 1 && name.StartsWith("`") && name.EndsWith("`"))
				{
					return name.Substring(1, name.Length - 2).Replace("``", "`");
				}
			}
			else
			{
				if (name.Length > 1 && name.StartsWith("\'") && name.EndsWith("\'"))
				{
					// Reverses Quote's value escaping, so 'O''Br\\x' becomes O'Br\x.
					return name.Substring(1, name.Length - 2).Replace("''", "\'").Replace(@"\\", @"\");
				}
			}
			return name;
		}

		/// <summary>
		/// Resolves the localized name.
		/// </summary>
		/// <param name="conn">Not used.</param>
		/// <param name="type">The English name.</param>
		/// <returns>The localized name.</returns>
		public override string ResolveDisplayName(IConnection conn, string type)
		{
			// DATABASE and SCHEMA share one label, and any type not listed is returned as passed.
			switch (type)
			{
				case "DATABASE":
				case "SCHEMA":
					return Global.GetString(typeof(MySQLScheme), "Database");
				case "TABLE": 
					return Global.GetString(typeof(MySQLScheme), "Table");
				case "VIEW": 
					return Global.GetString(typeof(MySQLScheme), "View");
				case "INDEX": 
					return Global.GetString(typeof(MySQLScheme), "Index");
				case "SYNONYM": 
					return Global.GetString(typeof(MySQLScheme), "Synonym");
				case "FUNCTION": 
					return Global.GetString(typeof(MySQLScheme), "Function");
				case "STOREDPROC": 
					return Global.GetString(typeof(MySQLScheme), "Procedure");
				case "TRIGGER": 
					return Global.GetString(typeof(MySQLScheme), "Trigger");
				case "USER":
					return Global.GetString(typeof(MySQLScheme), "User");
				case "HOST": 
					return Global.GetString(typeof(MySQLScheme), "Host");
				case "SESSION": 
					return Global.GetString(typeof(MySQLScheme), "Session");
				case "VARIABLE": 
					return Global.GetString(typeof(MySQLScheme), "Variable");
				case "STATUS": 
					return Global.GetString(typeof(MySQLScheme), "Status");
			}
			return type;
		}

		/// <summary>
		/// Resolves the TRL-type name from the DBMS specific name.
		/// </summary>
		/// <param name="conn">Not used.</param>
		/// <param name="type">The DBMS specific object type name.</param>
		/// <returns>The TRL name representing the DBMS type name.</returns>
		public override string ResolveTrlName(IConnection conn, ToadObjectType type)
		{
			switch (type)
			{
				case ToadObjectType.Database:
				case ToadObjectType.Schema:
					return "DATABASE";
				case ToadObjectType.Table:
					return "TABLE";
				case ToadObjectType.View:
					return "VIEW";
				case ToadObjectType.Index:
					return "INDEX";
				case ToadObjectType.Function:
					return "FUNCTION";
				case ToadObjectType.Procedure:
					return "STOREDPROC";
				case ToadObjectType.Trigger:
					return "TRIGGER";
				case ToadObjectType.User:
					return "USER";
				case ToadObjectType.Host:
					return "HOST";
				case ToadObjectType.Session:
					return "SESSION";
				case ToadObjectType.Variable:
					return "VARIABLE";
				case ToadObjectType.Status:
					return "STATUS";
				case ToadObjectType.DbSnapshot:
					return "SNAPSHOT";
				// Types with no MySQL TRL name return null.
				default:
					return null;
			}
		}

		/// <summary>
		/// Returns true if the string is a reserved word, or have problematic characters.
		/// </summary>
		/// <param name="conn">The connection.</param>
		/// <param name="name">The string.</param>
		/// <returns>true if it needs to be quoted.</returns>
		public override bool NeedsQuoteInSql(IConnection conn, string name)
		{
			// A null or empty name never needs quoting.
			if (!String.IsNullOrEmpty(name))
			{
				if (reservedWords == null)
				{
					reservedWords = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

					foreach (string word in Editor.EditorLanguages.GetLexicalPatterns(conn, "ReservedWordToken"))
						reservedWords.Add(word);
					foreach (string word in Editor.EditorLanguages.GetLexicalPatterns(conn, "DataTypeToken"))
						reservedWords.Add(word);
				}
				// The set ignores case, so select matches SELECT.
				if (reservedWords.Contains(name))
				{
					return true;
				}
				// Underscores are allowed anywhere. The first other character must be a letter,
				// and later ones must be letters or digits. So _1ab needs no quotes, while 1ab and
				// my-col do. Char.IsLetter also accepts non-ASCII letters.
				bool first = true;
				foreach (char c in name.ToCharArray())
				{
					if (c == '_')
					{
						first = false;
					}
					else if (first)
					{
						if (!Char.IsLetter(c))
						{
							return true;
						}

						first = false;
					}
					else if (!Char.IsLetterOrDigit(c))
					{
						return true;
					}
				}
			}
			return false;
		}

		public override CodeInsight.LanguageDialect CodeInsight(IConnection conn)
		{
			if (doc == null)
			{
				// If loading fails, doc goes back to null before the exception is rethrown, so the
				// next call retries instead of reusing a partly loaded document.
				try
				{
					doc = new XmlDocument();
					doc.Load(System.IO.Path.Combine(Global.ApplicationDirectory, "Templates\\Insight\\Default.xml"));
				}
				catch
				{
					doc = null;
					throw;
				}
			}
			// Each call returns a new dialect over the shared document.
			return new MySQLLanguageDialect(doc);
		}

		#endregion

		/// <summary>
		/// Unlike Unquote, doubled backticks are kept, so `a``b` becomes a``b. A single backtick
		/// fails the Length check and is returned unchanged.
		/// </summary>
		public static string UnquoteIdentifier(string identifier)
		{
			if (identifier.StartsWith("`") && identifier.EndsWith("`") && identifier.Length > 1)
			{
				return identifier.Substring(1, identifier.Length - 2);
			}
			return identifier;
		}
	}
}
