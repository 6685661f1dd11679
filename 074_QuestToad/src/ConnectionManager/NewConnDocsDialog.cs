/*
 * Modal dialog with three check boxes for browser, editor and query builder, preset from the
 * settings. However the form closes, its FormClosed handler writes the boxes back to the settings
 * and sets NewConnDocsDialogShown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ConnectionManager
{
	/// <summary>
	/// Shown before the first connection's documents open: which documents each new connection
	/// opens. The choice goes to the settings and the dialog is not shown again.
	/// </summary>
	public sealed class NewConnDocsDialog : BaseModalForm
	{
		private readonly CheckBox browserBox = new CheckBox();
		private readonly CheckBox editorBox = new CheckBox();
		private readonly CheckBox queryBuilderBox = new CheckBox();
		private readonly Button okButton = new Button();

		public NewConnDocsDialog()
		{
			Text = Global.GetString(typeof(NewConnDocsDialog), "New Connection Documents");
			ClientSize = new Size(320, 130);
			StartPosition = FormStartPosition.CenterParent;
			browserBox.Text = Global.GetString(typeof(NewConnDocsDialog), "Open a database browser");
			editorBox.Text = Global.GetString(typeof(NewConnDocsDialog), "Open an editor");
			queryBuilderBox.Text = Global.GetString(typeof(NewConnDocsDialog), "Open a query builder");
			browserBox.SetBounds(12, 12, 296, 20);
			editorBox.SetBounds(12, 36, 296, 20);
			queryBuilderBox.SetBounds(12, 60, 296, 20);
			browserBox.Checked = Global.Settings.NewConnectionBrowser;
			editorBox.Checked = Global.Settings.NewConnectionEditor;
			queryBuilderBox.Checked = Global.Settings.NewConnectionQueryBuilder;
			okButton.SetBounds(233, 95, 75, 23);
			okButton.Text = Global.GetString(typeof(NewConnDocsDialog), "OK");
			// OK closes through its DialogResult and there is no Cancel button. Closing by any
			// other means still saves, because the save lives in FormClosed rather than in a click
			// handler.
			okButton.DialogResult = DialogResult.OK;
			Controls.AddRange(new Control[] { browserBox, editorBox, queryBuilderBox, okButton });
			AcceptButton = okButton;
			// NewConnDocsDialogShown becomes true even when no box changed, so the flag records
			// only that the choice was seen.
			FormClosed += delegate {
				Global.Settings.NewConnectionBrowser = browserBox.Checked;
				Global.Settings.NewConnectionEditor = editorBox.Checked;
				Global.Settings.NewConnectionQueryBuilder = queryBuilderBox.Checked;
				Global.Settings.NewConnDocsDialogShown = true;
			};
		}
	}
}
