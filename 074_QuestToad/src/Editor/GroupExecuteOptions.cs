using System;

namespace Quest.Toad.Editor
{
	/// <summary>
	/// The group execution targets of an editor, kept in its file (ToadEditorFormat) so they
	/// come back when the file is opened.
	/// </summary>
	[Serializable]
	public sealed class GroupExecuteOptions
	{
		private readonly string selectedTargets;

		public GroupExecuteOptions(string selectedTargets)
		{
			this.selectedTargets = selectedTargets;
		}

		/// <summary>The chosen connections and databases, as GroupExecutionControl writes them.</summary>
		public string SelectedTargets
		{
			get { return selectedTargets; }
		}
	}
}
