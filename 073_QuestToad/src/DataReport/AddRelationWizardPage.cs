using System.Data;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraReports.Design;
using Quest.Toad.Util;

namespace Quest.Toad.DataReport
{
	/// <summary>
	/// The report wizard's page that relates the tables of the report's data set (master and
	/// detail), after their queries were entered.
	/// </summary>
	public sealed class AddRelationWizardPage : InteriorWizardPage
	{
		private readonly XRWizardRunnerBase wizardRunner;
		private readonly RelationDefinitionControl relationControl = new RelationDefinitionControl();

		public AddRelationWizardPage(XRWizardRunnerBase wizard)
		{
			wizardRunner = wizard;
			titleLabel.Text = Global.GetString(typeof(AddRelationWizardPage), "Define relations");
			subtitleLabel.Text = Global.GetString(typeof(AddRelationWizardPage), "Relate the tables of your report as master and detail.");
			relationControl.Dock = DockStyle.Fill;
			Controls.Add(relationControl);
			relationControl.BringToFront();
		}

		protected override bool OnSetActive()
		{
			relationControl.DataSet = wizardRunner.Report.DataSource as DataSet;
			return base.OnSetActive();
		}

		protected override string OnWizardNext()
		{
			relationControl.Apply();
			return base.OnWizardNext();
		}
	}
}
