/*
 * Implements the editor's find bar on top of an IFindReplaceSource. Each button or key copies the
 * current input into the shared FindReplaceOptions object and passes it to the source. The status
 * label then reports "Not found" or the number of replacements. The bar starts hidden and is shown
 * and focused by its owner.
 */
using System;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using DevExpress.XtraEditors;
using Quest.Toad.Util;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The editor's find bar: the text to find (and to replace it with), options, and find
	/// next/previous, replace and replace all on its source.
	/// </summary>
	public class FindReplaceControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly IFindReplaceSource source;
		private readonly FindReplaceOptions options;
		private readonly TextEdit findEdit = new TextEdit();
		private readonly TextEdit replaceEdit = new TextEdit();
		private readonly CheckEdit matchCase = new CheckEdit();
		private readonly CheckEdit inSelection = new CheckEdit();
		private readonly LabelControl status = new LabelControl();

		public FindReplaceControl(IFindReplaceSource source, FindReplaceOptions options)
		{
			this.source = source;
			this.options = options;
			FlowLayoutPanel panel = new FlowLayoutPanel();
			panel.Dock = DockStyle.Fill;
			findEdit.Width = 180;
			// Enter in the find box searches forward and Escape hides the bar, so the keyboard
			// alone can drive a search.
			findEdit.KeyDown += delegate(object sender, KeyEventArgs e)
			{
				if (e.KeyCode == Keys.Enter)
				{
					FindNext();
				}
				else if (e.KeyCode == Keys.Escape)
				{
					Hide();
				}
			};
			replaceEdit.Width = 150;
			matchCase.Text = Global.GetString(typeof(FindReplaceControl), "Match case");
			inSelection.Text = Global.GetString(typeof(FindReplaceControl), "In selection");
			panel.Controls.Add(findEdit);
			AddButton(panel, "Next", delegate { FindNext(); });
			AddButton(panel, "Previous", delegate { FindPrev(); });
			panel.Controls.Add(replaceEdit);
			AddButton(panel, "Replace", delegate { Replace(); });
			AddButton(panel, "Replace All", delegate { ReplaceAll(); });
			panel.Controls.Add(matchCase);
			panel.Controls.Add(inSelection);
			AddButton(panel, "Close", delegate { Hide(); });
			panel.Controls.Add(status);
			Controls.Add(panel);
			Height = 32;
			Visible = false;
		}

		private static void AddButton(FlowLayoutPanel panel, string text, EventHandler click)
		{
			SimpleButton button = new SimpleButton();
			button.Text = Global.GetString(typeof(FindReplaceControl), text);
			button.AutoSize = true;
			button.Click += click;
			panel.Controls.Add(button);
		}

		public string FindText
		{
			get { return findEdit.Text; }
			set { findEdit.Text = value; }
		}

		public bool SearchInSelection
		{
			get { return inSelection.Checked; }
			set { inSelection.Checked = value; }
		}

		public new void Focus()
		{
			findEdit.Focus();
		}

		/// <summary>
		/// This writes into the one options instance given to the constructor rather than a copy,
		/// so the owner of that object sees the last search settings.
		/// </summary>
		private FindReplaceOptions Options(bool searchUp)
		{
			options.FindText = FindText;
			options.ReplaceText = replaceEdit.Text;
			options.MatchCase = matchCase.Checked;
			options.SearchInSelection = SearchInSelection;
			options.SearchUp = searchUp;
			return options;
		}

		private void Report(FindReplaceResultList result)
		{
			// An empty status after a hit clears a "Not found" left by an earlier search.
			status.Text = result.Count == 0 ? Global.GetString(typeof(FindReplaceControl), "Not found") : string.Empty;
		}

		public void FindNext()
		{
			Report(source.Find(Options(false)));
		}

		public void FindPrev()
		{
			Report(source.Find(Options(true)));
		}

		public void Replace()
		{
			// Replacing does nothing when the source cannot replace, such as a read-only one, and
			// the status is then left unchanged.
			if (source.CanReplace)
			{
				Report(source.Replace(Options(false)));
			}
		}

		public void ReplaceAll()
		{
			if (source.CanReplace)
			{
				FindReplaceResultList result = source.ReplaceAll(Options(false));
				status.Text = Global.GetString(typeof(FindReplaceControl), "{0} replaced", result.Count);
			}
		}
	}
}
