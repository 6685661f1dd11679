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

		public IncludeInsight(string name, IncludeTypeEnum type, bool addDot, bool secondary, bool sorted, IncludeCombine combine, bool noSecondary, List<string> fixedValues)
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

		/// <summary>
		/// Reads an Include element: Name, Type (IncludeTypeEnum, default Object), Combine, Index
		/// attributes, the Yes flags AddDot, Secondary, Sorted, NoSecondary, and Value children.
		/// </summary>
		internal IncludeInsight(XmlElement root)
			: this(root.GetAttribute("Name"),
				root.HasAttribute("Type") ? (IncludeTypeEnum)Enum.Parse(typeof(IncludeTypeEnum), root.GetAttribute("Type")) : IncludeTypeEnum.Object,
				BaseInsight.IsYes(root, "AddDot"), BaseInsight.IsYes(root, "Secondary"), BaseInsight.IsYes(root, "Sorted"),
				root.HasAttribute("Combine") ? (IncludeCombine)Enum.Parse(typeof(IncludeCombine), root.GetAttribute("Combine")) : IncludeCombine.Default,
				BaseInsight.IsYes(root, "NoSecondary"), null)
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
