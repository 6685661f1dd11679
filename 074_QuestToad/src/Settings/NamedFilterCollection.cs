using System;
using System.Collections;
using System.Collections.Generic;
using Quest.Toad.Filter;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// Filters saved under a name, for each kind of filter; they can be exported and imported
	/// with the connections.
	/// </summary>
	[Serializable]
	public sealed class NamedFilterCollection
	{
		private Hashtable filters = new Hashtable();

		public FilterInfo this[string name]
		{
			get { return (FilterInfo)filters[name]; }
			set
			{
				if (value == null)
					filters.Remove(name);
				else
					filters[name] = value;
			}
		}

		/// <summary>The filter saved under the name when it is of that filter type, else null.</summary>
		public FilterInfo this[string name, Type filterInfoType]
		{
			get
			{
				FilterInfo info = this[name];
				return info != null && filterInfoType.IsInstanceOfType(info) ? info : null;
			}
		}

		/// <summary>The names of the saved filters of the given filter type.</summary>
		public string[] AvailableNames(Type filterInfoType)
		{
			List<string> names = new List<string>();
			foreach (DictionaryEntry de in filters)
			{
				if (de.Value != null && filterInfoType.IsInstanceOfType(de.Value))
					names.Add((string)de.Key);
			}
			names.Sort();
			return names.ToArray();
		}

		/// <summary>A copy of the saved filters, by name.</summary>
		public Hashtable ExportCollection()
		{
			return (Hashtable)filters.Clone();
		}

		/// <summary>Adds (or replaces) the given named filters.</summary>
		public void ImportCollection(Hashtable named)
		{
			if (named == null)
				return;
			foreach (DictionaryEntry de in named)
				filters[de.Key] = de.Value;
		}
	}
}
