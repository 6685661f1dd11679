using System;

namespace Quest.Toad.Gui.Menus
{
	/// <summary>
	/// Names the menu command a static method handles ("Class.Method").
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public sealed class MenuHandlerAttribute : Attribute
	{
		public MenuHandlerAttribute(string name)
		{
			Name = name;
		}

		public string Name { get; private set; }
	}
}
