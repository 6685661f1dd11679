/*
 * Same string filter, but every SQL literal is written as a Unicode N'...' literal; constructors
 * only forward to the base class.
 */
using System;
using Quest.Toad.GlobalizedProperties;
using Quest.Toad.DatabaseBrowser;
using System.Runtime.Serialization;
using Quest.Toad.Settings;

namespace Quest.Toad.Filter
{
	[Serializable]
	public sealed class UnicodeStringFilterInfo : StringFilterInfo
	{
		/// <summary>
		/// Example: O'Neil with preserveCase false gives N'o''neil'; null gives N''.
		/// </summary>
		protected override string QuoteStringValue(string value, bool preserveCase)
		{
			if (value != null)
			{
				if (preserveCase)
				{
					return "N'" + value.Replace("'", "''") + "'";
				}
				else
				{
					return "N'" + value.ToLower().Replace("'", "''") + "'";
				}
			}
			else
			{
				return "N''";
			}
		}

		public UnicodeStringFilterInfo(string criteria, bool caseSensitive, StringCriteriaType criteriaType)
			: base(criteria, caseSensitive, criteriaType)
		{
		}

		public UnicodeStringFilterInfo(string criteria)
			: base(criteria)
		{
		}

		public UnicodeStringFilterInfo()
			: base()
		{
		}

		public UnicodeStringFilterInfo(StringFilterInfo copy)
			: base(copy)
		{
		}

		/// <summary>
		/// Fields are filled by ModuleSettings.CustomDeserializer, not by the base constructors.
		/// </summary>
		public UnicodeStringFilterInfo(SerializationInfo sinfo, StreamingContext sc)
		{
			ModuleSettings.CustomDeserializer(this, sinfo, sc);
		}

		public override object Clone()
		{
			return new UnicodeStringFilterInfo(this);
		}
	}
}
