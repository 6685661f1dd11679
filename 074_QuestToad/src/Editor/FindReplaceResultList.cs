using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// What a find, mark or replace found: the number of matches and whether the search went past
	/// the document end or its start point.
	/// </summary>
	public class FindReplaceResultList
	{
		private readonly FindReplaceResultSet results;

		public FindReplaceResultList(FindReplaceResultSet results)
		{
			this.results = results ?? new FindReplaceResultSet();
		}

		public int Count
		{
			get { return results.Count; }
		}

		public bool PastDocumentEnd
		{
			get { return results.PastDocumentEnd; }
		}

		public bool PastSearchStartOffset
		{
			get { return results.PastSearchStartOffset; }
		}

		/// <summary>Whether text was replaced (a replace that found something).</summary>
		public bool ReplaceOccurred
		{
			get { return results.Count > 0; }
		}
	}
}
