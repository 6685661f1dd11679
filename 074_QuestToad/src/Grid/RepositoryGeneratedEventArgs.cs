using System;

namespace Quest.Toad.Grid
{
	public class RepositoryGeneratedEventArgs : EventArgs
	{
	}
}
