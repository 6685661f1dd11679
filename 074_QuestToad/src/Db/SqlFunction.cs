/*
 * Turns SQL text containing {{name}} and {{name(argument)}} placeholders, Toad view references and
 * bind markers into runnable SQL plus an ordered parameter list, and lists or types the binds a
 * statement uses. Named subclass instances register in a shared, locked static dictionary, and
 * Call looks a name up and forwards to that instance's ImplementCall. EvaluateSql scans the text
 * with a regex chosen by connection type and copies the text between matches. It expands function
 * calls, falling back to a Toad view when no function of that name exists, and replaces binds by
 * consuming the caller's values in text order. EvaluateParameters and BindVarsExist walk the same
 * matches to gather parameters or names without rewriting anything, recursing into view statements
 * and function arguments.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Xml;
using System.Text.RegularExpressions;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Parser;
using Quest.Toad.VirtualViews.ToadView;
using Quest.Toad.Notification;
using Quest.Toad.Loading;

namespace Quest.Toad.Db
{
	/// <summary>
	/// The static members read regex groups the same way throughout: 1 and 2 are a {{...}} name and
	/// its optional parenthesized argument, 3 is quoted text, brackets or comments copied through,
	/// 4 is a bare ?, 5 is a named bind, and 6 exists only in the Oracle pattern and includes
	/// #name# markers.
	/// </summary>
	public abstract class SqlFunction
	{
		public SqlFunction()
		{
		}
		/// <summary>
		/// Registers this instance under name; a second instance with the same name makes
		/// RegisterFunction throw, so each name maps to exactly one object.
		/// </summary>
		public SqlFunction(string name)
		{
			this.name = name;
			RegisterFunction(name);
		}
		/// <summary>
		/// Returns the dictionary's live key collection without taking the lock, so it reflects
		/// later registrations and removals.
		/// </summary>
		public static Dictionary<string, SqlFunction>.KeyCollection AvailableFunctions
		{
			get
			{
				return functions.Keys;
			}
		}
		#region +++++++++++++ Virtual members ++++++++++++++
		/// <summary>
		/// Receives the matched function name and its argument text, already evaluated with bind
		/// values inlined, or an empty string when no parentheses were given; the returned text
		/// replaces the whole {{...}} match.
		/// </summary>
		public abstract string ImplementCall(Connection conn, string function, string par);
		public virtual string DescribeCall(string function)
		{
			return null;
		}
		#endregion
		#region +++++++++++++ Static members ++++++++++++++
		/// <summary>
		/// Lookup happens under the lock; an unknown name throws SqlFunctionException, which
		/// EvaluateSql catches so it can try a Toad view of that name instead.
		/// </summary>
		public static SqlFunction Function(string function)
		{
			lock (functions)
			{
				if (!functions.ContainsKey(function))
				{
					throw new SqlFunctionException(Global.GetString(typeof(SqlFunction), "Sql function {0} not implement", new object[] {function}));
				}
				return functions[function];
			}
		}
		/// <summary>
		/// Waits on AssemblyInit.WaitForSql before every lookup; a name that is not registered
		/// surfaces as SqlFunctionException from Function.
		/// </summary>
		public static string Call(Connection connection, string function, string par)
		{
			AssemblyInit.WaitForSql();
			return Function(function).ImplementCall(connection, function, par);
		}
		/// <summary>
		/// Shared prefix of every evaluation regex; each connection type appends its own bind
		/// alternatives plus the closing parenthesis of the outer group, so groups 1 to 4 mean the
		/// same for all types.
		/// </summary>
		const string parseString = @"(?:(?:\{.*?\{([^\}\(]+)(?:\((.*?)\))?\}\})|((?:""[^""]*"")|(?:'(?:[^'])*')|(?:\[[^\]]*\])|(?:\/\*.*?\*\/)|(?:(?:--[^\n]*)|(?:\/\/[^\n]*)(?:\n|$)))|(\?)";

		/// <summary>
		/// Oracle tail: group 5 is a :name or :name.field bind not preceded by a colon, letter,
		/// digit or underscore, and group 6 holds the extra Oracle alternatives, including #name#
		/// markers.
		/// </summary>
		const string bindSQLPlusOracleGroup = @"|((?<![\:a-zA-Z0-9_])\:[a-zA-Z0-9_][a-zA-Z_0-9]*(?:\.[a-zA-Z0-9_][a-zA-Z_0-9]*)?(?:(?=[^\.a-zA-Z0-9])|$))|((?:'#(?:[^'])*')|(?:\[[^\]]*\])|(?:\/\*.*?\*\/)|(?:(?:--[^\n]*)|(?:\/\/[^\n]*)|#[#a-zA-Z0-9_.][a-zA-Z_0-9.]*#)))";
		/// <summary>
		/// Used on its own to pull the variable out of an Oracle match, either a #name# marker or a
		/// :name bind.
		/// </summary>
		const string bindSQLPlusOracleVarname = @"(#[#a-zA-Z_.0-9][a-zA-Z_0-9.]*#(?:(?=[^\.a-zA-Z0-9])|$)|((?<![\:a-zA-Z0-9_])\:[a-zA-Z_][a-zA-Z_0-9]*(?:\.[a-zA-Z0-9_][a-zA-Z_0-9]*)?(?:(?=[^\.a-zA-Z0-9]))))";

		/// <summary>
		/// Default tail: group 5 is a :name or :name.field bind.
		/// </summary>
		const string bindGroup = @"|((?<![\:a-zA-Z0-9_])\:[a-zA-Z_][a-zA-Z_0-9]*(?:\.[a-zA-Z0-9_][a-zA-Z_0-9]*)?(?:(?=[^\.a-zA-Z0-9])|$)))";
		const string bindDB2Group = @"|(((?<![\@\w])@[a-zA-Z_][\w]*)|((?<![\:\w])\:[a-zA-Z_]\w*(?:\.[a-zA-Z_]\w*)?)))";
		/// <summary>
		/// Built on first DB2 or DB2ZOS use and reused afterwards; other connection types get a new
		/// Regex on every call.
		/// </summary>
		static Regex Db2EvaluationRegex;
		/// <summary>
		/// Recursive worker: outparameters collects the parameter behind each emitted bind, and the
		/// two ref indices are shared with nested calls, so function arguments and view statements
		/// consume values in text order. With function true, bind values are written as literal
		/// text instead of bind strings, because the result becomes a function argument.
		/// </summary>
		static string EvaluateSql(Connection connection, string sql, object[] parameters, ref IDataParameter[] outparameters, ref int inParameterIndex, ref int outParameterIndex, bool function)
		{
			Regex r = GetEvaluationRegex(connection.Type);
			ParserChunk stmtChunk = null;
			XmlDocument parseInfo = null;
			try
			{
				Match m = r.Match(sql);
				if (!m.Success)
				{
					// With no placeholder, quoted text or bind at all, the input is returned as
					// given.
					return sql;
				}
				int previousIndex = 0;
				StringBuilder sb = new StringBuilder(sql.Length + 10);
				do
				{
					// Copies the plain text between the previous match and this one.
					if (m.Index != previousIndex)
					{
						sb.Append(sql.Substring(previousIndex, m.Index - previousIndex));
					}
					if (m.Groups[1].Success) // "{{function_name}}" or "{{name(value)}}" calls
					{
						string parval;
						if (m.Groups[2].Success)
						{
							// The argument is evaluated first with function set to true, so any
							// binds inside it are already literal values when the function sees
							// the text.
							parval = EvaluateSql(connection, m.Groups[2].Value, parameters, ref outparameters, ref inParameterIndex, ref outParameterIndex, true);
						}
						else
						{
							parval = "";
						}
						try
						{
							// An unregistered name throws here; only the form without parentheses
							// then falls back to a Toad view, and any other case rethrows to the
							// outer catch.
							sb.Append(Call(connection, m.Groups[1].Value, parval));
						}
						catch (SqlFunctionException)
						{
							if (!m.Groups[2].Success) // exclude functions of form {{name(value)}}
							{
								ToadViewTrl view = ToadViewScheme.FindView(m.Groups[1].Value, connection);
								if (view != null)
								{
									// The statement chunk is located again only when the current
									// match lies past the cached chunk's end. The loop keeps the
									// first chunk whose end is past the match, and the new chunk
									// resets the cached parse info.
									if (stmtChunk == null || stmtChunk.Offset + stmtChunk.Size <= m.Groups[0].Index)
									{
										foreach (ParserChunk chunk in connection.Parser.Chunks(sql))
										{
											if (chunk.Offset + chunk.Size > m.Groups[0].Index)
											{
												stmtChunk = chunk;
												parseInfo = null;
												break;
											}
										}
									}
									if (stmtChunk != null && parseInfo == null)
									{
										parseInfo = stmtChunk.ParseInfo(Quest.QP5.ParseInfoFlag.UserMode);
									}
									string alias = string.Empty;
									string viewAlias = null;
									if (parseInfo != null)
									{
										bool alreadyAnAlias = false;
										bool found = false;
										// A TABLE_REF at the exact offset of the match means the
										// view stands where a table is referenced; an ALIAS child
										// there means the statement already names it.
										foreach (XmlElement el in parseInfo.SelectNodes(string.Format("//TABLE_REF[@offset='{0}']", m.Groups[0].Index)))
										{
											found = true;
											if (el.SelectSingleNode("ALIAS") != null)
											{
												alreadyAnAlias = true;
												break;
											}
										}
										// Example: 'from {{V}}' with no alias becomes the
										// parenthesized view statement followed by a generated
										// alias, while 'from {{V}} x' becomes just the
										// parenthesized statement, and x follows from the copied
										// text.
										if (found)
										{
											if (!alreadyAnAlias)
											{
												alias = " " + ToadViewAlias(sql, view);
											}
											viewAlias = string.Format("({0}){1}", SqlCheck.MakeAliasUnique(connection, EvaluateSql(connection, view.Statement, parameters, ref outparameters, ref inParameterIndex, ref outParameterIndex, false)), alias);
										}
										else
										{
											// Otherwise the match is not at a table reference: the
											// first TABLE_REF whose name equals the match text,
											// both upper-cased, lends its alias, and the match is
											// replaced by that alias alone.
											foreach (XmlElement el in parseInfo.SelectNodes(string.Format("//TABLE_REF/QNAME[translate(@value,'abcdefghijklmnopqrstuvwxyz','ABCDEFGHIJKLMNOPQRSTUVWXYZ')='{0}']", m.Groups[0].Value.ToUpper())))
											{
												XmlElement aliasnode = (el.ParentNode.SelectSingleNode("ALIAS/QNAME")) as XmlElement;
												if (aliasnode != null)
												{
													viewAlias = aliasnode.GetAttribute("value");
													break;
												}
											}
											if (viewAlias == null)
											{
												// ToadViewAlias(sql, view) is also what the
												// table-reference branch appends, so both places use
												// the same name as long as Global.EncodedHash gives
												// the same output for the same input.
												viewAlias = ToadViewAlias(sql, view);
											}
										}
									}
									// Reached when no parse info was available, and then the view
									// is inlined in parentheses with no alias.
									if (viewAlias == null)
									{
										viewAlias = SqlCheck.MakeAliasUnique(connection, EvaluateSql(connection, view.Statement, parameters, ref outparameters, ref inParameterIndex, ref outParameterIndex, false));
										viewAlias = string.Format("({0})", viewAlias);
									}
									sb.Append(viewAlias);
								}
								else
								{
									throw;
								}
							}
							else
							{
								throw;
							}
						}
					}
					else if (m.Groups[3].Success)
					{
						// For Oracle, group-3 text whose second character is '#' may hold a #name#
						// marker, which OracleReplaceVar fills from the parameter list; all other
						// group-3 text is copied unchanged.
						if (connection.Type == "Oracle" && (m.Groups[3].Value.Length > 2 && string.Compare(m.Groups[3].Value.Substring(1, 1), "#") == 0))
						{
							sb.Append(OracleReplaceVar(sql, m.Groups[3].Value, parameters));
						}
						else
						{
							sb.Append(m.Groups[3].Value);
						}
					}
					else if ((m.Groups[6].Success) && connection.Type == "Oracle")
					{
						sb.Append(OracleReplaceVar(sql, m.Groups[6].Value, parameters));
					}
					else
					{
						string parname = null;
						string bindval = null;
						IDataParameter ret = null;
						bool ignore = false;
						// named param
						if (m.Groups[5].Success)
						{
							string originalName = m.Groups[5].Value;

							// For DB2, :NEW and :OLD inside a trigger definition are copied as
							// text and produce no parameter or output entry.
							ignore = connection.Type == "DB2" ? IgnoreDb2Parameter(sql, originalName) : false;

							if (ignore)
							{
								sb.Append(originalName);

								previousIndex = m.Index + m.Length;
								m = m.NextMatch();
				
								continue;
							}

							// parname is the provider parameter name and bindval the text written
							// into the SQL, both derived by the connection from the same source
							// name.
							parname = connection.ParameterName(originalName);
							bindval = connection.BindingString(originalName);
							//find in output parameters
							if (!string.Equals(parname, "?"))
							{
								// A name already bound earlier in this statement reuses that
								// parameter, so ':a ... :a' writes the bind twice but records one
								// output entry; a parname of "?" skips the search, so each such
								// bind is new.
								for (int i = 0; i < outParameterIndex; i++)
								{
									if (CompareParameterName(outparameters[i], parname))
									{
										ret = outparameters[i];
										break;
									}
								}
							}
						}
						// anonymous parameter
						else
						{
							// The unnamed binding is numbered by the count of output entries
							// recorded so far, starting at 0.
							bindval = connection.UnnamedBinding(outParameterIndex);
							parname = connection.ParameterName(bindval);
						}

						IDataParameter srcparam = null;
						// new parameter
						if (ret == null)
						{
							if (ret == null)
							{
								ret = connection.CreateParameter(null, null);
							}
							if (parname != null)
							{
								ret.ParameterName = parname;
							}

							//check if already a parameter exists
							if (parameters != null)
							{
								foreach (object op in parameters)
								{
									IDataParameter idp = op as IDataParameter;
									if (idp != null)
									{
										if (!string.Equals(idp.ParameterName, "?"))
										{
											if (idp.ParameterName == ret.ParameterName)
											{
												srcparam = connection.CloneParameter(idp);
												break;
											}
										}
									}
								}
							}
							if (srcparam == null)
							{
								object vallobj = null;
								IDataParameter parameter = null;
								if (parameters != null)
								{
									// Positional consumption skips IDataParameter entries that
									// carry a real name, since those are matched by name; a raw
									// value or an unnamed parameter ends the loop. Example:
									// parameters {p named 'x', 5} with one unnamed bind skips p,
									// takes 5 and leaves inParameterIndex at 2. Running past the
									// end throws, and the outer catch reports it.
									do
									{
										if (inParameterIndex >= parameters.Length)
										{
											throw new InformationException(Confirmations.DatabaseMessages, SystemIcons.Error, Global.GetString(typeof(SqlFunction), "Missing a parameter to query"));
										}
										vallobj = parameters[inParameterIndex++];
										parameter = vallobj as IDataParameter;
									}
									// check if it is unnamed parameter
									while (parameter != null &&
												 (
													parameter.ParameterName != null
													&& (parameter.ParameterName.Length > 0)
													&& parameter.ParameterName != "?"
												 )
										);
								}
								// An unnamed caller IDataParameter is used itself under the new
								// name, and the one just created is disposed; a raw value, or null
								// when parameters is null, is assigned into the new parameter.
								if (parameter != null)
								{
									srcparam = parameter;
									if (parname != null)
									{
										srcparam.ParameterName = parname;
									}
									(ret as IDisposable)?.Dispose();
								}
								else
								{
									connection.AssignParameterValue(ret, vallobj);
									srcparam = ret;
								}
							}
						}

						object parvalue = null;

						// Reading Value can throw InvalidOperationException, and then parvalue
						// stays null and the plain bind-string path below is taken.
						try
						{
							if (srcparam != null)
							{
								parvalue = srcparam.Value;
							}
						}
						catch (InvalidOperationException)
						{
							//For Db2 outparameter
						}
						string parval = parvalue != null ? srcparam.Value.ToString() : null;

						// A value shaped like {{Name}} turns the bind into a Toad view reference:
						// the view statement is inlined in parentheses only when it has no
						// parameters of its own; otherwise DatabaseException, which the outer
						// catch reports.
						if (parval != null
							&& parval.StartsWith("{{") && parval.EndsWith("}}")) // parameter for {{ViewOrFunctionName}} syntax
						{
							string parvalname = parval.Substring(2, parval.Length - 4);
							ToadViewTrl view = ToadViewScheme.FindView(parvalname, connection);
							if (view != null)
							{
								string vsql = view.Statement;
								IDataParameter[] viewParams = EvaluateParameters(connection, vsql);
								if (viewParams != null && viewParams.Length > 0)
								{
									throw new DatabaseException(Global.GetString(typeof(SqlFunction), "Can't use Toad View {0} because it contains parameters", parval), connection);
								}
								else
								{
									sb.AppendFormat("({0})", SqlCheck.MakeAliasUnique(connection, vsql));
								}
							}
							else
							{
								throw new DatabaseException(Global.GetString(typeof(SqlFunction), "Toad View {0} does not exist", parval), connection);
							}
						}
						else if (function)
						{
							// srcparam is null when an earlier bind of the same name was reused,
							// so ret supplies the value then.
							sb.Append((srcparam ?? ret).Value.ToString());
						}
						else if (bindval != null)
						{
							sb.Append(bindval);
							// Only a parameter created or taken for this bind is recorded, and
							// only while the array has room; outparameters is null when the caller
							// passed no parameters.
							if (outparameters != null && srcparam != null)
							{
								if (outParameterIndex < outparameters.Length)
								{
									outparameters[outParameterIndex] = srcparam;
									outParameterIndex += 1;
								}
							}
						}
					}
					previousIndex = m.Index + m.Length;
					m = m.NextMatch();
				} while (m.Success);
				// Copies any text after the last match.
				if (previousIndex != sql.Length)
				{
					sb.Append(sql.Substring(previousIndex, sql.Length - previousIndex));
				}
				return sb.ToString();
			}
			catch (Exception ex)
			{
				// Any failure here, such as an unknown name with no matching view or a missing
				// parameter, goes to NotificationManager, and the input text is returned
				// unchanged; in a nested call that is just the argument or view statement.
				NotificationManager.Exception(null, ex);
				return sql;
			}
		}
		/// <summary>
		/// Builds an alias from Global.EncodedHash of the statement plus view name, prefixes 'a'
		/// when the hash does not start with a letter, and cuts it to 30 characters; the result
		/// carries a leading space. Example: a 40-character hash starting with '3' becomes 'a' plus
		/// its first 29 characters.
		/// </summary>
		static string ToadViewAlias(string sql, ToadViewTrl viewTrl)
		{
			string ret = Global.EncodedHash(sql + viewTrl.Name);
			if(!char.IsLetter(ret, 0))
			{
				ret = "a" + ret;
			}
			if (ret.Length > 30)
			{
				ret = ret.Substring(0, 30);
			}
			return " " + ret;
		}
		/// <summary>
		/// Singleline lets '.' match newlines, so block comments and function arguments can span
		/// lines.
		/// </summary>
		static Regex GetEvaluationRegex(string connectionType)
		{
			string regstring;

			switch (connectionType)
			{
				case "DB2":
				case "DB2ZOS":
					if (Db2EvaluationRegex != null)
					{
						return Db2EvaluationRegex;
					}

					regstring = parseString + bindDB2Group;

					Db2EvaluationRegex = new Regex(regstring, RegexOptions.Singleline);

					return Db2EvaluationRegex;
				case "Oracle":
					regstring = parseString + bindSQLPlusOracleGroup;
					break;
				default:
					regstring = parseString + bindGroup;
					break;
			}

			return new Regex(regstring, RegexOptions.Singleline);
		}
		/// <summary>
		/// Replaces the variable inside an Oracle match with the value of the first IDataParameter
		/// whose name equals the variable without '#'. Example: ''#dept#'' with a parameter dept =
		/// 10 gives ''10''; with no such parameter, or an empty value string, the match is returned
		/// unchanged.
		/// </summary>
		static string OracleReplaceVar(string sql, string match, object[] parameters)
		{
			string retVal = string.Empty;
			Regex varReg = new Regex(bindSQLPlusOracleVarname, RegexOptions.Singleline);
			Match varMatch = varReg.Match(match);
			if (parameters != null)
			{
				foreach (object par in parameters)
				{
					IDataParameter idp = par as IDataParameter;
					if (idp != null)
					{
						if (varMatch.Value.Replace("#", string.Empty).Equals(idp.ParameterName))
						{
							retVal = match.Replace(varMatch.Value, idp.Value.ToString());
							break;
						}
					}
				}
			}
			return !string.IsNullOrEmpty(retVal) ? retVal : match;
		}
		/// <summary>
		/// Strips one leading ':' from the searched name only, so ':dept' matches a recorded
		/// parameter named 'dept'; the comparison is case-sensitive.
		/// </summary>
		static bool CompareParameterName(IDataParameter iDataParameter, string name)
		{
			if (name.StartsWith(":"))
			{
				name = name.Substring(1);
			}
			return iDataParameter.ParameterName.Equals(name);
		}
		/// <summary>
		/// Starts both indices at 0, sizes outparameters to the caller's list, then trims it to the
		/// entries actually recorded. Example: three values for a statement with two distinct binds
		/// return an array of two; with parameters null, outparameters stays null.
		/// </summary>
		public static string EvaluateSql(Connection connection, string sql, object[] parameters, out IDataParameter[] outparameters)
		{
			int inParameterIndex = 0;
			int outParameterIndex = 0;
			if (parameters != null)
			{
				outparameters = new IDataParameter[parameters.Length];
			}
			else
			{
				outparameters = null;
			}
			string retval = EvaluateSql(connection, sql, parameters, ref outparameters, ref inParameterIndex, ref outParameterIndex, false);
			if (parameters != null && outParameterIndex != parameters.Length)
			{
				IDataParameter[] outparams = new IDataParameter[outParameterIndex];
				for (int i = 0; i < outParameterIndex; i++)
				{
					outparams[i] = outparameters[i];
				}
				outparameters = outparams;
			}
			return retval;
		}

		/// <summary>
		/// Gathers distinct bind names without a connection; the return value tells whether a bind
		/// or function placeholder was seen.
		/// </summary>
		public static bool BindVarsExist(string connectionType, string sql, out List<string> bindvars)
		{

			bool bindsFound = false;
			List<string> profBindvars = new List<string>();
			Regex r = GetEvaluationRegex(connectionType);
			try
			{
				for (Match m = r.Match(sql); m.Success; m = m.NextMatch())
				{
					if (m.Groups[1].Success)
					{
						bindsFound = true;
						// An argument containing DRIVER= or a match containing {{Odbc sets the
						// flag back to false and adds no name, so only later matches can set it
						// again.
						if (m.Groups[2].Success && (m.Groups[2].Value.Contains("DRIVER=") || m.Value.Contains("{{Odbc")))
						{
							bindsFound = false;
						}
						else if (m.Groups[2].Success)
						{
							// Other calls with an argument are recorded whole, braces included, as
							// one entry.
							if (!profBindvars.Contains(m.Value))
							{
								profBindvars.Add(m.Value);
							}
						}
						else
						{
							// A {{name}} without an argument is looked up as a Toad view with no
							// connection, and the view statement's own binds are merged in
							// recursively.
							ToadViewTrl view = ToadViewScheme.FindView(m.Groups[1].Value, null);
							if (view != null)
							{
								List<string> viewBind;
								BindVarsExist(connectionType, view.Statement, out viewBind);
								foreach (string s in viewBind)
								{
									if (!profBindvars.Contains(s))
									{
										profBindvars.Add(s);
									}
								}
							}
						}
					}
					else if (m.Groups[3].Success && m.Groups[3].Value.Length > 2 && string.Compare(m.Groups[3].Value.Substring(1, 1), "#") == 0 && string.Compare(m.Groups[3].Value.Substring(m.Groups[3].Value.Length - 1, 1), "#") == 0)
					{
						// Names are normalized by removing '#', quotes and colons here and in the
						// branches below, so ':dept' and '#dept#' both become 'dept'.
						bindsFound = true;
						string normalized = m.Groups[3].Value.Replace("#", "");
						normalized = normalized.Replace("'", "");
						normalized = normalized.Replace(":", "");
						if (!profBindvars.Contains(normalized))
						{
							profBindvars.Add(normalized);
						}
					}
					else if (m.Groups[5].Success)
					{
						bindsFound = true;
						string normalized = m.Groups[5].Value.Replace("#", "");
						normalized = normalized.Replace("'", "");
						normalized = normalized.Replace(":", "");
						if (!profBindvars.Contains(normalized))
						{
							profBindvars.Add(normalized);
						}
					}
					else if (m.Groups[6].Success)
					{
						bindsFound = true;
						string normalized = m.Groups[6].Value.Replace("#", "");
						normalized = normalized.Replace("'", "");
						normalized = normalized.Replace(":", "");
						if (!profBindvars.Contains(normalized))
						{
							profBindvars.Add(normalized);
						}
					}

				}
			}
			catch { }
			// Any exception during scanning is swallowed, and the names gathered so far are
			// returned.
			bindvars = profBindvars;
			return bindsFound;
		}


		/// <summary>
		/// Maps a value's runtime type to a DbType; null and every type not tested, strings
		/// included, fall back to DbType.String. Example: 5L gives Int64 and 2.5f gives Single.
		/// </summary>
		public static DbType EvaluateType(object obj)
		{
			if (obj is bool)
			{
				return DbType.Boolean;
			}
			if (obj is long)
			{
				return DbType.Int64;
			}
			if (obj is ulong)
			{
				return DbType.UInt64;
			}
			if (obj is int)
			{
				return DbType.Int32;
			}
			if (obj is uint)
			{
				return DbType.UInt32;
			}
			if (obj is short)
			{
				return DbType.Int16;
			}
			if (obj is ushort)
			{
				return DbType.UInt16;
			}
			if (obj is byte)
			{
				return DbType.Byte;
			}
			if (obj is sbyte)
			{
				return DbType.SByte;
			}
			if (obj is decimal)
			{
				return DbType.Decimal;
			}
			if (obj is double)
			{
				return DbType.Double;
			}
			if (obj is float)
			{
				return DbType.Single;
			}
			if (obj is DateTime)
			{
				return DbType.DateTime;
			}
			if (obj is byte[])
			{
				return DbType.Binary;
			}
			return DbType.String;
		}
		/// <summary>
		/// A connection type with a registered ISqlFunctionImplementation gets the first try; when
		/// none is registered or its TryEvaluateParameters returns false, the regex-based default
		/// runs.
		/// </summary>
		public static IDataParameter[] EvaluateParameters(IConnection connection, string sql)
		{
			ISqlFunctionImplementation sqlFunctionImplementation;
			IDataParameter[] extractedParams;

			if (registeredSqlFunctionImplementations != null)
			{
				if (registeredSqlFunctionImplementations.TryGetValue(connection.Type, out sqlFunctionImplementation))
				{
					if (sqlFunctionImplementation.TryEvaluateParameters(connection, sql, out extractedParams))
						return extractedParams;
				}
			}

			return EvaluateParametersDefault(connection, sql);
		}

		/// <summary>
		/// Builds one parameter per distinct bind with SourceColumn set to the text as written,
		/// recursing into view statements and function arguments, then lets ParamParser.GetDBTypes
		/// assign types. normalCount counts the binds seen so far and numbers the anonymous ?
		/// binds.
		/// </summary>
		private static IDataParameter[] EvaluateParametersDefault(IConnection connection, string sql)
		{
				Regex r = GetEvaluationRegex(connection.Type);
				Match m = r.Match(sql);
				ArrayList pars = new ArrayList();
				int normalCount = 0;
				for (; m.Success; m = m.NextMatch())
				{
					if (m.Groups[1].Success)
					{
						if (!m.Groups[2].Success)
						{
							ToadViewTrl view = ToadViewScheme.FindView(m.Groups[1].Value, null);
							if (view != null)
							{
								// Parameters from nested text are merged by exact, case-sensitive
								// name.
								foreach (IDataParameter prm1 in EvaluateParameters(connection, view.Statement))
								{
									bool found = false;
									foreach (IDataParameter prm2 in pars)
									{
										if (prm2.ParameterName == prm1.ParameterName)
										{
											found = true;
											break;
										}
									}
									if (!found)
									{
										pars.Add(prm1);
									}
								}
							}
						}
						else
						{
							foreach (IDataParameter prm1 in EvaluateParameters(connection, m.Groups[2].Value))
							{
								bool found = false;
								foreach (IDataParameter prm2 in pars)
								{
									if (prm2.ParameterName == prm1.ParameterName)
									{
										found = true;
										break;
									}
								}
								if (!found)
								{
									pars.Add(prm1);
								}
							}
						}
					}
					else
					{
						string name = null;
						string origName = null;
						bool ignore = false;

						if (m.Groups[5].Success)
						{
							origName = m.Groups[5].Value;
							// DB2 trigger :NEW and :OLD leave name null, so no parameter is added
							// and nothing is counted.
							bool af = connection.Type == "DB2" ? IgnoreDb2Parameter(sql, origName) : false;

							if (!af)
							{
								name = connection.ParameterName(m.Groups[5].Value);
								normalCount += 1;
							}
						}
						else if (m.Groups[6].Success)
						{
							// A #name# or :name inside the match becomes the name with '#' removed
							// and is counted; otherwise the whole match goes to the connection
							// uncounted.
							Regex varReg = new Regex(bindSQLPlusOracleVarname, RegexOptions.Singleline);
							Match varMatch = varReg.Match(m.Groups[6].Value);
							if (varMatch.Success)
							{
								origName = varMatch.Value;

								name = connection.ParameterName(origName.Replace("#", ""));
								normalCount += 1;
							}
							else
							{
								origName = m.Groups[6].Value;
								name = connection.ParameterName(m.Groups[6].Value);
							}
						}
						else if (m.Groups[4].Success)
						{
							// ? anonymous parameter
							string newname = connection.UnnamedBinding(normalCount);
							// Example: in 'a = :x and b = ?' the ? gets UnnamedBinding(1), because
							// :x was counted first.
							name = connection.ParameterName(newname);
							normalCount += 1;
							ignore = true;
						}
						else if (connection.Type == "Oracle")
						{
							// An empty result from OracleCheckBind means the text holds no bind,
							// so nothing is added.
							if (m.Groups[3].Value.Length > 2 && string.Compare(m.Groups[3].Value.Substring(1, 1), "#") == 0)
							{
								name = OracleCheckBind(connection, m.Groups[3].Value);
								if (!string.IsNullOrEmpty(name))
								{
									normalCount += 1;
								}
							}
						}
						bool found = false;
						// Each check builds a throwaway parameter with the candidate name and
						// compares its ParameterName case-insensitively, so the provider's form of
						// the name is what counts; a name of "?" skips the check and is always
						// added.
						if (name != null && !name.Equals("?"))
						{
							foreach (IDataParameter prm in pars)
							{
								IDataParameter iprm = CreateParameter(connection, name, ignore);
								iprm.SourceColumn = origName;
								try
								{
									if (string.Compare(prm.ParameterName, iprm.ParameterName, true) == 0)
									{
										found = true;
										break;
									}
								}
								finally
								{
									(iprm as IDisposable)?.Dispose();
								}
							}
						}
						if (!found && !string.IsNullOrEmpty(name))
						{
							IDataParameter parameter = CreateParameter(connection, name, ignore);
							if (origName != null)
							{
								parameter.SourceColumn = origName;
							}
							pars.Add(parameter);
						}
					}
				}
				return ParamParser.GetDBTypes((IDataParameter[])pars.ToArray(typeof(IDataParameter)), connection, sql);
		}

		/// <summary>
		/// Creates a parameter through the connection and names it unless name is null or empty.
		/// </summary>
		private static IDataParameter CreateParameter(IConnection connection, string name, bool unnamed)
		{
			IDataParameter retval = connection.CreateParameter(null, null);
			if (!string.IsNullOrEmpty(name))
			{
				retval.ParameterName = name;
			}
			return retval;
		}

		/// <summary>
		/// True only for :NEW or :OLD, trimmed and in any case, when the statement starts, after
		/// whitespace, with CREATE TRIGGER, CREATE OR REPLACE TRIGGER or ALTER TRIGGER.
		/// </summary>
		private static bool IgnoreDb2Parameter(string sql, string originalName)
		{
			string cleanedName = originalName.Trim().ToUpperInvariant();

			if (cleanedName == ":NEW" || cleanedName == ":OLD")
			{
				if (System.Text.RegularExpressions.Regex.IsMatch(sql,
					@"^\s*(ALTER|(CREATE(\s+OR\s+REPLACE)?))\s+TRIGGER\s",
					RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the connection's parameter name for the #name# or :name variable in an Oracle
		/// match, or for the whole match when its second character is a letter, digit or
		/// underscore; otherwise an empty string, which callers treat as no bind.
		/// </summary>
		private static string OracleCheckBind(IConnection connection, string match)
		{
			string retVal = string.Empty;
			string category = string.Empty;
			Regex varReg = new Regex(bindSQLPlusOracleVarname, RegexOptions.Singleline);
			Match varMatch = varReg.Match(match);
			if (varMatch.Success)
			{
				category = varMatch.Value;

				retVal = connection.ParameterName(category.Replace("#", string.Empty));
			}
			else
			{
				if (match.Length > 1)
				{
					if (char.IsLetterOrDigit(match[1]) || match[1] == '_')
					{
						category = match;
						retVal = connection.ParameterName(match);
					}
				}
			}
			return retVal;
		}
		#endregion
		#region +++++++++++++ Protected static methods +++++++++++++++
		/// <summary>
		/// Adds this instance under name while holding the lock; an existing name throws and leaves
		/// the earlier entry in place.
		/// </summary>
		protected void RegisterFunction(string name)
		{
			lock (functions)
			{
				if (functions.ContainsKey(name))
				{
					throw new Exception(Global.GetString(typeof(SqlFunction), "Sql function {0} already implemented", name));
				}
				functions[name] = this;
			}
		}
		/// <summary>
		/// Removes name under the lock; a name that is not registered throws.
		/// </summary>
		protected static void UnregisterFunction(string name)
		{
			lock (functions)
			{
				if (functions.ContainsKey(name))
				{
					functions.Remove(name);
				}
				else
				{
					throw new Exception(Global.GetString(typeof(SqlFunction), "Sql function {0} doesn't exist for removal", name));
				}
			}
		}
		#endregion
		#region +++++++++++++ Fields +++++++++++++++
		/// <summary>
		/// Shared registry of named instances; every access in this file except AvailableFunctions
		/// takes its lock.
		/// </summary>
		static Dictionary<string, SqlFunction> functions = new Dictionary<string, SqlFunction>();
		/// <summary>
		/// Set only by the naming constructor; null means that constructor was not used.
		/// </summary>
		string name;

		#endregion
		#region +++++++++++++ Destructor +++++++++++++++
		/// <summary>
		/// Removes the registration under the constructor's name when the instance is finalized.
		/// </summary>
		~SqlFunction()
		{
			if (name != null)
			{
				UnregisterFunction(name);
			}
		}
		#endregion

		/// <summary>
		/// Registers services for certain connection type
		/// </summary>
		public static void RegisterImplementationForConnectionType(string connectionType, ISqlFunctionImplementation implementation)
		{
			if (string.IsNullOrEmpty(connectionType))
			{
				throw new ArgumentNullException("connectionType");
			}

			if (implementation == null)
			{
				throw new ArgumentNullException("implementation");
			}

			// Created on the first registration, so EvaluateParameters must allow for it being
			// null before that.
			if (registeredSqlFunctionImplementations == null)
				registeredSqlFunctionImplementations = new Dictionary<string, ISqlFunctionImplementation>();

			// A second registration for the same connection type throws instead of replacing the
			// first.
			if (registeredSqlFunctionImplementations.ContainsKey(connectionType))
				throw new InvalidOperationException("Implementation already registered for connection type: " + connectionType);

			registeredSqlFunctionImplementations.Add(connectionType, implementation);
		}

		//Support for custom sql function implementations per connection type
		private static Dictionary<string, ISqlFunctionImplementation> registeredSqlFunctionImplementations;
	}
}
