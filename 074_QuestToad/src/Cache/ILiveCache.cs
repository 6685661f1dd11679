using System;
using Quest.Toad.Trl;

namespace Quest.Toad.Cache
{
	/// <summary>
	/// A cached result of a trl (object list, details) shared by the views that show it: locked
	/// while in use, referenced by its subscribers, invalidated and refilled on change.
	/// </summary>
	public interface ILiveCache : IDisposable
	{
		ITrl Trl { get; }
		object Data { get; }
		bool Invalidating { get; set; }
		ProcessingEnum Processing { get; set; }
		event EventHandler Updated;
		bool TryLock();
		void Lock();
		void Release();
		void InvalidateCache(bool update);
		void AddReference();
		void RemoveReference();
	}
}
