using System;
using System.Collections.Generic;

namespace Quest.Toad.ObjectSearch
{
	/// <summary>The object search choices kept for one kind of connection.</summary>
	[Serializable]
	public sealed class ProviderObjectSearchSettings
	{
		private readonly List<string> checkedTypeDescription = new List<string>();
		private readonly List<string> checkedSourceDescription = new List<string>();
		private readonly List<string> checkedColumnDescription = new List<string>();

		public bool CaseSensitive { get; set; }

		/// <summary>Index of the chosen way of matching the text.</summary>
		public int MatchTextIndex { get; set; }

		/// <summary>Names of the object types searched.</summary>
		public List<string> CheckedTypeDescription
		{
			get { return checkedTypeDescription; }
		}

		/// <summary>Names of the sources searched.</summary>
		public List<string> CheckedSourceDescription
		{
			get { return checkedSourceDescription; }
		}

		/// <summary>Names of the columns searched.</summary>
		public List<string> CheckedColumnDescription
		{
			get { return checkedColumnDescription; }
		}
	}
}
