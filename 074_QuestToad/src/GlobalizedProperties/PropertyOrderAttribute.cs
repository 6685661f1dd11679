using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Position of a property in the property grid, ahead of the alphabetical order.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class PropertyOrderAttribute : Attribute
	{
		private readonly int order;

		public PropertyOrderAttribute(int order)
		{
			this.order = order;
		}

		public int Order
		{
			get { return order; }
		}
	}
}
