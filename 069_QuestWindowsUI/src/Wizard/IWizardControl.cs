using System;
using System.Drawing;

namespace Quest.Windows.UI.Wizard
{
	/// <summary>
	/// A wizard step as WizardForm drives it: its names and banner texts, validation, and the
	/// selection calls made when the form switches steps.
	/// </summary>
	public interface IWizardControl
	{
		string StepName { get; set; }
		string Caption { get; set; }
		string BannerCaption { get; set; }
		string BannerText { get; set; }
		string HelpPageName { get; set; }
		Image TopBanner { get; set; }
		IWizardForm WizardForm { get; set; }

		bool Changed { get; }
		bool Enabled { get; set; }
		bool Visible { get; set; }
		bool HasBanner { get; }
		bool OwnerDraw { get; }
		OwnerDrawMode OwnerDrawMode { get; }
		bool NoFocus { get; }

		bool IsValid();
		bool IsValid(ValidationMode mode);
		void SetFocus();

		void OnFirstSelect();
		void OnSelecting(WizardControlEventArgs args);
		void OnSelected(WizardControlEventArgs args);
		void OnDeselecting(WizardControlEventArgs args);
		void OnDeselected(WizardControlEventArgs args);

		/// <summary>
		/// Raised when the step's state changes; WizardForm then refreshes its buttons and links.
		/// </summary>
		event WizardControlEventHandler StateChanged;
		event WizardControlEventHandler StateChangedInternal;
	}
}
