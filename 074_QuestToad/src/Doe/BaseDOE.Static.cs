using System;
using System.Windows.Forms;
using Quest.Toad.Doe.Base;

namespace Quest.Toad.Doe
{
	/// <summary>BaseDoeForm is identical to a DialogForm, but contain extra information and events</summary>
	public partial class BaseDoeForm
	{
		#region TopPanel

		private Control topParent;
		#endregion

		#region Group Execution

		/// <summary>
		/// Convenience method for showing or hiding a page such as the Advanced Parameters page that, if shown, has its own help file and help topic ID.
		/// </summary>
		/// <param name="value">Set to true to add the page, false to hide it, or null to remove it</param>
		/// <param name="sHelpFileName">If the page is to be added, use this help file name</param>
		/// <param name="sHelpTopicId">If the page is to be added, use this help topic ID</param>
		/// <param name="bnShowPage">Reference to the storage, where actual value is stored</param>
		/// <param name="tDoePage">Reference to needed DOE page</param>
		/// <typeparam name="T">The Type to use that is a DoePageControl and has a default constructor</typeparam>
		/// <returns>Indicates the DOE page was created or removed</returns>
		protected Nullable<bool> ShowOrHidePage<T>(Nullable<bool> value, string sHelpFileName, string sHelpTopicId, ref Nullable<bool> bnShowPage, ref T tDoePage)
				where T : DoePageControl, new()
		{
			Nullable<bool> bnRetVal = null;
			if ((!value.HasValue && bnShowPage.HasValue) || (value.HasValue && value.Value != bnShowPage.GetValueOrDefault()))
			{
				if (!value.HasValue)
				{
					if (tDoePage != null)
					{
						bnRetVal = false;
						tDoePage.Dispose();
						tDoePage = default(T);		
					}
				}
				else if (tDoePage == null)
				{
					if ((bnShowPage == null) || (bnShowPage.Value))
					{
						bnRetVal = true;
						// A created page starts visible and is added to Pages, after any pages
						// that are already there.
						tDoePage = this.CreateAndAddPage<T>(false, sHelpFileName, sHelpTopicId);
					}
				}
				else 
				{	// (tDoePage != null)
					tDoePage.ShowPage = value.Value;
				}
				bnShowPage = value;
			}
			return bnRetVal;
		}
		/// <summary>
		/// Convenience method for creating and adding a page such as the Advanced Parameters page that has its own help file and help topic ID.
		/// </summary>
		/// <param name="bHidden">true to create the page hidden</param>
		/// <param name="sHelpFileName">If the page is to be added, use this help file name</param>
		/// <param name="sHelpTopicId">If the page is to be added, use this help topic ID</param>
		/// <typeparam name="T">The Type to use that is a DoePageControl and has a default constructor</typeparam>
		protected T CreateAndAddPage<T>(bool bHidden, string sHelpFileName, string sHelpTopicId)
				where T : DoePageControl, new()
		{
			T aDoePage = new T();
			aDoePage.Parent = this;
			aDoePage.ShowPage = !bHidden;
			if (!string.IsNullOrEmpty(sHelpFileName) && !string.IsNullOrEmpty(sHelpTopicId))
			{
				this.helpTopicProvider.SetHelpFile(aDoePage, sHelpFileName);
				this.helpTopicProvider.SetHelpTopic(aDoePage, sHelpTopicId);
			}
			this.Pages.Add(aDoePage);
			return aDoePage;
		}
		/// <summary>
		/// Show Or Hide (make visible or invisible) part of group execution parameter page
		/// </summary>
		/// <param name="parts">What part of group execution parameters page to control</param>
		/// <param name="bShow"><c>true</c> to show the part, <c>false</c> to hide it</param>
		/// <returns><c>true</c>, if part of page showed or hided, <c>false</c> - otherwise</returns>
		public bool ShowOrHidePartOfGroupExecutionPage(GroupExecutionPageControl.Parts parts, bool bShow)
		{
			// The group execution page must already exist.
			return groupExecutionPageControl.ShowOrHidePart (parts, bShow);
		}
		#endregion
	}
}
