using System;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.ObjectDetails
{
	/// <summary>
	/// A tab of the object details window that follows the database browser: the browser shows
	/// the details of the object selected in it here.
	/// </summary>
	public sealed class ObjectDetailsFollowerControl : Quest.Toad.Controls.BaseUserControl
	{
		public ObjectDetailsFollowerControl()
		{
			Text = Global.GetString(typeof(ObjectDetailsFollowerControl), "Browser Selection");
			Dock = DockStyle.Fill;
		}
	}
}
