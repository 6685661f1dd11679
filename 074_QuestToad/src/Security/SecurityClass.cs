using System;

namespace Quest.Toad.Security
{
	/// <summary>
	/// Something access can be restricted to: of a type ("Action", "Browser", "Role", ...) and
	/// a name within it, described by a hint and shown with a caption.
	/// </summary>
	public class SecurityClass
	{
		private readonly string type;
		private readonly string name;
		private readonly string hint;
		private readonly string caption;
		private readonly object tag;

		public SecurityClass(string type, string name, string hint)
			: this(type, name, hint, hint, null)
		{
		}

		public SecurityClass(string type, string name, string hint, string caption)
			: this(type, name, hint, caption, null)
		{
		}

		public SecurityClass(string type, string name, string hint, string caption, object tag)
		{
			this.type = type;
			this.name = name;
			this.hint = hint;
			this.caption = caption;
			this.tag = tag;
		}

		public string Type { get { return type; } }
		public string Name { get { return name; } }
		public string Hint { get { return hint; } }
		public string Caption { get { return caption; } }
		public object Tag { get { return tag; } }
	}
}
