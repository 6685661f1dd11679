/*
 * Live cache for a database object that also clears its AuxillaryCache entry, keyed by TrlPath and
 * the auxillary type, every time it is invalidated.
 */
using System;
using ActiproSoftware.Products.SyntaxEditor;
using Quest.FastData;
using Quest.Toad.Controls;
using Quest.Toad.Controls.Filters;
using Quest.Toad.Db;
using Quest.Toad.Editor;
using Quest.Toad.Notification;
using Quest.Toad.Parsing;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using SharedControls;

namespace Quest.Toad.Cache
{
	[Serializable]
	public class AuxillaryLiveCache : DBObjectLiveCache
	{
		/// <summary>
		/// Second key for the AuxillaryCache entry. It is fixed at construction and is always
		/// paired with TrlPath.
		/// </summary>
		private string auxillaryType;

		public AuxillaryLiveCache(ITrl trl, string auxillaryType, object data)
			: base(trl, data)
		{
			this.auxillaryType = auxillaryType;
		}

		public override void InvalidateCache(bool update)
		{
			AuxillaryCache.InvalidateEntry(TrlPath, auxillaryType);
			base.InvalidateCache(update);
		}
	}
}
