using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Quest.Toad.Exceptions;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using Quest.Toad.Trl;

namespace Quest.Toad.Filter
{
    /// <summary>
    /// For performing filters upon numbers
    /// </summary>
    [Serializable]
    public sealed class NumberFilterInfo : FilterInfo
    {
        private bool invertSelection;
        private NumberCriteriaType criteriaType;
        private string criteria;
        private string otherCriteria;
        /// <summary>
        /// Used only by the In condition. Value and OtherValue are used by the other conditions,
        /// and a Between filter needs both.
        /// </summary>
        private string[] values;

        /// <summary>
        /// Returns whether or not the criteria has been selected to be inverted
        /// </summary>
        [GlobalizedName("Invert Selection"), PropertyOrder(4), GlobalizedCategory(" Value")]
        public bool InvertSelection
        {
            get
            {
                return invertSelection;
            }
            set
            {
                invertSelection = value;
            }
        }

        /// <summary>
        /// Sets the criteria value, not always this
        /// </summary>
        [GlobalizedCategory(" Value")]
        [GlobalizedName("Value")]
        [PropertyOrder(1)]
        public string Value
        {
            get
            {
                return criteria;
            }
            set
            {
                // Unchanged input does not raise an update. Compared before trimming, so " 5"
                // against "5" still goes through FixValue and raises the update.
                if (criteria != value)
                {
                    // FixValue throws on text that is not a number, leaving the old value and
                    // raising no update.
                    criteria = FixValue(value);
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        /// <summary>
        /// Sets the criteria value, not always this
        /// </summary>
        [PropertyOrder(2), GlobalizedCategory(" Value"), GlobalizedName("Other Value")]
        public string OtherValue
        {
            get
            {
                return otherCriteria;
            }
            set
            {
                if (otherCriteria != value)
                {
                    otherCriteria = FixValue(value);
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        /// <summary>
        /// Sets the criteria values, not always this
        /// </summary>
        [GlobalizedName("Values"), GlobalizedCategory(" Value"), PropertyOrder(1)]
        public string[] Values
        {
            get
            {
                return values;
            }
            set
            {
                // Each entry is trimmed and checked in place in the array passed in. One bad entry
                // throws before the field is replaced, but entries before it have already been
                // changed.
                if (value != null)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        value[i] = FixValue(value[i]);
                    }
                }
                values = value;
                // Raised on every assignment, even when the values have not changed.
                OnPropertiesUpdated(this, null);
            }
        }

        /// <summary>
        /// Generates an sql fragment for the given property.
        /// </summary>
        /// <returns>The sql fragment for this specific FilterInfo</returns>
        public override string GetSql()
        {
            // Null means this filter adds no condition, because the input the current condition
            // needs is missing.
            if (Unfiltered)
            {
                return null;
            }
            switch (criteriaType)
            {
                case NumberCriteriaType.NotNull:
                    if (invertSelection)
                    {
                        // With Invert Selection on, NotNull means IS NULL.
                        return " IS NULL";
                    }
                    else
                    {
                        return " IS NOT NULL";
                    }
                case NumberCriteriaType.Between:
                    {
                        // For example, 1 and 10 give " BETWEEN 1 AND 10". The values are put in as
                        // typed; FixValue has already checked that they parse as numbers.
                        string first = criteria + " AND " + otherCriteria;
                        if (invertSelection)
                        {
                            return " NOT BETWEEN " + first;
                        }
                        else
                        {
                            return " BETWEEN " + first;
                        }
                    }
                case NumberCriteriaType.In:
                    {
                        StringBuilder sb = new StringBuilder();
                        // The opening " IN (" or " NOT IN (" is written before the first item, so
                        // the values 1, 2 and 3 give " IN (1, 2, 3)".
                        foreach (string s in values)
                        {
                            if (sb.Length == 0)
                            {
                                if (invertSelection)
                                {
                                    sb.Append(" NOT IN (");
                                }
                                else
                                {
                                    sb.Append(" IN (");
                                }
                            }
                            else
                            {
                                sb.Append(", ");
                            }
                            sb.Append(s);
                        }
                        sb.Append(")");
                        return sb.ToString();
                    }
                default:
                    {
                        // Equals, LessThan, MoreThan and any other condition not handled above
                        // come here as a single comparison.
                        string usingCriteria = " " + criteria;
                        string usingOperator;
                        switch (criteriaType)
                        {
                            case NumberCriteriaType.LessThan:
                                if (invertSelection)
                                {
                                    // The inverse of < is >=, so values equal to the criteria are
                                    // included when inverted.
                                    usingOperator = ">=";
                                }
                                else
                                {
                                    usingOperator = "<";
                                }
                                break;
                            case NumberCriteriaType.MoreThan:
                                if (invertSelection)
                                {
                                    usingOperator = "<=";
                                }
                                else
                                {
                                    usingOperator = ">";
                                }
                                break;
                            default:
                                if (invertSelection)
                                {
                                    usingOperator = "!=";
                                }
                                else
                                {
                                    usingOperator = "=";
                                }
                                break;
                        }
                        // For example, LessThan 5 gives " < 5", and the same filter inverted gives
                        // " >= 5".
                        return " " + usingOperator + usingCriteria;
                    }
            }
        }

        /// <summary>
        /// Sets the CriteriaType
        /// </summary>
        [GlobalizedCategory(" Value"), PropertyChange(true), GlobalizedName("Search Condition"), PropertyOrder(3)]
        public NumberCriteriaType CriteriaType
        {
            get
            {
                return criteriaType;
            }
            set
            {
                // Unlike the value setters, this raises no update; PropertyChange(true) on the
                // property handles the refresh of the grid instead.
                if (criteriaType != value)
                {
                    criteriaType = value;
                }
            }
        }

        /// <summary>
        /// Returns true if the criteria needed for the current search condition are missing
        /// </summary>
        [Browsable(false)]
        public override bool Unfiltered
        {
            get
            {
                // NotNull needs no input, so it always counts as filtered.
                if (CriteriaType == NumberCriteriaType.NotNull)
                {
                    return false;
                }
                else if (CriteriaType == NumberCriteriaType.In)
                {
                    if ((Values == null) || (Values.Length == 0))
                    {
                        return true;
                    }
                    return false;
                }
                else if (CriteriaType == NumberCriteriaType.Between)
                {
                    // Between needs both values non-empty to count as filtered.
                    if (!string.IsNullOrEmpty(criteria) && !string.IsNullOrEmpty(otherCriteria))
                    {
                        return false;
                    }
                    return true;
                }
                // Equals, LessThan and MoreThan need a non-empty Value.
                if ((criteria == null) || (criteria.Length == 0))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Returns a copy of this FilterInfo
        /// </summary>
        /// <returns>A copy of this FilterInfo</returns>
        public override object Clone()
        {
            // The copy shares the Values array with this instance.
            return new NumberFilterInfo(this);
        }

        /// <summary>
        /// Returns true if the inputed TRL should even be included with the generation of sql for the current object
        /// </summary>
        /// <param name="trl">The TRL object being considered for inclusion with the sql</param>
        /// <returns>true if it should be used for sql generation, false if it should not</returns>
        public override bool IncludeTrl(ITrl trl)
        {
            return true;
        }

        /// <summary>
        /// Displays or hides a property based on what is needed by GetSql
        /// </summary>
        /// <param name="oProp">The property we're checking for visibility</param>
        /// <returns>whether or not the property should be shown</returns>
        protected override bool PropertyFilter(PropertyDescriptor oProp)
        {
            // Shows only the inputs that GetSql reads for the current condition, so the grid
            // offers nothing that would be ignored.
            if (criteriaType == NumberCriteriaType.NotNull)
            {
                switch (oProp.Name)
                {
                    case "Value":
                    case "OtherValue":
                    case "Values":
                        return false;
                    default:
                        break;
                }
                return base.PropertyFilter(oProp);
            }
            else if (criteriaType == NumberCriteriaType.In)
            {
                if (oProp.Name == "Value" || oProp.Name == "OtherValue")
                {
                    return false;
                }
            }
            else if (criteriaType == NumberCriteriaType.Between)
            {
                if (oProp.Name == "Values")
                {
                    return false;
                }
            }
            else
            {
                if (oProp.Name == "Values" || oProp.Name == "OtherValue")
                {
                    return false;
                }
            }
            return base.PropertyFilter(oProp);
        }

        /// <summary>
        /// Constructor for the class
        /// </summary>
        public NumberFilterInfo()
        {
            // Set through the property, but the setter only stores the value, so this just makes
            // Equals the default.
            CriteriaType = NumberCriteriaType.Equals;
        }

        /// <summary>
        /// Copy constructor given another NumberFilterInfo
        /// </summary>
        /// <param name="copy">The NumberFilterInfo to copy</param>
        public NumberFilterInfo(NumberFilterInfo copy)
        {
            criteria = copy.criteria;
            otherCriteria = copy.otherCriteria;
            // The array reference is shared, not copied.
            values = copy.values;
            invertSelection = copy.invertSelection;
            criteriaType = copy.criteriaType;
        }

        /// <summary>
        /// Used for deserializing a NumberFilterInfo
        /// </summary>
        /// <param name="sinfo">The information used to deserialize this object</param>
        /// <param name="sc">The inforamtion coming from the source of the serialization</param>
        public NumberFilterInfo(SerializationInfo sinfo, StreamingContext sc)
        {
            // Fields are restored by the shared settings serializer, which must mirror
            // GetObjectData.
            ModuleSettings.CustomDeserializer(this, sinfo, sc);
        }

        /// <summary>
        /// Returns true if this can produce descriptive text and the FilterControl should use it
        /// </summary>
        public override bool CanFromString
        {
            get
            {
                // Between needs two values and NotNull needs none, so neither can be set from one
                // text box.
                switch (criteriaType)
                {
                    case NumberCriteriaType.Between:
                    case NumberCriteriaType.NotNull:
                        return false;
                    default:
                        return true;
                }
            }
        }

        /// <summary>
        /// Gives a description if available
        /// </summary>
        /// <returns>A description of the current Filter or null if not available</returns>
        public override string ToString()
        {
            if (criteriaType == NumberCriteriaType.NotNull)
            {
                if (invertSelection)
                {
                    // Shown text comes from the localized strings, while GetSql writes fixed SQL.
                    return Global.GetString(typeof(NumberFilterInfo), "IS NULL");
                }
                else
                {
                    return Global.GetString(typeof(NumberFilterInfo), "NOT NULL");
                }
            }
            else if (criteriaType == NumberCriteriaType.In)
            {
                StringBuilder sb = new StringBuilder();
                if (values != null)
                {
                    foreach (string s in values)
                    {
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        sb.Append(s);
                    }
                }
                return sb.ToString();
            }
            else if (criteriaType == NumberCriteriaType.Between)
            {
                if (!Unfiltered)
                {
                    // Matches the SQL shape, e.g. "1 AND 10".
                    return string.Format("{0} AND {1}", criteria, otherCriteria);
                }
                return null;
            }
            // For single-value conditions the text is the raw Value, which may be null.
            return criteria;
        }

        /// <summary>
        /// Sets the criteria from descriptive text
        /// </summary>
        /// <param name="str">The descriptive text</param>
        public override void FromString(string str)
        {
            if (criteriaType == NumberCriteriaType.In)
            {
                // Comma-separated text such as "1, 2,3" becomes the entries "1", "2" and "3" after
                // FixValue trims them.
                string[] values = str.Split(',');
                List<string> kept = new List<string>();
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = FixValue(values[i]);
                    if (values[i].Length > 0)
                    {
                        kept.Add(values[i]);
                    }
                }
                // Empty entries are dropped; when none are left the values are stored as null so
                // Unfiltered reports true.
                if (kept.Count == 0)
                {
                    Values = null;
                }
                else
                {
                    Values = kept.ToArray();
                }
            }
            else if (criteriaType != NumberCriteriaType.NotNull && criteriaType != NumberCriteriaType.Between)
            {
                Value = str;
            }
        }

        private static string FixValue(string p)
        {
            if (p == null)
            {
                return p;
            }
            // Surrounding whitespace is removed before checking, so the stored text has none.
            p = p.Trim();
            if (p.Length == 0)
            {
                // Empty text is allowed and means no value rather than an invalid number.
                return p;
            }
            double dValue;
            // Parsed with the invariant culture and no thousands separators, and the original
            // text is kept, so the SQL uses exactly what the user typed.
            if (Double.TryParse(p, NumberStyles.Float, CultureInfo.InvariantCulture, out dValue)
                && !Double.IsInfinity(dValue) && !Double.IsNaN(dValue))
            {
                return p;
            }
            throw new InformationException(Global.GetString(typeof(NumberFilterInfo), "Invalid number"));
        }

        /// <summary>
        /// Returns a hash code
        /// </summary>
        /// <returns>the hash code</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Determines whether a FilterInfo is equal to this
        /// </summary>
        /// <param name="obj">The FilterInfo to check</param>
        /// <returns>True if equal, false if not</returns>
        public override bool Equals(object obj)
        {
            NumberFilterInfo other = obj as NumberFilterInfo;
            if (other != null
                && invertSelection == other.invertSelection
                && criteriaType == other.criteriaType
                && criteria == other.criteria
                && otherCriteria == other.otherCriteria)
            {
                // Values are compared entry by entry in order; two null arrays are equal.
                if (values == null && other.values == null)
                {
                    return true;
                }
                if (values == null || other.values == null)
                {
                    return false;
                }
                if (values.Length != other.values.Length)
                {
                    return false;
                }
                for (int i = 0; i < values.Length; i++)
                {
                    if (values[i] != other.values[i])
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Performs serialization of this class
        /// </summary>
        /// <param name="info">Where to put the data</param>
        /// <param name="context">Serialization stream</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            ModuleSettings.CustomSerializer(this, info, context);
        }
    }
}
