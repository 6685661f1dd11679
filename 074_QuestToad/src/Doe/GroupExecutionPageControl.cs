using System;

namespace Quest.Toad.Doe
{
	public class GroupExecutionPageControl : Quest.Toad.Controls.BaseUserControl
	{
		[Flags]
		public enum Parts
		{
			None = 0
		}
	}
}
