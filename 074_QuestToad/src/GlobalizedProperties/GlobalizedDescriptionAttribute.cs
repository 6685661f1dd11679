using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Description of a property (shown under the property grid and as the title of its editor),
	/// passed through Global.GetString when shown.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
	public sealed class GlobalizedDescriptionAttribute : Attribute
	{
		private readonly string value;

		public GlobalizedDescriptionAttribute(string value)
		{
			this.value = value;
		}

		public string Value
		{
			get { return value; }
		}
	}
}
