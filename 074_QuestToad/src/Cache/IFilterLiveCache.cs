namespace Quest.Toad.Cache
{
	/// <summary>
	/// A live cache that also keeps the filtered form of its data.
	/// </summary>
	public interface IFilterLiveCache : ILiveCache
	{
		object SyncRoot { get; }
		object FilteredData { get; }
		ProcessingEnum FilteredProcessing { get; set; }
	}
}
