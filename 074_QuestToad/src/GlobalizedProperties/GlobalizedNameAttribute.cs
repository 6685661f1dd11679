using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Display name of a property or enumeration value, passed through Global.GetString when shown.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Class | AttributeTargets.Enum, AllowMultiple = false, Inherited = true)]
	public sealed class GlobalizedNameAttribute : Attribute
	{
		private readonly string value;

		public GlobalizedNameAttribute(string value)
		{
			this.value = value;
		}

		public string Value
		{
			get { return value; }
		}
	}
}
