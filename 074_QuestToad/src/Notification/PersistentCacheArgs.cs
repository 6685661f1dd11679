/*
 * Carries event data about a change to a persistent cache: the cache identifier, its dimension
 * type, the operation performed and an optional tool tip.
 */
using System;
using Quest.PersistentCache;

#pragma warning disable 1591

namespace Quest.Toad.Notification
{
	public sealed class PersistentCacheArgs : EventArgs
	{
		public readonly string cacheId;
		public readonly DimensionTypes cacheType;
		public readonly Operation operation;
		public readonly string toolTip;

		public PersistentCacheArgs(string cacheId, DimensionTypes cacheType, Operation operation)
		{
			this.cacheId = cacheId;
			this.cacheType = cacheType;
			this.operation = operation;
			this.toolTip = String.Empty;
		}

		/// <summary>
		/// Chains to the three-argument constructor, which sets toolTip to empty, then replaces it
		/// with the given text.
		/// </summary>
		public PersistentCacheArgs(string cacheId, DimensionTypes cacheType, Operation operation, string toolTip) : this(cacheId, cacheType, operation)
		{
			this.toolTip = toolTip;
		}

		public enum Operation
		{
			Unknown,
			Create,
			Update,
			Delete,
			Other,
		}
	}
}
