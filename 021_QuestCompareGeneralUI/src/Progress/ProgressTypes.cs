/*
 * Kinds of progress presentation: dialog, status, progress and unlock.
 */
using System;

namespace Quest.Compare.General.UI.Progress
{
	public enum ProgressTypes
	{
		Dialog,
		Status,
		Progress,
		Unlock
	}
}
