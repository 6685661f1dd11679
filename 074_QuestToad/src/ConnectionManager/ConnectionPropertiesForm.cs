/*
 * Hosts a ConnectionPropertiesControl in a modal form whose style decides what OK does. For the
 * two properties styles it saves the control's changes and signals the connection hierarchy that
 * the mediator changed. For other styles it saves and then calls Provider.Connect, keeping the
 * dialog open if that throws. The static ShowDialog overloads build the form, pick a default
 * mediator when none is given, and show it over the main form. They return the connection made,
 * which stays null when nothing connected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// The dialog of one connection: its provider's panel with OK and Cancel. Asked for a new
	/// connection or a password, OK connects; asked for properties, OK saves them.
	/// </summary>
	public sealed class ConnectionPropertiesForm : BaseModalForm
	{
		private readonly ConnectionPropertiesControl properties = new ConnectionPropertiesControl();
		private readonly Button okButton = new Button();
		private readonly Button cancelButton = new Button();
		private readonly ConnectionFormStyle style;
		/// <summary>
		/// Set only by a successful connect in okButton_Click, and read by ShowDialog after the
		/// form closes.
		/// </summary>
		private Connection connection;

		private ConnectionPropertiesForm(ConnectMediator mediator, ConnectionFormStyle style)
		{
			this.style = style;
			Text = style == ConnectionFormStyle.NewConnection
				? Global.GetString(typeof(ConnectionPropertiesForm), "New Connection")
				: mediator.Name;
			ClientSize = new Size(520, 420);
			StartPosition = FormStartPosition.CenterParent;
			okButton.Text = style == ConnectionFormStyle.PropertiesConnected || style == ConnectionFormStyle.PropertiesDisconnected
				? Global.GetString(typeof(ConnectionPropertiesForm), "OK")
				: Global.GetString(typeof(ConnectionPropertiesForm), "Connect");
			cancelButton.Text = Global.GetString(typeof(ConnectionPropertiesForm), "Cancel");
			cancelButton.DialogResult = DialogResult.Cancel;
			okButton.Anchor = cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.SetBounds(352, 388, 75, 23);
			cancelButton.SetBounds(433, 388, 75, 23);
			properties.SetBounds(0, 0, 520, 380);
			properties.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			okButton.Click += okButton_Click;
			Controls.AddRange(new Control[] { properties, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
			properties.AssignConnectOptions(mediator, style);
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// The control's changes are written back before the mediator is read, so both branches
			// work on the edited options.
			properties.SaveChanges();
			ConnectMediator mediator = properties.OriginalConnectOptions;
			if (style == ConnectionFormStyle.PropertiesConnected || style == ConnectionFormStyle.PropertiesDisconnected)
			{
				Global.ConnHierarchy.SignalModified(mediator);
			}
			else
			{
				try
				{
					Cursor = Cursors.WaitCursor;
					connection = Provider.Connect(mediator);
				}
				catch (Exception x)
				{
					NotificationManager.Exception(this, x);
					// Returning before DialogResult is set keeps the dialog open so the options
					// can be corrected. The finally block still restores the cursor.
					return;
				}
				finally
				{
					Cursor = Cursors.Default;
				}
			}
			// okButton has no DialogResult of its own, so only this line closes the form. A failed
			// connect therefore leaves it open.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Asks for a new connection of the current connection's provider, else of the first one
		/// other than the local storage.
		/// </summary>
		public static Connection ShowDialog()
		{
			return ShowDialog(null, ConnectionFormStyle.NewConnection);
		}

		/// <summary>
		/// Shows the options; the connection made, or null.
		/// </summary>
		public static Connection ShowDialog(ConnectMediator mediator, ConnectionFormStyle style)
		{
			if (mediator == null)
			{
				// With no mediator, the provider comes from the current connection. Without one,
				// it is the first registered provider whose name is not LOCALSTORAGE.
				Provider provider = Global.CurrentConnection != null
					? Global.CurrentConnection.Provider
					: Provider.Instance(Array.Find(Provider.GetProviders(), f => f.Name != Provider.LOCALSTORAGE));
				mediator = ConnectMediator.CreateInstance(provider.ConnectMediatorType);
			}
			using (ConnectionPropertiesForm form = new ConnectionPropertiesForm(mediator, style))
			{
				form.ShowDialog(Global.MainForm);
				return form.connection;
			}
		}

		public static Connection ShowDialog(Connection connection)
		{
			// The dialog's result is ignored and the same connection is returned, because the
			// properties style never sets a new connection.
			ShowDialog(connection.ConnectOptions, ConnectionFormStyle.PropertiesConnected);
			return connection;
		}
	}
}
