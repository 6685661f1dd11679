using Quest.Toad.Util;

namespace Quest.Toad.Publishing {
	/// <summary>
	/// The PublishingEngineFactory creates the publishing engine.
	/// </summary>
	public static class PublishingEngineFactory {
		#region Methods

		/// <summary>
		/// Returns the first registered facility for the publishing path, or null if none is
		/// registered.
		/// </summary>
		private static Facility GetFacility() {
			foreach (Facility f in FacilityFactory.GetFacilities("Database/Publishing")) {
				return f;
			}
			return null;
		}
		/// <summary>
		/// Does toad have the publishing engine.
		/// </summary>
		/// <value><c>true</c> if toad has the publishing engine; otherwise, <c>false</c>.</value>
		public static bool HasPublishingEngine {
			get { return GetFacility() != null; }
		}

		/// <summary>
		/// CreatePublishingEngine is responsible publishing the engine.
		/// </summary>
		/// <returns>System will return  publishing engine.</returns>
		public static IPublishingEngine CreatePublishingEngine() {
			Facility facility = GetFacility();
			return (IPublishingEngine)facility.Instance;
		}
		#endregion

	}
}
