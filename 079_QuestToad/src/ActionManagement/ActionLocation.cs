namespace Quest.Toad.ActionManagement
{
	/// <summary>
	/// This class represents a menu item location.
	/// </summary>
	public sealed class ActionLocation
	{
		private string location;

		/// <summary>
		/// Gets the complete location
		/// </summary>
		public string Location
		{
			get { return location; }
		}

		/// <summary>
		/// Gets the parent
		/// </summary>
		public string Parent
		{
			get
			{
				if (location == null)
					return null;

				int pos = location.LastIndexOf('/');
				if (pos >= 0)
					return location.Substring(0, pos);
				else
					return null;
			}
		}

		/// <summary>
		/// Gets the section
		/// </summary>
		public string Section
		{
			get
			{
				if (location == null)
					return null;

				int pos = location.LastIndexOf('/');
				string str;
				if (pos >= 0)
					str = location.Substring(pos + 1);
				else
					str = location;

				// The last path segment has the form section:order, and without a colon there is
				// no section. Example: "Tools/Export:20" gives parent "Tools", section "Export"
				// and order 20.
				pos = str.IndexOf(':');
				if (pos >= 0)
					return str.Substring(0, pos);

				return null;
			}
		}

		/// <summary>
		/// Gets the order
		/// </summary>
		public int Order
		{
			get
			{
				if (location == null)
					return 0;

				int pos = location.LastIndexOf('/');
				string str;
				if (pos >= 0)
					str = location.Substring(pos + 1);
				else
					str = location;

				pos = str.IndexOf(':');
				if (pos >= 0)
					str = str.Substring(pos + 1);

				// Throws FormatException when the order part is not an integer. Without a colon
				// the whole last segment must be numeric.
				return int.Parse(str);
			}
		}

		/// <summary>
		/// Creates a new instance of the ActionLocation class
		/// </summary>
		/// <param name="location"></param>
		public ActionLocation(string location)
		{
			if (location != null)
			{
				// An empty string is stored as null, so every getter treats it as a missing
				// location.
				if (location.Length > 0)
					this.location = location;
			}
		}
	}
}
