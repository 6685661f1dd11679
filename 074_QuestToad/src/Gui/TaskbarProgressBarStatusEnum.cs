using System;

namespace Quest.Toad.Gui
{
	public enum TaskbarProgressBarStatusEnum
	{
	}
}
