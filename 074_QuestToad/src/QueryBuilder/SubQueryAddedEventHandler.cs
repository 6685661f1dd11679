/*
 * Signature for handlers of an event that carries a SubQueryAddedEventArgs, together with its
 * sender.
 */
using System;

namespace Quest.Toad.QueryBuilder
{
	public delegate void SubQueryAddedEventHandler(object sender, SubQueryAddedEventArgs e);
}
