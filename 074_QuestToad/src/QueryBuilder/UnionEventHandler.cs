/*
 * Signature for handlers of an event that carries a UnionEventArgs, together with its sender.
 */
using System;

namespace Quest.Toad.QueryBuilder
{
	public delegate void UnionEventHandler(object sender, UnionEventArgs e);
}
