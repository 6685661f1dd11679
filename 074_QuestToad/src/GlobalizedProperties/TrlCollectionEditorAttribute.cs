using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Marks a property whose value is a list of objects picked from the objects of a context
	/// property (see <see cref="TrlEditorAttribute"/>): Ordered picks them in a dialog that keeps
	/// their order, otherwise they are checked in a drop-down list.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class TrlCollectionEditorAttribute : Attribute
	{
		private readonly bool ordered;
		private readonly string context;
		private readonly TrlDisplayType displayType;

		public TrlCollectionEditorAttribute(bool ordered, string context)
			: this(ordered, context, TrlDisplayType.Normal)
		{
		}

		public TrlCollectionEditorAttribute(bool ordered, string context, TrlDisplayType displayType)
		{
			this.ordered = ordered;
			this.context = context;
			this.displayType = displayType;
			ShowButtons = true;
		}

		public TrlCollectionEditorAttribute(bool ordered, string context, TrlDisplayType displayType, string type, string path)
			: this(ordered, context, displayType)
		{
			Type = type;
			Path = path;
		}

		public bool Ordered
		{
			get { return ordered; }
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

		public bool MultiSelect { get; set; }

		/// <summary>Whether the drop-down list shows its select all / none / invert buttons.</summary>
		public bool ShowButtons { get; set; }
	}
}
