using System;
using System.Collections.Generic;
using System.Xml;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// One list the insight offers at a place: its name (object type, virtual list or snippet
	/// category), how it is read, and how its items are inserted and ordered.
	/// </summary>
	public class IncludeInsight
	{
		public readonly string Name;
		public readonly IncludeTypeEnum Type;
		public readonly bool AddDot;
		public readonly bool Secondary;
		public readonly bool Sorted;
		public readonly IncludeCombine Combine;
		public readonly bool NoSecondary;
		public readonly List<string> FixedValues;

		/// <summary>Sort priority among the lists of one place; lower comes first.</summary>
		public int Index;

		/// <summary>
		/// The flags in the order the first commit's callers give them: a list made secondary and
		/// re-issued primary and sorted passes (name, type, false, noSecondary, addDot, combine,
		/// true, values).
		/// </summary>
		public IncludeInsight(string name, IncludeTypeEnum type, bool secondary, bool noSecondary, bool addDot, IncludeCombine combine, bool sorted, List<string> fixedValues)
		{
			Name = name;
			Type = type;
			AddDot = addDot;
			Secondary = secondary;
			Sorted = sorted;
			Combine = combine;
			NoSecondary = noSecondary;
			FixedValues = fixedValues ?? new List<string>();
		}

		/// <summary>The same list under another name (a table list also offered as synonyms).</summary>
		public IncludeInsight(IncludeInsight other, string name)
			: this(name, other.Type, other.Secondary, other.NoSecondary, other.AddDot, other.Combine, other.Sorted, other.FixedValues)
		{
			Index = other.Index;
		}

		/// <summary>
		/// Reads an Include element: Name, Type (IncludeTypeEnum, default Object), Combine, Index
		/// attributes, the Yes flags AddDot, Secondary, Sorted, NoSecondary, and Value children.
		/// </summary>
		internal IncludeInsight(XmlElement root)
			: this(root.GetAttribute("Name"),
				root.HasAttribute("Type") ? (IncludeTypeEnum)Enum.Parse(typeof(IncludeTypeEnum), root.GetAttribute("Type")) : IncludeTypeEnum.Object,
				BaseInsight.IsYes(root, "Secondary"), BaseInsight.IsYes(root, "NoSecondary"), BaseInsight.IsYes(root, "AddDot"),
				root.HasAttribute("Combine") ? (IncludeCombine)Enum.Parse(typeof(IncludeCombine), root.GetAttribute("Combine")) : IncludeCombine.Default,
				BaseInsight.IsYes(root, "Sorted"), null)
		{
			foreach (XmlElement value in root.SelectNodes("Value"))
			{
				FixedValues.Add(value.InnerText);
			}
			if (root.HasAttribute("Index"))
			{
				Index = int.Parse(root.GetAttribute("Index"));
			}
		}

		/// <summary>The SELECT ... FROM list offered after SELECT.</summary>
		public static IncludeInsight GetSelectFromIncludeIsight()
		{
			return new IncludeInsight("SELECTFROM", IncludeTypeEnum.Virtual, false, false, false, IncludeCombine.Default, false, null);
		}

		/// <summary>The keyword list offered after CREATE.</summary>
		public static IncludeInsight GetCreateKeywordIncludeIsight()
		{
			return new IncludeInsight("KEYWORD", IncludeTypeEnum.Virtual, false, false, false, IncludeCombine.Default, false, null);
		}
	}
}
