using System;

namespace Quest.Toad.Animation
{
	public class WinProgressDialog
	{
	}
}
