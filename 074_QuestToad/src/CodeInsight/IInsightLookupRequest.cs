using System.Collections.Generic;

namespace Quest.Toad.CodeInsight
{
	/// <summary>
	/// A running lookup of insight items: lookups hand their items to it and tell it when done.
	/// </summary>
	public interface IInsightLookupRequest
	{
		bool Active { get; }

		void AddItems(List<IInsightItem> items);

		void Completed(bool hasSecondary);
	}
}
