using System;

namespace Quest.Toad.ObjectSearch
{
	public class ObjectSearchEventArgs : EventArgs
	{
	}
}
