/*
 * Shows a FastTable as a DevExpress pivot grid and turns a double-clicked cell into drill-down
 * criteria. DisplayDocument maps each visible, non-derived document column to pivot fields. String
 * dimensions below a distinct-value limit and numeric non-measurements become row fields. Each
 * numeric measurement becomes one data field per aggregate column the table holds for it. Each
 * date-time dimension becomes a group of year, week, quarter, month, day or hour fields in the
 * column area. Every field's Tag holds its ColumnObject, and the double-click path relies on it to
 * rebuild value ranges for the clicked row and column and pass hidden, range-limited column clones
 * to the container's DrillDown.
 */
namespace Quest.Toad.Visualization.Output {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Text;
    using System.Windows.Forms;
    using DevExpress.Data.PivotGrid;
    using DevExpress.XtraCharts;
    using DevExpress.XtraCharts.Native;
    using DevExpress.XtraPivotGrid;
    using DevExpress.Utils;
    using DevExpress.XtraPrinting;

    using DevExpress.XtraReports.UI;
    using Quest.FastData;
    using System.Globalization;
    using Quest.Toad.Printing;
    using Quest.Toad.Grid;
    using Quest.Toad.LocalStorage;
    using Quest.Toad.LocalStorage.Grouping;
    using Quest.Toad.Util;

    public partial class VisualizePivotGrid : Quest.Toad.Controls.BaseUserControl, IVisualizationControl {

        /// <summary>
        /// A string dimension whose column info reports this many distinct values or more gets no
        /// pivot field; with no column info the limit is not checked.
        /// </summary>
        private const Int32 MaximumDistinct = 1000;

        public VisualizePivotGrid() {
            InitializeComponent();
        }

        #region IVisualizationControl Members

        /// <summary>
        /// Receives the drill-down request from the double-click handler, so it must be set before
        /// a cell can be double-clicked.
        /// </summary>
        private IVisualizationContainer visualizationContainer;
        public IVisualizationContainer VisualizationContainer {
            get {
                return this.visualizationContainer;
            }
            set {
                this.visualizationContainer = value;
            }
        }

        public void DisplayDocument(VisualizationDocument document, FastTable table, VisualizedColumnInfo[] columnInfos) {

            // Groups and fields are cleared after binding so that a repeated call rebuilds the
            // layout instead of adding to the previous one.
            this.pivotGridControl.DataSource = table;
            this.pivotGridControl.Groups.Clear();
            this.pivotGridControl.Fields.Clear();

            // These two lists decide the final layout fix-up at the end. rowFields holds non-date
            // dimension fields placed in the row area, and groups holds one group per date-time
            // dimension.
            List<PivotGridField> rowFields = new List<PivotGridField>();
            List<PivotGridGroup> groups = new List<PivotGridGroup>();

            // Create the fields
            foreach (ColumnObject column in document.Columns) {
                if ((column.ColumnType != ColumnTypeEnum.DerivedMeasurement) && (column.Visible)) {

                    // Find column usage
                    VisualizedColumnInfo columnInfo = null;
                    // Matches by reference; columnInfo stays null when the column has no entry.
                    foreach (VisualizedColumnInfo i in columnInfos) {
                        if (i.Column == column) {
                            columnInfo = i;
                            break;
                        }
                    }

                    // A column with no visualization info is still shown if it is a measurement;
                    // every other column type needs info.
                    if ((columnInfo != null) || (column.ColumnType == ColumnTypeEnum.Measurement)) {
                        if (column.ColumnDataType == ColumnDatatypeEnum.String) {
                            // String measurements get no field. For a dimension, 999 distinct
                            // values creates the field and 1000 does not.
                            if ((column.ColumnType == ColumnTypeEnum.Dimension) && ((columnInfo == null) || (columnInfo.DistinctValues.Count < MaximumDistinct))) {
                                FastColumn c = table.Columns[document.ColumnIndex(column, columnInfos)];
                                PivotGridField field = new PivotGridField(c.ColumnName, PivotArea.RowArea);
                                field.Caption = column.Caption;
                                field.Tag = column;
                                field.AllowedAreas = PivotGridAllowedAreas.RowArea | PivotGridAllowedAreas.ColumnArea | PivotGridAllowedAreas.FilterArea;

                                pivotGridControl.Fields.Add(field);
                                rowFields.Add(field);
                            }
                        }
                        else if (column.ColumnDataType == ColumnDatatypeEnum.Numerical) {
                            // A measurement expands into up to five data fields, one for each
                            // aggregate column the document holds for it: count, sum, max, min and
                            // sum of squares. A negative index means that aggregate is absent, and
                            // it is skipped.
                            if (column.ColumnType == ColumnTypeEnum.Measurement) {
                                Int32 index;

                                index = document.ColumnIndex(column, MeasurementTypeEnum.Count, columnInfos);
                                if (index >= 0) {
                                    FastColumn c0 = table.Columns[index];
                                    PivotGridField field0 = new PivotGridField(c0.ColumnName, PivotArea.DataArea);
                                    field0.Tag = column;
                                    field0.Caption = Global.GetString(typeof(VisualizePivotGrid), "{0} (Count)", column.Caption);
                                    // The table column already holds counts, so summing them
                                    // across the rows that fall into a cell gives that cell's
                                    // total count.
                                    field0.SummaryType = PivotSummaryType.Sum;
                                    field0.AllowedAreas = PivotGridAllowedAreas.DataArea;

                                    // Display values in local numeric format
                                    GridSettings.Instance.SetNumberFormat(field0.CellFormat);

                                    pivotGridControl.Fields.Add(field0);
                                }

                                index = document.ColumnIndex(column, MeasurementTypeEnum.Sum, columnInfos);
                                if (index >= 0) {
                                    FastColumn c = table.Columns[index];
                                    PivotGridField field = new PivotGridField(c.ColumnName, PivotArea.DataArea);
                                    field.Tag = column;
                                    field.Caption = Global.GetString(typeof(VisualizePivotGrid), "{0} (Sum)", column.Caption);
                                    field.SummaryType = PivotSummaryType.Sum;
                                    field.AllowedAreas = PivotGridAllowedAreas.DataArea;

                                    // Display values in local numeric format
                                    GridSettings.Instance.SetNumberFormat(field.CellFormat);

                                    pivotGridControl.Fields.Add(field);
                                }

                                index = document.ColumnIndex(column, MeasurementTypeEnum.Max, columnInfos);
                                if (index >= 0) {
                                    FastColumn c1 = table.Columns[index];
                                    PivotGridField field1 = new PivotGridField(c1.ColumnName, PivotArea.DataArea);
                                    field1.Tag = column;
                                    field1.Caption = Global.GetString(typeof(VisualizePivotGrid), "{0} (Max)", column.Caption);
                                    // Taking the Max of per-row maxima, and below the Min of
                                    // per-row minima, gives the overall extreme for a cell.
                                    field1.SummaryType = PivotSummaryType.Max;
                                    field1.AllowedAreas = PivotGridAllowedAreas.DataArea;

                                    // Display values in local numeric format
                                    GridSettings.Instance.SetNumberFormat(field1.CellFormat);

                                    pivotGridControl.Fields.Add(field1);
                                }

                                index = document.ColumnIndex(column, MeasurementTypeEnum.Min, columnInfos);
                                if (index >= 0) {
                                    FastColumn c2 = table.Columns[index];
                                    PivotGridField field2 = new PivotGridField(c2.ColumnName, PivotArea.DataArea);
                                    field2.Tag = column;
                                    field2.Caption = Global.GetString(typeof(VisualizePivotGrid), "{0} (Min)", column.Caption);
                                    field2.SummaryType = PivotSummaryType.Min;
                                    field2.AllowedAreas = PivotGridAllowedAreas.DataArea;

                                    // Display values in local numeric format
                                    GridSettings.Instance.SetNumberFormat(field2.CellFormat);

                                    pivotGridControl.Fields.Add(field2);
                                }

                                index = document.ColumnIndex(column, MeasurementTypeEnum.SumOfSquare, columnInfos);
                                if (index >= 0) {
                                    FastColumn c3 = table.Columns[index];
                                    PivotGridField field3 = new PivotGridField(c3.ColumnName, PivotArea.DataArea);
                                    field3.Tag = column;
                                    field3.Caption = Global.GetString(typeof(VisualizePivotGrid), "{0} (Square)", column.Caption);
                                    // Sums of squares combine by addition, like plain sums.
                                    field3.SummaryType = PivotSummaryType.Sum;
                                    field3.AllowedAreas = PivotGridAllowedAreas.DataArea;

                                    // Display values in local numeric format
                                    GridSettings.Instance.SetNumberFormat(field3.CellFormat);

                                    pivotGridControl.Fields.Add(field3);
                                }
                            }
                            else {
                                // Numeric columns that are not measurements become row dimensions;
                                // the caption comes from the table column rather than the document
                                // column.
                                FastColumn column0 = table.Columns[document.ColumnIndex(column, columnInfos)];
                                PivotGridField field0 = new PivotGridField(column0.ColumnName, PivotArea.RowArea);
                                field0.Tag = column;
                                field0.Caption = column0.Caption;

                                // Find the numeric group interval
                                switch (column.NumberGrouping) {
                                    case NumericGroupingEnum.Integer:
                                        field0.GroupInterval = PivotGroupInterval.Numeric;
                                        field0.GroupIntervalNumericRange = 1;
                                        break;

                                    case NumericGroupingEnum.Interval:
                                        if (column.NumberInterval >= 1.0) {
                                            field0.GroupInterval = PivotGroupInterval.Numeric;
                                            field0.GroupIntervalNumericRange = (Int32)Math.Round(column.NumberInterval);
                                        }
                                        break;
                                }

                                field0.AllowedAreas = PivotGridAllowedAreas.RowArea | PivotGridAllowedAreas.ColumnArea | PivotGridAllowedAreas.FilterArea;

                                pivotGridControl.Fields.Add(field0);
                                rowFields.Add(field0);
                            }
                        }
                        else if ((column.ColumnDataType == ColumnDatatypeEnum.DateTime) && (column.ColumnType == ColumnTypeEnum.Dimension)) {

                            // Get the date interval (in days)
                            Int32 dateIntervalDays = 180;
                            // With no column info the data span is taken as 180 days. Otherwise it
                            // is the span between the minimum and maximum dates, truncated to
                            // whole days, so 400.7 days becomes 400.
                            if (columnInfo != null) {
                                dateIntervalDays = (Int32)columnInfo.MaximumDate.Subtract(columnInfo.MinimumDate).TotalDays;
                            }

                            // Get the time interval (in seconds)
                            Int32 timeIntervalSeconds = 3600 * 24;
                            DateTimeGrouping dateTimeGrouping = column.GetDimensionGrouping(true) as DateTimeGrouping;
                            // The interval defaults to one day unless the column's dimension
                            // grouping is a DateTimeGrouping.
                            if (dateTimeGrouping != null) {
                                timeIntervalSeconds = dateTimeGrouping.Interval;
                            }

                            FastColumn c = table.Columns[document.ColumnIndex(column, columnInfos)];

                            List<PivotGridField> dateTimeGroup = new List<PivotGridField>();

                            // For example, a 400-day span with a 3600-second interval and no week
                            // grouping yields five fields in the order year, quarter, month, day,
                            // hour. A 20-day span with a one-day interval yields only the day
                            // field.
                            if (dateIntervalDays > 365) {
                                // Year
                                PivotGridField field0 = new PivotGridField(c.ColumnName, PivotArea.ColumnArea);
                                field0.Tag = column;
                                field0.GroupInterval = PivotGroupInterval.DateYear;

                                dateTimeGroup.Add(field0);
                            }

                            // Week grouping replaces the quarter, month, day and hour levels,
                            // leaving at most year and week.
                            if (dateTimeGrouping is DateTimeWeekGrouping) {
                                // Week
                                PivotGridField field0 = new PivotGridField(c.ColumnName, PivotArea.ColumnArea);
                                field0.Tag = column;
                                field0.GroupInterval = PivotGroupInterval.DateWeekOfYear;
                                field0.Caption = Global.GetString(typeof(VisualizePivotGrid), "Week");

                                dateTimeGroup.Add(field0);
                            }
                            else {
                                // 3600*24*32 is 2,764,800 seconds, so an interval of 32 days or
                                // more suppresses the quarter and month levels.
                                if (dateIntervalDays > 90 && timeIntervalSeconds < 3600 * 24 * 32) {
                                    // Quarter
                                    PivotGridField field0 = new PivotGridField(c.ColumnName, PivotArea.ColumnArea);
                                    field0.Tag = column;
                                    field0.GroupInterval = PivotGroupInterval.DateQuarter;
                                    field0.Caption = Global.GetString(typeof(VisualizePivotGrid), "Quarter");

                                    dateTimeGroup.Add(field0);
                                }

                                if (dateIntervalDays > 30 && timeIntervalSeconds < 3600 * 24 * 32) {
                                    // Month
                                    PivotGridField field1 = new PivotGridField(c.ColumnName, PivotArea.ColumnArea);
                                    field1.Tag = column;
                                    field1.GroupInterval = PivotGroupInterval.DateMonth;
                                    field1.Caption = Global.GetString(typeof(VisualizePivotGrid), "Month");

                                    dateTimeGroup.Add(field1);
                                }

                                if (timeIntervalSeconds <= 3600 * 24) {
                                    // Day
                                    PivotGridField field0 = new PivotGridField(c.ColumnName, PivotArea.ColumnArea);
                                    field0.Tag = column;
                                    field0.GroupInterval = PivotGroupInterval.DateDay;
                                    field0.Caption = Global.GetString(typeof(VisualizePivotGrid), "Day");

                                    dateTimeGroup.Add(field0);
                                }

                                if (timeIntervalSeconds <= 3600) {
                                    // Hour
                                    PivotGridField field0 = new PivotGridField(c.ColumnName, PivotArea.ColumnArea);
                                    field0.Tag = column;
                                    field0.GroupInterval = PivotGroupInterval.Hour;
                                    field0.Caption = Global.GetString(typeof(VisualizePivotGrid), "Hour");

                                    dateTimeGroup.Add(field0);
                                }
                            }

                            // Add fields
                            Boolean first = true;
                            // The first field in the list, which is the year whenever a year field
                            // exists, takes the column's caption; the others keep their level
                            // captions.
                            foreach (PivotGridField field in dateTimeGroup) {
                                if (first) {
                                    field.Caption = column.Caption;
                                    first = false;
                                }
                                field.AllowedAreas = PivotGridAllowedAreas.RowArea | PivotGridAllowedAreas.ColumnArea | PivotGridAllowedAreas.FilterArea;

                                pivotGridControl.Fields.Add(field);
                            }

                            // Adding the fields as one group makes the pivot grid treat them as a
                            // single expandable hierarchy, coarsest level first.
                            groups.Add(pivotGridControl.Groups.Add(dateTimeGroup.ToArray(), column.Caption));
                        }
                    }
                }
            }

            // This keeps both axes populated. With no row fields and more than one date group, the
            // last date group moves to the rows. With no date groups and more than one row field,
            // the last row field moves to the columns. For example, two string dimensions end up
            // one on rows and one on columns, while a single date group with no row fields stays
            // in the column area.
            if ((rowFields.Count == 0) && (groups.Count > 1)) {
                foreach (PivotGridField field in groups[groups.Count - 1].Fields) {
                    field.Area = PivotArea.RowArea;
                }
            }
            else if ((groups.Count == 0) && (rowFields.Count > 1)) {
                rowFields[rowFields.Count - 1].Area = PivotArea.ColumnArea;
            }
        }

        /// <summary>
        /// Criteria are collected by column name, so each document column appears at most once in
        /// the drill-down.
        /// </summary>
        private void pivotGridControl_CellDoubleClick(object sender, PivotCellEventArgs e) {

            Dictionary<String, ColumnObject> columns = new Dictionary<String, ColumnObject>();

            // Create criteria on any groups in the column and row areas
            if (e.ColumnField != null) {
                CreateFieldCriteria(columns, e.ColumnField, e.ColumnIndex);
            }
            if (e.RowField != null) {
                CreateFieldCriteria(columns, e.RowField, e.RowIndex);
            }
            // Every measurement field other than the clicked one adds a hidden clone of its
            // column. Because entries are keyed by name, several aggregate fields of one
            // measurement produce a single entry. Nothing here runs when no data field was hit.
            if (e.DataField != null) {
                foreach (PivotGridField field in pivotGridControl.Fields) {
                    if (field != e.DataField) {
                        ColumnObject fieldColumn = (ColumnObject)field.Tag;
                        if (fieldColumn.ColumnType == ColumnTypeEnum.Measurement) {
                            ColumnObject measurementColumn = fieldColumn.Clone();
                            measurementColumn.Visible = false;
                            columns[fieldColumn.ColumnName] = measurementColumn;
                        }
                    }
                }
            }

            // The container receives the hidden dimension range clones followed by any hidden
            // measurement clones.
            visualizationContainer.DrillDown(columns.Values.ToArray());
        }

        /// <summary>
        /// Walks the field collection backward from the clicked field to index 0 and considers
        /// every field in the same area, not only those in the same group. Measurement fields are
        /// ignored. The first field met for a column name wins. Because the clicked field itself is
        /// visited first, a click on a day field ranges over that day, and the month and year
        /// fields of the same column are then skipped.
        /// </summary>
        private void CreateFieldCriteria(Dictionary<String, ColumnObject> columns, PivotGridField field, Int32 index) {
            // Create criteria on groups
            for (Int32 i = field.Index; i >= 0; i--) {
                PivotGridField parentField = pivotGridControl.Fields[i];
                if (parentField.Area == field.Area) {
                    ColumnObject fieldColumn = (ColumnObject)parentField.Tag;
                    if (fieldColumn.ColumnType == ColumnTypeEnum.Dimension) {
                        if (!columns.ContainsKey(fieldColumn.ColumnName)) {
                            ColumnObject column = fieldColumn.Clone();
                            // index is the clicked cell's row or column index, used to read each
                            // field's value at that position.
                            column.MinimumValue = GetMinimumFieldValue(parentField, index);
                            column.MaximumValue = GetMaximumFieldValue(parentField, column.MinimumValue);
                            column.Range = true;
                            column.Visible = false;
                            columns.Add(column.ColumnName, column);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the lower bound of a bucket into its upper bound from the field's grouping. Any
        /// case not handled returns the minimum unchanged, giving a one-value range; this covers
        /// strings without first-character grouping, ungrouped numbers and date intervals not
        /// listed.
        /// </summary>
        private Object GetMaximumFieldValue(PivotGridField field, Object minimumValue) {
            ColumnObject column = (ColumnObject)field.Tag;

            // Get maximum value
            if (column.ColumnDataType == ColumnDatatypeEnum.DateTime) {
                DateTime minimum = (DateTime)minimumValue;
                switch (field.GroupInterval) {
                    case PivotGroupInterval.DateDay: return minimum.AddDays(1.0);
                    case PivotGroupInterval.Hour: return minimum.AddHours(1.0);
                    case PivotGroupInterval.DateMonth: return minimum.AddMonths(1);
                    case PivotGroupInterval.DateQuarter: return minimum.AddMonths(3);
                    case PivotGroupInterval.DateWeekOfYear: return minimum.AddDays(7.0);
                    case PivotGroupInterval.DateYear: return minimum.AddYears(1);
                }
            }
            else if (column.ColumnDataType == ColumnDatatypeEnum.String) {
                String minimumvalue = minimumValue != null ? minimumValue.ToString() : String.Empty;
                if (column.StringGrouping == StringGroupingEnum.FirstCharacter) {
                    if (minimumvalue.Length > 0) {
                        // The next character code closes the first-character bucket, so "M" gives
                        // an upper bound of "N".
                        return new String((Char)(minimumvalue[0] + 1), 1);
                    }
                }
            }
            else if (column.ColumnDataType == ColumnDatatypeEnum.Numerical) {
                // A null minimum becomes NaN, so the returned bound is also NaN.
                Double minimum = minimumValue != null ? Convert.ToDouble(minimumValue) : Double.NaN;
                switch (column.NumberGrouping) {
                    case NumericGroupingEnum.Integer:
                        return minimum + 1;
                    case NumericGroupingEnum.Interval:
                        // Integer grouping turns 7 into 8. Interval grouping adds the rounded
                        // pivot range when numeric grouping was applied, and otherwise adds the
                        // raw interval, so a 0.5 interval turns 2.0 into 2.5.
                        return field.GroupInterval == PivotGroupInterval.Numeric ? minimum + field.GroupIntervalNumericRange : minimum + column.NumberInterval;
                }
            }

            return minimumValue;
        }

        /// <summary>
        /// For a date field, rebuilds the start of the clicked bucket by walking its group's fields
        /// from coarsest to finest. Each level's integer value is applied to an accumulator that
        /// starts at DateTime.MinValue, and the walk stops after the given field. Example: year Y
        /// sets the first day of Y; quarter 3 adds six months, reaching the first day of month 7;
        /// month 8 adds one more month; day 15 adds 14 days, giving day 15 of month 8.
        /// </summary>
        private Object GetMinimumFieldValue(PivotGridField field, Int32 index) {
            ColumnObject column = (ColumnObject)field.Tag;

            // Get minimum value
            if (column.ColumnDataType == ColumnDatatypeEnum.DateTime) {
                DateTime result = DateTime.MinValue;

                foreach (PivotGridField f in field.Group.Fields) {
                    // The cast assumes each date-level field reports an integer value such as a
                    // year, a month or a day number.
                    Int32 value = (Int32)pivotGridControl.GetFieldValue(f, index);

                    switch (f.GroupInterval) {
                        case PivotGroupInterval.DateYear:
                            result = new DateTime(value, 1, 1);
                            break;
                        case PivotGroupInterval.DateWeekOfYear:
                            // Create a date in the middle of the week
                            result = result.AddDays((value * 7) + 7);

                            // Move the date back to the first date in the week
                            while (CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(result, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday) != value) {
                                result = result.AddDays(-1);
                            }

                            result = result.AddDays(-6);
                            break;
                        case PivotGroupInterval.DateQuarter: result = result.AddMonths((value - 1) * 3); break;
                        // Month sets the absolute month number by subtracting the month already
                        // reached, so it works whether or not a quarter level came first.
                        case PivotGroupInterval.DateMonth: result = result.AddMonths(value - result.Month); break;
                        case PivotGroupInterval.DateDay: result = result.AddDays(value - 1); break;
                        case PivotGroupInterval.Hour: result = result.AddHours(value); break;
                    }

                    if (f == field) {
                        break;
                    }
                }

                return result;
            }

            // Non-date fields use the value the pivot grid reports for this field at the cell's
            // index.
            return pivotGridControl.GetFieldValue(field, index);
        }
        #endregion

        #region IVisualizationControl Members


        public void DoPrint(Boolean prompt) {
            // The pivot grid itself is the printable object passed to the shared print service.
            PrintServices.PrintDevExPrintable(pivotGridControl);
        }

        #endregion
        #region IVisualizationControl Members


        public IPrintable Printable {
            get { return this.pivotGridControl; }
        }

        #endregion
    }
}
