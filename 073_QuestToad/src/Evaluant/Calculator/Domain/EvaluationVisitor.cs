/*
 * Evaluates a parsed expression tree by double dispatch: each node's Accept calls back the
 * matching Visit overload, which computes the node's value from its children and leaves it in the
 * shared Result field for Evaluate to read back at once. Parameters and functions are first
 * offered to the EvaluateParameter and EvaluateFunction handlers. Functions the handler leaves
 * unresolved fall to a built-in library, and aggregate names feed per-column entries in
 * Accumulators.AccumulatorDictionary. The helpers coerce loosely: empty text counts as null,
 * numeric text counts as a number, and arithmetic works in decimal.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using Quest.Toad.DataCleansing;

namespace Evaluant.Calculator.Domain
{
    /// <summary>
    /// Walks an expression tree and leaves each node's value in Result. Functions are matched
    /// case-insensitively: those the cleansing rules are built from (NVL, IN, BETWEEN, BeginsWith,
    /// EndsWith, Contains), the math, string and date functions of the expression editor, and the
    /// aggregates, called as Func(value,'key'), which feed the accumulator of that key.
    /// </summary>
    public class EvaluationVisitor : LogicalExpressionVisitor
    {
        /// <summary>
        /// Numbers are parsed and turned into text with the invariant culture, so the decimal point
        /// is always '.'; string comparisons and case-insensitive matching below still use the
        /// current culture.
        /// </summary>
        private static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// Holds the value of the node visited last; every Visit overwrites it, so a caller must
        /// read it before visiting another node.
        /// </summary>
        public object Result;

        public event EvaluateFunctionHandler EvaluateFunction;
        public event EvaluateParameterHandler EvaluateParameter;

        /// <summary>
        /// Copies Result out at once, because the next visit overwrites the field.
        /// </summary>
        private object Evaluate(LogicalExpression expression)
        {
            expression.Accept(this);
            return Result;
        }

        public override void Visit(LogicalExpression expression)
        {
            // Only the concrete node types have their own overloads here; a node that reaches this
            // base overload cannot be evaluated.
            throw new EvaluationException("The method or operation is not implemented.");
        }

        public override void Visit(BinaryExpresssion expression)
        {
            // Both sides are evaluated before the operator is looked at, so And and Or do not
            // short-circuit, and an exception on the right side surfaces even when the left
            // already decides the answer.
            object left = Evaluate(expression.LeftExpression);
            object right = Evaluate(expression.RightExpression);
            switch (expression.Type)
            {
                case BinaryExpressionType.And: Result = Convert.ToBoolean(left) && Convert.ToBoolean(right); break;
                case BinaryExpressionType.Or: Result = Convert.ToBoolean(left) || Convert.ToBoolean(right); break;
                // All comparisons go through Compare, so 10 = '10' is true because both read as
                // numbers, and a null operand sorts below any value.
                case BinaryExpressionType.Equal: Result = Compare(left, right) == 0; break;
                case BinaryExpressionType.NotEqual: Result = Compare(left, right) != 0; break;
                case BinaryExpressionType.Greater: Result = Compare(left, right) > 0; break;
                case BinaryExpressionType.GreaterOrEqual: Result = Compare(left, right) >= 0; break;
                case BinaryExpressionType.Lesser: Result = Compare(left, right) < 0; break;
                case BinaryExpressionType.LesserOrEqual: Result = Compare(left, right) <= 0; break;
                // Numeric text is added as a number: '2' + '3' gives 5, while 'a' + 1 gives a1.
                case BinaryExpressionType.Plus:
                    // Text that isn't a number is joined.
                    Result = IsNumber(left) && IsNumber(right) ? (object)(Num(left) + Num(right)) : Convert.ToString(left, invariant) + Convert.ToString(right, invariant);
                    break;
                // Num turns a null or empty operand into 0 and returns decimal, so even two
                // integers give a decimal; a zero divisor throws DivideByZeroException.
                case BinaryExpressionType.Minus: Result = Num(left) - Num(right); break;
                case BinaryExpressionType.Times: Result = Num(left) * Num(right); break;
                case BinaryExpressionType.Div: Result = Num(left) / Num(right); break;
                case BinaryExpressionType.Modulo: Result = Num(left) % Num(right); break;
                // Math.Pow has no decimal overload, so Pow alone among the operators returns a
                // double.
                case BinaryExpressionType.Pow: Result = Math.Pow(Dbl(left), Dbl(right)); break;
            }
        }

        public override void Visit(UnaryExpression expression)
        {
            object value = Evaluate(expression.Expression);
            // Every type other than Not is taken as negation, which returns a decimal.
            Result = expression.Type == UnaryExpressionType.Not ? (object)!Convert.ToBoolean(value) : -Num(value);
        }

        public override void Visit(Value expression)
        {
            switch (expression.Type)
            {
                case ValueType.Boolean: Result = Boolean.Parse(expression.Text); break;
                // The first and last characters, the # delimiters, are dropped before parsing with
                // the current culture's date format.
                case ValueType.DateTime: Result = DateTime.Parse(expression.Text.Substring(1, expression.Text.Length - 2)); break;
                // Float literals become decimal, to match the decimal arithmetic above; Integer
                // literals become Int32.
                case ValueType.Float: Result = decimal.Parse(expression.Text, NumberStyles.Float, invariant); break;
                case ValueType.Integer: Result = Int32.Parse(expression.Text, invariant); break;
                case ValueType.String: Result = expression.Text; break;
            }
        }

        public override void Visit(Parameter parameter)
        {
            // A fresh ParameterArgs per lookup: with no handler, or one that leaves Result unset,
            // the value is null, which later reads as 0 or empty text.
            ParameterArgs args = new ParameterArgs();
            if (EvaluateParameter != null)
                EvaluateParameter(parameter.Name, args);
            Result = args.Result;
        }

        public override void Visit(Function function)
        {
            // All arguments are evaluated before the function is chosen, so If computes both
            // branches.
            object[] a = function.Expressions.Select(e => Evaluate(e)).ToArray();
            FunctionArgs functionArgs = new FunctionArgs();
            functionArgs.Parameters = a;
            // The handler sees every name first and can override a built-in; only a non-null
            // Result counts as handled.
            if (EvaluateFunction != null)
                EvaluateFunction(function.Identifier, functionArgs);
            if (functionArgs.Result != null)
            {
                Result = functionArgs.Result;
                return;
            }
            // Lower-casing the name makes the built-ins case-insensitive.
            string name = function.Identifier.ToLowerInvariant();
            // A trailing literal 'Not', in any case, sets a flag that the cleansing rules combine
            // with their result through != not, which flips it.
            bool not = a.Length > 0 && "Not".Equals(a[a.Length - 1] as string, StringComparison.OrdinalIgnoreCase);
            switch (name)
            {
                // rules of the cleansing filters; a last argument 'Not' negates them
                case "nvl": Result = IsNull(a[0]) ? (a.Length > 1 ? a[1] : null) : a[0]; break;
                // The second argument is one comma-separated list; each item is trimmed of spaces
                // and single quotes and matched exactly against the trimmed first argument:
                // In('B', 'A, B, C') is true, and with a third argument 'Not' it is false.
                case "in":
                    Result = Convert.ToString(a[1], invariant).Split(',').Select(s => s.Trim().Trim('\'')).Contains(Str(a[0]).Trim()) != not;
                    break;
                // Both ends are inclusive: Between(5, 1, 5) is true, since Compare gives 0 at the
                // upper bound.
                case "between": Result = (Compare(a[0], a[1]) >= 0 && Compare(a[0], a[2]) <= 0) != not; break;
                // An empty second argument always matches here, and for EndsWith and Contains too.
                case "beginswith": Result = Str(a[0]).StartsWith(Str(a[1]), StringComparison.CurrentCultureIgnoreCase) != not; break;
                case "endswith": Result = Str(a[0]).EndsWith(Str(a[1]), StringComparison.CurrentCultureIgnoreCase) != not; break;
                case "contains": Result = Str(a[0]).IndexOf(Str(a[1]), StringComparison.CurrentCultureIgnoreCase) >= 0 != not; break;
                case "if": Result = Convert.ToBoolean(a[0]) ? a[1] : a[2]; break;
                // math
                case "abs": Result = Math.Abs(Num(a[0])); break;
                case "atan": Result = Math.Atan(Dbl(a[0])); break;
                case "ceiling": Result = Math.Ceiling(Num(a[0])); break;
                case "cos": Result = Math.Cos(Dbl(a[0])); break;
                case "cosh": Result = Math.Cosh(Dbl(a[0])); break;
                case "exp": Result = Math.Exp(Dbl(a[0])); break;
                case "floor": Result = Math.Floor(Num(a[0])); break;
                // Convert.ToInt64 rounds a fractional decimal to the nearest integer before
                // formatting it as upper-case hex: 255 gives FF.
                case "hex": Result = Convert.ToInt64(Num(a[0])).ToString("X"); break;
                // Max and Min return the argument as passed, not a converted number; on a tie they
                // return the first one.
                case "max": Result = Compare(a[0], a[1]) >= 0 ? a[0] : a[1]; break;
                case "min": Result = Compare(a[0], a[1]) <= 0 ? a[0] : a[1]; break;
                case "mod": Result = Num(a[0]) % Num(a[1]); break;
                case "power": Result = Math.Pow(Dbl(a[0]), Dbl(a[1])); break;
                // Midpoints round away from zero, so Round(2.5) is 3 and Round(-2.5) is -3; the
                // optional second argument is the number of decimals.
                case "round": Result = Math.Round(Num(a[0]), a.Length > 1 ? (int)Num(a[1]) : 0, MidpointRounding.AwayFromZero); break;
                case "sign": Result = Math.Sign(Num(a[0])); break;
                case "sin": Result = Math.Sin(Dbl(a[0])); break;
                case "sinh": Result = Math.Sinh(Dbl(a[0])); break;
                case "sqrt": Result = Math.Sqrt(Dbl(a[0])); break;
                case "tan": Result = Math.Tan(Dbl(a[0])); break;
                case "tanh": Result = Math.Tanh(Dbl(a[0])); break;
                case "trunc":
                    // Scales, drops the fraction, scales back: Trunc(3.456, 2) goes 345.6, 345,
                    // 3.45; a count of -2 gives scale 0.01, so Trunc(1234, -2) is 1200.
                    decimal scale = (decimal)Math.Pow(10, a.Length > 1 ? (int)Num(a[1]) : 0);
                    Result = Math.Truncate(Num(a[0]) * scale) / scale;
                    break;
                // strings
                case "ascii": Result = Str(a[0]).Length > 0 ? (int)Str(a[0])[0] : 0; break;
                case "chr": Result = ((char)(int)Num(a[0])).ToString(); break;
                case "concat": Result = string.Concat(a.Select(Str).ToArray()); break;
                // Lower-casing first matters because ToTitleCase leaves all-capital words alone;
                // this way 'ABC DEF' becomes 'Abc Def'.
                case "initcap": Result = CultureInfo.CurrentCulture.TextInfo.ToTitleCase(Str(a[0]).ToLower()); break;
                case "instr":
                    // Start and result are 1-based; at begins one before the start, so the first
                    // search begins at the start itself.
                    int start = a.Length > 2 ? (int)Num(a[2]) - 1 : 0, occurrence = a.Length > 3 ? (int)Num(a[3]) : 1, at = start - 1;
                    // Each pass searches past the previous hit: Instr('banana', 'an', 1, 2) finds
                    // 1, then 3, and gives 4; a missing occurrence leaves -1 and gives 0.
                    for (int i = 0; i < occurrence && (at = Str(a[0]).IndexOf(Str(a[1]), at + 1, StringComparison.Ordinal)) >= 0; i++) ;
                    Result = at + 1;
                    break;
                case "length": Result = Str(a[0]).Length; break;
                case "lower": Result = Str(a[0]).ToLower(); break;
                case "upper": Result = Str(a[0]).ToUpper(); break;
                // A second argument is a set of characters, not a prefix: LTrim('xxyab', 'xy')
                // gives 'ab'.
                case "ltrim": Result = a.Length > 1 ? Str(a[0]).TrimStart(Str(a[1]).ToCharArray()) : Str(a[0]).TrimStart(); break;
                case "rtrim": Result = a.Length > 1 ? Str(a[0]).TrimEnd(Str(a[1]).ToCharArray()) : Str(a[0]).TrimEnd(); break;
                case "removeprefix": Result = Str(a[0]).StartsWith(Str(a[1])) ? Str(a[0]).Substring(Str(a[1]).Length) : Str(a[0]); break;
                case "removesuffix": Result = Str(a[0]).EndsWith(Str(a[1])) ? Str(a[0]).Substring(0, Str(a[0]).Length - Str(a[1]).Length) : Str(a[0]); break;
                // An empty search text returns the input unchanged, since String.Replace throws on
                // an empty old value; without a third argument, the matches are deleted.
                case "replace": Result = Str(a[1]).Length == 0 ? Str(a[0]) : Str(a[0]).Replace(Str(a[1]), a.Length > 2 ? Str(a[2]) : string.Empty); break;
                case "substr":
                    // The start is 1-based and clamped to the first character, and the length is
                    // clipped to what remains: Substr('abcdef', 3, 2) gives 'cd', and a start past
                    // the end gives empty text.
                    int from = Math.Max((int)Num(a[1]) - 1, 0);
                    string text = Str(a[0]);
                    Result = from >= text.Length ? string.Empty : a.Length > 2 ? text.Substring(from, Math.Min((int)Num(a[2]), text.Length - from)) : text.Substring(from);
                    break;
                // Numbers and dates take the second argument as a .NET format string in the
                // current culture.
                case "tochar": Result = a[0] is IFormattable ? ((IFormattable)a[0]).ToString(Str(a[1]), CultureInfo.CurrentCulture) : Str(a[0]); break;
                // dates
                case "now": Result = DateTime.Now; break;
                case "todate": Result = a[0] is DateTime ? a[0] : DateTime.Parse(Str(a[0])); break;
                case "addmonths": Result = Date(a[0]).AddMonths((int)Num(a[1])); break;
                case "dayofweek": Result = Date(a[0]).DayOfWeek.ToString(); break;
                case "dayofyear": Result = Date(a[0]).DayOfYear; break;
                // The first of the month, plus one month, minus one day, gives the month's last
                // day whatever its length.
                case "lastday": Result = new DateTime(Date(a[0]).Year, Date(a[0]).Month, 1).AddMonths(1).AddDays(-1); break;
                case "monthsbetween": Result = Date(a[0]).MonthsBetween(Date(a[0]), Date(a[1])); break;
                case "nextday": Result = a.Length > 1 ? Date(a[0]).NextDay(Str(a[1])) : Date(a[0]).AddDays(1); break;
                case "tomonth": Result = Date(a[0]).ToMonth(); break;
                case "toqtr": Result = Date(a[0]).ToQtr(); break;
                case "toyear": Result = Date(a[0]).ToYear(); break;
                default:
                    // An aggregate is recognised by its prefix and takes exactly the value and a
                    // key; it accumulates as a side effect, and the call evaluates to its key.
                    if (a.Length == 2 && IsAggregate(function.Identifier))
                    {
                        Accumulate(function.Identifier, a[0], Str(a[1]));
                        Result = a[1];
                        break;
                    }
                    throw new EvaluationException("Function not found: " + function.Identifier);
            }
        }

        private static bool IsAggregate(string name)
        {
            // Matching is by prefix and ignores case, so names such as CountNull, CountDistinct or
            // ColMax qualify.
            return new[] { "Avg", "ColM", "Count", "Cume", "Sum", "GeometricMean", "Var", "StdDev", "Median", "Mode", "Rank", "Percentile", "Moving" }
                .Any(p => name.StartsWith(p, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Adds a row's value to the accumulator CheckAccumlator made for the current column and key,
        /// in the form the engine reads it back: Total and Count per function, every value in valueList.
        /// </summary>
        private static void Accumulate(string function, object value, string key)
        {
            // Keys are scoped to the current column, so the same key in two columns keeps separate
            // totals.
            key = Accumulators.CurrentColumn + "*" + key;
            if (!Accumulators.AccumulatorDictionary.Contains(key))
                Accumulators.AccumulatorDictionary.Add(key, new Accumulators.Accumulator(Accumulators.CurrentColumn, string.Empty, key, 0));
            Accumulators.Accumulator acc = (Accumulators.Accumulator)Accumulators.AccumulatorDictionary[key];
            // The function name is overwritten on every call, so the latest call for a key is the
            // one stored.
            acc.Function = function;
            bool isNull = IsNull(value);
            switch (function)
            {
                // Count grows for every row, null or not; only the Total increment is under the
                // if.
                case "CountNull": if (isNull) acc.Total++; acc.Count++; break;
                case "CountNonNull": if (!isNull) acc.Total++; acc.Count++; break;
                case "Count": acc.Total++; acc.Count++; break;
                default:
                    if (isNull)
                        break;
                    // Null and empty values never reach here; the rest are converted to double for
                    // the statistics.
                    double v = Dbl(value);
                    acc.valueList.Add(v);
                    acc.Count++;
                    // CountDistinct, ColMax and ColMin are recomputed from the whole list;
                    // GeometricMean keeps a running product seeded by the first value, so 2 then 8
                    // gives 16; other names add to a running sum.
                    if (function == "CountDistinct")
                        acc.Total = acc.valueList.Distinct().Count();
                    else if (function == "ColMax")
                        acc.Total = acc.valueList.Max();
                    else if (function == "ColMin")
                        acc.Total = acc.valueList.Min();
                    else if (function == "GeometricMean")
                        acc.Total = acc.Count == 1 ? v : acc.Total * v;
                    else if (function.StartsWith("Var") || function.StartsWith("StdDev"))
                    {
                        // sum of the squared deviations from the mean, divided by n or n-1 on read
                        double mean = acc.valueList.Average();
                        // The mean shifts with every value, so the sum is redone over the whole
                        // list: for 1, 2, 3 the mean is 2 and Total is 1 + 0 + 1 = 2.
                        acc.Total = acc.valueList.Sum(x => (x - mean) * (x - mean));
                    }
                    else
                        acc.Total += v;
                    break;
            }
            // Writes the entry back; if Accumulator is a value type, the changes above were made
            // to a copy, and only this line stores them.
            Accumulators.AccumulatorDictionary[key] = acc;
        }

        private static bool IsNull(object value)
        {
            // Empty text counts as null, so NVL('', x) gives x and Num('') gives 0.
            return value == null || value is DBNull || (value is string && ((string)value).Length == 0);
        }

        private static bool IsNumber(object value)
        {
            decimal d;
            // Dates and booleans are excluded; anything whose invariant text parses as a decimal
            // counts, so ' 12 ' and '1e3' are numbers.
            return value != null && !(value is DateTime) && !(value is bool) && decimal.TryParse(Convert.ToString(value, invariant), NumberStyles.Float, invariant, out d);
        }

        private static decimal Num(object value)
        {
            // Text is parsed with the invariant culture; other values go through
            // Convert.ToDecimal.
            return IsNull(value) ? 0 : value is string ? decimal.Parse((string)value, NumberStyles.Float, invariant) : Convert.ToDecimal(value, invariant);
        }

        private static double Dbl(object value)
        {
            // Feeds the Math functions that have only double overloads.
            return (double)Num(value);
        }

        private static string Str(object value)
        {
            // Null becomes empty text, so string helpers never receive null.
            return Convert.ToString(value, invariant) ?? string.Empty;
        }

        private static DateTime Date(object value)
        {
            return value is DateTime ? (DateTime)value : DateTime.Parse(Str(value));
        }

        /// <summary>
        /// Numbers compare as numbers, dates as dates, anything else as text; null is least.
        /// </summary>
        private static int Compare(object left, object right)
        {
            // Null ranks lowest: two nulls compare equal, and Compare(null, 5) is 0 - 1 = -1.
            if (IsNull(left) || IsNull(right))
                return (IsNull(left) ? 0 : 1) - (IsNull(right) ? 0 : 1);
            if (IsNumber(left) && IsNumber(right))
                return Num(left).CompareTo(Num(right));
            // Once either side is a date, both sides are converted with Date.
            if (left is DateTime || right is DateTime)
                return Date(left).CompareTo(Date(right));
            if (left is bool || right is bool)
                return Convert.ToBoolean(left).CompareTo(Convert.ToBoolean(right));
            // Everything else, such as text against text, compares by the current culture's rules.
            return string.Compare(Str(left), Str(right), StringComparison.CurrentCulture);
        }
    }
}
