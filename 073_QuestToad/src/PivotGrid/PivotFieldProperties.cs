/*
 * Exposes one pivot grid field's settings in a property grid and writes the edited values back to
 * the grid. The constructor reads the field and every grid field sharing its FieldName, folding
 * their group intervals and custom totals into flag enums and lists. PropertyFilter hides settings
 * that do not fit the bound column's data type. ApplyChanges deletes the sibling fields, pushes
 * placement, totals and formats onto the kept field, then recreates one field per selected
 * grouping through CopyField. The object holds its own copy of the edited values, so nothing
 * reaches the grid until ApplyChanges runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Drawing.Design;
using System.ComponentModel;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Db;
using Quest.Toad.Util;
using DevExpress.XtraPivotGrid;
using DevExpress.Data.PivotGrid;
using Quest.Toad.Util.Iterators;

namespace Quest.Toad.PivotGrid {

    sealed class PivotFieldProperties : GlobalizedObject {

        /// <summary>
        /// Numeric group interval sizes, one per grid field grouped numerically on this column;
        /// ApplyChanges creates one field per entry.
        /// </summary>
        List<int> groupNumerical = new List<int>();
        /// <summary>
        /// Bound column found by FieldName; stays null when the grid's DataSource is not a
        /// DataTable.
        /// </summary>
        DataColumn column;
        /// <summary>
        /// Field that ApplyChanges reassigns to each copy it creates, so after grouping it points
        /// at the last field made.
        /// </summary>
        PivotGridField field;
        IConnection connection;

        /// <summary>
        /// None means hidden; any other value selects the pivot area.
        /// </summary>
        PivotFieldPlacementEnum placement;
        [GlobalizedName("Initial Placement"), GlobalizedCategory(" Placement")]
        public PivotFieldPlacementEnum Placement {
            get { return placement; }
            set { placement = value; }
        }
        bool groupAlphabetized;
        [GlobalizedCategory("Grouping"), GlobalizedName("Group on first letter")]
        public bool GroupAlphabetized {
            get { return groupAlphabetized; }
            set { groupAlphabetized = value; }
        }
        /// <summary>
        /// The getter hands out a fresh array and the setter copies the input into a new list, so
        /// callers never share the backing list; a null value makes the List constructor throw.
        /// </summary>
        [GlobalizedName("Group on intervals"), GlobalizedCategory("Grouping")]
        public int[] GroupNumerical {
            get { return groupNumerical.ToArray(); }
            set { groupNumerical = new List<int>(value); }
        }
        /// <summary>
        /// Flag set: several date groupings can be chosen at once, each becoming its own grid
        /// field.
        /// </summary>
        PivotFieldDateGroupingEnum groupDate;
        [GlobalizedName("Group dates on"), GlobalizedCategory("Grouping")]
        public PivotFieldDateGroupingEnum GroupDate {
            get { return groupDate; }
            set { groupDate = value; }
        }
        string format;
        [Editor("DevExpress.XtraReports.Design.FormatStringEditor,DevExpress.XtraReports.v12.1.Extensions", typeof(UITypeEditor)), GlobalizedCategory("Formatting"), GlobalizedName("Cell format")]
        public string Format {
            get { return format; }
            set { format = value; }
        }
        /// <summary>
        /// Flag set of summary types; ApplyChanges turns each set bit into one custom total.
        /// </summary>
        PivotFieldSummaryEnum summary;
        [GlobalizedCategory("Summary"), GlobalizedName("Summaries")]
        public PivotFieldSummaryEnum Summary {
            get { return summary; }
            set { summary = value; }
        }

        /// <summary>
        /// Shows a grouping or format setting only when the column type suits it: dates for
        /// GroupDate, numeric types for GroupNumerical, strings for GroupAlphabetized, numeric or
        /// dates for Format. Any other name is always shown. ApplyChanges also calls this to pick
        /// its grouping branch.
        /// </summary>
        bool PropertyFilter(string name) {
            if (name == "GroupDate") {
                if (column.DataType == typeof(DateTime)) return true;
                else return false;
            } else if (name == "GroupNumerical") {
                // Numeric detection goes through Connection.IsNumericType with this object's
                // connection, so the answer may depend on the database behind it.
                if (Connection.IsNumericType(column.DataType, connection)) return true;
                else return false;
            } else if (name == "GroupAlphabetized") {
                if (column.DataType == typeof(string)) return true;
                else return false;
            } else if (name == "Format") {
                if (Connection.IsNumericType(column.DataType, connection) ||
                    column.DataType == typeof(DateTime)) return true;
                else return false;
            }
            return true;
        }

        /// <summary>
        /// Property grid hook; delegates to the name-based overload so ApplyChanges and the grid
        /// use the same rules.
        /// </summary>
        protected override bool PropertyFilter(PropertyDescriptor oProp) {
            return PropertyFilter(oProp.Name);
        }

        public PivotFieldProperties(PivotGridField field, IConnection connection) {
            this.field = field;
            this.connection = connection;
            // A DataSource that is not a DataTable leaves column null.
            var data = field.PivotGrid.DataSource as DataTable;
            if (data != null) column = data.Columns[field.FieldName];
            format = field.CellFormat.FormatString;
            // A hidden field reads as None whatever its Area holds; a visible field in an area not
            // listed below keeps the enum's default value.
            if (!field.Visible) placement = PivotFieldPlacementEnum.None;
            else {
                switch (field.Area) {
                    case PivotArea.ColumnArea:
                        placement = PivotFieldPlacementEnum.Column;
                        break;
                    case PivotArea.DataArea:
                        placement = PivotFieldPlacementEnum.Data;
                        break;
                    case PivotArea.FilterArea:
                        placement = PivotFieldPlacementEnum.Filter;
                        break;
                    case PivotArea.RowArea:
                        placement = PivotFieldPlacementEnum.Row;
                        break;
                }
            }
            // Every grid field with the same FieldName, including this one, adds its interval to
            // the state. For example, two siblings with DateYear and DateMonth give groupDate =
            // Year | Month, and two Numeric siblings with ranges 10 and 100 give groupNumerical =
            // [10, 100].
            foreach (PivotGridField f in field.PivotGrid.Fields) {
                if (f.FieldName == field.FieldName) {
                    switch (f.GroupInterval) {
                        case PivotGroupInterval.Date:
                            // The plain Date interval is reported as the Day flag.
                            groupDate |= PivotFieldDateGroupingEnum.Day;
                            break;
                        case PivotGroupInterval.DateDayOfWeek:
                            groupDate |= PivotFieldDateGroupingEnum.WeekDay;
                            break;
                        case PivotGroupInterval.DateQuarter:
                            groupDate |= PivotFieldDateGroupingEnum.Quarted;
                            break;
                        case PivotGroupInterval.DateMonth:
                            groupDate |= PivotFieldDateGroupingEnum.Month;
                            break;
                        case PivotGroupInterval.DateWeekOfMonth:
                            groupDate |= PivotFieldDateGroupingEnum.MonthWeek;
                            break;
                        case PivotGroupInterval.DateWeekOfYear:
                            groupDate |= PivotFieldDateGroupingEnum.YearWeek;
                            break;
                        case PivotGroupInterval.DateYear:
                            groupDate |= PivotFieldDateGroupingEnum.Year;
                            break;
                        case PivotGroupInterval.Alphabetical:
                            groupAlphabetized = true;
                            break;
                        case PivotGroupInterval.Numeric:
                            groupNumerical.Add(f.GroupIntervalNumericRange);
                            break;
                    }
                }
            }
            // Each custom total sets one summary bit; duplicate types collapse into a single bit.
            foreach (PivotGridCustomTotal t in field.CustomTotals) {
                switch (t.SummaryType) {
                    case PivotSummaryType.Average:
                        summary |= PivotFieldSummaryEnum.Average;
                        break;
                    case PivotSummaryType.Count:
                        summary |= PivotFieldSummaryEnum.Count;
                        break;
                    case PivotSummaryType.Max:
                        summary |= PivotFieldSummaryEnum.Max;
                        break;
                    case PivotSummaryType.Min:
                        summary |= PivotFieldSummaryEnum.Min;
                        break;
                    case PivotSummaryType.StdDev:
                        summary |= PivotFieldSummaryEnum.StdDev;
                        break;
                    case PivotSummaryType.StdDevp:
                        summary |= PivotFieldSummaryEnum.StdDevp;
                        break;
                    case PivotSummaryType.Sum:
                        summary |= PivotFieldSummaryEnum.Sum;
                        break;
                    case PivotSummaryType.Var:
                        summary |= PivotFieldSummaryEnum.Var;
                        break;
                    case PivotSummaryType.Varp:
                        summary |= PivotFieldSummaryEnum.Varp;
                        break;
                }
            }
        }

        /// <summary>
        /// Commits the edited state. Order matters: siblings are removed first so grouping can
        /// rebuild them, and totals and formats are set on the kept field before any CopyField call
        /// so every copy inherits them.
        /// </summary>
        public void ApplyChanges() {
            // The loop walks the fields through IterIsolate while removing from that same
            // collection; the kept field is skipped by reference.
            foreach (PivotGridField f in new IterIsolate(field.PivotGrid.Fields)) {
                if (field.FieldName == f.FieldName && field != f) {
                    field.PivotGrid.Fields.Remove(f);
                    f.Dispose();
                }
            }
            // None only hides the field; its Area is left as it was.
            if (placement == PivotFieldPlacementEnum.None) field.Visible = false;
            else {
                switch (placement) {
                    case PivotFieldPlacementEnum.Column:
                        field.Area = PivotArea.ColumnArea;
                        break;
                    case PivotFieldPlacementEnum.Data:
                        field.Area = PivotArea.DataArea;
                        break;
                    case PivotFieldPlacementEnum.Filter:
                        field.Area = PivotArea.FilterArea;
                        break;
                    default:
                        field.Area = PivotArea.RowArea;
                        break;
                }
                field.Visible = true;
            }
            // Totals are rebuilt in a fixed order, Sum, Average, Count, Max, Min, StdDev, StdDevp,
            // Var, Varp, whatever order the bits were set in, so that order decides the first
            // total.
            field.CustomTotals.Clear();
            if ((summary & PivotFieldSummaryEnum.Sum) == PivotFieldSummaryEnum.Sum) field.CustomTotals.Add(PivotSummaryType.Sum);
            if ((summary & PivotFieldSummaryEnum.Average) == PivotFieldSummaryEnum.Average) field.CustomTotals.Add(PivotSummaryType.Average);
            if ((summary & PivotFieldSummaryEnum.Count) == PivotFieldSummaryEnum.Count) field.CustomTotals.Add(PivotSummaryType.Count);
            if ((summary & PivotFieldSummaryEnum.Max) == PivotFieldSummaryEnum.Max) field.CustomTotals.Add(PivotSummaryType.Max);
            if ((summary & PivotFieldSummaryEnum.Min) == PivotFieldSummaryEnum.Min) field.CustomTotals.Add(PivotSummaryType.Min);
            if ((summary & PivotFieldSummaryEnum.StdDev) == PivotFieldSummaryEnum.StdDev) field.CustomTotals.Add(PivotSummaryType.StdDev);
            if ((summary & PivotFieldSummaryEnum.StdDevp) == PivotFieldSummaryEnum.StdDevp) field.CustomTotals.Add(PivotSummaryType.StdDevp);
            if ((summary & PivotFieldSummaryEnum.Var) == PivotFieldSummaryEnum.Var) field.CustomTotals.Add(PivotSummaryType.Var);
            if ((summary & PivotFieldSummaryEnum.Varp) == PivotFieldSummaryEnum.Varp) field.CustomTotals.Add(PivotSummaryType.Varp);
            field.TotalsVisibility = PivotTotalsVisibility.CustomTotals;
            // The first total becomes the field's SummaryType. Exactly one total uses automatic
            // totals, two or more show the custom list, and none turns totals off. For example,
            // Sum | Max gives SummaryType Sum and CustomTotals visibility.
            if (field.CustomTotals.Count > 0) {
                field.SummaryType = field.CustomTotals[0].SummaryType;
                if (field.CustomTotals.Count == 1) field.TotalsVisibility = PivotTotalsVisibility.AutomaticTotals;
                else field.TotalsVisibility = PivotTotalsVisibility.CustomTotals;
            } else field.TotalsVisibility = PivotTotalsVisibility.None;
            // Format type follows the column type; this check passes a null connection, unlike
            // PropertyFilter.
            if (Connection.IsNumericType(column.DataType, null)) {
                field.CellFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            } else if (column.DataType == typeof(DateTime)) {
                field.CellFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            } else {
                field.CellFormat.FormatType = DevExpress.Utils.FormatType.None;
            }
            // An empty or null format string resets the format type to None, so values are shown
            // unformatted.
            if (!String.IsNullOrEmpty(format)) {
                field.CellFormat.FormatString = format;
            } else field.CellFormat.FormatType = DevExpress.Utils.FormatType.None;
            // Set TotalFormat to CellFormat also
            field.ValueFormat.FormatString = field.TotalValueFormat.FormatString = field.CellFormat.FormatString;
            field.ValueFormat.FormatType = field.TotalValueFormat.FormatType = field.CellFormat.FormatType;
            // Each custom total takes the cell format so totals render the same way as cells.
            foreach (PivotGridCustomTotal t in field.CustomTotals) {
                t.Format.FormatString = field.CellFormat.FormatString;
                t.Format.FormatType = field.CellFormat.FormatType;
            }
            // Branch order is alphabetical, then date, then numeric, each gated by the same type
            // test used to show the setting; a column fitting none just gets its plain caption.
            if (PropertyFilter("GroupAlphabetized")) {
                // With first-letter grouping, the current field becomes the Alphabetical one and a
                // copy is made; the lines after it then reset whichever field is current to the
                // default interval and plain caption.
                if (groupAlphabetized) {
                    field.GroupInterval = PivotGroupInterval.Alphabetical;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (First Letter)", column.Caption);
                    field = CopyField(field);
                }
                field.GroupInterval = PivotGroupInterval.Default;
                field.Caption = column.Caption;
            } else if (PropertyFilter("GroupDate")) {
                // The first selected date grouping reuses the current field and each later one
                // copies the previous field, so the order Year, Quarter, Month, week of year, week
                // of month, weekday, day sets the layout. For example, Year | Month keeps the
                // original as Year and adds a Month copy at AreaIndex + 1.
                bool first = true;
                if ((groupDate & PivotFieldDateGroupingEnum.Year) == PivotFieldDateGroupingEnum.Year) {
                    first = false;
                    field.GroupInterval = PivotGroupInterval.DateYear;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Year)", column.Caption);
                }
                if ((groupDate & PivotFieldDateGroupingEnum.Quarted) == PivotFieldDateGroupingEnum.Quarted) {
                    if (first) first = false;
                    else field = CopyField(field);
                    field.GroupInterval = PivotGroupInterval.DateQuarter;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Quarter)", column.Caption);
                }
                if ((groupDate & PivotFieldDateGroupingEnum.Month) == PivotFieldDateGroupingEnum.Month) {
                    if (first) first = false;
                    else field = CopyField(field);
                    field.GroupInterval = PivotGroupInterval.DateMonth;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Month)", column.Caption);
                }
                if ((groupDate & PivotFieldDateGroupingEnum.YearWeek) == PivotFieldDateGroupingEnum.YearWeek) {
                    if (first) first = false;
                    else field = CopyField(field);
                    field.GroupInterval = PivotGroupInterval.DateWeekOfYear;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Week of year)", column.Caption);
                }
                if ((groupDate & PivotFieldDateGroupingEnum.MonthWeek) == PivotFieldDateGroupingEnum.MonthWeek) {
                    if (first) first = false;
                    else field = CopyField(field);
                    field.GroupInterval = PivotGroupInterval.DateWeekOfMonth;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Week of month)", column.Caption);
                }
                if ((groupDate & PivotFieldDateGroupingEnum.WeekDay) == PivotFieldDateGroupingEnum.WeekDay) {
                    if (first) first = false;
                    else field = CopyField(field);
                    field.GroupInterval = PivotGroupInterval.DateDayOfWeek;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Weekday)", column.Caption);
                }
                if ((groupDate & PivotFieldDateGroupingEnum.Day) == PivotFieldDateGroupingEnum.Day) {
                    // Day is the last grouping, so it only needs to know whether an earlier one
                    // already took the original field.
                    if (!first) field = CopyField(field);
                    field.GroupInterval = PivotGroupInterval.Date;
                    field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} (Day)", column.Caption);
                }
            } else if (PropertyFilter("GroupNumerical")) {
                // No intervals means a single ungrouped field with the plain caption.
                if (groupNumerical.Count == 0) {
                    field.GroupInterval = PivotGroupInterval.Default;
                    field.Caption = column.Caption;
                } else {
                    bool first = true;
                    // Each interval gives one Numeric field; with interval 10 the caption is
                    // formatted from the column caption and 10, and the first interval reuses the
                    // current field.
                    foreach (int i in new IterSort(groupNumerical)) {
                        if (first) first = false;
                        else field = CopyField(field);
                        field.GroupInterval = PivotGroupInterval.Numeric;
                        field.GroupIntervalNumericRange = i;
                        field.Caption = Global.GetString(typeof(PivotFieldProperties), "{0} ({1})", column.Caption, i);
                    }
                }
            } else field.Caption = column.Caption;
        }

        /// <summary>
        /// Creates and adds to the same grid a field bound to the same FieldName, copying caption,
        /// area, visibility, cell format, totals and summary type, but not the group interval,
        /// which callers set next. Each copy sits at AreaIndex + 1 of its source, so chained copies
        /// line up after the original.
        /// </summary>
        static PivotGridField CopyField(PivotGridField field) {
            var newField = new PivotGridField(field.Caption, field.Area);
            newField.Visible = field.Visible;
            newField.CellFormat.FormatType = field.CellFormat.FormatType;
            newField.CellFormat.FormatString = field.CellFormat.FormatString;
            newField.FieldName = field.FieldName;
            newField.AreaIndex = field.AreaIndex + 1;
            foreach (PivotGridCustomTotal s in field.CustomTotals) newField.CustomTotals.Add(s.SummaryType);
            newField.TotalsVisibility = field.TotalsVisibility;
            newField.SummaryType = field.SummaryType;
            // The field is added to the grid before its total formats are set; the formats then
            // follow the cell format just copied.
            field.PivotGrid.Fields.Add(newField);
            newField.GrandTotalCellFormat.FormatString =
                newField.TotalValueFormat.FormatString =
                newField.CellFormat.FormatString;
            newField.GrandTotalCellFormat.FormatType =
                newField.TotalValueFormat.FormatType =
                newField.CellFormat.FormatType;
            foreach (PivotGridCustomTotal t in newField.CustomTotals) {
                t.Format.FormatString = newField.CellFormat.FormatString;
                t.Format.FormatType = newField.CellFormat.FormatType;
            }
            return newField;
        }

        /// <summary>
        /// Shows the column caption, for example as the item's label in a list; column must be set.
        /// </summary>
        public override string ToString() {
            return column.Caption;
        }

    }

}
