/*
 * Helper routines for automation workflow activities find #name# variable references in
 * expressions, SQL and file names. They check that each referenced name is declared somewhere
 * visible, substitute either the declared text or the runtime value, and evaluate the result with
 * the workflow expression evaluator. Visibility is resolved by walking the activity tree
 * backwards: the activity's own Variables list, then its earlier enabled siblings, then each
 * enclosing container and its earlier siblings up to the root, so a nearer declaration is found
 * before a farther one. Design-time checks use a definition's Variable_Value, while runtime paths
 * (EvaluateMacroExpression, ProcessParameters) use Variable_ObjectValue and read dataset cells by
 * loop row. The static tables drive function detection, help text and the mapping of date format
 * specifiers to .NET patterns, and GetSql pulls SQL text out of literal text, embedded XML or
 * script files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Data;
using System.Workflow.ComponentModel;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.ComponentModel;
using System.Xml;
using System.Text;
using System.Linq;
using System.Data.OleDb;

using Quest.FastData;

using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.QueryBuilder;
using Quest.Toad.Editor;
using Quest.Toad.ImportExport;
using Quest.Toad.Workflow.Activities;
using Quest.Toad.Workflow.Activities.Database;
using Quest.Toad.Workflow.UI;
using Quest.Toad.VirtualViews;

namespace Quest.Toad.Automation
{
	/// <summary>
	/// Stateless static helper: every method either reads the fixed tables below or walks an
	/// activity tree passed in by the caller, rereading Variables lists on each call.
	/// </summary>
	public static class BindVariableCheck
	{
		#region Private Fields

		/// <summary>
		/// Suffix templates exposed only through PredefinedSuffixes; no method in this class reads
		/// them.
		/// </summary>
		private static string[] predefinedSuffixes = new string[] { "Date('YYYY-MM-DD')", "DateTime('YYYY-MM-DD HH-MI-SS')" };

		/// <summary>
		/// Rows of operator text (column 0) and a readable name (column 1), exposed through
		/// Operators. The word forms carry surrounding spaces, and the backslash row is the escape
		/// character that EvaluateMacroExpression doubles before evaluating.
		/// </summary>
		private static string[,] operators = new string[,]
		{
			{ "+", "Addition" },
			{ "-", "Subtraction" },
			{ "*", "Multiplication" },
			{ "/", "Division" },
			{ "^", "Exponentiation" },
			{ "%", "Modulo" },
			{ "<", "Less than" },
			{ "<=", "Less than or equal" },
			{ "<>", "Not equal" },
			{ "=", "Equal" },
			{ ">", "More than" },
			{ ">=", "More than or equal" },
			{ "!", "Negation" },
			{ " not ", "Negation" },
			{ "||", "Logical OR" },
			{ " or ", "Logical OR" },
			{ "&&", "Logical AND" },
			{ " and ", "Logical AND" },
			{ "\\", "Escape character" }
		};

		/// <summary>
		/// Separators that CheckForObsoleteVarRefs uses to cut an expression into bare tokens. The
		/// two-character entries come before their one-character prefixes, which String.Split
		/// consults in array order when two separators start at the same position. The final space
		/// makes plain whitespace a separator too.
		/// </summary>
		private static string[] obsoleteOperators = new string[] { "+", "-", "*", "/", "\\", "<=", "<>", ">=", "<", "=", ">", " " };

		/// <summary>
		/// Rows of signature and description. ContainsFunctions matches the text of each signature
		/// up to and including "(" anywhere in a value, while GetFunctionDescription needs the
		/// whole signature, placeholders included, to match exactly.
		/// </summary>
		private static string[,] mathFunctions = new string[,]
		{
			{ "Abs(<Double>)", "Abs returns the absolute value of a double." },
			{ "Acos(<Double>)", "Acos returns the arc cosine of a double. The parameter must be in the range of -1 to 1, and the function returns a value in the range of 0 to pi, expressed in radians." },
			{ "Asin(<Double>)", "Asin returns the arc sine of a double. The parameter must be in the range of -1 to 1, and the function returns a value in the range of -pi/2 to pi/2, expressed in radians." },
			{ "Atan(<Double>)", "Atan returns the arc tangent of a double. The parameter can be in an unbounded range, and the function returns a value in the range of -pi/2 to pi/2, expressed in radians." },
			{ "Bitand(<Integer>, <Integer>)", "Bitand returns the logical bitwise AND of its two integral arguments." },
			{ "Ceil(<Double>)", "Ceil returns smallest integer greater than or equal to an parameter." },
			{ "Cos(<Double>)", "Cos returns the cosine of a double (an angle expressed in radians)." },
			{ "Cosh(<Double>)", "Cosh returns the hyperbolic cosine of a double." },
			{ "Exp(<Double>)", "Exp returns e raised to the nth power, where e = 2.71828183 and n is the parameter of the function." },
			{ "Floor(<Double>)", "Floor returns largest integer equal to or less than an parameter." },
			{ "If(<Boolean>, <Numeric>, <Numeric>)", "If returns either 2nd or 3rd parameter based on the value of the 1st parameter." },
			{ "Ln(<Double>)", "Ln returns the natural (base e) logarithm of an parameter, where parameter is greater than 0." },
			{ "Log(<Double>, <Double>)", "Log returns the logarithm, base 1st parameter, of a 2nd parameter." },
			{ "Max(<Double>, <Double>)", "Max returns greater of the two doubles." },
			{ "Min(<Double>, <Double>)", "Min returns lesser of the two doubles." },
			{ "Mod(<Numeric>, <Numeric>)", "Mod returns the remainder of 1st parameter divided by the 2nd parameter." },
			{ "Nanvl(<AnyType>, <Numeric>)", "Nanvl returns an alternative value (2nd parameter) if the input value (1st parameter) is not a number. If 1st parameter is a number, then then function returns it." },
			{ "Pi()", "Pi returns pi constant (ratio of a circle's circumference to its diameter.)" },
			{ "Power(<Double>, <Double>)", "Power returns 1st parameter raised to the 2nd parameter power." },
			{ "Remainder(<Double>, <Double>)", "Reminder returns the remainder of 1st parameter divided by the 2nd parameter." },
			{ "Round(<Double>, <Integer>)", "Round returns 1st parameter rounded to integer places to the right of the decimal point specified in the 2nd parameter." },
			{ "Sign(<Numeric>)", "Sign returns the sign of the numeric." },
			{ "Sin(<Double>)", "Sin returns the sine of an double (an angle expressed in radians)." },
			{ "Sinh(<Double>)", "Sinh returns the hyperbolic sine of a double." },
			{ "Sqrt(<Double>)", "Sqrt returns the square root of a double." },
			{ "Tan(<Double>)", "Tan returns the tangent of a double (an angle expressed in radians)." },
			{ "Tanh(<Double>)", "Tanh returns the hyperbolic tangent of a double." },
			{ "Trunc(<Numeric>[, <Integer>])", "Trunc returns 1st parameter truncated to 2nd parameter decimal places. If 2nd parameter is omitted, then 1st parameter is truncated to 0 places. 2nd parameter can be negative to truncate (make zero) that amount of digits left of the decimal point." }
		};

		/// <summary>
		/// Same two-column layout as mathFunctions, read by the same two methods.
		/// </summary>
		private static string[,] stringFunctions = new string[,]
		{
			{ "Concat(<String>, <String>)", "Concat returns 1st parameter concatenated with the 2nd parameter." },
			{ "Initcap(<String>)", "Initcap returns parameter, with the first letter of each word in uppercase, all other letters in lowercase." },
			{ "Instr(<String>, <String>[, <Numeric>[, <Numeric>]])", "Instr returns an integer indicating the position of the character in the 1st parameter that is the first character of this occurrence of the 2nd parameter. Optionally, position (3rd parameter) and occurence (4th parameter) are supported." },
			{ "Length(<String>)", "Length returns the length of the parameter." },
			{ "Lower(<String>)", "Lower returns the parameter, with all letters lowercase." },
			{ "Lpad(<String>, <Numeric>[, <String>])", "Lpad returns 1st parameter, left-padded to length 2nd parameter characters with the sequence of characters in 3rd parameter. If you do not specify 3rd parameter, then the default is a single blank. If 1st parameter is longer than value in 2nd parameter, then this function returns 1st parameter truncated to the length in 2n parameter." },
			{ "Ltrim(<String>[, <String>])", "Ltrim removes from the left end of 1st parameter all of the characters contained in 2nd parameter. If you do not specify 2nd parameter, it defaults to a single blank." },
			{ "Replace(<String>, <String>[, <String>])", "Replace returns 1st parameter with every occurrence of 2nd parameter replaced with 3rd parameter. If 3rd parameter is omitted, then all occurrences of 2nd parameter are removed." },
			{ "Rpad(<String>, <Numeric>[, <String>])", "Rpad returns 1st parameter, right-padded to length 2nd parameter characters with the sequence of characters in 3rd parameter. If you do not specify 3rd parameter, then the default is a single blank. If 1st parameter is longer than value in 2nd parameter, then this function returns 1st parameter truncated to the length in 2n parameter." },
			{ "Rtrim(<String>[, <String>])", "Rtrim removes from the right end of 1st parameter all of the characters contained in 2nd parameter. If you do not specify 2nd parameter, it defaults to a single blank." },
			{ "Soundex(<String>)", "Soundex returns a character string containing the phonetic representation of the parameter." },
			{ "Substr(<String>, <Numeric>[, <Numeric>])", "Substr returns a portion of 1st parameter, beginning at character position in 2nd parameter, with amount of characters copied in 3rd parameter." },
			{ "To_char(<Numeric>[, <String>])", "To_char converts a numeric value in 1st parameter to a string value in the format specified by the optional 2nd parameter." },
			{ "Upper(<String>)", "Upper returns the parameter, with all letters uppercase." }
		};

		/// <summary>
		/// Maps a specifier (column 0) to .NET custom date format text (column 1).
		/// MapFormatSpecifiers applies the rows in this order across a whole segment, so longer
		/// entries must precede their prefixes (YYYY before YYY, SS.SS before SS). HH24 first
		/// becomes the placeholder uu and only the last row turns uu into HH; mapping straight to
		/// HH would let the later HH row change it into hh. Trace: MM/DD/YYYY HH24:MI:SS.SS gives
		/// MM/dd/yyyy HH:mm:ss.ff.
		/// </summary>
		private static string[,] formatSpecifiers = new string[,]
		{
			{ "AM", "tt" },
			{ "PM", "tt" },
			{ "DD", "dd" },
			{ "DY", "ddd" },
			{ "MM", "MM" },
			{ "MON", "MMM" },
			{ "YYYY", "yyyy" },
			{ "YYY", "yyy" },
			{ "YY", "yy" },
			{ "Y", "y" },
			{ "HH24", "uu" },
			{ "HH12", "hh" },
			{ "HH", "hh" },
			{ "MI", "mm" },
			{ "SS.SS", "ss.ff" },
			{ "SS", "ss" },
			{ "uu", "HH" }
		};

		/// <summary>
		/// Characters ValidateFormatString splits on; MapFormatSpecifiers never replaces them, so
		/// they pass through to the .NET pattern unchanged.
		/// </summary>
		private static char[] formatDelimiters = new char[] { ' ', '_', '-', '/', ',', '.', ';', ':' };

		/// <summary>
		/// Date function rows in the same layout. ContainsFunctions checks this table first, and a
		/// DateTime variable whose text contains one of these calls is substituted as that text
		/// instead of being formatted.
		/// </summary>
		private static string[,] dateFunctions = new string[,]
		{
			{ "Date(<String>)", "Date returns current date in the format specified by the parameter (for backward compatibility only!)." },
			{ "DateTime(<String>)", "DateTime returns current date and time in the format specified by the parameter (for backward compatibility only!)." },
			{ "Add_days(<DateTime>, <Numeric>)", "Add_days returns the 1st parameter date plus 2nd parameter days." },
			{ "Add_months(<DateTime>, <Integer>)", "Add_months returns the 1st parameter date plus 2nd parameter months." },
			{ "Add_years(<DateTime>, <Integer>)", "Add_years returns the 1st parameter date plus 2nd parameter years." },
			{ "Current_date()", "Current_date returns the current date and time." },
			{ "Extract(<String>, <DateTime>)", "Extract extracts and returns the value of a specified datetime field (1st parameter) from a datetime value expression (2nd parameter)." },
			{ "Last_day(<DateTime>)", "Last_day returns the date of the last day of the month that contains date in the parameter." },
			{ "Localtimestamp()", "Localtimestamp returns the current date and time." },
			{ "Months_between(<DateTime>, <DateTime>)", "Months_between returns number of months between dates of 1st and 2nd arguments." },
			{ "Next_day(<DateTime>, <String>)", "Next_day returns the date of the first weekday named by 2nd parameter that is later than the date in the 1st parameter." },
			{ "Round(<DateTime>[, <String>])", "Round returns date in 1st parameter rounded to the unit specified by the format in the 2nd parameter. If you omit 2nd parameter, then result is rounded to the nearest day." },
			{ "To_char(<DateTime>, <String>)", "To_char converts a datetime value in 1st parameter to a string value in the format specified by the 2nd parameter." },
			{ "To_date(<String>, <String>)", "To_date converts character value in 1st parameter to a value of DATE datatype according to the format specified by the 2nd parameter." }
		};

		#endregion

		#region Public Methods

		/// <summary>
		/// Checks format string and returns string containing unsupported format specifiers if any
		/// </summary>
		/// <param name="fmt">Format string</param>
		/// <returns>Unsupported format specifiers separated with ","</returns>
		public static string ValidateFormatString(string fmt)
		{
			// Holds the part being examined; after the loop it is empty unless some part left
			// unrecognised characters.
			string result = string.Empty;
			// A null fmt throws here. Consecutive delimiters produce empty parts, which pass
			// because they leave result empty; "DD-MON-YYYY" splits into DD, MON and YYYY, all
			// exact matches.
			string[] parts = fmt.Split(formatDelimiters);
			int i, j;

			foreach (string part in parts)
			{
				result = part;
				for (i = 0; i < FormatSpecifiers.GetLength(0); i++)
				{
					// An exact match against any specifier accepts the part at once.
					if (part.Equals(FormatSpecifiers[i, 0]))
					{
						result = string.Empty;
						break;
					}
				}
				if (!string.IsNullOrEmpty(result))
				{
					// Otherwise every known specifier is stripped from the part in table order and
					// whatever survives is the unsupported text: "YYYYQ" leaves "Q", while "DDMM"
					// strips to empty and is accepted.
					for (j = 0; j < FormatSpecifiers.GetLength(0); j++)
					{
						result = result.Replace(FormatSpecifiers[j, 0], string.Empty);
					}
					// Stops at the first part with leftovers, so only that remainder is returned
					// and later parts are not checked; a part that strips to empty keeps the loop
					// going.
					if (!string.IsNullOrEmpty(result))
						break;
				}
			}
			return result;
		}

		/// <summary>
		/// Changes format specifier to corresponding .NET format specifier
		/// </summary>
		/// <param name="fmt">Format string</param>
		/// <returns>Format string after replacement, error string if any throws exception when processing</returns>
		public static string MapFormatSpecifiers(string fmt)
		{
			// Collects mapped segments and quoted literals in their original order.
			StringBuilder result = new StringBuilder();
			int index;
			string retorno;

			// Each pass consumes the front of fmt: the unquoted segment up to the next double
			// quote, then, when a quote was found, the whole quoted literal.
			while (!string.IsNullOrEmpty(fmt))
			{
				// Position of the next quote in what remains; 0 when the remainder starts with a
				// literal.
				index = fmt.IndexOf("\"");
				string cpystr = (index > -1) ? (fmt.Substring(0, fmt.IndexOf("\""))) : fmt;
				// Empty when fmt begins with a quote, so the pass goes straight to copying the
				// literal.
				if (!string.IsNullOrEmpty(cpystr))
				{
					// Only unquoted segments are validated and mapped; quoted literals are copied
					// untouched.
					retorno = ValidateFormatString(cpystr);
					if (!string.IsNullOrEmpty(retorno))
					{
						// Failure is reported by returning the message built by Global.GetString
						// rather than by throwing, so callers must tell it apart from a mapped
						// pattern.
						return Global.GetString(typeof(BindVariableCheck), "ERROR:Unsupported format specifier: '{0}'", retorno);
					}
					// After this removal fmt either starts at the opening quote or is empty, which
					// is why the closing-quote search below begins at position 1.
					fmt = fmt.Remove(0, cpystr.Length);
					for (int i = 0; i < FormatSpecifiers.GetLength(0); i++)
					{
						// Table order matters here; see the trace at formatSpecifiers.
						cpystr = cpystr.Replace(FormatSpecifiers[i, 0], FormatSpecifiers[i, 1]);
					}
					result.Append(cpystr);
				}
				if (index > -1)
				{
					// Searches past the opening quote at position 0 for the closing one.
					index = fmt.IndexOf("\"", 1);
					if (index == -1)
					{
						return Global.GetString(typeof(BindVariableCheck), "ERROR:Format string is nor valid: cannot find closing double quote for the literal string.");
					}
				}
				// With a literal, index is the closing quote, so index + 1 characters take the
				// literal with both quotes. Without a quote, index is -1 and fmt is already empty,
				// so nothing is taken. Trace: DD "of" MON gives dd "of" MMM.
				cpystr = fmt.Substring(0, index + 1);
				fmt = fmt.Remove(0, cpystr.Length);
				result.Append(cpystr);
			}

			return result.ToString();
		}

		/// <summary>
		/// Array of functions supported by expression evaluator
		/// </summary>
		public static string[ , ] MathFunctions
		{
			get { return mathFunctions; }
		}

		/// <summary>
		/// Array of functions supported by expression evaluator
		/// </summary>
		public static string[ , ] StringFunctions
		{
			get { return stringFunctions; }
		}

		/// <summary>
		/// Array of format specifiers supported by expression evaluator
		/// </summary>
		public static string[ , ] FormatSpecifiers
		{
			// Returns the shared array itself, so a caller writing into it changes the table every
			// method here reads, including the ordering MapFormatSpecifiers relies on.
			get { return formatSpecifiers; }
		}

		/// <summary>
		/// Array of functions supported by expression evaluator
		/// </summary>
		public static string[ , ] DateFunctions
		{
			get { return dateFunctions; }
		}

		/// <summary>
		/// Array of operators supported by expression evaluator
		/// </summary>
		public static string[ , ] Operators
		{
			get { return operators; }
		}

		/// <summary>
		/// Array of obsolete operators.
		/// </summary>
		public static string[] ObsoleteOperators
		{
			get { return obsoleteOperators; }
		}

		/// <summary>
		/// Exposes predefinedSuffixes; like the other table properties it hands out the shared
		/// array.
		/// </summary>
		public static string[] PredefinedSuffixes
		{
			get { return predefinedSuffixes; }
		}

		/// <summary>
		/// Checks if the value passed as parameter can be converted to decimal
		/// </summary>
		/// <param name="value">Checked value</param>
		/// <returns>true is the passed parameter is number, false otherwise</returns>
		public static bool IsNumeric(string value)
		{
			bool result = true;
			try
			{
				decimal number = new decimal(0);
				// decimal.TryParse uses the current culture and returns false rather than throwing
				// for null, empty or non-numeric text.
				result = decimal.TryParse(value, out number);
			}
			catch
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Checks if the value passed as parameter can be converted to boolean
		/// </summary>
		/// <param name="value">Checked value</param>
		/// <returns>true is the passed parameter is boolean, false otherwise</returns>
		public static bool IsBoolean(string value)
		{
			bool result = true;
			try
			{
				bool number = false;
				// bool.TryParse accepts only True or False, in any letter case; text such as 1 or
				// yes gives false.
				result = bool.TryParse(value, out number);
			}
			catch
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Checks if the value passed as parameter can be converted to DateTime
		/// </summary>
		/// <param name="value">Checked value</param>
		/// <returns>true is the passed parameter is date and time, false otherwise</returns>
		public static bool IsDateTime(string value)
		{
			bool result = true;
			try
			{
				DateTime number = DateTime.MinValue;
				// Parsing follows the current culture's date conventions; null or unparsable text
				// gives false.
				result = DateTime.TryParse(value, out number);
			}
			catch
			{
				result = false;
			}

			return result;
		}

		/// <summary>
		/// Converts array of IDataParameters to PredefinedParameterCollection
		/// </summary>
		/// <param name="bindVars">Array of IDataParameters</param>
		/// <returns>PredefinedParameterCollection instance</returns>
		public static PredefinedParameterCollection ConvertToPredefinedParameterCollection(object[] bindVars)
		{
			PredefinedParameterCollection result = new PredefinedParameterCollection();

			// Each element must be an IDataParameter or the foreach cast throws
			// InvalidCastException. Because items are stored by ParameterName through the indexer,
			// a later item with a duplicate name replaces an earlier one.
			foreach (IDataParameter item in bindVars)
			{
				((Dictionary<string, IDataParameter>)result)[item.ParameterName] = item;
			}

			return result;
		}

		/// <summary>
		/// Converts array of IDataParameters to List<IDataParameter>
		/// </summary>
		/// <param name="bindVars">Array of IDataParameters</param>
		/// <returns>List instance</returns>
		public static List<IDataParameter> ConvertToListIDataParameters(object[] bindVars)
		{
			List<IDataParameter> result = new List<IDataParameter>();

			// Same element cast as above; order is preserved and duplicate names are kept.
			foreach (IDataParameter item in bindVars)
			{
				result.Add(item);
			}

			return result;
		}

		/// <summary>
		/// Evaluates with a fresh Expression and EvaluationVisitor and returns the result's text.
		/// Evaluator exceptions propagate, and SubstituteVarsAndValidate relies on them to report
		/// invalid expressions. Callers here pass only text with no #name# references left.
		/// </summary>
		public static string EvaluateExpression(string expression)
		{
			return new Quest.Toad.Workflow.Activities.Expression(expression).Evaluate(new EvaluationVisitor()).ToString();
		}

		/// <summary>
		/// Returns the distinct names written between hash signs, hashes removed and sorted; null
		/// or empty text gives an empty list.
		/// </summary>
		public static List<string> VariableNameList(string expression)
		{
			List<string> varNames = new List<string>();

			if (!string.IsNullOrEmpty(expression))
			{
				string varName = string.Empty;
				// A reference is a hash, a letter or underscore, a run from the second class
				// (which includes digits, dots and spaces), then a hash. Since neither class
				// admits '#', each match ends at the first closing hash: "#a# + #b.c# + #a#"
				// yields a and b.c, while #1x# is not a reference.
				string pattern = @"#[a-zA-Z_][a-zA-Z0-9-_. ]*#";
				Regex r = new Regex(pattern);
				// Any exception from matching is swallowed, and the caller receives whatever names
				// were gathered by then.
				try
				{
					for (Match m = r.Match(expression); m.Groups[0].Success; m = m.NextMatch())
					{
						varName = m.Groups[0].Value.Replace("#", string.Empty);
						// List.IndexOf compares ordinally, so names differing only in letter case
						// are kept as separate entries.
						if (varNames.IndexOf(varName) == -1)
						{
							varNames.Add(varName);
						}
					}
					// The default string comparer used by Sort is culture-sensitive.
					varNames.Sort();
				}
				catch { }
			}

			return varNames;
		}

		/// <summary>
		/// Reports referenced names with no visible declaration. VariableIsDefined looks only at
		/// the part before the first dot, so #ds.col# counts as defined whenever ds is. The result
		/// keeps VariableNameList's sorted, distinct order.
		/// </summary>
		public static List<string> CheckForUndefinedVars(Activity act, string expression)
		{
			List<string> retval = new List<string>();
			foreach (string varName in VariableNameList(expression))
			{
				if (!VariableIsDefined(act, varName))
				{
					retval.Add(varName);
				}
			}

			return retval;
		}

		/// <summary>
		/// Finds local variables written in the expression without hash signs.
		/// </summary>
		public static List<string> CheckForObsoleteVarRefs(Activity act, string expression)
		{
			List<string> retval = new List<string>();
			// An empty type array means every variable type.
			List<VariableDescription> variables = GetVisibleAutomationVars(act, new VarType[] { });

			// Runs backwards so RemoveAt does not skip the element that slides into the freed
			// slot. Global variables are dropped because only locals are checked, and IsGlobal
			// rebuilds the global table on each call.
			for (int i = variables.Count - 1; i >= 0; i--)
			{
				if (IsGlobal(variables[i].Variable_Name))
					variables.RemoveAt(i);
			}

			foreach (VariableDescription variable in variables)
			{
				// Splits the expression into bare tokens on ObsoleteOperators, once per candidate
				// variable.
				foreach (string varName in new List<string>(expression.Split(ObsoleteOperators, StringSplitOptions.None)))
				{
					string[] varSubparts = varName.Split(new char[] { '.' });
					// A token counts when it is the name itself or name.column. With a local x, "x
					// + 1" reports x, while "#x# + 1" does not, because that token is "#x#".
					if (varSubparts.Length <= 2 && varSubparts[0].Equals(variable.Variable_Name))
					{
						retval.Add(variable.Variable_Name);
						// One hit is enough, so each variable is reported at most once, in the
						// order GetVisibleAutomationVars returned them.
						break;
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Checks native bind markers in the SQL instead of #name# references; detecting them
		/// depends on connectionType through SqlFunction.BindVarsExist.
		/// </summary>
		private static List<string> CheckForUndefinedVarsSql(Activity act, string sql, string connectionType)
		{
			List <string> retval = new List<string>();
			List<string> bindVars = new List<string>();
			// When BindVarsExist returns false, no names are reported.
			if (SqlFunction.BindVarsExist(connectionType, sql, out bindVars))
			{
				string varName;

				foreach (string varIndex in bindVars)
				{
					// Strips a single leading marker character before the lookup, so :p is looked
					// up as p.
					varName = RemoveBindChar(varIndex);
					if (!VariableIsDefined(act, varName))
					{
						retval.Add(varName);
					}
				}
			}

			return retval;
		}

		/// <summary>
		/// Accepts a name only when wrapping it in hashes gives exactly one match equal to the
		/// whole name. For example, a.b is valid, 1a fails because no match starts at a digit, and
		/// a#b fails because the match stops at the inner hash and yields a.
		/// </summary>
		public static bool VarNameIsValid(string varName)
		{
			if (string.IsNullOrEmpty(varName))
			{
				return false;
			}
			List<string> varNames = VariableNameList("#" + varName + "#");

			return (varNames.Count == 1 && varNames[0].Equals(varName));
		}

		/// <summary>
		/// Removes at most one leading marker from the set below: ":p" gives "p" and "::p" gives
		/// ":p".
		/// </summary>
		private static string RemoveBindChar(string varName)
		{
			string retval = string.Copy(varName);
			char[] bindChars = new char[] { ':', '@', '&', '\'', '%', '#' };
			// A count of 1 limits the search to the first character.
			if (retval.IndexOfAny(bindChars, 0, 1) == 0)
			{
				retval = retval.Remove(0, 1);
			}
			return retval;
		}

		/// <summary>
		/// Unites the #name# check and the native bind-marker check over the same SQL text, so both
		/// reference styles are reported in one list.
		/// </summary>
		public static List<string> CheckForTotalUndefinedVars(Activity act, string sql, string connectionType)
		{
			List<string> varNamesFromExpr = CheckForUndefinedVars(act, sql);
			List<string> varNamesFromSql = CheckForUndefinedVarsSql(act, sql, connectionType);

			// A name found by both checks appears once; duplicates within the bind list are also
			// dropped, because the first copy is already in the merged list.
			foreach (string bindVarName in varNamesFromSql)
			{
				if (varNamesFromExpr.IndexOf(bindVarName) == -1)
				{
					varNamesFromExpr.Add(bindVarName);
				}
			}

			// Sorts the merged list, since the added bind names arrive in detection order.
			varNamesFromExpr.Sort();
			return varNamesFromExpr;
		}

		/// <summary>
		/// Checks the activity's own list first, then earlier enabled siblings and enclosing
		/// containers through VarIsDefined.
		/// </summary>
		private static bool VariableIsDefined(Activity act, string variableName)
		{
			// Only the part before the first dot is looked up, so a column reference resolves to
			// its dataset variable.
			string variable = variableName.Split(new char[] { '.' })[0];

			// For a variable activity, its whole own list counts, including entries declared after
			// the one being edited.
			if ((act is VariableActivity) && ((VariableActivity)act).Variables.Count > 0)
			{
				if (VariableIsDefinedInCurAct(act, ((VariableActivity)act).Variables.Count - 1, variable))
					return true;
			}
			// Other activities are probed by reflection for a Variables property; activities
			// without one skip this step.
			if (!(act is VariableActivity))
			{
				PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
				if (propertyInfo != null)
				{
					// The property must hold a List<VariableDescription>, or this cast throws.
					List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(act, null);
					if (varList.Count != 0)
					{
						if (VariableIsDefinedInCurAct(act, varList.Count - 1, variable))
							return true;
					}
				}
			}
			// act must have a parent. The index minus one starts the search at the nearest earlier
			// sibling; a first child gives -1, which sends VarIsDefined straight to the
			// container's own list.
			int startIndex = act.Parent.Activities.IndexOf(act) - 1;
			return VarIsDefined(act.Parent, startIndex, variable);
		}

		/// <summary>
		/// Scans the list backwards from startIndex to 0. Count - 1 covers the whole list, -1
		/// returns false without reading, and a smaller index limits the check to entries declared
		/// before a position. act must expose a Variables property, or GetValue below is called on
		/// null.
		/// </summary>
		private static bool VariableIsDefinedInCurAct(Activity act, int startIndex, string varName)
		{
			PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
			List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(act, null);

			for (int j = startIndex; j >= 0; j--)
			{
				if (varList[j].Variable_Name.Equals(varName))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Example: in container P with children A, B and C, resolving for C starts at index 1,
		/// checks B then A, then P's own list, then P's earlier siblings in its parent, and so on
		/// up to a container with no parent.
		/// </summary>
		private static bool VarIsDefined(CompositeActivity activity, int startIndex, string varName)
		{
			PropertyInfo propertyInfo;
			if (startIndex >= 0)
			{
				for (int i = startIndex; i >= 0; i--)
				{
					Activity act = activity.Activities[i];
					// Disabled siblings are skipped, while containers on the upward path are read
					// whatever their Enabled state. Only a sibling's own list is read, so
					// variables declared inside an earlier composite sibling's children are not
					// visible.
					if (act.Enabled)
					{
						propertyInfo = act.GetType().GetProperty("Variables");
						if (propertyInfo != null)
						{
							// An empty list gives Count - 1 = -1, so the check returns false.
							if (VariableIsDefinedInCurAct(act, ((List<VariableDescription>)propertyInfo.GetValue(act, null)).Count - 1, varName))
								return true;
						}
					}
				}
			}
			propertyInfo = activity.GetType().GetProperty("Variables");
			if (propertyInfo != null)
			{
				List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(activity, null);
				if (varList.Count != 0)
				{
					if (VariableIsDefinedInCurAct(activity, varList.Count - 1, varName))
						return true;
				}
			}
			// The root has been searched without a match.
			if (activity.Parent == null)
				return false;

			int index = activity.Parent.Activities.IndexOf(activity) - 1;
			return VarIsDefined(activity.Parent, index, varName);
		}

		/// <summary>
		/// Narrower check that looks only at the immediate scope, with no search beyond the
		/// enclosing container.
		/// </summary>
		public static bool VarIsDefinedInCurrentScope(Activity act, string variableName, int varIndex)
		{
			string variable = variableName.Split(new char[] { '.' })[0];
			PropertyInfo propertyInfo = null;

			// varIndex is the position of the variable being edited; only entries before it count,
			// and 0 or less skips the activity's own list.
			if (varIndex > 0)
			{
				propertyInfo = act.GetType().GetProperty("Variables");
				if (propertyInfo != null)
				{
					List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(act, null);

					if ((varList.Count > 0) && VariableIsDefinedInCurAct(act, varIndex - 1, variable))
						return true;
				}
			}

			// A composite activity is judged by its own earlier entries alone.
			if (act is CompositeActivity)
			{
				return false;
			}

			// act must have a parent here.
			CompositeActivity parent = act.Parent;
			int index = parent.Activities.IndexOf(act) - 1;
			if (index >= 0)
			{
				for (int i = index; i >= 0; i--)
				{
					Activity currentAct = parent.Activities[i];
					if (currentAct.Enabled)
					{
						propertyInfo = currentAct.GetType().GetProperty("Variables");
						// Unlike VarIsDefined, earlier composite siblings are skipped entirely.
						if ((propertyInfo != null) && !(currentAct is CompositeActivity))
						{
							if (VariableIsDefinedInCurAct(currentAct, ((List<VariableDescription>)propertyInfo.GetValue(currentAct, null)).Count - 1, variable))
								return true;
						}
					}
				}
			}

			// When the container is one of these branch types, the variables are read from the
			// branch's own parent, one level up.
			if ((parent is LoopConnectionsBranchActivity) ||
					(parent is VariableIfElseBranchActivity) ||
					(parent is VariableLoopDatasetBranchActivity) ||
					(parent is VariableWhileBranchActivity))
			{
				parent = parent.Parent;
			}
			// Only this one container is checked; there is no recursion further up.
			propertyInfo = parent.GetType().GetProperty("Variables");
			if (propertyInfo != null)
			{
				List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(parent, null);
				if (varList.Count != 0)
				{
					if (VariableIsDefinedInCurAct(parent, varList.Count - 1, variable))
						return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Same search order as VariableIsDefined, but it returns the definition itself and applies
		/// the reflection path to every activity, variable activities included.
		/// </summary>
		public static VariableDescription GetVariableDefinition(Activity act, string variableName)
		{
			VariableDescription retval;
			string variable = variableName.Split(new char[] { '.' })[0];

			PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
			if (propertyInfo != null)
			{
				List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(act, null);
				if (varList.Count != 0)
				{
					// Scans from the end, so a later redeclaration in the same list wins over an
					// earlier one.
					retval = GetVariableDefinitionInCurAct(act, variable);
					if (retval != null)
						return retval;
				}
			}

			// act must have a parent.
			int index = act.Parent.Activities.IndexOf(act) - 1;
			return GetVarDefinition(act.Parent, index, variable);
		}

		/// <summary>
		/// Returns the last entry whose name matches ordinally, or null when act has no Variables
		/// property or no entry matches.
		/// </summary>
		private static VariableDescription GetVariableDefinitionInCurAct(Activity act, string varName)
		{
			PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
			if (propertyInfo != null)
			{
				List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(act, null);
				if (varList.Count > 0)
				{
					for (int j = varList.Count - 1; j >= 0; j--)
					{
						if (varList[j].Variable_Name.Equals(varName))
						{
							return varList[j];
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Mirrors VarIsDefined: earlier enabled siblings from startIndex backwards, then the
		/// container's own list, then upward until a container with no parent.
		/// </summary>
		private static VariableDescription GetVarDefinition(CompositeActivity activity, int startIndex, string varName)
		{
			VariableDescription retval;
			PropertyInfo propertyInfo;
			if (startIndex >= 0)
			{
				for (int i = startIndex; i >= 0; i--)
				{
					Activity act = activity.Activities[i];
					if (act.Enabled)
					{
						propertyInfo = act.GetType().GetProperty("Variables");
						if (propertyInfo != null)
						{
							retval = GetVariableDefinitionInCurAct(act, varName);
							if (retval != null)
								return retval;
						}
					}
				}
			}

			propertyInfo = activity.GetType().GetProperty("Variables");
			if (propertyInfo != null)
			{
				List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(activity, null);
				if (varList.Count != 0)
				{
					retval = GetVariableDefinitionInCurAct(activity, varName);
					if (retval != null)
						return retval;
				}
			}

			if (activity.Parent == null)
				return null;

			int index = activity.Parent.Activities.IndexOf(activity) - 1;
			return GetVarDefinition(activity.Parent, index, varName);
		}

		/// <summary>
		/// Names with no visible definition are typed as String.
		/// </summary>
		public static VarType GetVarType(Activity parent, string varName)
		{
			VariableDescription variable = GetVariableDefinition(parent, varName);

			if (variable != null)
			{
				return variable.Variable_Type;
			}
			return VarType.String;
		}

		/// <summary>
		/// Replaces variables with their value definitions
		/// </summary>
		/// <param name="expression">Expression to check</param>
		/// <returns>Expression with the variables replaced</returns>
		public static string SubstituteVars(Activity act, string expression, out List<string> undefinedVars)
		{
			// Design-time substitution: inserts each definition's Variable_Value text, not its
			// runtime object value.
			string exprPart = string.Copy(expression);
			undefinedVars = new List<string>();
			VariableDescription varDef;

			foreach (string varName in VariableNameList(expression))
			{
				varDef = GetVariableDefinition(act, varName);
				if (varDef == null)
				{
					// Undefined names are collected and their references are left in the text.
					undefinedVars.Add(varName);
				}
				else if (!string.IsNullOrEmpty(varDef.Variable_Value))
				{
					// The key is built from the definition's name, so #x.col# resolves to x but
					// only the text #x# is replaced, and #x.col# stays. Definitions with an empty
					// value also leave their reference in place. SubstituteVarsAndValidate skips
					// evaluation when any reference remains.
					exprPart = exprPart.Replace(string.Format("#{0}#", varDef.Variable_Name), varDef.Variable_Value);
				}
			}
			return exprPart;
		}

		/// <summary>
		/// Checks if activity property expression does not contain syntax error
		/// </summary>
		/// <param name="expression">Expression, comma separated</param>
		/// <param name="message">Returned message</param>
		/// <returns>True if all expressions are correct, false otherwise</returns>
		public static bool SubstituteVarsAndValidate(Activity act, ref string expression, out string message)
		{
			// Returns false with a message for undefined names, bare references or evaluation
			// errors, and true otherwise.
			message = string.Empty;
			List<string> undefVarList;
			string exprPart = SubstituteVars(act, expression, out undefVarList);

			// Undefined names are reported before anything is evaluated.
			if (undefVarList.Count > 0)
			{
				message = ExprBindWarningString(undefVarList);
				return false;
			}

			List<string> exprVarList = VariableNameList(exprPart);
			// Further checks run only once no reference is left; otherwise the method returns true
			// unchecked.
			if (exprVarList.Count == 0)
			{
				try
				{
					// The bare-name check uses the original expression, where any bare variable
					// name still appears as written.
					List<string> obsoleteVarList = CheckForObsoleteVarRefs(act, expression);
					if (obsoleteVarList.Count > 0)
					{
						message = ObsoleteBindWarningString(obsoleteVarList);
						return false;
					}
					// Equality means substitution changed nothing, which happens only when the
					// expression had no references at all; only such expressions are evaluated.
					if (exprPart.Equals(expression))
					{
						// Evaluates the form GetExprValueFromObject produces, so plain text is
						// tried as a quoted literal.
						EvaluateExpression(GetExprValueFromObject(exprPart));
					}
				}
				catch (Exception e)
				{
					// These four exception types become a false result with the evaluator's
					// message; any other exception propagates to the caller.
					if (e is ArgumentException || e is EvaluationException || e is FormatException || e is InvalidCastException)
					{
						message = Global.GetString(typeof(BindVariableCheck), "Expression is not valid: {0}", e.Message);
						return false;
					}
					else
					{
						throw e;	// re-throw not previously handled exception
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Runtime evaluation: substitutes current values, throwing on undefined or unassigned
		/// names, then evaluates.
		/// </summary>
		public static string EvaluateMacroExpression(Activity act, string expression)
		{
			// Text that is empty or whitespace-only gives an empty result without evaluation.
			if (string.IsNullOrEmpty(expression.Trim()))
				return string.Empty;

			// Backslashes are doubled because the evaluator treats backslash as its escape
			// character (see Operators). The text then goes through GetExprValueFromObject's
			// quoting. Example: with string variable s holding abc, "#s#" becomes 'abc' before
			// evaluation.
			return new Quest.Toad.Workflow.Activities.Expression(
				GetExprValueFromObject(
					SubstituteVarsAndCheck(act, expression).Replace("\\", @"\\")
				)
			).Evaluate(new EvaluationVisitor()).ToString();
		}

		public static string SubstituteVarsAndCheck(Activity act, string expression)
		{
			List<string> undefinedVars, unassignedVars;
			// Uses the runtime-value overload below.
			string exprPart = SubstituteVars(act, expression, out undefinedVars, out unassignedVars);

			// Undefined names are checked before unassigned ones, so when both occur only the
			// undefined names are reported.
			if (undefinedVars.Count > 0)
			{
				throw new Exception(ExprBindWarningString(undefinedVars));
			}
			if (unassignedVars.Count > 0)
			{
				throw new Exception(VarsUnassignedString(unassignedVars));
			}

			return exprPart;
		}

		/// <summary>
		/// Runtime substitution: resolves each reference with FindVariable and writes its current
		/// object value in a form the evaluator reads according to the variable's type.
		/// </summary>
		private static string SubstituteVars(Activity act, string expression, out List<string> undefinedVars, out List<string> unassignedVars)
		{
			// A null expression yields an empty result, and VariableNameList gives no names for
			// it.
			string exprPart = string.IsNullOrEmpty(expression) ? string.Empty : string.Copy(expression);
			undefinedVars = new List<string>();
			unassignedVars = new List<string>();
			VariableDescription varDef;
			string varObjValAsStr;
			FastTable ftValue;

			foreach (string varName in VariableNameList(expression))
			{
				// For an undotted name on a variable activity, FindVariable passes over entries
				// that have no value yet.
				varDef = FindVariable(act, varName);
				if (varDef == null)
				{
					undefinedVars.Add(varName);
				}
				else if (varDef.Variable_ObjectValue == null)
				{
					unassignedVars.Add(varName);
				}
				else
				{
					varObjValAsStr = null;
					// Dataset values stay in FastTable form with no string text; only the Sql case
					// reads them.
					ftValue  = varDef.Variable_ObjectValue as FastTable;

					if (ftValue == null)
					{
						varObjValAsStr = varDef.Variable_ObjectValue.ToString();
					}

					switch (varDef.Variable_Type)
					{
						// Numbers are reparsed as decimal and written back with decimal.ToString
						// in the current culture.
						case VarType.Number:
							decimal numVal;
							if (decimal.TryParse(varObjValAsStr, out numVal))
							{
								exprPart = exprPart.Replace(
									string.Format("#{0}#", varDef.Variable_Name),
									string.Format("{0}", numVal.ToString()));
							}
							else
							{
								// Conversion failure throws FormatException quoting the raw value.
								throw new FormatException(Global.GetString(typeof(BindVariableCheck), "{0} cannot be converted to decimal.", (string)varDef.Variable_ObjectValue));
							}
							break;
						// Booleans are written back as True or False.
						case VarType.Boolean:
							bool boolVal;
							if (bool.TryParse(varObjValAsStr, out boolVal))
							{
								exprPart = exprPart.Replace(
									string.Format("#{0}#", varDef.Variable_Name),
									string.Format("{0}", boolVal.ToString()));
							}
							else
							{
								throw new FormatException(Global.GetString(typeof(BindVariableCheck), "{0} cannot be converted to boolean.", (string)varDef.Variable_ObjectValue));
							}
							break;
						case VarType.DateTime:
							string str = varObjValAsStr;
							// A value whose text contains a known function name is treated as an
							// expression and inserted as is.
							if (ContainsFunctions(str))
							{
								str = (string) varDef.Variable_ObjectValue;
							}
							else
							{
								// Other values must be DateTime and are printed with a fixed .NET
								// pattern. The second To_date argument uses this class's
								// specifiers; traced through formatSpecifiers it corresponds to
								// the same pattern.
								str = ((DateTime)varDef.Variable_ObjectValue).ToString("MM/dd/yyyy HH:mm:ss.ff");
								str = string.Format("To_date('{0}', '{1}')", str, "MM/DD/YYYY HH24:MI:SS.SS");
							}
							exprPart = exprPart.Replace(
								string.Format("#{0}#", varDef.Variable_Name),
								string.Format("{0}", str));
							break;
						case VarType.String:
							// Strings are inserted raw and unquoted, so an author writes '#s#'
							// inside a larger expression: Concat('#s#', 'x') becomes Concat('abc',
							// 'x').
							exprPart = exprPart.Replace(
								string.Format("#{0}#", varDef.Variable_Name),
								string.Format("{0}", varObjValAsStr));
							// When the expression is only the reference, as in "#s#", the result
							// is quoted, giving 'abc'.
							if (string.Format("#{0}#", varDef.Variable_Name).Equals(expression))
							{
								exprPart = string.Format("'{0}'", exprPart);
							}
							break;
						case VarType.Sql:
							string varNameFirstLevel = varName.Split(new char[] { '.' })[0];
							// An undotted dataset reference takes the cell in the first row and
							// first column.
							if (varNameFirstLevel.Equals(varName))
							{
								// The column is converted to get the CLR type that
								// SubstituteObjectValue chooses its format by.
								FastColumn fc = SystemDatatypeConversion.ConvertColumn(ftValue.Columns[0]);
								exprPart = SubstituteObjectValue(exprPart, string.Format("#{0}#", varDef.Variable_Name),
									((BaseRowCollection)ftValue.Rows)[0][0], fc.DataType);
							}
							else
							{
								// For ds.col, the row comes from the enclosing dataset loop for ds
								// and the column is taken by name.
								int rowIndex = GetRowIndex(act, varNameFirstLevel);
								if (rowIndex == -1)
								{
									// GetRowIndex returns 0 at the root, so -1 can only come from
									// a matching loop's own RowIndex.
									throw new Exception(Global.GetString(typeof(BindVariableCheck), "Variable '{0}' is not found or it is not of dataset type.", varNameFirstLevel));
								}
								else
								{
									// Only the second dot-separated segment is used as the column
									// name.
									string varObjColName = varName.Split(new char[] { '.' })[1];
									FastColumn fc = SystemDatatypeConversion.ConvertColumn(ftValue.Columns[varObjColName]);
									exprPart = SubstituteObjectValue(exprPart,
										string.Format("#{0}#", varDef.Variable_Name + "." + varObjColName),
										((BaseRowCollection)ftValue.Rows)[rowIndex][varObjColName], fc.DataType);
								}
							}
							break;
						// Variables of other types keep their references unreplaced.
						default:
							break;
					}
				}
			}
			return exprPart;
		}

		/// <summary>
		/// Walks up from act itself to the nearest dataset loop whose DatasetIndex equals the name
		/// and returns that loop's RowIndex. Outside any matching loop the root is reached and 0 is
		/// returned, so the first row is used.
		/// </summary>
		private static int GetRowIndex(Activity act, string varName)
		{
			VariableLoopDatasetActivity curAct = act as VariableLoopDatasetActivity;
			if (curAct != null && curAct.DatasetIndex.Equals(varName))
			{
				return curAct.RowIndex;
			}
			if (act.Parent == null)
				return 0;

			return GetRowIndex(act.Parent, varName);
		}

		/// <summary>
		/// Formats one dataset cell by the column's CLR type and replaces every occurrence of the
		/// given reference text.
		/// </summary>
		private static string SubstituteObjectValue(string expression, string varName, object varObjectValue, Type varType)
		{
			string varValue = string.Copy(expression);

			// MapType collapses every numeric CLR type to decimal.
			if (MapType(varType) == typeof(decimal))
			{
				decimal number;
				if (decimal.TryParse(varObjectValue.ToString(), out number))
				{
					varValue = varValue.Replace(
						varName,
						string.Format("{0}", number.ToString()));
				}
				else
				{
					// Unparsable numeric cells throw FormatException.
					throw new FormatException(Global.GetString(typeof(BindVariableCheck), "{0} cannot be converted to decimal.", varObjectValue.ToString()));
				}
			}
			else if (varType == typeof(bool))
			{
				bool boolVal;
				// Unlike the numeric case, an unparsable boolean leaves the reference in place
				// without an error.
				if (bool.TryParse(varObjectValue.ToString(), out boolVal))
				{
					varValue = varValue.Replace(
						varName,
						string.Format("{0}", boolVal.ToString()));
				}
			}
			else if (varType == typeof(DateTime))
			{
				string str = varObjectValue.ToString();
				// Same DateTime rule as the variable substitution: function text is inserted as
				// is, otherwise a To_date call is written.
				if (ContainsFunctions(str))
				{
					str = (string)varObjectValue;
				}
				else
				{
					str = ((DateTime)varObjectValue).ToString("MM/dd/yyyy HH:mm:ss.ff");
					str = string.Format("To_date('{0}', '{1}')", str, "MM/DD/YYYY HH24:MI:SS.SS");
				}
				varValue = varValue.Replace(
					varName,
					string.Format("{0}", str));
			}
			else if (varType == typeof(string))
			{
				// String cells are inserted raw, without quotes.
				varValue = varValue.Replace(
					varName,
					string.Format("{0}", (string)varObjectValue));
			}
			else
			{
				// Any other column type, such as Guid or char, for which MapType returns null,
				// throws.
				throw new Exception(Global.GetString(typeof(BindVariableCheck), "Variable '{0}' is of unsupported type ({1})", varName, varType.Name));
			}

			return varValue;
		}

		/// <summary>
		/// Converts .NET type to known types
		/// </summary>
		public static Type MapType(Type type)
		{
			// Example: int, double or ulong all map to decimal.
			if (type == typeof(short) ||
				type == typeof(int) ||
				type == typeof(long) ||
				type == typeof(byte) ||
				type == typeof(sbyte) ||
				type == typeof(float) ||
				type == typeof(UInt32) ||
				type == typeof(UInt64) ||
				type == typeof(UInt16) ||
				type == typeof(decimal) ||
				type == typeof(double))
			{
				return typeof(decimal);
			}
			else if (type == typeof(bool) ||
				type == typeof(DateTime) ||
				type == typeof(string))
			{
				// bool, DateTime and string map to themselves; anything else gives null.
				return type;
			}
			return null;
		}

		/// <summary>
		/// Rewrites bind parameters in place with runtime values before the SQL runs and returns
		/// the same array. Parameters whose SourceColumn names no visible variable are left
		/// untouched.
		/// </summary>
		public static object[] ProcessParameters(Activity act, object[] parameters, ref string sql)
		{
			VariableDescription varDef;
			foreach (IDataParameter bindVar in parameters)
			{
				// SourceColumn holds the bind name with its marker; FindVariableSql strips one
				// marker character before the lookup.
				varDef = FindVariableSql(act, bindVar.SourceColumn);

				if (varDef != null)
				{
					string exprPart = string.Empty;
					if (bindVar.SourceColumn.Split(new char[] { '.' }).Length > 1)
					{
						// A dotted source becomes a #ds.col# reference so runtime substitution
						// reads the current loop row.
						exprPart = string.Format("#{0}#", RemoveBindChar(bindVar.SourceColumn));
					}
					else if (varDef.Variable_Type == VarType.Sql)
					{
						// An undotted dataset reference resolves to its first cell during
						// evaluation.
						exprPart = string.Format("#{0}#", varDef.Variable_Name);
					}
					else if (varDef.Variable_Type == VarType.String)
					{
						// String values go through GetExprValueFromObject so plain text is quoted
						// as a literal before evaluation.
						exprPart = GetExprValueFromObject(varDef.Variable_ObjectValue.ToString());
					}
					else
					{
						// Number, Boolean and DateTime values are evaluated from their text.
						exprPart = varDef.Variable_ObjectValue.ToString();
					}

					bindVar.Value = EvaluateMacroExpression(act, exprPart);

					bool boolVal;
					decimal numVal;
					DateTime dateVal;
					// The type is inferred from the evaluated text, trying boolean, then decimal,
					// then DateTime, and the first match wins: "true" gives Boolean and "12" gives
					// Decimal 12. Text matching none of these stays a string with DbType
					// unchanged.
					if (bool.TryParse(bindVar.Value.ToString(), out boolVal))
					{
						bindVar.DbType = DbType.Boolean;
						bindVar.Value = boolVal;
					}
					else if (decimal.TryParse(bindVar.Value.ToString(), out numVal))
					{
						bindVar.DbType = DbType.Decimal;
						bindVar.Value = numVal;
					}
					else if (DateTime.TryParse(bindVar.Value.ToString(), out dateVal))
					{
						bindVar.DbType = DbType.DateTime;
						bindVar.Value = dateVal;
					}

					string[] parts = bindVar.ParameterName.Split(new char[] { '.' });
					// Dotted names are rewritten with underscores. Example: "@ds.col" becomes
					// pName "ds.col" and newName "ds_col"; the SQL text gets ds_col, SourceColumn
					// becomes ":ds_col", and ParameterName becomes "@ds_col".
					if (parts.Length > 1)
					{
						string pName = bindVar.ParameterName;
						bool startsWithAddShortcut = pName.StartsWith("@");
						if (startsWithAddShortcut)
						{
							pName = pName.Remove(0, 1);
						}
						string newName = pName.Replace(".", "_");
						bindVar.SourceColumn = ":" + newName;
						// This is a plain substring replace over the whole SQL text, so every
						// occurrence of the dotted name changes.
						sql = sql.Replace(pName, newName);
						bindVar.ParameterName = (startsWithAddShortcut ? "@" : "") + newName;
					}
				}
			}
			return parameters;
		}

		private static VariableDescription FindVariableSql(Activity act, string variableName)
		{
			return FindVariable(act, RemoveBindChar(variableName));
		}

		/// <summary>
		/// Runtime lookup with the same walk as VarIsDefined (own list, earlier enabled siblings,
		/// containers upward); act must have a parent.
		/// </summary>
		public static VariableDescription FindVariable(Activity act, string variableName)
		{
			VariableDescription varDef = FindVariableInCurAct(act, variableName);
			if (varDef != null)
			{
				return varDef;
			}

			int index = act.Parent.Activities.IndexOf(act) - 1;
			return FindVar(act.Parent, index, variableName);
		}

		private static VariableDescription FindVariableInCurAct(Activity act, string variableName)
		{
			// Only the part before the first dot takes part in matching.
			string variable = variableName.Split(new char[] { '.' })[0];
			// For an undotted name on a variable activity, the latest entry that has a value or is
			// a dataset wins; unassigned entries are passed over, so an earlier assigned one can
			// still be found.
			if ((act is VariableActivity) && variable.Equals(variableName))
			{
				VariableActivity va = act as VariableActivity;
				if (va.Variables.Count > 0)
				{
					for (int j = va.Variables.Count - 1; j >= 0; j--)
					{
						if (va.Variables[j].Variable_Name.Equals(variableName))
						{
							if (va.Variables[j].Variable_ObjectValue != null || va.Variables[j].Variable_Type == VarType.Sql)
								return va.Variables[j];
						}
					}
				}
			}
			else
			{
				// Dotted names, and every other activity, match on the first segment and return
				// the latest entry, assigned or not.
				PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
				if (propertyInfo != null)
				{
					List<VariableDescription> varList = (List<VariableDescription>)propertyInfo.GetValue(act, null);
					if (varList.Count > 0)
					{
						for (int j = varList.Count - 1; j >= 0; j--)
						{
							if (varList[j].Variable_Name.Equals(variable))
							{
								return varList[j];
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Mirrors VarIsDefined using FindVariableInCurAct, which returns null for activities
		/// without a Variables property.
		/// </summary>
		private static VariableDescription FindVar(CompositeActivity activity, int startIndex, string variableName)
		{
			VariableDescription varDef;
			if (startIndex >= 0)
			{
				for (int i = startIndex; i >= 0; i--)
				{
					Activity act = activity.Activities[i];
					if (act.Enabled)
					{
						varDef = FindVariableInCurAct(act, variableName);
						if (varDef != null)
							return varDef;
					}
				}
			}
			varDef = FindVariableInCurAct(activity, variableName);
			if (varDef != null)
				return varDef;

			if (activity.Parent == null)
				return null;

			int index = activity.Parent.Activities.IndexOf(activity) - 1;
			return FindVar(activity.Parent, index, variableName);
		}

		/// <summary>
		/// Decides whether text needs wrapping in single quotes to be read as a string literal.
		/// </summary>
		public static string GetExprValueFromObject(object value)
		{
			// value must be a string or this cast throws; null becomes an empty result, returned
			// unquoted.
			string retval = value == null ? string.Empty : ((string)value).Trim();
			bool quoted = false;
			// Quoting is considered only for non-empty text that calls no known function and is
			// not already wrapped in quotes. The wrapping is checked on the untrimmed value: 'x'
			// and Upper('x') come back unchanged.
			if (!string.IsNullOrEmpty(retval) && !BindVariableCheck.ContainsFunctions(retval) &&
				(!((string)value).StartsWith("'") || !((string)value).EndsWith("'")))
			{
				quoted = true;
				// Text still containing #name# references stays quoted.
				if (BindVariableCheck.VariableNameList(retval).Count == 0)
				{
					try
					{
						// The text is evaluated, and it stays bare only when the result reads as a
						// number or boolean. If evaluation throws, the text stays quoted.
						quoted = !(BindVariableCheck.IsNumeric(BindVariableCheck.EvaluateExpression(retval)) ||
							BindVariableCheck.IsBoolean(BindVariableCheck.EvaluateExpression(retval)));
					}
					catch
					{
					}
				}
			}
			if (quoted)
			{
				return string.Format("'{0}'", retval);
			}
			else
			{
				return retval;
			}
		}

		/// <summary>
		/// Removes matching outer quote pairs repeatedly: "''a''" gives a, "''" gives an empty
		/// string, and "'" is returned as is.
		/// </summary>
		public static string StripeOffQuotes(string value)
		{
			string retval = value;

			while (retval.Length >= 2 && retval.StartsWith("'") && retval.EndsWith("'"))
			{
				retval = retval.Substring(1, retval.Length - 2);
			}
			return retval;
		}

		public static bool ContainsFunctions(string value)
		{
			int firstBr;
			// Check if expression contains known date function
			for (int i = 0; i < DateFunctions.GetLength(0); i++)
			{
				// Uses the signature text through the open bracket, such as "Add_days(".
				firstBr = DateFunctions[i, 0].IndexOf('(') + 1;
				// The case-insensitive match works anywhere in the value, so "To_date(" also
				// matches "Date(", and the same text inside a quoted string counts.
				if (value.IndexOf(DateFunctions[i, 0].Substring(0, firstBr), StringComparison.InvariantCultureIgnoreCase) > -1)
				{
					return true;
				}
			}
			// Check if expression contains known math function
			for (int i = 0; i < MathFunctions.GetLength(0); i++)
			{
				firstBr = MathFunctions[i, 0].IndexOf('(') + 1;
				if (value.IndexOf(MathFunctions[i, 0].Substring(0, firstBr), StringComparison.InvariantCultureIgnoreCase) > -1)
				{
					return true;
				}
			}
			// Check if expression contains known string function
			for (int i = 0; i < StringFunctions.GetLength(0); i++)
			{
				firstBr = StringFunctions[i, 0].IndexOf('(') + 1;
				if (value.IndexOf(StringFunctions[i, 0].Substring(0, firstBr), StringComparison.InvariantCultureIgnoreCase) > -1)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns description for a function
		/// </summary>
		/// <param name="function">Function for which check description</param>
		/// <returns>string containing description</returns>
		public static string GetFunctionDescription(string function)
		{
			// Check if expression contains known date function
			for (int i = 0; i < DateFunctions.GetLength(0); i++)
			{
				// Date functions are checked first. Round and To_char appear in two tables with
				// different signatures, so each full signature finds its own description; an
				// unknown signature gives an empty string.
				if (DateFunctions[i, 0].Equals(function))
				{
					return DateFunctions[i, 1];
				}
			}
			// Check if expression contains known math function
			for (int i = 0; i < MathFunctions.GetLength(0); i++)
			{
				if (MathFunctions[i, 0].Equals(function))
				{
					return MathFunctions[i, 1];
				}
			}
			// Check if expression contains known string function
			for (int i = 0; i < StringFunctions.GetLength(0); i++)
			{
				if (StringFunctions[i, 0].Equals(function))
				{
					return StringFunctions[i, 1];
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Ordinal name match against the variables visible before position varIndex of act.
		/// </summary>
		public static bool AutomationVarIsVisible(Activity act, VarType[] varTypes, string varName, int varIndex)
		{
			List<VariableDescription> varList = GetVisibleAutomationVars(act, varTypes, varIndex);
			foreach (VariableDescription varDef in varList)
			{
				if (varDef.Variable_Name.Equals(varName))
				{
					return true;
				}
			}
			return false;
		}

		public static List<VariableDescription> GetVisibleAutomationVars(Activity act, VarType[] varTypes, int varIndex = -1)
		{
			List<VariableDescription> varList = new List<VariableDescription>();
			// Null is treated like an empty array.
			if(varTypes == null)
				varTypes = new VarType[] { };

			// empty array means all types
			if (varTypes.Length == 0)
			{
				// An empty array is expanded to every VarType value so the filter below accepts
				// all types.
				foreach (int type in Enum.GetValues(typeof(VarType)))
				{
					Array.Resize(ref varTypes, varTypes.Length + 1);
					varTypes[varTypes.Length - 1] = (VarType)type;
				}
			}

			int index = -1;
			List<VariableDescription> varListCur = null;

			// An activity without a Variables property contributes only through the walk over
			// siblings and containers.
			PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
			if (propertyInfo != null)
			{
				varListCur = (List<VariableDescription>)propertyInfo.GetValue(act, null);
				// varIndex -1 takes the whole own list; otherwise only entries before varIndex
				// count, and 0 gives none.
				index = varIndex == -1 ? varListCur.Count - 1 : varIndex - 1;
			}

			if (index > -1)
			{
				// Newest first, keeping the first occurrence of each name, so a later declaration
				// hides an earlier one with the same name.
				for (int i = index; i >= 0; i--)
				{
					if (Array.IndexOf(varTypes, varListCur[i].Variable_Type) != -1)
					{
						bool alreadyAdded = false;
						foreach (VariableDescription vdAdded in varList)
						{
							if(vdAdded.Variable_Name.Equals(varListCur[i].Variable_Name))
							{
								alreadyAdded = true;
								break;
							}
						}
						if (!alreadyAdded)
						{
							varList.Add(varListCur[i]);
						}
					}
				}

			}
			// act must have a parent.
			int prevIndex = act.Parent.Activities.IndexOf(act) - 1;
			FindUniqueVars(act.Parent, prevIndex, varTypes, ref varList);

			return varList;
		}

		/// <summary>
		/// At each level, only the Variables of earlier enabled siblings are read; a container's
		/// own list is never read here. Nearer results are already in varList, so they win name
		/// clashes. Recursion ends at a container with no parent.
		/// </summary>
		private static void FindUniqueVars(CompositeActivity activity, int startIndex, VarType[] varTypes, ref List<VariableDescription> varList)
		{
			for (int i = startIndex; i >= 0; i--)
			{
				Activity act = activity.Activities[i];
				if (act.Enabled)
				{
					PropertyInfo propertyInfo = act.GetType().GetProperty("Variables");
					if (propertyInfo != null)
					{
						List<VariableDescription> varListCur = (List<VariableDescription>)propertyInfo.GetValue(act, null);
						if (varListCur.Count > 0)
						{
							for (int j = varListCur.Count - 1; j >= 0; j--)
							{
								if (Array.IndexOf(varTypes, varListCur[j].Variable_Type) != -1)
								{
									bool alreadyAdded = false;
									foreach (VariableDescription varDef in varList)
									{
										if (varDef.Variable_Name.Equals(varListCur[j].Variable_Name))
										{
											alreadyAdded = true;
											break;
										}
									}
									if (!alreadyAdded)
									{
										varList.Add(varListCur[j]);
									}
								}
							}
						}
					}
				}
			}
			if (activity.Parent != null)
			{
				int index = activity.Parent.Activities.IndexOf(activity) - 1;
				FindUniqueVars(activity.Parent, index, varTypes, ref varList);
			}
		}

		/// <summary>
		/// An empty or null fileName is returned unchanged.
		/// </summary>
		public static string GenerateSuffixBasedFileName(Activity activity, string fileName, string fileSuffix)
		{
			if (string.IsNullOrEmpty(fileName))
			{
				return fileName;
			}
			if (!string.IsNullOrEmpty(fileSuffix))
			{
				// The suffix is a runtime macro expression, so it may reference variables;
				// evaluation errors propagate to the caller.
				fileSuffix = EvaluateMacroExpression(activity, fileSuffix);
				string err;
				// check if there are some unsupported characters
				if (ContainsInvalidFileNameChars("File suffix", fileSuffix, out err))
				{
					throw new Exception(err);
				}
			}

			// Example: "out\report.csv" with a suffix evaluating to "_1" gives "out\report_1.csv".
			// A bare name has an empty directory, and Path.Combine then returns the new name
			// alone.
			return Path.Combine(Path.GetDirectoryName(fileName), Path.GetFileNameWithoutExtension(fileName) + fileSuffix + Path.GetExtension(fileName));
		}

		public static DataTable GlobalVarList()
		{
			DataTable binds = null;

			// Reads the non-public static GlobalBinds property by reflection; when it is missing
			// or returns null, the table is built by BindVariables instead.
			PropertyInfo prop = typeof(GlobalVariablesContents).GetProperty("GlobalBinds", BindingFlags.NonPublic | BindingFlags.Static);
			if (prop != null)
			{
				binds = (DataTable)prop.GetValue(null, null);
			}
			if (binds == null)
			{
				binds = BindVariables.GetBindVariableTable(null);
			}

			// Remove unsupported variable types
			if (binds != null && binds.Rows.Count > 1)
			{
				// This filter runs only when the table has more than one row, so a single row of
				// an excluded type stays. The loop runs backwards so RemoveAt does not skip rows.
				for (int i = binds.Rows.Count - 1; i >= 0; i--)
				{
					// The DataTypeString cell must hold a string or this cast throws.
					string dataType = (string)binds.Rows[i]["DataTypeString"];
					if (dataType.Equals("Binary") || dataType.Equals("Object") || dataType.Equals("Guid"))
					{
						binds.Rows.RemoveAt(i);
					}
				}
			}

			return binds;
		}

		/// <summary>
		/// Rebuilds the global table on each call and compares names ordinally.
		/// </summary>
		public static bool IsGlobal(string varName)
		{
			foreach (DataRow row in BindVariableCheck.GlobalVarList().Rows)
			{
				if (((string)row["Name"]).Equals(varName))
				{
					return true;
				}
			}
			return false;
		}

		public static VarType ToVarType(DbType dbType)
		{
			// Any DbType not listed below, for example Guid or Binary, maps to String.
			VarType retVal = VarType.String;

			switch (dbType)
			{
				case DbType.AnsiString:
				case DbType.String:
				case DbType.AnsiStringFixedLength:
				case DbType.StringFixedLength:
					retVal = VarType.String;
					break;
				case DbType.Currency:
				case DbType.Decimal:
				case DbType.Double:
				case DbType.Int16:
				case DbType.Int32:
				case DbType.Int64:
				case DbType.SByte:
				case DbType.Single:
				case DbType.UInt16:
				case DbType.UInt32:
				case DbType.UInt64:
				case DbType.VarNumeric:
					retVal = VarType.Number;
					break;
				case DbType.Date:
				case DbType.DateTime:
				case DbType.Time:
					retVal = VarType.DateTime;
					break;
				case DbType.Boolean:
					retVal = VarType.Boolean;
					break;
			}

			return retVal;
		}

		/// <summary>
		/// Returns the activity itself or its nearest ancestor of the script root type in the
		/// signature, or null when the walk reaches the root without one.
		/// </summary>
		public static ToadAutomationScript GetToadAutomationScript(Activity activity)
		{
			if (activity is ToadAutomationScript)
			{
				return (ToadAutomationScript)activity;
			}
			else if (activity.Parent != null)
			{
				return GetToadAutomationScript(activity.Parent);
			}
			return null;
		}

		/// <summary>
		/// Looks only at direct children of the script root. The lookup result is used directly, so
		/// an activity outside any script root throws NullReferenceException.
		/// </summary>
		public static DefaultDescriptionActivity GetDefaultDescriptionActivity(Activity activity)
		{
			foreach (Activity a in GetToadAutomationScript(activity).Activities)
			{
				if (a is DefaultDescriptionActivity)
				{
					return (DefaultDescriptionActivity)a;
				}
			}
			return null;
		}

		/// <summary>
		/// Searches fault-handler containers under the script root for a handler named
		/// ExceptionHandler and returns the first email activity directly inside it, or null.
		/// </summary>
		public static SendEmailActivity GetExceptionEmailActivity(Activity activity)
		{
			foreach (Activity a in GetToadAutomationScript(activity).Activities)
			{
				if (a is System.Workflow.ComponentModel.FaultHandlersActivity)
				{
					System.Workflow.ComponentModel.FaultHandlersActivity fha = (System.Workflow.ComponentModel.FaultHandlersActivity)a;
					// The named activity must be a FaultHandlerActivity or the cast throws; if it
					// is absent, fh is null and the loop below throws.
					System.Workflow.ComponentModel.FaultHandlerActivity fh = (System.Workflow.ComponentModel.FaultHandlerActivity)fha.GetActivityByName("ExceptionHandler");
					foreach (Activity emailActivity in fh.Activities)
					{
						if (emailActivity is SendEmailActivity)
						{
							return (SendEmailActivity)emailActivity;
						}
					}
				}
			}
			return null;
		}

		public static string BindWarningString(List<string> bindvars)
		{
			// Uses the SQL label; ExprBindWarningString uses the expression label.
			return BindWarningString(bindvars, "SQL");
		}

		public static string ExprBindWarningString(List<string> bindvars)
		{
			return BindWarningString(bindvars, "expression");
		}

		private static string BindWarningString(List<string> bindvars, string type)
		{
			StringBuilder result = new StringBuilder();
			// A header line, then one name per line with no trailing newline.
			result.Append(Global.GetString(typeof(BindVariableCheck), "Toad has detected some symbols within the {0} indicating you might be using bind variables. Please define the following variable(s):", type));
			foreach (string s in bindvars)
			{
				result.AppendLine();
				result.Append(s);
			}
			return result.ToString();
		}

		public static string ObsoleteBindWarningString(List<string> bindvars)
		{
			StringBuilder result = new StringBuilder();
			// Three header lines, then the names, in the same layout as BindWarningString.
			result.AppendLine(Global.GetString(typeof(BindVariableCheck), "Toad has detected some symbols within the expression indicating you might be using bind variables."));
			result.AppendLine(Global.GetString(typeof(BindVariableCheck), "Please make sure the following variables are enclosed in hash characters (#variable#)."));
			result.Append(Global.GetString(typeof(BindVariableCheck), "Additionally enclose them in single quotes if variables represent character value ('#variable#'):"));
			foreach (string s in bindvars)
			{
				result.AppendLine();
				result.Append(s);
			}
			return result.ToString();
		}

		public static string VarsUnassignedString(List<string> bindvars)
		{
			StringBuilder result = new StringBuilder();
			// Unlike the other messages, this header is fixed text and does not go through
			// Global.GetString.
			result.Append("The following variables are not assigned values:");
			foreach (string s in bindvars)
			{
				result.AppendLine();
				result.Append(s);
			}
			return result.ToString();
		}

		/// <summary>
		/// Returns true, with a message, when text contains a character from
		/// Path.GetInvalidFileNameChars.
		/// </summary>
		public static bool ContainsInvalidFileNameChars(PropertyInfo propInfo, string text, out string message)
		{
			message = string.Empty;
			// No property means nothing to check, so the result is false.
			if (propInfo == null)
				return false;

			string fieldName = string.Empty;
			Attribute attr = Attribute.GetCustomAttribute(propInfo, typeof(System.ComponentModel.BrowsableAttribute));
			// Only an explicit Browsable(true) attribute sets a label; other properties keep an
			// empty label, and the check still runs with a message starting at the fixed text.
			if (attr != null && ((BrowsableAttribute)attr).Equals(BrowsableAttribute.Yes))
			{
				// hide properties with no DisplayName attribute as they are not meant to be visible
				attr = Attribute.GetCustomAttribute(propInfo, typeof(System.ComponentModel.DisplayNameAttribute));
				fieldName = attr != null ? ((DisplayNameAttribute)attr).DisplayName : propInfo.Name;
				// A browsable property whose DisplayName is empty is not checked.
				if (string.IsNullOrEmpty(fieldName))
					return false;
			}

			// Text with #name# references is skipped, since its final characters are known only
			// after substitution.
			if (VariableNameList(text).Count == 0)
			{
				int index = text.IndexOfAny(Path.GetInvalidFileNameChars());
				if (index > -1)
				{
					// Only the first offending character is reported.
					message = fieldName + Global.GetString(typeof(BindVariableCheck), " contains characters that are not allowed in file name: ") + string.Format("'{0}'", text[index]);
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Same check as the overload above, with the caller supplying the label.
		/// </summary>
		public static bool ContainsInvalidFileNameChars(string displayName, string text, out string message)
		{
			message = string.Empty;
			if (VariableNameList(text).Count == 0)
			{
				int index = text.IndexOfAny(Path.GetInvalidFileNameChars());
				if (index > -1)
				{
					message = displayName + Global.GetString(typeof(BindVariableCheck), " contains characters that are not allowed in file name: ") + string.Format("'{0}'", text[index]);
					return true;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// The result polarity is the reverse of ContainsInvalidFileNameChars: true means the text
		/// is acceptable, and false with a message means it holds a character from
		/// Path.GetInvalidPathChars. A null property gives true.
		/// </summary>
		public static bool ContainsInvalidPathChars(PropertyInfo propInfo, string text, out string message)
		{
			message = string.Empty;
			if (propInfo == null)
				return true;

			string fieldName = string.Empty;
			Attribute attr = Attribute.GetCustomAttribute(propInfo, typeof(System.ComponentModel.BrowsableAttribute));
			if (attr != null && ((BrowsableAttribute)attr).Equals(BrowsableAttribute.Yes))
			{
				// hide properties with no DisplayName attribute as they are not meant to be visible
				attr = Attribute.GetCustomAttribute(propInfo, typeof(System.ComponentModel.DisplayNameAttribute));
				fieldName = attr != null ? ((DisplayNameAttribute)attr).DisplayName : propInfo.Name;
				// A browsable property whose DisplayName is empty counts as acceptable.
				if (string.IsNullOrEmpty(fieldName))
					return true;
			}

			if (VariableNameList(text).Count == 0)
			{
				// Path.GetInvalidPathChars excludes directory separators, so a backslash passes
				// here though it fails the file-name check.
				int index = text.IndexOfAny(Path.GetInvalidPathChars());
				if (index > -1)
				{
					message = fieldName + Global.GetString(typeof(BindVariableCheck), " contains characters that are not allowed in folder name: ") + string.Format("'{0}'", text[index]);
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Same polarity and check as the overload above, with the caller supplying the label.
		/// </summary>
		public static bool ContainsInvalidPathChars(string displayName, string text, out string message)
		{
			message = string.Empty;
			if (VariableNameList(text).Count == 0)
			{
				int index = text.IndexOfAny(Path.GetInvalidPathChars());
				if (index > -1)
				{
					message = displayName + Global.GetString(typeof(BindVariableCheck), " contains characters that are not allowed in folder name: ") + string.Format("'{0}'", text[index]);
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Returns SQL from xml when that is already SQL, from embedded XML content, from the file
		/// at sqlScript, or sqlScript itself when it is SQL text; otherwise an empty string.
		/// </summary>
		public static string GetSql(string sqlScript, string xml)
		{
			string sql = string.Empty;

			string ext = string.Empty;
			bool xmlFormat = false;

			// xml that is SQL text and carries neither XML marker is returned as is.
			if (ToadFile.IsSql(xml) && !xml.Contains("<?xml version=") &&
				!xml.Contains("<Quest.Toad.ImportExport.ExportEngine>"))
			{
				return xml;
			}

			// An exception during detection is swallowed, leaving ext empty or as set, so such
			// input falls into the default branch.
			try
			{
				if (ToadFile.UseEmbeddedSql &&
					(xml.Contains("<?xml version=") || xml.Contains("<Quest.Toad.ImportExport.ExportEngine>")))
				{
					xmlFormat = true;
					// AdapterSQL is tested before SQL because it contains SQL; any other XML
					// mentioning SQL is then read as the .TPG layout.
					if (xml.Contains("AdapterSQL"))
					{
						ext = ".TDR";
					}
					else if (xml.Contains("SQL"))
					{
						ext = ".TPG";
					}
					else if (xml.Contains("<Quest.Toad.ImportExport.ExportEngine>"))
					{
						ext = ".TXP";
					}
					else if (xml.Contains("<ImportDataList>"))
					{
						ext = ".TIM";
					}
				}
				else if (ToadFile.UseEmbeddedSql && !string.IsNullOrEmpty(xml))
				{
					// In embedded mode, non-XML content that is not SQL gives an empty result.
					return sql;
				}
				else if (File.Exists(sqlScript))
				{
					// The extension is uppercased so the matching below ignores letter case.
					ext = Path.GetExtension(sqlScript).ToUpper();
				}
				else if (!ToadFile.UseEmbeddedSql && !File.Exists(sqlScript))
				{
					// With embedded mode off and no file, there is nothing to read. With embedded
					// mode on, empty xml and no file, ext stays empty and the default branch
					// decides.
					return sql;
				}
			}
			catch
			{
				// nothing
			}

			switch (ext)
			{
				case ".SQL":
					EditorSettings settings = EditorSettings.Instance;
					if (settings != null)
					{
						// The editor's configured encoding is used, but with detection enabled a
						// byte order mark in the file takes precedence.
						Encoding enc = settings.Encoding;
						using (StreamReader sr = new StreamReader(sqlScript, enc, true))
						{
							sql = sr.ReadToEnd();
						}
					}
					else
					{
						// Without editor settings, the encoding comes from a byte order mark,
						// otherwise UTF-8.
						using (StreamReader sr = new StreamReader(sqlScript, true))
						{
							sql = sr.ReadToEnd();
						}
					}
					break;
				case ".TEF":
					sql = ToadEditorFormat.ReadFile(sqlScript);
					break;
				case ".TSM":
					sql = SqlBuilder.ExtractSqlFromTsmFile(sqlScript);
					break;
				case ".TPG":
					DataSet ds = new DataSet();
					if (xmlFormat)
					{
						// The embedded XML is read as UTF-8 bytes, so characters outside ASCII
						// are kept.
						byte[] buffer = System.Text.Encoding.UTF8.GetBytes(xml);
						MemoryStream stream = new MemoryStream(buffer);
						ds.ReadXml(stream);
					}
					else
					{
						ds.ReadXml(sqlScript);
					}
					// The SQL is stored in the first table's "SQL" extended property.
					DataTable tbl = ds.Tables[0];
					sql = (string)tbl.ExtendedProperties["SQL"];
					break;
				case ".TDR":
					DataSet tdrDataSet = new DataSet();
					if (xmlFormat)
					{
						byte[] buffer = System.Text.Encoding.UTF8.GetBytes(xml);
						MemoryStream stream = new MemoryStream(buffer);
						tdrDataSet.ReadXml(stream);
					}
					else
					{
						tdrDataSet.ReadXml(sqlScript);
					}
					DataTable tdrTable = tdrDataSet.Tables[0];
					// This layout keeps its SQL under the "AdapterSQL" extended property.
					sql = (string)tdrTable.ExtendedProperties["AdapterSQL"];
					break;
				case ".TXP":
				case ".TIM":
					XmlDocument xd = new XmlDocument();
					// With no resolver, external resources such as DTDs or entities referenced by
					// the document are not fetched while loading.
					xd.XmlResolver = null;
					if (xmlFormat)
					{
						xd.LoadXml(xml);
					}
					else
					{
						xd.Load(sqlScript);
					}
					// Takes the first Queries element anywhere in the document, else the first
					// QueryFiles; with neither, the result stays empty.
					XmlNode node = xd.SelectSingleNode("//Queries");
					if (node == null)
						node = xd.SelectSingleNode("//QueryFiles");
					if (node != null)
					{
						foreach (XmlNode child in node.ChildNodes)
						{
							switch (child.Name)
							{
								// A Query element's SQL is the text of its first child node.
								case "Query":
									// Inline queries and query files are joined with no
									// separator.
									sql += child.ChildNodes[0].InnerText;
									break;
								case "QueryFile":
									// Each QueryFile names its file in the FilePath attribute, and
									// the file is read according to its own extension.
									XmlNode attr = child.Attributes.GetNamedItem("FilePath");
									string path = attr.Value;
									String fileExt = Path.GetExtension(path).ToUpper();
									switch (fileExt)
									{
										case ".SQL":
											// Nested .SQL files are read with StreamReader's
											// default encoding detection, not the editor's
											// encoding used for a top-level .SQL file.
											using (StreamReader sr = new StreamReader(attr.Value))
											{
												sql += sr.ReadToEnd();
											}
											break;
										case ".TEF":
											sql += ToadEditorFormat.ReadFile(attr.Value);
											break;
										case ".TSM":
											sql += SqlBuilder.ExtractSqlFromTsmFile(attr.Value);
											break;
										default:
											using (StreamReader sr = new StreamReader(attr.Value))
											{
												sql += sr.ReadToEnd();
											}
											break;
									}
									break;
								default:
									break;
							}
						}
					}
					break;
				default: // no extension or invalid ext, let's check if sqlScript contains valid Sql
					// sqlScript counts as literal SQL when it parses as SQL and is not an existing
					// file; an existing file with any other extension is read whole, and otherwise
					// the result stays empty.
					if (ToadFile.IsSql(sqlScript) && !File.Exists(sqlScript))
						return sqlScript;
					else if (File.Exists(sqlScript))
					{
						using (StreamReader sr = new StreamReader(sqlScript))
						{
							sql = sr.ReadToEnd();
						}
					}
					break;
			}
			return sql;
		}
		#endregion
	}
}
