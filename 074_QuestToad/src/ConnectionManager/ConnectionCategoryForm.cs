/*
 * Modal dialog that collects a category name and colour. OK stays disabled until the name has
 * non-blank text. The colour button opens a ColorDialog seeded with its own back colour and stores
 * the choice back into that colour. The Category property builds a new ConnectMediatorCategory
 * from the trimmed name and that colour each time it is read. OK and Cancel close the form through
 * their DialogResult values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Asks for the name and colour of a new connection category.
	/// </summary>
	public sealed class ConnectionCategoryForm : BaseModalForm
	{
		private readonly TextBox nameBox = new TextBox();
		private readonly Button colorButton = new Button();
		private readonly Button okButton = new Button();
		private readonly Button cancelButton = new Button();

		public ConnectionCategoryForm()
		{
			Text = Global.GetString(typeof(ConnectionCategoryForm), "New category");
			ClientSize = new Size(300, 100);
			StartPosition = FormStartPosition.CenterParent;
			nameBox.SetBounds(12, 12, 190, 20);
			colorButton.SetBounds(213, 10, 75, 23);
			colorButton.Text = Global.GetString(typeof(ConnectionCategoryForm), "Color...");
			colorButton.BackColor = Color.LightBlue;
			colorButton.Click += colorButton_Click;
			okButton.SetBounds(132, 65, 75, 23);
			okButton.Text = Global.GetString(typeof(ConnectionCategoryForm), "OK");
			okButton.DialogResult = DialogResult.OK;
			cancelButton.SetBounds(213, 65, 75, 23);
			cancelButton.Text = Global.GetString(typeof(ConnectionCategoryForm), "Cancel");
			cancelButton.DialogResult = DialogResult.Cancel;
			nameBox.TextChanged += delegate { okButton.Enabled = nameBox.Text.Trim().Length > 0; };
			// TextChanged has not fired yet for the empty box, so OK has to start disabled here.
			okButton.Enabled = false;
			Controls.AddRange(new Control[] { nameBox, colorButton, okButton, cancelButton });
			AcceptButton = okButton;
			CancelButton = cancelButton;
		}

		/// <summary>The category entered.</summary>
		public ConnectMediatorCategory Category
		{
			// If no colour was ever picked, the category gets the LightBlue set in the
			// constructor.
			get { return new ConnectMediatorCategory(nameBox.Text.Trim(), colorButton.BackColor); }
		}

		private void colorButton_Click(object sender, EventArgs e)
		{
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.Color = colorButton.BackColor;
				if (dialog.ShowDialog(this) == DialogResult.OK)
					colorButton.BackColor = dialog.Color;
			}
		}
	}
}
