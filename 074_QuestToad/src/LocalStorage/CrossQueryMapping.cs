using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;

using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.Parser;
using Quest.Toad.QueryBuilder;
using Quest.Toad.SupportBundle;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.QueryBuilder.ReverseEngineerSql;

namespace Quest.Toad.LocalStorage
{
	/// <summary>
	/// Base class for translating an SQL statement from one datasource to another
	/// This base class only works for itself (sql conversion from say Oracle to Oracle)
	/// </summary>
	public abstract class CrossQueryMapping : QueryAnalyzer
	{
		public const string LOGMODULE = "CROSSQUERYMAPPING";

		/// <summary>
		/// Gets the database connection for the local (Roaming AnyData) database
		/// </summary>
		private Connection targetConnection;
		/// <summary>
		/// Gets the database connection for the local (Roaming AnyData) database
		/// </summary>
		public Connection TargetConnection
		{
			get
			{
				return this.targetConnection;
			}
		}

		protected bool doAliasing = true;

		/// <summary>
		/// List of objects that have been mapped in this query.  This can be used to people from the query mapping routine.
		/// </summary>
		protected List<string[]> mappedObjects = new List<string[]>();

		public CrossQueryMapping(Connection sourceConnection, Connection targetConnection)
			: base(sourceConnection)
		{
			this.targetConnection = targetConnection;
		}

		public CrossQueryMapping(Connection connection)
			: this(connection, connection)
		{
		}

		/// <summary>
		/// Depth-first search of the connection tree; the first leaf whose name matches
		/// case-insensitively wins, so with duplicate names the one found earliest is used.
		/// </summary>
		private static Quest.Toad.ConnectionManager.ConnectMediator FindMediator(string name, Quest.Toad.Grouping.Node parentNode)
		{
			for(int i = 0; i < parentNode.ChildCount; i++)
			{
				Quest.Toad.Grouping.Node child = parentNode.Child(i);
				if(child.IsGroup)
				{
					Quest.Toad.ConnectionManager.ConnectMediator result = FindMediator(name, child);
					if(result != null)
					{
						return result;
					}
				}
				else if(string.Compare(child.Name, name, true) == 0)
				{
					return child.ConnectOptions;
				}
			}

			return null;
		}

		/// <summary>
		/// Resolves the connection named by the reference. Throws when no name is given, no
		/// matching saved connection exists, or it cannot be opened; never returns null.
		/// </summary>
		public virtual Connection GetConnection(StatementTableReference reference, object context)
		{
			string connectionName = ConnectionName(reference);
			if(connectionName == null)
			{
				throw new DatabaseException(Global.GetString(typeof(StatementTableReference), "Connection not specified"), this.TargetConnection);
			}

			Quest.Toad.ConnectionManager.ConnectMediator mediator = FindMediator(connectionName, Quest.Toad.ConnectionManager.ConnectionHierarchy.Instance.Root);
			if(mediator == null)
			{
				throw new DatabaseException(Global.GetString(typeof(StatementTableReference), "Connection not found \"{0}\"", connectionName), this.TargetConnection);
			}

			Connection connection = Quest.Toad.ConnectionManager.ConnectionFacade.GetConnection(mediator, true);
			if(connection == null)
			{
				throw new DatabaseException(Global.GetString(typeof(StatementTableReference), "Could not open connection \"{0}\"", connectionName), this.TargetConnection);
			}

			return connection;
		}

		/// <summary>
		/// Retrieves the names of the schemas, tables, views etc that will be used in the given reference converting/quoting for the targetConnection connection
		/// </summary>
		/// <param name="reference"></param>
		/// <param name="context"></param>
		/// <param name="convertConnection"></param>
		/// <returns></returns>
		public List<string> ConvertQuoteIdentifier(StatementTableReference reference, object context, Connection convertConnection)
		{
			List<string> identifiers = new List<string>();

			TrlScheme sourceScheme = reference.GetConnection(this, context).Scheme;
			TrlScheme targetScheme = this.TargetConnection.Scheme;

			XmlNodeList nodes = reference.Element.SelectNodes("IDENTIFIER");
			foreach(XmlElement element in nodes)
			{
				string tableOrViewName = element.GetAttribute("value");
				// Names are unquoted with the target scheme and then requoted in the source
				// scheme's style only when that scheme needs it.
				tableOrViewName = targetScheme.Unquote(convertConnection, tableOrViewName, true);
				// If the source scheme needs to quote it, quote it the way the source scheme does.
				if(sourceScheme.NeedsQuoteInSql(this.TargetConnection, tableOrViewName))
				{
					tableOrViewName = sourceScheme.Quote(this.TargetConnection, tableOrViewName, true);
				}
				identifiers.Add(tableOrViewName);
			}

			return identifiers;
		}

		/// <summary>
		/// Retrieves the unquoted and unconverted names of the schema, tables, views etc that will be used in the given reference
		/// </summary>
		/// <param name="reference"></param>
		/// <returns></returns>
		public List<string> UnquoteIdentifiers(StatementTableReference reference)
		{
			List<string> identifiers = new List<string>();

			TrlScheme targetScheme = this.TargetConnection.Scheme;

			XmlNodeList nodes = reference.Element.SelectNodes("IDENTIFIER");
			foreach(XmlElement element in nodes)
			{
				string tableOrViewName = element.GetAttribute("value");
				tableOrViewName = targetScheme.Unquote(this.TargetConnection, tableOrViewName, true);
				identifiers.Add(tableOrViewName);
			}

			return identifiers;
		}

		/// <summary>
		/// Retrieves the unquoted names of the schemas, tables, views etc that will be used in the given reference
		/// </summary>
		/// <param name="reference"></param>
		/// <returns></returns>
		public List<string> UnquotedIdentifiers(StatementTableReference reference)
		{
			List<string> identifiers = new List<string>();

			TrlScheme targetScheme = this.TargetConnection.Scheme;

			XmlNodeList nodes = reference.Element.SelectNodes("IDENTIFIER");
			foreach(XmlElement element in nodes)
			{
				string tableOrViewName = element.GetAttribute("value");
				tableOrViewName = targetScheme.Unquote(this.TargetConnection, tableOrViewName, true);
				if(targetScheme.NeedsQuoteInSql(this.TargetConnection, tableOrViewName))
				{
					tableOrViewName = targetScheme.Quote(this.TargetConnection, tableOrViewName, true);
				}
				identifiers.Add(tableOrViewName);
			}

			return identifiers;
		}

		private string ColumnIdentifier(ColumnName name)
		{
			// The identifier depth is the number of categories plus one for the column itself,
			// e.g. two categories give 3.
			int count = (name.Categories != null ? (name.Categories.Length + 1) : 1);
			return NormalizedIdentifier((XmlElement)name.Node, count);
		}

		public class Replacement : IComparable
		{
			public readonly int StartOffset;
			public readonly int EndOffset;
			public readonly string Text;

			public Replacement(int startOffset, int endOffset, string text)
			{
				StartOffset = startOffset;
				EndOffset = endOffset;
				Text = text;
			}

			/// <summary>
			/// Orders replacements by start offset. Two distinct replacements sharing a start
			/// offset are rejected, because ApplyReplacements could only apply one of them.
			/// </summary>
			public int CompareTo(object obj)
			{
				Replacement other = (Replacement)obj;
				if(other != this)
				{
					// olly-ollies not allowed
					if(StartOffset == other.StartOffset)
					{
						throw new Exception("Internal Exception");
					}
				}

				// Subtraction is safe here since offsets are non-negative text positions.
				return StartOffset - other.StartOffset;
			}
		}

		public static Replacement IdentifierReplacement(string newName, XmlElement element)
		{
			return IdentifierReplacement(newName, element, string.Empty, 0);
		}

		/// <summary>
		/// Returns text modifier to replace all of the identifiers under the 
		/// given element node.
		/// </summary>
		/// <param name="newName">Replacement name</param>
		/// <param name="element">Element node under which identifiers are composed</param>
		/// <returns></returns>
		private static Replacement IdentifierReplacement(string newName,
			XmlElement element,
			string newAlias,
			int appendCount)
		{
			// Spans every IDENTIFIER part of a dotted name (schema.table) so the whole qualified
			// name is replaced by newName.
			XmlNodeList nodes = element.SelectNodes("IDENTIFIER");
			int idx = nodes.Count;

			int startOffset = -1;
			int endOffset = -1;

			StringBuilder oldName = new StringBuilder();

			foreach(XmlElement identifier in nodes)
			{
				// idx counts down from the number of parts, so this break is never reached; idx
				// ends at 0 for the last part.
				if(--idx < 0)
				{
					break;
				}
				int offset = int.Parse(identifier.GetAttribute("offset"));
				int fragment = int.Parse(identifier.GetAttribute("size"));

				if(startOffset < 0)
				{
					startOffset = offset;
				}
				endOffset = offset + fragment;

				string fragmentText = identifier.GetAttribute("value");
				oldName.AppendFormat("{0}.", fragmentText);

				// Do not duplicate values
				if(idx < appendCount)
				{
					newName = string.Format("{0}.{1}", newName, fragmentText);
				}
			}

			XmlNode parentNode = element.ParentNode;
			// When the table reference already has an alias and a new alias is given, the span is
			// stretched to the end of the old alias, so "a.t x" becomes "newName newAlias" in one
			// replacement instead of two overlapping ones.
			if(parentNode != null && parentNode.Name == "TABLE_REF" && parentNode.SelectNodes("ALIAS").Count != 0 && !string.IsNullOrEmpty(newAlias))
			{
				// We have an alias already, replace it too
				XmlNode alias = parentNode.SelectSingleNode("ALIAS");
				endOffset = (int.Parse(alias.Attributes["offset"].Value) + int.Parse(alias.Attributes["size"].Value));

				newName = newName + " " + newAlias;
			}

			return new Replacement(startOffset, endOffset, newName);
		}

		public string MapStatement(IParserChunk chunk, string defaultSchema, out Connection newConnection)
		{
			return MapStatement(chunk, defaultSchema, out newConnection, null);
		}

		/// <summary>
		/// Map an sql statement to the conversion type.  The derived class retrieving this CrossQueryMapping from the factory
		/// will know what to set this as.  Cool?
		/// </summary>
		/// <param name="chunk">The parsed sql statement</param>
		/// <param name="defaultSchema">The users default schema</param>
		/// <param name="context">CrossQueryMapping context.  Optional data that can be used to help determine this query</param>
		/// <param name="newConnection">The connection that the resulting string of code will be ran against.  This may be the same as current connection</param>
		/// <returns>An string of sql converted specificly for the CrossQueryMapping conversion</returns>
		public virtual string MapStatement(IParserChunk chunk, string defaultSchema, out Connection newConnection, object context)
		{
			//List<string[]> mappedObjects should be clear by this point and ready for new tables
			mappedObjects = new List<string[]>();

			DebugLogging.Debug(LOGMODULE, "entered: CrossQueryMapping.MapStatement() *************************************************************************");
			DebugLogging.Debug(LOGMODULE, "sql text: {0}", Regex.Replace(chunk.Text, @"\s+", " ", RegexOptions.Multiline));

			EnsureInitialized();

			List<StatementTableReference> references = new List<StatementTableReference>();

			ReverseEngineerSql.TablesAndColumns tablesAndColumns = new ReverseEngineerSql.TablesAndColumns();

			// Expand virtual views until no longer possibe
			do
			{
				ExpandVirtualViews(ref chunk, tablesAndColumns, context);

				// Send back through the scanner again and get the new query info
				tablesAndColumns = GetTablesAndColumns(chunk, defaultSchema, context);
			} while(KeepExpandingVirtualViews(chunk, tablesAndColumns, context));

			// Read after expansion so replacement offsets refer to this text.
			string originalText = chunk.Text;

			Dictionary<string, StatementTableReference> aliasToReferencesMap = new Dictionary<string, StatementTableReference>(StringComparer.InvariantCultureIgnoreCase);
			HashSet<string> allAliasesInUse = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase);

			foreach(TableName tableName in tablesAndColumns.Tables)
			{
				if(tableName == null)
				{
					continue;
				}

				StatementTableReference reference = new StatementTableReference(tableName, this, context);
				reference.Alias = tableName.Alias;
				reference.Identifier = NormalizedIdentifier((XmlElement)tableName.Node, 0);

				if(!string.IsNullOrEmpty(tableName.Alias))
				{
					// Let's check if alias is unique
					StatementTableReference existingReference;
					// A repeated alias is allowed only when it names the same object location; the
					// reference then reuses the first reference's alias and generated name.
					if(aliasToReferencesMap.TryGetValue(tableName.Alias, out existingReference))
					{
						if(tableName.Trl.Location != existingReference.GetObjectTrl(this, context).Location)
						{
							throw new DatabaseException(Global.GetString(typeof(CrossQueryMapping), "Table {0} and {1} are using the same alias {2} which is not allowed in cross query", reference.Identifier, existingReference.Identifier, tableName.Alias), TargetConnection);
						}

						reference.ParentReference = existingReference;
						reference.Alias = existingReference.Alias;
					}
					else
					{
						aliasToReferencesMap.Add(tableName.Alias, reference);
						// Aliases are compared case-insensitively after quotes are removed, so "A"
						// and a then count as the same alias.
						string normalizedAlias = reference.ModifyName(tableName.Alias, false); // We don't want quotes in alias as we will add our own anyway
						if(allAliasesInUse.Contains(normalizedAlias))
						{
							// We need to avoid duplicate aliases
							int i = 1;
							do
							{
								++i;
								normalizedAlias = string.Format("{0}_{1}", normalizedAlias, i);
							}
							while(allAliasesInUse.Contains(normalizedAlias));
						}
						allAliasesInUse.Add(normalizedAlias);

						reference.Alias = normalizedAlias; // We need to replace non-quotable alias by the one that is quotable
					}
				}

				references.Add(reference);
			}

			foreach(ColumnName cn in tablesAndColumns.Columns)
			{
				// An unqualified column is only accepted as "*", which marks every in-scope table
				// as wildcard; any other unresolved column is an internal error.
				if(cn.TableName == null)
				{
					//add it to all matching tables
					if(cn.Name == "*")
					{
						foreach(StatementTableReference reference in references)
						{
							if(TableInScopeForColumn(cn, reference.TableName))
							{
								reference.SetWildcard(this);
							}
						}
						continue;
					}
					else
					{
						throw new Exception("Internal Error: Column not resolved");
					}
				}
				else
				{
					bool foundTable = false;

					foreach(StatementTableReference reference in references)
					{
						// Reference equality on TableName: each column is attached to the first
						// reference built from the same parsed table.
						if(reference.TableName == cn.TableName)
						{
							reference.ColumnIdentifiers.Add(cn);
							reference.AddColumn(cn.Name, cn.Categories);

							foundTable = true;
							break;
						}
					}

					if(!foundTable)
					{
						throw new Exception("Internal Error: Couldn't find column table");
					}
				}
			}

			List<Replacement> replacements = new List<Replacement>();

			List<string> targetConnTypes = new List<string>();

			Connection referencesConnection = null;
			// and now that we're all mapped up, make sure our change is correct
			foreach(StatementTableReference reference in references)
			{
				// If the reference was duplicated change reference for the parent one
				string referenceName;
				Connection refConnection;
				if(reference.ParentReference != null)
				{
					// A reference sharing an alias with an earlier one is rewritten with the
					// earlier one's name so both spots stay consistent.
					referenceName = GenerateReference(reference.ParentReference, out refConnection, context);
				}
				else
				{
					// returns name of reference only from original sql
					referenceName = GenerateReference(reference, out refConnection, context);
				}

				if(refConnection != null)
				{
					// All references must resolve to one connection, since the mapped statement is
					// run against a single newConnection. A null connection from a reference is
					// ignored.
					if(referencesConnection != null && referencesConnection != refConnection)
					{
						throw new DatabaseException(Global.GetString(typeof(CrossQueryMapping), "You are not able to use these connection {0} and {1} in the same cross query", refConnection.Name, referencesConnection.Name), this.TargetConnection);
					}
					referencesConnection = refConnection;
				}

				// returns the "text of the element from the original sql that will replace the reference name"
				replacements.Add(IdentifierReplacement(referenceName, reference.Element, reference.Alias, 0));

				foreach(ColumnName cn in reference.ColumnIdentifiers)
				{
					// Remember to prepend the "new" name
					// returns a complete list of all columns from the original sql used in the reference
					replacements.Add(ColumnReplacement(referenceName, reference, cn));
				}

				// Collect target connection types, so that advisor will be able not to create too many XML files
				string targetConnType = reference.GetConnection(this, context).Type;
				if(!targetConnTypes.Contains(targetConnType))
				{
					targetConnTypes.Add(targetConnType);
				}
			}

			if(referencesConnection != null)
			{
				newConnection = referencesConnection;
			}
			else
			{
				newConnection = null;
			}

			// Sorted so the log entry is the same regardless of table order, e.g. "Excel-Oracle".
			targetConnTypes.Sort();
			Quest.Toad.ActionManagement.ActionInvoker.AppendLogEntry("ToadAnalyst." + this.GetType().Name, string.Join("-", targetConnTypes.ToArray()));

			// We need to translate offset to be correct within chunk and not statement
			int originalOffset = chunk.Offset;
			string translatedText = ApplyReplacements(originalText, originalOffset, replacements);
			DebugLogging.Debug(LOGMODULE, "sql mapped: {0}", Regex.Replace(translatedText, @"\s+", " ", RegexOptions.Multiline));
			DebugLogging.Debug(LOGMODULE, "leaving: CrossQueryMapping.MapStatement() *************************************************************************");
			return translatedText;
		}

		/// <summary>
		/// Applies a list of replacements to the text bounded by the given offsets
		/// Offsets should be valid from the given original text and the replacements
		/// doesn't overlap
		/// </summary>
		/// <param name="originalText">The original text to modify</param>
		/// <param name="originalOffset">The offset of the first text so that we can map offset to text</param>
		/// <returns>The modified text</returns>
		public static string ApplyReplacements(string originalText, int originalOffset, List<Replacement> replacements)
		{
			StringBuilder newText = new StringBuilder();
			// Offsets in replacements are absolute positions in the statement, while originalText
			// starts at originalOffset; subtracting originalOffset maps them into the string.
			// Example: chunk offset 100, replacement 112..118 copies text indices 0..12, then
			// resumes at index 18.
			int current = originalOffset;
			// Sorting by StartOffset is required because the loop copies text left to right; an
			// unsorted list would give a negative Substring length and throw. Two replacements
			// with the same start throw from CompareTo.
			replacements.Sort();

			foreach(Replacement r in replacements)
			{
				// Alway append text to the left of the replacement and the replaced text
				newText.Append(originalText.Substring(current - originalOffset, r.StartOffset - current));
				newText.Append(r.Text);
				current = r.EndOffset;
			}

			// Append rest of text if any
			newText.Append(originalText.Substring(current - originalOffset));

			return newText.ToString();
		}

		/// <summary>
		/// Returns whether base class has to expand virtual views
		/// </summary>
		/// <param name="chunk"></param>
		/// <param name="tablesAndColumns"></param>
		/// <param name="context"></param>
		/// <returns></returns>
		protected virtual bool KeepExpandingVirtualViews(IParserChunk chunk, ReverseEngineerSql.TablesAndColumns tablesAndColumns, object context)
		{
			return false;
		}

		/// <summary>
		/// Replaces all virtuals view by the sql that they represent.
		/// Throws exception if cannot return all of them.
		/// </summary>
		/// <param name="chunk"></param>
		/// <param name="tablesAndColumns"></param>
		/// <param name="context"></param>
		protected virtual void ExpandVirtualViews(ref IParserChunk chunk, ReverseEngineerSql.TablesAndColumns tablesAndColumns, object context)
		{
			string sqlTextWithFlattenedViews = ExpandVirtualViews(chunk.Text);
			// Reparses only when expansion changed the text and takes the first chunk produced, so
			// later chunks of the expanded text are ignored.
			if(sqlTextWithFlattenedViews != chunk.Text)
			{
				foreach(IParserChunk newChunk in SourceConnection.Parser.Chunks(sqlTextWithFlattenedViews))
				{
					chunk = newChunk;
					break;
				}
			}
		}

		Replacement ColumnReplacement(string newName, StatementTableReference reference, ColumnName column)
		{
			int begin, end;

			string columnName = string.Empty;

			if(column.Name != "*")
			{
				columnName = reference.GetColumnName(column.Name, column.Categories, this);
			}
			else
			{
				columnName = column.Name;
			}

			if(columnName != "*" && TargetConnection.Scheme.NeedsQuoteInSql(TargetConnection, columnName))
			{
				columnName = TargetConnection.Scheme.Quote(TargetConnection, columnName, true);
			}

			XmlElement parentNode = column.Node.ParentNode as XmlElement;
			// An unaliased select item gets "as <original name>" so the result column keeps the
			// source name rather than the mapped target name. The whole select item span is
			// replaced.
			if(parentNode != null && columnName != "*" && parentNode.Name == "SELECT_ITEM" && parentNode.SelectNodes("ALIAS").Count == 0 && doAliasing)
			{
				// This is to ensure that we will not have a weird column name of target database if source table does not have alias
				begin = int.Parse(parentNode.GetAttribute("offset"));
				end = begin + int.Parse(parentNode.GetAttribute("size"));
				return new Replacement(begin, end, (reference.Alias ?? newName) + "." + columnName + " as " + TargetConnection.Scheme.Quote(TargetConnection, column.Name, true));
			}
			else
			{
				XmlNodeList idents = column.Node.SelectNodes("IDENTIFIER");

				begin = -1;
				end = -1;

				foreach(XmlElement element in idents)
				{
					int offset = int.Parse(element.GetAttribute("offset"));
					int size = int.Parse(element.GetAttribute("size"));

					if(begin < 0)
					{
						begin = offset;
					}
					end = offset + size;
				}

				// Otherwise only the identifier parts are replaced and prefixed with the alias, or
				// the new table name when there is no alias.
				return new Replacement(begin, end, (reference.Alias ?? newName) + "." + columnName);
			}
		}

		public virtual string GenerateReference(StatementTableReference reference, out Connection newConnection, object context)
		{
			DebugLogging.Debug(LOGMODULE, "entered: CrossQueryMapping.GenerateReference() -------------------------------------------------------------------------");
			DebugLogging.Debug(LOGMODULE, "sql mapped: {0}", reference.ToString());

			newConnection = null;
			return string.Empty;
		}

		protected virtual void EnsureInitialized()
		{
		}

		public virtual void ClearMappedObjects()
		{
		}
	}
}
