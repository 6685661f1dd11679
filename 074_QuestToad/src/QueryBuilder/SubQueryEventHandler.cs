/*
 * Signature for handlers of an event that carries a SubQueryEventArgs, together with its sender.
 */
using System;

namespace Quest.Toad.QueryBuilder
{
	public delegate void SubQueryEventHandler(object sender, SubQueryEventArgs e);
}
