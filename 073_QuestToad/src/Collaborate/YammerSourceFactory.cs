/*
 * Supplies the Yammer collaboration source only when both the stored secret and token are
 * non-empty; otherwise it returns an empty list.
 */
namespace Quest.Toad.Collaborate
{
	using System.Collections.Generic;
	
	public class YammerSourceFactory : InformationSourceFactory
	{
		public override List<IInformationSource> GetInformationSources(CollaborateControl control)
		{
			List<IInformationSource> sources = new List<IInformationSource>();
			// Both credentials must be present; a missing one yields no source rather than a
			// failing one.
			if (!string.IsNullOrEmpty(CollaborateSettings.Instance.YammerSecret) && !string.IsNullOrEmpty(CollaborateSettings.Instance.YammerToken))
			{
				sources.Add(new YammerSource(control));
			}
			return sources;
		}
	} // Class YammerSourceFactory
} // Namespace
