using System;
using System.Drawing;
using Microsoft.SharePoint.Client;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.SharePoint
{
	/// <summary>
	/// Reads the lists of the configured SharePoint site.
	/// </summary>
	public class SharePointListLoader
	{
		/// <summary>The site's lists; null, after telling the user why, when none can be read.</summary>
		public ListCollection GetAllLists()
		{
			string site = SharePointSettings.Instance.Server;
			if (string.IsNullOrEmpty(site))
				return null;
			try
			{
				ClientContext clientContext = SharePointUtil.GetClientContext(site);
				ListCollection lists = clientContext.Web.Lists;
				clientContext.Load(lists);
				clientContext.ExecuteQuery();
				return lists;
			}
			catch (Exception e)
			{
				ConfirmationForm.Show(SystemIcons.Error, Global.GetString(typeof(SharePointListLoader), "The lists of {0} could not be read: {1}", site, e.Message));
				return null;
			}
		}
	}
}
