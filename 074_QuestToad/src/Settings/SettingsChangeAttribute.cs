/*
 * Marks a class with a settings category name; AllowMultiple lets one class carry several
 * categories.
 */
using System;

namespace Quest.Toad.Settings
{
	[AttributeUsage (AttributeTargets.Class, AllowMultiple=true)]
	public sealed class SettingsChangeAttribute : Attribute
	{
		private string category;

		public SettingsChangeAttribute (string category)
		{
			this.category = category;
		}

		public string Category
		{
			get {return this.category;}
		}
	}
}
