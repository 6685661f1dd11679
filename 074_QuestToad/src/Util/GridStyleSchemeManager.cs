/*
 * Applies named DevExpress grid appearance schemes to grid views. The scheme definitions are
 * loaded once from the appearances XML file in the styles directory, and that one instance serves
 * every later call.
 */
using System.Windows.Forms;
using System.IO;
using System.Resources;
using DevExpress.XtraGrid.Design;

using Quest.Toad.Db;
using Quest.Toad.Settings;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.DatabaseBrowser;
using Settings = Quest.Toad.Settings.CoordinatedSettings;
using Ionic.Zip;

namespace Quest.Toad.Util
{
	static public class GridStyleSchemeManager
	{
		private static XAppearances gridAppearances;
		public static XAppearances GridAppearances
		{
			get
			{
				// Created on first use; later calls reuse the same instance.
				if( gridAppearances == null )
				{
					gridAppearances = new XAppearances( Path.Combine( Global.StylesDirectory, "DevExpress.XtraGrid.Appearances.xml" ) );
				}

				return gridAppearances;
			}
		}

		static public void ApplyStyle( string style, DevExpress.XtraGrid.Views.Base.BaseView baseView )
		{
			GridAppearances.LoadScheme(style, baseView);
		}
	}
}
