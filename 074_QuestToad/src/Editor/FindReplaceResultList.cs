using System.Collections;
using System.Collections.Generic;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// What a find, mark or replace found: the matches and whether the search went past the
	/// document end or its start point, and whether text was replaced.
	/// </summary>
	public class FindReplaceResultList : IEnumerable<FindReplaceResult>
	{
		private readonly List<FindReplaceResult> results = new List<FindReplaceResult>();
		private bool pastDocumentEnd;
		private bool pastSearchStartOffset;
		private bool replaceOccurred;

		public FindReplaceResultList()
		{
		}

		public FindReplaceResultList(bool pastDocumentEnd)
		{
			this.pastDocumentEnd = pastDocumentEnd;
		}

		public FindReplaceResultList(FindReplaceResultSet results)
		{
			if (results != null)
			{
				this.results.AddRange(results);
				pastDocumentEnd = results.PastDocumentEnd;
				pastSearchStartOffset = results.PastSearchStartOffset;
				// A replace that found something replaced it.
				replaceOccurred = results.Count > 0;
			}
		}

		public int Count
		{
			get { return results.Count; }
		}

		public bool PastDocumentEnd
		{
			get { return pastDocumentEnd; }
		}

		public bool PastSearchStartOffset
		{
			get { return pastSearchStartOffset; }
		}

		public bool ReplaceOccurred
		{
			get { return replaceOccurred; }
		}

		public void Add(FindReplaceResult result)
		{
			results.Add(result);
		}

		public void SetPastDocumentEnd(bool value)
		{
			pastDocumentEnd = value;
		}

		public void SetPastSearchStartOffset(bool value)
		{
			pastSearchStartOffset = value;
		}

		public void SetReplaceOccurred(bool value)
		{
			replaceOccurred = value;
		}

		public IEnumerator<FindReplaceResult> GetEnumerator()
		{
			return results.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return results.GetEnumerator();
		}
	}
}
