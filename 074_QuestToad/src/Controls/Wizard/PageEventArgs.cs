using System;
using System.Collections.Generic;

namespace Quest.Toad.Controls.Wizard
{
	/// <summary>
	/// The page a wizard is about to show; a handler may change it (by index or by page).
	/// </summary>
	public class PageEventArgs : EventArgs
	{
		private readonly IList<WizardPage> pages;

		public PageEventArgs(int pageIndex, IList<WizardPage> pages)
		{
			this.PageIndex = pageIndex;
			this.pages = pages;
		}

		public int PageIndex { get; set; }

		public WizardPage Page
		{
			get { return PageIndex >= 0 && PageIndex < pages.Count ? pages[PageIndex] : null; }
			set { PageIndex = pages.IndexOf(value); }
		}
	}
}
