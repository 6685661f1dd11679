/*
 * Defines the filter model that decides which named items a browser shows. A filter can be turned
 * into an SQL fragment for server-side queries or tested in memory with a regular expression. The
 * abstract base sets the contract: Unfiltered, GetSql, IncludeTrl, string round-tripping, cloning
 * and serialization. It also adds static helpers for default criteria per condition type, for
 * display text that recognises saved named filters, and for an image index. The concrete simple
 * filter keeps a criteria string or a list of values, plus case and inversion flags. Its matching
 * setters clear the cached regex and raise the inherited property-updated notification, which also
 * makes the property grid re-run its per-type property hiding.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Serialization;
using System.Text;
using System.Text.RegularExpressions;
using Quest.Toad.DatabaseBrowser;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.Settings;
using Quest.Toad.Trl;

namespace Quest.Toad.Filter {
    /// <summary>
    /// Base for every filter. Subclasses must report when they impose no restriction through
    /// Unfiltered, because the static helpers below return early on it.
    /// </summary>
    [Serializable]
    [ModuleSettingsSerializeFields]
    public abstract class FilterInfo: GlobalizedObject, ICloneable, IFromString, ISerializable {
        #region Properties

        [Browsable(false)]
        public abstract bool Unfiltered{get;}

        #endregion

        #region Methods

        public abstract string GetSql();

        public abstract object Clone();

        public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

        #endregion

        #region Virtual Properties

        /// <summary>
        /// Defaults to true. The simple filter overrides this so that only its subclasses report
        /// true.
        /// </summary>
        [Browsable(false)]
        public virtual bool NeedsCacheInvalidation {
            get {
                return true;
            }
        }

        #endregion

        #region Virtual Functions

        /// <summary>
        /// The default of null means the SQL from GetSql carries no bind parameters.
        /// </summary>
        public virtual object[] GetParameters() {
            return null;
        }

        #endregion Virtual Functions

        #region IFromString Members

        [Browsable(false)]
        public virtual bool CanFromString {
            get {
                return true;
            }
        }

        public abstract void FromString(string str);

        #endregion

        #region Helpers

        /// <summary>
        /// An unfiltered filter yields null, so callers show nothing. Otherwise each named filter
        /// saved for the same runtime type is compared with Equals, which the simple filter
        /// overrides to compare fields. The first match prefixes its name: a filter equal to the
        /// saved "Mine" displays as "Mine (Named): ..." in localized form. With no match, the plain
        /// criteria text is returned.
        /// </summary>
        public static string GetDisplayedCriteria(FilterInfo info) {
            if (info.Unfiltered) {
                return null;
            }
            foreach (string name in Global.Settings.NamedFilters.AvailableNames(info.GetType())) {
                if (info.Equals(Global.Settings.NamedFilters[name, info.GetType()])) {
                    return Global.GetString(typeof(FilterInfo), "{0} (Named): {1}", name, info.GetDisplayedCriteria());
                }
            }
            return info.GetDisplayedCriteria();
        }

        #region Virtual Methods

        public abstract bool IncludeTrl(ITrl trl);

        public virtual string GetDisplayedCriteria() {
            return ToString();
        }

        #endregion

        #region Static Misc

        /// <summary>
        /// Maps each condition type to the criteria that match everything, which Unfiltered treats
        /// as no filter. EqualsLike gets "%", the other LIKE types and In get an empty string,
        /// RegExp gets "^.*$", and every other type, such as Glob, gets "*".
        /// </summary>
        public static string DefaultCriteria(FilterCriteriaType type) {
            switch (type) {
                case FilterCriteriaType.EqualsLike:
                    return "%";
                case FilterCriteriaType.StartWithLike:
                case FilterCriteriaType.ContainsLike:
                case FilterCriteriaType.EndsWithLike:
                case FilterCriteriaType.In:
                    return "";
                case FilterCriteriaType.RegExp:
                    return "^.*$";
                default:
                    return "*";
            }
        }

        /// <summary>
        /// Uses the condition type configured in browser settings, so the result follows that
        /// setting.
        /// </summary>
        public static string DefaultCriteria() {
            return DefaultCriteria(BrowserSettings.Instance.DefaultFilterType);
        }

        /// <summary>
        /// A null filter counts as unfiltered and gets the plain filter image; an active filter
        /// gets the alternate image.
        /// </summary>
        public static int FilterImageIndex(FilterInfo info) {
            if (info == null || info.Unfiltered) {
                return (int)ToadImages.Filter;
            } else {
                return (int)ToadImages.Filter2;
            }
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Matches a single name, either by one pattern in Criteria or, for the In type, by a list of
    /// Values. NotNull ignores both and only tests for presence.
    /// </summary>
    [Serializable]
    public class SimpleFilterInfo: FilterInfo, IFilterCase {
        #region Variables

        private bool caseSensitive = false;
        private bool invertSelection;
        private FilterCriteriaType criteriaType = FilterCriteriaType.EqualsLike;
        /// <summary>
        /// Null means no explicit criteria; the Criteria getter then reports the default for the
        /// current type, so null and the default both count as unfiltered.
        /// </summary>
        private string criteria = null;
        private string[] values;

        /// <summary>
        /// Compiled lazily by NameRegex and dropped by the setters for case, criteria, values and
        /// type. It is not serialized, so a deserialized filter rebuilds it on first use.
        /// InvertSelection does not clear it because inversion is applied after matching.
        /// </summary>
        [NonSerialized]
        private Regex nameRegex = null;

        #endregion Variables

        #region Properties

        [GlobalizedCategory(" Name")]
        [PropertyOrder(3)]
        [GlobalizedName("Case Sensitive")]
        public bool CaseSensitive {
            get {
                return caseSensitive;
            }
            set {
                caseSensitive = value;
                nameRegex = null;
            }
        }

        [PropertyOrder(4)]
        [GlobalizedCategory(" Name")]
        [GlobalizedName("Invert Selection")]
        public bool InvertSelection {
            get {
                return invertSelection;
            }
            set {
                invertSelection = value;
            }
        }

        [GlobalizedName("Search String")]
        [GlobalizedCategory(" Name")]
        [PropertyOrder(1)]
        public string Criteria {
            get {
                if (criteria == null) {
                    return DefaultCriteria(criteriaType);
                } else {
                    return criteria;
                }
            }
            // Only the RegExp type is validated here: the new value (null taken as empty) is
            // compiled, and a parse failure becomes a user-facing InformationException before
            // anything is stored. Assigning an equal value does nothing and raises no
            // notification.
            set {
                if (criteria != value) {
                    if (criteriaType == FilterCriteriaType.RegExp) {
                        try {
                            new Regex(value ?? "");
                        } catch (ArgumentException) {
                            throw new InformationException(SystemIcons.Error, Global.GetString(typeof(SimpleFilterInfo), "Invalid regular expression"));
                        }
                    }
                    criteria = value;
                    nameRegex = null;
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        [GlobalizedCategory(" Name")]
        [GlobalizedName("Values")]
        [PropertyOrder(1)]
        public string[] Values {
            get {
                return values;
            }
            set {
                values = value;
                nameRegex = null;
                OnPropertiesUpdated(this, null);
            }
        }

        #endregion Properties

        #region Overridden Methods

        /// <summary>
        /// Returns a fragment that starts with a space and is meant to follow a column expression,
        /// or null when unfiltered. Single quotes are doubled, so O'Neil becomes 'O''Neil'.
        /// </summary>
        public override string GetSql() {
            if (Unfiltered) {
                return null;
            }
            switch (criteriaType) {
                case FilterCriteriaType.NotNull:
                    if (invertSelection) {
                        return " IS NULL";
                    } else {
                        return " IS NOT NULL";
                    }
                // Example: values a and B, not case sensitive and not inverted, give " IN ('a',
                // 'b')"; inverted gives " NOT IN (...)". Values are lowercased only when the
                // filter is case-insensitive.
                case FilterCriteriaType.In:
                    if (values != null && values.Length > 0) {
                        StringBuilder result = new StringBuilder();
                        foreach (string str in values) {
                            if (result.Length == 0) {
                                if (invertSelection) {
                                    result.Append(" NOT IN ('");
                                } else {
                                    result.Append(" IN ('");
                                }
                            } else {
                                result.Append("', '");
                            }
                            if (caseSensitive) {
                                result.Append(str.Replace("'", "''"));
                            } else {
                                result.Append(str.ToLower().Replace("'", "''"));
                            }
                        }
                        result.Append("')");
                        return result.ToString();
                    }
                    return "LIKE '%'";
                // Every pattern type goes through LikePattern, which has already lowercased or
                // converted the pattern.
                default:
                    if (invertSelection) {
                        return " NOT LIKE '" + LikePattern.Replace("'", "''") + "'";
                    } else {
                        return " LIKE '" + LikePattern.Replace("'", "''") + "'";
                    }
            }
        }


        [PropertyChange(true)]
        [GlobalizedName("Search Condition")]
        [PropertyOrder(2)]
        [GlobalizedCategory(" Name")]
        public FilterCriteriaType CriteriaType {
            get {
                return criteriaType;
            }
            // If the criteria still hold the old type's catch-all default, they are swapped for
            // the new one, so the filter stays unfiltered: EqualsLike "%" switched to RegExp
            // becomes "^.*$". Null criteria stay null and report the new default through the
            // getter. Existing criteria are revalidated when switching to RegExp.
            set {
                if (criteriaType != value) {
                    nameRegex = null;
                    if (criteria == DefaultCriteria(criteriaType)) {
                        criteria = DefaultCriteria(value);
                    }
                    criteriaType = value;
                    if (criteriaType == FilterCriteriaType.RegExp) {
                        try {
                            new Regex(criteria ?? "");
                        } catch (ArgumentException) {
                            throw new InformationException(SystemIcons.Error, Global.GetString(typeof(SimpleFilterInfo), "Invalid regular expression"));
                        }
                    }
                    OnPropertiesUpdated(this, null);
                }
            }
        }

        #endregion Overridden Methods

        #region Properties

        /// <summary>
        /// Builds the SQL LIKE pattern. For the LIKE types, ContainsLike "abc" becomes "%abc%",
        /// StartWithLike "abc" becomes "abc%" and EndsWithLike "abc" becomes "%abc". EqualsLike
        /// gets no wildcards added here.
        /// </summary>
        [Browsable(false)]
        public string LikePattern {
            // Glob and RegExp patterns are converted by the pattern converter, which receives the
            // ignore-case flag; In has no single pattern.
            get {
                switch (criteriaType) {
                    case FilterCriteriaType.Glob:
                        return PatternConversion.GlobToLike(Criteria, !caseSensitive);
                    case FilterCriteriaType.RegExp:
                        return PatternConversion.RegexToLike(Criteria, !caseSensitive);
                    case FilterCriteriaType.In:
                        return null;
                    default: {
                            // Wildcards are only added when missing, so ContainsLike "%abc"
                            // becomes "%abc%" rather than "%%abc%".
                            string value = caseSensitive ? Criteria : Criteria.ToLower();
                            if (criteriaType == FilterCriteriaType.ContainsLike || criteriaType == FilterCriteriaType.EndsWithLike) {
                                if (!value.StartsWith("%")) {
                                    value = "%" + value;
                                }
                            }
                            if (criteriaType == FilterCriteriaType.ContainsLike || criteriaType == FilterCriteriaType.StartWithLike) {
                                if (!value.EndsWith("%")) {
                                    value = value + "%";
                                }
                            }
                            return value;
                        }
                }
            }
        }

        /// <summary>
        /// Regex source for in-memory matching. LIKE-style types are wrapped with % the same way as
        /// in LikePattern and then converted; RegExp is used as it is. NotNull has no pattern and
        /// yields null, which IncludeTrl never reaches because it returns early for that type.
        /// </summary>
        protected virtual string NameRegexString {
            get {
                switch (criteriaType) {
                    case FilterCriteriaType.Glob:
                        return PatternConversion.GlobToRegex(Criteria);
                    case FilterCriteriaType.EqualsLike:
                        return PatternConversion.LikeToRegex(Criteria);
                    case FilterCriteriaType.In:
                        if (values != null) {
                            // Values a and b give "(?:(?:x)|(?:y))", where x and y are their
                            // converted LIKE forms; null values match anything through ".*".
                            StringBuilder str = new StringBuilder("(?:");
                            for (int i = 0; i < values.Length; i++) {
                                string s = values[i];
                                if (i > 0) {
                                    str.Append("|");
                                }
                                str.AppendFormat("(?:{0})", PatternConversion.LikeToRegex(s));
                            }
                            str.Append(")");
                            return str.ToString();
                        } else {
                            return ".*";
                        }
                    case FilterCriteriaType.ContainsLike:
                        return PatternConversion.LikeToRegex("%" + Criteria + "%");
                    case FilterCriteriaType.StartWithLike:
                        return PatternConversion.LikeToRegex(Criteria + "%");
                    case FilterCriteriaType.EndsWithLike:
                        return PatternConversion.LikeToRegex("%" + Criteria);
                    case FilterCriteriaType.RegExp:
                        return Criteria;
                }
                return null;
            }
        }

        [Browsable(false)]
        public Regex NameRegex {
            get {
                if (nameRegex == null) {
                    RegexOptions opts;
                    if (caseSensitive) {
                        opts = RegexOptions.Singleline;
                    } else {
                        opts = RegexOptions.Singleline | RegexOptions.IgnoreCase;
                    }
                    try {
                        nameRegex = new Regex(NameRegexString, opts);
                    } catch (Exception ex) {
                        throw new FilterException(Global.GetString(typeof(SimpleFilterInfo), "Invalid Filter"), ex);
                    }
                }
                return nameRegex;
            }
        }

        [Browsable(false)]
        public override bool Unfiltered {
            get {
                if (CriteriaType == FilterCriteriaType.NotNull) {
                    return false;
                }
                if (CriteriaType == FilterCriteriaType.In) {
                    if (Values == null || Values.Length == 0) {
                        return true;
                    } else {
                        return false;
                    }
                }
                if (String.IsNullOrEmpty(Criteria)) {
                    return true;
                }
                if (Criteria == DefaultCriteria(criteriaType)) {
                    return true;
                }
                return false;
            }
        }

        [Browsable(false)]
        public override bool NeedsCacheInvalidation {
            get {
                return GetType() != typeof(SimpleFilterInfo);
            }
        }

        [ThreadSafe]
        [Browsable(false)]
        public virtual PatternConverter PatternConversion {
            get {
                return DefaultPatternConverter.Instance;
            }
        }

        #endregion Properties

        #region Overridden Methods

        /// <summary>
        /// Uses the copy constructor, so a subclass that does not override Clone gets a plain
        /// SimpleFilterInfo.
        /// </summary>
        public override object Clone() {
            return new SimpleFilterInfo(this);
        }

        /// <summary>
        /// Hook that chooses which name of the item is matched against NameRegex.
        /// </summary>
        protected virtual string GetTrlName(ITrl trl) {
            return trl.FilterName();
        }

        /// <summary>
        /// NotNull accepts every item, whatever InvertSelection says. Otherwise the name is tested
        /// with the cached regex and the result is negated when inverted. An invalid pattern
        /// surfaces as the FilterException from NameRegex.
        /// </summary>
        public override bool IncludeTrl(ITrl trl) {
            if (criteriaType == FilterCriteriaType.NotNull) {
                return true;
            }
            if (invertSelection) {
                return !NameRegex.IsMatch(GetTrlName(trl));
            } else {
                return NameRegex.IsMatch(GetTrlName(trl));
            }
        }

        /// <summary>
        /// Hides the properties the current type ignores: NotNull hides Criteria, CaseSensitive and
        /// Values, In hides Criteria, and all other types hide Values. The property-grid base
        /// re-runs this after OnPropertiesUpdated clears its cached descriptors.
        /// </summary>
        protected override bool PropertyFilter(PropertyDescriptor oProp) {
            switch (criteriaType) {
                case FilterCriteriaType.NotNull:
                    switch (oProp.Name) {
                        case "Criteria":
                        case "CaseSensitive":
                        case "Values":
                            return false;
                    }
                    break;
                case FilterCriteriaType.In:
                    switch (oProp.Name) {
                        case "Criteria":
                            return false;
                    }
                    break;
                default:
                    switch (oProp.Name) {
                        case "Values":
                            return false;
                    }
                    break;
            }
            return base.PropertyFilter(oProp);
        }

        #endregion Overridden Methods

        #region Methods

        /// <summary>
        /// Stores the arguments directly, without the regex validation the property setters do, and
        /// raises no update.
        /// </summary>
        public SimpleFilterInfo(string nameCriteria, bool caseSensitive, FilterCriteriaType criteriaType) {
            criteria = nameCriteria;
            this.caseSensitive = caseSensitive;
            this.criteriaType = criteriaType;
        }

        /// <summary>
        /// Not case sensitive, and uses the browser's configured default condition type.
        /// </summary>
        public SimpleFilterInfo(string nameCriteria)
            : this(nameCriteria, false, BrowserSettings.Instance.DefaultFilterType) {
        }

        public SimpleFilterInfo(): this((string)null) {
        }

        /// <summary>
        /// Copies the raw criteria field rather than the Criteria getter, so unset criteria stay
        /// null. The Values array instance is assigned rather than copied.
        /// </summary>
        public SimpleFilterInfo(SimpleFilterInfo copy): this(copy.criteria, copy.caseSensitive, copy.criteriaType) {
            this.invertSelection = copy.invertSelection;
            this.values = copy.values;
        }

        /// <summary>
        /// Field initializers still run because this constructor does not chain to another one; the
        /// module settings deserializer then fills in the fields.
        /// </summary>
        public SimpleFilterInfo(SerializationInfo sinfo, StreamingContext sc) {
            ModuleSettings.CustomDeserializer(this, sinfo, sc);
        }

        /// <summary>
        /// Unlike GetDisplayedCriteria, this shows the raw criteria, and In values joined with ",
        /// ", which is an empty string when there are none.
        /// </summary>
        public override string ToString() {
            if (criteriaType == FilterCriteriaType.NotNull) {
                if (invertSelection) {
                    return Global.GetString(typeof(SimpleFilterInfo), "IS NULL");
                } else {
                    return Global.GetString(typeof(SimpleFilterInfo), "NOT NULL");
                }
            }
            if (criteriaType == FilterCriteriaType.In) {
                StringBuilder output = new StringBuilder();
                if (values != null) {
                    foreach (string s in values) {
                        if (output.Length > 0) {
                            output.Append(", ");
                        }
                        output.Append(s);
                    }
                }
                return output.ToString();
            }
            return Criteria;
        }

        /// <summary>
        /// In shows its values, or "*" when there are none, and RegExp shows the expression. Every
        /// other pattern type is shown in the glob form that RegexToGlob produces from its regex.
        /// Inversion adds a localized NOT prefix.
        /// </summary>
        public override string GetDisplayedCriteria() {
            if (criteriaType == FilterCriteriaType.NotNull) {
                if (invertSelection) {
                    return Global.GetString(typeof(SimpleFilterInfo), "IS NULL");
                } else {
                    return Global.GetString(typeof(SimpleFilterInfo), "NOT NULL");
                }
            }
            string retVal;
            if (criteriaType == FilterCriteriaType.In) {
                if (values != null && values.Length > 0) {
                    retVal = String.Join(", ", values);
                } else {
                    retVal = "*";
                }
            } else if (criteriaType == FilterCriteriaType.RegExp) {
                retVal = Criteria;
            } else {
                retVal = NameRegexString;
                if (!String.IsNullOrEmpty(retVal)) {
                    retVal = PatternConversion.RegexToGlob(NameRegexString, false);
                }
            }
            if (invertSelection && !String.IsNullOrEmpty(retVal)) {
                retVal = Global.GetString(typeof(SimpleFilterInfo), "NOT {0}", retVal);
            }
            if (String.IsNullOrEmpty(retVal) && retVal != "*" && !Unfiltered) {
                if (InvertSelection) {
                    return Global.GetString(typeof(SqlFilterInfo), "<<Complex Filter>>");
                } else {
                    return Global.GetString(typeof(SqlFilterInfo), "<<Inverted Filter>>");
                }
            }
            return retVal;
        }

        #endregion

        #region IFromString Members

        /// <summary>
        /// For In, the text is split on commas and each piece is trimmed, so "a, b" gives two
        /// values. An empty string sets Values to null, while "a,,b" keeps an empty middle value.
        /// NotNull ignores the text. Other types assign Criteria, which may throw for an invalid
        /// regex.
        /// </summary>
        public override void FromString(string str) {
            if (criteriaType == FilterCriteriaType.In) {
                string[] strs = str.Split(',');
                for (int i = 0; i < strs.Length; i++) {
                    strs[i] = strs[i].Trim();
                }
                if (strs.Length == 1 && strs[0].Length == 0) {
                    Values = null;
                } else {
                    Values = strs;
                }
            } else if (criteriaType != FilterCriteriaType.NotNull) {
                Criteria = str;
            }
        }

        #endregion IFromString Members

        #region Object Members

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Values and case sensitivity are compared along with the other fields.
        /// </summary>
        public override bool Equals(object obj) {
            SimpleFilterInfo simple = obj as SimpleFilterInfo;
            if (simple == null) {
                return false;
            }
            return invertSelection == simple.invertSelection && criteriaType == simple.criteriaType && criteria == simple.criteria && caseSensitive == simple.caseSensitive && ValuesEqual(values, simple.values);
        }

        /// <summary>
        /// The same reference, including both null, counts as equal. Otherwise the lengths and
        /// elements must match in order using ordinal string comparison, so {a,b} and {b,a} differ.
        /// </summary>
        private static bool ValuesEqual(string[] a, string[] b) {
            if (a == b) {
                return true;
            }
            if (a == null || b == null || a.Length != b.Length) {
                return false;
            }
            for (int i = 0; i < a.Length; i++) {
                if (a[i] != b[i]) {
                    return false;
                }
            }
            return true;
        }

        #endregion Object Members

        #region ISerializable Members

        /// <summary>
        /// Field storage is handed to the module settings serializer, matching the deserialization
        /// constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            ModuleSettings.CustomSerializer(this, info, context);
        }

        #endregion
    }
}
