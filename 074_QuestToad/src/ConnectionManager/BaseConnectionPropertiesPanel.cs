using System;

using Quest.Toad.Controls;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// A provider's editor of connection options, hosted by the connection dialogs. It shows the
	/// options it is given, writes the edits back on SaveChanges and reports each edit.
	/// </summary>
	public class BaseConnectionPropertiesPanel : BaseUserControl
	{
		public event EventHandler<ConnectionPanelEventArgs> Change;

		public virtual void InitUI(ConnectMediator connectOptions, ConnectionFormStyle displayStyle)
		{
			RefreshUI(connectOptions);
		}

		public virtual void RefreshUI(ConnectMediator connectOptions)
		{
		}

		public virtual void SaveChanges(ConnectMediator connectOptions)
		{
		}

		protected virtual void OnChange(ConnectionPanelEventArgs e)
		{
			EventHandler<ConnectionPanelEventArgs> handler = Change;
			if (handler != null)
				handler(this, e);
		}
	}
}
