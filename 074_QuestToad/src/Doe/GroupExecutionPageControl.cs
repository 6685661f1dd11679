using System;
using System.Windows.Forms;
using Quest.Toad.Doe.Base;
using Quest.Toad.Grouping;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The page of an object editor that runs its script on the connections and databases
	/// checked in a group execution tree, instead of on the editor's own connection.
	/// </summary>
	public class GroupExecutionPageControl : DoePageControl
	{
		/// <summary>Parts of the page that an editor may hide.</summary>
		[Flags]
		public enum Parts
		{
			None = 0,
			DatabasesButton = 1,
			MergeResultSetsButton = 2,
			ProviderSelection = 4
		}

		private readonly GroupExecutionControl groupExecutionControl = new GroupExecutionControl();
		private readonly GroupExecuteEngine engine = new GroupExecuteEngine();

		public GroupExecutionPageControl()
		{
			groupExecutionControl.Dock = DockStyle.Fill;
			Controls.Add(groupExecutionControl);
			groupExecutionControl.BringToFront();
		}

		public GroupExecuteEngine ExecuteEngine
		{
			get { return engine; }
		}

		/// <summary>True when group execution is switched on in the page.</summary>
		public bool GroupExecuteEnabled
		{
			get { return groupExecutionControl.GroupExecuteEnabled; }
			set { groupExecutionControl.GroupExecuteEnabled = value; }
		}

		/// <summary>Starts the script on every selected target; the number of targets.</summary>
		public int BackgroundExecuteScript(string script)
		{
			return engine.BackgroundExecuteScript(script, groupExecutionControl.GetSelectedTargets());
		}

		public void Cancel()
		{
			engine.Cancel();
		}

		/// <summary>
		/// Hides parts of the page; the page offers no way to show them again, so showing is
		/// refused (false).
		/// </summary>
		public bool ShowOrHidePart(Parts parts, bool show)
		{
			if (show)
				return false;
			if ((parts & Parts.DatabasesButton) != 0)
				groupExecutionControl.HideDatabasesButton();
			if ((parts & Parts.MergeResultSetsButton) != 0)
				groupExecutionControl.HideMergeResultSetsButton();
			if ((parts & Parts.ProviderSelection) != 0)
				groupExecutionControl.HideProviderSelection();
			return true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				engine.Dispose();
			base.Dispose(disposing);
		}
	}
}
