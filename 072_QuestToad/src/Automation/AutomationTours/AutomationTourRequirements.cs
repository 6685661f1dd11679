namespace Quest.Toad.Automation.AutomationTours {
	/// <summary>
	/// A class to store automation tour availabilty and description. This class is used internally
	/// by the tours to indicate why a particular panel can't be shown.
	/// </summary>
	public class AutomationTourRequirements {
		public string Description {
			get;			
			set;
		}

		public bool Available {
			get;			
			set;
		}

		/// <summary>
		/// Available false means the panel cannot be shown, and Description gives the reason.
		/// </summary>
		public AutomationTourRequirements(bool available, string description) {
			Available = available;
			Description = description;
		}
	}
}
