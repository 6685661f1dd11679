namespace Quest.Toad.Notification
{
	///<summary>
	/// A type that identifies a file name and file position
	///</summary>
	public class NavigationPoint
	{
		///<summary>
		/// The line to navigate to
		///</summary>
		public readonly int Line;
		///<summary>
		/// The column to position to
		///</summary>
		public readonly int Position;
		///<summary>
		/// Constructor
		///</summary>
		public NavigationPoint(int line, int position)
		{
			// Line and Position are stored as given, with no range check, so negative or zero
			// values pass through unchanged.
			Line = line;
			Position = position;
		}
	}
}
