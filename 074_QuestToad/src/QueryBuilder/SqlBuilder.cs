using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using System.Xml;
using System.Text;
using System.Globalization;
using System.Drawing;
using System.Text.RegularExpressions;
using DevExpress.XtraTreeList.Nodes;

using ActiproSoftware.SyntaxEditor;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Editor.Indicators;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.ModelerDrawing.DrawingControls;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;
using DevExpress.XtraTreeList.Columns;
using Quest.Toad.DatabaseBrowser;
using Quest.PersistentCache;

namespace Quest.Toad.QueryBuilder
{
    public static class SqlBuilder
    {
        /// <summary>
        /// A format string with two placeholders joined by an equals sign; for example, arguments
        /// "col" and "x" give "col = x".
        /// </summary>
        public const string DateRangeTag = "{0} = {1}";
        const string parseOriginalDateRange = @"=.?''/\*(.*?)\*/|=.?''[ \t]+/\*(.*?)\*/";
        /// <summary>
        /// Matches the fixed keyword in the pattern, plus at most one whitespace character, in
        /// group 1. An optional parenthesised argument list follows, with its inner text in group
        /// 2. The whole match, keyword and parentheses included, is what gets replaced.
        /// </summary>
        const string parseDateRange = @"(?:(?:(ToadDateRange[\s]?)(?:\((.*?)\))?))";
        /// <summary>
        /// Matches "=" and any whitespace, then captures calendar__word__word__ in group 1. Because
        /// \w includes underscores, "= calendar__gregorian__last_week__" captures
        /// "calendar__gregorian__last_week__".
        /// </summary>
        const string parseDateRangeSimple = @"=\s*(calendar__\w+__\w+__)";

        /// <summary>
        /// Clauses of the most recent SELECT built by GenerateSqlStatement. storeAllClause writes
        /// them and GenerateCreateAsStatement reads them. Because the class is static, every caller
        /// shares the same values.
        /// </summary>
        private static SelectClauses selectClauses;
        /// <summary>
        /// Source connection of the last column processed in the most recent build. The create
        /// view/table generators pass it to GetEngine.
        /// </summary>
        private static IConnection currentConnection;

        /// <summary>
        /// Returns null for null SQL. Otherwise it runs EvalReplacer's three replacement passes
        /// over the text and returns the result.
        /// </summary>
        public static string EvaluateSql(Connection connection, string sql)
        {
            if (sql == null)
                return null;

            // Object initialisers set both fields before ReplacedSql is read, because the match
            // callbacks need Connection.
            EvalReplacer eval = new EvalReplacer() { Connection = connection, Sql = sql };
            return eval.ReplacedSql;
        }

        /// <summary>
        /// Carries the connection and the SQL into the regex match callbacks. Reading ReplacedSql
        /// overwrites Sql with the output of the first two passes.
        /// </summary>
        class EvalReplacer
        {
            public Quest.Toad.Db.Connection Connection;
            public string Sql;

            /// <summary>
            /// Runs three passes in a fixed order: a tag inside a comment after an empty string
            /// literal, then a bare tag after "=", then the keyword call form. The earlier passes
            /// remove text that the later patterns could otherwise also match.
            /// </summary>
            public string ReplacedSql
            {
                get
                {
                    Regex regex = new Regex(parseOriginalDateRange);
                    Sql = regex.Replace(Sql, delegate(Match match)
                    {
                        // Only one alternative of the pattern can match, so exactly one of groups
                        // 1 and 2 holds the tag text.
                        string dateRange = string.IsNullOrEmpty(match.Groups[1].Value) ? match.Groups[2].Value : match.Groups[1].Value;
                        return SqlBuilder.DateRange(dateRange, Connection);
                    });

                    regex = new Regex(parseDateRangeSimple);
                    Sql = regex.Replace(Sql, delegate(Match match)
                    {
                        // The "=" and the tag are both replaced, so "d =
                        // calendar__gregorian__today__" becomes "d  BETWEEN a AND b".
                        string result = SqlBuilder.DateRange(match.Groups[1].Value, Connection);
                        // When DateRange returns empty because the label is unknown, the matched
                        // text is put back unchanged. The SQL then keeps the tag as written.
                        return string.IsNullOrEmpty(result) == false ? result : match.Groups[0].Value;
                    });

                    // The third pass returns its output directly and does not write it back to
                    // Sql.
                    regex = new Regex(parseDateRange);
                    return regex.Replace(Sql, delegate(Match match)
                    {
                        string txt = string.Empty;
                        // Group 1 holds the keyword plus at most one whitespace character, so
                        // trimming it leaves the bare keyword.
                        if (match.Groups[1].Value.Trim().Equals("ToadDateRange"))
                        {
                            // The second comma-separated argument is the tag and the first is
                            // dropped. For example, "(col, calendar__gregorian__today__)" trims to
                            // ["col", "calendar__gregorian__today__"], and only the second element
                            // goes to DateRange.
                            string parms = match.Groups[2].Value;
                            // With no parentheses, group 2 is empty and Split returns one empty
                            // element. The length check then sends that case to the empty branch.
                            string[] split = parms.Split(',');
                            string[] allParms = split.Select(x => x.Trim()).ToArray();
                            //return a String Empty if the dateRange is not found
                            txt = allParms.Length > 1 ? SqlBuilder.DateRange(allParms[1], Connection) : string.Empty;
                        }
                        // The text returned replaces the keyword and its parenthesised arguments
                        // together.
                        return txt;
                    });
                }
            }
        }
        


        //================  Start Date Range routines =====================
        private static int m_MaxDateRangeLength = -1;
        /// <summary>
        /// Uses the same pattern as parseDateRangeSimple, compiled once for the frequent hover
        /// calls. Singleline only changes what "." matches, and the pattern has no ".".
        /// </summary>
        private static readonly Regex m_dateRangeRegex = new Regex(@"=\s*(calendar__\w+__\w+__)", RegexOptions.Compiled | RegexOptions.Singleline);
        /// <summary>
        /// The one link indicator that the hover code currently shows. It is static, so it is
        /// shared by every editor control. RemoveDateRangeLink is the only place that clears it.
        /// </summary>
        private static LinkIndicator m_dateRangeLink = null;

        /// <summary>
        /// Gets the tag used to indicate that a static string is being used
        /// to indicate a date range that needs to be dynamically created.
        /// </summary>
        public static string CalendarTag
        {
            get
            {
                // Looked up through Global.GetString with the key "calendar" on every read.
                // IsDateRangeLabel compares against it without regard to case.
                return Global.GetString(typeof(SqlBuilder), "calendar");
            }
        }
        /// <summary>
        /// Gets the tag used to indicate that a static string is being used
        /// to indicate a date range that needs to be dynamically created.
        /// </summary>
        public static string DateRangeCalendarTag
        {
            get
            {
                // For example, formatting with "gregorian" and "today" gives
                // "<tag>__gregorian__today__". Splitting that on "__" gives the three parts that
                // IsDateRangeLabel requires.
                return CalendarTag + "__{0}__{1}__";
            }
        }

        /// <summary>
        /// Creates a list of Date Range labels.
        /// </summary>
        /// <returns>A list of Date Range labels.</returns>
        public static List<string> DateRangeLabels()
        {
            // The order matters: DateRange's switch maps index 0 through 12 of this list to fixed
            // ranges. Inserting, removing or reordering an entry changes which range every label
            // produces.
            return new List<string>() {
                                Global.GetString(typeof(SqlBuilder), "Today"),
                                Global.GetString(typeof(SqlBuilder), "Yesterday"),
                                Global.GetString(typeof(SqlBuilder), "Current week"),
                                Global.GetString(typeof(SqlBuilder), "Last week"),
                                Global.GetString(typeof(SqlBuilder), "Last 7 days"),
                                Global.GetString(typeof(SqlBuilder), "Last 15 days"),
                                Global.GetString(typeof(SqlBuilder), "Last 30 days"),
                                Global.GetString(typeof(SqlBuilder), "Current month"),
                                Global.GetString(typeof(SqlBuilder), "Last month"),
                                Global.GetString(typeof(SqlBuilder), "Current quarter"),
                                Global.GetString(typeof(SqlBuilder), "Last quarter"),
                                Global.GetString(typeof(SqlBuilder), "Current year"),
                                Global.GetString(typeof(SqlBuilder), "Last year")};
        }

        /// <summary>
        /// Gets the name used to label the gregorian calendar type.
        /// </summary>
        public static string GregorianCalendarType
        {
            get
            {
                return Global.GetString(typeof(SqlBuilder), "Gregorian");
            }
        }

        /// <summary>
        /// Gets the name used to label the fiscal calendar type.
        /// </summary>
        public static string FiscalCalendarType
        {
            get
            {
                return Global.GetString(typeof(SqlBuilder), "Fiscal");
            }
        }

        /// <summary>
        /// Gets the name used to label the academic calendar type.
        /// </summary>
        public static string AcademicCalendarType
        {
            get
            {
                return Global.GetString(typeof(SqlBuilder), "Academic");
            }
        }
        /// <summary>
        /// Gets the name used to label the custom calendar type.
        /// </summary>
        public static string CustomCalendarType
        {
            get
            {
                return Global.GetString(typeof(SqlBuilder), "Custom");
            }
        }

        /// <summary>
        /// Gets a list of calendar types.
        /// </summary>
        public static ArrayList CalendarTypes
        {
            get
            {
                // A new list is built on every read, in the order Gregorian, Fiscal, Academic,
                // Custom. MaxDateRangeLength scans it for the longest name.
                return new ArrayList(new string[] {
             SqlBuilder.GregorianCalendarType
                        , SqlBuilder.FiscalCalendarType
                        , SqlBuilder.AcademicCalendarType
                    , SqlBuilder.CustomCalendarType
             });
            }
        }
        

        /// <summary>
        /// Creates a list of Date Range labels based on a type of calendar.
        /// </summary>
        /// <param name="calendarType">Calendar name.</param>
        /// <returns>List of Date Range labels.</returns>
        public static List<string> DateRangeLabels(string calendarType)
        {
            // Starts with the 13 fixed labels and adds the period names of a cached calendar after
            // them. Custom periods therefore get indexes of 13 or more, which DateRange handles in
            // its default branch.
            List<string> labels = DateRangeLabels();

            DataSet ds = null;
            // The cache is keyed by the normalized name, so "Fiscal Year" is looked up as
            // "fiscal_year".
            calendarType = NormalizeName(calendarType);
            // Without a cached calendar the fixed list is returned as is.
            if (Quest.PersistentCache.PersistentCache.Contains(calendarType, DimensionTypes.Calendar))
            {
                string dataSetXml = Quest.PersistentCache.PersistentCache.GetValue(calendarType, DimensionTypes.Calendar);
                // The cached value is XML for a DataSet that is expected to hold a "Periods" table
                // and a "Details" table.
                ds = GetDataSet(dataSetXml);

                DataTable table = ds.Tables["Periods"];
                // Periods are added only when the Periods table has a ColumnPeriodName column.
                if (table.Columns.Contains("ColumnPeriodName"))
                {
                    string label = ds.Tables["Details"].Rows[0]["ColumnPeriodName"].ToString();

                    foreach (DataRow row in table.Rows)
                    {
                        // Names are trimmed and blanks are skipped. A name equal to a fixed label
                        // also appears among the first 13 entries, and IndexOf in DateRange finds
                        // that earlier entry first.
                        label = row["ColumnPeriodName"].ToString().Trim();
                        if (string.IsNullOrEmpty(label) == false)
                            labels.Add(label);
                    }
                }
            }
            return labels;
        }
        /// <summary>
        /// Determines if the specified string is a Date Range label.
        /// </summary>
        /// <param name="dateRangeLabel">The string to test</param>
        /// <returns>True, if the string is a Date Range; otherwise false.</returns>
        public static bool IsDateRangeLabel(string dateRangeLabel)
        {
            // The argument must not be null. It needs the calendar tag prefix (compared ignoring
            // case with the current culture), a trailing "__", and exactly three non-empty parts
            // after splitting on "__". For example, "calendar__gregorian__today__" gives three
            // parts and is accepted. "calendar__today__" gives two and is rejected, and a label
            // that itself contains "__" gives four and is rejected.
            if ((dateRangeLabel.StartsWith(CalendarTag, true, CultureInfo.CurrentCulture)) &&
                (dateRangeLabel.EndsWith("__")))
            {
                string[] l = dateRangeLabel.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                if (l.Length == 3)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the middle part with underscores turned back into spaces, so
        /// "calendar__fiscal_year__today__" gives "fiscal year". Text that is not a tag is returned
        /// unchanged.
        /// </summary>
        public static string CalendarType(string dateRangeLabel)
        {
            if (IsDateRangeLabel(dateRangeLabel))
            {
                string[] l = dateRangeLabel.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                return DenomalizeName(l[1]);
            }
            return dateRangeLabel;
        }
        /// <summary>
        /// Returns the last part with spaces restored, so "calendar__gregorian__last_week__" gives
        /// "last week". Text that is not a tag comes back unchanged.
        /// </summary>
        public static string DateRangeLabel(string dateRangeLabel)
        {
            if (IsDateRangeLabel(dateRangeLabel))
            {
                string[] l = dateRangeLabel.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                return DenomalizeName(l[2]);
            }
            return dateRangeLabel;
        }

        /// <summary>
        /// Trims the name, lowercases it with the current culture and turns spaces into
        /// underscores, so " Last Week" becomes "last_week". This is the form used inside tags and
        /// as the cache key.
        /// </summary>
        public static string NormalizeName(string name)
        {
            return name.Trim().ToLower().Replace(' ', '_');
        }
        /// <summary>
        /// Reverses only the space-to-underscore step; the original case is not restored. For
        /// example, "last_week" gives "last week".
        /// </summary>
        public static string DenomalizeName(string name)
        {
            return name.Trim().Replace('_', ' ');
        }

        /// <summary>
        /// Returns true when control is null or its text has no Unicode symbol or punctuation
        /// characters.
        /// </summary>
        public static bool IsValidCalendarName(ErrorProvider errorProvider, Control control)
        {
            bool result = true;
            // Clearing first removes an error from an earlier check even when this check passes.
            errorProvider.Clear();
            if (control != null)
            {
                // \p{P} includes the underscore (connector punctuation), so names cannot contain
                // "_". NormalizeName then stays reversible by DenomalizeName, and "__" stays a
                // clear separator in tags.
                Regex regex = new Regex(@"[\p{S}\p{P}]");
                if (regex.IsMatch(control.Text))
                {
                    errorProvider.SetError(control, Global.GetString(typeof(SqlBuilder), "Only letters, numbers, and spaces can be used in the name."));
                    result = false;
                }
            }
            return result;
        }

        //used to determine where to start to payrtially match a text for a DateRange tag
        private static int MaxDateRangeLength
        {
            get
            {
                // The value is computed once and cached. Only the 13 fixed labels and the four
                // calendar type names are measured.
                if (m_MaxDateRangeLength == -1)
                {
                    string label = string.Empty;
                    foreach (string rangeLabel in DateRangeLabels())
                    {
                        if (rangeLabel.Length > label.Length)
                            label = rangeLabel;
                    }

                    string calendar = string.Empty;
                    foreach (string c in SqlBuilder.CalendarTypes)
                    {
                        if (c.Length > calendar.Length)
                            calendar = c;
                    }

                    // For example, if the longest label were "Current quarter" and the longest
                    // type "Gregorian", the tag "calendar__gregorian__current_quarter__" has 38
                    // characters.
                    string tag = string.Format(SqlBuilder.DateRangeCalendarTag, SqlBuilder.NormalizeName(calendar), SqlBuilder.NormalizeName(label));
                    m_MaxDateRangeLength = tag.Length;
                }
                return m_MaxDateRangeLength;
            }
        }

        /// <summary>
        /// Maps the mouse position to a document offset and reads a window of text around it. If a
        /// tag spans that offset, the method shows it as a link with the resolved BETWEEN text and
        /// sets a hand cursor; otherwise it removes any existing link. Every exception is
        /// swallowed.
        /// </summary>
        public static void ShowLinkIfOverDateRange(EditorControl editorControl)
        {
            try
            {
                EditorView editorView = editorControl.Editor.SelectedView;
                Point location = editorControl.PointToClient(Cursor.Position);
                EditPosition editPosition = editorView.LocationToPosition(location, LocationToPositionAlgorithm.Nearest);
                // Ensure that the position is valid (only if <editPosition> is a real text position and 
                // if the mouse is over the text area -- otherwise you'll get a false position)
                if (editPosition.IsEmpty || editorView.IsEditPositionVirtual(editPosition, true))
                {
                    // Off the text area there can be no tag under the mouse, so any old link is
                    // dropped.
                    RemoveDateRangeLink(editorControl);
                    return;
                }

                int offset = editorView.LocationToOffset(location, LocationToPositionAlgorithm.Nearest);

                // Create a string with enough text backwards and forward from the offset where a date range tag could be defined based on the selected language.
                int start = Math.Max(offset - (MaxDateRangeLength + 2), 0);
                // For example, with offset 100 and MaxDateRangeLength 38, start is 100 - 40 = 60
                // and length is min(78, document length - 60). That window covers 40 characters
                // before the mouse and 38 after, enough to hold a tag of the maximum length on
                // either side.
                int length = Math.Min((MaxDateRangeLength * 2) + 2, editorControl.Editor.Document.Length - start);

                string s = editorControl.Editor.Document.GetSubstring(start, length);

                // Test to see if there is a date range tag in the string.
                if (string.IsNullOrEmpty(s))
                {
                    // An empty window can only happen when the document is empty or start sits at
                    // its end.
                    RemoveDateRangeLink(editorControl);
                    return;
                }

                // This quick test avoids the newline replacement and rescan when the window holds
                // no tag.
                Match match = m_dateRangeRegex.Match(s);
                if (!match.Success)
                {
                    RemoveDateRangeLink(editorControl);
                    return;
                }

                // Replace carraige returns / line feeds so that off matches the position of 
                // the mouse in the text box
                s = s.Replace("\r\n", "\n");
                // Matching again after the replacement puts every capture index in the collapsed
                // text, which is where pos is measured.
                match = m_dateRangeRegex.Match(s);

                // The position in the string that we want to test.
                int pos = offset - start;

                // Walks the matches in order. The first tag whose captured span contains pos wins.
                // The test includes the end, so the position right after the tag also counts.
                while (match.Success)
                {
                    Capture cap = match.Groups[1];

                    // If this is a valid match.
                    if (pos >= cap.Index && pos <= cap.Index + cap.Length)
                    {
                        // DateRange returns empty for labels it cannot resolve, and such tags get
                        // no link.
                        string l = DateRange(cap.Value, editorControl.Connection).Trim();
                        if (string.IsNullOrEmpty(l))
                        {
                            RemoveDateRangeLink(editorControl);
                            return;
                        }

                        // The indicator is created with the BETWEEN text, which
                        // ShowDateRangeInfoIfOverLink later reads back as the link object.
                        LinkIndicator li = new LinkIndicator(null, l);
                        // The indicator is recorded only when the editor accepts it. This lets
                        // RemoveDateRangeLink remove exactly the one that was added.
                        if (editorControl.AddSpanIndicator(li, start + match.Groups[1].Index, match.Groups[1].Length) != null)
                            m_dateRangeLink = li;

                        // RemoveDateRangeLink resets this cursor to null when the link goes away.
                        editorControl.Editor.Cursor = Cursors.Hand;
                        return;
                    }
                    match = match.NextMatch();
                }
                // A tag exists in the window, but none covers the mouse position.
                RemoveDateRangeLink(editorControl);
            }
            catch
            {
                //swallow exceptions because this is a visual element only
            }
        }

        /// <summary>
        /// Removes the recorded indicator and resets the cursor only when one is recorded. The
        /// field is cleared in both cases, so repeated calls are harmless.
        /// </summary>
        public static void RemoveDateRangeLink(EditorControl editorControl)
        {
            try
            {
                if (m_dateRangeLink != null)
                {
                    editorControl.RemoveSpanIndicator(m_dateRangeLink);
                    editorControl.Editor.Cursor = null;
                }
                m_dateRangeLink = null;
            }
            catch
            {
                //swallow exceptions because this is a visual element only
            }
        }


        /// <summary>
        /// Finds link indicators on the mouse's line whose range includes the offset (the end is
        /// included). For each one that carries non-empty text it queues a confirmation dialog. The
        /// loop does not stop at the first hit, so overlapping links would each queue a dialog.
        /// </summary>
        public static void ShowDateRangeInfoIfOverLink(EditorControl editorControl)
        {
            try
            {
                EditorView editorView = editorControl.Editor.SelectedView;
                Point location = editorControl.PointToClient(Cursor.Position);
                EditPosition editPosition = editorView.LocationToPosition(location, LocationToPositionAlgorithm.Nearest);
                // Ensure that the position is valid (only if <editPosition> is a real text position and 
                // if the mouse is over the text area -- otherwise you'll get a false position)
                if (editPosition.IsEmpty || editorView.IsEditPositionVirtual(editPosition, true))
                    return;

                int offset = editorView.LocationToOffset(location, LocationToPositionAlgorithm.Nearest);

                // Only span indicators on the mouse's line are checked, so a link that starts on
                // another line is not found here.
                foreach (Indicator indicator in editorControl.Editor.Document.Lines[editPosition.Line].SpanIndicators)
                {
                    LinkIndicator li = indicator as LinkIndicator;
                    if (li != null && (offset >= li.TextRange.StartOffset) &&
                        (offset <= li.TextRange.StartOffset + li.TextRange.Length))
                    {
                        string text = li.LinkObject as string;
                        if (!string.IsNullOrEmpty(text))
                        {
                            DateRangeConfirmationEventArgs e = new DateRangeConfirmationEventArgs(text);
                            // The dialog is queued through Global.BeginInvoke rather than shown
                            // inside the hover handling.
                            Global.BeginInvoke(new DateRangeConfirmationDelegate(DateRangeConfirmation), e);
                        }
                    }
                }
            }
            catch
            {
                //swallow exceptions because this is a visual element only
            }
        }

        /// <summary>
        /// Its signature matches DateRangeConfirmation so that Global.BeginInvoke can call it with
        /// the event args.
        /// </summary>
        delegate void DateRangeConfirmationDelegate(DateRangeConfirmationEventArgs e);

        /// <summary>
        /// Shows an information dialog with only an OK button and the resolved range text as its
        /// detail.
        /// </summary>
        private static void DateRangeConfirmation(DateRangeConfirmationEventArgs e)
        {
            ConfirmationForm.Show(
                Confirmations.Generic,
                ConfirmationButtons.OK,
                SystemIcons.Information,
                Global.GetString(typeof(SqlBuilder), "Date Range Substitution"),
                Global.GetString(typeof(SqlBuilder), "The Date Range label will be replaced with the following text:"),
                null,
                e.DateRange);
        }


        /// <summary>
        /// Gets the date range query to replace the label.
        /// </summary>
        /// <param name="dateRangeLabel">Date range label.</param>
        /// <returns>The replaced date range query.</returns>
        public static string DateRange(string dateRangeLabel, IConnection connection)
        {
            string[] s;
            string calendarType = string.Empty;
            List<string> dateRangeNames;

            // GetEngine falls back to the ANSI92 engine when the connection is null or has no
            // registered engine, so formatting always has an engine.
            SqlEngine engine = GetEngine(connection);

            // Tag form: part 1 is the calendar type and part 2 is the label. Both the label and
            // the candidate list are lowercased with spaces turned into underscores, so
            // "last_week" matches "Last week" and a custom "Sprint 3" matches "sprint_3".
            if (IsDateRangeLabel(dateRangeLabel))
            {
                s = dateRangeLabel.Split(new string[] { "__" }, StringSplitOptions.RemoveEmptyEntries);
                calendarType = s[1].Trim();
                // The label is lowercased here, and the default branch relies on that when it
                // compares it with ColumnPeriodNameNormalized.
                dateRangeLabel = s[2].Trim().ToLower();

                dateRangeNames = DateRangeLabels(calendarType).Select(x => x.ToLower().Replace(' ', '_')).ToList<string>();
            }
            else
            {
                // Plain labels such as "Last week" are compared in lowercase with spaces kept, and
                // calendarType stays empty.
                dateRangeNames = DateRangeLabels().Select(x => x.ToLower()).ToList<string>();
            }

            DataSet ds = null;
            // ds stays null unless the calendar is cached. The week, quarter and year helpers
            // below receive it as it is.
            if (Quest.PersistentCache.PersistentCache.Contains(calendarType, DimensionTypes.Calendar))
            {
                string dataSetXml = Quest.PersistentCache.PersistentCache.GetValue(calendarType, DimensionTypes.Calendar);
                ds = GetDataSet(dataSetXml);
            }

            // The local date at midnight is the anchor for the day-based ranges.
            DateTime today = DateTime.Today;
            // Index 0 to 12 selects a fixed range. Custom period names (index 13 or more) and
            // unknown labels (-1) fall to the default branch.
            switch (dateRangeNames.IndexOf(dateRangeLabel.ToLower()))
            {
                // Every result begins with a space (" BETWEEN a AND b"), so it can follow a column
                // name directly or replace an "= ..." run.
                case 0: //Today
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfDay(today), null), engine.FormatDateTime(connection, DateUtils.GetEndOfDay(today), null));
                // Both ends are moved back one day, giving the whole of yesterday.
                case 1: //Yesterday
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfDay(today).AddDays(-1), null), engine.FormatDateTime(connection, DateUtils.GetEndOfDay(today).AddDays(-1), null));
                // Week, quarter and year bounds take the calendar DataSet, so a cached calendar
                // can move these boundaries; the month helpers below take none.
                case 2: //Current week
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfCurrentWeek(ds), null), engine.FormatDateTime(connection, DateUtils.GetEndOfCurrentWeek(ds), null));
                case 3: //Last week
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfLastWeek(ds), null), engine.FormatDateTime(connection, DateUtils.GetEndOfLastWeek(ds), null));
                // If today is day D, the range runs from the start of D-7 to the end of D-1. That
                // is seven whole days, and today is excluded. The 15 and 30 day cases follow the
                // same rule.
                case 4: //Last 7 days
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfDay(today).AddDays(-7), null), engine.FormatDateTime(connection, DateUtils.GetEndOfDay(today).AddDays(-1), null));
                case 5: //Last 15 days
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfDay(today).AddDays(-15), null), engine.FormatDateTime(connection, DateUtils.GetEndOfDay(today).AddDays(-1), null));
                case 6: //Last 30 days
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfDay(today).AddDays(-30), null), engine.FormatDateTime(connection, DateUtils.GetEndOfDay(today).AddDays(-1), null));
                // Month bounds come from DateUtils without the calendar DataSet.
                case 7: //Current month
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfCurrentMonth(), null), engine.FormatDateTime(connection, DateUtils.GetEndOfCurrentMonth(), null));
                case 8: //Last month
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfLastMonth(), null), engine.FormatDateTime(connection, DateUtils.GetEndOfLastMonth(), null));
                case 9: //Current quarter
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfCurrentQuarter(ds), null), engine.FormatDateTime(connection, DateUtils.GetEndOfCurrentQuarter(ds), null));
                case 10: //Last quarter
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfLastQuarter(ds), null), engine.FormatDateTime(connection, DateUtils.GetEndOfLastQuarter(ds), null));
                case 11: //Current year
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfCurrentYear(ds), null), engine.FormatDateTime(connection, DateUtils.GetEndOfCurrentYear(ds), null));
                case 12: //Last year
                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfLastYear(ds), null), engine.FormatDateTime(connection, DateUtils.GetEndOfLastYear(ds), null));
                default: //Custom calendar, if not - return string.Empty
                    // Without a cached calendar, a label outside the fixed list cannot be
                    // resolved.
                    if (ds != null)
                    {
                        DataTable table = ds.Tables["Periods"];

                        if (table.Columns.Contains("ColumnPeriodName"))
                        {
                            // Single quotes are doubled for the DataTable filter syntax, so a
                            // label "o'brien" filters on 'o''brien'. The column compared is the
                            // normalized period name.
                            DataRow[] dr = table.Select(string.Format("ColumnPeriodNameNormalized = '{0}'", dateRangeLabel.Replace("'", "''")));

                            if (dr.Length > 0)
                            {
                                // The first matching period row provides the range. Both columns
                                // must hold DateTime values, or the casts throw.
                                return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, (DateTime)dr[0]["ColumnDateFrom"]), engine.FormatDateTime(connection, (DateTime)dr[0]["ColumnDateTo"]));
                            }
                            else
                            {
                                // The Details table must have at least one row. Its period name
                                // drives the relative "Current"/"Last" labels.
                                string periodName = ds.Tables["Details"].Rows[0]["ColumnPeriodName"].ToString();

                                // For example, with period name "Sprint", the label
                                // "current_sprint" equals NormalizeName("Current Sprint") and
                                // selects the current period's bounds.
                                if (NormalizeName(dateRangeLabel).Equals(NormalizeName(string.Format("Current {0}", periodName))))
                                {
                                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfCurrentPeriod(ds)), engine.FormatDateTime(connection, DateUtils.GetEndOfCurrentPeriod(ds)));
                                }
                                else if (NormalizeName(dateRangeLabel).Equals(NormalizeName(string.Format("Last {0}", periodName))))
                                {
                                    // "last_sprint" in the same example selects the previous
                                    // period.
                                    return string.Format(" BETWEEN {0} AND {1}", engine.FormatDateTime(connection, DateUtils.GetStartOfLastPeriod(ds)), engine.FormatDateTime(connection, DateUtils.GetEndOfLastPeriod(ds)));
                                }
                            }
                        }
                    }
                    // An empty string means "not a known range". EvalReplacer's simple pass then
                    // keeps the original text, and the hover code shows no link.
                    return string.Empty;
            }
        }
//================  End Date Range routines =====================


        public static DataSet GetDataSet(string dataSetXml)
        {
            // Fragment conformance lets the cached XML parse without a document-level wrapper or
            // declaration. Whitespace-only nodes are ignored.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.ConformanceLevel = ConformanceLevel.Fragment;
            settings.IgnoreWhitespace = true;

            XmlReader reader = XmlReader.Create(new StringReader(dataSetXml), settings);
            DataSet ds = new DataSet();
            // XmlReadMode.Auto reads an inline schema when one is present and infers one
            // otherwise. Table and column names therefore come from the XML itself.
            ds.ReadXml(reader, XmlReadMode.Auto);
            return ds;
        }

        /// <summary>
        /// Builds the key "Database:{type}/Engine:{type}" from the connection type; for a type "X"
        /// that is "Database:X/Engine:X". A registered facility's instance is cast to SqlEngine,
        /// and anything else gets a new ANSI92 engine.
        /// </summary>
        public static SqlEngine GetEngine(IConnection connection)
        {
            if (connection != null)
            {
                string facilityName = string.Format("Database:{0}/Engine:{0}", connection.Type);
                Facility f = FacilityFactory.GetFacility(facilityName);
                if (f != null)
                    return (SqlEngine)f.Instance;
                else
                    return new SqlEngineAnsi92();
            }
            else
                return new SqlEngineAnsi92();
        }

        // Convert the sort string into a SQL-friendly sort command
        public static string ConvertSortString(string sort)
        {
            // The comparison is an exact, case-sensitive match against the localized words. The
            // result is the localized keyword resource.
            if (sort.Equals(Global.GetString(typeof(SqlBuilder), "Ascending")))
                return Global.GetString(typeof(SqlBuilder), "ASC");
            if (sort.Equals(Global.GetString(typeof(SqlBuilder), "Descending")))
                return Global.GetString(typeof(SqlBuilder), "DESC");

            // Any other value, such as an unsorted column, gives no direction text.
            return "";
        }

        /// <summary>
        /// Return the comment that comes immediately after the identified variable.
        /// </summary>
        public static string GetVariableComment(int startIndex, string sql)
        {
            // A negative start index means "no variable" and gives an empty result. A start index
            // past the end of the SQL throws from Substring.
            if (startIndex >= 0)
            {
                string s = sql.Substring(startIndex);
                string[] split = s.Split(new string[] { "/*", "*/" }, StringSplitOptions.RemoveEmptyEntries);
                if (split.Length > 1)
                {
                    return split[1].Trim();
                }
            }
            return string.Empty;
        }

        // Builds the sql statement
        public static string GenerateSqlStatement(ColumnCriteriaCollection columnCriteria, DiagramControl diagramControl,
            bool distinct, int topRowcount, bool topPercent, bool heterogeneousQuery, out bool groupByOrAggregateComplete, 
            QueryBuilderControl model)
        {
            // The public entry passes false for the final parameter.
            return GenerateSqlStatement(columnCriteria, diagramControl, distinct, topRowcount, topPercent, heterogeneousQuery, out groupByOrAggregateComplete, model, false);
        }

        // Builds the sql statement
        private static string GenerateSqlStatement(ColumnCriteriaCollection columnCriteria, DiagramControl diagramControl,
            bool distinct, int topRowcount, bool topPercent, bool heterogeneousQuery, out bool groupByOrAggregateComplete, 
            QueryBuilderControl model, bool whereAlwaysFalse)
        {
            // The result starts empty and is returned as "" when nothing can be built.
            string sql = "";
            // Stays true unless the grouped and aggregated columns are fewer than the visible
            // columns (see below).
            groupByOrAggregateComplete = true;

            // The empty case returns before storeAllClause runs, so selectClauses then keeps
            // whatever the previous build stored.
            TableObjectCollection tables = diagramControl.Tables;

            //if no tables are returned just return an empty string.
            if (tables.Count > 0 && columnCriteria.Count > 0)
            {
                // Relations are used only when joins are built, after the column loop.
                RelationObjectCollection relations = diagramControl.Relations;

                StringBuilder strColumns = new StringBuilder();
                StringBuilder strGroupBy = new StringBuilder();
                StringBuilder strTables = new StringBuilder();
                StringBuilder strWhere = new StringBuilder();
                StringBuilder strOrderBy = new StringBuilder();
                StringBuilder strHaving = new StringBuilder();

                IConnection srcConnection = null;
                // Sorted by the position the user entered, so clause order follows those numbers
                // and not the column order. Add throws on a duplicate position.
                SortedDictionary<int, string> groupByColumns = new SortedDictionary<int, string>();
                // Keyed by OrderByOrder, which has the same duplicate rule: a repeated value
                // throws.
                SortedDictionary<int, string> orderByColumns = new SortedDictionary<int, string>();

                bool colAdded = false;
                bool whereAdded = false;
                bool havingAdded = false;
                // Counts columns that are grouped, aggregated, or calculated with an aggregate.
                int aggregateCount = 0;
                // Counts visible, non-star columns. It serves as the 1-based ordinal in ORDER BY
                // and as the total in the completeness test.
                int columnCount = 0;
                string strDistinct = "";

                // DISTINCT and any TOP prefix share this string, so they end up in that order
                // right after SELECT.
                if (distinct)
                    strDistinct += "DISTINCT ";

                // When a row limit is set, the model connection's Type and Provider.Type must be
                // set, since they are compared below.
                IConnection cur = model.Connection;
                if (topRowcount > 0)
                {
                    // For the connection types listed here, the limit goes right after SELECT. For
                    // example, distinct with 10 and percent gives "DISTINCT TOP 10 PERCENT ".
                    if (cur.Type.Equals("SqlServer") || cur.Type.Equals("Sybase") || cur.Type.Equals("Teradata") || cur.Provider.Type.Equals("Access")
                        || cur.Provider.Type.Equals("Excel"))
                    {
                        strDistinct += string.Format("TOP {0} ", topRowcount);
                        // For one of the listed types the percent form is left out and only "TOP
                        // n" is written.
                        if (topPercent && !cur.Type.Equals("Teradata")) // @n percent not supported
                            strDistinct += "PERCENT ";
                    }
                }

                //iterate through the columns collection
                #region Iterate through the columns collection
                foreach (ColumnCriteriaClass colCriteria in columnCriteria)
                {
                    StringBuilder tmpColumn = new StringBuilder();
                    ColumnObject columnObject = colCriteria.ColumnObject;

                    // Reset for each column, so after the loop it holds the last column's source
                    // connection. storeAllClause saves that value.
                    srcConnection = null;

                    // A string tag marks an expression (calculated) column. Otherwise the column's
                    // tag is expected to be an ITrl.
                    string cn = columnObject.Tag as string;
                    if (cn == null)
                    {
                        // A quoting scheme is passed only for heterogeneous queries. Otherwise
                        // GetColumnName takes the scheme from the table's TRL location.
                        cn = GetColumnName(columnObject, heterogeneousQuery ? model.Connection.Scheme : null);

                        // The table prefix is added only for plain columns; expression columns are
                        // used as written.
                        if (QueryBuilderSettings.Instance.IncludeTableName || model.Connection.Capabilities.Heterogeneous)
                        {
                            tmpColumn.Append(GetTableName(columnObject.Table, model.Connection) + ".");
                        }
                        // The cast requires an ITrl tag, which the null check on the string tag
                        // implies here.
                        srcConnection = ((ITrl)columnObject.Tag).Connection;
                    }
                    else
                    {
                       // Expression columns take their connection from the table's TRL.
                       srcConnection = ((ITrl)columnObject.Table.Tag).Connection; 
                    }

                    tmpColumn.Append(cn);
                    // The bare reference (table prefix but no aggregate or alias). GROUP BY, the
                    // ORDER BY fallback and subquery conditions all use it.
                    string tmpColumnWithPrefix = tmpColumn.ToString();
                    // Star columns are never counted in columnCount, so they do not shift the
                    // ORDER BY ordinals.
                    if (cn == "*")
                    {
                        // "{0}" is the identity format and means "no aggregate". A plain star is
                        // qualified with its table name, e.g. "T.*".
                        if (colCriteria.AggregateFunction == "{0}")
                        {
                            tmpColumn = new StringBuilder(GetTableName(columnObject.Table, model.Connection) + "." + cn);
                        }
                        else
                        {
                            // With an aggregate format such as "COUNT({0})", the star gives
                            // "COUNT(*)" without a table prefix.
                            tmpColumn = new StringBuilder(string.Format(colCriteria.AggregateFunction, cn));
                        }
                    }
                    else
                    {
                        // Only visible columns count, so a hidden column does not move the
                        // ordinals of later ones.
                        if (colCriteria.Visible)
                        {
                            columnCount++;
                        }
                        // For example, "SUM({0})" applied to "T.amount" gives "SUM(T.amount)". The
                        // alias text from the engine is then appended directly.
                        tmpColumn = new StringBuilder(string.Format(colCriteria.AggregateFunction, tmpColumn));
                        if (string.IsNullOrEmpty(colCriteria.FieldAlias) == false)
                        {
                            tmpColumn.Append(GetEngine(model.Connection).GetColumnAlias(srcConnection, heterogeneousQuery ? model.Connection.Scheme : null, colCriteria.FieldAlias));
                        }
                    }

                    string ts = tmpColumn.ToString();

                    #region check if visible is checked and add the sql columns.
                    // The first visible column is written bare and later ones as "\t, col". Each
                    // one ends with a newline.
                    if (colCriteria.Visible)
                    {
                        if (colAdded)
                        {
                            strColumns.AppendFormat("\t, {0}\n", ts);
                        }
                        else
                        {
                            strColumns.AppendFormat("{0}\n", ts);
                            colAdded = true;
                        }
                    }
                    #endregion

                    #region check if groupby is checked and add the groupby sql
                    // GroupBy holds the position as text. int.Parse throws on a non-number, and a
                    // duplicate position throws in Add.
                    if (string.IsNullOrEmpty(colCriteria.GroupBy) == false)
                    {
                        aggregateCount++;
                        string s = tmpColumnWithPrefix;
                        // Expression columns group by their expression text instead of the
                        // prefixed name.
                        if (colCriteria.ColumnObject.Tag is string)
                        {
                            s = ((string)colCriteria.ColumnObject.Tag);
                        }

                        groupByColumns.Add(int.Parse(colCriteria.GroupBy), s);
                    }
                    else
                    {
                        // A column that is not grouped still counts as aggregated when it is
                        // visible with an aggregate function, or when it is a calculated column
                        // that the engine finds contains an aggregate.
                        if ((colCriteria.Visible && colCriteria.AggregateFunction != "{0}") || columnObject.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                        {
                            if (columnObject.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName))
                            {
                                if (GetEngine(model.Connection).ContainsAggregateFunction(srcConnection, (string)colCriteria.ColumnObject.Tag))
                                {
                                    aggregateCount++;
                                }
                            }
                            else
                            {
                                aggregateCount++;
                            }
                        }
                    }
                    #endregion

                    // ORDER BY entries are keyed by OrderByOrder. Aggregated and calculated
                    // columns sort by ordinal, aliased columns by the engine's alias, and others
                    // by the prefixed name; the direction text follows.
                    if (string.IsNullOrEmpty(colCriteria.OrderBy) == false)
                    {
                        string name = GetEngine(model.Connection).GetAlias(srcConnection, heterogeneousQuery ? model.Connection.Scheme : null, colCriteria.FieldAlias);

                        // For example, if the third counted visible column is "SUM(x)" sorted
                        // "DESC", the entry is "3 DESC". columnCount already includes this column,
                        // provided it is visible.
                        orderByColumns.Add(colCriteria.OrderByOrder, string.Format("{0} {1}", (colCriteria.AggregateFunction != "{0}" || colCriteria.ColumnObject.Name.StartsWith(CalculatedFieldDefinitionControl.CalculatedColumnName)) ? columnCount.ToString() : (string.IsNullOrEmpty(colCriteria.FieldAlias) ? tmpColumnWithPrefix : name),colCriteria.OrderBy));
                    }

                    // Adds this column's own WHERE and OR-WHERE conditions before its subquery
                    // conditions.
                    BuildWhereClause(colCriteria, strWhere, ref whereAdded, heterogeneousQuery, model);

                    #region Sub Query
                    // A subquery needs both an object and a condition. EXISTS leaves the column
                    // out, so the text reads "( EXISTS (subquery))" and not "(T.id IN
                    // (subquery))".
                    if (colCriteria.SubQuery != null && colCriteria.SubQuery.SubQueryCondition != null)
                    {
                        if (whereAdded)
                            strWhere.Append("\tAND ");

                        string columnText = colCriteria.SubQuery.SubQueryCondition == "EXISTS" ? "" : tmpColumnWithPrefix;

                        // The subquery object is written through its string form.
                        strWhere.AppendFormat("({0} {1} ({2}))",
                            columnText,                
                            colCriteria.SubQuery.SubQueryCondition,
                            colCriteria.SubQuery);

                        // The OR subquery sits on the same line as the AND subquery, so the two
                        // are grouped with each other.
                        if (colCriteria.OrSubQuery != null)
                        {
                            strWhere.Append("\tOR ");
                            columnText = colCriteria.OrSubQuery.SubQueryCondition == "EXISTS" ? "" : tmpColumnWithPrefix;

                            strWhere.AppendFormat("({0} {1} ({2}))",
                                columnText,
                                 colCriteria.OrSubQuery.SubQueryCondition,
                                colCriteria.OrSubQuery);
                        }

                        strWhere.Append("\n");
                        whereAdded = true;
                    }
                    else if (colCriteria.OrSubQuery != null)
                    {
                        // An OR subquery without an AND subquery is joined to the earlier
                        // conditions with OR.
                        if (whereAdded)
                            strWhere.Append("\tOR ");

                        string columnText = colCriteria.OrSubQuery.SubQueryCondition == "EXISTS" ? "" : tmpColumnWithPrefix;

                        strWhere.AppendFormat("({0} {1} ({2}))",
                            columnText,
                             colCriteria.OrSubQuery.SubQueryCondition,                             
                            colCriteria.OrSubQuery);

                        strWhere.Append("\n");
                        whereAdded = true;
                    }
                    #endregion
                    #region Having condition and Having sub query
                    // HAVING conditions of all columns are joined with AND, in column order.
                    if (colCriteria.HavingCondition != null)
                    {
                        if (havingAdded)
                            strHaving.Append("\tAND ");

                        strHaving.Append(colCriteria.HavingCondition.WhereClause);
                        strHaving.Append("\n");
                        havingAdded = true;
                    }
                    if (colCriteria.HavingSubQuery != null)
                    {
                        if (havingAdded)
                            strHaving.Append("\tAND ");

                        string columnText = colCriteria.HavingSubQuery.SubQueryCondition == "EXISTS" ? "" : tmpColumnWithPrefix;

                        strHaving.AppendFormat("({0} {1} ({2}))",
                            columnText,
                            colCriteria.HavingSubQuery.SubQueryCondition,
                            colCriteria.HavingSubQuery);

                        strHaving.Append("\n");
                        havingAdded = true;
                    }
                    #endregion
                }
                #endregion

                // The comma style adds its join predicates to strWhere, so it must run before the
                // WHERE text is read below.
                if (model.AnsiJoins)
                {
                    // ANSI style puts every join condition into FROM and leaves strWhere
                    // unchanged.
                    strTables.Append(JoinUsingANSI92(tables, relations, heterogeneousQuery, model));
                }
                else
                {
                    strTables.Append(BuildFromClause(tables, heterogeneousQuery, model));
                    // The return value is not used; the predicates reach the query through
                    // strWhere.
                    JoinUsingWhereClause(relations, strWhere, heterogeneousQuery, model);
                }

                #region check group by clause
                // Entries come out in ascending position order. The first is written bare and
                // later ones with "\t, ".
                if (groupByColumns.Count > 0)
                {
                    colAdded = false;
                    strGroupBy.Append("\nGROUP BY ");
                    foreach (KeyValuePair<int, string> pair in groupByColumns)
                    {
                        if (colAdded)
                        {
                            strGroupBy.AppendFormat("\t, {0}\n", pair.Value);
                        }
                        else
                        {
                            strGroupBy.AppendFormat("{0}\n", pair.Value);
                            colAdded = true;
                        }
                    }
                }
                #endregion

                #region check order by clause
                // Sorted by OrderByOrder and written in the same comma layout as GROUP BY.
                if (orderByColumns.Count > 0)
                {
                    colAdded = false;
                    strOrderBy.Append("\nORDER BY ");
                    foreach (KeyValuePair<int, string> pair in orderByColumns)
                    {
                        if (colAdded)
                        {
                            strOrderBy.AppendFormat("\t, {0}\n", pair.Value);
                        }
                        else
                        {
                            strOrderBy.AppendFormat("{0}\n", pair.Value);
                            colAdded = true;
                        }
                    }
                }
                #endregion
                // For example, three visible columns with two grouped and one SUM give 3 >= 3,
                // which is complete. With only the two grouped, 2 < 3, which is incomplete. With
                // no aggregates the flag stays true.
                if (aggregateCount > 0)
                {
                    groupByOrAggregateComplete = aggregateCount >= columnCount;
                }

                // An empty character array makes TrimEnd remove trailing whitespace, including the
                // newline after the last condition.
                string strWhereClause = strWhere.ToString().TrimEnd(new char[0]);
                // The global WHERE applies only when it exists and is visible. It is joined to the
                // column conditions with AND.
                SubQueryObject gwe = model.GetGlobalWhereClause();
                if (gwe != null && gwe.Visible)
                {
                    if (!string.IsNullOrEmpty(strWhereClause))
                        strWhereClause += " AND ";
                    strWhereClause += gwe.Text;
                }
                if (!string.IsNullOrEmpty(strWhereClause))
                {
                    // The keyword is added only when some condition exists, so a query with no
                    // filters has no WHERE.
                    strWhereClause = strWhereClause.Insert(0, "\nWHERE ");
                }
                // HAVING follows the same pattern, with the global HAVING clause joined by AND.
                string strHavClause = strHaving.ToString().TrimEnd(new char[0]);
                gwe = model.GetGlobalHavingClause();
                if (gwe != null && gwe.Visible)
                {
                    if (!string.IsNullOrEmpty(strHavClause))
                        strHavClause += " AND ";
                    strHavClause += gwe.Text;
                }
                if (!string.IsNullOrEmpty(strHavClause))
                {
                    strHavClause = strHavClause.Insert(0, "\nHAVING ");
                }

                // Empty clauses leave extra spaces between placeholders, and only the final Trim
                // removes spaces at the ends. FROM lines after the first are indented by turning
                // "\n" into "\n\t".
                sql = string.Format("SELECT {0} {1}\nFROM {2} {3} {4} {5} {6}", strDistinct.TrimEnd(new char[0]), 
                    strColumns.ToString().TrimEnd(new char[0]), strTables.ToString().TrimEnd(new char[0]).Replace("\n", "\n\t"), 
                    strWhereClause.TrimEnd(new char[0]), strGroupBy.ToString().TrimEnd(new char[0]), strHavClause.TrimEnd(new char[0]), 
                    strOrderBy.ToString().TrimEnd(new char[0]));

                // For the types checked here the row limit goes after the whole statement: a LIMIT
                // suffix, a FETCH FIRST suffix, or an outer SELECT that filters on ROWNUM.
                if (topRowcount > 0)
                {
                    if (cur.Type.Equals("MySQL") || cur.Type.Equals("Local Storage"))
                        sql += string.Format("\nLIMIT {0} ", topRowcount);
                    else if (cur.Type.Equals("DB2"))
                        sql += string.Format("\nFETCH FIRST {0} ROWS ONLY", topRowcount);
                    else if (cur.Type.Equals("Oracle"))
                    {
                        // Wrapping keeps ORDER BY inside, so the limit applies to the sorted rows.
                        sql = string.Format("SELECT * FROM ({0}) WHERE ROWNUM <= {1}", sql, topRowcount);
                    }
                }


                // Set operations: child query nodes that are union queries are appended after this
                // SELECT, each preceded by its operator keyword on its own line.
                if (model.ParentDocumentForm != null)
                {
                    TreeListNode node = model.ParentDocumentForm.QueryNodeForModel(model);
                    if (node != null)
                    {
                        StringBuilder eqStatements = new StringBuilder();
                        foreach (TreeListNode child in node.Nodes)
                        {
                            QueryBuilderControl childControl = child.Tag as QueryBuilderControl;
                            if (childControl != null && childControl.IsUnionQuery)
                            {
                                // Each child's SQL comes from its own ToString, which can build
                                // that child's children in turn.
                                string childSql = childControl.ToString().Trim();
                                if (!string.IsNullOrEmpty(childSql))
                                {
                                    eqStatements.AppendFormat("\n{0}\n", UnionOperatorCommand(childControl.UnionOperator));

                                    // A child is wrapped in parentheses when it has children of
                                    // its own and HasSetOperatorChildren accepts them.
                                    bool hasChildren = child.Nodes.Count > 0 && HasSetOperatorChildren(child);
                                    if (hasChildren)
                                    {
                                        eqStatements.Append("(");
                                    }
                                    eqStatements.Append(childSql);
                                    if (hasChildren)
                                    {
                                        eqStatements.Append(")");
                                    }
                                }
                            }
                        }
                        sql += string.Format("{0}", eqStatements);
                    }
                }

                // The stored clauses are untrimmed (the raw select list, GROUP BY and FROM). The
                // connection stored is the last column's source, not the model's.
                storeAllClause(
                    strDistinct,
                    strColumns.ToString(),
                    strGroupBy.ToString(),
                    strTables.ToString(),
                    strWhereClause.TrimEnd(new char[0]),
                    strOrderBy.ToString(),
                    strHavClause.TrimEnd(new char[0]),
                    srcConnection);
            }
            // The result is trimmed at both ends only; spaces inside from empty clauses remain.
            return sql.Trim();
        }


        public static string GenerateSqlStatementWithFalseWhere(ColumnCriteriaCollection columnCriteria, DiagramControl diagramControl, bool distinct, int topRowcount, 
            bool topPercent, bool heterogeneousQuery, out bool groupByOrAggregateComplete, QueryBuilderControl model)
        {
            // Calls the private builder with the same arguments and false as the final parameter.
            return GenerateSqlStatement(columnCriteria, diagramControl, distinct, topRowcount, topPercent, heterogeneousQuery, out groupByOrAggregateComplete, model, false);
        }

        /// <summary>
        /// Returns true only when at least one child carries a QueryBuilderControl and every such
        /// child is a union query. Children without a control are skipped.
        /// </summary>
        private static bool HasSetOperatorChildren(TreeListNode node)
        {
            bool ret = false;

            foreach (TreeListNode child in node.Nodes)
            {
                QueryBuilderControl childControl = child.Tag as QueryBuilderControl;
                if (childControl != null)
                {
                    // The first non-union child sets false and ends the loop, so the last value
                    // seen decides the result.
                    ret = childControl.IsUnionQuery;
                    if (!ret)
                    {
                        break;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps each set operator to its SQL keyword. A value without a case gives an empty string,
        /// which leaves a blank line between the two queries.
        /// </summary>
        private static string UnionOperatorCommand(SetOperatorEnum unionOperator)
        {
            string command = string.Empty;

            switch (unionOperator)
            {
                case SetOperatorEnum.Union:
                    command = "UNION";
                    break;
                case SetOperatorEnum.UnionAll:
                    command = "UNION ALL";
                    break;
                case SetOperatorEnum.UnionDistinct:
                    command = "UNION DISTINCT";
                    break;
                case SetOperatorEnum.Intersect:
                    command = "INTERSECT";
                    break;
                case SetOperatorEnum.IntersectAll:
                    command = "INTERSECT ALL";
                    break;
                case SetOperatorEnum.Minus:
                    command = "MINUS";
                    break;
                case SetOperatorEnum.Except:
                    command = "EXCEPT";
                    break;
                case SetOperatorEnum.ExceptAll:
                    command = "EXCEPT ALL";
                    break;
            }
            return command;
        }

        /// <summary>
        /// Adds one column's WHERE and OR-WHERE conditions to strWhere and sets whereAnd once
        /// anything is written.
        /// </summary>
        private static void BuildWhereClause(ColumnCriteriaClass colCriteria, StringBuilder strWhere, ref bool whereAnd, bool heterogeneousQuery,
            QueryBuilderControl model)
        {
            // With both conditions present the pair is wrapped as "(a\tOR b)" and joined to
            // earlier text with AND.
            if (colCriteria.WhereCondition != null)
            {
                if (whereAnd)
                    strWhere.Append("\tAND ");

                if (colCriteria.OrWhereCondition != null)
                    strWhere.Append("(");

                // Each condition's heterogeneous connection is set to the model connection, or
                // cleared, to match the current mode before its WhereClause is read.
                if (heterogeneousQuery && colCriteria.WhereCondition.ConnectionHeterogeneous == null)
                {
                    colCriteria.WhereCondition.ConnectionHeterogeneous = model.Connection;
                }
                else if (!heterogeneousQuery && colCriteria.WhereCondition.ConnectionHeterogeneous != null)
                {
                    colCriteria.WhereCondition.ConnectionHeterogeneous = null;
                }
                strWhere.Append(colCriteria.WhereCondition.WhereClause);

                if (colCriteria.OrWhereCondition != null)
                {
                    if (heterogeneousQuery && colCriteria.OrWhereCondition.ConnectionHeterogeneous == null)
                    {
                        colCriteria.OrWhereCondition.ConnectionHeterogeneous = model.Connection;
                    }
                    else if (!heterogeneousQuery && colCriteria.OrWhereCondition.ConnectionHeterogeneous != null)
                    {
                        colCriteria.OrWhereCondition.ConnectionHeterogeneous = null;
                    }
                    strWhere.Append("\tOR ");
                    strWhere.Append(colCriteria.OrWhereCondition.WhereClause);
                    strWhere.Append(")");
                }

                // Every condition group ends with a newline, which the caller later trims from the
                // end.
                strWhere.Append("\n");
                whereAnd = true;
            }
            else if (colCriteria.OrWhereCondition != null)
            {
                // A lone OR condition is joined to earlier conditions with OR, not AND. Placed
                // first, it gets no joining word.
                if (heterogeneousQuery && colCriteria.OrWhereCondition.ConnectionHeterogeneous == null)
                {
                    colCriteria.OrWhereCondition.ConnectionHeterogeneous = model.Connection;
                }
                else if (!heterogeneousQuery && colCriteria.OrWhereCondition.ConnectionHeterogeneous != null)
                {
                    colCriteria.OrWhereCondition.ConnectionHeterogeneous = null;
                }
                if (whereAnd)
                    strWhere.Append("\tOR ");

                strWhere.Append(colCriteria.OrWhereCondition.WhereClause);
                strWhere.Append("\n");
                whereAnd = true;
            }
        }

        // Builds the sql statement
        public static string GenerateInsertStatement(ColumnCriteriaCollection columnCriteria, QueryBuilderControl model)
        {
            // INSERT, UPDATE and DELETE are built only when the diagram holds exactly one table
            // and at least one criterion; otherwise the result is empty.
            DiagramControl diagramControl = model.DiagramControl;

            TableObjectCollection tables = diagramControl.Tables;

            if (tables.Count == 1 && columnCriteria.Count > 0)
            {
                StringBuilder result = new StringBuilder();
                // The quoting scheme comes from the first criterion's table TRL location, so every
                // column is treated as belonging to that table.
                Quest.Toad.Trl.TrlScheme s = TrlScheme.SchemeHandler(TrlParser.GetScheme(columnCriteria[0].TableTrl.Location));
                // Only visible columns with ITrl tags (see NewTrlCollection) become the column
                // list.
                Quest.Toad.DatabaseBrowser.BrowserCallbackActions.GenerateInsert(
                    result,
                    NewTrlCollection(columnCriteria),
                    s,
                    columnCriteria[0].TableTrl,
                    true
                    );
                return result.ToString();
            }

            return string.Empty;
        }

        // Builds the sql statement
        public static string GenerateUpdateStatement(ColumnCriteriaCollection columnCriteria, QueryBuilderControl model)
        {
            DiagramControl diagramControl = model.DiagramControl;

            TableObjectCollection tables = diagramControl.Tables;

            if (tables.Count == 1 && columnCriteria.Count > 0)
            {
                StringBuilder result = new StringBuilder();
                Quest.Toad.Trl.TrlScheme s = TrlScheme.SchemeHandler(TrlParser.GetScheme(columnCriteria[0].TableTrl.Location));
                bool whereAdded = false;
                StringBuilder strWhere = new StringBuilder();

                foreach (ColumnCriteriaClass colCriteria in columnCriteria)
                {
                    // WHERE text is always built in non-heterogeneous mode, which clears any
                    // heterogeneous connection left on the conditions.
                    BuildWhereClause(colCriteria, strWhere, ref whereAdded, false, model);
                }

                // Get any global where condition into the WHERE clause
                string strWhereClause = strWhere.ToString().TrimEnd(new char[0]);
                // The global WHERE is joined with AND, as in GenerateSqlStatement.
                SubQueryObject gwe = model.GetGlobalWhereClause();
                if (gwe != null && gwe.Visible)
                {
                    if (!string.IsNullOrEmpty(strWhereClause))
                        strWhereClause += " AND ";
                    strWhereClause += gwe.Text;
                }
                if (!string.IsNullOrEmpty(strWhereClause))
                {
                    // The update path passes its conditions with the WHERE keyword already added.
                    strWhereClause = string.Format("WHERE {0}", strWhereClause);
                }

                Quest.Toad.DatabaseBrowser.BrowserCallbackActions.GenerateUpdate(
                    result,
                    NewTrlCollection(columnCriteria),
                    s,
                    columnCriteria[0].TableTrl,
                    true,
                    strWhereClause
                    );
                return result.ToString();
            }
            return string.Empty;
        }

        // Builds the sql statement
        public static string GenerateDeleteStatement(ColumnCriteriaCollection columnCriteria, QueryBuilderControl model)
        {
            DiagramControl diagramControl = model.DiagramControl;

            TableObjectCollection tables = diagramControl.Tables;

            if (tables.Count == 1 && columnCriteria.Count > 0)
            {
                StringBuilder result = new StringBuilder();
                Quest.Toad.Trl.TrlScheme s = TrlScheme.SchemeHandler(TrlParser.GetScheme(columnCriteria[0].TableTrl.Location));
                bool whereAdded = false;
                StringBuilder strWhere = new StringBuilder();

                foreach (ColumnCriteriaClass colCriteria in columnCriteria)
                {
                    // Conditions are built the same way as for UPDATE.
                    BuildWhereClause(colCriteria, strWhere, ref whereAdded, false, model);
                }

                // Get any global where condition into the WHERE clause
                string strWhereClause = strWhere.ToString().TrimEnd(new char[0]);
                SubQueryObject gwe = model.GetGlobalWhereClause();
                if (gwe != null && gwe.Visible)
                {
                    if (!string.IsNullOrEmpty(strWhereClause))
                        strWhereClause += " AND ";
                    strWhereClause += gwe.Text;
                }

                // Here the condition text is passed without a WHERE keyword, unlike the update
                // path.
                Quest.Toad.DatabaseBrowser.BrowserCallbackActions.GenerateDelete(
                    result,
                    NewTrlCollection(columnCriteria),
                    s,
                    columnCriteria[0].TableTrl,
                    true,
                    strWhereClause
                    );
                return result.ToString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Overwrites the shared static fields that the create view/table generators read right
        /// after a build.
        /// </summary>
        private static void storeAllClause(string strDistinct, string strColumns, string strGroupBy, string strTables, string strWhere,
            string strOrderBy, string strHaving, IConnection connection)
        {
            selectClauses.DistinctClause = strDistinct;
            selectClauses.ColumnsClause = strColumns;
            selectClauses.GroupByClause = strGroupBy;
            selectClauses.TablesClause = strTables;
            selectClauses.WhereClause = strWhere;
            selectClauses.OrderByClause = strOrderBy;
            selectClauses.HavingClause = strHaving;
            currentConnection = connection;
        }


        // Builds the create view as sql statement
        public static string GenerateCreateViewAsStatement(ColumnCriteriaCollection columnCriteria, DiagramControl diagramControl, bool distinct,
            int topRowcount, bool topPercent, bool heterogeneousQuery, out bool groupByOrAggregateComplete, QueryBuilderControl model)
        {
            // Heterogeneous queries get a message in place of SQL, and the out flag is set to
            // false.
            if (heterogeneousQuery)
            {
                groupByOrAggregateComplete = false;
                return Global.GetString(typeof(SqlBuilder), "Create view is not supported for cross-platform query");
            }

            // This build refreshes currentConnection, and the engine for the CREATE VIEW text is
            // chosen from it just below.
            string sql = GenerateSqlStatement(columnCriteria, diagramControl, distinct, topRowcount, topPercent, heterogeneousQuery, out groupByOrAggregateComplete, model);
            if (string.IsNullOrEmpty(sql) == false)
            {
                SqlEngine engine = GetEngine(currentConnection);
                string createTableAs = string.Empty;
                if (engine != null)
                {
                    // An empty engine result means the dialect has no CREATE VIEW support and is
                    // turned into a commented message.
                    createTableAs = engine.GetCreateViewAsStatement(sql);
                    if (string.IsNullOrEmpty(createTableAs) == false) return createTableAs;

                    return Global.GetString(typeof(SqlBuilder), "-- Create view is not supported.");
                }
                return Global.GetString(typeof(SqlBuilder), "-- Create view is not supported.");
            }
            return string.Empty;
        }

        // Builds the create table as sql statement
        public static string GenerateCreateAsStatement(ColumnCriteriaCollection columnCriteria, DiagramControl diagramControl, bool distinct,
            int topRowcount, bool topPercent, bool heterogeneousQuery, out bool groupByOrAggregateComplete, QueryBuilderControl model)
        {
            // Heterogeneous queries are refused in the same way as for views.
            if (heterogeneousQuery)
            {
                groupByOrAggregateComplete = false;
                return Global.GetString(typeof(SqlBuilder), "Create table is not supported for cross-platform query");
            }

            // With set-operator queries the full SQL, unions included, goes to the engine, because
            // the stored single-SELECT clauses would leave the unions out.
            if (model.ParentDocumentForm != null && model.ParentDocumentForm.HasSetOperatorQueries)
            {
                string sql = GenerateSqlStatement(columnCriteria, diagramControl, distinct, topRowcount, topPercent,
                    heterogeneousQuery, out groupByOrAggregateComplete, model);
                if (string.IsNullOrEmpty(sql) == false)
                {
                    SqlEngine engine = GetEngine(currentConnection);
                    string createTableAs = string.Empty;
                    if (engine != null)
                    {
                        // This engine overload takes the connection and the finished SQL text.
                        createTableAs = engine.GetCreateTableAsStatement(currentConnection, sql);
                        if (string.IsNullOrEmpty(createTableAs) == false) return createTableAs;

                        return Global.GetString(typeof(SqlBuilder), "-- Create table is not supported.");
                    }
                    return Global.GetString(typeof(SqlBuilder), "-- Create table is not supported.");
                }
            }
            else
            {
                // Cleared first; a non-empty build then refills every field through
                // storeAllClause.
                selectClauses.Clear();
                string sql = GenerateSqlStatement(columnCriteria, diagramControl, distinct, topRowcount, topPercent,
                    heterogeneousQuery, out groupByOrAggregateComplete, model);
                if (string.IsNullOrEmpty(sql) == false)
                {
                    SqlEngine engine = GetEngine(currentConnection);
                    string createTableAs = string.Empty;
                    if (engine != null)
                    {
                        // This engine overload builds the statement from the separate clauses
                        // instead of the finished text.
                        createTableAs = engine.GetCreateTableAsStatement(selectClauses, currentConnection);
                        if (string.IsNullOrEmpty(createTableAs) == false) return createTableAs;

                        return Global.GetString(typeof(SqlBuilder), "-- Create table is not supported.");
                    }
                    return Global.GetString(typeof(SqlBuilder), "-- Create table is not supported.");
                }
            }
            return string.Empty;
        }

        #region Support Routines
        /// <summary>
        /// Collects the TRLs of visible columns. Expression columns have string tags and are
        /// skipped.
        /// </summary>
        private static TrlCollection NewTrlCollection(ColumnCriteriaCollection columnCriteria)
        {
            ArrayList al = new ArrayList();
            foreach (ColumnCriteriaClass col in columnCriteria)
            {
                if (col.Visible)
                {
                    ITrl trl = col.ColumnObject.Tag as ITrl;
                    if (trl != null)
                        al.Add(trl);
                }
            }

            return new TrlCollection((ITrl[])al.ToArray(typeof(ITrl)));
        }

        public static string ExtractSqlFromTsmFile(string file)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops the loader from fetching external resources that the file
            // refers to.
            xmlDoc.XmlResolver = null;
            String sql=string.Empty;
            try
            {
                xmlDoc.Load(file);
            }
            catch
            {
                // If the file does not load as plain XML, its content is read through the editor
                // format reader and parsed from that text.
                xmlDoc.InnerXml = Quest.Toad.Editor.ToadEditorFormat.ReadFile(file);
            }

            // The first QueryTextElement anywhere in the document is used. Its first child must be
            // a CDATA section, or the result stays empty.
            XmlNode node = xmlDoc.SelectSingleNode("//QueryTextElement");
            if (node != null)
            {
                XmlCDataSection data = node.ChildNodes[0] as XmlCDataSection;
                if (data != null)
                    sql = TrlParser.Decode(data.Value);
            }
            return sql;
        }

        /// <summary>
        /// Writes the FROM list as "a, b, c" from each table's name and alias. Tables whose tag is
        /// not an ITrl produce empty text and are skipped.
        /// </summary>
        public static string BuildFromClause(TableObjectCollection tables, bool heterogeneousQuery, QueryBuilderControl model)
        {
            // Despite its name, the flag means "a table has already been written", which switches
            // to the ", " separator.
            bool firstTime = false;
            StringBuilder result = new StringBuilder();

            foreach (TableObject tableObject in tables)
            {
                string txt = GetTableNamePostfixAlias(tableObject, model.Connection);
                
                if (!string.IsNullOrEmpty(txt))
                {
                    if (firstTime)
                    {
                        result.AppendFormat(", {0}", txt);
                    }
                    else
                    {
                        result.AppendFormat("{0}", txt);
                        firstTime = true;
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Appends one parenthesised predicate per relation line to strWhere. Relations are joined
        /// with "\r\nAND ", and lines inside a relation with "AND ".
        /// </summary>
        private static string JoinUsingWhereClause(RelationObjectCollection relations, StringBuilder strWhere, bool heterogeneousQuery, QueryBuilderControl model)
        {
            // For one connection type outer joins use "*=" or "=*" operators. Every other type
            // puts "(+)" on the optional side.
            string dbType = model.Connection.Type;
            if (relations.Count > 0)
            {
                // Existing column conditions mean the first relation also needs a leading AND.
                bool whereAdded = strWhere.Length > 0;
                foreach (RelationObject relation in relations)
                {
                    if (whereAdded)
                    {
                        strWhere.Append("\r\nAND ");
                    }
                    else
                    {
                        whereAdded = true;
                    }

                    bool relLineAdded = false;
                    foreach (RelationLineObject rlo in relation.Lines)
                    {
                        string fromColumn;
                        string toColumn;
                        GetRelationColumnNames(rlo.Column1, rlo.Column2, out fromColumn, out toColumn, heterogeneousQuery, model);
                        string logicalOperator = relLineAdded ? "AND " : "";
                        strWhere.AppendFormat("\r\n\t{0}({1}", logicalOperator, fromColumn);
                        relLineAdded = true;

                        // For a right join the marker goes after the left column, e.g. "(A.id(+) =
                        // B.id)".
                        if (!dbType.Equals("SqlServer"))
                        {
                            if (relation.RelationType == RelationType.RightJoin)
                                strWhere.Append("(+)");
                        }

                        string relationCondition = ConvertRelationCondition(rlo.Condition);
                        // On the connection type handled here, a left join becomes "*=" and a
                        // right join "=*", replacing the line's own condition.
                        if (dbType.Equals("SqlServer"))
                        {
                            if (relation.RelationType == RelationType.LeftJoin)
                                relationCondition = "*=";
                            else if (relation.RelationType == RelationType.RightJoin)
                                relationCondition = "=*";
                        }

                        strWhere.AppendFormat(" {0} {1}", relationCondition, toColumn);

                        // For a left join the marker goes after the right column, e.g. "(A.id =
                        // B.id(+))".
                        if (!dbType.Equals("SqlServer"))
                        {
                            if (relation.RelationType == RelationType.LeftJoin)
                                strWhere.Append("(+)");
                        }

                        strWhere.Append(")");
                    }
                }
            }

            return strWhere.ToString();
        }

        /// <summary>
        /// Plain columns are qualified with their table name or alias. Expression columns (string
        /// tag) are returned without a table prefix.
        /// </summary>
        private static string GetRelationColumnName(ColumnObject columnObject, IConnection modelConnection)
        {
            string cn;
            string expression = columnObject.Tag as string;

            // With no model connection, the column tag must be an ITrl to supply one.
            if (modelConnection == null)
                modelConnection = ((ITrl)columnObject.Tag).Connection;

            if (string.IsNullOrEmpty(expression))
            {
                cn = GetTableName(columnObject.Table, modelConnection) + "." +
                    GetColumnName(columnObject, modelConnection.Scheme);
            }
            else
            {
                cn = GetColumnName(columnObject, modelConnection.Scheme);
            }

            return cn;
        }

        /// <summary>
        /// Without relations this is the plain comma list. Otherwise tables are split into join
        /// sides and orphans, with orphans written before the join chains.
        /// </summary>
        private static string JoinUsingANSI92(TableObjectCollection tables, RelationObjectCollection relations, bool heterogeneousQuery, QueryBuilderControl model)
        {
            if (relations.Count > 0)
            {
                ArrayList rightHandTables = new ArrayList();
                ArrayList leftHandTables = new ArrayList();
                ArrayList orphans = new ArrayList();
                StringBuilder result = new StringBuilder();
                result.AppendLine();
                // Relations are taken in the order set by RelationCompareJoinType. Table1 of each
                // goes to the left list and Table2 to the right list, without duplicates.
                foreach (RelationObject relation in new IterSort(relations, new RelationCompareJoinType()))
                {
                    if (!leftHandTables.Contains(relation.Table1))
                    {
                        leftHandTables.Add(relation.Table1);
                    }
                    if (!rightHandTables.Contains(relation.Table2))
                    {
                        rightHandTables.Add(relation.Table2);
                    }
                }
                IConnection heteroConn = null;
                foreach (TableObject t in tables)
                {
                    // A table in no relation is an orphan and is written separately through the
                    // engine.
                    if (!leftHandTables.Contains(t) && !rightHandTables.Contains(t))
                    {
                        orphans.Add(t);
                        if (!heterogeneousQuery && heteroConn == null)
                        {
                            ITrl trl = t.Tag as ITrl;
                            if (trl != null)
                            {
                                heteroConn = trl.Connection;
                            }
                        }
                    }
                }
                // Join chains start from the right-hand tables. The left list serves only to find
                // orphans.
                string joins = GetJoinClause(rightHandTables, heterogeneousQuery, model);
                // The engine is told whether joins follow, so it can format the orphan list to
                // fit.
                string orphanTables = GetEngine(model.Connection).OrphanTables(orphans, !string.IsNullOrEmpty(joins), model.Connection);
                if (!string.IsNullOrEmpty(orphanTables))
                {
                    result.AppendLine(orphanTables);
                }
                if (!string.IsNullOrEmpty(joins))
                {
                    result.AppendLine(joins);
                }

                // The result starts with a newline and puts orphans and joins each on their own
                // line.
                return result.ToString();
            }
            return BuildFromClause(tables, heterogeneousQuery, model);
        }

        /// <summary>
        /// Builds one join chain per connected group of tables. joinedTablesList is shared across
        /// the loop, so a relation already used by an earlier chain is not used again.
        /// </summary>
        private static string GetJoinClause(ArrayList rightHandTables, bool heterogeneousQuery, QueryBuilderControl model)
        {
            StringBuilder result = new StringBuilder();
            ArrayList joinedTablesList = new ArrayList();
            bool first = true;
            foreach (TableObject table in rightHandTables)
            {
                // Tables without a tag get no chain of their own.
                if (table.Tag != null)
                {
                    Hashtable tablesWithJoinsList = new Hashtable();
                    ArrayList tablesAddedToTheJoinsList = new ArrayList();
                    SqlEngine se = GetEngine(model.Connection);
                    Joins(table, true, joinedTablesList, tablesWithJoinsList, tablesAddedToTheJoinsList);
                    if (tablesWithJoinsList.Count > 0)
                    {
                        // Chains after the first are separated by the keyword the engine gives for
                        // RelationType.None.
                        if (!first)
                        {
                            result.Append(" ");
                            result.Append(se.ConvertRelationType(RelationType.None));
                            result.Append(" ");
                        }
                        // The relations gathered for this group are ordered by ArrangeRelations
                        // before being turned into join text.
                        result.AppendLine(BuildJoinString(ArrangeRelations(tablesWithJoinsList, tablesAddedToTheJoinsList), heterogeneousQuery, se, model));
                        first = false;
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Walks relations depth-first from currentTable, skipping ones already in addedRelations,
        /// which also ends the walk on cycles. Each table reached is mapped to the relations that
        /// led to it, and its discovery order goes into tablesAddedToTheJoinsList.
        /// </summary>
        private static void Joins(TableObject currentTable, bool firstRecursion, ArrayList addedRelations, Hashtable tablesWithJoinsList, ArrayList tablesAddedToTheJoinsList)
        {
            foreach (RelationObject r in currentTable.GetRelations())
            {
                if (!addedRelations.Contains(r))
                {
                    // The start table is registered with an empty list only once an unused
                    // relation exists, so a table with nothing left to join adds no entries.
                    if (firstRecursion)
                    {
                        tablesWithJoinsList.Add(currentTable, new ArrayList());
                        tablesAddedToTheJoinsList.Add(currentTable);
                        firstRecursion = false;
                    }
                    // The other end of the relation is the next table, whichever side the current
                    // table is on.
                    TableObject tox = currentTable == r.Table1 ? r.Table2 : r.Table1;
                    // A table reached again, through a cycle or a second relation, gets the
                    // relation added to its existing list.
                    if (tablesWithJoinsList.Contains(tox))
                    {
                        foreach (DictionaryEntry de in tablesWithJoinsList)
                        {
                            ArrayList innerArray = de.Value as ArrayList;
                            if (de.Key == tox)
                            {
                                innerArray.Add(r);
                                break;
                            }
                        }
                    }
                    else
                    {
                        ArrayList newArr = new ArrayList();
                        newArr.Add(r);
                        tablesWithJoinsList.Add(tox, newArr);
                        tablesAddedToTheJoinsList.Add(tox);
                    }
                    // Marked before recursing, so the walk from the other table does not come back
                    // over the same relation.
                    addedRelations.Add(r);
                    Joins(tox, false, addedRelations, tablesWithJoinsList, tablesAddedToTheJoinsList);
                }              
            }
        }

        /// <summary>
        /// Orders relations so that each one comes right after both of its tables are known.
        /// BuildJoinString can then introduce one new table per join.
        /// </summary>
        private static ArrayList ArrangeRelations(Hashtable tablesWithJoinsList, ArrayList tablesAddedToTheJoinsList)
        {
            ArrayList arrangedRelations = new ArrayList();
            // Relations are first flattened in table discovery order, without duplicates. The list
            // is never empty here, because GetJoinClause calls this only after at least one
            // relation was recorded.
            foreach (TableObject tab in tablesAddedToTheJoinsList)
            {
                ArrayList innerArr = tablesWithJoinsList[tab] as ArrayList;
                if (innerArr != null)
                {
                    foreach (RelationObject rel in innerArr)
                    {
                        if (!arrangedRelations.Contains(rel))
                        {
                            arrangedRelations.Add(rel);
                        }
                    }
                }
            }

            // Table order starts at the first relation's Table1. Each relation then adds whichever
            // end is new. For A-B and B-C this gives [A, B, C].
            ArrayList tempTablesList = new ArrayList();
            RelationObject firstRel = (RelationObject)arrangedRelations[0];
            TableObject nextTableObject = firstRel.Table1;

            tempTablesList.Add(nextTableObject);

            foreach (RelationObject rel in arrangedRelations)
            {
                TableObject next = rel.Table1;

                if (tempTablesList.Contains(next) && !tempTablesList.Contains(rel.Table2))
                {
                    next = rel.Table2;
                }

                if (!tempTablesList.Contains(next))
                {
                    tempTablesList.Add(next);
                }
            }

            // As each table joins the prefix, every relation whose two tables are now both present
            // is emitted and removed. A-B, B-C gives [A-B, B-C], and an extra A-C would come right
            // after B-C.
            ArrayList normalArray = new ArrayList();
            ArrayList tempArray = new ArrayList();
            foreach (TableObject table in tempTablesList)
            {
                tempArray.Add(table);
                // The loop runs over IterIsolate of the list while items are removed from the list
                // itself.
                foreach (RelationObject rel in new IterIsolate(arrangedRelations))
                {
                    if (tempArray.Contains(rel.Table1) && tempArray.Contains(rel.Table2))
                    {
                        normalArray.Add(rel);
                        arrangedRelations.Remove(rel);
                    }
                }
            }
            // Only relations reachable through this table order are returned.
            return normalArray;
        }


        /// <summary>
        /// Writes a nested join chain starting from the first relation's Table1. Each relation
        /// either adds its new table with JOIN ... ON or, when both tables are already present,
        /// adds another condition with AND.
        /// </summary>
        private static string BuildJoinString(ArrayList relations, bool heterogeneousQuery, SqlEngine sqlEngine, QueryBuilderControl model)
        {
            StringBuilder joinString = new StringBuilder();

            ArrayList ta = new ArrayList();
            TableObject lastTable = null;
            RelationObject firstRel = (RelationObject)relations[0];
            TableObject currentTable = firstRel.Table1;

            joinString.Append(GetTableNamePostfixAlias(currentTable, model.Connection));
            ta.Add(currentTable);

            bool added = false;
            // Counts joined tables. The number of opening parentheses placed in front at the end
            // depends on it.
            int countParak = 0;
            foreach (RelationObject rel in relations)
            {
                TableObject next = rel.Table1;

                // If Table1 is already present and Table2 is not, the relation brings in Table2.
                if (ta.Contains(next) && !ta.Contains(rel.Table2))
                {
                    next = rel.Table2;
                    added = false;
                }
                // Both ends are already joined, so this relation only adds a condition to the
                // latest ON.
                if (ta.Contains(next))
                {
                    if (added)
                    {
                        joinString.Append("\nAND ");
                    }
                    else
                    {
                        joinString.Append("\nON ");
                    }
                    added = true;

                    joinString.Append(BuildOnClause(rel, heterogeneousQuery, model));
                }
                else
                {
                    // A new table closes the previous join's parenthesis (never before the first
                    // join), then writes the join keyword, the table and ON.
                    ta.Add(next);

                    if (next != lastTable)
                    {
                        if (rel != firstRel)
                        {
                            joinString.Append(")");
                        }
                        joinString.Append("\n");
                        // For non-heterogeneous queries whose table TRL passes the
                        // QueryBuilderUtils check, a plain JOIN keyword is written instead of the
                        // engine's relation keyword.
                        if (!heterogeneousQuery && QueryBuilderUtils.IsHIVE(next.Tag as ITrl))
                        {
                            joinString.AppendLine("JOIN");
                        }
                        else
                        {
                            joinString.AppendLine(BuildRelationClause(next, rel, sqlEngine));
                        }
                        joinString.Append(GetTableNamePostfixAlias(next, model.Connection));
                        countParak++;
                        joinString.Append("\nON ");
                        lastTable = next;
                    }
                    joinString.Append(BuildOnClause(rel, heterogeneousQuery, model));
                    added = true;
                }
            }

            // countParak - 1 opening parentheses balance the closing ones added before each later
            // join. For A, B, C this gives "(A JOIN B ON c1) JOIN C ON c2".
            if (countParak > 0)
            {
                joinString.Insert(0, "".PadLeft(countParak - 1, '('));
            }

            return joinString.ToString();
        }


        /// <summary>
        /// Returns the engine's keyword for the relation type. When the joined table is Table1, the
        /// relation is written from Table2's side, so LEFT and RIGHT swap to keep the same outer
        /// side. A LEFT B joined as "B ... A" becomes RIGHT JOIN.
        /// </summary>
        private static string BuildRelationClause(TableObject joinTable, RelationObject relationObject, SqlEngine sqlEngine)
        {
            string convertRelationType = sqlEngine.ConvertRelationType(relationObject.RelationType);
            if (joinTable == relationObject.Table1)
            {
                if (relationObject.RelationType == RelationType.LeftJoin)
                {
                    convertRelationType = sqlEngine.ConvertRelationType(RelationType.RightJoin);
                }
                else if (relationObject.RelationType == RelationType.RightJoin)
                {
                    convertRelationType = sqlEngine.ConvertRelationType(RelationType.LeftJoin);
                }
            }

            return convertRelationType;
        }


        /// <summary>
        /// Writes each relation line as "(from op to)". Later lines are prefixed with a tab and the
        /// line's logical operator in upper case, e.g. "(A.x = B.x)\tAND (A.y = B.y)".
        /// </summary>
        private static string BuildOnClause(RelationObject relationObject, bool heterogeneousQuery, QueryBuilderControl model)
        {
            StringBuilder result = new StringBuilder();
            bool relLineAdded = false;

            foreach (RelationLineObject relLine in relationObject.Lines)
            {
                if (relLineAdded)
                {
                    result.AppendFormat("\t{0} ", relLine.LogicalOperator.ToString().ToUpper());
                }
                string fromColumn;
                string toColumn;
                GetRelationColumnNames(relLine.Column1, relLine.Column2, out fromColumn, out toColumn, heterogeneousQuery, model);
                result.AppendFormat("({0} {1} {2})", fromColumn, ConvertRelationCondition(relLine.Condition), toColumn);
                relLineAdded = true;
            }

            return result.ToString();
        }

        /// <summary>
        /// Both column names are resolved against the model connection. For heterogeneous queries
        /// on the provider type checked here (ignoring case), each one is wrapped, so "T.id"
        /// becomes "CVAR(T.id)".
        /// </summary>
        private static void GetRelationColumnNames(ColumnObject columnObject1, ColumnObject columnObject2, out string fromColumn, out string toColumn, 
            bool heterogeneousQuery, QueryBuilderControl model)
        {
            fromColumn = GetRelationColumnName(columnObject1, model.Connection);
            toColumn = GetRelationColumnName(columnObject2, model.Connection);
            if (heterogeneousQuery && model.Connection.Provider.Type.Equals("Access", StringComparison.InvariantCultureIgnoreCase))
            {
                fromColumn = string.Format(heteroVarCast, fromColumn);
                toColumn = string.Format(heteroVarCast, toColumn);
            }
        }
        private const string heteroVarCast = "CVAR({0})";

        /// <summary>
        /// Returns true at the first checked column; a table with no columns gives false.
        /// </summary>
        public static bool TableHasCheckedColumns(TableObject tableObject)
        {
            foreach (ColumnObject columnObject in tableObject.Columns)
            {
                if (columnObject.Checked)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the alias unchanged when connection is null. Otherwise the alias is first
        /// unquoted, then quoted with quotingScheme or, if that is null, the connection's own
        /// scheme. Quoting happens when the global setting asks for it or the scheme says the
        /// upper-case name needs it.
        /// </summary>
        public static string QuoteAlias(IConnection connection, ITrlScheme quotingScheme, string alias)
        {
            string quotedAlias = alias;
            if (connection != null)
            {
                string ss = connection.Scheme.Quote(connection, "AAA", true);
                string start = ss.Substring(0,1);
                string end = ss.Substring(ss.Length-1, 1);

                ITrlScheme scheme = connection.Scheme;

                // Unquoting first keeps an alias that is already quoted from being quoted a second
                // time.
                quotedAlias = scheme.Unquote(connection, quotedAlias, false);
                if (quotingScheme != null)
                {
                    if (Global.Settings.QuoteIdentifiers || quotingScheme.NeedsQuoteInSql(connection, quotedAlias.ToUpper(CultureInfo.InvariantCulture)))
                    {
                        return quotingScheme.Quote(connection, quotedAlias, true);
                    }
                }
                else
                {
                    if (Global.Settings.QuoteIdentifiers || scheme.NeedsQuoteInSql(connection, quotedAlias.ToUpper(CultureInfo.InvariantCulture)))
                    {
                        return scheme.Quote(connection, quotedAlias, true);
                    }
                }
            }
            return quotedAlias;
        }

        /// <summary>
        /// Without an alias, the engine builds the full table name. With one, the alias is quoted
        /// when the table has a TRL and a model connection exists, and returned raw otherwise.
        /// </summary>
        public static string GetTableName(TableObject tableObject, IConnection modelConnection)
        {
            ITrl trl = tableObject.Tag as ITrl;

            if (string.IsNullOrEmpty(tableObject.Alias) && modelConnection != null)
            {
                return (GetEngine(modelConnection).BuildTableName(tableObject, modelConnection.Scheme));
            }

            string alias = tableObject.Alias;
            if (trl != null && modelConnection != null)
            {
                return QuoteAlias(trl.Connection, modelConnection.Scheme, alias);
            }

            return alias;
        }

        /// <summary>
        /// Returns "name alias" text for FROM and JOIN. Tables whose tag is not an ITrl give an
        /// empty string, which callers skip.
        /// </summary>
        public static string GetTableNamePostfixAlias(TableObject tableObject, IConnection modelConnection)
        {
            string alias = tableObject.Alias;

            ITrl tableTrl = tableObject.Tag as ITrl;

            // With no model connection, the table's own TRL connection provides the scheme and
            // engine.
            if(tableTrl != null)
            {
                if (modelConnection == null)
                    modelConnection = tableTrl.Connection;

                if (string.IsNullOrEmpty(alias) == false)
                {
                    alias = QuoteAlias(tableTrl.Connection,modelConnection.Scheme, alias);
                }

                // SQL-based TRLs become a derived table, "(statement) alias".
                BaseSqlTrl sqlTrl = tableTrl as BaseSqlTrl;
                if (sqlTrl != null)
                    return string.Format("({0})", sqlTrl.Statement) + (string.IsNullOrEmpty(alias) ? "" : " " + alias);

                SqlEngine engine = GetEngine(modelConnection);
                string txt = engine.BuildTableName(tableObject, modelConnection.Scheme)+ (string.IsNullOrEmpty(alias) ? "" : " " + alias);
                return txt;
            }
            return string.Empty;
        }

        /// <summary>
        /// Expression columns (string tag) return their expression, prefixed with any categories.
        /// Named columns are passed through the scheme's GetSqlName, with the scheme taken from the
        /// table's TRL location when none is given.
        /// </summary>
        public static string GetColumnName(ColumnObject columnObject, ITrlScheme quotingScheme)
        {
            string cn = columnObject.Tag as string;

            ITrl trl = null;

            string categories = GetCategories(columnObject, quotingScheme);

            if (string.IsNullOrEmpty(cn))
            {
                cn = columnObject.Name;
                trl = columnObject.Table.Tag as ITrl;
            }

            if (trl != null)
            {
                // Leaves the caller's argument untouched because quotingScheme is a local
                // parameter copy.
                if (quotingScheme == null)
                    quotingScheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(trl.Location));
                cn = quotingScheme.GetSqlName(trl.Connection, cn);

                string result = string.Format("{0}{1}", categories, cn);
                return result;
            }

            // This path is reached by expression columns and by tables without a TRL, where the
            // name is used as it is.
            if (!string.IsNullOrEmpty(categories))
                return string.Format("{0}{1}", categories, cn);

            return cn;
        }

        /// <summary>
        /// Builds a dotted prefix from the column's categories. For example, ["rec", "sub"] gives
        /// "rec.sub.", each part converted by the scheme when both a scheme and a table TRL exist.
        /// </summary>
        private static string GetCategories(ColumnObject columnObject, ITrlScheme quotingScheme)
        {
            string result = string.Empty;

            if (columnObject.Categories != null && columnObject.Categories.Length > 0)
            {
                ITrlScheme scheme = quotingScheme;
                ITrl trl = columnObject.Table.Tag as ITrl;

                if (trl != null && scheme == null)
                    scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(trl.Location));

                for (int i = 0; i < columnObject.Categories.Length; i++)
                {
                    string temp;
                    if (scheme != null && trl != null)
                        temp = scheme.GetSqlName(trl.Connection, columnObject.Categories[i]);
                    else
                        temp = columnObject.Categories[i];

                    result += temp + ".";
                }
            }
            return result;
        }

        /// <summary>
        /// RelationConditionName supplies the operator text for a relation condition.
        /// </summary>
        public static string ConvertRelationCondition(RelationCondition condition)
        {
            RelationConditionName rc = new RelationConditionName(condition);
            return rc.Name;
        }

        #endregion
    }
}
