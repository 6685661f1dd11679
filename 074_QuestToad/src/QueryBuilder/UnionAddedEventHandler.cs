/*
 * Signature for handlers of an event that carries a UnionAddedEventArgs, together with its sender.
 */
using System;

namespace Quest.Toad.QueryBuilder
{
	public delegate void UnionAddedEventHandler(object sender, UnionAddedEventArgs e);
}
