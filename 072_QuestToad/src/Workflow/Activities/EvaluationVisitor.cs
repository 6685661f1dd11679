/*
 * Evaluates a parsed expression tree to a single value by visiting its nodes bottom-up. Each Visit
 * overload computes its node's value and stores it in the inherited Result property, so a parent
 * reads a child's value right after calling Accept on that child. Literals become typed values,
 * and binary and unary operators combine the values of their operands. Function calls go first to
 * the optional EvaluateFunction callback and otherwise to a large built-in table of numeric,
 * string and date functions. Parameters resolve from the inherited Parameters table, where nested
 * Expression objects are evaluated with the same parameters and callbacks, and otherwise through
 * the EvaluateParameter callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using Quest.Toad.Util;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities {
    /// <summary>
    /// The visitor holds no value stack; Result is the one slot that passes values upward. Any
    /// Visit that evaluates more than one child must copy Result into a local after each child, or
    /// the next Accept overwrites it.
    /// </summary>
    public class EvaluationVisitor : LogicalExpressionVisitor {
        /// <summary>
        /// Parse settings for Float literals, fixed to a "." decimal separator so that literal text
        /// reads the same whatever the thread culture is.
        /// </summary>
        private System.Globalization.NumberFormatInfo numberFormatInfo;

        /// <summary>
        /// Only the decimal separator is changed; every other NumberFormatInfo setting keeps its
        /// invariant default.
        /// </summary>
        public EvaluationVisitor()
            : base() {
            numberFormatInfo = new System.Globalization.NumberFormatInfo();
            // With this separator "2.5" parses as 2.5 even where the current culture writes
            // decimals with a comma.
            numberFormatInfo.NumberDecimalSeparator = ".";
        }

        /// <summary>
        /// Runs a subtree through this same visitor and returns its value. It overwrites Result as
        /// a side effect, so callers read the returned value rather than a Result they stored
        /// earlier. The function table uses it for every argument.
        /// </summary>
        private object Evaluate(LogicalExpression expression) {
            expression.Accept(this);

            return Result;
        }

        /// <summary>
        /// Catches dispatch to the abstract base node type. Only the concrete overloads below
        /// produce values, so reaching this overload means the node type has no evaluation rule
        /// here.
        /// </summary>
        public override void Visit(LogicalExpression expression) {
            throw new Exception(Global.GetString(this.GetType(), "The method or operation is not implemented."));
        }

        /// <summary>
        /// Left is evaluated and copied out of Result before right is visited, because visiting
        /// right overwrites Result. Operand values are computed in full before the operator is
        /// applied.
        /// </summary>
        public override void Visit(BinaryExpression expression) {
            expression.LeftExpression.Accept(this);
            object left = Result;
            expression.RightExpression.Accept(this);
            object right = Result;

            switch (expression.Type) {
                case BinaryExpressionType.And:
                    // Both operands were already evaluated above, so And and Or do not
                    // short-circuit: a failing right side throws even when the left side decides
                    // the answer.
                    Result = Convert.ToBoolean(left) && Convert.ToBoolean(right);
                    break;
                case BinaryExpressionType.Or:
                    Result = Convert.ToBoolean(left) || Convert.ToBoolean(right);
                    break;
                case BinaryExpressionType.Div:
                    // Arithmetic is done in decimal, so mixed Integer and Float literals give a
                    // decimal result. For example, 1 / 4 gives 0.25 and does not truncate as
                    // integer division would. A zero divisor makes the decimal division throw
                    // DivideByZeroException.
                    Result = Convert.ToDecimal(left) / Convert.ToDecimal(right);
                    break;
                case BinaryExpressionType.Equal:
                    // Each comparison converts right to the runtime type of left before comparing.
                    // With left an Int32 4 and right a decimal 4.5, ChangeType rounds 4.5 to 4
                    // (half to even), so Equal is true. With the operands swapped, 4 becomes 4.0m
                    // and the two differ.
                    Result = Comparer.Default.Compare(left, Convert.ChangeType(right, left.GetType())) == 0;
                    break;
                case BinaryExpressionType.Greater:
                    Result = Comparer.Default.Compare(left, Convert.ChangeType(right, left.GetType())) > 0;
                    break;
                case BinaryExpressionType.GreaterOrEqual:
                    Result = Comparer.Default.Compare(left, Convert.ChangeType(right, left.GetType())) >= 0;
                    break;
                case BinaryExpressionType.Lesser:
                    Result = Comparer.Default.Compare(left, Convert.ChangeType(right, left.GetType())) < 0;
                    break;
                case BinaryExpressionType.LesserOrEqual:
                    Result = Comparer.Default.Compare(left, Convert.ChangeType(right, left.GetType())) <= 0;
                    break;
                case BinaryExpressionType.Minus:
                    Result = Convert.ToDecimal(left) - Convert.ToDecimal(right);
                    break;
                case BinaryExpressionType.Modulo:
                    Result = Convert.ToDecimal(left) % Convert.ToDecimal(right);
                    break;
                case BinaryExpressionType.NotEqual:
                    Result = Comparer.Default.Compare(left, Convert.ChangeType(right, left.GetType())) != 0;
                    break;
                case BinaryExpressionType.Plus:
                    Result = Convert.ToDecimal(left) + Convert.ToDecimal(right);
                    break;
                case BinaryExpressionType.Times:
                    Result = Convert.ToDecimal(left) * Convert.ToDecimal(right);
                    break;
                case BinaryExpressionType.Pow:
                    // Pow alone works in double, not decimal, so 2 ^ 0.5 yields the double
                    // 1.4142135623730951.
                    Result = Math.Pow(Convert.ToDouble(left), Convert.ToDouble(right));
                    break;
            }
        }

        /// <summary>
        /// The operand is visited first, so Result holds its value when the switch reads it and
        /// replaces it.
        /// </summary>
        public override void Visit(UnaryExpression expression) {
            expression.Expression.Accept(this);
            switch (expression.Type) {
                case UnaryExpressionType.Not:
                    // Not goes through Convert.ToBoolean, so a string operand must read "True" or
                    // "False", and a number counts as true when it is non-zero.
                    Result = !Convert.ToBoolean(Result);
                    break;
                case UnaryExpressionType.Negate:
                    // Negate converts to decimal, so negating the Integer 3 gives the decimal -3
                    // rather than an Int32.
                    Result = -Convert.ToDecimal(Result);
                    break;
            }
        }

        /// <summary>
        /// Turns literal text into a typed value according to the Type the parser set. Integer
        /// yields Int32, Float yields decimal and DateTime yields DateTime.
        /// </summary>
        public override void Visit(Value expression) {
            switch (expression.Type) {
                case CalcValueType.Boolean:
                    // Boolean.Parse ignores case and surrounding white space, so "TRUE" and "
                    // false " are both accepted.
                    Result = Boolean.Parse(expression.Text);
                    break;
                case CalcValueType.DateTime:
                    // The first and last characters are dropped as delimiters before parsing. The
                    // rest is read by DateTime.Parse in the current culture.
                    Result = DateTime.Parse(expression.Text.Substring(1, expression.Text.Length - 2));
                    break;
                case CalcValueType.Float:
                    // The fixed "." separator from the constructor is used here, so "3.25" becomes
                    // 3.25m in any culture.
                    Result = decimal.Parse(expression.Text, numberFormatInfo);
                    break;
                case CalcValueType.Integer:
                    // Int32.Parse uses the current culture and throws OverflowException for text
                    // beyond the Int32 range.
                    Result = Int32.Parse(expression.Text);
                    break;
                case CalcValueType.String:
                    Result = expression.Text;
                    break;
            }
        }

        /// <summary>
        /// Evaluates every argument once up front and offers the call to the EvaluateFunction
        /// handler. A non-null handler result wins; otherwise the name is looked up in the built-in
        /// table. The built-ins do not reuse args: they evaluate their argument expressions again
        /// through Evaluate.
        /// </summary>
        public override void Visit(Function function) {
            object[] args = new object[function.Expressions.Length];
            for (int i = 0; i < args.Length; i++) {
                // Arguments are evaluated left to right. Each Evaluate overwrites Result, which
                // does not matter here because the function's own result is assigned afterwards.
                args[i] = Evaluate(function.Expressions[i]);
            }
            var functionArgs = new FunctionArgs {
                Parameters = args
            };
            // The handler gets the name exactly as written, so any case-insensitive matching is up
            // to the handler.
            if (EvaluateFunction != null) {
                EvaluateFunction(function.Identifier, functionArgs);
            }
            // A handler that sets any non-null Result overrides a built-in of the same name, such
            // as "abs". A handler that leaves Result null lets the call fall through to the table
            // below.
            if (functionArgs.Result != null) {
                Result = functionArgs.Result;
            }
            else {
                // Built-in names are matched case-insensitively, so ABS(x), Abs(x) and abs(x) all
                // reach the same case.
                switch (function.Identifier.ToLower()) {
                    case "abs":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Abs(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Abs(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "acos":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Acos(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Acos(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "asin":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Asin(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Asin(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "atan":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Atan(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Atan(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "bitand":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Bitand(<Integer>, <Integer>) takes exactly 2 parameters"));
                        }
                        // Both operands go through Convert.ToInt32, which rounds fractions half to
                        // even before the AND. For example, Bitand(6.5, 3) becomes 6 & 3 = 2.
                        Result = Convert.ToInt32(Evaluate(function.Expressions[0])) & Convert.ToInt32(Evaluate(function.Expressions[1]));
                        break;
                    case "ceil":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Ceil(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Ceiling(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "cos":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Cos(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Cos(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "cosh":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Cosh(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Cosh(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "exp":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Exp(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Exp(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "floor":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Floor(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Floor(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "if":
                        if (function.Expressions.Length != 3) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "if(<Boolean>, <Numeric>, <Numeric>) takes exactly 3 parameters"));
                        }
                        // All three arguments are evaluated before one branch is chosen, so an
                        // error in the branch not taken still throws.
                        var condition = Convert.ToBoolean(Evaluate(function.Expressions[0]));
                        var numericif1 = Evaluate(function.Expressions[1]);
                        var numericif2 = Evaluate(function.Expressions[2]);
                        // The chosen branch's value is returned unconverted, so the two branches
                        // may have different types.
                        Result = (condition) ? numericif1 : numericif2;
                        break;
                    case "ln":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Ln(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Log(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "log":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Log(<Double>, <Double>) takes exactly 2 parameters"));
                        }
                        // The arguments are swapped when passed to Math.Log(value, base): the
                        // first argument is the base and the second is the value. Log(2, 8)
                        // computes Math.Log(8, 2) = 3.
                        Result = Math.Log(Convert.ToDouble(Evaluate(function.Expressions[1])), Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "max":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Max(<Double>, <Double>) takes exactly 2 parameters"));
                        }
                        // Max and Min compare as decimal and return decimal, unlike the
                        // double-based math functions, so Max(1, 2.5) is 2.5m.
                        Result = Math.Max(Convert.ToDecimal(Evaluate(function.Expressions[0])), Convert.ToDecimal(Evaluate(function.Expressions[1])));
                        break;
                    case "min":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Min(<Double>, <Double>) takes exactly 2 parameters"));
                        }
                        Result = Math.Min(Convert.ToDecimal(Evaluate(function.Expressions[0])), Convert.ToDecimal(Evaluate(function.Expressions[1])));
                        break;
                    case "mod":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Mod(<Numeric>, <Numeric>) takes exactly 2 parameters"));
                        }
                        try {
                            // Decimal remainder takes the sign of the dividend: Mod(-7, 3) gives
                            // -1 and Mod(7.5, 2) gives 1.5.
                            Result = Convert.ToDecimal(Evaluate(function.Expressions[0])) % Convert.ToDecimal(Evaluate(function.Expressions[1]));
                        }
                        catch (DivideByZeroException exception) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Mod(): {0}", exception.Message));
                        }
                        break;
                    case "nanvl":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Nanvl(<AnyType>, <Numeric>) takes exactly 2 parameters"));
                        }
                        // The first argument's text decides the branch. If it reads as numeric,
                        // that value is returned as a double; otherwise the second argument is
                        // converted and returned.
                        if (BindVariableCheck.IsNumeric(Evaluate(function.Expressions[0]).ToString())) {
                            Result = Convert.ToDouble(Evaluate(function.Expressions[0]));
                        }
                        else {
                            Result = Convert.ToDouble(Evaluate(function.Expressions[1]));
                        }
                        break;
                    case "pi":
                        if (function.Expressions.Length != 0) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Pi() takes no parameters"));
                        }
                        Result = Math.PI;
                        break;
                    case "power":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Power(<Double>, <Double>) takes exactly 2 parameters"));
                        }
                        Result = Math.Pow(Convert.ToDouble(Evaluate(function.Expressions[0])), Convert.ToDouble(Evaluate(function.Expressions[1])));
                        break;
                    case "remainder":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "IEEERemainder(<Double>, <Double>) takes exactly 2 parameters"));
                        }
                        // IEEERemainder rounds the quotient to the nearest integer rather than
                        // truncating it. For 11 and 3 the quotient 3.67 rounds to 4, so the result
                        // is 11 - 12 = -1 where Mod gives 2.
                        Result = Math.IEEERemainder(Convert.ToDouble(Evaluate(function.Expressions[0])), Convert.ToDouble(Evaluate(function.Expressions[1])));
                        break;
                    case "round":
                        // The first argument's text picks between numeric and date rounding.
                        // Numbers need exactly two arguments, while dates take an optional second
                        // argument as the format.
                        if (function.Expressions.Length < 1 || function.Expressions.Length > 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Round() takes either 1 or 2 parameters"));
                        }
                        // If the text is neither numeric nor a date, neither branch assigns
                        // Result. Result then still holds the first argument's value left by this
                        // Evaluate call.
                        var value = Convert.ToString(Evaluate(function.Expressions[0]));
                        if (BindVariableCheck.IsNumeric(value)) {
                            if (function.Expressions.Length != 2) {
                                throw new ArgumentException(Global.GetString(this.GetType(), "Round(<Double>, <Integer>) takes exactly 2 parameters"));
                            }
                            // Math.Round with a digit count rounds halves to even: Round(2.5, 0)
                            // gives 2 and Round(2.675, 2) works on the nearest double.
                            // Convert.ToInt16 limits the digit argument to the Int16 range before
                            // Math.Round checks it.
                            Result = Math.Round(Convert.ToDouble(Evaluate(function.Expressions[0])), Convert.ToInt16(Evaluate(function.Expressions[1])));
                        }
                        else if (BindVariableCheck.IsDateTime(value)) {
                            // Round the date using fmt. See http://docs.oracle.com/cd/B19306_01/server.102/b14200/functions151.htm
                            var date = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                            // Without a format, the date is rounded to the nearest whole day.
                            if (function.Expressions.Length == 1) { // no fmt specified, fmt default to DD
                                // Adding twelve hours and then dropping the time rounds noon and
                                // later up: 13:00 on day 5 becomes 01:00 on day 6 and then day 6
                                // at midnight, while 11:00 stays on day 5.
                                date += new TimeSpan(12, 0, 0);
                                Result = new DateTime(date.Year, date.Month, date.Day);
                            }
                            else {
                                // Format names are matched without regard to case, so "YYYY" and
                                // "yyyy" select the same rounding.
                                var fmt = Convert.ToString(Evaluate(function.Expressions[1]));
                                switch (fmt.ToLower()) {
                                    case "cc":
                                        // Rounds to the nearest century start, with the 50th year
                                        // rounding up: year 1949 gives (1999 / 100) * 100 = 1900,
                                        // and 1950 gives 2000.
                                        Result = new DateTime((date.Year + 50) / 100 * 100, 1, 1);
                                        break;
                                    case "year":
                                    case "yyyy":
                                    case "yyy":
                                    case "yy":
                                    case "y":
                                        // The year turns over at July 1: dates from then on round
                                        // up to January 1 of the next year, and earlier dates
                                        // round down to January 1 of the same year.
                                        if (date >= new DateTime(date.Year, Convert.ToInt32(7), 1)) {
                                            Result = new DateTime(date.Year + 1, 1, 1);
                                            break;
                                        }
                                        Result = new DateTime(date.Year, 1, 1);
                                        break;
                                    case "q":
                                        var year = date.Year;
                                        var month = date.Month;
                                        // (month - 1) / 3 * 3 is the zero-based month that starts
                                        // the quarter. The cut-off is the 16th of the quarter's
                                        // middle month. For May, 4 / 3 * 3 = 3, so the cut-off is
                                        // May 16.
                                        if (date >= new DateTime(year, ((month - 1) / 3 * 3) + 2, 16)) {
                                            // On or after the cut-off, the month moves to the
                                            // first month of the next quarter. May gives 3 + 3 + 1
                                            // = 7, and November gives 13, which wraps to January
                                            // of the next year.
                                            month = ((month - 1) / 3 * 3) + 3 + 1;
                                            if (month > 12) {
                                                ++year;
                                                month -= 12;
                                            }
                                        }
                                        else {
                                            // Before the cut-off, the month moves back to the
                                            // first month of the current quarter: May gives 4 and
                                            // February gives 1.
                                            month = ((month - 1) / 3 * 3) + 1;
                                        }
                                        Result = new DateTime(year, month, 1);
                                        break;
                                    case "month":
                                    case "mon":
                                    case "mm":
                                        year = date.Year;
                                        month = date.Month;
                                        // Dates from the 16th on round up to the first of the next
                                        // month, and December wraps to January of the next year.
                                        // Earlier dates keep their month and return its first day.
                                        if (date >= new DateTime(date.Year, month, 16)) {
                                            if (++month > 12) {
                                                ++year;
                                                month -= 12;
                                            }
                                        }
                                        Result = new DateTime(year, month, 1);
                                        break;
                                    case "ww":
                                    case "w":
                                        DateTime startDate;
                                        int startDayOfWeek;
                                        // "ww" anchors the weeks to January 1, and "w" anchors
                                        // them to the first of the month. Either way, the weekday
                                        // of the anchor marks where a week starts.
                                        if (fmt.Equals("ww", StringComparison.CurrentCultureIgnoreCase)) {
                                            startDate = new DateTime(date.Year, 1, 1);
                                            startDayOfWeek = (int)startDate.DayOfWeek;
                                            // The anchor is moved forward by whole weeks: the
                                            // fractional day offset plus 3.5, divided by 7 and
                                            // truncated. An offset of 10.5 days gives (10.5 + 3.5)
                                            // / 7 = 2, so the start is 14 days after January 1. An
                                            // offset of 3.4 days stays at week 0.
                                            startDate = new DateTime(date.Year, 1, 1) + TimeSpan.FromDays(((Math.Truncate((date.ToOADate() - new DateTime(date.Year, 1, 1).ToOADate() + 3.5) / 7)) * 7));
                                        }
                                        else {
                                            // Start on the same day of the week as the month's first day.
                                            startDate = new DateTime(date.Year, date.Month, 1);
                                            startDayOfWeek = (int)startDate.DayOfWeek;
                                            startDate = new DateTime(date.Year, date.Month, 1) + TimeSpan.FromDays(((Math.Truncate((date.ToOADate() - new DateTime(date.Year, date.Month, 1).ToOADate() + 3.5) / 7)) * 7));
                                        }

                                        // Steps back one day at a time until the candidate falls
                                        // on the anchor's weekday. Because the offset above is a
                                        // whole number of weeks, the candidate already matches it.
                                        for (; (int)startDate.DayOfWeek != startDayOfWeek; startDate = startDate - TimeSpan.FromDays(1)) {
                                        }
                                        Result = startDate;
                                        break;
                                    case "ddd":
                                    case "dd":
                                        // Adding half a day and then dropping the time rounds noon
                                        // and later to the next midnight. This matches the
                                        // one-argument default.
                                        var resultdate = date + TimeSpan.FromDays(0.5);
                                        Result = resultdate.Date;
                                        break;
                                    case "day":
                                    case "dy":
                                    case "d":
                                        // Round to the nearest start of the week (Sunday)
                                        var endDate = date + TimeSpan.FromDays(3.5);
                                        // Half a week is added and the time is dropped. The loop
                                        // then walks back to a Sunday, so Wednesday 11:00 lands on
                                        // the Sunday before it, and Wednesday 12:00 onward lands
                                        // on the following Sunday.
                                        endDate = endDate.Date;
                                        for (; (int)endDate.DayOfWeek != (int)DayOfWeek.Sunday; endDate -= TimeSpan.FromDays(1)) {
                                        }
                                        Result = endDate;
                                        break;
                                    case "hh":
                                    case "hh12":
                                    case "hh24":
                                        // The minutes and seconds are turned into a fraction of an
                                        // hour, 0.5 is added and the sum is truncated. 14:29:59
                                        // gives 14.9997 and then 14, while 14:30 gives 15. At
                                        // 23:30 the sum is 24 hours, which rolls over to the next
                                        // day's midnight.
                                        Result = new DateTime(date.Year, date.Month, date.Day) + TimeSpan.FromHours((Math.Truncate(date.Hour + 0.5 + (date.Minute / 60.0) + (date.Second / 3600.0))));
                                        break;
                                    case "mi":
                                        // Uses the same half-up scheme at minute level: 10:07:30
                                        // rounds to 10:08 and 10:07:29 to 10:07. Minute 59
                                        // rounding up carries into the next hour.
                                        Result = new DateTime(date.Year, date.Month, date.Day, date.Hour, 0, 0) + TimeSpan.FromMinutes((Math.Truncate((date.Minute + 0.5 + (date.Second / 60.0)))));
                                        break;
                                    default:
                                        // Any other format text throws and names the unrecognized
                                        // specifier.
                                        throw new ArgumentException(Global.GetString(this.GetType(), "Unsupported format specifier: '{0}'", fmt));
                                }
                            }
                        }
                        break;
                    case "sign":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Sign(<Double>) takes exactly 1 parameter"));
                        }
                        // Math.Sign returns an Int32 of -1, 0 or 1, not a double.
                        Result = Math.Sign(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "sin":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Sin(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Sin(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "sinh":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Sinh(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Sinh(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "sqrt":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Sqrt(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Sqrt(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "tan":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Tan(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Tan(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "tanh":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Tanh(<Double>) takes exactly 1 parameter"));
                        }
                        Result = Math.Tanh(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        break;
                    case "trunc":
                        if (function.Expressions.Length < 1 || function.Expressions.Length > 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Trunc(<Double>[, <Integer>]) takes either 1 or 2 parameters"));
                        }
                        if (function.Expressions.Length == 1) {
                            Result = Math.Truncate(Convert.ToDouble(Evaluate(function.Expressions[0])));
                        }
                        else if (function.Expressions.Length == 2) {
                            // The scale is 10 to the power of the digit count: 2 digits gives 100,
                            // and -2 gives 0.01.
                            var power = Convert.ToDouble(Math.Pow(10.0, Convert.ToInt32(Evaluate(function.Expressions[1]))));
                            // Scales, truncates toward zero and scales back: Trunc(3.14159, 2)
                            // gives 314.159, then 314, then 3.14. Trunc(1234, -2) gives 12.34,
                            // then 12, then 1200. The result may carry the usual double rounding
                            // error.
                            Result = Math.Truncate(Convert.ToDouble(Evaluate(function.Expressions[0])) * power) / power;
                        }
                        break;
                    case "concat":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Concat(<String>, <String>) takes exactly 2 parameters"));
                        }
                        // Convert.ToString turns each argument into text in the current culture,
                        // so numbers and dates can be joined too.
                        Result = Convert.ToString(Evaluate(function.Expressions[0])) + Convert.ToString(Evaluate(function.Expressions[1]));
                        break;
                    case "initcap":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Initcap(<String>) takes exactly 1 parameter"));
                        }
                        // The text is lowercased before title-casing, because ToTitleCase leaves
                        // fully uppercase words unchanged. "hELLO wORLD" becomes "Hello World".
                        Result = new CultureInfo("en").TextInfo.ToTitleCase(Convert.ToString(Evaluate(function.Expressions[0])).ToLower());
                        break;
                    case "instr":
                        // Positions are one-based on input and output, and 0 means no match. A
                        // negative start position searches backward from the end of the string. A
                        // fourth argument asks for the n-th occurrence.
                        if (function.Expressions.Length < 2 || function.Expressions.Length > 4) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Instr(<String>, <String>[, <Numeric>[, <Numeric>]]) takes either 2, 3 or 4 parameters"));
                        }
                        var originalString = Convert.ToString(Evaluate(function.Expressions[0]));
                        var matchString = Convert.ToString(Evaluate(function.Expressions[1]));
                        if (function.Expressions.Length == 2) {
                            // IndexOf returns -1 when there is no match, so adding 1 gives 0 for
                            // "not found" and the one-based position otherwise.
                            Result = originalString.IndexOf(matchString) + 1;
                        }
                        else {
                            // The one-based start becomes a zero-based index. Start 0 or below
                            // gives a negative index and selects the backward search.
                            var index = Convert.ToInt32(Evaluate(function.Expressions[2])) - 1;
                            var search_From_Beginning = index >= 0;
                            switch (function.Expressions.Length) {
                                case 3:
                                    if (search_From_Beginning) {
                                        Result = originalString.IndexOf(matchString, index) + 1;
                                    }
                                    else {
                                        // For a negative index, the backward search starts at
                                        // Length + index. For "abcabc" with start -1, index is -2,
                                        // so the search starts at position 4 and finds "b" there,
                                        // giving 5.
                                        Result = originalString.LastIndexOf(matchString, originalString.Length + index) + 1;
                                    }

                                    break;
                                case 4:
                                    var occurrence = Convert.ToInt32(Evaluate(function.Expressions[3]));
                                    var count = 0;
                                    if (search_From_Beginning) {
                                        // look forward from the index
                                        var i = index;
                                        // Each match restarts one character past the previous
                                        // match's start, so overlapping matches count.
                                        // Instr("aaa", "aa", 1, 2) finds 0 and then 1, and returns
                                        // 2.
                                        while ((i = originalString.IndexOf(matchString, i)) != -1) {
                                            if (++count >= occurrence) {
                                                break;
                                            }
                                            i += 1;
                                        }
                                        // The position is returned only when exactly the requested
                                        // occurrence was reached. Running out of matches first
                                        // gives 0.
                                        if (count == occurrence) {
                                            Result = i + 1;
                                        }
                                        else {
                                            Result = 0;
                                        }
                                    }
                                    else {
                                        // look backward from the index
                                        var i = originalString.Length + index;
                                        // Walks backward one character per step after each match,
                                        // stopping once it has to search before position 0.
                                        while ((i = originalString.LastIndexOf(matchString, i)) != -1) {
                                            if (++count >= occurrence) {
                                                break;
                                            }
                                            i -= 1;
                                            if (i < 0) {
                                                break;
                                            }
                                        }
                                        // As in the forward search, a count short of the requested
                                        // occurrence returns 0.
                                        if (count == occurrence) {
                                            Result = i + 1;
                                        }
                                        else {
                                            Result = 0;
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case "length":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Length(<String>) takes exactly 1 parameter"));
                        }
                        // Counts UTF-16 code units of the argument's text, so a number counts the
                        // characters of its current-culture string form.
                        Result = Convert.ToString(Evaluate(function.Expressions[0])).Length;
                        break;
                    case "lower":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Lower(<String>) takes exactly 1 parameter"));
                        }
                        Result = Convert.ToString(Evaluate(function.Expressions[0])).ToLower();
                        break;
                    case "lpad":
                        if (function.Expressions.Length < 2 || function.Expressions.Length > 3) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Lpad(<String>, <Numeric>[, <String>]) takes either 2 or 3 parameters"));
                        }
                        originalString = Convert.ToString(Evaluate(function.Expressions[0]));
                        var paddedLength = Convert.ToInt32(Evaluate(function.Expressions[1]));
                        // A target length no longer than the text cuts the text to its first
                        // paddedLength characters, as SQL-style lpad does.
                        if (paddedLength <= originalString.Length) {
                            Result = originalString.Substring(0, paddedLength);
                        }
                        else {
                            if (function.Expressions.Length == 2) {
                                // With no pad text, the text is padded with spaces on the left up
                                // to the target length.
                                Result = originalString.PadLeft(Convert.ToInt32(Evaluate(function.Expressions[1])));
                            }
                            else if (function.Expressions.Length == 3) {
                                var padstring = Convert.ToString(Evaluate(function.Expressions[2]));
                                // Builds enough copies of the pad text to cover the gap and then
                                // cuts them to the exact gap. For Lpad("7", 5, "ab"), the gap of 4
                                // needs 4 / 2 + 1 = 3 copies, "ababab", cut to "abab", which gives
                                // "abab7".
                                var repeatCount = (paddedLength - originalString.Length) / padstring.Length + 1;
                                var padStringRepeat = new StringBuilder().Insert(0, padstring, repeatCount).ToString();
                                Result = padStringRepeat.Substring(0, paddedLength - originalString.Length) + originalString;
                            }
                        }
                        break;
                    case "ltrim":
                        if (function.Expressions.Length < 1 || function.Expressions.Length > 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Ltrim(<String>[, <String>]) takes either 1 or 2 parameters"));
                        }
                        // With one argument, TrimStart receives a null array and trims white
                        // space. With two, every character in the second argument is a trim
                        // character, not a substring: Ltrim("xyxhi", "xy") gives "hi".
                        Result = Convert.ToString(Evaluate(function.Expressions[0])).TrimStart(function.Expressions.Length == 2 ? Convert.ToString(Evaluate(function.Expressions[1])).ToCharArray() : null);
                        break;
                    case "replace":
                        if (function.Expressions.Length < 2 || function.Expressions.Length > 3) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Replace(<String>, <String>[, <String>]) takes either 2 or 3 parameters"));
                        }
                        // Without a third argument, every occurrence of the second argument is
                        // replaced by an empty string, which removes it.
                        Result = Convert.ToString(Evaluate(function.Expressions[0])).Replace(Convert.ToString(Evaluate(function.Expressions[1])), function.Expressions.Length == 3 ? Convert.ToString(Evaluate(function.Expressions[2])) : string.Empty);
                        break;
                    case "rpad":
                        if (function.Expressions.Length < 2 || function.Expressions.Length > 3) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Rpad(<String>, <Numeric>[, <String>]) takes either 2 or 3 parameters"));
                        }
                        originalString = Convert.ToString(Evaluate(function.Expressions[0]));
                        paddedLength = Convert.ToInt32(Evaluate(function.Expressions[1]));
                        // The rules are those of Lpad, with padding added on the right: a target
                        // length no longer than the text also cuts from the left end.
                        if (paddedLength <= originalString.Length) {
                            Result = originalString.Substring(0, paddedLength);
                        }
                        else {
                            if (function.Expressions.Length == 2) {
                                Result = originalString.PadRight(Convert.ToInt32(Evaluate(function.Expressions[1])));
                            }
                            else if (function.Expressions.Length == 3) {
                                var padstring = Convert.ToString(Evaluate(function.Expressions[2]));
                                var repeatCount = (paddedLength - originalString.Length) / padstring.Length + 1;
                                var padStringRepeat = new StringBuilder().Insert(0, padstring, repeatCount).ToString();
                                // Same repetition count as Lpad: Rpad("7", 5, "ab") gives "7abab".
                                Result = originalString + padStringRepeat.Substring(0, paddedLength - originalString.Length);
                            }
                        }
                        break;
                    case "rtrim":
                        if (function.Expressions.Length < 1 || function.Expressions.Length > 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Rtrim(<String>[, <String>]) takes either 1 or 2 parameters"));
                        }
                        // Mirrors Ltrim at the end of the string: a null array trims white space,
                        // and a second argument lists the characters to strip.
                        Result = Convert.ToString(Evaluate(function.Expressions[0])).TrimEnd(function.Expressions.Length == 2 ? Convert.ToString(Evaluate(function.Expressions[1])).ToCharArray() : null);
                        break;
                    case "soundex":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Soundex(<String>) takes exactly 1 parameter"));
                        }
                        var soundexText = Convert.ToString(Evaluate(function.Expressions[0]));
                        StringBuilder soundex = new StringBuilder();
                        // Empty text skips encoding, so the result becomes "0000" from the padding
                        // below.
                        if (soundexText.Length > 0) {
                            string lastCode = string.Empty; //previous code
                            string code = string.Empty; //current code
                            string currCharacter = string.Empty; //current character being processeds
                            // The first character is kept as written and becomes upper case at the
                            // end. Its own code is not stored in lastCode.
                            soundex.Append(soundexText.Substring(0, 1));
                            for (int i = 1; i < soundexText.Length; i++) {
                                currCharacter = soundexText.Substring(i, 1).ToLower();
                                code = string.Empty;
                                // Letters map to digit groups. Vowels, h, w, y and non-letters get
                                // an empty code and add nothing.
                                if ("bfpv".IndexOf(currCharacter) > -1) {
                                    code = "1";
                                }
                                else if ("cgjkqsxz".IndexOf(currCharacter) > -1) {
                                    code = "2";
                                }
                                else if ("dt".IndexOf(currCharacter) > -1) {
                                    code = "3";
                                }
                                else if (currCharacter == "l") {
                                    code = "4";
                                }
                                else if ("mn".IndexOf(currCharacter) > -1) {
                                    code = "5";
                                }
                                else if (currCharacter == "r") {
                                    code = "6";
                                }
                                // A code equal to the last stored code is skipped, so runs such as
                                // "ck" (both 2) add one digit.
                                if (code != lastCode) {
                                    soundex.Append(code);
                                }
                                // Stops once the first character plus three digits are present.
                                if (soundex.Length == 4) {
                                    break;
                                }
                                // lastCode only moves on a real code, so a vowel between two
                                // letters with the same code does not separate them. "Robert"
                                // gives R, 1, 6, 3, which is "R163".
                                if (!string.IsNullOrEmpty(code)) {
                                    lastCode = code;
                                }
                            }
                        }
                        // Short codes are padded with zeros to four characters: "Lee" gives "L",
                        // then "L0", "L00" and "L000".
                        Result = soundex.ToString().PadRight(4, '0').ToUpper();
                        break;
                    case "substr":
                        if (function.Expressions.Length < 2 || function.Expressions.Length > 3) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Substr(<String>, <Numeric>[, <Numeric>]) takes either 2 or 3 parameters"));
                        }
                        originalString = Convert.ToString(Evaluate(function.Expressions[0]));
                        var position = Convert.ToInt32(Evaluate(function.Expressions[1]));
                        // Position 0 is treated as 1, so Substr("hello", 0, 2) and Substr("hello",
                        // 1, 2) both give "he".
                        if (position == 0) {
                            position = 1;
                        }
                        if (position > 0) {
                            position -= 1;
                        }
                        else {
                            // Negative positions count back from the end: Substr("hello", -3)
                            // starts at index 5 - 3 = 2 and gives "llo".
                            position = originalString.Length + position;
                        }

                        if (function.Expressions.Length == 2) {
                            // Without a length, the rest of the string from the position is
                            // returned.
                            Result = originalString.Substring(position);
                        }
                        else if (function.Expressions.Length == 3) {
                            var length = Convert.ToInt32(Evaluate(function.Expressions[2]));
                            if (length < 0) {
                                // A negative length throws before Substring is called. The message
                                // reports the zero-based position after conversion, not the
                                // argument as given.
                                throw new ArgumentException(Global.GetString(this.GetType(), "Substr('{0}', {1}, {2}): Length is less than 0", originalString, position, length));
                            }
                            Result = originalString.Substring(position, length);
                        }
                        break;
                    case "upper":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Upper(<String>) takes exactly 1 parameter"));
                        }
                        Result = Convert.ToString(Evaluate(function.Expressions[0])).ToUpper();
                        break;
                    case "date":
                    case "datetime":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "{0}(<String>) takes exactly 1 parameter", function.Identifier));
                        }
                        // The argument is a format pattern, not a date. MapFormatSpecifiers
                        // converts it, and a result prefixed "ERROR:" is turned into an
                        // ArgumentException with the prefix removed.
                        var formatSpecifier = BindVariableCheck.MapFormatSpecifiers(Convert.ToString(Evaluate(function.Expressions[0])));
                        if (formatSpecifier.StartsWith("ERROR:")) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "1st parameter: {0}", formatSpecifier.Replace("ERROR:", string.Empty)));
                        }
                        var dateNow = DateTime.Now;
                        // "date" clears the time to midnight before formatting, while "datetime"
                        // formats the current moment. Both return a string, not a DateTime.
                        if (function.Identifier.ToLower().Equals("date")) {
                            dateNow = dateNow.Date;
                        }
                        Result = dateNow.ToString(formatSpecifier);
                        break;
                    case "add_days":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Add_days(<DateTime>, <Numeric>) takes exactly 2 parameters"));
                        }
                        var dateTime = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                        // The day count is a double, so fractions add hours: 1.5 adds 36 hours.
                        Result = dateTime.AddDays(Convert.ToDouble(Evaluate(function.Expressions[1])));
                        break;
                    case "add_months":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Add_months(<DateTime>, <Integer>) takes exactly 2 parameters"));
                        }
                        dateTime = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                        // AddMonths clamps to the last valid day, so adding one month to a January
                        // 31 gives the last day of February.
                        Result = dateTime.AddMonths(Convert.ToInt32(Evaluate(function.Expressions[1])));
                        break;
                    case "add_years":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Add_years(<DateTime>, <Integer>) takes exactly 2 parameters"));
                        }
                        dateTime = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                        Result = dateTime.AddYears(Convert.ToInt32(Evaluate(function.Expressions[1])));
                        break;
                    case "current_date":
                        if (function.Expressions.Length != 0) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Current_date() takes no parameters"));
                        }
                        var now = DateTime.Now;
                        Result = now.Date;
                        break;
                    case "extract":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Extract(<String>, <DateTime>) takes exactly 2 parameters"));
                        }
                        var dateField = Convert.ToString(Evaluate(function.Expressions[0])).Trim();
                        // The field name is checked against the six supported names before the
                        // date argument is evaluated, so an unknown field throws even when the
                        // date is invalid too.
                        if (Array.IndexOf(new string[] { "year", "month", "day", "hour", "minute", "second" }, dateField.ToLower()) < 0) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "1st parameter: Unsupported datetime field: '{0}'", dateField));
                        }
                        // Each field is returned as an Int32 taken from the converted DateTime.
                        var extractDate = Convert.ToDateTime(Evaluate(function.Expressions[1]));
                        switch (dateField.ToLower()) {
                            case "year":
                                Result = extractDate.Year;
                                break;
                            case "month":
                                Result = extractDate.Month;
                                break;
                            case "day":
                                Result = extractDate.Day;
                                break;
                            case "hour":
                                Result = extractDate.Hour;
                                break;
                            case "minute":
                                Result = extractDate.Minute;
                                break;
                            case "second":
                                Result = extractDate.Second;
                                break;
                        }
                        break;
                    case "last_day":
                        if (function.Expressions.Length != 1) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Last_day(<DateTime>) takes exactly 1 parameter"));
                        }
                        var monthDate = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                        // DaysInMonth accounts for leap years. The result keeps no time of day,
                        // because only year, month and day are passed.
                        Result = new DateTime(monthDate.Year, monthDate.Month, DateTime.DaysInMonth(monthDate.Year, monthDate.Month));
                        break;
                    case "localtimestamp":
                        if (function.Expressions.Length != 0) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Localtimestamp() takes no parameters"));
                        }
                        Result = DateTime.Now;
                        break;
                    case "months_between":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Months_between(<DateTime>, <DateTime>) takes exactly 2 parameters"));
                        }
                        var arg1 = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                        var lastMonthDay1 = (arg1.Day == DateTime.DaysInMonth(arg1.Year, arg1.Month));
                        var arg2 = Convert.ToDateTime(Evaluate(function.Expressions[1]));
                        var lastMonthDay2 = (arg2.Day == DateTime.DaysInMonth(arg2.Year, arg2.Month));
                        // Whole months are returned when both dates are the last day of their
                        // months or share the same day number. For the 15th of March against the
                        // 15th of January, (0 * 12) + 3 - 1 = 2. The sign is positive when the
                        // first date is later.
                        if ((lastMonthDay1 && lastMonthDay2) || arg1.Day == arg2.Day) {
                            Result = (arg1.Year - arg2.Year) * 12 + arg1.Month - arg2.Month;
                        }
                        else {
                            var diff = arg1 - arg2;
                            // Other cases divide the exact day difference by a 31-day month: 45
                            // days apart gives about 1.4516.
                            Result = Convert.ToDecimal(diff.TotalDays) / 31;
                        }
                        break;
                    case "next_day":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "Next_day(<DateTime>, <String>) takes exactly 2 parameters"));
                        }
                        var nextDay = Convert.ToDateTime(Evaluate(function.Expressions[0]));
                        var day = Convert.ToString(Evaluate(function.Expressions[1])).Trim();
                        // Full and three-letter English day names are both accepted. They are
                        // compared in lower case after trimming.
                        string[] allDays = new string[] { "sunday", "sun", "monday", "mon", "tuesday", "tue", "wednesday", "wed", "thursday", "thu", "friday", "fri", "saturday", "sat" };
                        if (Array.IndexOf(allDays, day.ToLower()) < 0) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "2nd parameter: Unrecognized day of week: '{0}'", day));
                        }
                        // The starting value is only a placeholder, because the validation above
                        // ensures one of the cases assigns the day.
                        DayOfWeek iterateDayOfWeek = DayOfWeek.Sunday;
                        switch (day.ToLower()) {
                            case "sunday":
                            case "sun":
                                iterateDayOfWeek = DayOfWeek.Sunday;
                                break;
                            case "monday":
                            case "mon":
                                iterateDayOfWeek = DayOfWeek.Monday;
                                break;
                            case "tuesday":
                            case "tue":
                                iterateDayOfWeek = DayOfWeek.Tuesday;
                                break;
                            case "wednesday":
                            case "wed":
                                iterateDayOfWeek = DayOfWeek.Wednesday;
                                break;
                            case "thursday":
                            case "thu":
                                iterateDayOfWeek = DayOfWeek.Thursday;
                                break;
                            case "friday":
                            case "fri":
                                iterateDayOfWeek = DayOfWeek.Friday;
                                break;
                            case "saturday":
                            case "sat":
                                iterateDayOfWeek = DayOfWeek.Saturday;
                                break;
                        }
                        // Starts one day after the input, so the result is always later. A Monday
                        // input asking for Monday returns the Monday seven days on, with the time
                        // of day kept.
                        for (nextDay = nextDay.AddDays(1); nextDay.DayOfWeek != iterateDayOfWeek; nextDay = nextDay.AddDays(1)) {
                            // no need to do any
                        }
                        Result = nextDay;
                        break;
                    case "to_char":
                        if (function.Expressions.Length < 1 || function.Expressions.Length > 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "To_char() takes either 1 or 2 parameters"));
                        }
                        var format = string.Empty;
                        value = Convert.ToString(Evaluate(function.Expressions[0]));
                        // The first argument's text decides the type. Numeric text is formatted as
                        // a double, with the optional second argument used as a .NET numeric
                        // format string.
                        if (BindVariableCheck.IsNumeric(value)) {
                            if (function.Expressions.Length == 2) {
                                format = Convert.ToString(Evaluate(function.Expressions[1]));
                            }
                            var numeric = Convert.ToDouble(Evaluate(function.Expressions[0]));
                            // An empty or missing format uses double.ToString() in the current
                            // culture.
                            Result = (!string.IsNullOrEmpty(format)) ? numeric.ToString(format) : numeric.ToString();
                        }
                        else if (BindVariableCheck.IsDateTime(value)) {
                            // For dates, the second argument goes through MapFormatSpecifiers
                            // first, and errors are reported as belonging to the 2nd parameter.
                            if (function.Expressions.Length == 2) {
                                format = BindVariableCheck.MapFormatSpecifiers(Convert.ToString(Evaluate(function.Expressions[1])));
                                if (format.StartsWith("ERROR:")) {
                                    throw new ArgumentException(Global.GetString(this.GetType(), "2nd parameter: {0}", format.Replace("ERROR:", string.Empty)));
                                }
                            }
                            // Without a format, the date uses the current culture's default
                            // DateTime text.
                            Result = ((string.IsNullOrEmpty(format)) ? Convert.ToDateTime(Evaluate(function.Expressions[0])).ToString() : Convert.ToDateTime(Evaluate(function.Expressions[0])).ToString(format));
                        }
                        // If the value is neither numeric nor a date, no branch assigns Result, so
                        // it keeps the first argument's value from the Evaluate on the value line.
                        break;
                    case "to_date":
                        if (function.Expressions.Length != 2) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "To_date(<String>, <String>) takes exactly 2 parameters"));
                        }
                        value = Convert.ToString(Evaluate(function.Expressions[0]));
                        formatSpecifier = BindVariableCheck.MapFormatSpecifiers(Convert.ToString(Evaluate(function.Expressions[1])));
                        if (formatSpecifier.StartsWith("ERROR:")) {
                            throw new ArgumentException(Global.GetString(this.GetType(), "2nd parameter: {0}", formatSpecifier.Replace("ERROR:", string.Empty)));
                        }
                        // ParseExact needs the text to match the mapped pattern exactly in the
                        // current culture, or it throws FormatException.
                        Result = DateTime.ParseExact(value, formatSpecifier, CultureInfo.CurrentCulture);
                        break;
                    default:
                        // Reached only when no handler supplied a non-null result and the name
                        // matches no built-in.
                        throw new ArgumentException(Global.GetString(this.GetType(), "Function not supported", function.Identifier));
                }
            }
        }

        /// <summary>
        /// A name defined in the Parameters table takes priority over the EvaluateParameter
        /// callback, which is asked only when the name is missing.
        /// </summary>
        public override void Visit(Parameter parameter) {
            if (Parameters.Contains(parameter.Name)) {
                // A stored Expression is evaluated on demand and not used as a value in itself.
                // Before that, it is given this visitor's parameter table and both callbacks, so
                // names inside it resolve the same way as in the outer expression.
                if (Parameters[parameter.Name] is Expression) {
                    var expression = (Expression)Parameters[parameter.Name];
                    expression.Parameters = Parameters;
                    expression.EvaluateFunction += EvaluateFunction;
                    expression.EvaluateParameter += EvaluateParameter;
                    // The nested Expression receives this visitor, so its own Evaluate can run
                    // through these same rules. The value it returns replaces Result.
                    Result = ((Expression)Parameters[parameter.Name]).Evaluate(this);
                }
                else {
                    // Any other stored object is used as is, so its type carries into later
                    // comparisons and conversions.
                    Result = Parameters[parameter.Name];
                }
            }
            else {
                // The callback fills a fresh ParameterArgs. Without a callback, or when the
                // callback leaves Result null, the name counts as undefined and throws.
                var parameterArgs = new ParameterArgs();
                if (EvaluateParameter != null) {
                    EvaluateParameter(parameter.Name, parameterArgs);
                }
                if (parameterArgs.Result == null) {
                    throw new ArgumentException(Global.GetString(this.GetType(), "Parameter was not defined", parameter.Name));
                }

                Result = parameterArgs.Result;
            }
        }
    }
}
