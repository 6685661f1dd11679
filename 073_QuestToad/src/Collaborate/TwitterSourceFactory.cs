/*
 * Supplies the Twitter collaboration source only when both the stored secret and token are
 * non-empty; otherwise it returns an empty list.
 */
namespace Quest.Toad.Collaborate
{
	using System.Collections.Generic;
	
	public class TwitterSourceFactory : InformationSourceFactory
	{
		public override List<IInformationSource> GetInformationSources(CollaborateControl control)
		{
			List<IInformationSource> sources = new List<IInformationSource>();
			// Both credentials must be present; a missing one yields no source rather than a
			// failing one.
			if (!string.IsNullOrEmpty(CollaborateSettings.Instance.TwitterSecret) && !string.IsNullOrEmpty(CollaborateSettings.Instance.TwitterToken))
			{
				sources.Add(new TwitterSource(control));
			}
			return sources;
		}
	} // Class TwitterSourceFactory
} // Namespace
