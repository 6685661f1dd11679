/*
 * A WinForms user control for composing an expression as text in expressionEdit. Choosing a
 * category in typeListBox fills optionsList with either the bracketed captions of the assigned
 * Fields or templates split from the delimited strings below. Double-clicking an option inserts
 * it, and any $name$ placeholder is then selected so the next pick overwrites it. The operator
 * buttons append their symbols directly, and the host listens to OnEnterCustom and
 * OnConditionChanged. Assign Fields before the user picks the Fields category, because listing
 * fields walks that collection.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using Quest.FastData;

namespace Quest.Toad.DataCleansing {
    public sealed partial class DataCleansingExpressionControl : UserControl {

        /// <summary>
        /// Split on commas by typeListBox_Click. The function lists below are split on '*' instead,
        /// so their templates may contain commas between arguments.
        /// </summary>
        private string operators = @"+,-,*,/,<,<=,<>,=,>,>=,%";
        private string dateFunctions =
            @"AddMonths($date$,$number$)*DayOfWeek($date$)*DayOfYear($date$)*LastDay($date$)*MonthsBetween($date1$,$date2$)*NextDay($date$,$dayOfWeek$)*NextDay($date$)*Now()*ToChar($date$,'MM/dd/yyyy')*ToDate($string$)*ToMonth($date$)*ToQtr($date$)*ToYear($date$)";
        private string mathFunctions =
            @"Abs($number$)*Atan($number$)*Ceiling($number$)*Cos($number$)*Cosh($number$)*Count($field$)*Exp($number$)*Floor($number$)*Hex($number$)*Max($num1$, $num2$)*Min($num1$, $num2$)*Mod($num1$, $num2$)*Power($number$, $n$)*Round($number$, $places$)*Sign($number$)*Sin($number$)*Sinh($number$)*Sqrt($number$)*Tan($number$)*Tanh($number$)*Trunc($number$, $places$)";
        private string statisicalFunctions =
            @"Median($number$)*Median($number$,$break$)*Mode($number$)*Mode($number$,$break$)*Percentile($numbers$,$n$)*Percentile($numbers$,$n$,$break$)*Rank($numbers$)*Rank($numbers$,$break$)*RankAsc($numbers$)*RankAsc($number$,$break$)*GeometricMean($number$)*GeometricMean($number$,$break$)*StdDev($number$)*StdDev($number$,$break$)*StdDevp($number$)*StdDevp($number$,$break$)*Var($number$)*Var($number$,$break$)*Varp($number$)*Varp($number$,$break$)";
        private string stringFunctions =
            @"Nvl($field$,$valueWhenNULL$)*if($expression$, $value$, $default$)*Ascii($string$)*Concat($string1$, $string2$)*Initcap($string$)*Instr($str1$,$str2$,$startPos$,$occurrence$)*Length($string$)*Lower($string$)*Ltrim($str1$,$charsToRemove$)*RemovePrefix($str1$,$str2$)*Replace($str1$,$str2$,$str3$)*Rtrim($str1$,$charsToRemove$)*RemoveSuffix($str1$,$str2$)*Substr($str1$,$start$,$length$)*Upper($String$)";
        private string numericFunctions =
            @"Avg($number$)*Avg($number$,$break_col$)*AvgNonNull($number$)*AvgNonNull($number$,$break_col$)*Chr($number$)*ColMax($number$)*ColMax($number$,$break_col$)*ColMin($number$)*ColMin($number$,$break_col$)*Count($number$)*Count($number$,$break_col$)*CountDistinct($number$)*CountDistinct($number$,$break_col$)*CountNonNull($number$)*CountNonNull($number$,$break_col$)*CountNull($number$)*CountNull($number$,$break_col$)*Cume($number$)*Cume($number$,$break_col$)*Sum($number$)*Sum($number$,$break_col$)*Between($value$,$floor$,$ceiling$)*ToChar($num$,'#.00')";
        private string trendingFunctions =
            @"MovingAverage($number$, $window_size$)*MovingAverage($number$, $window_size$, $break_col$)*MovingAverageWeighted($number$, $window_size$)*MovingAverageWeighted($number$, $window_size$, $break_col$)*MovingAverageExponential($number$, $window_size$)*MovingAverageExponential($number$, $window_size$, $break_col$)*MovingDiff($number$, $window_size$)*MovingDiff($number$, $window_size$, $break_col$)*MovingMax($number$, $window_size$)*MovingMax($number$, $window_size$, $break_col$)*MovingMedian($number$, $window_size$)*MovingMedian($number$, $window_size$, $break_col$)*MovingMin($number$, $window_size$)*MovingMin($number$, $window_size$, $break_col$)*MovingSum($number$, $window_size$)*MovingSum($number$, $window_size$, $break_col$)*";

        #region events
        public event ConditionChanged OnConditionChanged;
        public event EnterCustom OnEnterCustom;
        #endregion;

        #region Constructor
        public DataCleansingExpressionControl() {
            InitializeComponent();
            expressionEdit.Properties.HideSelection = false;
            expressionEdit.KeyDown += new KeyEventHandler(expressionEdit_KeyDown);
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// A Return key press raises OnEnterCustom with no arguments, and only when a handler is
        /// attached. The key still reaches the memo, so the newline is not suppressed here.
        /// </summary>
        private void expressionEdit_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return && OnEnterCustom != null) {
                OnEnterCustom();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Parses p as an Int32. Text that parses, such as "42", is returned as it is. Other text
        /// without an operator character gets double quotes, so "abc" becomes "\"abc\"", while
        /// "a+b" is left as it is.
        /// </summary>
        private string FormatCheckValue(string p) {
            string newValue = p;
            try {
                Convert.ToInt32(p);

            } catch {

                if (newValue.IndexOfAny(new char[] { '+', '-', '*', '/', '\\', '<', '=', '>', '%' }) == -1
                    && !newValue.Contains("<=")
                    && !newValue.Contains("<>")
                    && !newValue.Contains(">=")
                    ) {
                    newValue = "\"" + p + "\"";
                }
            }
            return newValue;
        }
        #endregion

        #region UI Events
        private void optionsList_DoubleClick(object sender, EventArgs e) {
            // A double-click with nothing selected gives -1, and this check returns before the
            // item lookup.
            if (optionsList.SelectedIndex < 0) {
                return;
            }
            AppendText((string)optionsList.Items[optionsList.SelectedIndex]);
            // Must run after AppendText so that it sees the newly inserted template and can select
            // its first placeholder.
            HighlightNextSelection();
        }

        public FastColumnCollection Fields {
            get { return fields; }
            set {
                fields = value;
                if (fields != null) {
                    // Selecting index 0 relies on "Fields" being the first item the designer adds
                    // to typeListBox, so the category display matches the field captions loaded
                    // next.
                    typeListBox.SetSelected(0, true);
                    optionsList.Items.Clear();
                    LoadVariables();
                }
            }
        }

        public string Expression {
            get { return expressionEdit.Text; }
            set { expressionEdit.Text = value; }
        }

        private string currVarname = string.Empty;
        private FastColumnCollection fields;

        /// <summary>
        /// Always clears optionsList first, so each click shows a single category. A category name
        /// that matches no case leaves the list empty.
        /// </summary>
        private void typeListBox_Click(object sender, EventArgs e) {
            optionsList.Items.Clear();

            switch (typeListBox.SelectedValue.ToString()) {
                case "Fields":
                    LoadVariables();
                    break;
                case "Operators":
                    optionsList.Items.AddRange(operators.Split(",".ToCharArray()));
                    break;
                case "Date Functions":
                    optionsList.Items.AddRange(dateFunctions.Split("*".ToCharArray()));
                    break;
                case "Math Functions":
                    optionsList.Items.AddRange(mathFunctions.Split("*".ToCharArray()));
                    break;
                case "String Functions":
                    optionsList.Items.AddRange(stringFunctions.Split("*".ToCharArray()));
                    break;
                case "Statistical Functions":
                    optionsList.Items.AddRange(statisicalFunctions.Split("*".ToCharArray()));
                    break;
                case "Numeric Functions":
                    optionsList.Items.AddRange(numericFunctions.Split("*".ToCharArray()));
                    break;
                case "Trending Functions":
                    optionsList.Items.AddRange(trendingFunctions.Split("*".ToCharArray()));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Expects fields to be set already, because the foreach walks it directly. Any exception
        /// is rethrown to the caller.
        /// </summary>
        private void LoadVariables() {
            try {

                foreach (FastColumn column in fields) {
                    // Backslashes are escaped before ']' so that the backslashes added for ']' are
                    // not doubled. For example, x\y] becomes x\\y\] and is listed as [x\\y\]].
                    string fieldCaption = column.Caption.Replace(@"\", @"\\");
                    fieldCaption = fieldCaption.Replace(@"]", @"\]");

                    optionsList.Items.Add(string.Format("[{0}]", fieldCaption));
                }
            } catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// When text is selected, for example a placeholder chosen by HighlightNextSelection, it is
        /// replaced in place and no space is added.
        /// </summary>
        private void AppendText(string text) {
            if (expressionEdit.SelectedText.Length > 0) {
                expressionEdit.SelectedText = text;
                return;
            }

            // Adds one separating space only when the text is non-empty and doesn't already end in
            // a space. For example, "[Price]" plus "Abs($number$)" gives "[Price] Abs($number$)".
            if (expressionEdit.Text.Length > 0) {
                if (!expressionEdit.Text.EndsWith(" ")) {
                    expressionEdit.Text += " ";
                }
            }

            expressionEdit.Text += text;

        }

        /// <summary>
        /// Always searches from the start of the whole text, so the earliest unfilled placeholder
        /// is selected first, even one from an earlier insertion.
        /// </summary>
        private void HighlightNextSelection() {

            string exp = expressionEdit.Text;
            int firstDollarIdx = exp.IndexOf("$", 0);
            if (firstDollarIdx >= 0) {
                int secondDollarIdx = exp.IndexOf("$", firstDollarIdx + 1);
                if (secondDollarIdx >= 0) {
                    expressionEdit.Focus();
                    // The span includes both dollar signs. In "Round($number$, $places$)" the
                    // signs sit at 6 and 13, so the length is 13 - 6 + 1 = 8, which selects
                    // "$number$".
                    expressionEdit.Select(firstDollarIdx, (secondDollarIdx) - firstDollarIdx + 1);

                }
            } else {
                expressionEdit.Focus();
                expressionEdit.SelectionStart = expressionEdit.Text.Length;
            }
        }
        #endregion

        /// <summary>
        /// Passes the whole current text, not only the change, to the OnConditionChanged
        /// subscribers.
        /// </summary>
        private void expressionEdit_TextChanged(object sender, EventArgs e) {
            if (OnConditionChanged != null) {
                OnConditionChanged(expressionEdit.Text);
            }
        }

        /// <summary>
        /// These button handlers append straight to the end of the text. Unlike AppendText, they
        /// add no spacing and ignore any selection, so a highlighted placeholder stays in place.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            expressionEdit.Text += "+";
        }

        private void btnSubtract_Click(object sender, EventArgs e) {
            expressionEdit.Text += "-";
        }

        private void btnTimes_Click(object sender, EventArgs e) {
            expressionEdit.Text += "*";
        }

        /// <summary>
        /// The button's caption is "%", but it appends "/".
        /// </summary>
        private void btnDivide_Click(object sender, EventArgs e) {
            expressionEdit.Text += "/";
        }

        private void btnParens_Click(object sender, EventArgs e) {
            // Appends an empty pair of parentheses and leaves the caret where it is rather than
            // between them.
            expressionEdit.Text += "()";
        }

        private void btnEqual_Click(object sender, EventArgs e) {
            expressionEdit.Text += "=";
        }

        private void btnNotEqual_Click(object sender, EventArgs e) {
            expressionEdit.Text += "!=";
        }

        private void btnLessthan_Click(object sender, EventArgs e) {
            expressionEdit.Text += "<";
        }

        private void btnGreaterThan_Click(object sender, EventArgs e) {
            expressionEdit.Text += ">";
        }

        private void btnLessThanEqual_Click(object sender, EventArgs e) {
            expressionEdit.Text += "<=";
        }

        private void btnGreaterThanEqual_Click(object sender, EventArgs e) {
            expressionEdit.Text += ">=";
        }

        private void btnAnd_Click(object sender, EventArgs e) {
            // The word operators are padded with spaces on both sides so they stay separate from
            // the tokens around them.
            expressionEdit.Text += " And ";
        }

        private void btnOr_Click(object sender, EventArgs e) {
            expressionEdit.Text += " Or ";
        }

        private void btnNot_Click(object sender, EventArgs e) {
            expressionEdit.Text += " Not ";
        }

        private void DataCleansingExpressionControl_Load(object sender, EventArgs e) {

        }
    }
}
