using System;

namespace Quest.Toad.Settings
{
	/// <summary>
	/// Marks a property of a settings object whose value ModuleSettings.CustomSerializer leaves
	/// out: the field behind it (of the same name, bar the first letter's case) is not written or
	/// restored, so the object can store it in a form of its own.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class NonSerializedPropertyAttribute : Attribute
	{
	}
}
