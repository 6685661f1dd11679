using System;

namespace Quest.Toad.Doe.Base
{
	/// <summary>
	/// Event arguments for object location changed
	/// </summary>
	public sealed class RenamedTrlArgs : EventArgs
	{
		/// <summary>
		/// The location before and after an object is renamed or moved.
		/// </summary>
		public readonly string OldLocation;
		public readonly string NewLocation;

		/// <summary>
		/// Instantiates a new change class
		/// </summary>
		public RenamedTrlArgs(string oldLocation, string newLocation)
		{
			OldLocation = oldLocation;
			NewLocation = newLocation;
		}
	}
}
