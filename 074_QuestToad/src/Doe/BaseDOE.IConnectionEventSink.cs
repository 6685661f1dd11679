/*
 * Lets the editor react to events about its own connection: before that connection closes, the
 * user is asked whether to drop the unapplied editor, and once it has closed the editor closes
 * itself. Creation, change and lock-release notifications need no action.
 */
using System.Windows.Forms;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>The class that implements BaseDOE form that contained IConnectionEventSink interface.</summary>
	public partial class BaseDoeForm
	{
		void IConnectionEventSink.ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{
			// nothing to do
		}

		void IConnectionEventSink.ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
			// nothing to do
		}

		void IConnectionEventSink.ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
			// Events for any other connection are ignored.
			if (e.Connection == this.Connection)
			{
				// Any answer other than Yes keeps the connection open by clearing CanClose.
				if (ConfirmationForm.Show(ConfirmationButtons.YesNo_Question, Global.ApplicationTitle, Global.GetString(typeof(BaseDoeForm), "The database object editor \"{0}\" is open for the connection you are trying to close. Do you want to continue and close it without applying the changes?", this.Text)) != DialogResult.Yes)
					e.CanClose = false;
			}
		}

		void IConnectionEventSink.ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
			if (e.Connection == this.Connection)
			{
				this.Close();
			}
		}

		void IConnectionEventSink.ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
		{
			// nothing to do
		}
	}
}
