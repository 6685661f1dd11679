namespace Quest.Toad.Controls.Wizard
{
	/// <summary>
	/// The wizard's texts (WizardResources.resx).
	/// </summary>
	internal class WizardResources
	{
	}
}
