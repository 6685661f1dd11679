/*
 * Holds a date filter for a grid column and turns it into a SQL predicate fragment plus parameter
 * values. The single and Between criteria are stored as strings whose meaning depends on
 * ComparisonType. Under Absolute the string is a formatted date; otherwise it is a whole count of
 * days, hours or minutes before now (the Ago types) or after now (the Within types). DateToValue
 * and ValueToDate convert between these strings and DateTime relative to DateTime.Now at call
 * time, so GetParameters yields dates that move with the clock. GetSql emits one "?" per value
 * GetParameters returns, except NotNull, which emits none and defers to the base class for
 * parameters.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;

using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Grid;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Exceptions;
using Quest.Toad.Trl;

namespace Quest.Toad.Filter {
    /// <summary>
    /// Used for column filtering by dates
    /// </summary>
    [Serializable]
    public sealed class DateTimeFilterInfo : FilterInfo {

        /// <summary>
        /// DateToValue converts a date to a value
        /// </summary>
        private static string DateToValue(DateTime date, DateTimeComparisonType type) {
            // DateTime.MinValue means no date and maps to a null string, mirroring ValueToDate,
            // which maps null back to MinValue.
            if (date == DateTime.MinValue)
                return null;

            switch (type) {
                case DateTimeComparisonType.Absolute:
                    return GridSettings.Instance.DateToString(date);

                case DateTimeComparisonType.DaysAgo:
                case DateTimeComparisonType.HoursAgo:
                case DateTimeComparisonType.MinutesAgo:
                    TimeSpan t = DateTime.Now.Subtract(date);

                    // Ticks divided by 10,000,000 gives whole seconds. Adding 30 seconds away from
                    // zero before the truncating division rounds minutes to the nearest. Example:
                    // 90 min 40 s ago is 5440 s; plus 30 is 5470, giving 91 minutes, 1 hour and 0
                    // days.
                    long seconds = t.Ticks / 10000000 + (t.Ticks > 0 ? 30 : -30);
                    switch (type) {
                        case DateTimeComparisonType.DaysAgo:
                            return (seconds / 24 / 3600).ToString();

                        case DateTimeComparisonType.HoursAgo:
                            return (seconds / 3600).ToString();

                        default:
                            return (seconds / 60).ToString();
                    }

                default:
                    // The Within types, and any other type that is neither Absolute nor an Ago
                    // type, measure how far the date lies in the future, so a past date gives a
                    // negative count.
                    TimeSpan ft = date.Subtract(DateTime.Now);

                    long fseconds = ft.Ticks / 10000000 + (ft.Ticks > 0 ? 30 : -30);
                    switch (type) {
                        case DateTimeComparisonType.WithinDays:
                            return (fseconds / 24 / 3600).ToString();

                        case DateTimeComparisonType.WithinHours:
                            return (fseconds / 3600).ToString();

                        default:
                            return (fseconds / 60).ToString();
                    }
            }
        }

        /// <summary>
        /// Relative values go through int.Parse, so text that is not a whole number throws, while
        /// Absolute strings go through StringToDateSpecial. Example: "3" under DaysAgo gives now
        /// minus three days, and under WithinDays now plus three days.
        /// </summary>
        private static DateTime ValueToDate(string value, DateTimeComparisonType type) {
            if (value == null)
                return DateTime.MinValue;

            TimeSpan ts;

            switch (type) {
                case DateTimeComparisonType.Absolute:
                    return StringToDateSpecial(value);

                case DateTimeComparisonType.DaysAgo:
                case DateTimeComparisonType.WithinDays:
                    ts = new TimeSpan(int.Parse(value), 0, 0, 0);
                    break;

                case DateTimeComparisonType.HoursAgo:
                case DateTimeComparisonType.WithinHours:
                    ts = new TimeSpan(int.Parse(value), 0, 0);
                    break;

                default:
                    // Any type not matched above is read as a count of minutes.
                    ts = new TimeSpan(0, int.Parse(value), 0);
                    break;
            }

            switch (type) {
                case DateTimeComparisonType.DaysAgo:
                case DateTimeComparisonType.HoursAgo:
                case DateTimeComparisonType.MinutesAgo:
                    return DateTime.Now - ts;

                default:
                    return DateTime.Now + ts;
            }
        }

        /// <summary>
        /// Tries GridSettings' StringToDate and then StringToDateExact. If both fail, the caller
        /// gets a localized InformationException instead of the parser's exception.
        /// </summary>
        private static DateTime StringToDateSpecial(string dtString) {
            DateTime dtValue = DateTime.MinValue;
            try {
                dtValue = GridSettings.Instance.StringToDate(dtString);
            }
            catch {
                try {
                    // StringToDateExact is tried because sometimes parse stuff not clearly specified by call of StringToDate threw an InvalidParametersException.
                    dtValue = GridSettings.Instance.StringToDateExact(dtString);
                }
                catch {
                    throw new InformationException(Global.GetString(typeof (DateTimeFilterInfo), "Invalid value for the date"));
                }
            }

            return dtValue;
        }

        /// <summary>
        /// DateComparisonType determines how to treat the date that the user selects.  It can do a 
        /// +/- time before or after a set date, or before or after today.  This function
        /// converts between the different types so that once the type changes the Value and OtherValue
        /// are still the same.
        /// </summary>
        private string ConvertValue(string value, DateTimeComparisonType originalType, DateTimeComparisonType newType) {
            // Null and empty strings are returned unchanged, so an unset criterion stays unset
            // after a type change.
            if (string.IsNullOrEmpty(value))
                return value;

            // Conversion passes through an absolute DateTime. Example: "2" under HoursAgo
            // converted to MinutesAgo becomes now minus two hours, which DateToValue turns into
            // (7200 + 30) / 60 = 120.
            return DateToValue(ValueToDate(value, originalType), newType);
        }

        /// <summary>
        /// invertSelection flips each operator GetSql produces, criteriaType picks the operator
        /// shape, and comparisonType decides how criteria and otherCriteria are read.
        /// </summary>
        private bool invertSelection;
        private NumberCriteriaType criteriaType;
        private DateTimeComparisonType comparisonType;
        /// <summary>
        /// criteria and otherCriteria hold the entered text, trimmed and test-parsed by FixValue;
        /// otherCriteria is used only for Between.
        /// </summary>
        private string criteria;
        private string otherCriteria;
        private DateTime dtValue, dtOtherValue;
        /// <summary>
        /// values holds the absolute dates for the In criteria type and does not depend on
        /// comparisonType.
        /// </summary>
        private DateTime[] values;

        /// <summary>
        /// Property for the inverting of the selection
        /// </summary>
        [GlobalizedName("Invert Selection"), PropertyOrder(4), GlobalizedCategory(" Value")]
        public bool InvertSelection {
            get { return invertSelection; }
            set { invertSelection = value; }
        }

        /// <summary>
        /// Property for the criteria
        /// </summary>
        [GlobalizedCategory(" Value")]
        [GlobalizedName("Value")]
        [PropertyOrder(1)]
        public string Value {
            get { return criteria; }
            set {
                // FixValue trims the text and test-parses it under the current comparison type. If
                // parsing throws, criteria keeps its old value and no update is raised.
                if (criteria != value) {
                    criteria = FixValue(value);
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        [GlobalizedName("Value")]
        [GlobalizedCategory(" Value")]
        [PropertyOrder(1)]
        public DateTime DateValue {
            // Recomputed from the stored string on each read, so a relative value such as "2"
            // under HoursAgo yields a later DateTime at each read.
            get {
                return ValueToDate(criteria, comparisonType);
            }
            set {
                dtValue = value;
                // The date is re-expressed in the current comparison type and routed through the
                // Value setter, which does the validation and the update notification.
                Value = DateToValue(value, comparisonType);
            }
        }

        /// <summary>
        /// OtherValue is a property for until when if the criteria is Between
        /// </summary>
        [GlobalizedCategory(" Value")]
        [GlobalizedName("Other Value")]
        [PropertyOrder(2)]
        public string OtherValue {
            get { return otherCriteria; }
            set {
                if (otherCriteria != value) {
                    // Same trimming, validation and notification rules as Value.
                    otherCriteria = FixValue(value);
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        [GlobalizedCategory(" Value")]
        [GlobalizedName("Other Value")]
        [PropertyOrder(1)]

        public DateTime OtherDateValue {
            get {
                // Like DateValue, resolved against the clock at each read.
                return ValueToDate(otherCriteria, comparisonType);
            }
            set {
                dtOtherValue = value;
                OtherValue = DateToValue(value, comparisonType);
            }
        }

        /// <summary>
        /// Values is a collection of dates.  This is used is the criteria is NumberCriteriaType.In
        /// </summary>
        [GlobalizedCategory(" Value")]
        [GlobalizedName("Values")]
        [PropertyOrder(1)]
        public DateTime[] Values {
            get { return values; }
            set {
                // Unlike Value, the array is stored as given and an update is raised on every
                // assignment, even of the same array.
                values = value;
                OnPropertiesUpdated(this, null);
            }
        }

        /// <summary>
        /// DateComparisonType determines how to treat the date that the user selects.  It can do a 
        /// +/- time before or after a set date, or before or after today.
        /// </summary>
        [
            PropertyOrder(5),
            GlobalizedCategory(" Value"),
            PropertyChange(true),
            GlobalizedName("Comparison Type"),
        ]
        public DateTimeComparisonType ComparisonType {
            get {
                return comparisonType;
            }
            set {
                if (comparisonType != value) {
                    // Both strings are converted before comparisonType changes, because
                    // ConvertValue must read them under the old type. Example: "90" under
                    // MinutesAgo becomes (5400 + 30) / 3600 = "1" under HoursAgo, and switching
                    // back gives "60", so coarser types can lose precision.
                    criteria = ConvertValue(criteria, comparisonType, value);
                    otherCriteria = ConvertValue(otherCriteria, comparisonType, value);
                    comparisonType = value;
                }
            }
        }

        /// <summary>
        /// Returns values in the same order as the "?" placeholders from GetSql: two for Between,
        /// one per element of Values for In, the base result for NotNull, and one for every other
        /// type.
        /// </summary>
        public override object[] GetParameters() {
            switch (criteriaType) {
                case NumberCriteriaType.Between:
                    return new object[] { ValueToDate(criteria, comparisonType), ValueToDate(otherCriteria, comparisonType) };

                case NumberCriteriaType.NotNull:
                    return base.GetParameters();

                case NumberCriteriaType.In:
                    object[] vals = new object[values.Length];

                    for (int i = 0; i < vals.Length; i++)
                        vals[i] = values[i];
                    return vals;

                default:
                    return new object[] { ValueToDate(criteria, comparisonType) };
            }
        }

        public override string GetSql() {
            if (Unfiltered)
                return null;

            // Each fragment starts with a space so it can follow a column expression directly.
            switch (criteriaType) {
                case NumberCriteriaType.NotNull:
                    if (invertSelection)
                        return " IS NULL";
                    else
                        return " IS NOT NULL";

                case NumberCriteriaType.Between:
                    if (invertSelection)
                        return " NOT BETWEEN ? AND ?";
                    else
                        return " BETWEEN ? AND ?";

                case NumberCriteriaType.In:
                    // Unfiltered has already returned null for an empty list, so this loop runs at
                    // least once. Three values give " IN (?, ?, ?)".
                    StringBuilder sb = new StringBuilder();
                    for (int i = 0; i < values.Length; i++) {
                        if (sb.Length == 0) {
                            if (invertSelection)
                                sb.Append(" NOT IN (");
                            else
                                sb.Append(" IN (");
                        }
                        else
                            sb.Append(", ");
                        sb.Append("?");
                    }
                    sb.Append(")");
                    return sb.ToString();

                default:
                    string sign;
                    // Inversion uses the logical complement: LessThan gives " < ?", and " >= ?"
                    // when inverted. Every criteria type other than LessThan and MoreThan becomes
                    // an equality test.
                    switch (criteriaType) {
                        case NumberCriteriaType.LessThan:
                            sign = invertSelection ? ">=" : "<";
                            break;

                        case NumberCriteriaType.MoreThan:
                            sign = invertSelection ? "<=" : ">";
                            break;

                        default:
                            sign = invertSelection ? "!=" : "=";
                            break;
                    }
                    return " " + sign + " ?";
            }
        }

        /// <summary>
        /// Allows you to change the type of search performed
        /// </summary>
        [
            PropertyChange(true),
            GlobalizedCategory(" Value"),
            GlobalizedName("Search Condition"),
            PropertyOrder(3)
        ]
        public NumberCriteriaType CriteriaType {
            get { return criteriaType; }
            set {
                if (criteriaType != value) {
                    // Leaving In resets the comparison to Absolute, because the In list holds
                    // absolute dates. The stored strings are converted to the new type as well.
                    if (criteriaType == NumberCriteriaType.In)
                        // if we're changing from In, change to absolute date type
                        ComparisonType = DateTimeComparisonType.Absolute;
                    criteriaType = value;
                }
            }
        }

        /// <summary>
        /// Is this filter info filtering or does it show everything
        /// </summary>
        [Browsable(false)]
        public override bool Unfiltered {
            // NotNull always filters, In needs at least one value, and Between needs both ends
            // non-empty. Every other type needs a non-empty Value.
            get {
                if (CriteriaType == NumberCriteriaType.NotNull)
                    return false;

                if (CriteriaType == NumberCriteriaType.In) {
                    if ((Values == null) || (Values.Length == 0))
                        return true;
                    return false;
                }

                if (CriteriaType == NumberCriteriaType.Between) {
                    // Between needs both ends. An empty string counts as missing here, like the
                    // single-value check below.
                    if (!string.IsNullOrEmpty(criteria) && !string.IsNullOrEmpty(otherCriteria))
                        return false;

                    return true;
                }

                if ((criteria == null) || (criteria.Length == 0))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Clone a FilterInfo copy
        /// </summary>
        public override object Clone() {
            // The copy constructor shares the Values array with the original instead of
            // duplicating it, so changing an element shows in both.
            return new DateTimeFilterInfo(this);
        }

        /// <summary>
        /// Check if the trl should be inclued
        /// </summary>
        public override bool IncludeTrl(ITrl trl) {
            return true;
        }

        /// <summary>
        /// Check if an item should be shown or not
        /// </summary>
        protected override bool PropertyFilter(PropertyDescriptor oProp) {
            // Hides properties that do not apply. NotNull hides every value property, In leaves
            // only Values, and Between shows the string pair for relative types and the date pair
            // for Absolute. Other types hide the second value and the list.
            if (criteriaType == NumberCriteriaType.NotNull) {
                switch (oProp.Name) {
                    case "Value":
                    case "OtherValue":
                    case "DateValue":
                    case "OtherDateValue":
                    case "Values":
                        return false;
                }
            }
            else if (criteriaType == NumberCriteriaType.In) {
                switch (oProp.Name) {
                    case "Value":
                    case "OtherValue":
                    case "DateValue":
                    case "OtherDateValue":
                        return false;
                }
            }
            else if (criteriaType == NumberCriteriaType.Between) {
                if (oProp.Name == "Values")
                    return false;

                if (oProp.Name == "Value" || oProp.Name == "OtherValue") {
                    if (comparisonType == DateTimeComparisonType.Absolute)
                        return false;
                }

                if ((oProp.Name == "DateValue" || oProp.Name == "OtherDateValue") && comparisonType != DateTimeComparisonType.Absolute)
                    return false;
            }
            else {
                if (oProp.Name == "Values" || oProp.Name == "OtherValue" || oProp.Name == "OtherDateValue")
                    return false;
            }

            // Applies to every criteria type: the string Value is edited only under relative
            // types, and the DateValue picker only under Absolute.
            if (oProp.Name == "Value" && comparisonType == DateTimeComparisonType.Absolute)
                return false;

            if (oProp.Name == "DateValue" && comparisonType != DateTimeComparisonType.Absolute)
                return false;

            return base.PropertyFilter(oProp);
        }

        public DateTimeFilterInfo()
            : base() {
            CriteriaType = NumberCriteriaType.Equals;
        }

        public DateTimeFilterInfo(DateTimeFilterInfo copy)
            : base() {
            // Assigns the fields directly, bypassing the setters, so the copy triggers no
            // validation, conversion or update notification.
            criteria = copy.criteria;
            otherCriteria = copy.otherCriteria;
            values = copy.values;
            invertSelection = copy.invertSelection;
            criteriaType = copy.criteriaType;
            comparisonType = copy.comparisonType;
        }

        /// <summary>
        /// State is restored by ModuleSettings.CustomDeserializer, the counterpart of the
        /// CustomSerializer call in GetObjectData.
        /// </summary>
        public DateTimeFilterInfo(SerializationInfo sinfo, StreamingContext sc) {
            ModuleSettings.CustomDeserializer(this, sinfo, sc);
        }

        /// <summary>
        /// Will allow you to parse a string to get the new search criteria
        /// </summary>
        public override bool CanFromString {
            get {
                // Between and NotNull cannot be set from a single string, which matches FromString
                // ignoring those types.
                switch (criteriaType) {
                    case NumberCriteriaType.Between:
                    case NumberCriteriaType.NotNull:
                        return false;
                }

                return true;
            }
        }

        /// <summary>
        /// ToString gets a string representation of the current filter
        /// </summary>
        public override string ToString() {
            if (criteriaType == NumberCriteriaType.NotNull)
                if (invertSelection)
                    return Global.GetString(typeof (DateTimeFilterInfo), "IS NULL");
                else
                    return Global.GetString(typeof (DateTimeFilterInfo), "NOT NULL");

            // Lists each date in the grid's DateTimeFormat, separated by ", "; a null list gives
            // an empty string.
            if (criteriaType == NumberCriteriaType.In) {
                StringBuilder sb = new StringBuilder();
                if (values != null)
                    foreach (DateTime value in values) {
                        if (sb.Length > 0)
                            sb.Append(", ");
                        sb.Append(value.ToString(GridSettings.Instance.DateTimeFormat));
                    }

                return sb.ToString();
            }

            if (criteriaType == NumberCriteriaType.Between) {
                // Shows "first AND second" only when both ends are set, otherwise null.
                if (!Unfiltered)
                    return string.Format("{0} AND {1}", criteria, otherCriteria);
                else
                    return null;
            }

            return criteria;
        }

        /// <summary>
        /// FromString will attempt to set properties based on the input string
        /// </summary>
        public override void FromString(string str) {
            // For In, the text is split on commas and each trimmed entry is parsed as an absolute
            // date, whatever comparisonType is. Blank input splits into one empty entry, which
            // clears Values to null. Other single-value types go through the Value setter, so the
            // text is trimmed and validated there.
            if (criteriaType == NumberCriteriaType.In) {
                string[] s = str.Trim().Split(new char[] { ',' });
                if (s.Length == 1 && s[0].Length == 0) {
                    Values = null;
                }
                else {
                    DateTime[] n = new DateTime[s.Length];
                    for (int i = 0; i < s.Length; i++)
                        n[i] = ValueToDate(s[i].Trim(), DateTimeComparisonType.Absolute);
                    Values = n;
                }
            }
            else if (criteriaType != NumberCriteriaType.NotNull && criteriaType != NumberCriteriaType.Between)
                Value = str;
        }

        /// <summary>
        /// FixValue checks to see if what was entered is a correctly formatted xx.xx.xxxx
        /// </summary>
        private string FixValue(string p) {
            // Null returns null and blank input returns "" without parsing. Otherwise the text is
            // parsed under the current comparison type only so that bad input throws; the date is
            // discarded and the trimmed text returned.
            if (p == null)
                return null;

            p = p.Trim();
            if (p.Length == 0)
                return p;

            ValueToDate(p, comparisonType);
            return p;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Two filters are equal when every setting and both strings match, and their Values arrays
        /// are both null or hold the same dates in the same order.
        /// </summary>
        public override bool Equals(object obj) {
            DateTimeFilterInfo o = obj as DateTimeFilterInfo;
            if (o != null && invertSelection == o.invertSelection && criteriaType == o.criteriaType && comparisonType == o.comparisonType && criteria == o.criteria && otherCriteria == o.otherCriteria) {
                if (values == null && o.values == null)
                    return true;
                else if (values == null || o.values == null)
                    return false;

                if (values.Length != o.values.Length)
                    return false;

                for (int i = 0; i < values.Length; i++)
                    if (values[i] != o.values[i])
                        return false;

                return true;
            }

            return false;
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            // Delegates to ModuleSettings.CustomSerializer, which pairs with the deserializing
            // constructor.
            ModuleSettings.CustomSerializer(this, info, context);
        }
    }
}
