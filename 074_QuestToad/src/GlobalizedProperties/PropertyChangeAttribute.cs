using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Marks a property whose change refreshes the other properties in the grid.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class PropertyChangeAttribute : Attribute
	{
		private readonly bool refresh;

		/// <summary>A change refreshes the other properties.</summary>
		public PropertyChangeAttribute()
			: this(true)
		{
		}

		public PropertyChangeAttribute(bool refresh)
		{
			this.refresh = refresh;
		}

		public bool Refresh
		{
			get { return refresh; }
		}
	}
}
