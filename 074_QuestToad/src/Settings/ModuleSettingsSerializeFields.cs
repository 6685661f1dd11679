/*
 * A marker attribute with no members that can be applied to any target.
 */
using System;

namespace Quest.Toad.Settings
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class ModuleSettingsSerializeFieldsAttribute : Attribute
	{
	}
}
