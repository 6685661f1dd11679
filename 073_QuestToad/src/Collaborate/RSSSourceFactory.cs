using System.Collections.Generic;
using Quest.Toad.Util;
using Quest.Toad.WebBrowser;

namespace Quest.Toad.Collaborate
{
    /// <summary>
    /// Creates the InformationSource instances for RSS feeds
    /// </summary>
    public class RSSSourceFactory : InformationSourceFactory
    {
        /// <summary>
        /// Creates the InformationSource instances from RSS feeds in the config file, 
        /// if the feed has a valid link.
        /// </summary>
        /// <param name="control">CollaborateControl parent</param>
        /// <returns>List of InformationSources</returns>
        public override List<IInformationSource> GetInformationSources(CollaborateControl control)
        {
            // Returns an empty list when no configured feed qualifies.
            List<IInformationSource> result = new List<IInformationSource>();

            foreach (CollaborateSettings.RSSSourceSetting setting in CollaborateSettings.Instance.RssFeeds)
            {
                // A feed is kept when its link is already resolved or resolves through
                // ToadResolver. Other feeds are dropped without notice.
                if (ToadResolver.IsResolvedLink(setting.RSSLink) ||
                    ToadResolver.IsResolvedLink(ToadResolver.ResolveLink(setting.RSSLink)))
                {
                    result.Add(new RSSSource(setting));
                }
            }

            return result;
        }
    }
}
