using System;
using System.Data;
using System.Drawing;
using Quest.Toad.Controls;
using Quest.Toad.Db;

namespace Quest.Toad.Notification
{
	///<summary>
	/// The event argument for a new output event
	///</summary>
	public sealed class OutputEventArgs : EventArgs
	{
		///<summary>
		/// The text displayed for the item
		///</summary>
		public readonly string Text;
		///<summary>
		/// The location data (usually a file path)
		///</summary>
		public readonly string LinkLocation;
		///<summary>
		/// Generic tag data, client dependent
		///</summary>
		public readonly object Tag;
		///<summary>
		/// The handler of the item when clicked
		///</summary>
		public readonly OutputLinkHandler LinkHandler;
		///<summary>
		/// A marker for the category of messages
		///</summary>
		public readonly OutputCategory Category;
		///<summary>
		/// An optional image
		///</summary>
		public readonly Image Image;
		///<summary>
		/// Points of interest to jump to when double clicked
		///</summary>
		public readonly NavigationPoint NavPoint;
		///<summary>
		/// The column
		///</summary>
		public readonly int Col;
		///<summary>
		/// Constructor
		///</summary>
		public OutputEventArgs(Image image, OutputCategory category, string text, string linkLocation, object tag,
		                       OutputLinkHandler linkHandler, NavigationPoint navPoint)
		{
		    // Images whose size differs from the standard icon size are redrawn into a new bitmap
		    // of that size, so every item shows at one size. A null image stays null.
		    if (image != null && image.Size != GlobalComponent.IconSize) {
		        Image = new Bitmap(image, GlobalComponent.IconSize);
		    }
		    else {
		        // An image already at the standard size is kept as the same instance rather than
		        // copied.
		        Image = image;
		    }
		    // Col is never assigned here, so it always stays zero for instances made by this
		    // constructor.
		    Text = text;
			Category = category;
			LinkLocation = linkLocation;
			Tag = tag;
			LinkHandler = linkHandler;
			// NavPoint may be null when the message has no position to jump to.
			NavPoint = navPoint;
		}
		///<summary>
		/// A type used to group messages printed by an OutputWindow
		///</summary>
		[Serializable]
		public sealed class OutputCategory
		{
			///<summary>
			/// An optional connection
			///</summary>
			[NonSerialized]
			public readonly IConnection Connection;
			///<summary>
			/// An optional db connection
			///</summary>
			[NonSerialized]
			public readonly IDbConnection DbConnection;
			///<summary>
			/// A string used to group a set of messages
			///</summary>
			public readonly string Caption;
			///<summary>
			/// Constructor
			///</summary>
			public OutputCategory(string caption)
			{
				// With this constructor Connection and DbConnection stay null, so the category
				// only groups messages by caption.
				Caption = caption;
			}
			///<summary>
			/// Constructor
			///</summary>
			public OutputCategory(string caption, IConnection connection, IDbConnection dbConnection)
			{
				// The connections are marked NonSerialized, so after deserialization only Caption
				// survives and both connections come back null.
				Caption = caption;
				Connection = connection;
				DbConnection = dbConnection;
			}
		}
	}
}
