using System;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Makes the current connection follow the active document: activating a document with a
	/// connection makes that connection current.
	/// </summary>
	public sealed class DocumentConnectionFollower : IFocusEventSink
	{
		public DocumentConnectionFollower()
		{
			NotificationManager.AddSubscriber(this);
		}

		public void CurrentDocumentChanged(object sender, EditControlEventArgs args)
		{
			DocumentForm doc = args.Control as DocumentForm;
			Connection connection = doc != null ? doc.Connection as Connection : null;
			if (connection != null && !ReferenceEquals(connection, Global.CurrentConnection))
				Global.CurrentConnection = connection;
		}

		public void CurrentControlChanged(object sender, EditControlEventArgs args)
		{
		}

		public void ApplicationActivated(object sender, EventArgs args)
		{
		}
	}
}
