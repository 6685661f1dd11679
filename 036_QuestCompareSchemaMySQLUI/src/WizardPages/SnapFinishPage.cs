namespace Quest.Compare.Schema.MySQL.UI.WizardPages
{
	/// <summary>
	/// Closing page of the snapshot wizard; it adds only a name and a default size to the base
	/// Finish page, whose title, text and picture the wizard sets.
	/// </summary>
	public class SnapFinishPage : Quest.Windows.UI.Wizard.Controls.Finish
	{
		public SnapFinishPage() : base()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.Name = "SnapFinishPage";
			this.Size = new System.Drawing.Size(416, 224);
		}
	}
}
