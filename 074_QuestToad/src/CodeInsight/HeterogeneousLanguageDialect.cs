/*
 * Provides code-insight completion and name resolution for SQL that reaches other open connections
 * by using a connection name as the leading qualifier. Dotted names resolve as connection, schema,
 * owner and object, or shorter forms, depending on whether the target connection's capabilities
 * include an owner and a schema. GenerateInsight walks the include rules and collects items for
 * each rule, passing every batch to the request as soon as it is found. It repeats as a secondary
 * pass when nothing primary matched. The quoting scheme is taken lazily from the first connection
 * seen by FindDatabaseObject or GenerateInsight and is reused by later quoting and naming. Owner
 * lookups for non-hub connections are handed to the dialect of that connection's own scheme.
 */
using System;
using System.Collections.Generic;
using Quest.Toad.Db;
using Quest.Toad.Trl;
using System.Collections;
using Quest.Toad.Util;
using System.IO;
using Quest.Toad.Cache;
using System.Xml;
using Quest.Toad.Map;

namespace Quest.Toad.CodeInsight
{
   public abstract class HeterogeneousLanguageDialect : LanguageDialect
   {
      public HeterogeneousLanguageDialect(XmlDocument doc) : base(true, doc)
      {
      }

      /// <summary>
      /// Decides whether owner lookups stay in this dialect or go to the connection's own scheme
      /// dialect; see OwnerTrl and GetOwner.
      /// </summary>
      protected abstract bool IsHubConnection(IConnection connection);

      /// <summary>
      /// Moves the first PUBLICSYNONYM object include to the end of the list, after base
      /// processing, so its items come after the other includes.
      /// </summary>
      protected override void ProcessIncludes(List<IncludeInsight> includes)
      {
         base.ProcessIncludes(includes);

         foreach(IncludeInsight include in includes)
         {
            if(include.Type == IncludeTypeEnum.Object && include.Name == "PUBLICSYNONYM")
            {
               // Break right after the move, because continuing to enumerate a list that was
               // changed would make the enumerator throw.
               includes.Remove(include);
               includes.Add(include);
               break;
            }
         }
      }

      /// <summary>
      /// Only tables and blank-named object includes are expanded here. Views fall through to the
      /// base, and every other named object type yields no includes.
      /// </summary>
      protected override List<IncludeInsight> ProcessInclude(IncludeInsight include)
      {
         if (include.Type == IncludeTypeEnum.ObjectParams || include.Type == IncludeTypeEnum.Object)
         {
            switch (include.Name)
            {
               case "VIEW":
                  break;
               case "TABLE":
                  // A table include becomes three: the table itself, a synonym copy of it, and a
                  // PUBLICSYNONYM include flagged secondary, so synonyms are offered too.
                  // FindDatabaseObject falls back to the same kinds when resolving names.
                  return new List<IncludeInsight>(new IncludeInsight[] { include, new IncludeInsight(include, "SYNONYM"), new IncludeInsight("PUBLICSYNONYM", include.Type, true, include.NoSecondary, include.AddDot, include.Combine, include.Sorted, include.FixedValues) });
               case "":
                  // A secondary blank include is replaced by a primary, sorted copy, so it is read
                  // in the first pass.
                  if(include.Secondary)
                     return new List<IncludeInsight>(new IncludeInsight[] { new IncludeInsight(include.Name, include.Type, false, include.NoSecondary, include.AddDot, include.Combine, true, include.FixedValues)});
                  break;
               default:
                  return new List<IncludeInsight>();
            }
         }

         return base.ProcessInclude(include);
      }

      /// <summary>
      /// Null until FindDatabaseObject or GenerateInsight first copies a connection's scheme into
      /// it. QuotingScheme, IncludeDatabase and ValidIncludeObject read it after that.
      /// </summary>
      private ITrlScheme quotingScheme;

      protected override ITrlScheme QuotingScheme(IConnection conn)
      {
         return quotingScheme;
      }

      /// <summary>
      /// No default owner is assumed, so unqualified names are not tied to any owner.
      /// </summary>
      protected override List<string> DefaultOwner(IConnection connection, string schema)
      {
         return new List<string>();
      }

      /// <summary>
      /// Returns the first open connection whose name matches case-insensitively, either as written
      /// or in its quoted form, or null when none matches.
      /// </summary>
      private IConnection ConnectionForName(string specifiedName)
      {
         foreach(IConnection conn in Global.Connections)
         {
            string name = conn.ConnectOptions.Name;
            if(string.Compare(name, specifiedName, true) == 0
               || string.Compare(Quote(conn, name), specifiedName, true) == 0)
               return conn;
         }

         return null;
      }

      /// <summary>
      /// names are in written order, with names[0] the connection. Example: "Sales.EMP" gives
      /// ["Sales","EMP"]. If Sales lacks schema support, the name resolves as EMP in Sales' default
      /// schema with no owner.
      /// </summary>
      protected override DatabaseObject FindDatabaseObject(string type, IConnection connection, int startOffset, int endOffset, string alias, List<string> names, string defaultSchema, Hashtable extraContext)
      {
         if (names.Count >= 2 || names.Count <= 4)
         {
            if (quotingScheme == null)
               quotingScheme = connection.Scheme;

            IConnection connParm = ConnectionForName(names[0]);
            if (connParm == null)
               return null;

            // Four parts mean connection.schema.owner.object, which is valid only where the target
            // has owners.
            if (names.Count == 4)
            {
               if (!connParm.Capabilities.HasOwner)
                  return null;

               // For SQL, the full dotted name is wrapped in a SELECT * query that is built
               // against the current connection, not the target.
               if (type == "SQL")
                  return new DatabaseObject(startOffset, endOffset, TableFromSqlTrl.Create(String.Format("SELECT * FROM {0}.{1}.{2}.{3}", names[0], names[1], names[2], names[3]), connection), alias);

               ITrl trl = FindDatabaseObject(type, connParm, names[1], names[2], names[3], extraContext);
               if (trl != null)
                  return new DatabaseObject(startOffset, endOffset, trl, alias);
            }
            else if (names.Count == 3)
            {
               // Three parts mean connection.schema.object, so targets that use owners are
               // rejected here.
               if (connParm.Capabilities.HasOwner)
                  return null;

               if (type == "SQL")
                  return new DatabaseObject(startOffset, endOffset, TableFromSqlTrl.Create(String.Format("SELECT * FROM {0}.{1}.{2}", names[0], names[1], names[2]), connection), alias);

               ITrl trl = FindDatabaseObject(type, connParm, names[1], null, names[2], extraContext);
               if (trl != null)
                  return new DatabaseObject(startOffset, endOffset, trl, alias);

               return null;
            }
            else if (names.Count == 2)
            {
               // Two parts mean connection.object, which is allowed for targets without schemas
               // and for Oracle targets. The target's default schema fills the gap.
               if (connParm.Capabilities.HasSchema && connParm.Type != "Oracle")
                  return null;

               if (type == "SQL")
                  return new DatabaseObject(startOffset, endOffset, TableFromSqlTrl.Create(String.Format("SELECT * FROM {0}.{1}", names[0], names[1]), connection), alias);

               ITrl trl = FindDatabaseObject(type, connParm, connParm.DefaultSchema, null, names[1], extraContext);
               if (trl != null)
                  return new DatabaseObject(startOffset, endOffset, trl, alias);

               return null;
            }
         }

         return null;
      }

      protected override void GenerateInsight(IConnection connection, string defaultSchema, bool filtering, bool refresh,
         Insight insight,
         bool secondary, out bool hasSecondary, List<IInsightItem> ownerList, int pad, IInsightLookupRequest request)
      {
         if (quotingScheme == null)
            quotingScheme = connection.Scheme;

         hasSecondary = false;

         // Works on a copy so that removing elements leaves insight.PartialList untouched.
         List<string> partialList = new List<string>(insight.PartialList);
         string partialText = null;
         // The qualifiers run from the cursor outward: element 0 is the word being typed and the
         // last element is the connection name. When matching is not exact, the word is taken out
         // as uppercased partialText and only the qualifiers remain.
         if(!insight.Exactly && partialList.Count > 0)
         {
            partialText = partialList[0].ToUpper();
            partialList.RemoveAt(0);
         }

         if (insight.IncludedOwners == null)
            insight.IncludedOwners = new List<string>();

         bool hasNoSecondary = false;
         bool found = false;
         bool add = false;

         // Collects the visible connections. Teradata connections are left out when the current
         // connection is heterogeneous and the analyst-base-edition check holds. The casts require
         // every connection to be a Connection with ConnectMediator options.
         List<Connection> connections = new List<Connection>();
         foreach (IConnection conn in Toad.Util.Global.Connections)
         {
            if (conn.Type.Equals("Teradata") && connection.Capabilities.Heterogeneous && MapValidation.IsAnalystBaseEdition)
               continue;
            if (((ConnectionManager.ConnectMediator)conn.ConnectOptions).Visible)
               connections.Add(((Connection)conn));
         }

         // The first pass uses the caller's secondary flag, and later passes use true. A repeat
         // happens only when nothing was found and some include was skipped for being secondary.
         // Example: secondary=false, the primary includes yield nothing and a secondary include
         // was skipped, so a second pass runs.
         do
         {
            add = false;
            hasSecondary = false;
            foreach (IncludeInsight item in insight.IncludeInsight)
            {
               // Stops collecting once the request is disposed or has no consumer.
               if (!request.Active)
                  break;
               if (!InsightSettings.Instance.MergeSecondary && secondary != item.Secondary)
               {
                  hasSecondary = !secondary && !hasNoSecondary;
                  continue;
               }

               List<IInsightItem> includes = new List<IInsightItem>();
               switch (item.Type)
               {
               case IncludeTypeEnum.Extra:
                  // categories collects qualifiers that have been used as category names. list
                  // holds the qualifiers still to be matched against objects.
                  List<string> categories = new List<string>();

                  List<string> list = new List<string>(partialList);
                  bool hasCategory;
                  // Each round reads extra items. If a matched object has categories and
                  // qualifiers remain, the nearest qualifier moves into categories and the read
                  // runs again.
                  do
                  {
                     hasCategory = false;
                     // With several objects or any qualifiers, each object is filtered. No
                     // qualifiers accepts all objects. A single qualifier equal to an object's
                     // alias accepts that object. Otherwise the object must belong to the
                     // connection named by the last qualifier, and its name parts must match the
                     // qualifiers that remain.
                     if (insight.Objects.Count > 1 || list.Count > 0)
                     {
                        IConnection connParm = list.Count > 0 ? ConnectionForName(list[list.Count - 1]) : null;
                        foreach (DatabaseObject obj in insight.Objects)
                        {
                           // Once categories are in use, objects without categories cannot take
                           // part.
                           if (categories.Count > 0 && !HasCategories(obj))
                              continue;
                           hasCategory |= HasCategories(obj);
                           if (list.Count == 0)
                              includes.AddRange(ReadExtraList(obj, item, partialText, true, defaultSchema, insight.Qualifier, refresh, categories, insight.ExtraContext));
                           else if (list.Count == 1 && String.Compare(list[0], obj.Alias, true) == 0)
                              includes.AddRange(ReadExtraList(obj, item, partialText, true, defaultSchema, insight.Qualifier, refresh, categories, insight.ExtraContext));
                           else if (list.Count > 0 && obj.Trl.Connection == connParm)
                           {
                              if (list.Count == 1)
                              {
                                 // When the only qualifier is the connection, items are qualified
                                 // with the object's full name plus a dot.
                                 string qual = GetObjectName(obj, null, ObjectNameEnum.Full) + ".";
                                 includes.AddRange(ReadExtraList(obj, item, partialText, true, "", qual, refresh, categories, insight.ExtraContext));
                              }
                              else if (list.Count == 2)
                              {
                                 if (CompareObject(obj, list[0], GetOwner(obj.Trl), QuoteObjectName(connection, UnqualifiedObjectName(obj))))
                                 {
                                    string qual = GetObjectName(obj, null, ObjectNameEnum.Full) + ".";
                                    includes.AddRange(ReadExtraList(obj, item, partialText, true, "", qual, refresh, categories, insight.ExtraContext));
                                 }
                              }
                              else if (list.Count == 3)
                              {
                                 // Three qualifiers hold schema, owner and object for owner
                                 // targets, or schema and object otherwise, depending on the
                                 // target's capabilities.
                                 if (obj.Trl.Connection.Capabilities.HasOwner)
                                 {
                                    if (CompareObject(obj, list[1], list[0], QuoteObjectName(connection, UnqualifiedObjectName(obj))))
                                    {
                                       string qual = GetObjectName(obj, null, ObjectNameEnum.Full) + ".";
                                       includes.AddRange(ReadExtraList(obj, item, partialText, true, "", qual, refresh, categories, insight.ExtraContext));
                                    }
                                 }
                                 else
                                 {
                                    if (CompareObject(obj, list[1], null, list[0]))
                                       includes.AddRange(ReadExtraList(obj, item, partialText, true, "", insight.Qualifier, refresh, categories, insight.ExtraContext));
                                 }
                              }
                              else if (list.Count == 4 && obj.Trl.Connection.Capabilities.HasOwner && CompareObject(obj, list[2], list[1], list[0]))
                                 includes.AddRange(ReadExtraList(obj, item, partialText, true, "", insight.Qualifier, refresh, categories, insight.ExtraContext));
                           }
                        }
                     }
                     else if (insight.Objects.Count == 1)
                     {
                        includes.AddRange(ReadExtraList(insight.Objects[0], item, partialText, false, defaultSchema, insight.Qualifier, refresh, categories, insight.ExtraContext));
                        hasCategory = HasCategories(insight.Objects[0]);
                     }

                     // Column items are grouped by priority, with 0 for items that are not
                     // columns, and the groups come out in ascending order with the original order
                     // kept inside each group. Example: priorities 2,0,2,1 come out as 0,1,2,2.
                     if (item.Name == "COLUMNS")
                     {
                        SortedDictionary<int, List<IInsightItem>> items = new SortedDictionary<int, List<IInsightItem>>();
                        foreach (IInsightItem insightItem in includes)
                        {
                           ColumnInsightItem colInsightItem = insightItem as ColumnInsightItem;
                           int priority = colInsightItem != null ? colInsightItem.Priority : 0;
                           List<IInsightItem> values;
                           if (!items.TryGetValue(priority, out values))
                              items.Add(priority, values = new List<IInsightItem>());
                           values.Add(insightItem);
                        }
                        includes = new List<IInsightItem>();
                        foreach (KeyValuePair<int, List<IInsightItem>> keyValuePair in items)
                           includes.AddRange(keyValuePair.Value);
                     }
                     // Without remaining qualifiers the category loop ends. Otherwise the nearest
                     // qualifier is consumed as a category.
                     if (hasCategory)
                     {
                        if (list.Count == 0)
                           hasCategory = false;
                        else
                        {
                           categories.Add(list[0]);
                           list.RemoveAt(0);
                        }
                     }
                  }
                  while (hasCategory);

                  break;

               case IncludeTypeEnum.Snippet:
                  includes.AddRange(ReadSnippetList(connection, insight, item));
                  break;

               case IncludeTypeEnum.Object:
               case IncludeTypeEnum.ObjectParams:
                  // A blank-named object include stands for the list of connections and their
                  // schemas, added at most once per pass.
                  if (item.Name == "")
                  {
                     if(!add)
                     {
                        IncludeDatabase(connection, insight, partialList, connections, includes, partialText, refresh, filtering);
                        add = true;
                     }
                  }
                  else
                  {
                     // Named object types need at least one qualifier, and the last qualifier must
                     // name a known connection.
                     if(partialList.Count >= 1)
                     {
                        IConnection connParm = ConnectionForName(partialList[partialList.Count - 1]);
                        if (connParm != null)
                        {
                           if (TypeHasSchema(connParm, item))
                           {
                              // Schema-scoped types need connection plus schema unless the target
                              // has no schemas. Example: qualifiers ["HR","Sales"] on a
                              // schema-only target list objects in schema HR of Sales.
                              if (partialList.Count >= 2 || !connParm.Capabilities.HasSchema)
                              {
                                 List<IInsightItem> tempInclude = null;

                                 if (partialList.Count == 3)
                                 {
                                    if (connParm.Capabilities.HasOwner)
                                       tempInclude = ReadObjectList(connParm, item, partialList[1], new List<string>(new string[] { partialList[0] }), partialText, filtering, "", null, refresh);
                                 }
                                 else if (partialList.Count == 2)
                                 {
                                    // A target with both schemas and owners gets nothing from two
                                    // qualifiers here, because the owner is still missing.
                                    if (!connParm.Capabilities.HasOwner && connParm.Capabilities.HasSchema)
                                       tempInclude = ReadObjectList(connParm, item, partialList[0], null, partialText, filtering, "", null, refresh);
                                    else if (!connParm.Capabilities.HasSchema && connParm.Capabilities.HasOwner)
                                       tempInclude = ReadObjectList(connParm, item, connParm.DefaultSchema, new List<string>(new string[] { partialList[0] }), partialText, filtering, "", null, refresh);
                                 }
                                 else if (partialList.Count == 1)
                                 {
                                    // This is reached only for targets without schemas. Owner
                                    // targets list their owners, and others list objects in the
                                    // default schema.
                                    if (connParm.Capabilities.HasOwner)
                                       includes.AddRange(ReadOwnerList(connParm, insight, filtering, connParm.DefaultSchema, refresh));
                                    else
                                       tempInclude = ReadObjectList(connParm, item, connParm.DefaultSchema, null, partialText, filtering, connParm.DefaultSchema, null, refresh);
                                 }

                                 if (tempInclude != null)
                                 {
                                    // The connection name and a dot are prepended so the inserted
                                    // text keeps the cross-connection qualifier, such as "Sales.".
                                    string qual = partialList[partialList.Count - 1] + ".";
                                    foreach (IInsightItem include in tempInclude)
                                       include.PrependQualifier(qual);

                                    includes.AddRange(tempInclude);
                                 }
                              }
                           }
                           else
                           {
                              // Types without a schema are listed only right after a bare
                              // connection name.
                              if (partialList.Count == 1)
                              {
                                 List<IInsightItem> tempInclude = ReadGlobalObjectList(connParm, item, partialText, filtering, refresh);

                                 if (tempInclude != null)
                                 {
                                    string qual = partialList[partialList.Count - 1] + ".";
                                    foreach (IInsightItem include in tempInclude)
                                       include.PrependQualifier(qual);

                                    includes.AddRange(tempInclude);
                                 }
                              }
                           }
                        }
                     }
                  }
                  break;

               case IncludeTypeEnum.Fixed:
                  foreach (string fixedValue in item.FixedValues)
                     includes.Add(new InsightItem(-1, InsightItemTypeEnum.Unknown, ToadObjectType.Unknown, fixedValue, item));
                  break;

               case IncludeTypeEnum.Virtual:
                  includes.AddRange(ReadVirtualList(connection, insight, item, filtering, defaultSchema, refresh));
                  // A SELECTFROM virtual include also offers connections when the statement has no
                  // objects yet, unless the connection list was already added in this pass.
                  if (item.Name == "SELECTFROM" && !add && insight.Objects.Count == 0)
                  {
                     IncludeDatabase(connection, insight, partialList, connections, includes, partialText, refresh, filtering);
                     add = true;
                  }
                  break;

               default:
                  break;
               }

               // Items are sorted unless the include is already sorted or category sorting is off.
               if (!item.Sorted && InsightSettings.Instance.Sorting == InsightSettings.SortEnum.Category)
                  includes.Sort();

               if (includes.Count > 0)
               {
                  found = true;

                  if (pad != 0)
                     foreach (IInsightItem insightItem in includes)
                        insightItem.Padding = pad;

                  // When a column object is being completed, items are forced apart instead of
                  // combined.
                  if (insight.ExtraContext.ContainsKey("ColumnObject"))
                  {
                     foreach (IInsightItem insightItem in includes)
                        insightItem.ForceUncombine();
                  }

                  // Items go to the request batch by batch so a consumer can show them before the
                  // whole lookup finishes.
                  request.AddItems(includes);
               }

               if (includes.Count != 0 && item.NoSecondary)
               {
                  hasNoSecondary = true;
                  hasSecondary = false;
               }
            }

            secondary = true;
         } while (!found && hasSecondary);
      }

      protected override bool ValidIncludeObject(IConnection connection, DatabaseObject databaseObject, Insight insight)
      {
         // An object is kept only if its connection name, raw or quoted, starts with the first
         // partial element. This check is case-sensitive, unlike ConnectionForName.
         if(insight.PartialList != null && insight.PartialList.Count > 0)
         {
            string name = databaseObject.Trl.Connection.ConnectOptions.Name;
            if(!name.StartsWith(insight.PartialList[0])
               && !quotingScheme.Quote(connection, name, true).StartsWith(insight.PartialList[0]))
               return false;
         }

         return true;
      }

      private void IncludeDatabase(IConnection connection, Insight insight, List<string> partialList, List<Connection> connections, List<IInsightItem> currentInclude, string partialText, bool refresh, bool filtering)
      {
         // A synthetic blank object include that every generated connection and schema item is
         // tied to.
         IncludeInsight incInsight = new IncludeInsight("", IncludeTypeEnum.Object, false, false, true, IncludeCombine.Default, false, null);

         // With no qualifiers, the connection list is offered. A connection matches partialText by
         // raw or quoted name, ignoring case, and all connections match when there is no partial
         // word. The inserted text is the quoted name.
         if(partialList.Count == 0)
         {
            foreach(Connection conn in connections)
            {
               string name = conn.ConnectOptions.Name;
               if(partialText == null || name.StartsWith(partialText, StringComparison.OrdinalIgnoreCase)
                  || quotingScheme.Quote(connection, name, true).StartsWith(partialText, StringComparison.OrdinalIgnoreCase))
                  currentInclude.Add(new InsightItem(conn.ImageIndex, InsightItemTypeEnum.Connection, ToadObjectType.Unknown, SnippetTypeEnum.None, Quote(connection, name), name, name, conn.Hint, String.Empty, incInsight));
            }
         }
         else if(partialList.Count >= 1)
         {
            IConnection connParm = ConnectionForName(partialList[partialList.Count - 1]);
            // After a bare connection name, only targets with schemas list their schemas here.
            if(connParm != null && connParm.Capabilities.HasSchema)
            {
               if(partialList.Count == 1)
               {
                  List<IInsightItem> tempInclude = ReadGlobalObjectList(connParm, incInsight, partialText, filtering, refresh);
                  string qual = partialList[partialList.Count - 1] + ".";
                  int startPos = currentInclude.Count;
                  foreach(IInsightItem include in tempInclude)
                  {
                     InsightItem insightItem = include as InsightItem;
                     // The item equal to the connection's last-used schema is placed at the start
                     // of this batch so it shows first. The qualifier is added afterwards to the
                     // same object.
                     if(insightItem != null && insightItem.Text == connParm.LastSchema)
                        currentInclude.Insert(startPos, include);
                     else
                        currentInclude.Add(include);

                     include.PrependQualifier(qual);
                  }
               }
               else if(partialList.Count == 2 && connParm.Capabilities.HasOwner)
               {
                  // With schema and connection given, owner targets list the owners in that
                  // schema.
                  List<IInsightItem> tempInclude = ReadOwnerList(connParm, insight, filtering, partialList[0], refresh);
                  string qual = partialList[partialList.Count - 1] + ".";
                  foreach(IInsightItem include in tempInclude)
                     include.PrependQualifier(qual);

                  currentInclude.AddRange(tempInclude);
               }
            }
         }
      }

      /// <summary>
      /// A full name uses the alias when there is one. Otherwise it is the quoted connection name,
      /// a dot, and the scheme's name for the object, for example "Sales." followed by the object's
      /// name. Names without schema or owner are not supported.
      /// </summary>
      protected override string GetObjectName(DatabaseObject obj, string defaultSchema, ObjectNameEnum nameType)
      {
         if(obj.Alias != null && nameType == ObjectNameEnum.Full)
            return obj.Alias;

         ITrl trl = obj.Trl;

         IConnection conn = trl.Connection;
         String connName = QuoteObjectName(conn, conn.ConnectOptions.Name);

         string connectionName;

         switch(nameType)
         {
         case ObjectNameEnum.NoSchema:
         case ObjectNameEnum.NoOwner:
            throw new NotSupportedException();
         case ObjectNameEnum.Full:
         default:
            connectionName = connName + "." + conn.Scheme.GetObjectName(trl, quotingScheme); break;
         }

         return connectionName;
      }

      protected override DatabaseObject FindColumnObject(Insight insight, List<string> identifiers, IConnection connection, string defaultSchema)
      {
         // A lone identifier refers to the only object when there is exactly one.
         if(identifiers.Count == 1 && insight.Objects.Count == 1)
            return insight.Objects[0];

         // With two identifiers, identifiers[1] is matched case-insensitively against each
         // object's alias.
         if(identifiers.Count == 2)
         {
            foreach(DatabaseObject databaseObject in insight.Objects)
            {
               if(String.Compare(databaseObject.Alias, identifiers[1], true) == 0)
                  return databaseObject;
            }
         }
         else if(identifiers.Count >= 4)
         {
            // Longer chains run from the column outward, so the last identifier is the connection.
            // Owner targets need five parts (schema [3], owner [2], name [1]), and others need
            // four (schema [2], name [1]). Object names are compared case-sensitively.
            IConnection connParm = ConnectionForName(identifiers[identifiers.Count - 1]);
            if (connParm != null)
            {
               if(connParm.Capabilities.HasOwner && identifiers.Count == 5)
               {
                  foreach(DatabaseObject databaseObject in insight.Objects)
                  {
                     if(String.Compare(databaseObject.Trl.Parser.Schema, identifiers[3], true) == 0
                        && String.Compare(GetOwner(databaseObject.Trl), identifiers[2], true) == 0
                        && String.Compare(databaseObject.Trl.Name, identifiers[1]) == 0)
                        return databaseObject;
                  }
               }
               else if(!connParm.Capabilities.HasOwner && identifiers.Count == 4)
               {
                  foreach(DatabaseObject databaseObject in insight.Objects)
                  {
                     if(String.Compare(databaseObject.Trl.Parser.Schema, identifiers[2], true) == 0
                        && String.Compare(databaseObject.Trl.Name, identifiers[1]) == 0)
                        return databaseObject;
                  }
               }
            }
         }

         return null;
      }

      public override ITrl OwnerTrl(IConnection connection, string schema)
      {
         // Hub connections use the base lookup. Others ask the dialect of their own scheme, which
         // requires a TrlScheme.
         if(IsHubConnection(connection))
            return base.OwnerTrl(connection, schema);

         LanguageDialect codeInsight = ((TrlScheme)connection.Scheme).CodeInsight(connection);
         return codeInsight.OwnerTrl(connection, schema);
      }

      public override string GetOwner(ITrl trl)
      {
         if(IsHubConnection(trl.Connection))
            return base.GetOwner(trl);

         // Connections without owners report a null owner.
         if(!trl.Connection.Capabilities.HasOwner)
            return null;

         LanguageDialect codeInsight = ((TrlScheme)trl.Connection.Scheme).CodeInsight(trl.Connection);
         return codeInsight.GetOwner(trl);
      }

      protected override ITrl FindDatabaseObject(string type, IConnection connection, string schema, string owner, string name, Hashtable extraContext)
      {
         ITrl trl = base.FindDatabaseObject(type, connection, schema, owner, name, extraContext);
         // A table that cannot be found is looked up as a synonym, then as a public synonym, in
         // line with the includes that ProcessInclude expands for tables.
         if(trl == null && type == "TABLE")
         {
            trl = base.FindDatabaseObject("SYNONYM", connection, schema, owner, name, extraContext);
            if(trl == null)
               trl = base.FindDatabaseObject("PUBLICSYNONYM", connection, schema, owner, name, extraContext);
         }

         return trl;
      }
   }
}
