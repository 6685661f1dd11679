/*
 * Stores a filter on a string column, edited in a property grid and rendered as a SQL predicate
 * fragment such as " LIKE '%abc%'", which starts with a space. The criteria type selects which
 * fields matter: GetSql, Unfiltered, ToString, FromString and PropertyFilter all branch on it.
 * Changes to Criteria, OtherCriteria and Values raise OnPropertiesUpdated. Literals go through the
 * virtual QuoteStringValue, which lowercases text unless CaseSensitive is set. Serialization goes
 * through ModuleSettings' custom serializer and deserializer.
 */
using System;
using System.Text;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.DatabaseBrowser;
using System.Runtime.Serialization;
using System.ComponentModel;
using Quest.Toad.Trl;
using Quest.Toad.Settings;
using Quest.Toad.Util;

namespace Quest.Toad.Filter
{
	[Serializable]
	public class StringFilterInfo : FilterInfo, IFilterCase
	{
		bool caseSensitive;
		bool invertSelection;
		StringCriteriaType criteriaType;
		string criteria;
		string otherCriteria;
		string[] values;

		[GlobalizedName("Case Sensitive")]
		[GlobalizedCategory(" Value")]
		[PropertyOrder(4)]
		public bool CaseSensitive
		{
			get { return caseSensitive; }
			set { caseSensitive = value; }
		}

		[GlobalizedCategory(" Value")]
		[PropertyOrder(5)]
		[GlobalizedName("Invert Selection")]
		public bool InvertSelection
		{
			get { return invertSelection; }
			set { invertSelection = value; }
		}

		[GlobalizedName("Search String")]
		[GlobalizedCategory(" Value")]
		[PropertyOrder(1)]
		public string Criteria
		{
			get 
			{ 
				// An unset criterion reads as "%" for Like and as "" otherwise; Unfiltered treats
				// both as "no filter".
				if (criteria == null)
				{
					return (criteriaType == StringCriteriaType.Like) ? "%" : "";
				}
				return criteria; 
			}
			set 
			{ 
				// Raises the update notification only on an actual change.
				if (criteria != value)
				{
					criteria = value; 
					OnPropertiesUpdated(this, null);
				}
			}
		}


		[GlobalizedCategory(" Value")]
		[PropertyOrder(2)]
		[GlobalizedName("Other Criteria")]
		public string OtherCriteria
		{
			get { return otherCriteria; }
			set 
			{
				if (otherCriteria != value)
				{
					otherCriteria = value; 
					OnPropertiesUpdated(this, null);
				}
			}
		}
		
		[GlobalizedCategory(" Value")]
		[PropertyOrder(1)]
		[GlobalizedName("Values")]
		public string[] Values
		{
			get { return values; }
			set 
			{ 
				// Unlike the other setters, raises the notification on every assignment.
				values = value;
				OnPropertiesUpdated(this, null);
			}
		}



		/// <summary>
		/// Wraps the value in single quotes and doubles embedded quotes, e.g. O'Neil with
		/// preserveCase false gives 'o''neil'; null gives ''.
		/// </summary>
		protected virtual string QuoteStringValue(string value, bool preserveCase)
		{
			if (value != null)
			{
				if (preserveCase)
				{
					return "'" + value.Replace("'", "''") + "'";
				}
				else
				{
					return "'" + value.ToLower().Replace("'", "''") + "'";
				}
			}
			else
			{
				return "''";
			}
		}

		public override string GetSql()
		{
			// Returns null when the filter has no effect, so no predicate is added.
			if (Unfiltered) return null;

			switch (criteriaType)
			{
				case StringCriteriaType.NotNull:
					if (invertSelection) 
					{
						return " IS NULL";
					}
					else
					{
						return " IS NOT NULL";
					}
				// All four LIKE variants share LikePattern, which adds the wildcards for each
				// type.
				case StringCriteriaType.ContainsLike:
				case StringCriteriaType.Like:
				case StringCriteriaType.StartWithLike:
				case StringCriteriaType.EndsWithLike:
				{
					if (invertSelection) 
					{
						return " NOT LIKE " + QuoteStringValue(LikePattern, caseSensitive);
					}
					else
					{
						return " LIKE " + QuoteStringValue(LikePattern, caseSensitive);
					}
				}
				case StringCriteriaType.Between:
				{
					// Example: bounds "a" and "m" give " BETWEEN 'a' AND 'm'", or " NOT BETWEEN
					// 'a' AND 'm'" when inverted.
					string str = " " + QuoteStringValue(Criteria, caseSensitive) + " AND " + QuoteStringValue(OtherCriteria, caseSensitive);

					if (invertSelection) 
					{
						return " NOT BETWEEN" + str;
					}
					else
					{
						return " BETWEEN" + str;
					}
				}
				case StringCriteriaType.In:
				{
					StringBuilder builder = new StringBuilder();

					// Unfiltered returns true for a null or empty list, so values has items here.
					// The first value writes the IN prefix, later ones a comma, e.g. ["a","b"]
					// gives " IN ('a', 'b')".
					foreach(string val in values)
					{
						if (builder.Length == 0)
						{
							if (invertSelection) 
							{
								builder.Append(" NOT IN (");
							}
							else
							{
								builder.Append(" IN (");
							}
						}
						else
						{
							builder.Append(", ");
						}
						builder.Append(QuoteStringValue(val, caseSensitive));
					}
					builder.Append(")");
					return builder.ToString();
				}
				default:
				{
					string str = " " + QuoteStringValue(Criteria, caseSensitive);

					string eq ;
          // Comparison types map to an operator, and inversion uses the complement, e.g. MoreThan
          // inverted with "x" gives " <= 'x'". Any other type falls back to equality.
          switch (criteriaType)
          {
            case StringCriteriaType.LessThan:
              eq = (invertSelection) ? ">=" : "<";
              break;
            case StringCriteriaType.MoreThan:
              eq = (invertSelection) ? "<=" : ">";
              break;
            default:
              eq = (invertSelection) ? "!=" : "=";
              break;
          }

          return " " + eq + str;
				}
			}
		}

		[GlobalizedCategory(" Value")]
		[PropertyOrder(3)]
		[PropertyChange(true)]
		[GlobalizedName("Search Condition")]
		public StringCriteriaType CriteriaType
		{
			get { return criteriaType; }
			// Unlike the value setters, changing the type raises no update notification here.
			set { if (criteriaType != value) criteriaType = value; }
		}


		[Browsable(false)]
		public string LikePattern
		{
			get
			{
				if (criteriaType == StringCriteriaType.In) return null;
 				// Examples for "abc": ContainsLike gives "%abc%", StartWithLike "abc%",
 				// EndsWithLike "%abc", Like stays "abc". A wildcard already present is not added
 				// again.
 				string s = caseSensitive ? Criteria : Criteria.ToLower();
				if (criteriaType == StringCriteriaType.ContainsLike || criteriaType == StringCriteriaType.EndsWithLike)
				{
					if (!s.StartsWith("%"))
					{
						s = "%" + s;
					}
				}
				if (criteriaType == StringCriteriaType.ContainsLike || criteriaType == StringCriteriaType.StartWithLike)
				{
					if (!s.EndsWith("%"))
					{
						s = s + "%";
					}
				}
				return s;
			}
		}
		
		[Browsable(false)]
		public override bool Unfiltered
		{
			get
			{
				// NotNull always filters. In needs at least one value, and Between needs both raw
				// bounds non-empty. Other types are unfiltered when the criterion is empty or just
				// "%".
				if (CriteriaType == StringCriteriaType.NotNull) return false;
	
				if (CriteriaType == StringCriteriaType.In) 
				{
					return (Values == null || Values.Length == 0);
				}

				if (CriteriaType == StringCriteriaType.Between)
				{
					return ((criteria == null || otherCriteria == null || criteria.Length == 0 || otherCriteria.Length == 0));
				}

				return (Criteria == null || Criteria.Length == 0 || Criteria == "%");
			}
		}

		public override object Clone()
		{
			return new StringFilterInfo(this);
		}

		public override bool IncludeTrl(ITrl trl)
		{
			return true;
		}


    /// <summary>
    /// Hides grid properties unused by the current type; returning false hides one, anything else
    /// goes to the base filter.
    /// </summary>
    protected override bool PropertyFilter(System.ComponentModel.PropertyDescriptor oProp)
    {
      if (criteriaType == StringCriteriaType.NotNull)
      {
        switch (oProp.Name)
        {
          case "Criteria":
          case "OtherCriteria":
          case "CaseSensitive":
          case "Values":
            return false;
        }
      }
      else if (criteriaType == StringCriteriaType.In)
      {
        if (oProp.Name == "Criteria" || oProp.Name == "OtherCriteria") return false;
      }
      else if (criteriaType == StringCriteriaType.Between)
      {
        if (oProp.Name == "Values")
        {
          return false;
        }
      }
      else
      {
        if (oProp.Name == "Values" || oProp.Name == "OtherCriteria")
        {
          return false;
        }
      }
      return base.PropertyFilter(oProp);
    }


		public StringFilterInfo(string criteria, bool caseSensitive, StringCriteriaType criteriaType)
		{
			this.criteria = criteria;
			this.caseSensitive = caseSensitive;
			this.criteriaType = criteriaType;
		}

		/// <summary>
		/// Starts as ContainsLike, then follows the browser's default filter type. Unmapped
		/// defaults keep ContainsLike.
		/// </summary>
		public StringFilterInfo(string criteria)
			: this(criteria, false, StringCriteriaType.ContainsLike)
		{
			FilterCriteriaType defaultType = BrowserSettings.Instance.DefaultFilterType;
			switch (defaultType)
			{
				case FilterCriteriaType.EndsWithLike:
					criteriaType = StringCriteriaType.EndsWithLike;
					break;

				case FilterCriteriaType.StartWithLike:
					criteriaType = StringCriteriaType.StartWithLike;
					break;

				case FilterCriteriaType.EqualsLike:
					criteriaType = StringCriteriaType.Like;
					break;

				case FilterCriteriaType.NotNull:
					criteriaType = StringCriteriaType.NotNull;
					break;

			}
		}

		public StringFilterInfo () : this((string) null)
		{			
		}

		public StringFilterInfo(StringFilterInfo copy)
			: this(copy.criteria, copy.caseSensitive, copy.criteriaType)
		{
			invertSelection = copy.invertSelection;
			otherCriteria = copy.otherCriteria;
			// The values array reference is shared between the original and the copy.
			values = copy.values;
		}

		/// <summary>
		/// Chaining constructors are not run here; ModuleSettings.CustomDeserializer fills the
		/// fields.
		/// </summary>
		public StringFilterInfo(SerializationInfo sinfo, StreamingContext sc)
		{
			ModuleSettings.CustomDeserializer(this, sinfo, sc);
		}

		/// <summary>
		/// Display text: the null check as a localized label, In values joined by ", ", Between as
		/// "x AND y" or null when unset, else the criterion.
		/// </summary>
		public override string ToString()
		{
			if (CriteriaType == StringCriteriaType.NotNull)
			{
				if (invertSelection)
				{
					return Util.Global.GetString(typeof(StringFilterInfo), "IS NULL");
				}
				else
				{
					return Util.Global.GetString(typeof(StringFilterInfo), "NOT NULL");
				}
			}
			else if (criteriaType == StringCriteriaType.In)
			{
				StringBuilder builder = new StringBuilder();
				if (values != null)
				{
					foreach (string str in values)
					{
						if (builder.Length > 0) builder.Append(", ");
						builder.Append(str);
					}
				}
				return builder.ToString();
			}
			else if (criteriaType == StringCriteriaType.Between)
			{
				if (!Unfiltered)
				{
					return string.Format("{0} AND {1}", Criteria, OtherCriteria);
				}
				else
				{
					return null;
				}
			}
			else
			{
				return Criteria;
			}
		}

		public override bool CanFromString
		{
			get { return (criteriaType != StringCriteriaType.Between && criteriaType != StringCriteriaType.NotNull); }
		}

		public override void FromString(string str)
		{
			if (criteriaType == StringCriteriaType.In)
			{
				// Example: " a, b " becomes ["a", "b"]; an empty string yields a single empty
				// item, which is stored as null.
				string[] arr = str.Split(',');
				for (int i = 0; i < arr.Length; i++) arr[i] = arr[i].Trim();
				if (arr.Length == 1 && arr[0].Length == 0)
				{
					this.Values = null;
				}
				else
				{

					this.Values = arr;
				}
			}
			else if (criteriaType != StringCriteriaType.NotNull && criteriaType != StringCriteriaType.Between)
			{
				this.Criteria = str;
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals (object obj)
		{
			// Compares invert flag, type, both criteria and values element by element;
			// CaseSensitive is not part of equality.
			StringFilterInfo sf = obj as StringFilterInfo;
			if (sf != null)
			{
				if (invertSelection == sf.invertSelection &&
					 criteriaType == sf.criteriaType &&
					 criteria == sf.criteria &&
					 otherCriteria == sf.otherCriteria)
				{
					if (values == null && sf.values == null) return true;
					if (values == null || sf.values == null) return false;
					if (values.Length != sf.values.Length) return false;
					for (int i = 0; i < values.Length; i++)
					{
						if (values[i] != sf.values[i]) return false;
					}
					return true;
				}
			}
			return false;
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			ModuleSettings.CustomSerializer(this, info, context);
		}
	}
}
