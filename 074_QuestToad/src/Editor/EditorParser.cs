/*
 * Static token-level helpers over a SyntaxEditor document, used to find the object name, watch
 * expression, statement or run of reserved words near the caret, and to record table aliases. Each
 * method opens a TextStream at an offset and walks tokens backward to find a start and forward to
 * find an end, classifying tokens by key strings and, for DefaultToken, by text such as a period
 * or comma. StatementAtCursor and StatementBounds feed ParseForTableAliases, which may narrow the
 * range with the connection's parser pieces before a state machine hands each table and alias pair
 * to Aliases.AddAlias. No state is kept between calls.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using Quest.Toad.Trl;
using Quest.Toad.Db;
using Quest.Toad.Parser;

using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor {
	/// <summary>
	/// This parser is used extensively by the editor to pull out objects and
	/// statements.
	/// </summary>
	public sealed class EditorParser {
		/// <summary>
		/// States of the alias scanner: start of a table name, inside a quoted table part, after a
		/// period, after a table name part, waiting for the alias, after an unquoted alias, and
		/// inside a quoted alias.
		/// </summary>
		private enum aliasParseState {LookForTableToken, LookForQuotedIdentifierDelim, LookForQuotedAliasDelim,
			LookForNextTableToken, LookForTableDelim, LookForAliasToken, LookForAliasDelim}

		/// <summary>
		/// Token keys from the editor's language definition, compared exactly and case-sensitively.
		/// </summary>
		const string IdentifierToken   = "IdentifierToken";
		const string DefaultToken      = "DefaultToken";
		const string OperatorToken     = "OperatorToken";
		const string OpenParenthesisToken  = "OpenParenthesisToken";
		const string CloseParenthesisToken = "CloseParenthesisToken";
		const string QuotedIdentifierDefaultToken = "QuotedIdentifierDefaultToken";
		const string QuotedIdentifierStartToken   = "QuotedIdentifierStartToken";
		const string QuotedIdentifierEndToken     = "QuotedIdentifierEndToken";
		
		/// <summary>
		/// Periods arrive as DefaultToken and are told apart from other default tokens, such as
		/// commas, only by their text.
		/// </summary>
		const string PeriodChar = ".";

		/// <summary>
		/// utility class, not to be instantiated
		/// </summary>
		private EditorParser() {}

		/// <summary>
		/// obtains a string list of known object tokens at the text cursor
		/// </summary>
		/// <returns>a string list of known object tokens at the text cursor</returns>
		public static StringCollection ParseObjectAtCursor(SyntaxEditor syntaxEditor, ITrlScheme scheme, bool ignoreRight) {
			// Each entry is one period-separated part of the name; a quoted part keeps its quote
			// tokens in its text.
			StringCollection strings = new StringCollection();
			TextStream stream  = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			int startOffset = stream.Token.StartOffset;
			int startingOffset = startOffset;

			// When the caret sits on an operator or parenthesis, for example on the '(' in
			// 'dbo.proc(', the name is taken from the token before it; whitespace or another
			// operator or parenthesis there means there is no name.
			if (IsInvalidObjectToken(syntaxEditor, stream.Token)) {
				bool found = stream.GoToPreviousToken();
				if (found == false || stream.Token.IsWhitespace || IsInvalidObjectToken(syntaxEditor, stream.Token)) {
					//no object is here!
					return strings;	
				}
				else {
					startOffset = stream.Token.StartOffset;
				}
			}
			// Walks left while tokens are neither whitespace nor operators or parentheses, so
			// startOffset ends on the first token of the name; a name starting at document offset
			// 0 needs no walk.
			bool running = startOffset > 0;
			while (running) {
				running = stream.GoToPreviousToken();
				if (stream.Token.IsWhitespace || IsInvalidObjectToken(syntaxEditor, stream.Token)) {
					running = false;
				}
				else {
					startOffset = stream.Token.StartOffset;
				}
			}

			stream.Offset = startOffset;
			running = true;

			// currentIndex counts periods. A period that arrives before any part at its position
			// adds an empty entry so the positions stay aligned: 'a.b' gives 'a','b'; 'a..b' gives
			// 'a','','b'; '.b' gives '','b'. A trailing period adds nothing, so 'a.' gives only
			// 'a'.
			int currentIndex = 0;
			StringBuilder quotedObjName = new StringBuilder(100);
			while (running) {
				// Quote start and body tokens build up in quotedObjName, and the end quote
				// completes one entry; inside quotes the scan stops only at the document end.
				if (IsStartQuoteToken(stream.Token) || IsQuotedIdentifierDefaultToken(stream.Token)) {
					quotedObjName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
					running = stream.GoToNextToken();
				}
				else if (IsEndQuoteToken(stream.Token)) {
					quotedObjName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
					running = stream.GoToNextToken();
					strings.Add(quotedObjName.ToString());
					quotedObjName.Length = 0;
				}
				else {
					if (stream.Token.Key == IdentifierToken) {
						strings.Add(syntaxEditor.Document.GetTokenText(stream.Token));	
					}
					else if (stream.Token.Key == DefaultToken && syntaxEditor.Document.GetTokenText(stream.Token) == PeriodChar) {
						if (strings.Count > currentIndex) {
							currentIndex++;
						}
						else if (strings.Count == currentIndex) {
							currentIndex++;
							strings.Add(String.Empty);
						}
						else {
							strings.Add(String.Empty);
						}
					}

					running = stream.GoToNextToken();
					
					// A start quote continues the scan unless ignoreRight applies to it. Otherwise
					// the scan stops at whitespace, an operator or a parenthesis, and, with
					// ignoreRight, at any token starting at or after the token under the caret.
					// The result therefore excludes the caret's token unless the scan began on it.
					if (!IsStartQuoteToken(stream.Token) || (ignoreRight == true && stream.Token.StartOffset >= startingOffset)) {
						if (stream.Token.IsWhitespace || IsInvalidObjectToken(syntaxEditor, stream.Token) || (ignoreRight == true && stream.Token.StartOffset >= startingOffset)) {
							running = false;
						}
					}
				}
			}

			// A quoted part still open when the scan stops is added as it is.
			if (quotedObjName.Length > 0) {
				strings.Add(quotedObjName.ToString());	
			}

			return strings;
		}

		/// <summary>
		/// performs a partial token parsing logic if basic parser failed. Used for cases when paren is already attached to database object.
		/// </summary>
		/// <returns>a point structure that holds the starting offset and the length of the partial token.</returns>
		public static Point ParsePartialToken(SyntaxEditor syntaxEditor, int offset) {
			// (-1,-1) means no token. Otherwise X is the start and Y the length of the token
			// before the offset, provided it is not the document end, whitespace, or any
			// DefaultToken such as a period.
			Point token = new Point(-1, -1);
			TextStream stream = syntaxEditor.Document.GetTextStream(offset);
			stream.GoToPreviousToken();
			if (stream.Token.IsDocumentEnd == false && stream.Token.IsWhitespace == false && stream.Token.Key != DefaultToken) {
				token.X = stream.Token.StartOffset;
				token.Y = stream.Token.Length;	
			}

			return token;
		}
		
		/// <summary>
		/// given a database object name, this method will return an Arraylist of its period separated parts
		/// </summary>
		public static ArrayList ParseObjectName(string name, TrlScheme scheme) {
			// Splits on every period whether or not it is inside quotes: 'db.dbo.t' gives three
			// parts and 'a..b' gives 'a', '' and 'b'.
			ArrayList values = new ArrayList();
			string[] names = name.Split(PeriodChar.ToCharArray());
			values.AddRange(names);
			return values;
		}
		
		/// <summary>
		/// Collects up to count reserved-word, system-variable or variable tokens, going left from
		/// the token before the caret. Whitespace is skipped and any other token ends the run, so
		/// the words come out nearest first.
		/// </summary>
		public static StringCollection ParsePriorReservedWordTokens(SyntaxEditor syntaxEditor, int count) {
			StringCollection tokenList = new StringCollection();
			TextStream stream = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			bool found = stream.GoToPreviousToken();
			if (found) {
				int offset = stream.Token.StartOffset;
				bool running = offset > 0 && count > 0;
				while (running) {
					if (!stream.Token.IsWhitespace) {
						if (stream.Token.Key == "ReservedWordToken" ||  stream.Token.Key == "SystemVariableToken" || stream.Token.Key == "VariableToken") {
							tokenList.Add(syntaxEditor.Document.GetTokenText(stream.Token));
						}
						else {
							break;
						}
					}
					running = tokenList.Count < count && stream.GoToPreviousToken();
				}
			}
			return tokenList;
		}
	
		private static bool IsInvalidObjectToken(SyntaxEditor syntaxEditor, IToken token) {
			return IsOperatorToken(token) || IsParenthesisToken(token); 
		}
		
		private static bool IsNonPeriodDefaultToken(SyntaxEditor syntaxEditor, IToken token) {
			return token.Key == DefaultToken && syntaxEditor.Document.GetTokenText(token) != PeriodChar;
		}
		
		private static bool IsParenthesisToken(IToken token) {
			return token.Key == OpenParenthesisToken || token.Key == CloseParenthesisToken;
		}

		private static bool IsOperatorToken(IToken token) {
			return token.Key == OperatorToken; 
		}

		private static bool IsStartQuoteToken(IToken token) {
			return token.Key == QuotedIdentifierStartToken;
		}
		
		private static bool IsEndQuoteToken(IToken token) {
			return token.Key == QuotedIdentifierEndToken;
		}
		
		private static bool IsQuotedIdentifierDefaultToken(IToken token) {
			return token.Key == QuotedIdentifierDefaultToken;
		}
		
		/// <summary>
		/// A watch expression may span any token except whitespace, statement delimiters, reserved
		/// words, functions, operators, parentheses, data types, the script start and end markers,
		/// and commas. Periods and other default tokens are allowed.
		/// </summary>
		private static bool IsValidWatchToken(SyntaxEditor syntaxEditor, IToken token) {
			bool check = !token.IsWhitespace && token.Key != "StatementDelimiterToken" 
				&& token.Key != "ReservedWordToken" && token.Key != "FunctionToken" && token.Key != OperatorToken 
				&& token.Key != OpenParenthesisToken && token.Key != CloseParenthesisToken
				&& token.Key != "DataTypeToken" && token.Key != "ToadScriptEnd" && token.Key != "ToadScriptStart";
				
			if (check && token.Key == DefaultToken) {
				check = syntaxEditor.Document.GetTokenText(token) != ",";
			}
			return check;
		}	
		
		/// <summary>
		/// A selection containing the offset is returned as it is. Otherwise the run of valid watch
		/// tokens around the offset is widened left, then right: with the caret on b in 'x = a.b +
		/// 1' the result is 'a.b', bounded by the whitespace on each side.
		/// </summary>
		public static string ParseWatchExpression(SyntaxEditor syntaxEditor, int offset) {
			TextStream stream = syntaxEditor.Document.GetTextStream(offset);
			
			//check to see if there is a selection and if so return it
			if (syntaxEditor.SelectedView.Selection.Length > 0 && offset >= syntaxEditor.SelectedView.Selection.FirstOffset && offset <= syntaxEditor.SelectedView.Selection.LastOffset) {
				return syntaxEditor.SelectedView.SelectedText;
			}

			if (!IsValidWatchToken(syntaxEditor, stream.Token)) {
				return "";
			}

			int startOffset = stream.Token.StartOffset;
			int endOffset = stream.Token.StartOffset + stream.Token.Length;
			bool running = startOffset > 0;
			while (running) {
				running = stream.GoToPreviousToken();
				if (IsValidWatchToken(syntaxEditor, stream.Token)) {
					startOffset = stream.Token.StartOffset;
				}
				else {
					running = false;
				}
			}

			stream.Offset = startOffset;
			running = true;

			while (running) {
				running = stream.GoToNextToken();
				if (IsValidWatchToken(syntaxEditor, stream.Token)) {
					endOffset = stream.Token.StartOffset + stream.Token.Length;
				}
				else {
					running = false;
				}
			}
			
			string expression;
			//security check here just to filter out any exceptions
			if (endOffset > startOffset) {
				try { 
					expression = syntaxEditor.Document.GetText(LineTerminator.CarriageReturnNewline).Substring(startOffset, endOffset - startOffset);
				}
				catch (ArgumentOutOfRangeException) {
					expression = syntaxEditor.Document.GetText(LineTerminator.CarriageReturnNewline).Substring(startOffset);				}
			}
			else {
				return "";
			}

			return expression;	
		}
		
		public static string ParseWatchExpression(SyntaxEditor syntaxEditor) {
			return ParseWatchExpression(syntaxEditor, syntaxEditor.Caret.Offset);
		}

		public static string ParseWatchExpression(SyntaxEditor syntaxEditor, IToken token) {
			return ParseWatchExpression(syntaxEditor, token.StartOffset);
		}

		/// <summary>
		/// obtains a <see cref="Statement" /> based on the current document cursor
		/// </summary>
		/// <param name="syntaxEditor"><see cref="SyntaxEditor" /> to inspect</param>
		/// <returns><see cref="Statement" /> that spans the cursor bookmark</returns>
		public static Statement StatementAtCursor(SyntaxEditor syntaxEditor) {
			Statement stmt = new Statement();
			TextStream stream  = syntaxEditor.Document.GetTextStream(syntaxEditor.Caret.Offset);
			int cursorOffset = stream.Offset;

			// The start is just past the previous statement delimiter or, when there is none,
			// wherever the failed backward search left the stream. The end is the stream offset
			// left by the forward search for the next delimiter.
			bool foundStatementDelimiter = stream.GoToPreviousTokenWithKey("StatementDelimiterToken");
			if ( foundStatementDelimiter ) {
				stmt.StartOffset = stream.Token.StartOffset + stream.Token.Length;
			}
			else {
				stmt.StartOffset = stream.Offset;
			}
			stream.Offset = cursorOffset;
			stream.GoToNextTokenWithKey("StatementDelimiterToken");
			stmt.EndOffset = stream.Offset;
			// When the bounds are valid the text is cut at the document's offsets, with CR LF line
			// ends; otherwise Text is left unset.
			if (stmt.StartOffset >= 0 && stmt.EndOffset >= stmt.StartOffset) {
				stmt.Text = syntaxEditor.Document.GetSubstring(stmt.StartOffset, (stmt.EndOffset - stmt.StartOffset), LineTerminator.CarriageReturnNewline);
			}
			return stmt;
		}

		/// <summary>
		/// obtains a <see cref="Statement" /> based on the current document cursor
		/// </summary>
		/// <param name="syntaxEditor"><see cref="SyntaxEditor" /> to inspect</param>
		/// <param name="navigatorList">list of NavigatorNodes that represent anonymous blocks</param>
		/// <returns><see cref="Statement" /> that spans the cursor bookmark</returns>
		public static Statement StatementAtCursor(SyntaxEditor syntaxEditor, IList<NavigatorNode> navigatorList) {
			// With one node it is used wherever the caret is; with several, the node around the
			// caret is picked. EndOffset here is inclusive, so one is added back for the length:
			// Offset 10 and Length 5 give 10..14 and five characters. With no nodes the Statement
			// keeps the offsets it was created with.
			Statement stmt = new Statement();

			if (navigatorList.Count == 1) {
				stmt.StartOffset = navigatorList[0].Offset;
				stmt.EndOffset = stmt.StartOffset + navigatorList[0].Length - 1;
			}
			else if (navigatorList.Count > 1) {
				NavigatorNode node = NavigatorNodeAt(syntaxEditor.Caret.Offset, navigatorList);
				stmt.StartOffset = node.Offset;
				stmt.EndOffset = node.Offset + node.Length - 1;
			}
			if (stmt.StartOffset >= 0 && stmt.EndOffset >= stmt.StartOffset) {
				stmt.Text = syntaxEditor.Document.GetSubstring(stmt.StartOffset, (stmt.EndOffset - stmt.StartOffset + 1), LineTerminator.CarriageReturnNewline);
			}
			return stmt;
		}

		/// <summary>
		/// Returns the NavigatorNode object that encapsulates a given offset.
		/// </summary>
		/// <param name="offset"> the offset to match.</param>
		/// <param name="navigatorList"> the list of NavigatorNodes to search.</param>
		/// <returns> the NavigatorNode object that encapsulates a given offset.</returns>
		private static NavigatorNode NavigatorNodeAt(int offset, IList<NavigatorNode> navigatorList) {
			// Expects nodes in ascending Offset order. An offset before the first node gives the
			// first node, one inside a node gives that node, one in a gap gives the node before
			// the gap, and one past the end gives the last node. Nodes 0..9 and 20..29 with offset
			// 15 give the first node; with offset 35 they give the second.
			if (navigatorList.Count == 0) {
				return null;
			}
			if (offset < navigatorList[0].Offset) {
				return navigatorList[0];
			}
			int foundIndex = -1;
			for (int i = 0; i < navigatorList.Count; i++) {
				if (offset < (navigatorList[i]).Offset) {
					foundIndex = i - 1;
					break;
				}
				else if ((offset >= (navigatorList[i]).Offset && offset < (navigatorList[i]).Offset + (navigatorList[i]).Length) || (navigatorList[i]).Offset > offset) {
					foundIndex = i;
					break;
				}
			}
			if (foundIndex > -1 && foundIndex < navigatorList.Count) {
				return navigatorList[foundIndex];
			}
			return navigatorList[navigatorList.Count - 1];
		}

		/// <summary>
		/// Obtains a <see cref="Point" /> structure based on the give <see cref="Statement" />.
		/// </summary>
		/// <param name="stmt"><see cref="Statement" /> to obtain bounds info</param>
		/// <returns><see cref="Point" /> StartOffset in X and EndOffset in Y</returns>
		public static Point StatementBounds(Statement stmt) {
			return new Point(stmt.StartOffset, stmt.EndOffset);
		}

		/// <summary>
		/// obtains token from current cursor position in the passed <see cref="SyntaxEditor" />.
		/// </summary>
		/// <param name="syntaxEditor"><see cref="SyntaxEditor" /> to inspect</param>
		/// <returns><see cref="IToken" /> at cursor</returns>
		public static IToken TokenAtCursor(SyntaxEditor syntaxEditor) {
			int offset = syntaxEditor.Caret.Offset; 
			TextStream stream  = syntaxEditor.Document.GetTextStream(offset);
			return stream.Token;
		}

		/// <summary>
		/// obtains text of current token based on cursor position in the passed <see cref="SyntaxEditor" />.
		/// </summary>
		/// <param name="syntaxEditor"><see cref="SyntaxEditor" /> to inspect</param>
		/// <returns>text of current token at cursor</returns>
		public static string TokenTextAtCursor(SyntaxEditor syntaxEditor) {
			IToken token = TokenAtCursor(syntaxEditor);
			if (token != null) {
				return syntaxEditor.Document.GetTokenText(token);
			}
			return null;
		}

		/// <summary>
		/// Parses the document for Table aliases.
		/// </summary>
		public static void ParseForTableAliases(SyntaxEditor syntaxEditor, IConnection conn, string selectedDatabase) {
			// Bounds come from StatementAtCursor; when the connection supports batches they are
			// narrowed to the parsed piece that holds the caret.
			Point statementBounds = EditorParser.StatementBounds(EditorParser.StatementAtCursor(syntaxEditor));
			if (conn.BatchSupported && statementBounds.X > -1 && statementBounds.Y > -1) {
				// The caret is made relative to the statement start because piece offsets are
				// positions within the sql substring.
				int offset =syntaxEditor.Caret.Offset - statementBounds.X;
				String sql = syntaxEditor.Document.Text.Substring(statementBounds.X, (statementBounds.Y - statementBounds.X));
				foreach (IParserChunk chunk in ((Connection)conn).Parser.Chunks(sql)) {
					if (chunk.PieceCount > 0) {
						// search through the pieces to see if one is at this offset.
						foreach (Quest.QP5.IParsable piece in chunk.Pieces) {
							// The first piece that ends after the caret is taken, and Y becomes
							// its last character. For a statement at 100 with pieces at 0 (size
							// 30) and 30 (size 40) and the caret at 145, offset 45 picks the
							// second piece, giving X 130 and Y 169. The break leaves only the
							// piece loop.
							if (offset < (piece.Offset + piece.Size)) {
								statementBounds.X = statementBounds.X + piece.Offset;
								statementBounds.Y = statementBounds.X + piece.Size - 1;
								break;
							}
						}
					}
					((IDisposable)chunk).Dispose();
				}
			}

			if (statementBounds.X > -1 && statementBounds.Y > -1) {
				TextStream stream = syntaxEditor.Document.GetTextStream(statementBounds.X);
				aliasParseState state = aliasParseState.LookForTableToken;
				StringBuilder tableName = new StringBuilder();
				StringBuilder alias     = new StringBuilder();
				bool running = true;
				
				// Visits each token from X while its start is at or before Y. A table name is
				// identifiers and periods, with quoted parts allowed, followed by whitespace, an
				// optional AS and an alias. 'FROM dbo.orders o WHERE' records alias 'o' for
				// 'dbo.orders'; the reserved words do not match any case and are passed over.
				while (running) {
					switch (state) {
						case aliasParseState.LookForTableToken:
							if (stream.Token.Key == IdentifierToken) {
								tableName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								state = aliasParseState.LookForTableDelim; 
							}
							else if (stream.Token.Key == QuotedIdentifierStartToken) {
								tableName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								state = aliasParseState.LookForQuotedIdentifierDelim; 
							}
							else if (stream.Token.Key == DefaultToken && syntaxEditor.Document.GetTokenText(stream.Token) == PeriodChar) {
								tableName.Append(PeriodChar);		
								state = aliasParseState.LookForNextTableToken;
							}
							break;
						// Reached after a period: another name part or quote continues the name, a
						// further period is appended, and anything else, whitespace included,
						// drops the name.
						case aliasParseState.LookForNextTableToken:
							if (stream.Token.Key == IdentifierToken) {
								tableName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								state = aliasParseState.LookForTableDelim; 
							}
							else if (stream.Token.Key == QuotedIdentifierStartToken) {
								tableName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								state = aliasParseState.LookForQuotedIdentifierDelim; 
							}
							else if (stream.Token.Key == DefaultToken && syntaxEditor.Document.GetTokenText(stream.Token) == PeriodChar) {
								tableName.Append(PeriodChar);		
							}
							else {	//bad construct, reset
								tableName.Length = 0;
								alias.Length     = 0;
								state            = aliasParseState.LookForTableToken;
							}
							break;
						case aliasParseState.LookForTableDelim:
							if (stream.Token.Key == DefaultToken && syntaxEditor.Document.GetTokenText(stream.Token) == PeriodChar) {
								tableName.Append(PeriodChar);		
								state = aliasParseState.LookForNextTableToken;
							}
							else if (stream.Token.IsWhitespace) {
								state = aliasParseState.LookForAliasToken;			
							}
							else if (IsNonPeriodDefaultToken(syntaxEditor, stream.Token)) {
								tableName.Length = 0;
								alias.Length     = 0;
								state = aliasParseState.LookForTableToken;			
							}
							break;
						// Inside a quoted table part only body and end tokens are kept; the end
						// quote returns to LookForTableDelim so that a period or whitespace can
						// follow.
						case aliasParseState.LookForQuotedIdentifierDelim:
							if (stream.Token.Key == QuotedIdentifierDefaultToken || stream.Token.Key == QuotedIdentifierEndToken) {
								tableName.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								if (stream.Token.Key == QuotedIdentifierEndToken) {
									state = aliasParseState.LookForTableDelim;				
								}
							}
							else {
								tableName.Length = 0;
								alias.Length     = 0;
								state = aliasParseState.LookForTableToken;
							}
							break;
						case aliasParseState.LookForAliasToken:
							if (stream.Token.Key == IdentifierToken) {
								alias.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								state = aliasParseState.LookForAliasDelim;
							}
							else if (stream.Token.Key == QuotedIdentifierStartToken) {
								alias.Append(syntaxEditor.Document.GetTokenText(stream.Token));
								state = aliasParseState.LookForQuotedAliasDelim;				
							}
							else if (stream.Token.IsWhitespace) {
								//do nothing and wait for the next token
							}
							else {
								// AS is matched case-insensitively and skipped. Any other reserved
								// word, such as WHERE after 'FROM orders ', means there is no
								// alias, so the table is dropped.
								if (stream.Token.Key == "ReservedWordToken" && String.Compare(syntaxEditor.Document.GetTokenText(stream.Token), "AS", true) == 0) {
									;//do nothing, game on...
								}
								else {
									tableName.Length = 0;
									alias.Length     = 0;
									state            = aliasParseState.LookForTableToken;
								}
							}
							break;
						case aliasParseState.LookForAliasDelim:
							// The alias counts only when followed by whitespace, a statement
							// delimiter, a default token such as a comma, or the document end;
							// anything else, such as an opening parenthesis, drops the pair.
							if (stream.Token.IsWhitespace || stream.Token.Key == "StatementDelimiterToken" || stream.Token.Key == DefaultToken || stream.Token.Key == "DocumentEndToken") {
								Aliases.AddAlias(alias.ToString(), tableName.ToString());
								tableName.Length = 0;
								alias.Length     = 0;
								state            = aliasParseState.LookForTableToken;
							}
							else {
								tableName.Length = 0;
								alias.Length     = 0;
								state            = aliasParseState.LookForTableToken;
							}
							break;
						case aliasParseState.LookForQuotedAliasDelim:
							if (stream.Token.Key == IdentifierToken || stream.Token.Key == QuotedIdentifierDefaultToken) {
								alias.Append(syntaxEditor.Document.GetTokenText(stream.Token));
							}
							else if (stream.Token.Key == QuotedIdentifierEndToken) {
								// The alias already holds its start quote, so a length of one
								// means the quotes were empty and the pair is dropped.
								if (alias.Length > 1) { // make sure something is in between those quotes!
									alias.Append(syntaxEditor.Document.GetTokenText(stream.Token));
									Aliases.AddAlias(alias.ToString(), tableName.ToString());
									tableName.Length = 0;
									alias.Length     = 0;
									state            = aliasParseState.LookForTableToken;
								}
								else {
									tableName.Length = 0;
									alias.Length     = 0;
									state            = aliasParseState.LookForTableToken;
								}
							}
							else { //malformed, reset
								tableName.Length = 0;
								alias.Length     = 0;
								state            = aliasParseState.LookForTableToken;
							}
							break;
					}
					// The test uses the token just handled, so the token starting exactly at Y is
					// still processed; GoToNextToken returning false at the document end also
					// stops the loop.
					running = ((stream.Token.StartOffset <= statementBounds.Y) && stream.GoToNextToken());
				} //end while loop
				// A table and alias still being collected when the scan stops are recorded as they
				// stand, for example an alias whose delimiter lies past Y.
				if (tableName.Length > 0 && alias.Length > 0) {
					Aliases.AddAlias(alias.ToString(), tableName.ToString());
				}
			}
		}
	}
}
