using Quest.Toad.Util;

namespace Quest.Toad.VersionControl
{
	/// <summary>
	/// One choice of version control in the setup wizard: a provider facility and, for a
	/// provider with subtypes (command templates), one of them.
	/// </summary>
	public sealed class ProviderInfo
	{
		private readonly ProviderFacility _facility;
		private readonly string _subtypeId;
		private readonly string _displayName;

		public ProviderInfo(Facility facility, string subtypeId, string displayName)
		{
			_facility = new ProviderFacility(facility);
			_subtypeId = subtypeId;
			_displayName = displayName;
		}

		public ProviderFacility Facility
		{
			get { return _facility; }
		}

		public string SubtypeId
		{
			get { return _subtypeId; }
		}

		public override string ToString()
		{
			return _displayName;
		}
	}
}
