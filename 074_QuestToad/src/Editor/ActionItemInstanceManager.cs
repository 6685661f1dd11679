using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// Keeps the one bar item of each kind that a bar manager (that is, a form) shows, so every
	/// placement of an action on that form shares it and its checked state. Items that are
	/// disposed are forgotten.
	/// </summary>
	public static class ActionItemInstanceManager
	{
		private static readonly List<BarItem> instances = new List<BarItem>();

		public static void AddInstance<T>(T item) where T : BarItem
		{
			lock (instances)
			{
				instances.Add(item);
			}
			item.Disposed += delegate
			{
				lock (instances)
					instances.Remove(item);
			};
		}

		/// <summary>The item of kind T that the bar manager shows, or null.</summary>
		public static T GetInstance<T>(BarManager manager) where T : BarItem
		{
			lock (instances)
			{
				foreach (BarItem item in instances)
				{
					if (item is T && item.Manager == manager)
						return (T)item;
				}
			}
			return null;
		}

		/// <summary>The item of kind T on the bar manager of the control's form, or null.</summary>
		public static T GetInstance<T>(ContainerControl control) where T : BarItem
		{
			lock (instances)
			{
				foreach (BarItem item in instances)
				{
					if (item is T && item.Manager != null && item.Manager.Form != null
						&& (item.Manager.Form == control || item.Manager.Form.Contains(control) || control.Contains(item.Manager.Form)))
						return (T)item;
				}
			}
			return null;
		}
	}
}
