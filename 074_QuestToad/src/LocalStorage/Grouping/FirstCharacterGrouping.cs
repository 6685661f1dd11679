/*
 * Groups string column values by their first character. Only string columns are accepted, and each
 * non-empty value is cut to its first character. A substring grouping that starts at 0 with length
 * 1 counts as the same grouping, both when checking whether one grouping can group by another and
 * in Equals.
 */
using System;
using Quest.FastData;

namespace Quest.Toad.LocalStorage.Grouping
{
  [Serializable]
  public sealed class FirstCharacterGrouping : IDimensionGrouping
  {
    bool IDimensionGrouping.SupportColumn(FastColumn column)
    {
      return column.DataType == typeof(string);
    }

    object IDimensionGrouping.RoundObject(object value)
    {
      // A value that is not a string becomes null here and is returned as null; an empty string is
      // returned unchanged.
      string valueString = value as string;
      if (valueString != null && valueString.Length > 0)
      {
        // For example "Apple" becomes "A".
        return valueString.Substring(0, 1);
      }

      return valueString;
    }

    public bool CanGroupBy(IDimensionGrouping dimensionGrouping)
    {
      if (dimensionGrouping is FirstCharacterGrouping)
      {
        return true;
      }

      SubstringGrouping substringGrouping = dimensionGrouping as SubstringGrouping;
      if (substringGrouping != null)
      {
        // Only a substring of length 1 from the start gives the same groups as this one, for
        // example "Apple" to "A" in both.
        return substringGrouping.Start == 0 && substringGrouping.Length == 1;
      }

      return false;
    }

    public override bool Equals(object obj)
    {
      SubstringGrouping substringGrouping = obj as SubstringGrouping;
      if (substringGrouping != null)
      {
        return substringGrouping.Length == 1 && substringGrouping.Start == 0;
      }
      return obj is FirstCharacterGrouping;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }
}
