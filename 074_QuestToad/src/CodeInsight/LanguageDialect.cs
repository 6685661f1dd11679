/*
 * Resolves the table-like references in a SQL statement into database objects, and builds
 * completion lists from them: columns, objects, owners, keywords, join conditions, CTE names,
 * column values, snippets and INSERT/UPDATE/WHERE templates. Most members override hooks of
 * BaseDialect. AddObject turns token ranges into objects, and the Read*List methods return items
 * for each include category. State is shared through the insight's ExtraContext hashtable:
 * AddObject stores WITH definitions under "CTETables", and the COLUMNS case stores the left side
 * of a comparison under "ColumnObject"; later lookups read both. Metadata comes from Trl objects
 * reached through the connection, and names are quoted and cased by the connection's scheme and
 * the global insight settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Xml;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Parser;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// Several virtual hooks here return null, empty or true, so this dialect lists no owners, adds
	/// no extra INSERT keywords and filters no JOINTABLE objects until a subclass supplies them.
	/// </summary>
	public class LanguageDialect : BaseDialect
	{
		/// <summary>
		/// Caps the distinct literals GenerateColumnData returns. The row scan stops as soon as
		/// this many distinct texts are collected, even if more rows were fetched.
		/// </summary>
		private const int MaxItems = 20;

		/// <summary>
		/// Passes the owner flag and the XML definition straight to the base; no state of its own
		/// is set up.
		/// </summary>
		public LanguageDialect(bool hasOwner, XmlDocument doc) : base(hasOwner, doc)
		{
		}

		/// <summary>
		/// Supplies the Trl that lists owners of a schema for ReadOwnerList. This version returns
		/// null, which leaves ReadOwnerList without a list to read unless a subclass overrides it.
		/// </summary>
		public virtual Quest.Toad.Trl.ITrl OwnerTrl(Quest.Toad.Db.IConnection connection, string schema)
		{
			return null;
		}
		/// <summary>
		/// The cast to the concrete Connection class means any other IConnection implementation
		/// throws InvalidCastException here.
		/// </summary>
		protected override IParser GetParser(Quest.Toad.Db.IConnection connection)
		{
			Quest.Toad.Db.Connection conn = (Quest.Toad.Db.Connection)connection;
			return conn.Parser;
		}
		// Add Object in From/Relation/...
		protected override DatabaseObject AddObject(Quest.Toad.Db.IConnection connection, Quest.QP5.IParsable piece, ObjectInsight objectInsight, List<Token> tokens, int start, int end, string defaultSchema, Hashtable extraContext)
		{
			// Tries each candidate type from objectInsight in turn on the token range from start
			// up to, but not including, end. It returns the first object that resolves, and a
			// shape that doesn't fit moves on to the next type. The double-brace view type, SQL
			// and CTEDEF have their own shape checks, and every other type goes through
			// dotted-name parsing. A NullReferenceException anywhere in the parse is swallowed and
			// yields null.
			try
			{
				// An empty range has no tokens to read, so nothing is added.
				if (start == end)
					return null;
				foreach (string type in objectInsight.Types)
				{
					string alias = null;
					// The object's span runs from the start of the first token to the end of the
					// last token in the range, whichever type ends up matching.
					int startOffset = tokens[start].Offset;
					int endOffset = tokens[end - 1].Offset + tokens[end - 1].Text.Length;

					if (type == "TOADVIEW")
					{
						// parse "{{view_name}} as alias"
						int viewend = end;
						// If the last token is not the closing braces, it is taken as the alias
						// and the view must end one token earlier. For example, tokens {{sales}} s
						// give viewend = start + 1 and alias s.
						if (!tokens[end - 1].Text.EndsWith("}}"))
						{
							viewend--;
							alias = tokens[end - 1].Text;
						}
						// The view must be one token wrapped in double braces. The name inside is
						// the text minus two characters at each end, so {{sales}} becomes sales.
						if (viewend == start + 1
						 && tokens[start].Text.StartsWith("{{")
						 && tokens[start].Text.EndsWith("}}"))
						{
							string name = tokens[start].Text.Substring(2, tokens[start].Text.Length - 4);
							// Looks the view up for this connection. If none is found, the loop
							// goes on to the next type.
							Quest.Toad.VirtualViews.ToadView.ToadViewTrl trl = Quest.Toad.VirtualViews.ToadView.ToadViewScheme.FindView(name, connection);
							if (trl != null)
								return new DatabaseObject(startOffset, endOffset, trl, alias);
						}
					}
					else if (type == "SQL")
					{
						// parse "(hereIsSql) as alias"
						if (end - start <= 2 || (
							tokens[end - 1].Text != ")" &&
							tokens[end - 2].Text != ")" && !(
							end - start > 3 &&
							tokens[end - 3].Text == ")" &&
							String.Compare(tokens[end - 2].Text, "AS", true) == 0)))
						{
							// Accepted shapes, with end exclusive: the last token is ')' (no
							// alias), the next-to-last is ')' (an alias follows directly), or the
							// range ends in ') AS alias'. Two tokens or fewer cannot hold
							// parentheses around content.
							continue;
						}
						// endSql walks back to the closing parenthesis and takes the last token as
						// the alias when it isn't ')'. For ( ... ) AS t, endSql starts on t, steps
						// back to AS and then to ')', and the alias is t.
						int endSql = end - 1;
						if (tokens[endSql].Text != ")")
						{
							endSql--;
							alias = tokens[end - 1].Text;
							if (tokens[endSql].Text != ")")
								endSql--;
						}
						string sql;
						// When the range opens with '(', the text between the parentheses is the
						// query. Otherwise the range from start through the ')' is wrapped as
						// SELECT * FROM ..., which covers a shape such as name(args) alias.
						if (tokens[start].Text == "(")
						{
							// Token offsets are absolute, so piece.Offset is subtracted to index
							// into the piece text. The +1 and -1 drop the opening parenthesis from
							// the copied text.
							sql = piece.Text.Substring(tokens[start].Offset + 1 - piece.Offset, tokens[endSql].Offset - tokens[start].Offset - 1);
						}
						else
						{
							sql = String.Format("SELECT * FROM {0}", piece.Text.Substring(tokens[start].Offset - piece.Offset, tokens[endSql].Offset - tokens[start].Offset + tokens[endSql].Text.Length));
						}
						// If evaluating the SQL reports any parameters, this type is abandoned and
						// the next one is tried. Only parameter-free queries become derived
						// tables.
						object[] parameters = SqlFunction.EvaluateParameters(connection, sql);
						if (parameters != null && parameters.Length > 0)
							continue;
						// The derived table keeps the original span and any alias, so later column
						// lookups find it by that alias.
						return new DatabaseObject(startOffset, endOffset, Quest.Toad.Trl.TableFromSqlTrl.Create(sql, connection, null), alias);
					}
					else if (type == "CTEDEF")
					{
						// parse "cte_table_name (list_of_columns_optional) as (hereIsSql)"
						// find the left bracket after "As"
						int leftBracket = start + 1;
						// At this point leftBracket looks for the AS keyword after the CTE name.
						// The search stops two tokens before the end so that '(' and ')' can still
						// follow AS.
						for (; leftBracket < end - 2; leftBracket++)
						{
							if (String.Compare(tokens[leftBracket].Text, "as", true) == 0)
								break;
						}
						// Valid shapes are name AS ( body ) with AS right after the name, or name
						// ( columns ) AS ( body ) with a parenthesised list before AS. In both,
						// leftBracket indexes AS, leftBracket + 1 must be '(', and the range must
						// close with ')'.
						if (leftBracket < end - 2
						 && tokens[leftBracket + 1].Text == "("
						 && tokens[end - 1].Text == ")"
						 && (leftBracket == start + 1 || (
						 		leftBracket > start + 2
						 	 && tokens[start + 1].Text == "("
						 	 && tokens[leftBracket - 1].Text == ")"
						     )))
						{
							// The body is cut out between the '(' after AS and the final ')',
							// using offsets relative to the piece text.
							string sql = Substring(piece.Text, tokens[leftBracket + 1].Offset + 1 - piece.Offset, tokens[end - 1].Offset - tokens[leftBracket + 1].Offset - 1);
							Quest.Toad.Trl.TableFromSqlTrl trl = Quest.Toad.Trl.TableFromSqlTrl.Create(sql, connection, null);
							// The CTE name is stored as the alias, and later references are
							// matched against it.
							alias = tokens[start].Text;
							// add column names if present
							if (leftBracket != start + 1)
							{
								List<string> columns = new List<string>();
								// Column names sit at every second token inside the parentheses,
								// skipping the commas. For name ( a , b ) AS, j visits start+2 (a)
								// and start+4 (b) and stops before the ')' at start+5.
								for (int j = start + 2; j < leftBracket - 1; j += 2)
								{
									columns.Add(tokens[j].Text);
								}
								trl.ColumnAliases = columns;
							}
							// add to context
							List<DatabaseObject> cteTables = (List<DatabaseObject>)extraContext["CTETables"];
							if (cteTables == null)
							{
								extraContext["CTETables"] = cteTables = new List<DatabaseObject>();
							}
							cteTables.Add(new DatabaseObject(startOffset, endOffset, trl, alias));
							return null;
						}
						continue;
					}

					// General path: collects a dotted name. A leading or repeated '.' becomes an
					// empty part, so the tokens a . . b yield a, empty, b. The loop stops at the
					// first part that isn't followed by a dot.
					List<string> identifiers = new List<string>();
					int i = start;
					for (; i < end; )
					{
						identifiers.Add(tokens[i].Text == "." ? string.Empty : tokens[i].Text);
						if (++i >= end || tokens[i].Text != ".")
							break;

						if (i + 1 < end && tokens[i + 1].Text != ".")
						{
							++i;
						}
					}

					// A name that ends in a dot is incomplete and is not resolved. After the name,
					// an optional AS and one alias token may follow. Any further token leaves i
					// short of end, and this type is rejected.
					if (tokens[i - 1].Text != ".")
					{
						// there should not be white space between Identifier(, 
						// or Identifier. but end parse on ,
						if (i < end && String.Compare(tokens[i].Text, "AS", true) == 0)
							++i;
						
						if (i < end)
						{
							alias = tokens[i].Text;
							++i;
						}
						if (i == end)
						{
							// A CTE reference resolves only for an unqualified name equal,
							// ignoring case, to the alias of a definition stored earlier by
							// CTEDEF. Its own alias wins; otherwise the CTE name is kept as the
							// alias.
							if (type == "CTE")
							{
								if (identifiers.Count == 1)
								{
									List<DatabaseObject> cteTables = (List<DatabaseObject>)extraContext["CTETables"];
									if (cteTables != null)
									{
										foreach (DatabaseObject objectFromContext in cteTables)
										{
											if (String.Compare(objectFromContext.Alias, identifiers[0], true) == 0)
											{
												return new DatabaseObject(startOffset, endOffset, objectFromContext.Trl, alias ?? objectFromContext.Alias);
											}
										}
									}
								}
							}
							else
							{
								// Any other type is looked up in the catalog, which fills in the
								// default schema and owner.
								DatabaseObject result = FindDatabaseObject(type, connection, startOffset, endOffset, alias, identifiers, defaultSchema, extraContext);
								if (result != null)
									return result;
							}
						}
					}
				}
			}
			catch (System.NullReferenceException)
			{
			}

			// Reached when no type matched, the range was empty, a NullReferenceException was
			// swallowed, or a CTE definition was only recorded.
			return null;
		}

		// CodeInsight
		protected virtual DatabaseObject FindDatabaseObject(string type, IConnection connection, int startOffset, int endOffset, string alias, List<string> names, string defaultSchema, Hashtable extraContext)
		{
			// Resolves a name of one to three parts into an object; names is modified in place.
			// With owners, the parts read schema.owner.name. An unqualified name is first tried in
			// the default schema with its default owners, and a two-part name becomes owner.name
			// in the default schema. Without owners, the parts read schema.name.
			if (connection.Capabilities.HasOwner)
			{
				// add default owner if not given
				if (names.Count == 1)
				{
					string schema = QuoteObjectName(connection, defaultSchema);
					Quest.Toad.Trl.ITrl trl = FindDatabaseObject(type, connection, schema, null, names[0], extraContext);
					if (trl != null)
						return new DatabaseObject(startOffset, endOffset, trl, alias);
				}
				if (names.Count == 2)
					names.Insert(0, QuoteObjectName(connection, defaultSchema));
				if (names.Count == 3)
				{
					// For the SQL type no catalog lookup is done. A derived table is built from
					// the three parts, so names sales, dbo, t give SELECT * FROM sales.dbo.t.
					if (type == "SQL")
						return new DatabaseObject(startOffset, endOffset, Quest.Toad.Trl.TableFromSqlTrl.Create(String.Format("SELECT * FROM {0}.{1}.{2}", names[0], names[1], names[2]), connection, null), alias);
					else
					{
						Quest.Toad.Trl.ITrl trl = FindDatabaseObject(type, connection, names[0], names[1], names[2], extraContext);
                        if (trl != null)
							return new DatabaseObject(startOffset, endOffset, trl, alias);
					}
				}
			}
			else // there is no owner
			{
				// add schema if not given
				if (names.Count == 1)
					names.Insert(0, QuoteObjectName(connection,defaultSchema));
				// Without owners, the quoted default schema has already been inserted ahead of a
				// one-part name, so one- and two-part input both arrive here with two parts.
				if (names.Count == 2)
				{
					if (type == "SQL")
						return new DatabaseObject(startOffset, endOffset, Quest.Toad.Trl.TableFromSqlTrl.Create(String.Format("SELECT * FROM {0}.{1}", names[0], names[1]), connection, null), alias);
					else
					{
						Quest.Toad.Trl.ITrl trl = FindDatabaseObject(type, connection, names[0], null, names[1], extraContext);
                        if (trl != null)
							return new DatabaseObject(startOffset, endOffset, trl, alias);
					}

				}
			}
			return null;
		}

		protected override void GenerateInsight(IConnection connection, string defaultSchema, bool filtering, bool refresh, Insight insight, bool secondary, out bool hasSecondary, List<IInsightItem> ownerList, int pad, IInsightLookupRequest request)
		{
			// On refresh, the cached metadata of every object found in the statement is
			// invalidated before the base builds the list, so the columns are read again.
			if (refresh)
			{
				foreach (DatabaseObject dbo in insight.Objects)
					Quest.Toad.Cache.LiveCache.InvalidateCache(dbo.Trl.Location, false);
			}
			base.GenerateInsight(connection, defaultSchema, filtering, refresh, insight, secondary, out hasSecondary, ownerList, pad, request);
		}

		/// <summary>
		/// Builds the child items of one object: columns, or another named child list. A synonym is
		/// replaced by the object it points to, so its children come from the real object. COLUMNS
		/// goes to ReadColumnList when the Trl has columns; otherwise the child whose location ends
		/// in /&lt;include name&gt; is read as a list. Exceptions pass through
		/// NotificationManager.PreProcessException and are rethrown only in beta builds for
		/// non-database errors; otherwise the current result is returned.
		/// </summary>
		protected override List<IInsightItem> ReadExtraList(DatabaseObject obj, IncludeInsight include, string partialList, bool specifyObject, string defaultSchema, string qualifier, bool refresh, List<string> categoryIndex, Hashtable extraContext) {
			List<IInsightItem> result = new List<IInsightItem>();
			try {
				TrlCollection collection = null;
				Quest.Toad.Trl.ITrl trl = obj.Trl;
				Quest.Toad.Trl.ITrlSynonym syn = trl as Quest.Toad.Trl.ITrlSynonym;
				if (syn != null) {
					trl = syn.GetRealTrl();
					if (refresh)
						Quest.Toad.Cache.LiveCache.InvalidateCache(trl.Location, false);
				}

				if (include.Name == "COLUMNS") {
					Quest.Toad.Trl.ITrlColumnList columns = trl as Quest.Toad.Trl.ITrlColumnList;
					if (columns != null)
						return ReadColumnList(obj, include, trl, partialList, specifyObject, defaultSchema, qualifier, refresh, categoryIndex, extraContext);
				}

				if (collection == null) {
					Quest.Toad.Trl.ITrlList list = trl as Quest.Toad.Trl.ITrlList;
					if (list != null) {
						foreach (Quest.Toad.Trl.ITrl childTrl in list.GetTrls()) {
							// Children are matched by the last segment of their location. If the
							// match is not itself a list, the search stops and no items result.
							if (childTrl.Location.EndsWith("/" + include.Name)) {
								Quest.Toad.Trl.ITrlList l2 = childTrl as Quest.Toad.Trl.ITrlList;
								if (l2 == null)
									break;
								else {
									collection = l2.GetTrls();
									break;
								}
							}
						}
					}
				}
				if (collection != null && collection.Count > 0) {
					result = ReadList(obj.Trl.Connection, collection, partialList, null, include, null, null);
					// When the object must be named or a qualifier was typed, each item gets the
					// object's smart name plus a dot, so alias e gives e.name. A typed qualifier
					// that differs from that name, ignoring case, replaces it, so the inserted
					// text keeps the user's form.
					if (specifyObject || qualifier != null) {
						//specify the objectname for all items
						string objectName = GetObjectName(obj, defaultSchema, ObjectNameEnum.Smart);
						if (!string.IsNullOrEmpty(objectName)) {
							objectName += ".";
						}
						if (!string.IsNullOrEmpty(qualifier) && string.Compare(objectName, qualifier, true) != 0) {
							// fully quantified list is requested
							objectName = qualifier;
						}
						foreach (IInsightItem item in result) {
							item.PrependQualifier(objectName);
						}
					}
					return result;
				}
			} catch (Exception e) {
				e = NotificationManager.PreProcessException(e);
				if (Global.IsBeta && !(e is Quest.Toad.Exceptions.DatabaseException)) {
					throw;
				}
			}
			return result;
		}

		/// <summary>
		/// Lists the columns of sourceTrl, filtered by the typed prefix and the category path in
		/// categoryIndex, and qualifies them as ReadExtraList does. A column whose Categories run
		/// deeper than the typed path is not listed itself; the next category name is offered once
		/// instead, after the plain columns. If ColumnObject holds a compared column, each column
		/// gets a priority for ranking.
		/// </summary>
		protected virtual List<IInsightItem> ReadColumnList(DatabaseObject obj, IncludeInsight include, Quest.Toad.Trl.ITrl sourceTrl, string partialMatch, bool specifyObject, string defaultSchema, string qualifier, bool refresh, List<string> categoryIndex, Hashtable extraContext) {
			// Preparation
			DatabaseObject prevObj = null;
			// Priorities apply when the left side of a comparison is known. Columns whose base
			// datatypes match get 0 for the same name, 1 when their Datatype() results are equal,
			// and 2 otherwise. Every other column gets int.MaxValue below.
			Dictionary<Quest.Toad.Trl.ITrl, int> objTypeMatch = null;
			TrlCollection collection = sourceTrl.GetColumnTrls();
			if (extraContext.ContainsKey("ColumnObject")) {
				prevObj = (DatabaseObject)extraContext["ColumnObject"];
				// The stored object carries the compared column in its Tag, set by
				// FindColumnObject. If Tag is not a Trl, no priorities are set.
				Quest.Toad.Trl.ITrl trlObj = prevObj.Tag as Quest.Toad.Trl.ITrl;
				if (trlObj != null) {
					objTypeMatch = new Dictionary<Quest.Toad.Trl.ITrl, int>();
					foreach (Quest.Toad.Trl.ITrl trl in collection) {
						if (MatchingDatatype(trl, trlObj)) {
							if (string.Compare(trl.Name, trlObj.Name, true) == 0) {
								objTypeMatch[trl] = 0;
							} else if (trl.Datatype() == trlObj.Datatype()) {
								objTypeMatch[trl] = 1;
							} else {
								objTypeMatch[trl] = 2;
							}
						}
					}
				}
			}

			List<IInsightItem> result = new List<IInsightItem>();
			// The prefix is upper-cased once; the comparisons below ignore case as well.
			if (partialMatch != null)
				partialMatch = partialMatch.ToUpper();
			Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(obj.Trl.Connection);
			HashSet<string> namesVisited = null;
			foreach (Quest.Toad.Trl.ITrl trl in collection) {
				Quest.Toad.Trl.ITrlColumn column = trl as Quest.Toad.Trl.ITrlColumn;
				if (column != null) {
					string[] categories = column.Categories;
					if (categories != null) {
						// A column is kept only if its first categoryIndex.Count categories equal
						// the typed path, each compared raw or quoted and ignoring case. diff
						// stays true only on a full match, and any mismatch skips the column.
						if (categories.Length >= categoryIndex.Count) {
							bool diff = true;
							for (int i = 0; i < categoryIndex.Count; i++) {
								if (string.Compare(categories[i], categoryIndex[i], true) != 0
									&& string.Compare(scheme.Quote(obj.Trl.Connection, categories[i], true), categoryIndex[i], true) != 0) {
									diff = false;
									break;
								}
							}
							if (!diff)
								continue;
							// Instead of the deeper column, the next category name is collected
							// once. With an empty path and categories [address, city], address
							// goes into namesVisited, filtered by the partial prefix like a column
							// name.
							if (categories.Length > categoryIndex.Count) {
								// category identifier inserted
								string name = categories[categoryIndex.Count];
								if (partialMatch != null && !name.StartsWith(partialMatch, StringComparison.CurrentCultureIgnoreCase)
									&& !scheme.Quote(obj.Trl.Connection, name, true).StartsWith(partialMatch, StringComparison.CurrentCultureIgnoreCase)) {
									continue;
								}
								if (namesVisited == null) {
									namesVisited = new HashSet<string>(StringComparer.CurrentCultureIgnoreCase);
								}
								if (namesVisited.Contains(name)) {
									continue;
								} else {
									namesVisited.Add(name);
								}

								continue;
							}
						}
						// A column with fewer categories than the typed path cannot lie under it.
						// A column without categories is listed only when no category path was
						// typed.
						if (categoryIndex.Count > categories.Length)
							continue;
					} else {
						if (categoryIndex.Count > 0)
							continue;
					}
				}
				// Either the plain name or its quoted form may start with the prefix, so a prefix
				// typed with an opening quote still matches.
				if (partialMatch != null) {
					// check for matching of partial names
					string name = trl.Name;
					if (!name.StartsWith(partialMatch, StringComparison.CurrentCultureIgnoreCase)
						&& !scheme.Quote(obj.Trl.Connection, name, true).StartsWith(partialMatch, StringComparison.CurrentCultureIgnoreCase)) {
						continue;
					}
				}

				// Create item
				int imageIndex = GetImageIndex(trl);
				string caption = trl.Name;
				// The sort key is the name as Quote renders it (quoted and cased per settings),
				// while the caption stays the raw name.
				string sort = Quote(trl.Connection, trl.Name);
				ColumnInsightItem item = CreateColumnInsightItem(new InsightItem(imageIndex, SnippetTypeEnum.None, sort, caption, caption, trl, include), sourceTrl);
				result.Add(item);
				
				if (objTypeMatch != null) {
					// The priority comes from the column this item resolves to in the collection.
					// Columns not in the match table rank last with int.MaxValue.
					Quest.Toad.Trl.ITrl columnTrl = item.GetColumnTrl(collection);
					int match;
					if (!objTypeMatch.TryGetValue(columnTrl, out match)) {
						match = int.MaxValue;
					}
					item.Priority = match;
				}
			}

			// Category names follow the columns, sorted ignoring case and carrying no Trl, so
			// choosing one inserts only the quoted category name.
			if (namesVisited != null) {
				List<string> sortedList = new List<string>(namesVisited);
				sortedList.Sort(StringComparer.CurrentCultureIgnoreCase);
				foreach (string name in sortedList) {
					result.Add(new InsightItem(157, SnippetTypeEnum.None, Quote(sourceTrl.Connection, name), name, name, (Quest.Toad.Trl.ITrl)null, true));
				}
			}

			//specify the objectname for all items
			if (specifyObject || qualifier != null) {
				// Same qualifying rule as in ReadExtraList, applied to columns and category
				// entries alike.
				string objectName = GetObjectName(obj, defaultSchema, ObjectNameEnum.Smart);
				if (!string.IsNullOrEmpty(objectName))
					objectName += ".";
				if (!string.IsNullOrEmpty(qualifier) && string.Compare(objectName, qualifier, true) != 0) {
					// fully quantified list is requested
					objectName = qualifier;
				}
				foreach (IInsightItem item in result) {
					item.PrependQualifier(objectName);
				}
			}

			return result;
		}

		/// <summary>
		/// Overridable factory. This version wraps the generic item together with the object the
		/// column belongs to.
		/// </summary>
		protected virtual ColumnInsightItem CreateColumnInsightItem(IInsightItem item, Quest.Toad.Trl.ITrl objectTrl) {
			return new ColumnInsightItem(item, objectTrl);
		}

		/// <summary>
		/// Produces items for include categories that are not plain catalog lists, switching on the
		/// include name. COLUMNS only records the compared column under ColumnObject and adds
		/// nothing. Other cases build templates, join conditions, CTE names, parser-expected
		/// keywords or sampled values. Unknown names give an empty list, and exceptions are handled
		/// as in ReadExtraList.
		/// </summary>
		protected override List<IInsightItem> ReadVirtualList(IConnection connection, Insight insight, IncludeInsight include, bool filtering, string defaultSchema, bool refresh)
		{
			List<IInsightItem> result = new List<IInsightItem>();
			try
			{
				switch (include.Name)
				{
					case "COLUMNS":
						// After IN, ANY, SOME or ALL, no comparison column is recorded.
						if (LastKeywordAny(insight, true, "IN", "ANY", "SOME", "ALL"))
							break;
						DatabaseObject obj = FindColumnObject(connection, defaultSchema, insight);
						if (obj == null)
							break;
						// Hashtable.Add throws ArgumentException if ColumnObject is already set,
						// and the catch below handles that like any other exception.
						insight.ExtraContext.Add("ColumnObject", obj);
						break;
					case "TOADVIEW":
						// Each saved view is offered inside double braces, the form AddObject
						// parses back. The format string's doubled braces produce {{name}}.
						foreach (Quest.Toad.VirtualViews.ToadView.ToadViewTrl trl in Quest.Toad.Trl.TrlScheme.CreateTrl("view:///VIEW").GetTrls())
							result.Add(new InsightItem(trl.ImageIndex, InsightItemTypeEnum.Unknown, ToadObjectType.Unknown, SnippetTypeEnum.None, String.Format("{{{{{0}}}}}", trl.Name), trl.Name, trl.Name, trl.Statement, String.Empty, include));
						break;
					case "CTECOLUMNS":
						// CTE columns are offered only when WITH definitions exist and the first
						// keyword after the cursor is FROM. Each column is prefixed by the CTE
						// name, or by its alias if FROM gives one, for example x.col for 'FROM cte
						// x'.
						List<CteObject> candidates = FindCTEObjects(connection, defaultSchema, insight.Tokens);
						if (candidates == null || candidates.Count <= 0)
							break;
						if (!NextKeywordIsFrom(connection, defaultSchema, insight))
							break;
						Dictionary<string, string> dboList = FindDbObjects(connection, defaultSchema, insight, candidates);
						foreach (CteObject cteObject in candidates)
						{
							if (cteObject.Columns != null)
							{
                                string tblName = cteObject.CteTableName;
                                string tblNameQt = Quote(connection, tblName);
								// An empty mapping means the CTE appears after FROM without an
								// alias, so the quoted name is kept as the prefix.
								if (dboList.ContainsKey(tblName) && !string.IsNullOrEmpty(dboList[tblName]))
								{
									tblNameQt = dboList[tblName];
                                    tblName = dboList[tblName];
								}
								foreach (string column in cteObject.Columns)
								{
                                    string colNameQt = Quote(connection, column);
                                    result.Add(new InsightItem(CompositeImageManager.CompositeImageIndex(418, 157)
                                        , InsightItemTypeEnum.ToadObjectType, ToadObjectType.TableColumn
                                        , tblNameQt + "." + colNameQt
                                        , tblName + "." + column, (IncludeInsight)null, IncludeCombine.Default, true));
								}
							}
						}
						break;
					case "CTETABLE":
						// CTETables exists only once AddObject has parsed a WITH definition. In
						// that case the stored names are filtered by at most one typed part;
						// otherwise the tokens are rescanned and every CTE name is offered
						// unfiltered.
						List<DatabaseObject> cteTables = (List<DatabaseObject>)insight.ExtraContext["CTETables"];
						// if WITH was found
						if (cteTables != null)
						{
							// An exact request, or one with more than one typed part, gets no CTE
							// names.
							if (!insight.Exactly && insight.PartialList.Count <= 1)
							{
								string partial = null;
								if (insight.PartialList.Count > 0)
									partial = insight.PartialList[0];
								
								foreach (DatabaseObject candidate in cteTables)
								{
									if (partial == null || candidate.Alias.StartsWith(partial, StringComparison.InvariantCultureIgnoreCase))
									{
										// don't return item with fully qualified name here since there is no concept of Schema and Database for cte tables.
										result.Add(new InsightItem(111, InsightItemTypeEnum.CteTable, ToadObjectType.Unknown, candidate.Alias, include));
									}
								}
							}
						}
						else
						{
							// look it up
							List<CteObject> cteList = FindCTEObjects(connection, defaultSchema, insight.Tokens);
							if (cteList != null && cteList.Count > 0)
							{
								foreach (CteObject cte in cteList)
								{
									result.Add(new InsightItem(CompositeImageManager.CompositeImageIndex(418, 111)
										, InsightItemTypeEnum.CteTable, ToadObjectType.Unknown, cte.CteTableName, cte.CteTableName, (IncludeInsight)null, IncludeCombine.Default, true));
								}
							}
						}
						break;
					case "COLUMNDATA":
						// Values for the right side of a comparison. The left column comes from
						// ColumnObject when COLUMNS stored it, or is found again otherwise, and
						// its Tag holds the column Trl.
						if (InsightSettings.Instance.ExcludeColumnData)
							break;

      					// find the left side of the comparison
						DatabaseObject ownerObj = (DatabaseObject)insight.ExtraContext["ColumnObject"];
						if (ownerObj == null)
						{
							ownerObj = FindColumnObject(connection, defaultSchema, insight);
						}
						if (ownerObj == null)
							break;
						Quest.Toad.Trl.ITrl ownerTrl = ownerObj.Trl;
						Quest.Toad.Trl.ITrl columnTrl = (Quest.Toad.Trl.ITrl)ownerObj.Tag;
                        if (ownerTrl == null || columnTrl == null)
                            break;
						result.AddRange(GenerateColumnData(ownerTrl, (Quest.Toad.Trl.ITrl)ownerObj.Tag));
						break;
					case "KEYWORD":
						// Keywords are offered only for a single, unqualified partial word.
						if (insight.Exactly || insight.PartialList.Count > 1)
							break;
						string text = string.Empty;
						int insertAt = 0;

						// Right after CREATE, the parsed text is just CREATE, and the insert point
						// is its end.
						if (LastKeywordAny(insight, true, "CREATE"))
						{
							text = "CREATE";
							insertAt = text.Length;
						}
						else
						{
							// Otherwise the piece text up to the cursor is parsed, with a space
							// added so the marker stays a separate token. For 'SELECT a', insertAt
							// is 9 and the marker starts there.
							text = insight.Piece.Text;
							int relativeOffset = insight.Offset - insight.Piece.Offset;
							if (relativeOffset < text.Length)
								text = text.Substring(0, relativeOffset);

							if (!string.IsNullOrEmpty(text) && !char.IsWhiteSpace(text[text.Length - 1]))
								text += " ";
							insertAt = text.Length;

							// Append a non-existing keyword to the end of the string being parsed so that
							// the parser generates a syntax error. At the error we can look at which tokens are expected and offer those as insight items.
							text += "QP5_STOP_PARSING_HERE";
						}

						// A message whose offset equals insertAt lists the tokens the parser
						// expected at that point. Only all-uppercase values other than '.' are
						// kept, filtered by the typed prefix ignoring case.
						string matchString = insight.PartialList.Count == 1 ? insight.PartialList[0] : null;
						foreach (IParserChunk chunk in ((Connection)connection).Parser.Chunks(text)) {
							foreach (XmlElement message in chunk.ParseInfo(QP5.ParseInfoFlag.Default).SelectNodes("//MESSAGE")) {
								int offset;
								if (int.TryParse(message.GetAttribute("offset"), out offset) && offset == insertAt) {
									List<string> expected = new List<string>();

									foreach (XmlElement et in message.SelectNodes("EXPECTED_TOKENS/EXPECTED_TOKEN")) {
										string tokenText = et.GetAttribute("value");
										if (tokenText == tokenText.ToUpper() && tokenText != ".") {
											if (matchString == null || tokenText.StartsWith(matchString, StringComparison.InvariantCultureIgnoreCase)) {
												expected.Add(tokenText);
											}
										}
									}
									result.AddRange(CheckAndImproveDataTypeList(expected, insight, include, connection, defaultSchema));
								}
							}
						}
						break;
					case "INSERT":
						// currently the only objects allowed are tables and views and I don't see a need to change that
						if (insight.Objects.Count <= 0)
							break;
						// Only the first object of the statement is used. Both the VALUES and
						// SELECT forms are offered, followed by any extra keywords a subclass
						// supplies.
						DatabaseObject o = insight.Objects[0];
						IInsightItem insert = GetInsertInsightItem(o, false);
						if (insert != null) {
							result.Add(insert);
						}
						insert = GetInsertInsightItem(o, true);
						if (insert != null) {
							result.Add(insert);
						}
						string[] extras = GetAdditionalKeywordsForInsert();
						if (extras == null || extras.Length <= 0)
							break;
						//Add to the result list
						foreach (string extra in extras)
							result.Add(PrepareInsightItem(extra));
						break;
					case "SELECTFROM":
						// SELECT ... FROM items appear when the statement has no objects yet or
						// the last keyword is SELECT. They are suppressed when WITH definitions
						// exist and FROM follows the cursor.
						if (insight.Objects.Count != 0 && !LastKeywordAny(insight, true, "SELECT"))
							break;

						List<CteObject> ctes = FindCTEObjects(connection, defaultSchema, insight.Tokens);
						// if CTEs are found and insight is called from alias part, don't suggest SELECT .. FROM
						if (ctes.Count > 0 && NextKeywordIsFrom(connection, defaultSchema, insight))
						{
							break;
						}

						GetSelectFromItems(connection, insight, result, filtering, defaultSchema, refresh);
						break;
					case "UPDATE":
						// The SET ... WHERE template needs exactly one target object.
						if (insight.Objects.Count != 1)
							break;
						DatabaseObject uo = insight.Objects[0];
						IInsightItem update = GetUpdateInsightItem(uo);
						if (update != null) {
							result.Add(update);
						}
						break;
					case "WHERE":
						foreach (DatabaseObject item in insight.Objects)
						{
							// One template per object. With several objects, each template
							// qualifies its key columns and names the table in its caption.
							IInsightItem where = GetWhereInsightItem(item, defaultSchema, insight.Objects.Count > 1);
							if (where != null) {
								result.Add(where);
							}
						}
						break;
					case "VARIABLE":
						AddVariables(connection, insight, include, result);
						break;
					case "JOINTABLE":
						// Objects that start before the cursor are visited from last to first.
						// Every relation in either direction turns its other end into a temporary
						// object, whose smart name followed by ' ON ' is prefixed to the
						// condition.
						foreach (DatabaseObject joinedObj in new Toad.Util.Iterators.IterReverse(insight.Objects))
						{
							if (joinedObj.StartOffset < insight.Offset && ValidIncludeObject(connection, joinedObj, insight)) {
								Quest.Toad.Trl.ITrlRelation objRel = joinedObj.Trl as Quest.Toad.Trl.ITrlRelation;
								if (objRel != null)
								{
									foreach (Quest.Toad.Trl.TrlRelation rel in objRel.GetReferedTo())
									{
										// The temporary object reuses the joined object's span but
										// has no alias, so its smart name is its catalog name.
										DatabaseObject tmpObj = new DatabaseObject(joinedObj.StartOffset, joinedObj.EndOffset, rel.ReferedFrom, null);
										IInsightItem item = AddRelationItem(tmpObj, joinedObj, rel, defaultSchema, null, false, true);
										string prefix = GetObjectName(tmpObj, defaultSchema, ObjectNameEnum.Smart) + " ON ";
										item.PrependQualifier(prefix);
										result.Add(item);
									}
									foreach (Quest.Toad.Trl.TrlRelation rel in objRel.GetReferedBy())
									{
										DatabaseObject tmpObj = new DatabaseObject(joinedObj.StartOffset, joinedObj.EndOffset, rel.ReferedTo, null);
										IInsightItem item = AddRelationItem(joinedObj, tmpObj, rel, defaultSchema, null, false, false);
										string prefix = GetObjectName(tmpObj, defaultSchema, ObjectNameEnum.Smart) + " ON ";
										item.PrependQualifier(prefix);
										result.Add(item);
									}
								}
							}
						}
						break;
					case "JOIN":
						// Skipped once COLUMNS has stored a comparison column. Otherwise the
						// object that starts latest before the cursor is joined against every
						// object before the cursor, itself included.
						if (insight.ExtraContext.ContainsKey("ColumnObject"))
							break;
						// Find nearest object (only for column name)
						DatabaseObject lastObj = null;
						List<DatabaseObject> otherObjects = new List<DatabaseObject>();
						foreach (DatabaseObject item in insight.Objects)
						{
							if (item.StartOffset < insight.Offset)
							{
								otherObjects.Add(item);
								if (lastObj == null || lastObj.StartOffset < item.StartOffset) {
									lastObj = item;
								}
							}
						}
						if (lastObj == null)
							break;
						result.AddRange(AddRelationList(connection, insight, otherObjects, lastObj, false, defaultSchema));
						break;
					case "RELATION":
						// Offers join conditions among all objects, one pass per object. The check
						// flag requires WHERE, AND or OR just before the cursor; lists after
						// IN/ANY/SOME/ALL and comparison sides are skipped.
						if (LastKeywordAny(insight, true, "IN", "ANY", "SOME", "ALL") || insight.ExtraContext.ContainsKey("ColumnObject"))
							break;
						foreach (DatabaseObject o1 in insight.Objects)
						{
							result.AddRange(AddRelationList(connection, insight, insight.Objects, o1, true, defaultSchema, true));
						}
						break;
					case "GROUPBYLIST":
						result.AddRange(GetGroupbyHint(connection, insight, defaultSchema));
						break;
					case "STAR":
						// Counts the objects that have columns, after resolving synonyms. An
						// expansion is offered only if one exists or an exact qualifier was typed.
						int objCount = 0;
						StringBuilder colNames = new StringBuilder();
						foreach (DatabaseObject dbo in insight.Objects)
						{
							Quest.Toad.Trl.ITrl trl = dbo.Trl;
							Quest.Toad.Trl.ITrlSynonym syn = trl as Quest.Toad.Trl.ITrlSynonym;
							if (syn != null)
							{
								trl = syn.GetRealTrl();
							}
							if (trl is Quest.Toad.Trl.ITrlColumnList)
							{
								objCount++;
							}
						}

						if (objCount > 0 || insight.Exactly)
						{
							bool multipleInTable = false;
							bool multipleInDB = false;
							// With several objects, distinct Trl paths with the database part
							// masked decide whether the tables really differ. multipleInTable then
							// picks smart names as prefixes, and multipleInDB, when no alias
							// exists, quoted table names.
							if (insight.Objects != null && insight.Objects.Count > 1)
							{
								multipleInDB = true;
								List<string> distinctTrl = new List<string>();
								foreach (DatabaseObject dbo in insight.Objects) {
									if (dbo.Trl != null) {
										Quest.Toad.Trl.TrlParser parser = new Quest.Toad.Trl.TrlParser(dbo.Trl);
										// Replacing the database part with a fixed placeholder
										// makes the same table reached through different databases
										// produce one entry in distinctTrl.
										parser.DatabaseObject = "Obj";//set to different value to get only the Trl without database info
										if (!distinctTrl.Contains(parser.Trl))
											distinctTrl.Add(parser.Trl);
									}
								}
								multipleInTable = distinctTrl.Count > 1;
							}
							foreach (DatabaseObject obj1 in insight.Objects)
							{
								string prefix = GetObjectNameCustom(obj1, defaultSchema, ObjectNameEnum.Smart, multipleInTable, multipleInDB);
								// With an exact qualifier, only the object whose prefix equals it,
								// ignoring case, is expanded. Otherwise a typed partial must start
								// its prefix.
								if (!insight.Exactly || (insight.PartialList.Count != 0 && String.Compare(prefix, insight.PartialList[0], true) == 0))
								{
									if (insight.Exactly || insight.PartialList.Count <= 0 || prefix.StartsWith(insight.PartialList[0], StringComparison.CurrentCultureIgnoreCase))
									{
										if (!string.IsNullOrEmpty(prefix))
											prefix += ".";
										Quest.Toad.Trl.ITrl trl = obj1.Trl;
										Quest.Toad.Trl.ITrlSynonym syn = trl as Quest.Toad.Trl.ITrlSynonym;
										if (syn != null)
										{
											trl = syn.GetRealTrl();
										}
										// When several objects have columns, an object without a
										// prefix is skipped, so no unqualified column list is
										// mixed in.
										if (objCount > 1 && string.IsNullOrEmpty(prefix))
											continue;

										Quest.Toad.Trl.ITrlColumnList columns = trl as Quest.Toad.Trl.ITrlColumnList;
										if (columns != null)
										{
											colNames = new StringBuilder();
											// ExpandStar writes every column as prefix plus
											// ColumnName, categories included. With the setting
											// off, or when no columns are known, the item stays
											// prefix.*.
											if (InsightSettings.Instance.ExpandStar)
											{
												TrlCollection cols = columns.GetColumnTrls();
												if (cols != null && cols.Count > 0)
												{
													foreach (Quest.Toad.Trl.ITrl t in cols)
													{
														if (colNames.Length > 0)
															colNames.Append(", ");
														colNames.Append(prefix);
														colNames.Append(ColumnName(t));
													}
												}
												else
												{
													colNames.Append(prefix);
													colNames.Append("*");
												}
											}
											else
											{
												colNames.Append(prefix);
												colNames.Append("*");
											}
											string caption = colNames.ToString();
											// The expanded list serves as caption and text, and
											// prefix.* is passed as the remaining string argument.
											result.Add(new InsightItem(62, InsightItemTypeEnum.ExpandAsterisk, ToadObjectType.TableColumn, caption, caption, prefix + "*", include));
										}
									}
								}
							}
						}
						break;
				}
			}
			catch (Exception e)
			{
				e = NotificationManager.PreProcessException(e);
				if (Global.IsBeta && !(e is Quest.Toad.Exceptions.DatabaseException))
				{
					throw;
				}
			}
			return result;
		}

		/// <summary>
		/// Filter hook for JOINTABLE. This version accepts every object.
		/// </summary>
		protected virtual bool ValidIncludeObject(IConnection connection, DatabaseObject databaseObject, Insight insight) {
			return true;
		}

		private string GetObjectNameCustom(DatabaseObject obj, string defaultSchema, ObjectNameEnum nameType, bool withSchema, bool withTable)
		{
			// Picks the STAR prefix: the alias when there is one, nothing for derived SQL tables
			// and brace views, the smart name when the tables differ, the quoted table name when
			// only databases could differ, and nothing otherwise.
			string sObjectName = string.Empty;
			if (!(String.IsNullOrEmpty(obj.Alias)))
			{
				sObjectName = obj.Alias;
			}
			else if (obj.Trl is Quest.Toad.Trl.TableFromSqlTrl || obj.Trl is Quest.Toad.VirtualViews.ToadView.ToadViewTrl)
			{
				sObjectName = string.Empty;
			}
			else if (withSchema)
			{
				sObjectName = GetObjectName(obj, defaultSchema, ObjectNameEnum.Smart);
			}
			else if (withTable)
			{
				IConnection conn = obj.Trl.Connection;
				Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(conn);
				sObjectName = scheme.Quote(conn, obj.Trl.Name, true);
			}
			else
			{
				sObjectName = string.Empty;
			}
			return sObjectName;
		}

		private InsightItem PrepareInsightItem(string caption)
		{
			// Fixed keyword item for the extra INSERT keywords; it carries no include.
			InsightItem item = new InsightItem(46, InsightItemTypeEnum.FixedValue, ToadObjectType.Unknown, caption, caption, (IncludeInsight)null, IncludeCombine.Default, false);
			return item;
		}

		/// <summary>
		/// Hook for extra INSERT keywords. The empty array makes the INSERT case stop after its two
		/// templates.
		/// </summary>
		protected virtual string[] GetAdditionalKeywordsForInsert()
		{
			return new string[]{ };
		}

		/// <summary>
		/// Builds a column reference with its category path, each part quoted. Categories [addr]
		/// and name city give addr.city, each part quoted and cased by Quote.
		/// </summary>
		protected string ColumnName(Quest.Toad.Trl.ITrl trl) {
			Quest.Toad.Trl.ITrlColumn column = trl as Quest.Toad.Trl.ITrlColumn;
			string[] cats = column != null ? column.Categories : null;
			if (cats != null) {
				StringBuilder ret = new StringBuilder();
				foreach (string name in cats)
					ret.AppendFormat("{0}.", Quote(trl.Connection, name));
				ret.Append(Quote(trl.Connection, trl.Name));
				return ret.ToString();
			}
			return Quote(trl.Connection, trl.Name);
		}

		/// <summary>
		/// Overridable column lookup; this version returns null.
		/// </summary>
		protected virtual Quest.Toad.Trl.ITrl GetColumnTrl(Quest.Toad.Trl.ITrl objectTrl) {
			return null;
		}

		#region IDialect Members
		/// <summary>
		/// Returns no database name; this version has no database context.
		/// </summary>
		public virtual string GetContextDatabase(string script, int offset, IConnection iconnection)
		{
			return string.Empty;
		}
		/// <summary>
		/// Samples values of one column for completion. It fetches rows of the object, finds the
		/// result column matching columnTrl, formats each value as a SQL literal and keeps up to
		/// MaxItems distinct texts. Unless Sorting is All, the items are sorted, because HashSet
		/// enumeration order is not specified.
		/// </summary>
		public virtual List<IInsightItem> GenerateColumnData(Quest.Toad.Trl.ITrl objectTrl, Quest.Toad.Trl.ITrl columnTrl)
		{
			Quest.FastData.FastColumn column = null;
			Quest.Toad.Trl.ITrlDatatype tdt = columnTrl as Quest.Toad.Trl.ITrlDatatype;
			Quest.FastData.FastTable table = FetchObjectData(objectTrl, columnTrl, 100);
			
			List<IInsightItem> result = new List<IInsightItem>();
			if (table != null)
			{
				foreach (Quest.FastData.FastColumn dc in table.Columns)
				{
					string trlName = dc.ColumnName;
					// Four forms match the result column name, ignoring case: equal, ending with
					// .col, starting with 'col - ', or containing '.col - '. For example, a column
					// Trl named T.PRICE matches result column PRICE.
					if (string.Compare(columnTrl.Name, trlName, StringComparison.CurrentCultureIgnoreCase) == 0
					    || columnTrl.Name.EndsWith("." + trlName, StringComparison.CurrentCultureIgnoreCase)
						|| columnTrl.Name.StartsWith(trlName + " - ", StringComparison.CurrentCultureIgnoreCase)
						|| columnTrl.Name.IndexOf("." + trlName + " - ", StringComparison.CurrentCultureIgnoreCase) >= 0)
					{
						column = dc;
						break;
					}
				}
			}
			if (column != null)
			{
				// Quoting follows the column's datatype when the Trl exposes one, and defaults to
				// quoted.
				bool quoteInSql = true;
				if (tdt != null)
					quoteInSql = tdt.QuoteInSql;
				bool unicode = column.ExtendedProperties.ContainsKey("UNICODE");
				HashSet<string> valuesVisited = new HashSet<string>();
				foreach (Quest.FastData.FastRow row in table.Rows)
				{
					object value = row[column];
					// SqlTypes values signal NULL through INullable, so they are turned into null
					// and rendered as the NULL keyword.
					var oDbNull = value as System.Data.SqlTypes.INullable;
					if ((oDbNull != null) && (oDbNull.IsNull))
					{
						value = null;
					}
					string text;
					if (value == null)
						text = "NULL";
					else
					{
						text = value.ToString();
						// Embedded single quotes are doubled, so O'Hara becomes 'O''Hara'. Unicode
						// columns then get an N in front, giving N'O''Hara'.
						if (quoteInSql)
							text = "'" + text.Replace("'", "''") + "'";
						if (unicode)
							text = "N" + text;
					}
					
					// Duplicates are dropped by literal text, and the scan stops once MaxItems
					// distinct values are held.
					if (!valuesVisited.Contains(text)) {
						valuesVisited.Add(text);
						if (valuesVisited.Count >= MaxItems) {
							break;
						}
					}
				}

				foreach (string name in valuesVisited) {
					InsightItem item = new InsightItem(46, InsightItemTypeEnum.ColumnData,
					                                   ToadObjectType.Unknown, name, name,
					                                   new IncludeInsight(string.Empty, IncludeTypeEnum.Fixed, false, false, false, IncludeCombine.None, false, null),
					                                   IncludeCombine.Default, true);
					result.Add(item);
				}

				if (InsightSettings.Instance.Sorting != InsightSettings.SortEnum.All)
					result.Sort();
			}
			return result;
		}
		/// <summary>
		/// Overridable fetch of sample rows for GenerateColumnData.
		/// </summary>
		protected virtual Quest.FastData.FastTable FetchObjectData (Quest.Toad.Trl.ITrl objectTrl, Quest.Toad.Trl.ITrl columnTrl, int fetchRows)
		{
			return Quest.Toad.Trl.DataTabShowTrl.FetchObjectdata (objectTrl, 100);
		}
		protected virtual List<CteObject> FindCTEObjects(IConnection connection, string defaultSchema, List<Token> tokens)
		{
			// Scans for every WITH and reads the comma-separated definitions after it: name AS (
			// body ) or name ( columns ) AS ( body ). k points at the WITH or comma before each
			// definition. After a closed body followed by a comma, k jumps to that comma;
			// otherwise k becomes -1 and the run ends. A WITH among the last five tokens starts no
			// scan.
			List<CteObject> result = new List<CteObject>();
			for (int i = 0; i < tokens.Count - 5; i++)
			{
				// find WITH keyword
				if (EqualIgnoreCase(tokens[i].Text, "WITH"))
				{
					// find and loop over subsequent VALID object references separated by commas
					// need to continue because there could be more after end of successful finding
					int k = i;
					while (k >= 0)
					{
						// check existance of bounding tokens
						if (k < 0 || (!EqualIgnoreCase(tokens[k].Text, "WITH") && tokens[k].Text != ","))
						{
							break;
						}

						int tokenStart = k;
						CteObject candidate = new CteObject();
						bool candidateOk = false;

						// declaration has no column given
						if (EqualIgnoreCase(tokens, k + 2, "AS") && EqualIgnoreCase(tokens, k + 3, "("))
						{
							candidate.CteTableName = tokens[k + 1].Text;
							// CTE body in brackets (optional) always has to be the final item
							int finalClosingBracketPosition = FindFinalClosingBracket(tokens, k + 3);
							if (finalClosingBracketPosition > 0)
							{
								candidateOk = true;
								// This is optional, but multiple statements must be separated
								if (EqualIgnoreCase(tokens, finalClosingBracketPosition + 1, ","))
								{
									k = finalClosingBracketPosition + 1;
								}
							}
							else
							{
								candidateOk = false;
							}
						}

						// declaration has a column list in brackets after CTE table's name
						else if (EqualIgnoreCase(tokens, k + 2, "("))
						{
							// this CteObject MUST have a column list
							candidate.CteTableName = tokens[k + 1].Text;
							int columnListFinalPos = -1;
							// Column list: every token up to the first ')' that is not a comma is
							// taken as a name, so n ( a , b ) gives a and b. An empty list makes
							// the candidate invalid.
							for (int j = k + 3; j < tokens.Count; j++)
							{
								// column list ends here
								if (tokens[j].Text == ")")
								{
									candidateOk = true;
									columnListFinalPos = j;
									break;
								}
								// column list continues
								if (tokens[j].Text != ",")
								{
									candidate.Columns.Add(tokens[j].Text);
								}
							}

							// no columns -> invalid
							if (candidate.Columns.Count < 1)
							{
								candidateOk = false;
							}

							
							// column list is OK, check the AS part and CTE body
							if (candidateOk && columnListFinalPos > 0)
							{
								// CTE body in brackets (optional) always has to be the final item
								if (EqualIgnoreCase(tokens, columnListFinalPos + 1, "AS"))
								{
									// The body must follow AS. Only a closed body followed by a
									// comma moves k on to the next definition.
									int finalClosingBracketPosition = FindFinalClosingBracket(tokens, columnListFinalPos + 2);
									if (finalClosingBracketPosition > 0
									    && EqualIgnoreCase(tokens, finalClosingBracketPosition + 1, ","))
									{
										k = finalClosingBracketPosition + 1;
									}
								}
								else
								{
									candidateOk = false;
								}
							}
						}

						// When no comma moved k, the run ends; the last candidate is still added
						// if it was valid.
						if (k == tokenStart)
						{
							k = -1;
						}

						if (candidateOk)
						{
							result.Add(candidate);
						}
					}
				}
			}

			return result;
		}

		protected virtual Dictionary<string, string> FindDbObjects(IConnection connection, string defaultSchema, Insight insight, List<CteObject> cteList)
		{
			// Maps each CTE name that appears after the next FROM to the alias given for it, or to
			// an empty string when punctuation follows the name directly. 'cte AS x' and 'cte x'
			// both map cte to x, and a later occurrence overwrites an earlier alias. Scanning
			// stops at the first keyword other than AS. CTE names match case-sensitively here.
			Dictionary<string, string> result = new Dictionary<string, string>();
			int nextKeywordPos = NextKeywordFromPosition(connection, defaultSchema, insight);
			if (nextKeywordPos < 0)
			{
				return result; // empty list
			}
			List<string> cteListOnlyNames = new List<string>();
			foreach (CteObject cteObject in cteList)
			{
				cteListOnlyNames.Add(cteObject.CteTableName);
			}

			List<Token> tokens = insight.Tokens;
			for (int i = nextKeywordPos + 1; i < tokens.Count; i++)
			{
				Token token = tokens[i];
				if (EqualIgnoreCase(token.Category, "keyword") && !EqualIgnoreCase(token.Text, "AS")) break;
				if (EqualIgnoreCase(token.Category, "identifier") && cteListOnlyNames.Contains(token.Text))
				{
					if (EqualIgnoreCase(tokens, i + 1, "punctuation", true))
					{
						if (!result.ContainsKey(token.Text))
						{
							result.Add(token.Text, string.Empty);
						}
					}
					else if (EqualIgnoreCase(tokens, i + 1, "keyword", true) && EqualIgnoreCase(tokens, i + 1, "AS", false))
					{
						string estimatedSchema = GetTokenText(tokens, i + 2);
						if (result.ContainsKey(token.Text))
						{
							result[token.Text] = estimatedSchema;
						}
						else
						{
							result.Add(token.Text, estimatedSchema);
						}
					}
					else if (EqualIgnoreCase(tokens, i + 1, "identifier", true))
					{
						string estimatedSchema = GetTokenText(tokens, i + 1);
						if (result.ContainsKey(token.Text))
						{
							result[token.Text] = estimatedSchema;
						}
						else
						{
							result.Add(token.Text, estimatedSchema);
						}
					}
				}
			}
			return result;
		}

		protected virtual bool NextKeywordIsFrom(IConnection connection, string defaultSchema, Insight insight)
		{
			// True when the first keyword after the cursor is FROM.
			int kwPos = NextKeywordFromPosition(connection, defaultSchema, insight);

			return kwPos >= 0;

		}
		protected virtual int NextKeywordFromPosition(IConnection connection, string defaultSchema, Insight insight)
		{
			// Finds the last token that starts before the cursor, then walks forward to the first
			// keyword. It returns that keyword's index if it is FROM and -1 otherwise.
			// Non-keywords are passed over, so 'SELECT a, b| FROM t' returns the FROM index and
			// 'SELECT a| WHERE' gives -1.
			int nextKeywordPos = -1;
			int currentPos = -1;

			int length = insight.Tokens.Count;
			//	find the current position's nearest token
			for (int i = length - 1; i >= 0; i--)
			{
				Token tmp = insight.Tokens[i];
				if (tmp.Offset < insight.Offset)
				{
					currentPos = i;
					break;
				}
			}
			if (currentPos < 0)
			{
				return -1;
			}

			//from the current posion, find the nearest "FROM" keyword
			for (int i = currentPos + 1; i < length; i++)
			{
				Token tmp = insight.Tokens[i];
				//once an unexpected thing is hit, stop
				if (EqualIgnoreCase(tmp.Category, "keyword"))
				{
					if (!EqualIgnoreCase(tmp.Text, "FROM"))
					{
						break;
					}
					else
					{
						nextKeywordPos = i;
						break;
					}
				}
			}

			return nextKeywordPos;
		}
		// --- internal helpers ---
		protected static int FindFinalClosingBracket(List<Token> tokens, int startToken)
		{
			// Returns the index of the ')' that matches the '(' at startToken by counting both
			// bracket kinds. For ( a ( b ) ) starting at 0 it returns 5. It returns -1 when
			// startToken is not '(' or the brackets never balance.
			if (tokens == null || tokens.Count < 1) return -1; // not found
			if (startToken < 0) startToken = 0;
			if (startToken >= tokens.Count) return -1; // not found

			if (tokens[startToken].Text != "(") return -1; // not found, important!

			int leftBrackets = 0;
			int rightBrackets = 0;
			for (int i = startToken; i < tokens.Count; i++)
			{
				if (tokens[i].Text == "(")
				{
					leftBrackets++;
				}
				if (tokens[i].Text == ")")
				{
					rightBrackets++;
				}
				if (leftBrackets == rightBrackets)
					return i;
			}
			return -1; // not found
		}

		protected static bool EqualIgnoreCase(string str1, string str2)
		{
			// Culture-invariant comparison that ignores case; two nulls compare equal.
			return String.Compare(str1, str2, true, CultureInfo.InvariantCulture) == 0;
		}
		protected static bool EqualIgnoreCase(List<Token> tokens, int number, string str)
		{
			// A null list or an out-of-range index gives false instead of throwing, so callers can
			// probe positions past the end.
			if (tokens == null || number < 0 || number >= tokens.Count)
				return false;
			return EqualIgnoreCase(tokens[number].Text, str);
		}
		protected static bool EqualIgnoreCase(List<Token> tokens, int number, string str, bool category)
		{
			if (tokens == null || number < 0 || number >= tokens.Count)
				return false;
			// category chooses whether the token's Category or its Text is compared.
			if (category)
				return EqualIgnoreCase(tokens[number].Category, str);
			return EqualIgnoreCase(tokens[number].Text, str);
		}
		protected static string GetTokenText(List<Token> tokens, int number)
		{
			// Missing positions read as an empty string.
			if (tokens == null || number < 0 || number >= tokens.Count)
				return string.Empty;
			return tokens[number].Text;
		}

		protected virtual DatabaseObject FindColumnObject(IConnection connection, string defaultSchema, Insight insight)
		{
			// First find the last object in the code we have seen.
			int index = insight.Tokens.Count - 1;
			// Steps back over tokens that end after the cursor, stopping at the last complete
			// token before it.
			while (index >= 0)
			{
				Token scanItem = insight.Tokens[index];
				if ((scanItem.Offset + scanItem.Text.Length) > insight.Offset)
				{
					index--;
					continue;
				}
				break;
			}
			// Walks backward from there, looking for a dotted name that resolves to a column of an
			// object in the statement, such as e.sal or sal. Reaching WHERE, ON, HAVING, AND or OR
			// first means there is no comparison column. The result's Tag holds the column Trl.
			while (index > 1)
			{
				switch (insight.Tokens[index].Text.ToUpper())
				{
					case "WHERE":
					case "ON":
					case "HAVING":
					case "AND":
					case "OR":
						return null;
				}

				// Found the last object in the code we have now to find parts of the definition for the object
				int tmp1 = index;

				// Parts are collected right to left, so e.sal gives [sal, e]. Index 0 is the
				// column, followed by the alias or table name, then owner, then schema.
				List<string> identifiers = new List<string>();
				while (tmp1 > 1)
				{
					// Get the value
					identifiers.Add(insight.Tokens[tmp1].Text);
					tmp1--;
					// No further qualifier, so the definition is complete
					if (insight.Tokens[tmp1].Text != ".")
					{
						DatabaseObject dbo = FindColumnObject(insight, identifiers, connection, defaultSchema);
						if (dbo == null)
							break;
						Token tokenObject = insight.Tokens[tmp1 + 1];
						foreach (Quest.Toad.Trl.ITrl trl in dbo.Trl.GetColumnTrls())
						{
							// The column part is unquoted, or upper-cased when it had no quotes,
							// then compared with each column name ignoring case.
							if (String.Compare(trl.Name, UnquotedName(connection, identifiers[0]), true) != 0)
								continue;
							return new DatabaseObject(tokenObject.Offset+tokenObject.Text.Length, insight.Tokens[index].Offset, dbo.Trl, dbo.Alias){Tag = trl};
						}
						// If the name resolves to an object but not to one of its columns, this
						// token is given up and the scan moves one token further back.
						break;
					}
					tmp1--;
				}

				index--;
			}
			return null;
		}
		protected virtual DatabaseObject FindColumnObject(Insight insight, List<string> identifiers, IConnection connection, string defaultSchema)
		{
			// Resolves the reversed name parts to an object of the statement. A bare column works
			// only when the statement has exactly one object. x.col is tried by alias, where the
			// last matching object wins, and then by table name in the default schema, with a
			// default owner when owners exist. Longer names also match owner and schema parts.
			// Table names compare case-sensitively against the unquoted part, so emp written
			// without quotes matches only a table named EMP.
			DatabaseObject tokenObject = null;
			if (identifiers.Count == 1 && insight.Objects.Count == 1)
				tokenObject = insight.Objects[0];
			else if (identifiers.Count == 2)
			{
				// Check if we can find instance using alias
				foreach (DatabaseObject scanObject in insight.Objects)
				{
					if (String.Compare(scanObject.Alias, UnquotedName(connection, identifiers[1]), true) != 0)
						continue;
					tokenObject = scanObject;
				}
				// Else we derive instance from the defaultSchema
				if (tokenObject == null)
				{
					if (connection.Capabilities.HasOwner)
					{
						foreach (string owner in DefaultOwner(connection, defaultSchema))
						{
							foreach (DatabaseObject scanObject in insight.Objects)
							{
								if (String.Compare(scanObject.Trl.Parser.Schema, defaultSchema, true) != 0)
									continue;
								if (String.Compare(GetOwner(scanObject.Trl), owner, true) != 0)
									continue;
								if (String.Compare(scanObject.Trl.Name, UnquotedName(connection, identifiers[1])) != 0)
									continue;
								tokenObject = scanObject;
								break;
							}
						}
					}
					else
					{
						foreach (DatabaseObject scanObject in insight.Objects)
						{
							if (String.Compare(scanObject.Trl.Parser.Schema, defaultSchema, true) != 0)
								continue;
							if (String.Compare(scanObject.Trl.Name, UnquotedName(connection, identifiers[1])) != 0)
								continue;
							tokenObject = scanObject;
							break;
						}
					}
				}
			}
			else if (identifiers.Count == 3)
			{
				if (connection.Capabilities.HasOwner)
				{
					foreach (DatabaseObject scanObject in insight.Objects)
					{
						if (String.Compare(scanObject.Trl.Parser.Schema, defaultSchema, true) != 0)
							continue;
						if (String.Compare(GetOwner(scanObject.Trl), UnquotedName(connection, identifiers[2]), true) != 0)
							continue;
						if (String.Compare(scanObject.Trl.Name, UnquotedName(connection, identifiers[1])) != 0)
							continue;
						tokenObject = scanObject;
						break;
					}
				}
				else
				{
					foreach (DatabaseObject scanObject in insight.Objects)
					{
						if (String.Compare(scanObject.Trl.Parser.Schema, UnquotedName(connection, identifiers[2]), true) != 0)
							continue;
						if (String.Compare(scanObject.Trl.Name, UnquotedName(connection, identifiers[1])) != 0)
							continue;
						tokenObject = scanObject;
						break;
					}
				}
			}
			else if (identifiers.Count == 4 && connection.Capabilities.HasOwner)
			{
				foreach (DatabaseObject scanObject in insight.Objects)
				{
					if (String.Compare(scanObject.Trl.Parser.Schema, UnquotedName(connection, identifiers[3]), true) != 0)
						continue;
					if (String.Compare(GetOwner(scanObject.Trl), UnquotedName(connection, identifiers[2]), true) != 0)
							continue;
					if (String.Compare(scanObject.Trl.Name, UnquotedName(connection, identifiers[1])) != 0)
						continue;
					tokenObject = scanObject;
					break;
				}
			}
			return tokenObject;
		}
		protected static void AddVariables(IConnection connection, Insight insight, IncludeInsight include, List<IInsightItem> result)
		{
			// Offers variables only when at most one loose partial is present; an exact or
			// multi-part request adds nothing. Names from ExtraContext Variables are filtered by
			// that prefix. Predefined binds follow when nothing or a ':' prefix is typed.
			string prefix = string.Empty;
			List<string> partial = new List<string>(insight.PartialList);
			if (!insight.Exactly && partial.Count > 0)
			{
				prefix = partial[0];
				partial.RemoveAt(0);
			}
			if (partial.Count == 0)
			{
				if (insight.ExtraContext.ContainsKey("Variables"))
				{
					List<string> variables = (List<string>)insight.ExtraContext["Variables"];
					foreach (string variable in variables)
					{
						if (prefix.Length == 0 || variable.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
							result.Add(new InsightItem(328, InsightItemTypeEnum.ToadObjectType, ToadObjectType.Variable, variable, " " + variable, include));
					}
				}
				// Add global bind variables
				if (prefix.Length == 0 || prefix.StartsWith(":"))
				{
					foreach (IDataParameter parameter in Quest.Toad.VirtualViews.GlobalVariablesContents.PredefinedBinds(connection))
					{
						string realName = parameter.ParameterName;
						// A leading :, ? or @ is replaced with ':', so @id becomes :id. A name
						// left with one character, such as a lone ?, is dropped.
						if (realName.IndexOfAny(new char[] { ':', '?', '@' }) == 0)
						{//exclude this list, they will be added as ':'
							realName = ":" + realName.Substring(1);
						}
						if (realName.Length > 1)
						{ //was able to get rid of any '?' and ':' bindstyles in parameter name as can be encountered with odbc for instance
							if (prefix.Length == 0 || realName.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
								result.Add(new InsightItem(751, InsightItemTypeEnum.ToadObjectType, ToadObjectType.Variable, realName, include));
						}
					}
				}
			}
		}

		protected virtual List<IInsightItem> GetGroupbyHint(IConnection connection, Insight insight, string defaultSchema)
		{
			// Builds one GROUP BY suggestion from the select list. It finds the SELECT nearest
			// before the first object and splits the tokens up to FROM at commas. Members with
			// SUM/AVG/MAX/MIN/COUNT calls or '*' are dropped, aliases are cut off, and members
			// ending in ')' are skipped. SELECT d.name AS n, COUNT(*) FROM d gives the hint
			// d.name.
			List<IInsightItem> newitems = new List<IInsightItem>();
			if ((insight.Objects != null) && (insight.Objects.Count > 0))
			{
				// determine the beginning of the insight objects
				int firstFromOffset = insight.Objects[0].StartOffset;
				foreach (DatabaseObject dbo in insight.Objects)
				{
					if (dbo.StartOffset < firstFromOffset)
					{
						firstFromOffset = dbo.StartOffset;
					}
				}

				// pick clues from the code in the statement,
				// Find the nearest "select" keyword 
				Token nearestSelKW = null;
				int nearestSelPos = (-1);
				for (int i = insight.Tokens.Count - 1; i >= 0; i--)
				{
					Token token = insight.Tokens[i];
					if (token.Offset < firstFromOffset
					    && String.Compare(token.Category, "keyword", true) == 0
					    && String.Compare(token.Text, "SELECT", true) == 0)
					{
						nearestSelKW = token;
						nearestSelPos = i;
						break;
					}
				}

				// Find the member expressions in SELECT list
				if (nearestSelKW != null)
				{
					List<List<Token>> allMembers = new List<List<Token>>();
					List<Token> member = new List<Token>();
					for (int i = nearestSelPos + 1; i < insight.Tokens.Count; i++)
					{
						Token token = insight.Tokens[i];
						if ((String.Compare(token.Category, "keyword", true) == 0 && String.Compare(token.Text, "FROM", true) == 0) ||
						    token.Offset >= firstFromOffset)
						{
							if (member.Count > 0)
								allMembers.Add(member);
							member = new List<Token>();
							break;
						}

						// Commas close the current member; a FROM keyword or the first object's
						// offset closes the last one.
						if (String.Compare(token.Category, "punctuation", true) == 0 && token.Text == ",")
						{
							if (member.Count > 0)
								allMembers.Add(member);
							member = new List<Token>();
							continue;
						}

						member.Add(token);
					}

					// filter out items with aggregate functions or asteriska
					List<List<Token>> filtered = new List<List<Token>>();
					foreach (List<Token> tokens in allMembers)
					{
						bool hasAggregateFunc = false;
						bool hasAsterisk = false;
						for (int i = 0; i < tokens.Count; i++)
						{
							Token t = tokens[i];
							if (String.Compare(t.Category, "identifier", true) == 0
							    && i < tokens.Count - 1 && tokens[i + 1].Text == "("
							    && IsAggregateFunction(t.Text))
							{
								hasAggregateFunc = true;
								break;
							}

							if (String.Compare(t.Category, "identifier", true) == 0 &&
							    t.Text == "*")
							{
								hasAsterisk = true;
								break;
							}
						}
						if (!hasAggregateFunc && !hasAsterisk)
						{
							filtered.Add(tokens);
						}
					}

					// reconstruct the text from compreessed tokens
					StringBuilder selList = new StringBuilder();
					int count = 0;
					foreach (List<Token> tokens in filtered)
					{
						int lastIdx = tokens.Count - 1;
						Token token = tokens[lastIdx];
						int end = token.Offset + token.Text.Length;
						int start = tokens[0].Offset;
						int pieceStart = insight.Piece.Offset;
						string additional = string.Empty;
						
						// Column names can have an alias
						if (String.Compare(token.Category, "identifier", true) == 0 && lastIdx > 0)
						{
							Token prevToken = tokens[lastIdx - 1];
							if (String.Compare(prevToken.Category, "keyword", true) == 0
							    && String.Compare(prevToken.Text, "AS", true) == 0)
							{
								additional = insight.Piece.Text.Substring(start - pieceStart, prevToken.Offset - start);
							}
							// single or double quoted alias
							else if (token.Offset > prevToken.Offset + prevToken.Text.Length)
							{
								additional = insight.Piece.Text.Substring(start - pieceStart, token.Offset - start);
							}
							else
							{
								additional = insight.Piece.Text.Substring(start - pieceStart, end - start);
							}
						}
						else
						{
							additional = insight.Piece.Text.Substring(start - pieceStart, end - start);
						}
						// ignore function calls e.g. to_date(everything), avg(...)
						if (!additional.Trim().EndsWith(")"))
						{
							if (count > 0)
							{
								selList.Append(", ");
							}
							count++;
							selList.Append(additional.Trim());
						}
					}

					if (selList.Length > 0)
					{
						string hint = selList.ToString();
						InsightItem item = new InsightItem(267, InsightItemTypeEnum.ColumnData, ToadObjectType.Unknown,
														   hint, hint, hint.Replace(Environment.NewLine, " ").Replace("\n", " ").Replace("  "," "), (IncludeInsight)null);
						newitems.Add(item);
					}
				}
			}
			return newitems;
		}

		protected virtual bool IsAggregateFunction(string token)
		{
			// Only these five names count as aggregates, ignoring case; subclasses can extend the
			// set.
			return String.Compare(token, "SUM", true) == 0
			    || String.Compare(token, "AVG", true) == 0
			    || String.Compare(token, "MAX", true) == 0
			    || String.Compare(token, "MIN", true) == 0
			    || String.Compare(token, "COUNT", true) == 0;
		}

		/// <summary>
		/// Builds join conditions between obj and each object in otherObjects from three sources:
		/// foreign keys where obj is referenced, foreign keys of the other objects that point at
		/// obj, and column pairs whose base types match, either both primary keys or sharing a
		/// name. A caption must start with the typed partial path. Column pairs whose text repeats
		/// a relation item are dropped.
		/// </summary>
		protected virtual List<IInsightItem> AddRelationList(IConnection connection, Insight insight, List<DatabaseObject> otherObjects, DatabaseObject obj, bool noParent, string defaultSchema, bool withCheckSuitable)
		{
			// Get the relations
			Quest.Toad.Trl.ITrlRelation objRel = obj.Trl as Quest.Toad.Trl.ITrlRelation;
			Quest.Toad.Trl.TrlRelation[] references = null;
			if (objRel != null && !noParent)
			{
				references = objRel.GetReferedBy();
			}

			List<IInsightItem> relationItems = new List<IInsightItem>();
			// With withCheckSuitable, the last token before the cursor must be the keyword WHERE,
			// AND or OR; otherwise no conditions are returned.
			if (withCheckSuitable)
			{
				bool result = true;
				for (int i = insight.Tokens.Count - 1; i > 0; i--)
				{
					Token tmp = insight.Tokens[i];
					if (tmp.Offset < insight.Offset)
					{
						if (String.Compare(tmp.Category, "keyword", true) == 0 &&
						    (String.Compare(tmp.Text, "WHERE", true) == 0 ||
						     String.Compare(tmp.Text, "AND", true) == 0   ||
						     String.Compare(tmp.Text, "OR", true) == 0))
						{
							break;
						}
						else
						{
							result = false;
							break;
						}
					}
				}
				if (!result)
					return relationItems;
			}
			
			// Get the column definition
			List<IInsightItem> columnItems = new List<IInsightItem>();
			Quest.Toad.Trl.ITrlColumnList columns = obj.Trl as Quest.Toad.Trl.ITrlColumnList;
			// Only columns without categories take part. They are keyed ignoring case for
			// same-name pairing, and primary-key columns are also listed for key-to-key pairing.
			Dictionary<string, Quest.Toad.Trl.ITrl> objectColDict = new Dictionary<string, Quest.Toad.Trl.ITrl>(StringComparer.InvariantCultureIgnoreCase);
			List<Quest.Toad.Trl.ITrl> objectColPKs = new List<Quest.Toad.Trl.ITrl>();
			if (columns != null) {
				foreach (Quest.Toad.Trl.ITrl t in columns.GetColumnTrls()) {
					Quest.Toad.Trl.ITrlColumn t1 = t as Quest.Toad.Trl.ITrlColumn;
					if (t1 == null || t1.Categories == null || t1.Categories.Length <= 0) {
						// Add the Column if it has no categories - doesn't user categories like it should
						if (t1 != null && t1.PrimaryKey) {
							objectColPKs.Add(t);
						}
						objectColDict.Add(t.Name, t);
					}
				}
			}

			// Build the text to match from the partial list
			string match = string.Empty;
			// The partial parts are joined with dots, and an exact request adds a trailing dot, so
			// parts e and d with Exactly give 'e.d.'. Every caption must start with this text.
			foreach (string part in insight.PartialList)
			{
				if (match.Length > 0)
					match += ".";
				match += part;
			}
			if (insight.Exactly)
				match += ".";
			
			foreach (DatabaseObject otherObj in otherObjects)
			{
				// Check for a master -> detail link
				if (references != null)
				{
					foreach (Quest.Toad.Trl.TrlRelation rel in references)
					{
						if (rel.ReferedTo.Location != otherObj.Trl.Location || rel.ReferedFromItems == null)
							continue;

						// swap is true when obj sits at or after otherObj in the list, which flips
						// the sides of the caption. If that caption fails the partial match, the
						// opposite order is tried.
						IInsightItem item = AddRelationItem(obj, otherObj, rel, defaultSchema, match,
															otherObjects.IndexOf(obj) -otherObjects.IndexOf(otherObj) >= 0, false);
						if (item != null)
							relationItems.Add(item);
						else
						{
							item = AddRelationItem(obj, otherObj, rel, defaultSchema, match,
													otherObjects.IndexOf(obj) -otherObjects.IndexOf(otherObj) < 0, false);
							if (item != null)
								relationItems.Add(item);
						}
					}
				}
				
				// Check for a detail -> master link?
				if ((!noParent && otherObj != obj) || otherObjects.IndexOf(otherObj) > otherObjects.IndexOf(obj))
				{
					objRel = otherObj.Trl as Quest.Toad.Trl.ITrlRelation;
					if (objRel != null)
					{
						foreach (Quest.Toad.Trl.TrlRelation rel in objRel.GetReferedBy())
						{
							if (rel.ReferedTo.Location != obj.Trl.Location || rel.ReferedFromItems == null)
								continue;
	
							IInsightItem item =  AddRelationItem(otherObj, obj, rel, defaultSchema, match,
																 otherObjects.IndexOf(obj) -otherObjects.IndexOf(otherObj) < 0, false);
							if (item != null) {
								relationItems.Add(item);
							} else {
								item = AddRelationItem(obj, otherObj, rel, defaultSchema, match,
								                       otherObjects.IndexOf(obj) - otherObjects.IndexOf(otherObj) >= 0, false);
								if (item != null)
									relationItems.Add(item);
							}
						}
					}
					
					// Check for primarykey == foreignkey (a WHERE condition based join)
					// keep in mind that FromObj = first object, OtherObj = second object - one is no parent
					columns = otherObj.Trl as Quest.Toad.Trl.ITrlColumnList;
					if (columns != null) {
						foreach (Quest.Toad.Trl.ITrl t in columns.GetColumnTrls()) {
							Quest.Toad.Trl.ITrlColumn t1 = t as Quest.Toad.Trl.ITrlColumn;
							if (t1 == null || t1.Categories == null || t1.Categories.Length <= 0) {
								// Add the Column if it is a PK - normally it should be easy to check for FK as well
								if (t1 != null && t1.PrimaryKey) {
									foreach (Quest.Toad.Trl.ITrl t2 in objectColPKs) {
										if (MatchingDatatype(t, t2)) {
											IInsightItem item;
											if (otherObjects.IndexOf(obj) < otherObjects.IndexOf(otherObj))
												item = AddJoinColumn(obj, t2, otherObj, t, defaultSchema, match);
											else
												item = AddJoinColumn(otherObj, t, obj, t2, defaultSchema, match);
											if (item != null)
												columnItems.Add(item);
											else {
												if (otherObjects.IndexOf(obj) >= otherObjects.IndexOf(otherObj))
													item = AddJoinColumn(obj, t2, otherObj, t, defaultSchema, match);
												else
													item = AddJoinColumn(otherObj, t, obj, t2, defaultSchema, match);
												if (item != null)
													columnItems.Add(item);

											}
										}
									}
								}
							}
						}
						// Check for equal names
						foreach (Quest.Toad.Trl.ITrl t in columns.GetColumnTrls()) {
							Quest.Toad.Trl.ITrlColumn t1 = t as Quest.Toad.Trl.ITrlColumn;
							if (t1 == null || t1.Categories == null || t1.Categories.Length <= 0) {
								Quest.Toad.Trl.ITrl fromColumn;
								if (!objectColDict.TryGetValue(t.Name, out fromColumn))
									continue;
								if (!MatchingDatatype(t, fromColumn))
									continue;
								IInsightItem item;
								if (otherObjects.IndexOf(obj) < otherObjects.IndexOf(otherObj))
									item = AddJoinColumn(obj, fromColumn, otherObj, t, defaultSchema, match);
								else
									item = AddJoinColumn(otherObj, t, obj, fromColumn, defaultSchema, match);
								if (item != null)
									columnItems.Add(item);
								else {
									if (otherObjects.IndexOf(obj) >= otherObjects.IndexOf(otherObj))
										item = AddJoinColumn(obj, fromColumn, otherObj, t, defaultSchema, match);
									else
										item = AddJoinColumn(otherObj, t, obj, fromColumn, defaultSchema, match);
									if (item != null)
										columnItems.Add(item);

								}
							}
						}

					}
				}
			}
			// Column pairs go after the relation items, skipping any whose Text equals an existing
			// relation item's Text.
			foreach (InsightItem columnItem in columnItems) {
				bool itemAlreadyContained = false;
				foreach (InsightItem relationItem in relationItems) {
					if (relationItem.Text == columnItem.Text) {
						itemAlreadyContained = true;
						break;
					}
				}
				if (!itemAlreadyContained)
					relationItems.Add(columnItem);
			}
			return relationItems;
		}
		protected virtual List<IInsightItem> AddRelationList(IConnection connection, Insight insight, List<DatabaseObject> otherObjects, DatabaseObject obj, bool noParent, string defaultSchema)
		{
			// Overload that skips the WHERE/AND/OR position check.
			return AddRelationList(connection, insight, otherObjects, obj, noParent, defaultSchema, false);
		}
		/// <summary>
		/// Writes 'left.col = right.col' using smart names and quoted column names. It returns null
		/// when the caption doesn't start with match. The left dot is left out when the left object
		/// has no name.
		/// </summary>
		private InsightItem AddJoinColumn(DatabaseObject databaseObject, Quest.Toad.Trl.ITrl otherTrl, DatabaseObject otherObj, Quest.Toad.Trl.ITrl trl, string defaultSchema, string match) {
			StringBuilder item = new StringBuilder();
			IConnection conn = databaseObject.Trl.Connection;
			item.Append(GetObjectName(databaseObject, defaultSchema, ObjectNameEnum.Smart));
			if (item.Length > 0)
				item.Append(".");
			item.Append(Quote(conn, otherTrl.Name));
			item.Append(" = ");
			item.Append(GetObjectName(otherObj, defaultSchema, ObjectNameEnum.Smart));
			item.Append(".");
			item.Append(Quote(conn, trl.Name));
			string caption = item.ToString();
			if (String.IsNullOrEmpty(match) || caption.StartsWith(match, StringComparison.InvariantCultureIgnoreCase))
				return new InsightItem(267, InsightItemTypeEnum.JoinColumn, ToadObjectType.Unknown, caption, (IncludeInsight)null);
			else
				return null;
		}
		/// <summary>
		/// Columns match when their datatypes agree once any size is removed, so VARCHAR(10)
		/// matches VARCHAR(40). A Trl that is not a column never matches.
		/// </summary>
		private bool MatchingDatatype(Quest.Toad.Trl.ITrl trl, Quest.Toad.Trl.ITrl otherTrl) {
			Quest.Toad.Trl.ITrlColumn column = trl as Quest.Toad.Trl.ITrlColumn;
			Quest.Toad.Trl.ITrlColumn otherColumn = otherTrl as Quest.Toad.Trl.ITrlColumn;
			return column != null && otherColumn != null && StripDatatype(column.Datatype) == StripDatatype(otherColumn.Datatype);
		}
		/// <summary>
		/// Cuts at the first '(' unless it is the first character, so NUMBER(10,2) gives NUMBER.
		/// </summary>
		private static string StripDatatype(string datatype) {
			if (datatype == null)
				return null;
			int bracket = datatype.IndexOf('(');
			if (bracket > 0)
				return datatype.Substring(0, bracket);
			return datatype;
		}
		/// <summary>
		/// Writes one 'a.x = b.y' term per key column, joined by AND, pairing ReferedFromItems with
		/// ReferedToItems by position. swap exchanges which object and which column list go on each
		/// side; additionalSwap afterwards exchanges only the object names. It returns null when
		/// the caption doesn't start with match.
		/// </summary>
		protected virtual IInsightItem AddRelationItem(DatabaseObject refFromObj, DatabaseObject refToObj, Quest.Toad.Trl.TrlRelation rel, string defaultSchema, string match, bool swap, bool additionalSwap)
		{
			StringBuilder item = new StringBuilder();
			string refFromName = GetObjectName(swap ? refToObj : refFromObj, defaultSchema, ObjectNameEnum.Smart);
			string refToName = GetObjectName(swap ? refFromObj : refToObj, defaultSchema, ObjectNameEnum.Smart);
			if (additionalSwap)
			{
				string swapTmp = refFromName;
				refFromName = refToName;
				refToName = swapTmp;
			}
			IConnection conn = refFromObj.Trl.Connection;
			for (int i = 0; i < rel.ReferedFromItems.Length; i++)
			{
				if (i > 0)
					item.Append(" AND ");
				item.Append(refToName);
				item.Append(".");
				item.Append(Quote(conn, swap ? rel.ReferedFromItems[i].Name : rel.ReferedToItems[i].Name));
				item.Append(" = ");
				item.Append(refFromName);
				item.Append(".");
				item.Append(Quote(conn, swap ? rel.ReferedToItems[i].Name : rel.ReferedFromItems[i].Name));
			}
			string caption = item.ToString();
			if (String.IsNullOrEmpty(match) || caption.StartsWith(match, StringComparison.InvariantCultureIgnoreCase))
				return new InsightItem(267, InsightItemTypeEnum.RelationItem, ToadObjectType.Unknown, caption, (IncludeInsight)null);
			else
				return null;
		}
		/// <summary>
		/// Unquotes through the scheme. A name the scheme leaves unchanged counts as unquoted and
		/// is upper-cased, so emp gives EMP, while a quoted mixed-case name keeps its case.
		/// </summary>
		protected override string UnquotedName(Quest.Toad.Db.IConnection connection, string s) {
			Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(connection);
			string ret = scheme.Unquote(connection, s, true);
			if (s == ret)
				return s.ToUpper();
			return ret;
		}
		protected override int GetObjectImageIndex(DatabaseObject obj)
		{
			Quest.Toad.Trl.ITrlImages images = obj.Trl as Quest.Toad.Trl.ITrlImages;
			// -1 when the Trl has no image.
			if (images == null)
				return -1;
			return images.ImageIndex;
		}
		protected override string GetObjectSchema(DatabaseObject obj)
		{
			return obj.Trl.Parser.Schema;
		}
		/// <summary>
		/// Quotes always or only when needed, depending on settings. Casing settings then apply
		/// only to names that didn't need quotes, because quoted names are case-sensitive. With
		/// Always quoting and Upper casing, emp is quoted and then upper-cased, quote characters
		/// included.
		/// </summary>
		protected override string Quote(IConnection conn, string name)
		{
			Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(conn);
			bool needQuote = scheme.NeedsQuoteInSql(conn, name);
			// We only quote regardless of need
			switch (InsightSettings.Instance.Quoting)
			{
				case InsightSettings.ObjectNameQuotingEnum.Always:
					name = scheme.Quote(conn, name, true);
					break;
				// We only quote when needed
				default:
					if (needQuote)
						name = scheme.Quote(conn, name, true);
					break;
			}
			// Quoted names are case sensitive
			if (!needQuote)
			{
				switch (InsightSettings.Instance.Casing)
				{
					case InsightSettings.ObjectNameCasingEnum.Upper:
						name = name.ToUpper(CultureInfo.CurrentUICulture);
						break;
					case InsightSettings.ObjectNameCasingEnum.Lower:
						name = name.ToLower(CultureInfo.CurrentUICulture);
						break;
				}
			}
			return name;
		}
		/// <summary>
		/// The smart name prefers the alias. Without one, derived SQL objects get no name, and
		/// others take the scheme's full name with the default schema's prefix removed, so
		/// sales.dbo.t in default schema sales becomes dbo.t. NoOwner and NoSchema build the name
		/// from the object's own name and owner, quoting each part only when needed.
		/// </summary>
		protected override string GetObjectName(DatabaseObject obj, string defaultSchema, ObjectNameEnum nameType)
		{
			if (obj.Alias != null && nameType == ObjectNameEnum.Smart)
			{
				return obj.Alias;
			}
			IConnection conn = obj.Trl.Connection;
			Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(conn);
			string objectName;
			switch (nameType)
			{
				case ObjectNameEnum.NoOwner:
					objectName = obj.Trl.Name;
					if (scheme.NeedsQuoteInSql(conn, objectName))
					{
						objectName = scheme.Quote(conn, objectName, true);
					}
					break;
				case ObjectNameEnum.NoSchema:
					string owner = GetOwner(obj.Trl);
					if (scheme.NeedsQuoteInSql(conn, owner))
						owner = scheme.Quote(conn, owner, true);
					objectName = obj.Trl.Name;
					if (scheme.NeedsQuoteInSql(conn, objectName))
						objectName = scheme.Quote(conn, objectName, true);
					objectName = owner + "." + objectName;
					break;
				case ObjectNameEnum.Full:
					objectName = conn.Scheme.GetObjectName(obj.Trl, scheme);
					break;
				default:
					// Specially handle temporary objects
					if (obj.Trl.Parser.Type == "SQL")
						objectName = string.Empty;
					else
					{
						objectName = conn.Scheme.GetObjectName(obj.Trl, scheme);
						// The schema comparison is exact and case-sensitive, and the prefix is
						// removed only when the quoted schema plus a dot starts the name.
						if (defaultSchema == obj.Trl.Parser.Schema)
						{
							string qualifier = QuoteObjectName(obj.Trl.Connection, defaultSchema);
							if (objectName.StartsWith(qualifier + "."))
								objectName = objectName.Substring(qualifier.Length + 1);
						}
					}
					break;
			}
			return objectName;
		}
		/// <summary>
		/// Mirrors GetObjectName with unquoted names for sorting. In the default-schema case the
		/// remainder is also passed through UnquotedName, so it sorts upper-cased.
		/// </summary>
		protected override string GetSortObjectName(DatabaseObject obj, string defaultSchema, ObjectNameEnum nameType)
		{
			if (obj.Alias != null && nameType == ObjectNameEnum.Smart)
			{
				return obj.Alias;
			}
			IConnection conn = obj.Trl.Connection;
			string objectName;
			switch (nameType)
			{
				case ObjectNameEnum.NoOwner:
					objectName = obj.Trl.Name;
					break;
				case ObjectNameEnum.NoSchema:
					string owner = GetOwner(obj.Trl);
					objectName = obj.Trl.Name;
					objectName = owner + "." + objectName;
					break;
				case ObjectNameEnum.Full:
					objectName = TrlScheme.ObjectName(obj.Trl);
					break;
				default:
					objectName = TrlScheme.ObjectName(obj.Trl);
					if (defaultSchema == obj.Trl.Parser.Schema)
					{
						string qualifier = QuoteObjectName(conn, defaultSchema);
						if (objectName.StartsWith(qualifier + "."))
							objectName = objectName.Substring(qualifier.Length + 1);
						objectName = UnquotedName(conn, objectName);
					}
					break;
			}
			return objectName;
		}
		/// <summary>
		/// Quotes only when the scheme requires it and ignores the quoting and casing settings that
		/// Quote applies.
		/// </summary>
		protected override string QuoteObjectName(IConnection conn, string name)
		{
			Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(conn);
			bool needQuote = scheme.NeedsQuoteInSql(conn, name);
			if (!needQuote)
				return name;
			
			return scheme.Quote(conn, name, true);
		}
		/// <summary>
		/// The scheme used for all quoting and unquoting in this class; subclasses may return
		/// another.
		/// </summary>
		protected virtual Quest.Toad.Trl.ITrlScheme QuotingScheme(IConnection conn)
		{
			// Database specific
			return conn.Scheme;
		}
		protected override string UnqualifiedObjectName(DatabaseObject obj)
		{
			return obj.Trl.Name;
		}
	
		/// <summary>
		/// Hook to order candidates so that preferred owners come first. Null leaves the catalog
		/// order.
		/// </summary>
		protected virtual Comparer<Quest.Toad.Trl.ITrl> GetTrlComparerByOwner(List<string> defaultOwners) {
			return null;
		}
		protected virtual Quest.Toad.Trl.ITrl FindDatabaseObject(string type, IConnection connection, string schema, string owner, string name, Hashtable extraContext)
		{
			// Lists every object of the type in the schema and returns the first whose name equals
			// name, raw or unquoted, ignoring case. With owners, an explicit owner must match the
			// object's owner, raw or unquoted. With no owner, the object's owner must be a default
			// owner of the schema, so an empty default list rejects every owned object. Objects
			// without an owner pass the owner test.
			string schemaName = UnquotedName(connection, schema);
			try
			{
				TrlCollection etrl = TrlScheme.ListTypes(false, connection, type, schemaName);
				if (etrl == null)
					return null;
				string ownerName = owner != null ? UnquotedName(connection, owner) : null;
				string objName = UnquotedName(connection, name);
				List<string> defaultOwners;
				if (String.IsNullOrEmpty(owner)) {
					defaultOwners = DefaultOwner(connection, schemaName);
					if (defaultOwners.Count > 0) {
						Comparer<Quest.Toad.Trl.ITrl> tcom  = GetTrlComparerByOwner(defaultOwners);
						if (tcom != null) {
							etrl.Sort(tcom);
						}
					}
				} else {
					defaultOwners = null;
				}

				foreach (Quest.Toad.Trl.ITrl trl in etrl)
				{
					string tname = trl.Name;
					if (trl.Connection.Capabilities.HasOwner) {
						if (owner != null || defaultOwners != null) {
							string to = GetOwner(trl);
							if (to != null) {
								if (owner == null) {
									if (defaultOwners != null) {
										bool defownereq = false;
										foreach (string downer in defaultOwners) {
											if (String.Compare(to, downer, true) == 0) {
												defownereq = true;
												break;
											}
										}
										if (!defownereq)
											continue;
									}
								} else if (String.Compare(to, owner, true) != 0 && String.Compare(to, ownerName, true) != 0) {
									continue;
								}
							}
						}
					}
					if (String.Compare(tname, name, true) == 0 || String.Compare(tname, objName, true) == 0)
						return trl;
				}
			}
			catch (Exception e)
			{
				e = NotificationManager.PreProcessException(e);
				if (Global.IsBeta && !(e is Quest.Toad.Exceptions.DatabaseException))
				{
					throw;
				}
			}
			return null;
		}

		public virtual string GetOwner(Quest.Toad.Trl.ITrl trl)
		{
			// The owner is the second entry of the parser's Extra parts. A missing or shorter
			// Extra means no owner.
			if (trl.Parser.Extra != null && trl.Parser.Extra.Length >= 2)
			{
				return trl.Parser.Extra[1];
			}
			return null;
		}
		protected virtual int GetImageIndex(Quest.Toad.Trl.ITrl trl)
		{
			int imageIndex = -1;
			Quest.Toad.Trl.ITrlImages images = trl as Quest.Toad.Trl.ITrlImages;
			if (images != null)
				imageIndex = images.ImageIndex;
			Quest.Toad.Trl.ITrlColumn column = trl as Quest.Toad.Trl.ITrlColumn;
			// Primary-key columns get a composite image built on top of their own image.
			if (column != null && column.PrimaryKey)
				imageIndex = CompositeImageManager.CompositeImageIndex(400, imageIndex);
			return imageIndex;
		}
		protected override List<string> GetObjectAtCursorTypes(IConnection connection)
		{
			// Type names come from the children of the connection's type list; a TypeTrl that is
			// not a list gives an empty list.
			List<string> list = new List<string>();
			Quest.Toad.Trl.ITrlList dict = connection.TypeTrl as Quest.Toad.Trl.ITrlList;
			if (dict != null)
			{
				foreach (Quest.Toad.Trl.ITrl trl in dict.GetTrls())
				{
					list.Add(trl.Parser.Type);
				}
			}
			return list;
		}
		public Quest.Toad.Trl.ITrl ObjectAtCursor(IConnection connection, IParserChunk chunk, int offset, string defaultSchema, bool filtering)
		{
			return base.ObjectAtCursor(connection, chunk, offset, defaultSchema, filtering);
		}
		/// <summary>
		/// Compares identity by building the Trl that the given parts would name and comparing
		/// locations. With no owner on an owner-aware connection, each default owner of the schema
		/// is tried and any match counts.
		/// </summary>
		protected override bool CompareObject(DatabaseObject obj, string schema, string owner, string name)
		{
			Quest.Toad.Trl.ITrl trl;
			if (owner == null && obj.Trl.Connection.Capabilities.HasOwner)
			{
				foreach (string defaultOwner in DefaultOwner(obj.Trl.Connection, schema))
				{
					trl = TrlScheme.CreateTrl(obj.Trl.Parser.Type, schema, name, null, defaultOwner, obj.Trl.Connection);
					if (trl.Location == obj.Trl.Location)
						return true;
				}
				return false;
			}
			
			trl = TrlScheme.CreateTrl(obj.Trl.Parser.Type, schema, name, null, owner, obj.Trl.Connection);
			return trl.Location == obj.Trl.Location;
		}

		protected override List<IInsightItem> ReadGlobalObjectList(IConnection connection, IncludeInsight include, string partialMatch, bool filtering, bool refresh)
		{
			List<IInsightItem> result = new List<IInsightItem>();
			try
			{
				Quest.Toad.Trl.ITrl trl;
				// With no include name, the schema list is read, provided the connection has
				// schemas; otherwise the type's list under the connection's type path is read. A
				// DATABASE list is skipped when ParentNodeTypeReal is Schema. When filtering is on
				// and the Trl supports it, its saved filter applies, and a failure while listing
				// gives an empty collection.
				if (String.IsNullOrEmpty(include.Name))
				{
					if (!connection.Capabilities.HasSchema)
						return result;
					trl = connection.SchemaTrl;
				}
				else
					trl = TrlScheme.CreateTrl(connection.TypeTrl + include.Name, connection);
				
				if (refresh)
					Quest.Toad.Cache.LiveCache.InvalidateCache(trl.Location, false);
				
				Quest.Toad.Trl.ITrlList dict = trl  as Quest.Toad.Trl.ITrlList;
				if (dict != null)
				{
					if (trl.Parser.Type != "DATABASE" || ParentNodeTypeReal != ToadObjectType.Schema)
					{
						TrlCollection collection = null;
						Quest.Toad.Trl.ITrlFilter dfilter = trl as Quest.Toad.Trl.ITrlFilter;
						try
						{
							if (dfilter != null && filtering != false)
							{
								collection = dfilter.GetFilteredTrls(Toad.Util.Global.Settings.FilterContext[trl]);
							}
							else
							{
								collection = dict.GetTrls();
							}
						}
						catch
						{
							collection = new TrlCollection();
						}
						result = ReadList(connection, collection, partialMatch, String.Empty, include, null, null);
					}
				}
			}
			catch (Exception e)
			{
				e = NotificationManager.PreProcessException(e);
				if (Global.IsBeta && !(e is Quest.Toad.Exceptions.DatabaseException))
				{
					throw;
				}
			}
			return result;
		}
		protected override List<IInsightItem> ReadObjectList(IConnection connection, IncludeInsight include, string schema, List<string> owners, string partialMatch, bool filtering, string defaultSchema, List<string> defaultOwners, bool refresh)
		{
			List<IInsightItem> result = new List<IInsightItem>();
			try
			{
				// The schema is unquoted and encoded before it becomes the last path segment under
				// the type, so ReadList sees the objects of that schema only. Filter and failure
				// handling follow ReadGlobalObjectList.
				Quest.Toad.Trl.ITrl trl = TrlScheme.CreateTrl(connection.TypeTrl + include.Name + "/" + Quest.Toad.Trl.TrlParser.Encode(UnquotedName(connection, schema)), connection);
				if (refresh)
					Quest.Toad.Cache.LiveCache.InvalidateCache(trl.Location, false);
				Quest.Toad.Trl.ITrlList dict = trl as Quest.Toad.Trl.ITrlList;
				if (dict != null)
				{
					TrlCollection collection = null;
					Quest.Toad.Trl.ITrlFilter dfilter = trl as Quest.Toad.Trl.ITrlFilter;
					try
					{
						collection = new TrlCollection();
						if (dfilter != null && filtering != false)
						{
							collection.AddRange(dfilter.GetFilteredTrls(Toad.Util.Global.Settings.FilterContext[trl]));
						}
						else
						{
							collection.AddRange(dict.GetTrls());
						}
					}
					catch
					{
						collection = new TrlCollection();
					}
					result = ReadList(connection, collection, partialMatch, defaultSchema, include, owners, defaultOwners);
				}
			}
			catch (Exception e)
			{
				e = NotificationManager.PreProcessException(e);
				if (Global.IsBeta && !(e is Quest.Toad.Exceptions.DatabaseException))
				{
					throw;
				}
			}
			return result;
		}

		protected override List<IInsightItem> ReadOwnerList(IConnection connection, Insight insight, bool filtering, string defaultSchema, bool refresh)
		{
			List<IInsightItem> result = new List<IInsightItem>();
			try
			{
				/* schema given? */
				List<string> partial = new List<string>(insight.PartialList);
				string schema = null;
				string owner = null;
				// Unless the request is exact, the first partial entry filters owner names and is
				// removed. The next entry, if present, names the schema; otherwise the default
				// schema is used.
				if (!insight.Exactly && partial.Count > 0)
				{
					owner = partial[0];
					partial.RemoveAt(0);
				}
				if (partial.Count == 0)
					schema = defaultSchema;
				else
					schema = partial[0];

				Quest.Toad.Trl.ITrl trl = OwnerTrl(connection, schema);
				if (refresh)
					Quest.Toad.Cache.LiveCache.InvalidateCache(trl.Location, false);
				Quest.Toad.Trl.ITrlList dict = trl as Quest.Toad.Trl.ITrlList;
				if (dict != null)
				{
					TrlCollection collection = null;
					Quest.Toad.Trl.ITrlFilter dfilter = trl as Quest.Toad.Trl.ITrlFilter;
					try
					{
						if (dfilter != null && filtering != false)
						{
							collection = dfilter.GetFilteredTrls(Toad.Util.Global.Settings.FilterContext[trl]);
						}
						else
						{
							collection = dict.GetTrls();
						}
					}
					catch
					{
						collection = new TrlCollection();
					}
					result = ReadList(connection, collection, owner, null, new IncludeInsight(trl.Parser.Type, IncludeTypeEnum.Object, false, false, true, IncludeCombine.None, false, null), null, null);
					// When the schema equals the default one, raw or unquoted and compared
					// case-sensitively, the items stay without a prefix.
					if (String.Compare(schema, defaultSchema) == 0 || String.Compare(connection.Scheme.Unquote(connection, schema, true), defaultSchema) == 0)
						return result;
					// For insight list "owner" is used to denote a schema and hence prefixing list with "schema." - to have a consistent display with searchlist fo the same items
					foreach (IInsightItem ii in result)
					{
						ii.PrependQualifier(schema + ".");
					}
				}
			}
			catch (Exception e)
			{
				e = NotificationManager.PreProcessException(e);
				if (Global.IsBeta && !(e is Quest.Toad.Exceptions.DatabaseException))
				{
					throw;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Only Trls that report themselves as not included are left out; everything else passes,
		/// including Trls without that interface.
		/// </summary>
		protected virtual bool IncludeTrl(Quest.Toad.Trl.ITrl trl, IConnection conn, IncludeInsight include) {
			Quest.Toad.Trl.ITrlInclude trlInclude = trl as Trl.ITrlInclude;
			if (trlInclude != null && !trlInclude.Included)
				return false;
			return true;
		}
		protected virtual List<IInsightItem> ReadList(IConnection connection, TrlCollection collection, string partialMatch, string defaultSchema, IncludeInsight include, List<string> owners, List<string> defaultOwners)
		{
			// Turns Trls into items. System objects are skipped when settings exclude them, then
			// the prefix and owner filters apply, then the inserted text is built. Objects in
			// another schema not owned by a default owner get the scheme's full name; others get
			// schema and owner prefixes as needed. ObjectParams includes produce method items when
			// the Trl has a PARAMS child.
			List<IInsightItem> result = new List<IInsightItem>();
			// Common to all read methods
			if (partialMatch != null)
				partialMatch = partialMatch.ToUpper();
			List<string> effectiveOwners = owners;
			// first empty string owner means any owner
			if (owners != null && owners.Count == 1 && owners[0].Length == 0)
				effectiveOwners = defaultOwners;
			Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(connection);
			foreach (Quest.Toad.Trl.ITrl bt in collection)
			{
				bool addParams = false;
				if (include != null)
				{
					addParams = include.Type == IncludeTypeEnum.ObjectParams;
				}
				Quest.Toad.Trl.ITrlObject ot = bt as Quest.Toad.Trl.ITrlObject;
				if (ot != null && ot.SystemObject && InsightSettings.Instance.ExcludeSystemObjects)
				{
					continue;
				}
				if (partialMatch != null)
				{
					// check for matching of partial names
					string tmpName1 = bt.Name.ToUpper();
					// The upper-cased name, or its quoted form, must start with the prefix, so EM
					// matches emp.
					if (!tmpName1.StartsWith(partialMatch) && !scheme.Quote(connection, tmpName1, true).StartsWith(partialMatch))
					{
						continue;
					}
				}
				string tmpName = null;
				if (effectiveOwners != null)
				{
					tmpName = GetOwner(bt);
					bool tmpFound = false;
					foreach (string n in effectiveOwners)
					{
						if (String.Compare(n, tmpName, true) == 0 || String.Compare(scheme.Quote(connection, tmpName, true), n, true) == 0)
						{
							tmpFound = true;
							break;
						}
					}
					if (!tmpFound)
					{
						continue;
					}
				}
				else
				{
					tmpName = null;
				}
				int imageIndex = GetImageIndex(bt);
				// Objects from another schema whose owner is not a default owner get the fully
				// qualified scheme name, and their item is finished here.
				if (defaultSchema != null && String.Compare(defaultSchema, bt.Parser.Schema, true) != 0)
				{
					if (defaultOwners == null || !MatchOwner(tmpName, defaultOwners))
					{
						string objectName = bt.Connection.Scheme.GetObjectName(bt, scheme);
						if (addParams)
						{
							IInsightItem parItem = GetParamInsightItem(bt, imageIndex, objectName, Quest.Toad.Trl.TrlScheme.ObjectNameUnquoted(bt));
							if (parItem != null)
							{
								if (!IncludeTrl(bt, connection, include))
									continue;
								result.Add(parItem);
								continue;
							}
						}
						// Normal text
						string safeObjectName = Quest.Toad.Trl.TrlScheme.ObjectNameUnquoted(bt);
						InsightItem insert = new InsightItem(imageIndex, SnippetTypeEnum.None, objectName, bt.Name, safeObjectName, bt, include);
						insert.InsightType = (bt.Parser.Type == "SYSDATATYPE" ? InsightItemTypeEnum.ToadObjectType : InsightItemTypeEnum.Global_Object);
						if (!IncludeTrl(bt, connection, include))
							continue;
						result.Add(insert);
						continue;
					}
				}
				string canonicalSchema;
				string simpleSchema;
				// Prefix before the name: the quoted schema plus a dot for another schema, a lone
				// dot for the any-owner case, and empty otherwise.
				if (defaultSchema != null && String.Compare(defaultSchema, bt.Parser.Schema, true) != 0) {
					canonicalSchema = Quote(connection, bt.Parser.Schema) + ".";
					simpleSchema = bt.Parser.Schema + ".";
				} else if (owners != null && owners.Count == 1 && owners[0].Length == 0) {
					canonicalSchema = simpleSchema = ".";
				} else {
					canonicalSchema = simpleSchema = string.Empty; 
				}
				bool smartProcessDbo = false;
				if (owners != null) {
					// With owners given, an object in schema S2 that belongs to a default owner
					// becomes S2..name, because SetOwnerForInsightItem adds only a dot for a
					// default owner.
					SetOwnerForInsightItem(connection, tmpName, defaultOwners, ref simpleSchema, ref canonicalSchema, ref smartProcessDbo);
				}
				
				if (addParams)
				{
					// Make method name and quote it
					string methodName = MethodName(connection, bt);
					// Method items use the dialect's method name, quoted, after the same prefix.
					string canonicalName = canonicalSchema + Quote(connection, methodName);
					string simpleName = simpleSchema + methodName;
					
					// Parameter inserted with smart param info
					IInsightItem parItem = GetParamInsightItem(bt, imageIndex, canonicalName, simpleName);
					MethodInsightItem methItem = parItem as MethodInsightItem;
					if (methItem != null) {
						methItem.SmartProcessDboSchema = smartProcessDbo;
					}
					if (parItem != null)
					{
						if (!IncludeTrl(bt, connection, include))
							continue;
						result.Add(parItem);
						continue;
					}
				}
				simpleSchema += bt.Name;
				canonicalSchema += Quote(connection, bt.Name);
				// Normal text
				InsightItem item = new InsightItem(imageIndex, SnippetTypeEnum.None, canonicalSchema, bt.Name, simpleSchema, bt, include);
				item.SmartProcessDboSchema = smartProcessDbo;
				if (IncludeTrl(bt, connection, include))
					result.Add(item);
			}
			return result;
		}
		
		/// <summary>
		/// Adds the owner and a dot when the owner is not a default owner; the text form is quoted.
		/// For a default owner it adds only a dot after a non-empty text prefix, turning 'S2.' into
		/// 'S2..'.
		/// </summary>
		protected virtual void SetOwnerForInsightItem(IConnection connection, string owner, List<string> defaultOwners, ref string caption, ref string text, ref bool smartProcessDbo) {
			smartProcessDbo = false;
			if (!MatchOwner(owner, defaultOwners)) {
				caption += owner + ".";
				text += Quote(connection, owner) + ".";
				return;
			}
			if (text.Length > 0) {
				caption += ".";
				text += ".";
			}
		}
		
		protected virtual string MethodName(IConnection connection, Quest.Toad.Trl.ITrl trl)
		{
			// Name used for method items; this version uses the Trl name.
			return trl.Name;
		}
		/// <summary>
		/// Membership test that ignores case. A null owner or a null list never matches.
		/// </summary>
		protected static bool MatchOwner(string owner, List<string> owners) {
			if (owner == null || owners == null)
				return false;
			foreach (string s in owners) {
				if (String.Compare(s, owner, true) == 0) {
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Default owners per connection type path and schema. Each entry is filled on first
		/// request and never removed in this class.
		/// </summary>
		private Dictionary<string, List<string>> defaultOwnerCache = new Dictionary<string, List<string>>();
		protected override List<string> DefaultOwner(IConnection connection, string schema)
		{
			// The key joins the type path and the schema, with a null schema counted as empty.
			string key = connection.TypeTrl.Location + (schema ?? string.Empty);
			if (!defaultOwnerCache.ContainsKey(key))
			{
				return defaultOwnerCache[key] = GetDefaultOwner(connection, schema);
			}
			else
			{
				return defaultOwnerCache[key];
			}
		}
		protected virtual IInsightItem GetParamInsightItem(Quest.Toad.Trl.ITrl trl, int imageIndex, string quotedName, string name)
		{
			// A Trl counts as callable when one of its children's locations ends in /PARAMS. Its
			// method item then carries both the quoted and the plain name.
			Quest.Toad.Trl.ITrlList list = trl as Quest.Toad.Trl.ITrlList;
			if (list != null)
			{
				foreach (Quest.Toad.Trl.ITrl item in list.GetTrls())
				{
					if (item.Location.EndsWith("/PARAMS"))
						return new MethodInsightItem(trl, quotedName, name);
				}
			}
			return null;
		}
		#endregion
		
		#region Templates
		public static XmlElement CreateSnippetParameter(XmlDocument doc, string id, string comment, string val)
		{
			// Builds a Literal declaration with ID, ToolTip and Default children in the
			// code-snippet namespace. The ID is what the $ID$ slots in the snippet code refer to.
			XmlElement lit = doc.CreateElement("Literal", @"http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
			XmlElement elm = doc.CreateElement("ID", @"http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
			elm.InnerText = id;
			lit.AppendChild(elm);
			elm = doc.CreateElement("ToolTip", @"http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
			elm.InnerText = comment;
			lit.AppendChild(elm);
			elm = doc.CreateElement("Default", @"http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
			elm.InnerText = val;
			lit.AppendChild(elm);
			return lit;
		}
		
		/// <summary>
		/// Builds an INSERT snippet for an object with columns. Each writable column becomes a
		/// literal with a typed default value and a $name$ slot in the code. insertBySelect
		/// switches between the VALUES ( ... ) and SELECT ... FROM forms. Returns null when the
		/// object has no columns or listing them fails.
		/// </summary>
		protected virtual IInsightItem GetInsertInsightItem(DatabaseObject o, bool insertBySelect) {
			Quest.Toad.Trl.ITrl trl = o.Trl;
			Quest.Toad.Trl.ITrlSynonym syn = trl as Quest.Toad.Trl.ITrlSynonym;
			if (syn != null)
				trl = syn.GetRealTrl();
			Quest.Toad.Trl.ITrlColumnList columns = trl as Quest.Toad.Trl.ITrlColumnList;
			if (columns != null) {
				// Zero rows are fetched, and the table's result-column metadata is used for the
				// UNICODE check in GetColumnDefaultValue.
				Quest.FastData.FastTable table = Quest.Toad.Trl.DataTabShowTrl.FetchObjectdata(trl, 0);
				XmlDocument doc = new XmlDocument();
				doc.InnerXml = InsightItem.SnippetXmlTemplate;
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace("cs", "http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
				Quest.Toad.Trl.ITrlComment c = o.Trl as Quest.Toad.Trl.ITrlComment;
				StringBuilder code = new StringBuilder("(\n   ");
				StringBuilder values = insertBySelect ? new StringBuilder("\n) SELECT \n   ") : new StringBuilder("\n) VALUES (\n   ");
				Dictionary<string, bool> names = new Dictionary<string, bool>();
				XmlElement decl = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Declarations", nsm);
				bool first = true;
				TrlCollection colTrls;
				try { colTrls = columns.GetColumnTrls(); }
				catch { return null;}
				Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(o.Trl.Connection);
				foreach (Quest.Toad.Trl.ITrl child in colTrls)
				{
					Quest.Toad.Trl.ITrlColumn col = child as Quest.Toad.Trl.ITrlColumn;
					if (col != null && col.ReadOnly)
						continue;
					string name = child.Name;
					// Literal IDs must be unique within a snippet, so a repeated name gets leading
					// underscores; a second ID becomes _ID.
					while (names.ContainsKey(name))
						name = "_" + name;
					names[name] = true;
					if (first)
					{
						first = false;
					}
					else
					{
						values.Append("\n  ,");
						code.Append("\n  ,");
					}

					string value;
					if (insertBySelect)
					{
						// The SELECT form pads 'default AS column' to 30 characters so the
						// trailing comments line up; 'NULL AS ID' gets 20 spaces.
						value = string.Format("{0,-3} AS {1}", GetColumnDefaultValue(child, table), QuoteObjectName(child.Connection, child.Name));
						if (value.Length < 30)
						{
							value = (value + "                                       ").Substring(0, 30);
						}
						value += " -- " + InsightItem.GetCaption(child.Name, child);
					}
					else
						value = string.Format("{1,-3} -- {0}", InsightItem.GetCaption(child.Name, child), GetColumnDefaultValue(child, table));
					XmlElement lit = CreateSnippetParameter(doc, name, InsightItem.GetDescription(child), value);
					decl.AppendChild(lit);
					
					// The column list uses the real name, quoted only if required. The values use
					// $name$ slots, which differ from the column name after de-duplication.
					code.Append(scheme.NeedsQuoteInSql(child.Connection, child.Name) ? scheme.Quote(child.Connection, child.Name, true) : child.Name);
					values.Append("$");
					values.Append(name);
					values.Append("$");
				}
				// The values follow the column list, and $end$ marks where the caret lands after
				// insertion.
				code.Append(values);
				if (insertBySelect)
					code.Append("\nFROM$end$");
				else
					code.Append("\n)$end$");
				XmlElement eCode = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Code", nsm);
				eCode.InnerText = code.ToString();
				XmlElement title = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Title", nsm);
				title.InnerText = Toad.Util.Global.GetString(typeof(LanguageDialect), "Insert into {0}", o.Trl.Connection.Scheme.GetObjectName(o.Trl, scheme));
				if (c != null)
				{
					string comment = c.Comment;
					if (!String.IsNullOrEmpty(comment))
					{
						XmlElement desc = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Description", nsm);
						desc.InnerText = comment;
					}
				}
				string strCaption;
				if (insertBySelect)
					strCaption = Toad.Util.Global.GetString(typeof(LanguageDialect), "(...) SELECT ...");
				else
					strCaption = Toad.Util.Global.GetString(typeof(LanguageDialect), "(...) VALUES (...)");
				return new InsightItem(312, InsightItemTypeEnum.Snippet, ToadObjectType.Unknown, SnippetTypeEnum.PlainSnippet, doc.OuterXml, strCaption, strCaption, (IncludeInsight)null);
			}
			return null;
		}
		protected virtual void GetSelectFromItems(IConnection connection, Insight insight, List<IInsightItem> items, bool filtering, string schema, bool refresh)
		{
			// Limit the recursion depth of this call
			insight.CallStackDeep++;
			// The counter lives on the insight and this method only increments it, so after three
			// nested requests on the same insight further calls add nothing.
			if (insight.CallStackDeep>3)
				return;
			bool hasSecondary;
			// Works on a copy so the include list can be replaced by whatever the SELECT chunk's
			// FROM keyword includes, falling back to CTE tables, tables and views.
			Insight sub = insight.Copy();
			sub.IncludeInsight.Clear();

			ChunkInsight chunk;
			if (Chunks.TryGetValue(QP5.ChunkTypes.SelectStatement, out chunk)) {
				foreach (KeywordInsight kwInsight in chunk.Keywords) {
					foreach (TokenInsight ti in kwInsight.Start) {
						if (String.Compare(ti.Text, "FROM", true) == 0) {
							foreach (IncludeInsight include in kwInsight.Include) {
								if (include.Name != "")
									sub.IncludeInsight.Add(include);
							}
							break;
						}
					}
					if (sub.IncludeInsight.Count > 0)
						break;
				}
			}
			if (sub.IncludeInsight.Count == 0)
			{
				sub.IncludeInsight.Add(new IncludeInsight("CTETABLE", IncludeTypeEnum.Virtual, false, false, false, IncludeCombine.Default, false, null));
				sub.IncludeInsight.Add(new IncludeInsight("TABLE", IncludeTypeEnum.Object, false, false, false, IncludeCombine.Default, false, null));
				sub.IncludeInsight.Add(new IncludeInsight("VIEW", IncludeTypeEnum.Object, false, false, false, IncludeCombine.Default, false, null));
			}
			List<IInsightItem> renewed = new List<IInsightItem>();
			InsightLookupRequest request = new InsightLookupRequest();
			List<IInsightItem> bareItems = new List<IInsightItem>();
			bool done = false;
			// The handler locks bareItems because the wait below synchronizes on it. A null batch
			// sets done and wakes the waiter.
			request.ItemsAdded += delegate(object sender, InsightLookupRequest.AddItemsArgs args) {
				lock (bareItems) {
					if (args.Items != null)
						bareItems.AddRange(args.Items);
					else {
						done = true;
						Monitor.PulseAll(bareItems);
					}
				}
			};
			GenerateInsight(connection, schema, filtering, refresh, sub, false, out hasSecondary, renewed, 0, request);
			request.Completed(false);
			// Blocks until a null batch has set done, then converts what arrived.
			lock (bareItems) {
				while (!done)
					Monitor.Wait(bareItems);
				foreach (IInsightItem orgItem in bareItems) {
					// Items also present in renewed are kept as they are. Other InsightItems are
					// rebuilt as SELECT ... FROM snippets inside popup items, keeping their text,
					// sort, caption and SmartProcessDboSchema flag.
					if (renewed.Contains(orgItem)) {
						items.Add(orgItem);
						continue;
					}
					InsightItem insItem = orgItem as InsightItem;
					if (insItem == null)
						continue;
					
					// Convert a datafile based file item to a InsightItem
					// !!! Schema already specified in Text
					
					InsightItem innerItem = insItem as InsightItem;
					InsightItem item = new InsightItem(orgItem.ImageIndex, orgItem.InsightType, orgItem.ObjectType, SnippetTypeEnum.SelectFromSnippet, insItem.Text, insItem.Sort, orgItem.Caption, (IncludeInsight)null);
					if (innerItem != null) {
						item.SmartProcessDboSchema = innerItem.SmartProcessDboSchema;
					}
					items.Add(new PopupInsightItem(item));
				}
			}
		}
		
		/// <summary>
		/// Builds 'SET col = $col$' for each writable column, then a WHERE over primary-key columns
		/// with literals named key&lt;col&gt;. A column without the column interface is treated as
		/// a key. With no key columns, no WHERE is written.
		/// </summary>
		protected virtual IInsightItem GetUpdateInsightItem(DatabaseObject o)
		{
			Quest.Toad.Trl.ITrl trl = o.Trl;
			Quest.Toad.Trl.ITrlSynonym syn = trl as Quest.Toad.Trl.ITrlSynonym;
			if (syn != null)
				trl = syn.GetRealTrl();
			Quest.Toad.Trl.ITrlColumnList columns = trl as Quest.Toad.Trl.ITrlColumnList;
			if (columns != null)
			{
				Quest.FastData.FastTable table = Quest.Toad.Trl.DataTabShowTrl.FetchObjectdata(trl, 0);
				XmlDocument doc = new XmlDocument();
				doc.InnerXml = InsightItem.SnippetXmlTemplate;
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace("cs", "http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
				Quest.Toad.Trl.ITrlComment c = o.Trl as Quest.Toad.Trl.ITrlComment;
				StringBuilder code = new StringBuilder("SET\n   ");
				Dictionary<string, bool> names = new Dictionary<string, bool>();
				XmlElement decl = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Declarations", nsm);
				bool first = true;
				TrlCollection colTrls;
				try { colTrls = columns.GetColumnTrls(); }
				catch { return null;}
				Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(o.Trl.Connection);
				foreach (Quest.Toad.Trl.ITrl child in colTrls)
				{
					Quest.Toad.Trl.ITrlColumn col = child as Quest.Toad.Trl.ITrlColumn;
					if (col != null && col.ReadOnly)
						continue;
					string name = child.Name;
					while (names.ContainsKey(name))
						name = "_" + name;
					names[name] = true;
					if (first)
					{
						first = false;
					}
					else
					{
						code.Append("\n  ,");
					}

					
					// Defaults carry the datatype as a trailing comment, for example NULL -- INT.
					string value = GetColumnValueWithType(child, table);
					XmlElement lit = CreateSnippetParameter(doc, name, InsightItem.GetDescription(child), value);
					decl.AppendChild(lit);

					string codeName = scheme.NeedsQuoteInSql(child.Connection, child.Name) ? scheme.Quote(child.Connection, child.Name, true) : child.Name;
					code.Append(codeName);
					code.Append(" = ");
					code.Append("$");
					code.Append(name);
					code.Append("$");
				}
				first = true;
				foreach (Quest.Toad.Trl.ITrl child in colTrls)
				{
					Quest.Toad.Trl.ITrlColumn col = child as Quest.Toad.Trl.ITrlColumn;
					if (col != null && !col.PrimaryKey)
						continue;
					// Key literals take the key prefix so they don't clash with the SET literal
					// for the same column; underscores are added if the name is still taken.
					string name = "key" + child.Name;
					while (names.ContainsKey(name))
						name = "_" + name;
					names[name] = true;
					if (first)
					{
						first = false;
						code.Append("\nWHERE ");
					}
					else
					{
						code.Append("\n  AND ");
					}
					
					string value = GetColumnValueWithType(child, table);
					XmlElement lit = CreateSnippetParameter(doc, name, InsightItem.GetDescription(child), value);
					decl.AppendChild(lit);

					string codeName = scheme.NeedsQuoteInSql(child.Connection, child.Name) ? scheme.Quote(child.Connection, child.Name, true) : child.Name;
					code.Append(codeName);
					code.Append(" = ");
					code.Append("$");
					code.Append(name);
					code.Append("$");
				}
				code.Append("$end$");
				XmlElement eCode = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Code", nsm);
				eCode.InnerText = code.ToString();
				XmlElement title = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Title", nsm);
				title.InnerText = Toad.Util.Global.GetString(typeof(LanguageDialect), "Update {0}", o.Trl.Connection.Scheme.GetObjectName(o.Trl, scheme));
				if (c != null)
				{
					string comment = c.Comment;
					if (!String.IsNullOrEmpty(comment))
					{
						XmlElement desc = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Description", nsm);
						desc.InnerText = comment;
					}
				}
				string strCaption = Toad.Util.Global.GetString(typeof(LanguageDialect), "SET ... WHERE ...");
				return new InsightItem(312, InsightItemTypeEnum.Snippet, ToadObjectType.Unknown, SnippetTypeEnum.PlainSnippet, doc.OuterXml, strCaption, strCaption, (IncludeInsight)null);
			}
			return null;
		}
		/// <summary>
		/// Default literal in order of precedence: NULL for nullable columns, then the datatype's
		/// value template, 0 for types written without quotes, N'' for Unicode result columns, and
		/// '' otherwise.
		/// </summary>
		private string GetColumnDefaultValue(Quest.Toad.Trl.ITrl trl, Quest.FastData.FastTable table) {
			Quest.Toad.Trl.ITrlColumn column = trl as Quest.Toad.Trl.ITrlColumn;
			if (column != null) {
				if (column.AllowNulls)
					return "NULL";
				Quest.Toad.Trl.ITrlDatatypeTemplatable templatable = column as Quest.Toad.Trl.ITrlDatatypeTemplatable;
				if (templatable != null)
					return templatable.ValueTemplate;
				if (!column.QuoteInSql)
					return "0";
			}
			if (table != null && table.Columns.Contains(trl.Name) && table.Columns[trl.Name].ExtendedProperties.ContainsKey("UNICODE"))
				return "N''";
			return "''";
		}
		private string GetColumnValueWithType(Quest.Toad.Trl.ITrl trl, Quest.FastData.FastTable table) {
			// Appends the datatype as a comment when the Trl exposes a non-empty one.
			string value = GetColumnDefaultValue(trl, table);
			Quest.Toad.Trl.ITrlDatatype dt = trl as Quest.Toad.Trl.ITrlDatatype;
			if (dt != null) {
				string ds = dt.Datatype;
				if (!String.IsNullOrEmpty(ds))
					value = Toad.Util.Global.GetString(typeof(LanguageDialect), "{0} -- {1}", value, ds);
			}
			return value;
		}

		/// <summary>
		/// Builds 'WHERE key = $key$' over primary-key columns, each prefixed by the object's smart
		/// name when prefaceColumn is set. With no key columns, a bare WHERE is emitted and the
		/// item is wrapped as a popup.
		/// </summary>
		protected virtual IInsightItem GetWhereInsightItem(DatabaseObject o, string defaultSchema, bool prefaceColumn)
		{
			bool popup = false;
			Quest.Toad.Trl.ITrl trl = o.Trl;
			Quest.Toad.Trl.ITrlSynonym syn = trl as Quest.Toad.Trl.ITrlSynonym;
			if (syn != null)
				trl = syn.GetRealTrl();
			Quest.Toad.Trl.ITrlColumnList columns = trl as Quest.Toad.Trl.ITrlColumnList;
			if (columns != null)
			{
				Quest.FastData.FastTable table = Quest.Toad.Trl.DataTabShowTrl.FetchObjectdata(trl, 0);
				XmlDocument doc = new XmlDocument();
				doc.InnerXml = InsightItem.SnippetXmlTemplate;
				XmlNamespaceManager nsm = new XmlNamespaceManager(doc.NameTable);
				nsm.AddNamespace("cs", "http://schemas.microsoft.com/VisualStudio/2005/CodeSnippet");
				Quest.Toad.Trl.ITrlComment c = o.Trl as Quest.Toad.Trl.ITrlComment;
				StringBuilder code = new StringBuilder();
				Dictionary<string, bool> names = new Dictionary<string, bool>();
				XmlElement decl = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Declarations", nsm);
				bool first = true;
				TrlCollection colTrl;
				try { colTrl = columns.GetColumnTrls(); }
				catch { return null;}
				string prefix;
				if (prefaceColumn)
					prefix = GetObjectName(o, defaultSchema, ObjectNameEnum.Smart) + ".";
				else
					prefix = string.Empty;
				Quest.Toad.Trl.ITrlScheme scheme = QuotingScheme(o.Trl.Connection);
				foreach (Quest.Toad.Trl.ITrl child in colTrl)
				{
					Quest.Toad.Trl.ITrlColumn col = child as Quest.Toad.Trl.ITrlColumn;
					if (col != null && !col.PrimaryKey)
						continue;
					string name = child.Name;
					while (names.ContainsKey(name))
						name = "_" + name;
					names[name] = true;
					if (first)
					{
						first = false;
						code.Append("WHERE ");
					}
					else
					{
						code.Append("\n  AND ");
					}

					string value = GetColumnValueWithType(child, table);
					XmlElement lit = CreateSnippetParameter(doc, name, InsightItem.GetDescription(child), value);
					decl.AppendChild(lit);
					
					string realName = prefix + (scheme.NeedsQuoteInSql(child.Connection, child.Name) ? scheme.Quote(child.Connection, child.Name, true) : child.Name);
					code.Append(realName);
					code.Append(" = ");
					code.Append("$");
					code.Append(name);
					code.Append("$");
				}
				// code is still empty only when no key column was written.
				if (code.Length < 1) {
					code.Append("WHERE ");
					popup = true;
				}
				code.Append("$end$");
				XmlElement eCode = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Snippet/cs:Code", nsm);
				eCode.InnerText = code.ToString();
				XmlElement title = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Title", nsm);
				title.InnerText = Toad.Util.Global.GetString(typeof(LanguageDialect), "Where {0}", o.Trl.Connection.Scheme.GetObjectName(o.Trl, scheme));
				if (c != null)
				{
					string comment = c.Comment;
					if (!String.IsNullOrEmpty(comment))
					{
						XmlElement desc = (XmlElement)doc.SelectSingleNode("/cs:CodeSnippets/cs:CodeSnippet/cs:Header/cs:Description", nsm);
						desc.InnerText = comment;
					}
				}

				string strCaption;
				if (prefaceColumn)
					strCaption = Toad.Util.Global.GetString(typeof(LanguageDialect), "WHERE ... (For {0})", o.Trl.Connection.Scheme.GetObjectName(o.Trl, scheme));
				else
					strCaption = Toad.Util.Global.GetString(typeof(LanguageDialect), "WHERE ...");
				InsightItem ins = new InsightItem(312, InsightItemTypeEnum.Snippet, ToadObjectType.Unknown, SnippetTypeEnum.PlainSnippet, doc.OuterXml, strCaption, strCaption, (IncludeInsight)null);
				if (popup)
					return new PopupInsightItem(ins);
				return ins;
			}
			return null;
		}
		#endregion

		/// <summary>
		/// Snippets by category keyword. The dictionary is built from the language's snippet folder
		/// on first use and guarded by locking on itself.
		/// </summary>
		private readonly Dictionary<string,List<ActiproSoftware.SyntaxEditor.CodeSnippet>> snippetList = new Dictionary<string, List<ActiproSoftware.SyntaxEditor.CodeSnippet>>();
		/// <summary>
		/// Recurses into subfolders first, then files each snippet under every keyword of the form
		/// $name$ with the dollar signs removed, so $SELECT$ files it under SELECT. A snippet can
		/// land in several categories, and keywords of two characters or fewer are ignored.
		/// </summary>
		private void CacheSnippetFolder(ActiproSoftware.SyntaxEditor.CodeSnippetFolder folder)
		{
			foreach (ActiproSoftware.SyntaxEditor.CodeSnippetFolder subfolder in folder.ChildFolders)
			{
				CacheSnippetFolder(subfolder);
			}
			try
			{
				foreach (ActiproSoftware.SyntaxEditor.CodeSnippet child in folder.CodeSnippets)
				{
					foreach (string key in child.Keywords)
					{
						if (key.Length > 2 && key.StartsWith("$") && key.EndsWith("$"))
						{
							string trimmedKey = key.Substring(1, key.Length - 2);
							if (trimmedKey != null)
							{
								List<ActiproSoftware.SyntaxEditor.CodeSnippet> codeSnippets;
								if (snippetList.ContainsKey(trimmedKey))
								{
									codeSnippets = snippetList[trimmedKey];
								}
								else
								{
									snippetList[trimmedKey] = codeSnippets = new List<ActiproSoftware.SyntaxEditor.CodeSnippet>();
								}
								codeSnippets.Add(child);
							}
						}
					}
				}
			}
			catch (System.NullReferenceException)
			{
			}
		}
		protected override List<IInsightItem> ReadSnippetList(IConnection connection, Insight insight, IncludeInsight include)
		{
			// Only one partial part is allowed, and an exact request with a part gets nothing.
			// Otherwise a snippet of the include's category is added when the partial is empty or
			// its title starts with the partial, ignoring case.
			if (insight.PartialList.Count > 1)
				return new List<IInsightItem>();
			string partial = string.Empty;
			if (insight.PartialList.Count > 0)
				if (!insight.Exactly)
					partial = insight.PartialList[0];
				else
					return new List<IInsightItem>();
			List<IInsightItem> result = new List<IInsightItem>();
			List<ActiproSoftware.SyntaxEditor.CodeSnippet> snippetsInCategory;
			lock (snippetList) {
				// If the language has no snippet folder, the cache stays empty and the load is
				// tried again on the next call.
				if (snippetList.Count == 0) {
					ActiproSoftware.SyntaxEditor.CodeSnippetFolder snippetFolder = Toad.Editor.EditorLanguages.CodeSnippetFolderForLanguage(Toad.Editor.EditorLanguages.LanguageForPath(connection, null));
					if (snippetFolder != null)
					{
						CacheSnippetFolder(snippetFolder);
					}
				}
				if (snippetList.ContainsKey(include.Name))
				{
					snippetsInCategory = snippetList[include.Name];
				}
				else
				{
					snippetsInCategory = new List<ActiproSoftware.SyntaxEditor.CodeSnippet>();
				}
			}
			foreach (ActiproSoftware.SyntaxEditor.CodeSnippet snippet in snippetsInCategory)
			{
				if (snippet != null
				    && String.IsNullOrEmpty(partial)
				    || snippet.Title.StartsWith(partial, StringComparison.InvariantCultureIgnoreCase))
				{
					result.Add(new InsightItem(snippet.ImageIndex, InsightItemTypeEnum.Snippet, ToadObjectType.Unknown, snippet, (IncludeInsight)null));
				}
			}
			return result;
		}

		/// <summary>
		/// Looks up the type Trl for the include, or the schema's type when the include is unnamed.
		/// An unknown type counts as schema-bound.
		/// </summary>
		protected override bool TypeHasSchema(IConnection connection, IncludeInsight include) {
			string hasowner;
			if (String.IsNullOrEmpty(include.Name)) {
				hasowner = connection.SchemaTrl.Parser.Type;
			} else {
				hasowner = include.Name;
			}
			Quest.Toad.Trl.ITrlType type = TrlScheme.CreateTrl(connection.TypeTrl.Location + hasowner, connection) as Quest.Toad.Trl.ITrlType;
			return type == null || type.InSchema;
		}

		public virtual HotTokenInsight AskInsight(IConnection connection, ActiproSoftware.SyntaxEditor.SyntaxEditor editor)
		{
			// Decides from the tokens around the caret whether a hot token should open insight. It
			// notes whitespace after and before the caret, takes the word before it as
			// currentText, checks whether the token just before that word's last token is a
			// number, and finds the previous word across whitespace. TOP fires only for a number
			// after TOP; AfterIdentifier tokens match the previous word; the others match
			// currentText and their spacing needs. The stream offset is restored in every case.
			ActiproSoftware.SyntaxEditor.TextStream stream = editor.Document.GetTextStream(editor.Caret.Offset);
			int originalOffset = stream.Offset;
			try
			{
				bool spaceAfter = stream.Token.IsWhitespace || stream.Token.IsDocumentEnd;
				bool spaceBefore = false;
				// spaceBefore is set when the caret sits strictly inside a whitespace token, or
				// when the token just before the caret is whitespace.
				if (stream.Token.IsWhitespace && stream.Token.StartOffset < editor.Caret.Offset && editor.Caret.Offset < stream.Token.EndOffset)
					spaceBefore = true;
				if (!stream.GoToPreviousToken())
					return null;
				spaceBefore = spaceBefore || stream.Token.IsWhitespace;
				while (stream.Token.IsWhitespace)
				{
					if (!stream.GoToPreviousToken())
						return null;
				}
				string previousWord = null;
				string currentText = stream.TokenText;
				int number;
				bool currentIsNumber = int.TryParse(currentText, out number);
				bool previousIsNumber = false;
				bool previousChecked = false;
				// Walks back to the whitespace before the current word; only the first token
				// stepped onto is tested as a number.
				while (!stream.Token.IsWhitespace)
				{
					if (!stream.GoToPreviousToken())
						break;
					if (!previousChecked)
					{
						decimal value;
						previousIsNumber = decimal.TryParse(stream.TokenText, out value);
						previousChecked = true;
					}
				}
				// previousWord is the last token of the word before the whitespace, and is looked
				// up only when whitespace precedes the caret.
				if (spaceBefore && !stream.IsAtDocumentStart)
				{
					while (stream.Token.IsWhitespace)
					{
						if (!stream.GoToPreviousToken())
							break;
					}
					if (!stream.Token.IsWhitespace)
						previousWord = stream.TokenText;
				}
				foreach (HotTokenInsight hotToken in HotTokens)
				{
					if (String.Compare(hotToken.Text, "TOP", true) == 0)
					{
						if (currentIsNumber && String.Compare(previousWord, "TOP", true) == 0)
							return hotToken;
						continue;
					}
					// After a number, only hot tokens flagged AfterDigit are considered.
					if (previousIsNumber && !hotToken.AfterDigit)
						continue;
					if (hotToken.AfterIdentifier)
					{
						if (previousWord != null && String.Compare(previousWord, hotToken.Text, true) == 0)
							return hotToken;
						continue;
					}
					if (String.Compare(currentText, hotToken.Text, true) == 0)
						return (spaceBefore || !hotToken.NeedSpaceBefore) && (spaceAfter || !hotToken.NeedSpaceAfter) ? hotToken : null;
				}
				return null;
			}
			finally
			{
				stream.Offset = originalOffset;
			}
		}

		/// <summary>
		/// INSERT snippet for a Trl outside any statement. It is wrapped in a zero-span object with
		/// an empty alias, and null is returned when the object has no columns.
		/// </summary>
		public ActiproSoftware.SyntaxEditor.CodeSnippet GetInsertSnippet(Quest.Toad.Trl.ITrl objectTrl)
		{
			DatabaseObject obj = new DatabaseObject(0, 0, objectTrl, string.Empty);
			InsightItem item = GetInsertInsightItem(obj, false) as InsightItem;
			if (item != null)
				return item.CodeSnippet;
			return null;
		}

		/// <summary>
		/// Same wrapping as GetInsertSnippet, for the SET ... WHERE template.
		/// </summary>
		public ActiproSoftware.SyntaxEditor.CodeSnippet GetUpdateSnippet(Quest.Toad.Trl.ITrl objectTrl)
		{
			DatabaseObject obj = new DatabaseObject(0, 0, objectTrl, string.Empty);
			InsightItem item = GetUpdateInsightItem(obj) as InsightItem;
			if (item != null)
				return item.CodeSnippet;
			return null;
		}
	}
}
