namespace Quest.Toad.VirtualViews
{
	/// <summary>
	/// An entry of the Toad Views tree: its name and the file or folder that holds it.
	/// </summary>
	public class VirtualViewItem
	{
		private readonly string name;
		private readonly string path;

		public VirtualViewItem(string name, string path)
		{
			this.name = name;
			this.path = path;
		}

		public string Name
		{
			get { return name; }
		}

		public string Path
		{
			get { return path; }
		}

		public override string ToString()
		{
			return name;
		}
	}
}
