using Quest.Toad.Util;
using Quest.VersionControl.Common;

namespace Quest.Toad.VersionControl
{
	/// <summary>A version control provider facility: its path names it in settings, its instance does the work.</summary>
	public sealed class ProviderFacility
	{
		private readonly Facility _facility;

		public ProviderFacility(Facility facility)
		{
			_facility = facility;
		}

		public string Path
		{
			get { return _facility.Path; }
		}

		public IVersionControlProvider Instance
		{
			get { return (IVersionControlProvider)_facility.Instance; }
		}
	}
}
