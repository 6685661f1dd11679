/*
 * Asks for a name and saves the given statement as a view definition file. The OK button checks
 * that the name can be a file name and is not already registered as a view, then calls Save. Save
 * builds the view object, writes one XML element with its location, statement, default schema and
 * connection into the save folder, and registers the view under its name. Save is public and does
 * no name checks of its own, so a caller using it directly must check the name first.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Quest.Toad.VirtualViews.ToadView;

namespace Quest.Toad.VirtualViews
{
	/// <summary>
	/// Saves a statement as a Toad View: asks for its name, writes the view file into the Toad
	/// Views folder (the format <see cref="VirtualViewFolder"/> reads) and makes the view known at
	/// once.
	/// </summary>
	public class VirtualViewsConfirmationForm : BaseDialogForm
	{
		private readonly string sql;
		private readonly string defaultSchema;
		private readonly string connectionName;
		private readonly IConnection connection;
		private readonly TextBox viewName = new TextBox();

		public VirtualViewsConfirmationForm(string sql, string defaultSchema, string connectionName, IConnection connection)
		{
			// A null statement becomes empty; otherwise surrounding white space is trimmed before
			// the statement is shown and saved.
			this.sql = sql == null ? string.Empty : sql.Trim();
			this.defaultSchema = defaultSchema;
			this.connectionName = connectionName;
			this.connection = connection;
			Text = Global.GetString(typeof(VirtualViewsConfirmationForm), "Create Toad View");
			TableLayoutPanel table = new TableLayoutPanel();
			table.Dock = DockStyle.Fill;
			table.ColumnCount = 2;
			table.RowCount = 2;
			table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
			table.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			table.Controls.Add(new Label { Text = Global.GetString(typeof(VirtualViewsConfirmationForm), "View name"), AutoSize = true });
			viewName.Dock = DockStyle.Fill;
			table.Controls.Add(viewName);
			// Read-only, so the dialog shows exactly the statement that will be saved.
			TextBox statement = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Text = this.sql };
			table.Controls.Add(new Label { Text = Global.GetString(typeof(VirtualViewsConfirmationForm), "Statement"), AutoSize = true });
			table.Controls.Add(statement);

			FlowLayoutPanel buttons = new FlowLayoutPanel();
			buttons.Dock = DockStyle.Bottom;
			buttons.FlowDirection = FlowDirection.RightToLeft;
			buttons.Height = 36;
			Button cancel = new Button();
			cancel.Text = Global.GetString(typeof(VirtualViewsConfirmationForm), "Cancel");
			cancel.DialogResult = DialogResult.Cancel;
			Button ok = new Button();
			ok.Text = Global.GetString(typeof(VirtualViewsConfirmationForm), "OK");
			// OK has no DialogResult of its own; ok_Click sets one only after the checks pass, so
			// a failed check keeps the dialog open.
			ok.Click += new EventHandler(ok_Click);
			buttons.Controls.Add(cancel);
			buttons.Controls.Add(ok);
			AcceptButton = ok;
			CancelButton = cancel;
			Controls.Add(table);
			Controls.Add(buttons);
			ClientSize = new System.Drawing.Size(460, 260);
		}

		private void ok_Click(object sender, EventArgs e)
		{
			string name = viewName.Text.Trim();
			// Rejects an empty name and any name containing a character not allowed in a file
			// name, such as "a/b", because the name becomes the file name.
			if (name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				ConfirmationForm.Show(Global.GetString(typeof(VirtualViewsConfirmationForm), "Enter a name that can be a file name."));
				return;
			}
			if (VirtualViewsContents.FindToadView(name) != null)
			{
				ConfirmationForm.Show(Global.GetString(typeof(VirtualViewsConfirmationForm), "A Toad View named {0} exists already.", name));
				return;
			}
			Save(name);
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Writes the view file and registers the view under its name.
		/// </summary>
		public ToadViewTrl Save(string name)
		{
			ToadViewTrl trl = ToadViewScheme.CreateView(name, sql, defaultSchema, connectionName, connection);
			// Creates the folder when it is missing and leaves an existing one as it is.
			Directory.CreateDirectory(VirtualViewsContents.SaveLocation);
			XmlDocument doc = new XmlDocument();
			XmlElement element = doc.CreateElement("ToadView");
			element.SetAttribute("Location", trl.Location);
			element.SetAttribute("Statement", trl.Statement);
			// A null schema or connection name is written as an empty attribute.
			element.SetAttribute("DefaultSchema", defaultSchema ?? string.Empty);
			element.SetAttribute("Connection", connectionName ?? string.Empty);
			doc.AppendChild(element);
			// XmlDocument.Save overwrites an existing file of the same name.
			doc.Save(Path.Combine(VirtualViewsContents.SaveLocation, name + VirtualViewFolder.FileExtension));
			// Registration comes after the write, so a failed write leaves nothing registered.
			VirtualViewsContents.AddToadView(trl, trl.Name);
			return trl;
		}
	}
}
