/*
 * Builds the security classes for browser tabs. In the analysts or clouds app modes it returns an
 * empty collection. Otherwise it adds one "Browser" class for each facility registered under
 * "Module/BrowserTab", typed as IObjectPaletteTab.
 */
using System.ComponentModel;

using Quest.Toad.Util;
using Quest.Toad.Db;
using Quest.Toad.Security;
using Quest.Toad.Map;


namespace Quest.Toad.DatabaseBrowser
{
	public sealed class ExtraTabSecurityProvider : ISecurityProvider
	{
		public SecurityClassCollection GetSecurityClasses(string facilityType, IConnection connection)
		{
			SecurityClassCollection classes = new SecurityClassCollection();

            if (MapValidation.IsAnalystsApp() || MapValidation.IsCloudsApp())
            {
                return classes;
            }

			foreach (Facility facility in FacilityFactory.GetFacilities("Module/BrowserTab"))
			{
				classes.Add(new SecurityClass("Browser", facility.Name,
					Global.GetString(this.GetType(), "{0} browser type", facility.Description),
					facility.Description,
					typeof(IObjectPaletteTab)));
			}

			return classes;
		}
	}
}
