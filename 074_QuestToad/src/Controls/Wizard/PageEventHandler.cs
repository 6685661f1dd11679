/*
 * Declares the delegate type for wizard page events carrying PageEventArgs.
 */
using System;

namespace Quest.Toad.Controls.Wizard
{
	public delegate void PageEventHandler(object sender, PageEventArgs e);
}
