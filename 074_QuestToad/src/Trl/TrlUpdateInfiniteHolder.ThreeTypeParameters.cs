/*
 * A TrlUpdateHolder whose Updated subscription survives each delivery, so the handler receives a
 * fresh FastTable every time the Trl updates, until Clear unsubscribes it.
 */
using System;

using ActiproSoftware.Products.SyntaxEditor;
using Quest.Toad.Editor;
using Quest.Toad.Controls;
using Quest.Toad.Db;
using Quest.FastData;
using Quest.Toad.Notification;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// Adds no state or constructor logic. Only the subscription mode differs from the base holder.
	/// </summary>
	public sealed class TrlUpdateInfiniteHolder<THost, TTrl, TTag> : TrlUpdateHolder<THost, TTrl, TTag>
		where TTrl : BaseTrl, ITrlData, ITrlUpdate, ITrl
	{
		#region Constructors -----------------------------------------------------------
		//
		public TrlUpdateInfiniteHolder(TTrl ttrl)
			: base(ttrl)
		{
		}
		#endregion Constructors

		#region Properties -------------------------------------------------------------
		//
		protected internal override Boolean IsInfiniteSubscription { get { return true; } }
		#endregion Properties
	}
}
