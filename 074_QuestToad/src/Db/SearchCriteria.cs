using System;
using System.Collections.Generic;
using System.Data;
using Quest.Toad.Exceptions;
using Quest.Toad.ObjectSearch;
using Quest.Toad.Trl;

namespace Quest.Toad.Db
{
	/// <summary>
	/// What an object search looks for: the text and how it must match, where to look (object
	/// types, sources, columns, schemas), and the table the found objects go into.
	/// </summary>
	public class SearchCriteria
	{
		public string Text { get; set; }
		public ComparisonType SearchType { get; set; }
		public bool CaseSensitive { get; set; }
		public IConnection Connection { get; set; }
		public TrlCollection SearchTypes { get; set; }
		public TrlCollection SearchSources { get; set; }
		public TrlCollection SearchColumns { get; set; }
		public List<string> SearchSchemas { get; set; }

		/// <summary>Adds to the results of the previous search instead of replacing them.</summary>
		public bool Append { get; set; }

		/// <summary>Reads the objects anew rather than from the cache.</summary>
		public bool CachingDisabled { get; set; }

		/// <summary>The rows of the objects found.</summary>
		public DataTable resultTable;

		/// <summary>The places the search could not look into, and why.</summary>
		public List<InformationException> Exceptions { get; set; }
	}
}
