using System;
using Quest.Toad.Gui.DocumentGroup;

namespace Quest.Toad.Notification
{
	/// <summary>
	/// Names the document group the user switched to.
	/// </summary>
	public class DocumentGroupChangedEventArgs : EventArgs
	{
		private readonly DocumentGroupEnum group;

		public DocumentGroupChangedEventArgs(DocumentGroupEnum group)
		{
			this.group = group;
		}

		public DocumentGroupEnum Group
		{
			get { return group; }
		}
	}
}
