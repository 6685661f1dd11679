using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Util;

namespace Quest.Toad.Controls.Wizard
{
	/// <summary>
	/// Hosts wizard pages and the Back, Next (Finish on the last page), Cancel and Help buttons.
	/// Pages decide where Next and Back lead through their CloseFromNext/CloseFromBack events, and
	/// Next and Back pass over disabled pages; going past the last page closes the form with OK,
	/// Cancel closes it with Cancel.
	/// </summary>
	public class Wizard : BaseUserControl
	{
		private readonly List<WizardPage> pages = new List<WizardPage>();
		private readonly PanelControl buttonPanel = new PanelControl();
		private readonly SimpleButton backButton = new SimpleButton();
		private readonly SimpleButton nextButton = new SimpleButton();
		private readonly SimpleButton cancelButton = new SimpleButton();
		private readonly SimpleButton helpButton = new SimpleButton();
		private int pageIndex = -1;
		private int startPageIndex;

		public Wizard()
		{
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.Height = 40;
			backButton.Text = Global.GetString(typeof(Wizard), "< &Back");
			cancelButton.Text = Global.GetString(typeof(Wizard), "Cancel");
			helpButton.Text = Global.GetString(typeof(Wizard), "&Help");
			foreach (SimpleButton button in new SimpleButton[] { helpButton, cancelButton, nextButton, backButton })
			{
				button.Width = 80;
				button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
				buttonPanel.Controls.Add(button);
			}
			buttonPanel.Resize += delegate { LayoutButtons(); };
			backButton.Click += delegate { Back(); };
			nextButton.Click += delegate { Next(); };
			cancelButton.Click += delegate { Close(DialogResult.Cancel); };
			helpButton.Click += delegate { if (Page != null) Page.OnShowHelp(this); };
			Controls.Add(buttonPanel);
			UpdateButtons();
		}

		public List<WizardPage> Pages
		{
			get { return pages; }
		}

		public int StartPageIndex
		{
			get { return startPageIndex; }
			set { startPageIndex = value; }
		}

		public int PageIndex
		{
			get { return pageIndex; }
			set { ShowPage(value, true); }
		}

		public WizardPage Page
		{
			get { return pageIndex >= 0 && pageIndex < pages.Count ? pages[pageIndex] : null; }
		}

		public bool NextEnabled
		{
			get { return nextButton.Enabled; }
			set { nextButton.Enabled = value; }
		}

		public bool BackEnabled
		{
			get { return backButton.Enabled; }
			set { backButton.Enabled = value; }
		}

		/// <summary>Shows the given page as if Next had led there.</summary>
		public void NextTo(WizardPage page)
		{
			ShowPage(pages.IndexOf(page), true);
		}

		/// <summary>Shows the given page as if Back had led there.</summary>
		public void BackTo(WizardPage page)
		{
			ShowPage(pages.IndexOf(page), false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (pageIndex < 0 && pages.Count > 0)
			{
				ShowPage(Math.Max(0, Math.Min(startPageIndex, pages.Count - 1)), true);
			}
		}

		private void Next()
		{
			if (Page == null)
			{
				return;
			}
			int index = Page.OnCloseFromNext(this);
			// Disabled pages are off the way (a wizard disables the pages its choices skip).
			while (index >= 0 && index < pages.Count && !pages[index].Enabled)
			{
				index++;
			}
			if (index >= pages.Count)
			{
				Close(DialogResult.OK);
			}
			else if (index >= 0)
			{
				ShowPage(index, true);
			}
		}

		private void Back()
		{
			if (Page == null)
			{
				return;
			}
			int index = Page.OnCloseFromBack(this);
			while (index >= 0 && index < pages.Count && !pages[index].Enabled)
			{
				index--;
			}
			if (index >= 0 && index < pages.Count)
			{
				ShowPage(index, false);
			}
		}

		private void Close(DialogResult result)
		{
			Form form = FindForm();
			if (form != null)
			{
				form.DialogResult = result;
			}
		}

		private void ShowPage(int index, bool forward)
		{
			if (index < 0 || index >= pages.Count)
			{
				return;
			}
			WizardPage old = Page;
			pageIndex = index;
			WizardPage page = pages[index];
			if (old != null && old != page)
			{
				old.Visible = false;
			}
			page.Dock = DockStyle.Fill;
			page.Visible = true;
			page.BringToFront();
			nextButton.Enabled = true;
			backButton.Enabled = index > startPageIndex;
			UpdateButtons();
			if (forward)
			{
				page.OnShowFromNext(this);
			}
			else
			{
				page.OnShowFromBack(this);
			}
			if (PageChanged != null && old != page)
			{
				PageChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raised after another page is shown (the automation tours track the page they are on).
		/// </summary>
		public event EventHandler PageChanged;

		private void UpdateButtons()
		{
			WizardPage page = Page;
			bool last = pageIndex == pages.Count - 1;
			nextButton.Text = page != null && page.UseNextButtonText ? page.NextButtonText
				: Global.GetString(typeof(Wizard), last ? "&Finish" : "&Next >");
			if (page != null && page.UseBackButtonText)
			{
				backButton.Text = page.BackButtonText;
			}
			if (page != null && page.UseCancelButtonText)
			{
				cancelButton.Text = page.CancelButtonText;
			}
			LayoutButtons();
		}

		private void LayoutButtons()
		{
			int x = buttonPanel.Width - 8;
			foreach (SimpleButton button in new SimpleButton[] { helpButton, cancelButton, nextButton, backButton })
			{
				x -= button.Width;
				button.Location = new System.Drawing.Point(x, 8);
				x -= button == nextButton ? 0 : 6;
			}
		}
	}
}
