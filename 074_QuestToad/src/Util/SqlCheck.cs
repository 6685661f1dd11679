/*
 * Rewrites and classifies SQL text by parsing it into an XML parse tree and editing the text at
 * the offsets the parser reports. Each public entry point walks the tree to collect nodes and
 * turns them into Replacement records holding an offset, a length and new text.
 * PerformReplacements then splices all of them into the unmodified string in offset order.
 * RewriteToConnection requalifies and requotes names for another connection, MakeAliasUnique
 * renames table aliases to hashed names, and FixXQueryConnections asks the user for substitutes
 * for unknown connection names. CheckforXQuerySQL and GetSql load SQL from files or saved XML and
 * decide whether it is cross-connection SQL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Xml;
using Quest.QP5;
using Quest.Toad.CodeInsight;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Editor.Indicators;
using Quest.Toad.Parser;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Trl;
using Quest.Toad.VirtualViews.ToadView;


namespace Quest.Toad.Util {
	public class SqlCheck
	{
		/// <summary>
		/// Hashed aliases made by RewriteAliases are cut to this many characters.
		/// </summary>
		private const int MAX_ALIAS_LENGTH = 30;

		/// <summary>
		/// One text edit: replace Length characters at Offset in the original SQL with Text.
		/// PerformReplacements expects the edits to be ordered by offset and not to overlap.
		/// </summary>
		class Replacement : IComparable
		{
			/// <summary>
			/// Replaces only the first QNAME/IDENTIFIER under the node, the leading connection part
			/// of the reference, with the connection name in backticks. If there is no such
			/// identifier, Offset and Length stay 0 and the text is inserted at the start of the
			/// SQL.
			/// </summary>
			public Replacement(XmlNode parent, IConnection connection)
			{
				foreach (XmlElement en in parent.SelectNodes("QNAME/IDENTIFIER"))
				{
					this.Offset = int.Parse(en.GetAttribute("offset"));
					this.Length = int.Parse(en.GetAttribute("size"));
					break;
				}
				this.Text = string.Format("`{0}`", connection.Name);
			}

			/// <summary>
			/// Covers the whole span of the given element, taken from its offset and size
			/// attributes.
			/// </summary>
			public Replacement(XmlNode parent, string text)
			{
				this.Offset = int.Parse(((XmlElement)parent).GetAttribute("offset"));
				this.Length = int.Parse(((XmlElement)parent).GetAttribute("size"));
				this.Text = text;
			}

			public int CompareTo(object obj)
			{
				Replacement r = (Replacement)obj;
				// Sorts ascending by offset; the subtraction cannot overflow for non-negative
				// string positions.
				return this.Offset - r.Offset;
			}

			public int Offset;
			public int Length;
			public string Text;
		}

		/// <summary>
		/// Recursively walks the parse tree. QNAME children of a TABLE_REF go into foundReferences,
		/// and other IDENTIFIER elements go into identifiers. When a TABLE_REF starts with a QNAME,
		/// its other children, such as an alias, are not visited, so the reference is rewritten
		/// only as a whole.
		/// </summary>
		static void FindReferencesAndIdentifiers(XmlNodeList childlist, List<XmlNode> foundReferences, List<XmlNode> identifiers)
		{
			foreach (XmlNode child in childlist)
			{
				switch (child.Name)
				{
					// Bind variables and everything beneath them are neither collected nor
					// descended into.
					case "BIND_VAR":
						// Ignore
						break;
					case "TABLE_REF":
						if (child.FirstChild.Name == "QNAME")
						{
							foreach (XmlNode node in child.ChildNodes)
							{
								switch (node.Name)
								{
									case "QNAME":
										XmlNodeList list = node.SelectNodes("IDENTIFIER");
										// QNAMEs without any IDENTIFIER child are not collected.
										if (list.Count > 0)
											foundReferences.Add(node);
										break;
								}
							}
						}
						else
							FindReferencesAndIdentifiers(child.ChildNodes, foundReferences, identifiers);
						break;
					case "IDENTIFIER":
						identifiers.Add(child);
						break;
					default:
						FindReferencesAndIdentifiers(child.ChildNodes, foundReferences, identifiers);
						break;
				}
			}
		}

		/// <summary>
		/// Builds the dotted replacement text for one table-reference QNAME, or returns null when
		/// it has no IDENTIFIER or DEFAULT child. Each part is requoted first, and a DEFAULT part
		/// becomes the original connection's first default owner. Parts are then added or removed
		/// according to which side is heterogeneous and which supports owners and schemas.
		/// </summary>
		static string CreateReplacementReference(IConnection targetConnection, IConnection originalConnection, string defaultSchema, XmlNode node)
		{
			XmlNodeList identifiers = node.SelectNodes("IDENTIFIER|DEFAULT");
			if (identifiers.Count > 0)
			{
				// A null defaultSchema falls back to the original connection's default schema, or
				// to the empty string when that is null too.
				if (defaultSchema == null)
					defaultSchema = originalConnection.DefaultSchema ?? "";
				List<string> parts = new List<string>();
				foreach (XmlElement elem in identifiers)
				{
					if (elem.Name == "DEFAULT")
						parts.Add(Quote(targetConnection, DefaultOwner(originalConnection, defaultSchema)));
					else
						parts.Add(Requote(targetConnection, originalConnection, elem.GetAttribute("value")));
				}

				// Homogeneous source, heterogeneous target: the name is filled out to full
				// qualification. Example: with a source that has owners and schemas, EMP becomes
				// owner.EMP at one part, then schema.owner.EMP at two parts, then
				// conn.schema.owner.EMP.
				if (!originalConnection.Capabilities.Heterogeneous && targetConnection.Capabilities.Heterogeneous)
				{
					// query pane -> some heterogeneous database pane
					if (originalConnection.Capabilities.HasOwner && parts.Count == 1)
						parts.Insert(0, Quote(targetConnection, DefaultOwner(originalConnection, defaultSchema)));

					if (originalConnection.Capabilities.HasSchema)
					{
						if (originalConnection.Capabilities.HasOwner && parts.Count == 2)
							parts.Insert(0, Requote(targetConnection, originalConnection, defaultSchema));
						else if (!originalConnection.Capabilities.HasOwner && parts.Count == 1)
							parts.Insert(0, Requote(targetConnection, originalConnection, defaultSchema));
					}
					// The connection name is prepended last, so it is always the first part in
					// this branch.
					parts.Insert(0, Requote(targetConnection, originalConnection, originalConnection.Name));
				}
				else
				{
					if (!targetConnection.Capabilities.Heterogeneous && originalConnection.Capabilities.Heterogeneous)
					{
						// some heterogeneous database pane -> query pane
						//Always remove the connection reference
						parts.RemoveAt(0);

						// With a target that has owners, A.B becomes A.<default owner for A>.B. On
						// a target without owners, SCOTT.A.B becomes A.B. Any other part count
						// passes through unchanged.
						switch (parts.Count)
						{
							case 2: // A.B or A.AUDIT
								if (targetConnection.Capabilities.HasOwner)
									parts.Insert(1, Quote(targetConnection, DefaultOwner(targetConnection, originalConnection.Scheme.Unquote(originalConnection, parts[0], true))));
								break;
							case 3: // SCOTT.A.B or SCOTT.A.AUDIT
								if (!targetConnection.Capabilities.HasOwner)
									parts.RemoveAt(0);
								break;
						}
					}
					else
					{
						// Reached when both sides are homogeneous or both heterogeneous; in the
						// heterogeneous case the requoted parts are kept as they are.
						if (!targetConnection.Capabilities.Heterogeneous && !originalConnection.Capabilities.Heterogeneous)
						{
							if (targetConnection.Capabilities.HasSchema)
							{
								if (originalConnection.Capabilities.HasSchema)
								{
									if (targetConnection.Capabilities.HasOwner)
									{
										//if the source connection does not have an owner (ie sqlserver gold tools)
										//and the target connection does (ie vmex)
										//then we want to change user.tablename to schema.user.tablename
										// sch.X.Y or sch.Y in homo-oracle-style.
										if (!originalConnection.Capabilities.HasOwner)
											parts.Insert(parts.Count - 1, Quote(targetConnection, DefaultOwner(targetConnection, originalConnection.Scheme.Unquote(originalConnection, parts[0], true))));
									}
									else
									{
										// Source with owners, target without: the owner, second
										// from the end, is removed, so sch.X.Y becomes sch.Y and
										// X.Y becomes Y.
										if (originalConnection.Capabilities.HasOwner && parts.Count > 1)
											parts.RemoveAt(parts.Count - 2);
									}
								}
								else
								{
									// Source without schemas or owners, target with owners: a
									// default owner looked up from the first part is inserted
									// before the object name.
									if (targetConnection.Capabilities.HasOwner && !originalConnection.Capabilities.HasOwner)
										parts.Insert(parts.Count - 1, Quote(targetConnection, DefaultOwner(targetConnection, originalConnection.Scheme.Unquote(originalConnection, parts[0], true))));
								}
							}
							else
							{
								if (originalConnection.Capabilities.HasSchema)
								{
									if (targetConnection.Capabilities.HasOwner)
									{
										// Target without schemas but with owners: a two-part name
										// from an owner-and-schema source loses its first part.
										if (originalConnection.Capabilities.HasOwner && parts.Count == 2)
											parts.RemoveAt(0);
									}
									else
										return parts[parts.Count - 1];
								}
								else
								{
									if (targetConnection.Capabilities.HasOwner)
									{
										if (!originalConnection.Capabilities.HasOwner)
											parts.Insert(parts.Count - 1, Quote(targetConnection, DefaultOwner(targetConnection, originalConnection.Scheme.Unquote(originalConnection, parts[0], true))));
									}
									else
										return parts[parts.Count - 1];
								}
							}
						}
					}
				}

				// Example: the parts SCOTT and EMP are joined as SCOTT.EMP.
				return String.Join(".", parts.ToArray());
			}
			return null;
		}

		/// <summary>
		/// Moves a name from the source's quoting to the target's by unquoting it with the original
		/// scheme and then quoting it only if the target needs that.
		/// </summary>
		static string Requote(IConnection targetConnection, IConnection originalConnection, string name)
		{
			name = originalConnection.Scheme.Unquote(originalConnection, name, true);
			return Quote(targetConnection, name);
		}

		static string Quote(IConnection targetConnection, string name)
		{
			ITrlScheme scheme = targetConnection.Scheme;
			// Names the target can use bare are returned unchanged.
			if (scheme.NeedsQuoteInSql(targetConnection, name))
				name = scheme.Quote(targetConnection, name, true);
			return name;
		}

		/// <summary>
		/// Returns the first owner that BaseDialect lists for the schema, or null when the list is
		/// null or empty.
		/// </summary>
		static string DefaultOwner(IConnection connection, string schema)
		{
			List<string> owners = BaseDialect.DefaultOwners(connection, schema);
			if (owners != null)
				foreach (string owner in owners)
					return owner;
			return null;
		}

		//for sqlserver - when the tools are run in the client - we need to
		//modify the aliases in order to be unique across sessions
		public static string MakeAliasUnique(IConnection connection, string sql)
		{
			// Edits from every statement chunk are collected first and applied once at the end, so
			// every offset still refers to the unmodified sql.
			List<Replacement> replacements = new List<Replacement>();
			// The parser is taken from the concrete Connection type, so the connection passed in
			// must be one.
			foreach (IParserChunk ch in ((Connection)connection).Parser.Chunks(sql))
			{
				switch (ch.ChunkType)
				{
					case ChunkTypes.ImplicitCommit:
					case ChunkTypes.DDL:
					case ChunkTypes.DML:
					case ChunkTypes.PLSQL_DML:
						bool foundPieces = false;
						foreach (IParsable piece in ch.Pieces)
						{
							foundPieces = true;
							RewriteAliases(connection, sql, replacements, piece);
						}
						// A chunk without pieces is parsed as a whole; otherwise each piece is
						// parsed on its own.
						if (!foundPieces)
							RewriteAliases(connection, sql, replacements, ch);
						break;
				}
			}
			return PerformReplacements(sql, replacements);
		}
		
		/// <summary>
		/// Renames each TABLE_REF alias to a hash of the whole sql plus the alias name. It then
		/// rewrites the first identifier of any multi-part QNAME that names a renamed alias, so
		/// alias.column follows the new alias.
		/// </summary>
		private static void RewriteAliases(IConnection connection, string sql, List<Replacement> replacements, IParsable parsable)
		{
			ITrlScheme scheme = connection.Scheme;
			XmlNode result = parsable.ParseInfo();
			// Lookups ignore case under the current culture.
			Dictionary<string, string> nameToAlias = new Dictionary<string, string>(StringComparer.CurrentCultureIgnoreCase);

			//Replace all the alias support
			foreach (XmlElement q in result.SelectNodes("//TABLE_REF/ALIAS/QNAME"))
			{
				string aliasName = q.GetAttribute("value");
				string newAliasName = Global.EncodedHash(sql + aliasName);
				// Example: a hash such as 9xQ... becomes a9xQ..., and is then cut to 30
				// characters.
				if (!Char.IsLetter(newAliasName, 0))   // Cannot begin with a number or symbol
					newAliasName = "a" + newAliasName;
				if (newAliasName.Length > MAX_ALIAS_LENGTH)
					newAliasName = newAliasName.Substring(0, MAX_ALIAS_LENGTH);
				replacements.Add(new Replacement(q, newAliasName));
				// The map is keyed by the unquoted alias so that quoted and bare uses match; a
				// repeated alias overwrites the earlier entry.
				nameToAlias[scheme.Unquote(connection, aliasName, true)] = newAliasName;
			}

			//Now do all the qnames if one of the identifiers matches an alias we justed replaced

			foreach (XmlElement qname in result.SelectNodes("//QNAME"))
			{
				XmlNodeList identifiers = qname.SelectNodes("IDENTIFIER");
				// Only qualified names can start with an alias; single identifiers are left alone.
				if (identifiers.Count >= 2)
				{
					foreach (XmlElement identifier in identifiers)
					{
						string name = scheme.Unquote(connection, identifier.GetAttribute("value"), true);
						// Only the first identifier is examined: the loop stops whether or not it
						// matches. TryGetValue reuses name to receive the new alias.
						if (!nameToAlias.TryGetValue(name, out name))
							break;
						replacements.Add(new Replacement(identifier, name));
						break;
					}
				}
			}
		}

		/// <summary>
		/// Adapts sql written for originalConnection so it runs on targetConnection. It returns sql
		/// unchanged when both have the same provider type, the same capabilities and the same
		/// quoting. Quoting is compared by quoting the sample "Test Name", which contains a space,
		/// on each side.
		/// </summary>
		public static string RewriteToConnection(IConnection targetConnection, IConnection originalConnection, string defaultSchema, string sql)
		{
			if (targetConnection.Provider.Type == originalConnection.Provider.Type
				&& targetConnection.Capabilities.Heterogeneous == originalConnection.Capabilities.Heterogeneous
				&& targetConnection.Capabilities.HasOwner == originalConnection.Capabilities.HasOwner
				&& targetConnection.Capabilities.HasSchema == originalConnection.Capabilities.HasSchema
				&& targetConnection.Scheme.Quote(targetConnection, "Test Name", true) == originalConnection.Scheme.Quote(originalConnection, "Test Name", true))
				return sql;   // No changes needed.
            
			List<XmlNode> foundReferences = new List<XmlNode>();
			List<XmlNode> identifiers = new List<XmlNode>();
			// Only statement chunks contribute nodes; comments, blanks and other chunk kinds add
			// nothing.
			foreach (IParserChunk ch in ((Connection)originalConnection).Parser.Chunks(sql))
			{
				switch (ch.ChunkType)
				{
					case ChunkTypes.DDL:
						XmlNode node = ch.ParseInfo();
                        if (!ch.HasErrorMessages) //all attempts to read the after data will fail if the statement has errors
                            FindReferencesAndIdentifiers(node.ChildNodes, foundReferences, identifiers);
						break;
					case ChunkTypes.DML:
					case ChunkTypes.ImplicitCommit:
					case ChunkTypes.PLSQL_DML:
						node = ch.ParseInfo();
                        if (!ch.HasErrorMessages) //all attempts to read the after data will fail if the statement has errors
                            FindReferencesAndIdentifiers(node.ChildNodes, foundReferences, identifiers);
						break;
				}
			}
			List<Replacement> replacements = new List<Replacement>();
			// Each table reference becomes one edit spanning the whole QNAME; a null result adds
			// no edit.
			foreach (XmlNode node in foundReferences)
			{
				string str = CreateReplacementReference(targetConnection, originalConnection, defaultSchema, node);
				if (str != null)
					replacements.Add(new Replacement(node, str));
			}
			foreach (XmlNode node in identifiers)
			{
				string name = ((XmlElement)node).GetAttribute("value");
				// The star and names beginning with : or @ are left as written; every other
				// identifier is requoted.
				if (name != "*" && !name.StartsWith(":") && !name.StartsWith("@"))
					replacements.Add(new Replacement(node, Requote(targetConnection, originalConnection, name)));
			}

			return PerformReplacements(sql, replacements);
		}

		/// <summary>
		/// Sorts the list in place, then copies the text between edits and each replacement in
		/// turn. Example: "select a from t" with an edit at offset 14, length 1, text "x" gives
		/// "select a from x".
		/// </summary>
		private static string PerformReplacements(string sql, List<Replacement> replacements)
		{
			replacements.Sort();
			StringBuilder sb = new StringBuilder();
			int lastOffset = 0;
			foreach (Replacement r in replacements)
			{
				sb.Append(sql.Substring(lastOffset, r.Offset - lastOffset));
				sb.Append(r.Text);
				lastOffset = r.Offset + r.Length;
			}
			sb.Append(sql.Substring(lastOffset));
			return sb.ToString();
		}

		/// <summary>
		/// Finds the connection names that lead cross-connection table references and returns null
		/// when all of them are visible connections. Otherwise, for each unknown name, it
		/// underlines the reference in the editor and asks the user for a replacement connection.
		/// It then rewrites every reference to use the chosen connection's name, and returns null
		/// if any dialog is cancelled.
		/// </summary>
		public static string FixXQueryConnections(string sql, EditorControl editorControl)
		{
			Dictionary<string, List<XmlNode>> xqueryConnections = new Dictionary<string, List<XmlNode>>(StringComparer.InvariantCultureIgnoreCase);
			IParser heteroParser = GetHeteroParser();
			foreach (IParserChunk ch in heteroParser.Chunks(sql))
			{
				switch (ch.ChunkType)
				{
					case ChunkTypes.DDL:
					case ChunkTypes.DML:
					case ChunkTypes.ImplicitCommit:
					case ChunkTypes.PLSQL_DML:
						XmlNode node = ch.ParseInfo();
						if (!ch.HasErrorMessages)
							FindXQueryConnections(node.ChildNodes, xqueryConnections);
						break;
				}
			}
			// ValidateConnections removes the names that match visible connections, so only
			// unknown names remain for the loop below. With no cross-connection references at all
			// it returns false, and the sql comes back unchanged.
			if (ValidateConnections(xqueryConnections))
				return null;
			Dictionary<string, IConnection> replacements = new Dictionary<string, IConnection>();
			foreach (KeyValuePair<string, List<XmlNode>> kvp in xqueryConnections)
			{
				List<ActiproSoftware.SyntaxEditor.SpanIndicator> indicators = new List<ActiproSoftware.SyntaxEditor.SpanIndicator>();
				if (editorControl != null)
					foreach (XmlNode parent in kvp.Value)
						foreach (XmlElement identifier in parent.SelectNodes("QNAME/IDENTIFIER"))
						{
							// Parser line and column numbers are converted to zero-based by
							// subtracting one.
							int line = int.Parse(identifier.GetAttribute("line")) - 1;
							int offset = int.Parse(identifier.GetAttribute("col")) - 1;
                            // Underline the reference on the line it appeared
							indicators.Add(editorControl.AddSpanIndicator(
                                new ParserMessageIndicator("Missing connection", System.Drawing.Color.Red),
								editorControl.Editor.Document.PositionToOffset(new ActiproSoftware.SyntaxEditor.DocumentPosition(line, offset)),
								int.Parse(identifier.GetAttribute("size"))));
							// Only the first identifier, the connection name, is underlined for
							// each reference.
							break;
						}
                IConnection conn = ConnectionForm.ShowConnectionDialog(
                    Global.GetString(typeof(SqlCheck), "Please select the replacement for the `{0}` connection", kvp.Key), null, false, true);
				// The underlines are removed after the dialog whether or not a connection was
				// chosen.
				if (editorControl != null)
					foreach (ActiproSoftware.SyntaxEditor.SpanIndicator indicator in indicators)
						editorControl.RemoveSpanIndicator(indicator);
				if (conn == null)
					return null;
				replacements.Add(kvp.Key, conn);
			}
			List<Replacement> replacementList = new List<Replacement>();
			foreach (KeyValuePair<string, List<XmlNode>> kvp in xqueryConnections)
				foreach (XmlNode node in kvp.Value)
					replacementList.Add(new Replacement(node, replacements[kvp.Key]));
			return PerformReplacements(sql, replacementList);
		}

		/// <summary>
		/// Decides whether a file or saved XML holds cross-connection SQL and sets conclusive to
		/// show whether the answer can be relied on. Every statement chunk must parse cleanly with
		/// the heterogeneous parser. A non-statement chunk of another kind, or a {{view}} reference
		/// on the heterogeneous scheme, settles the answer at once. Otherwise the answer is true
		/// only when every connection name found is a visible connection.
		/// </summary>
		public static bool CheckforXQuerySQL(string filename, string xml, ref bool conclusive)
		{
			Dictionary<string, List<XmlNode>> XQueryConnections = new Dictionary<string, List<XmlNode>>(StringComparer.InvariantCultureIgnoreCase);
			string sql;
			IParser heteroParser;

			try
			{
				sql = GetSql(filename, xml);
				heteroParser = GetHeteroParser();
				sql = sql.Replace("\r", "");
                
                foreach (IParserChunk ch in heteroParser.Chunks(sql))
                {
                    switch (ch.ChunkType)
                    {
                        case ChunkTypes.Comment:
                        case ChunkTypes.Blank:
                        case ChunkTypes.Separator:
                            break;
                        case ChunkTypes.DDL:
                        case ChunkTypes.DML:
                        case ChunkTypes.ImplicitCommit:
                        case ChunkTypes.PLSQL_DML:
                            XmlNode node = ch.ParseInfo(0);

                            // If we have parser errors, rethrow - treat as non-query
                            if (ch.HasErrorMessages)
                                throw new Exception("Cross-Connection SQL had parser errors - " + sql);

                            // True means a {{view}} reference on the heterogeneous scheme was
                            // found. Any other one-part table name throws and ends up in the catch
                            // as a conclusive no.
                            if (FindXQueryConnections(node.ChildNodes, XQueryConnections))
                            {
                                conclusive = true;
                                return true;
                            }
                            break;
                        // Any other chunk kind ends the check as not cross-connection SQL.
                        default:
                            conclusive = true;
                            return false;
                    }
                }

                conclusive = true;
                // A name containing a space or a parenthesis makes a negative answer inconclusive,
                // though validation below can still return a conclusive true.
                foreach (string conn in XQueryConnections.Keys)
                {
                    if (conn.Contains(" ") || conn.Contains(@"("))  // without this check - select tname symbol... --> considers symbol.tname as cross-db query
                    {
                        conclusive = false;
                        break;
                    }
                }

                //Validate connections are defined as heterogenous connections
                if (ValidateConnections(XQueryConnections))
                {
                    conclusive = true;
                    return true;
                }
			}
			catch
			{
				// Any failure, including parser errors, one-part names and unreadable input,
				// counts as a conclusive no.
				conclusive = true;
			}

			return false;
		}

		/// <summary>
		/// Builds a new parser each call, with X-Query SQL extensions, QP4 parse-info output and
		/// ':' as the parameter prefix.
		/// </summary>
		public static IParser GetHeteroParser()
		{
			Shell.Init(ParseInfoQuietFlag.PIF_NONE);
			ParserShell.SetQp5SystemMessage();

			Shell shell = new Shell(Language.LANG_SQL + (int)DbLanguages.DB_TD);
			shell.SetParseInfoVersion(ParseInfoVersion.PARSE_QP4);
			shell.SetLanguageExtensions(LanguageExtensions.LEXTO_XQUERY_SQL);
			shell.ParameterPrefix = ":";
			return new ParserShell(shell);
		}

		/// <summary>
		/// Returns the text itself if either argument already looks like SQL and is neither saved
		/// query XML nor an existing file. Otherwise it reads the file or XML by extension or
		/// content. Returns the empty string when xml is non-empty but not recognised, or when the
		/// file is missing.
		/// </summary>
		public static string GetSql(string SqlScript, string xml)
		{
			string sql = string.Empty;
			string fileextension = string.Empty;
			// isxml records that the content comes from the xml argument rather than from a file;
			// the TPG, TDR, TXP and TIM cases use it to pick their source.
			bool isxml = false;

			// Saved query XML (.tpg, .tdr, .txp...) starts with a tag; SQL never does.
			bool savedXml = xml != null && xml.TrimStart().StartsWith("<");
			// Tested first, so SQL passed as xml takes precedence over the script argument.
			if (IsSql(xml) && !savedXml)
				return xml;

			// An argument naming an existing file is read rather than returned, even when the path
			// matches a keyword, as update.sql does.
			if (IsSql(SqlScript) && !File.Exists(SqlScript) && !savedXml)
				return SqlScript;

			try
			{
				if (xml.Contains("<?xml version=")
                     || xml.Contains("<Quest.Toad.ImportExport.ExportEngine>")
)
				{
					isxml = true;
					// AdapterSQL must be tested before SQL, because any text containing AdapterSQL
					// also contains SQL.
					if (xml.Contains("AdapterSQL"))
						fileextension = ".TDR";
					else if (xml.Contains("SQL"))
						fileextension = ".TPG";
					else if (xml.Contains("<Quest.Toad.ImportExport.ExportEngine>"))
						fileextension = ".TXP";
				    else if (xml.Contains("<ImportDataList>"))
				        fileextension = ".TIM";

				}
				else
				{
					// Non-empty xml that is not recognised yields the empty string; only empty xml
					// falls through to the file on disk.
					if (!string.IsNullOrEmpty(xml))
						return sql;

					if (File.Exists(SqlScript))
						fileextension = Path.GetExtension(SqlScript).ToUpper();
					else if (!File.Exists(SqlScript))
						return sql;
				}
			}
			catch
			{
			}

			switch (fileextension)
			{
				case ".SQL":
					using (StreamReader reader = new StreamReader(SqlScript))
						sql = reader.ReadToEnd();
					break;
				case ".TEF":
                    sql = ToadEditorFormat.ReadFile(SqlScript);
					break;
				case ".TSM":
					sql = SqlBuilder.ExtractSqlFromTsmFile(SqlScript);
					break;
				case ".TPG":
					DataSet tpgds = new DataSet();
					if (isxml)
					{
						byte[] tpgbytes = Encoding.UTF8.GetBytes(xml);
						MemoryStream tstpg = new MemoryStream(tpgbytes);
						tpgds.ReadXml(XmlReader.Create(tstpg, SafeReaderSettings()));
					}
					else
						using (FileStream tpgfile = File.OpenRead(SqlScript))
							tpgds.ReadXml(XmlReader.Create(tpgfile, SafeReaderSettings()));
					// The query text is the first table's SQL extended property, cast directly to
					// string.
					DataTable dtpg = tpgds.Tables[0];
					sql = (string)dtpg.ExtendedProperties["SQL"];
					break;
				case ".TDR":
					DataSet tdrds = new DataSet();
					if (isxml)
					{
						byte[] tdrbytes = Encoding.UTF8.GetBytes(xml);
						MemoryStream tdrstpg = new MemoryStream(tdrbytes);
						tdrds.ReadXml(XmlReader.Create(tdrstpg, SafeReaderSettings()));
					}
					else
						using (FileStream tdrfile = File.OpenRead(SqlScript))
							tdrds.ReadXml(XmlReader.Create(tdrfile, SafeReaderSettings()));
					DataTable dtdr = tdrds.Tables[0];
					sql = (string)dtdr.ExtendedProperties["AdapterSQL"];
					break;
				case ".TXP":
				case ".TIM":
					XmlDocument doc = new XmlDocument();
					// With no resolver, XmlDocument does not fetch external DTDs or entities.
					doc.XmlResolver = null;
					if (isxml)
						doc.LoadXml(xml);
					else
						doc.Load(SqlScript);
					// Queries are taken from the first Queries element or, failing that, the first
					// QueryFiles element; with neither, sql stays empty.
					XmlNode node = doc.SelectSingleNode("//Queries");
					if (node == null)
						node = doc.SelectSingleNode("//QueryFiles");
					if (node == null)
						break;
					foreach (XmlNode qnode in node.ChildNodes)
					{
						switch (qnode.Name)
						{
							case "Query":
								// An inline query contributes the inner text of its first child
								// node.
								sql += qnode.ChildNodes[0].InnerText;
								break;

							case "QueryFile":
								XmlNode attr = qnode.Attributes.GetNamedItem("FilePath");
								// Each query file's text is added to sql after the text read
								// before it.
								string filename = attr.Value;
								// Referenced files are read by extension like top-level scripts,
								// with unknown extensions read as plain text.
								string ext = Path.GetExtension(filename).ToUpper();
                                switch (ext)
                                {
                                    case ".SQL":
                                        using (StreamReader reader = new StreamReader(attr.Value))
                                            sql += reader.ReadToEnd();
                                        break;

                                    case ".TEF":
                                        sql += ToadEditorFormat.ReadFile(attr.Value);
                                        break;
 
                                    case ".TSM":
                                        sql += SqlBuilder.ExtractSqlFromTsmFile(attr.Value);
                                        break;

                                    default:
                                        using (StreamReader reader = new StreamReader(attr.Value))
                                            sql += reader.ReadToEnd();
                                        break;
                                } 
								break;
						}
					}
					break;
				default:
					// For an unrecognised extension, a value that is not an existing file is
					// returned as it is; otherwise the file is read as plain text.
					if (!File.Exists(SqlScript))
						return SqlScript;
					using (StreamReader reader = new StreamReader(SqlScript))
						sql = reader.ReadToEnd();
					break;
			}

			return sql;
		}

		/// <summary>
		/// Settings for every DataSet load: DTDs are ignored and nothing external is resolved.
		/// </summary>
		private static XmlReaderSettings SafeReaderSettings()
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Ignore;
			settings.XmlResolver = null;
			return settings;
		}

		/// <summary>
		/// Passes the dictionary to ConnectionHierarchy.FindAll together with FindConnection, which
		/// removes each name matching a visible connection. Returns true when the dictionary was
		/// non-empty and is empty afterwards. The caller's dictionary is changed.
		/// </summary>
		static bool ValidateConnections(Dictionary<string, List<XmlNode>> XQueryConnections)
		{
			if (XQueryConnections.Count == 0)
				return false;
			try
			{
				// FindConnection throws OperationCanceledException once the last name is removed,
				// and catching it here ends the search early.
				ConnectionHierarchy.Instance.FindAll(XQueryConnections, FindConnection);
			}
			catch (OperationCanceledException)
			{
			}
			return XQueryConnections.Count <= 0;
		}

		static bool FindConnection(ConnectMediator mediator, Dictionary<string, List<XmlNode>> input)
		{
			// The exception is raised only by the removal that empties the dictionary.
			if (mediator.Visible && input.Remove(mediator.Name) && input.Count == 0)
				throw new OperationCanceledException("Done");
			return false;
		}

		/// <summary>
		/// Recursively collects TABLE_REF nodes whose QNAME has two or more identifiers, keyed by
		/// the first identifier with backticks removed. Returns true when a one-part {{view}}
		/// reference resolves to a view whose parser schema is on the heterodb scheme or ends with
		/// Quest_Stage.mdb/. Any other one-part table reference throws.
		/// </summary>
		public static bool FindXQueryConnections(XmlNodeList childlist, Dictionary<string, List<XmlNode>> XQueryConnections)
		{
			string connname = string.Empty;
			bool foundXquery = false;

			foreach (XmlNode child in childlist)
			{
				if (child.Name == "TABLE_REF")
				{
					if (child.FirstChild.Name == "QNAME")
					{
						foreach (XmlNode node in child.ChildNodes)
						{
							if (node.Name == "QNAME")
							{
								XmlNodeList list = node.SelectNodes("IDENTIFIER");
								if (list.Count > 0)
								{
									XmlElement identifier = (XmlElement)list[0];
									connname = identifier.GetAttribute("value");

									if (list.Count > 1)
									{
										connname = Unquote(connname);
										List<XmlNode> refList;
										if (!XQueryConnections.TryGetValue(connname, out refList))
											XQueryConnections.Add(connname, refList = new List<XmlNode>());
										refList.Add(child);
									}
									else if (connname.StartsWith("{{") && connname.EndsWith("}}"))
									{
										// Example: {{V}} has length 5, so Substring(2, 1) yields
										// the view name V.
										ToadViewTrl viewTrl = ToadViewScheme.FindView(connname.Substring(2, connname.Length - 4), null);
										string qscheme = viewTrl.Parser.Schema;
										if (TrlParser.GetScheme(qscheme) == "heterodb" || qscheme.EndsWith("Quest_Stage.mdb/"))
											foundXquery = true;
									}
									else
										throw new Exception("Identifier with less than two parts are not X-Query");
								}
							}
						}
					}
					else
						foundXquery |= FindXQueryConnections(child.ChildNodes, XQueryConnections);
				}
				else
					foundXquery |= FindXQueryConnections(child.ChildNodes, XQueryConnections);
			}
			return foundXquery;
		}

		/// <summary>
		/// Matches any of these substrings anywhere and in any case; some have no trailing space,
		/// so words such as updated or recall also match.
		/// </summary>
		private static bool IsSql(string testStr)
		{
			return testStr != null && (testStr.ToLower().Contains("select ")
										|| testStr.ToLower().Contains("create ")
										|| testStr.ToLower().Contains("drop ")
										|| testStr.ToLower().Contains("call")
										|| testStr.ToLower().Contains("insert")
										|| testStr.ToLower().Contains("update")
										|| testStr.ToLower().Contains("delete")
										|| testStr.ToLower().Contains("begin"));
		}

		/// <summary>
		/// Strips one pair of surrounding backticks and collapses doubled backticks inside, so
		/// `a``b` becomes a`b; a lone backtick is left unchanged.
		/// </summary>
		private static string Unquote(string name)
		{
			if (name.Length > 1 && name.StartsWith("`") && name.EndsWith("`"))
				name = name.Substring(1, name.Length - 2).Replace("``", "`");
			return name;
		}
	}
}
