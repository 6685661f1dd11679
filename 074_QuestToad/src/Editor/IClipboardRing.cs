using System;

namespace Quest.Toad.Editor
{
	public interface IClipboardRing
	{
	}
}
