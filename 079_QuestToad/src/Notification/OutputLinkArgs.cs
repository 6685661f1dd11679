namespace Quest.Toad.Notification
{
	///<summary>
	/// Arguments for a navigation request
	///</summary>
	public class OutputLinkArgs
	{
		///<summary>
		/// A generic client dependent tag
		///</summary>
		public readonly object Tag;
		///<summary>
		/// Usually a file path
		///</summary>
		public readonly string LinkLocation;
		///<summary>
		/// The display text for the link
		///</summary>
		public readonly string Text;
		///<summary>
		/// Constructor
		///</summary>
		public OutputLinkArgs(string text, string linkLocation, object tag)
		{
			// The argument order is text, location, tag, while the fields are set in the reverse
			// order. Callers must pass text first.
			Tag = tag;
			LinkLocation = linkLocation;
			Text = text;
		}
	}
}
