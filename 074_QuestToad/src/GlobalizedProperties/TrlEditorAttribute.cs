using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Marks a property whose value is an object (or a list of objects) picked from the objects of
	/// a context property: the context's property name, how the objects are shown, the object type
	/// offered, the path below the context, and whether the value follows the context (Linker).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class TrlEditorAttribute : Attribute
	{
		private readonly string context;
		private readonly TrlDisplayType displayType;

		public TrlEditorAttribute(string context)
			: this(context, TrlDisplayType.Normal)
		{
		}

		public TrlEditorAttribute(string context, TrlDisplayType displayType)
		{
			this.context = context;
			this.displayType = displayType;
		}

		public TrlEditorAttribute(string context, TrlDisplayType displayType, string type, string path)
			: this(context, displayType)
		{
			Type = type;
			Path = path;
		}

		public TrlEditorAttribute(string context, TrlDisplayType displayType, string type, string path, bool linker)
			: this(context, displayType, type, path)
		{
			Linker = linker;
		}

		public string Context
		{
			get { return context; }
		}

		public TrlDisplayType DisplayType
		{
			get { return displayType; }
		}

		public string Type { get; set; }

		public string Path { get; set; }

		public bool Linker { get; set; }
	}
}
