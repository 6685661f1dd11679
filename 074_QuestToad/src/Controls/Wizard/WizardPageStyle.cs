namespace Quest.Toad.Controls.Wizard
{
	/// <summary>
	/// Layout of a wizard page: the welcome and completion pages have no header band.
	/// </summary>
	public enum WizardPageStyle
	{
		Interior,
		InteriorNoHeader,
		Welcome,
		Complete
	}
}
