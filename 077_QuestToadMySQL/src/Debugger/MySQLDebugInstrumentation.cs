/*
 * Builds a debuggable copy of a MySQL stored procedure or function and installs it in the
 * questdebug schema under a hashed name. PrepareCode reads the routine's last_altered and return
 * type from information_schema. It then calls PrepareInitial, which creates a wrapper that calls
 * DEBUGENTER, then the <hash>impl routine, then DEBUGLEAVE. Next it calls PrepareMethod, which
 * rewrites the body so DEBUGSET, DEBUGTRACE and DEBUGDELETE calls come before statements, and
 * PrepareCode stores the traced lines in DEBUGTARGET. Routines called from the body are prepared
 * recursively and redirected to their instrumented names, and ReplaceCall does the same
 * redirection for caller code. Init must run first because it fills in the SQL text for the Sql
 * holders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Quest.QP5;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Exceptions;
using Quest.Toad.MySQL.Trl;
using Quest.Toad.Parser;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Devart.Data.MySql;
using MySql.Data.MySqlClient;


namespace Quest.Toad.MySQL.Debugger
{
	/// <summary>
	/// Performs instrumentation for one method
	/// </summary>
	public static class MySQLDebugInstrumentation
	{
		/*
		 * Creates an instrumentable method and installs it in the database if neccessary.
		 */
		public static bool PrepareCode(ITrl trl, bool justInitial)
		{
			// The shared list is locked so that concurrent callers see one consistent set. A
			// location that is already present is being prepared further up the stack or on
			// another thread. Returning true lets the caller redirect to the instrumented name
			// without recursing forever, for example when procedure A calls B and B calls A.
			lock(currentlyInstrumenting)
			{
				if (currentlyInstrumenting.Contains(trl.Location))
				{
					return true;
				}

				currentlyInstrumenting.Add(trl.Location);
			}

			try
			{
				// Only CodeTrl locations can be instrumented. Any other kind returns false, and
				// the finally block still removes the location from the list.
				var methodtrl = trl as CodeTrl;
				if (methodtrl == null)
				{
					return false;
				}
				
				string codetype = trl.Parser.Type;

				// The parser type STOREDPROC becomes PROCEDURE because this value is used both as
				// the routine_type in the information_schema query and as the keyword in CREATE
				// and DROP.
				if (codetype == "STOREDPROC")
					codetype = "PROCEDURE";
				
				IDbConnection conn = trl.Connection.Db();
				
				// These stay at their defaults when no routine row is found, and the method then
				// falls through to return false.
				bool methodinfoobtained = false;
				string returntype = null;
				DateTime lastaltered = DateTime.Now;

				/* need to lock the connection since methodInfoSql uses ExecuteReader() */
				lock (((Connection)trl.Connection).SyncObject(conn))
				{
					IDataReader reader = null;

					try
					{
						// A result with exactly one field is disposed and the query is sent again.
						// Only a result with some other field count, such as the two columns of
						// methodInfoSql, ends the loop.
						while (reader == null || reader.FieldCount == 1)
						{
							if (reader != null)
								reader.Dispose();

							// Schema and name are lowercased to match the LOWER(routine_schema)
							// and LOWER(routine_name) comparisons in methodInfoSql.
							reader = trl.Connection.Query(conn, methodInfoSql.String(trl.Connection), codetype, trl.Parser.Schema.ToLower(), trl.Parser.DatabaseObject.ToLower());
						}

						if (reader.Read())
						{
							methodinfoobtained = true;
							// Column 0 is last_altered and column 1 is dtd_identifier. A null in
							// column 1 leaves returntype null, and PrepareMethod and
							// PrepareInitial then treat the routine as having no RETURNS clause.
							lastaltered = reader.GetDateTime(0);
							returntype = reader.IsDBNull(1) ? null : reader.GetString(1);
						}
					}
					finally
					{
						// This disposes the last reader, including one left open when Read or a
						// getter throws.
						reader.Dispose();
					}
				}
					
				if (methodinfoobtained)
				{
					// The same hash name is shared by the wrapper (<name>) and the implementation
					// (<name>impl).
					string name = InstrumentedName(trl);

					methodtrl.InvalidateCache(); // just to be on the safe side, in case lastaltered missed the last drop/recreate

					// PrepareInitial replaces the wrapper only when it is missing or not newer
					// than the original routine.
					PrepareInitial(methodtrl, lastaltered, codetype, name, returntype);

					string source = methodtrl.Source;

					// The impl routine is rebuilt only when it does not exist or its last_altered
					// is not later than the original's. If the impl is newer, the existing
					// instrumented copy is reused as is.
					using(var reader = trl.Connection.Query(methodInfoSql.String(trl.Connection), codetype, "questdebug", name + "impl"))
					{
						if (!reader.Read() || lastaltered >= reader.GetDateTime(0))
						{
							// The reader is closed before more commands run on the same
							// connection.
							reader.Close();

							List<int> breakablelines = new List<int>();
							// PrepareMethod adds one line number per traced statement, so the list
							// may hold repeats.
							string instrsource = PrepareMethod(methodtrl, source, codetype, name, returntype, breakablelines);

							try
							{
								// DROP errors from either MySQL provider are swallowed so that a
								// missing impl routine does not stop the rebuild.
								trl.Connection.Execute(String.Format("DROP {0} questdebug.{1}impl", codetype, name));
							}
							catch(Devart.Data.MySql.MySqlException)
							{
							}
							catch(MySql.Data.MySqlClient.MySqlException)
							{
							}

							// Old DEBUGTARGET rows for this routine are cleared, then one row is
							// written per distinct line. Sorting plus the lastLine check removes
							// repeats: [5,3,5] sorts to [3,5,5] and inserts 3 and 5.
							trl.Connection.Execute(clearTargetSql.String(trl.Connection), codetype, methodtrl.Parser.Schema.ToLower(), methodtrl.Parser.DatabaseObject.ToLower());
							breakablelines.Sort();
							int lastLine = -1;
							foreach(int line in breakablelines)
							{
								if (lastLine != line)
								{
									trl.Connection.Execute(insertTargetLineSql.String(trl.Connection), codetype, methodtrl.Parser.Schema.ToLower(), methodtrl.Parser.DatabaseObject.ToLower(), line);
								}

								lastLine = line;
							}
							
							try
							{
								// Provider errors are rethrown with the generated CREATE text
								// attached as the inner exception, so the SQL that failed can be
								// inspected.
								trl.Connection.Execute(instrsource);
							}
							catch(Devart.Data.MySql.MySqlException ex)
							{
								throw new DatabaseException(ex.Message, trl.Connection, new BaseException(instrsource));
							}
							catch(MySql.Data.MySqlClient.MySqlException ex)
							{
								throw new DatabaseException(ex.Message, trl.Connection, new BaseException(instrsource));
							}
						}
					}
					// True is returned whenever the routine row was found, whether or not anything
					// was rebuilt.
					return true;
				}
			}
			finally
			{
				// The location is released in finally so that a failed preparation can be retried
				// later.
				lock(currentlyInstrumenting)
				{
					currentlyInstrumenting.Remove(trl.Location);
				}
			}
				
			return false;
		}

		/*
		 * Creates an instrumented method
		 */
		private static string PrepareMethod(CodeTrl trl, string code, string codetype, string instrname, string returntype, ICollection<int> breakableLines)
		{
			// The CREATE header is rebuilt from the parameter list, and the body's parse tree is
			// flattened into statements sorted by source offset. The original source is then
			// copied piece by piece, with debug calls placed before each statement. Along the way,
			// single-part table names get the original schema, because the copy lives in
			// questdebug, and routine calls are redirected to their instrumented copies.
			IParser parser = ((Connection)trl.Connection).Parser;

			StringBuilder instrsrc = new StringBuilder("CREATE " + codetype + " questdebug.");
			instrsrc.Append(instrname + "impl(");

			ParameterListTrl paramlist = new ParameterListTrl(trl, trl.Location + "/PARAMS", trl.Connection);
			// paramsidents is a stack of scopes. Index 0 holds the parameters, and a VAR_DECL at
			// StackDepth d writes into index d-1. identsset gathers the identifiers whose values
			// must be sent with DEBUGSET at the next traced statement; its values are never read.
			List<Dictionary<string, int>> paramsidents = new List<Dictionary<string, int>>();
			Dictionary<string, object> identsset = new Dictionary<string, object>();
			paramsidents.Add(new Dictionary<string, int>());

			string schema;

			// Quoting is added only when the scheme says the name needs it; the result is used to
			// qualify single-part table names.
			if (!trl.Connection.Scheme.NeedsQuoteInSql(trl.Connection, trl.Parser.Schema))
			{
				schema = trl.Parser.Schema;
			}
			else
			{
				schema = trl.Connection.Scheme.Quote(trl.Connection, trl.Parser.Schema, true);
			}
			
			bool first = true;
			foreach (DeclarationTrl decltrl in paramlist.GetTrls())
			{
				if (first)
				{
					first = false;
				}
				else
				{
					instrsrc.Append(", ");
				}

				// Direction keywords are written only for procedures, because MySQL function
				// parameters take none.
				if (codetype == "PROCEDURE")
				{
					switch(decltrl.Direction)
					{
						case ParameterDirection.Input:
							instrsrc.Append("IN");
							break;
							
						case ParameterDirection.Output:
							instrsrc.Append("OUT");
							break;

						case ParameterDirection.InputOutput:
							instrsrc.Append("INOUT");
							break;
					}
					instrsrc.Append(" ");
				}

				instrsrc.Append(decltrl.Name);
				instrsrc.Append(" ");
				instrsrc.Append(decltrl.Datatype);

				paramsidents[0][decltrl.Name.ToLower()] = 0;
				identsset[decltrl.Name] = null; /* should never be used */
			}

			instrsrc.Append(")");

			// A non-null return type makes this a function, so it gets RETURNS and READS SQL DATA.
			if (returntype != null)
			{
				instrsrc.Append(" RETURNS ");
				instrsrc.Append(returntype);
				instrsrc.Append(" READS SQL DATA");
			}
			instrsrc.Append("\r\n");

			// The first Create chunk that has a <codetype>_BODY element produces the result. If
			// none does, the exception at the end is thrown.
			foreach (IParserChunk chunk in parser.Chunks(code))
			{
				if (chunk.ChunkType == ChunkTypes.Create || chunk.ChunkType == ChunkTypes.CreateWithInto)
				{
					XmlDocument parseinfo = chunk.ParseInfo(ParseInfoFlag.TrlSource);
					XmlElement body = parseinfo.SelectSingleNode("/PARSEINFO/CHUNK/CREATE/" + codetype + "_BODY") as XmlElement;

					if (body != null)
					{
						List<Statement> statements = new List<Statement>();
						// The body's last child is the routine body. Depth 1 equals the one
						// parameter scope, so no scope is popped before the first statement.
						statements.Add(new Statement(body.ChildNodes[body.ChildNodes.Count - 1], 1));
						bool body_is_begin_end;

						// When the body is a single statement rather than a BLOCK,
						// body_is_begin_end is set and BEGIN/END are added around it, so the
						// injected CALLs and the statement form one compound statement.
						if (statements[0].Element.Name != "BLOCK")
						{
							body_is_begin_end = true;
							instrsrc.Append("BEGIN ");
						}
						else
						{
							body_is_begin_end = false;
						}

						// Copying starts at the body's first token, because the header before it
						// has already been regenerated.
						int codeoffset = statements[0].Offset;
						int current = 0;
						bool first_stmt_of_loop_exit = true;

						// The list works as a queue that grows while it is scanned. Containers are
						// either replaced by their children or kept with their children appended,
						// and current moves on only when an entry stays.
						while (statements.Count > current)
						{
							Statement statement = statements[current];

							switch (statement.Element.Name)
							{
								case "BLOCK":
									// A BLOCK is replaced by its children one level deeper, so a
									// nested BEGIN...END opens a new variable scope.
									statements.RemoveAt(current);
									foreach (XmlElement element in statement.Element.ChildNodes)
									{
										statements.Add(new Statement(element, statement.StackDepth + 1));
									}

									break;
								case "ELSE":
									current++;

									foreach (XmlElement element in statement.Element.ChildNodes)
									{
										statements.Add(new Statement(element, statement.StackDepth + 1));
									}

									break;
								case "CASE_STMT":
									// The CASE selector (QNAME, EXPR or LITERAL) is skipped; only
									// the WHEN and ELSE branches are queued, one level deeper.
									current++;

									foreach (XmlElement element in statement.Element.ChildNodes)
									{
										if (element.Name != "QNAME" && element.Name != "EXPR" && element.Name != "LITERAL")
										{
											statements.Add(new Statement(element, statement.StackDepth + 1));
										}
									}

									break;
								case "LOOP":
								case "IF":
								case "ELSIF":
								case "CASE_STMT_WHEN":
								case "CASE_STMT_ELSE":
									current++;

									// Only the first END or UNTIL token is queued, so the close of
									// the construct gets one trace point. Separator keywords are
									// queued as markers for the TOKEN case below. ELSIF and ELSE
									// stay at the IF's depth because they are siblings and not
									// nested.
									bool end_label = false;

									foreach (XmlElement element in statement.Element.ChildNodes)
									{
										switch (element.Name)
										{
											case "QNAME":
											case "EXPR":
											case "LITERAL":
												break;

											case "TOKEN":
												string value = element.GetAttribute("value");

												if (String.Compare(value, "end", true) == 0 || String.Compare(value, "until", true) == 0)
												{
													if (!end_label)
													{
														statements.Add(new Statement(element, statement.StackDepth + 1));
														end_label = true;
													}
												}
												else if (String.Compare(value, "flush", true) == 0 || String.Compare(value, "commit", true) == 0 || String.Compare(value, "rollback", true) == 0 || String.Compare(value, "start", true) == 0 || String.Compare(value, "savepoint", true) == 0 || String.Compare(value, "release", true) == 0 || String.Compare(value, "show", true) == 0 || String.Compare(value, "do", true) == 0 || String.Compare(value, "repeat", true) == 0 || String.Compare(value, "loop", true) == 0 || String.Compare(value, "then", true) == 0 || String.Compare(value, "else", true) == 0 || String.Compare(value, ";", true) == 0)
												{
													statements.Add(new Statement(element, statement.StackDepth + 1));	
												}
												break;

											case "ELSIF":
												statements.Add(new Statement(element, statement.StackDepth));
												break;
											case "ELSE":
												statements.Add(new Statement(element, statement.StackDepth));
												break;
											default:
												statements.Add(new Statement(element, statement.StackDepth + 1));
												break;
										}
									}
									
									break;
								case "QNAME":
								case "LITERAL":
								case "EXPR":
									// Expression parts are not statements, so they are dropped.
									statements.RemoveAt(current);
									break;
								case "TOKEN":
									string tokenvalue = statement.Element.GetAttribute("value");
									
									// A separator such as DO, BEGIN, THEN or ';' is dropped and
									// arms the flag. The next token is kept only if it is END,
									// UNTIL or a transaction or SHOW keyword; otherwise it is
									// dropped. Any later token is dropped until another separator
									// arms the flag again.
									if (String.Compare(tokenvalue, "do", true) == 0 || String.Compare(tokenvalue, "begin", true) == 0 || String.Compare(tokenvalue, "repeat", true) == 0 || String.Compare(tokenvalue, "loop", true) == 0 || String.Compare(tokenvalue, "then", true) == 0 || String.Compare(tokenvalue, "else", true) == 0 || String.Compare(tokenvalue, ";", true) == 0)
									{
										first_stmt_of_loop_exit = true;
										statements.RemoveAt(current);
									}
									else if (first_stmt_of_loop_exit)
									{
										/*
										 * Last expression inside loop control statement (if, while, etc)
										 */
										if (String.Compare(tokenvalue, "end", true) == 0 || String.Compare(tokenvalue, "until", true) == 0 || String.Compare(tokenvalue, "flush", true) == 0 || String.Compare(tokenvalue, "commit", true) == 0 || String.Compare(tokenvalue, "rollback", true) == 0 || String.Compare(tokenvalue, "start", true) == 0 || String.Compare(tokenvalue, "savepoint", true) == 0 || String.Compare(tokenvalue, "release", true) == 0 || String.Compare(tokenvalue, "show", true) == 0)
										{
											current++;
										}
										else
										{
											statements.RemoveAt(current);
										}

										first_stmt_of_loop_exit = false;
									}
									else
									{
										statements.RemoveAt(current);
									}

									break;
								default:
									current++;
									break;
							}
						}

						// Statements are sorted by source offset through CompareTo, and reading
						// Offset computes it lazily.
						statements.Sort();

						Statement[] statementsarr = statements.ToArray();

						// Walking backwards sets each statement's NextOffset to the offset of the
						// following statement. This bounds how far name rewriting may reach inside
						// the statement.
						for (int i = statementsarr.Length - 1; i > 0; --i)
						{
							Statement thisstatement = statementsarr[i];
							Statement previousstatement = statementsarr[i - 1];

							/*
							 * We need to replace all labels with debugsetlabel(...)
							 * and therefore we need to treat the following statement
							 * as the first statement on the line and not the second one.
							 */
							if (previousstatement.Element.Name == "LABEL")
							{
								// Removal from the list matches the array index here because the
								// walk goes backwards. The statement after the label takes over
								// the label's offset and line, so its trace is placed before the
								// label.
								statements.RemoveAt(i - 1);
								thisstatement.Offset = previousstatement.Offset;
								thisstatement.Line = previousstatement.Line;
								--i;

								if (i <= 0)
								{
									break;
								}

								previousstatement = statementsarr[i - 1];
							}

							previousstatement.NextOffset = thisstatement.Offset;
						}

						// DEBUGDELETE calls for identifiers that leave scope are collected here
						// and written just before the next traced statement.
						StringBuilder breakedit = new StringBuilder();
						bool casestmtelse = false;

						foreach (Statement statement in statements)
						{
							// This copies the untouched source between the previous insertion
							// point and the start of this statement.
							if (statement.Offset != codeoffset)
								instrsrc.Append(code.Substring(codeoffset, statement.Offset - codeoffset));
							codeoffset = statement.Offset;

							// Scopes deeper than this statement are popped. An identifier that is
							// not also named in an enclosing scope (compared case-insensitively)
							// gets a DEBUGDELETE. For example, with stack [{a},{x}] and a
							// statement at depth 1, {x} is popped and DEBUGDELETE('x') is queued.
							while (paramsidents.Count > statement.StackDepth)
							{
								foreach(KeyValuePair<string, int> item in paramsidents[paramsidents.Count - 1])
								{
									bool needsremove = true;

									for (int i = 0; i < paramsidents.Count - 1; ++i)
									{
										foreach (KeyValuePair<string, int> enclosingItem in paramsidents[i])
										{
											if (String.Compare(enclosingItem.Key, item.Key, true) == 0)
											{
												needsremove = false;
												break;
											}
										}
									}

									if (needsremove)
									{
										breakedit.Append("CALL lorlefen.DEBUGDELETE('" + item.Key + "');");
										identsset.Remove(item.Key);
									}
								}

								paramsidents.RemoveAt(paramsidents.Count - 1);
							}

							// The first WHEN or ELSE after a CASE gets no trace, because no
							// statement can sit between CASE and its first WHEN.
							if (statement.Element.Name == "CASE_STMT")
							{
								casestmtelse = true;
							}

							// DECLAREs get no trace, because MySQL requires declarations at the
							// start of a block before any other statement.
							if (statement.Element.Name != "VAR_DECL")
							{
								bool renewdebugsets = true;

								if (statement.Element.Name == "CASE_STMT_WHEN" || statement.Element.Name == "CASE_STMT_ELSE")
								{
									if (casestmtelse)
									{
										renewdebugsets = false;
										casestmtelse = false;
									}
								}

								if (renewdebugsets)
								{
									instrsrc.Append(breakedit);
									breakedit = new StringBuilder();

									// Every identifier in scope is added, so each traced statement
									// re-sends all visible variables and parameters. An identifier
									// found in scope 0 is tagged 'P' and any other is tagged 'L'.
									foreach (Dictionary<string, int> dic in paramsidents)
									{
										foreach (string ident in dic.Keys)
										{
											identsset[ident] = null;
										}
									}

									foreach (string setident in identsset.Keys)
									{
										string locg;
										if (!paramsidents[0].ContainsKey(setident))
										{
											locg = "L";
										}
										else
										{
											locg = "P";
										}

										instrsrc.Append("CALL lorlefen.DEBUGSET('" + setident + "','" + locg + "'," + setident + ");");
									}

									identsset.Clear();

									int line = statement.Line - chunk.Line + 1;

									if (codetype == "FUNCTION")
									{
										instrsrc.AppendFormat("CALL lorlefen.DEBUGTRACE('FUNCTION',NULL,NULL,{0});", line);
									}
									else
									{
										// Procedure traces carry the schema and name with single
										// quotes doubled; function traces pass NULL for both.
										instrsrc.AppendFormat("CALL lorlefen.DEBUGTRACE('PROCEDURE','{0}','{1}',{2});", trl.Parser.Schema.Replace("'", "''"), trl.Parser.DatabaseObject.Replace("'", "''"), line);
									}

									breakableLines.Add(line);
								}
							}

							// Identifiers this statement may change are recorded so their values
							// are sent at the next traced statement. Declared locals are also
							// registered in scope StackDepth-1, and the stack grows as needed.
							switch (statement.Element.Name)
							{
								case "ASSIGN_LIST":
									foreach(XmlElement element in statement.Element.SelectNodes("ASSIGN/LHS/QNAME"))
									{
										identsset[element.GetAttribute("value")] = null;
									}

									break;
								case "VAR_DECL":
									foreach (XmlElement element in statement.Element.SelectNodes("QNAME"))
									{
										while (paramsidents.Count < statement.StackDepth)
										{
											paramsidents.Add(new Dictionary<string, int>());
										}

										string identifier = element.GetAttribute("value");

										paramsidents[statement.StackDepth - 1][identifier] = statement.StackDepth;
										identsset[identifier] = null;
									}

									break;
								case "SELECT":
									foreach(XmlElement element in statement.Element.SelectNodes("EXPR/INTO_LIST/QNAME"))
									{
										identsset[element.GetAttribute("value")] = null;
									}

									break;
							}

							// The query matches three kinds of node. Table-reference QNAMEs get
							// the schema prefix. The '(' of a called name and the first token of a
							// CALL's name mark routine calls to redirect.
							foreach(XmlElement element in statement.Element.SelectNodes("descendant::TABLE_REF_LIST/TABLE_REF/QNAME|descendant::QNAME/TOKEN[@value = '(']|descendant-or-self::CALL/QNAME/TOKEN[1]"))
							{
								string schemaname;
								string db_objectname;
								int nameoffset;
								int nameend;

								if (element.Name == "QNAME")
								{
									XmlNodeList list = element.SelectNodes("IDENTIFIER/TOKEN");

									// Only single-part table names are qualified. The loop stops
									// at a name at or beyond NextOffset, because that name belongs
									// to a later statement.
									if (list.Count == 1)
									{
										XmlElement token = (XmlElement) list[0];
										nameoffset = Int32.Parse(token.GetAttribute("offset"));

										if (statement.NextOffset <= nameoffset)
										{
											/*
											 * We may have already instrumented a subset of this statement
											 * e.g. labels and variable declarations has to be located at the start of the method
											 */
											break;
										}
										else if (nameoffset != codeoffset)
										{
											instrsrc.Append(code.Substring(codeoffset, nameoffset - codeoffset));
											instrsrc.Append(schema);
											instrsrc.Append(".");
											codeoffset = nameoffset;
										}
									}

									continue;
								}
								else if (element.Name == "TOKEN")
								{
									// Name parts come from the parent's IDENTIFIER tokens. One
									// part uses the routine's own schema; two parts are read as
									// schema.name. nameend covers the whole name: "db.f" at offset
									// 100, with f at offset 103 and size 1, gives 104.
									XmlNodeList list = element.ParentNode.SelectNodes("IDENTIFIER/TOKEN");

									if (list.Count == 1)
									{
										XmlElement token = (XmlElement) list[0];
										db_objectname = token.GetAttribute("value");

										nameoffset = Int32.Parse(token.GetAttribute("offset"));
										nameend = Int32.Parse(token.GetAttribute("size")) + nameoffset;

										schemaname = trl.Parser.Schema;
									}
									else if (list.Count == 2)
									{
										XmlElement token = (XmlElement)list[0];

										schemaname = token.GetAttribute("value");
										nameoffset = Int32.Parse(token.GetAttribute("offset"));

										token = (XmlElement) list[1];
										nameend = Int32.Parse(token.GetAttribute("size")) + Int32.Parse(token.GetAttribute("offset"));

										db_objectname = token.GetAttribute("value");
									}
									else
									{
										break;
									}

									// A name behind codeoffset has already been copied, so it is
									// skipped.
									if (codeoffset > nameoffset)
									{
										/*
										 * We may have already instrumented this statement since the same method
										 * object can source multiple create statements.
										 */
										continue;
									}
									else if (statement.NextOffset <= nameoffset)
									{
										/*
										 * We may have already instrumented a subset of this statement
										 * e.g. labels and variable declarations has to be located at the start of the method
										 */
										break;
									}
									else
									{
										string type;
										
										// A CALL resolves to a stored procedure; any other call
										// resolves to a function. When the recursive PrepareCode
										// returns false, for example for a name with no
										// information_schema row, the original name is kept.
										if (statement.Element.Name == "CALL")
										{
											type = "STOREDPROC";
										}
										else
										{
											type = "FUNCTION";
										}

										ITrl foundtrl = TrlScheme.CreateTrl(type, schemaname, db_objectname, trl.Connection);

										if (PrepareCode(foundtrl, true))
										{
											instrsrc.Append(code.Substring(codeoffset, nameoffset - codeoffset));
											instrsrc.Append("questdebug.");
											instrsrc.Append(InstrumentedName(foundtrl));
											codeoffset = nameend;
										}

										continue;
									}
								}
							}
						}

						// This copies whatever source remains after the last statement.
						if (codeoffset < code.Length)
							instrsrc.Append(code.Substring(codeoffset));

						// This closes the BEGIN added above for a single-statement body.
						if (body_is_begin_end)
						{
							instrsrc.Append("END");
						}

						return instrsrc.ToString();
					}
				}
			}

			// This is reached only when no Create chunk held a body element.
			throw new InformationException(System.Drawing.SystemIcons.Error, Global.GetString(typeof(MySQLDebugInstrumentation), "Due to an internal error, the method could not be instrumented for debugging"));
		}

		/*
		 * Create an initial method in questdebug schema. This
		 * is to bootstrap theEXEC and EXEC# mechanism.
		 */
		private static void PrepareInitial(CodeTrl trl, DateTime updated, string type, string name, string returnType)
		{
			// The wrapper is named with the bare hash, without the impl suffix, and is rebuilt
			// under the same missing-or-older rule as the impl.
			using (var reader = trl.Connection.Query(methodInfoSql.String(trl.Connection), type, "questdebug", name))
			{
				if (!reader.Read() || updated >= reader.GetDateTime(0))
				{
					reader.Close();

					ParameterListTrl paramlist = new ParameterListTrl(trl, trl.Location + "/PARAMS", trl.Connection);
					StringBuilder paramdecl = new StringBuilder();
					StringBuilder paramname = new StringBuilder();

					/* Build parameter list for method declaration */
					foreach (DeclarationTrl parameter in paramlist.GetTrls())
					{
						// paramname holds just the names for forwarding the call; paramdecl holds
						// direction, name and type for the declaration.
						if (paramname.Length > 0)
							paramname.Append(", ");

						paramname.Append(parameter.Name);
						
						if (paramdecl.Length > 0)
							paramdecl.Append(", ");

						if (type == "PROCEDURE")
						{
							switch(parameter.Direction)
							{
								case ParameterDirection.Input:
									paramdecl.Append("IN");
									break;
							
								case ParameterDirection.Output:
									paramdecl.Append("OUT");
									break;

								case ParameterDirection.InputOutput:
									paramdecl.Append("INOUT");
									break;
							}

							paramdecl.Append(" ");
						}

						paramdecl.Append(parameter.Name);
						paramdecl.Append(" ");
						paramdecl.Append(parameter.Datatype);
					}
						
					try
					{
						// A missing wrapper makes DROP fail, and that error is ignored.
						trl.Connection.Execute(String.Format("DROP {0} questdebug.{1}", type, name));
					}
					catch(Devart.Data.MySql.MySqlException)
					{
					}
					catch(MySql.Data.MySqlClient.MySqlException)
					{
					}

					// The format slots are: {0} hash, {1} type, {2}/{3} escaped schema and name,
					// {4} declarations, {5} names, {6} CALL or SET ret =, {7} RETURNS, {8} RETURN
					// ret, {9} DECLARE ret, {10} READS SQL DATA. A function f(a INT) returning INT
					// calls SET ret = questdebug.<hash>impl(a) and then RETURN ret.
					trl.Connection.Execute(String.Format(initialMethodSql.String(trl.Connection), name, type, trl.Parser.Schema.Replace("'", "''"), trl.Parser.DatabaseObject.Replace("'", "''"), paramdecl, paramname, (type == "PROCEDURE" ? "CALL" : "SET ret ="), ((returnType == null) ? String.Empty : "RETURNS " + returnType), ((returnType == null) ? String.Empty : "  RETURN ret;\r\n"), ((returnType == null) ? String.Empty : "  DECLARE ret " + returnType + ";\r\n"), ((type == "PROCEDURE") ? "" : "READS SQL DATA")));
				}
			}
		}

		/*
		 * Perform one-time setup of sql strings
		 */
		public static void Init()
		{
			// These texts are registered for MySQL and must be added before any other method here
			// reads the Sql holders.
			methodInfoSql.Add(
				"SELECT last_altered, dtd_identifier FROM information_schema.routines\r\n"
				+ " WHERE routine_type = ? AND LOWER(routine_schema) = ? AND LOWER(routine_name) = ?", "MySQL", "5.0.3");

			initialMethodSql.Add(
				"CREATE {1} questdebug.{0}({4}) {7}\r\n"
				+ "{10}\r\n"
				+ "BEGIN\r\n"
				+ "{9}  CALL lorlefen.DEBUGENTER('{1}','{2}','{3}','{0}');\r\n"
				+ "  {6} questdebug.{0}impl({5});\r\n"
				+ "\tCALL lorlefen.DEBUGLEAVE();\r\n"
				+ "{8}END", "MySQL", "5.0.3");

			clearTargetSql.Add(
				"DELETE FROM lorlefen.DEBUGTARGET WHERE type = ? AND db = ? AND name = ?", "MySQL", "5.0.3");

			insertTargetLineSql.Add(
				"INSERT INTO lorlefen.DEBUGTARGET (type,db,name,line) VALUES (?,?,?,?)", "MySQL", "5.0.3");
		}

		/*
		 * Calculate the name of the instrumented method
		 */
		public static string InstrumentedName(ITrl trl)
		{
			// Lowercased schema and object names, quoted when the scheme requires it, are joined
			// with a dot, hashed with SHA1 over UTF-8 and written as lowercase hex. The same
			// routine therefore always maps to the same name, whatever case is used in the call.
			StringBuilder sb = new StringBuilder();

			Quest.Toad.Trl.ITrlScheme sch = trl.Connection.Scheme;
			string schema = trl.Parser.Schema.ToLower();
			string obj = trl.Parser.DatabaseObject.ToLower();

			/*
			 * We cannot include quotes in the fake name string
			 * since it matches the stored procedure's name
			 * that should not contain quotes.
			 */
			if (sch.NeedsQuoteInSql(trl.Connection, schema))
				schema = sch.Quote(trl.Connection, schema, true);
			if (sch.NeedsQuoteInSql(trl.Connection, obj))
				obj = sch.Quote(trl.Connection, obj, true);

			byte[] hashbytes = hash.ComputeHash(Encoding.UTF8.GetBytes(schema + "." + obj));

			foreach(byte b in hashbytes)
			{
				// Each byte becomes two hex digits, so a SHA1 result gives 40 characters.
				sb.AppendFormat("{0:x2}", b);
			}

			return sb.ToString();
		}

		/*
		 * Creates a new TRL to match instrumented method
		 */
		public static ITrl InstrumentedTrl(ITrl trl)
		{
			// The TRL points at the questdebug schema with the hashed name, and the same connection
			// is kept.
			return new CodeTrl(new TrlParser(trl)
			                   	{
			                   		Schema = "questdebug",
			                   		DatabaseObject = InstrumentedName(trl)
			                   	}.Trl,
			                   null, trl.Connection);
		}

		/*
		 * Changes all references to a method to the corresponding instrumented method
		 */
		public static string ReplaceCall(ITrl trl, string code)
		{
			// All tokens are scanned in order while tracking the last name, a schema before '.',
			// and a preceding CALL. At each '(' the collected name is compared with trl. For
			// example, "CALL db.p(1)" matching trl becomes "CALL questdebug.<hash>(1)".
			IParser parser = ((Connection)trl.Connection).Parser;
			string schemaname = null;
			string db_objectname = null;
			StringBuilder instrsrc = new StringBuilder(code.Length + 50);
			int codeoffset = 0;
			int schemaoffset = 0;
			string type = "FUNCTION";

			foreach (IParserChunk chunk in parser.Chunks(code))
			{
				XmlDocument parseinfo = chunk.ParseInfo(ParseInfoFlag.TrlSource);
				string previousvalue = null;

				foreach (XmlNode node in parseinfo.SelectNodes("//TOKEN"))
				{
					XmlElement element = node as XmlElement;

					if (element != null)
					{
						string value = element.GetAttribute("value");
						int offset = Int32.Parse(element.GetAttribute("offset"));

						if (String.Compare(value, "call", true) == 0)
						{
							type = "STOREDPROC";
						}
						else if (value == ".")
						{
							// The token before a dot becomes the schema, while schemaoffset still
							// points at it so that the whole qualified name is replaced.
							schemaname = previousvalue;
						}
						else if (value == "(")
						{
							ITrl chktrl = TrlScheme.CreateTrl(type, schemaname, db_objectname, trl.Connection);

							if (chktrl.Parser.Type == trl.Parser.Type && String.Compare(chktrl.Parser.Schema, trl.Parser.Schema, true) == 0 && String.Compare(chktrl.Parser.DatabaseObject, trl.Parser.DatabaseObject, true) == 0)
							{
								// On a match, the text from the name's start through the '(' is
								// replaced; the schema, the dot and the name are all dropped.
								if (codeoffset != schemaoffset)
								{
									instrsrc.Append(code, codeoffset, schemaoffset - codeoffset);
								}

								instrsrc.Append("questdebug.");
								instrsrc.Append(InstrumentedName(trl));
								instrsrc.Append("(");
								codeoffset = offset + Int32.Parse(element.GetAttribute("size"));
							}
							else
							{
								
								// Without a match, the source is copied unchanged through the '('.
								offset = offset + Int32.Parse(element.GetAttribute("size"));
								instrsrc.Append(code, codeoffset, offset - codeoffset);
								codeoffset = offset;
							}
							
							// Type goes back to FUNCTION after each '(' so that only the name
							// directly after CALL counts as a procedure.
							type = "FUNCTION";
						}
						else
						{
							db_objectname = value;

							if (previousvalue != ".")
							{
								// A name not preceded by a dot starts a new, unqualified
								// reference.
								schemaname = null;
								schemaoffset = offset;
							}
						}

						previousvalue = value;
					}
				}
			}

			// This copies the tail after the last rewritten or copied '('.
			instrsrc.Append(code, codeoffset, code.Length - codeoffset);

			return instrsrc.ToString();
		}

		/// <summary>
		/// This single shared hash instance is used by every InstrumentedName call.
		/// </summary>
		private static readonly SHA1CryptoServiceProvider hash = new SHA1CryptoServiceProvider();
		/// <summary>
		/// The SQL holders are empty until Init adds their MySQL text.
		/// </summary>
		private static readonly Sql methodInfoSql = new Sql(
			typeof(MySQLDebugInstrumentation), "MethodInfo",
			"Get information about a method");
		private static readonly Sql initialMethodSql = new Sql(
			typeof(MySQLDebugInstrumentation), "InitialMethod",
			"Default initial instrumentation method");
		private static readonly Sql clearTargetSql = new Sql(
			typeof(MySQLDebugInstrumentation), "ClearTarget",
			"Clear target for a specific method");
		private static readonly Sql insertTargetLineSql = new Sql(
			typeof(MySQLDebugInstrumentation), "InsertTargetLine",
			"Add target breakable line for a specific method");
		/// <summary>
		/// This list holds the locations being prepared and serves as its own lock object.
		/// </summary>
		private static readonly List<string> currentlyInstrumenting = new List<string>();

		/// <summary>
		/// Each queue entry pairs a parse element with its scope depth. Offset and Line are read
		/// lazily from the element's tokens, and entries sort by source offset.
		/// </summary>
		private class Statement : IComparable<Statement>
		{
			public readonly XmlElement Element;
			public readonly int StackDepth;
			private int offset;
			private int line;
			public int NextOffset;

			public int Offset
			{
				get
				{
					// Zero marks an offset not yet computed, so both getters read the values on
					// first use; the setters let label merging override them.
					if (offset == 0)
					{
						CalculateOffsets();
					}

					return offset;
				}
				set
				{
					offset = value;
				}
			}

			public int Line
			{
				get
				{
					if (offset == 0)
					{
						CalculateOffsets();
					}

					return line;
				}
				set
				{
					line = value;
				}
			}


			private void CalculateOffsets()
			{
				if (Element.Name == "TOKEN")
				{
					AssignFromElement(Element);
					return;
				}
				else if (Element.Name == "ASSIGN_LIST" || Element.Name == "VAR_DECL")
				{
					XmlElement previous = null;
					
					foreach (XmlNode node in Element.ParentNode.ChildNodes)
					{
						if (node == Element)
							break;
						if (node.Name == "TOKEN")
						{
							previous = node as XmlElement;
						}
					}

					AssignFromElement(previous);
					return;
				}

				// Other elements take the position of their first descendant token.
				foreach (XmlElement node in Element.SelectNodes("descendant::TOKEN"))
				{
					AssignFromElement(node);
					break;
				}
			}

			private void AssignFromElement(XmlElement element)
			{
				offset = Int32.Parse(element.GetAttribute("offset"));
				line = Int32.Parse(element.GetAttribute("line"));
			}

			public Statement(XmlNode element, int stackDepth)
			{
				this.Element = element as XmlElement;
				this.StackDepth = stackDepth;
			}

			public int CompareTo(Statement other)
			{
				// Offsets are non-negative string positions, so subtracting them cannot overflow.
				return Offset - other.Offset;
			}

			public override string ToString()
			{
				return Element.Name;
			}
		}
	}
}
