using System;
using System.ComponentModel;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Property grid category of a property, passed through Global.GetString when shown.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class GlobalizedCategoryAttribute : CategoryAttribute
	{
		public GlobalizedCategoryAttribute(string category)
			: base(category)
		{
		}
	}
}
