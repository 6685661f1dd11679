using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Quest.Toad.Processing;
using Quest.Toad.Trl;
using Quest.Toad.Util;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// Covers an object editor's pages while objects it edits are locked by other editors, and
	/// names them.
	/// </summary>
	public class LockedObjectControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly Label label = new Label();
		private Dictionary<ITrl, BackgroundProcess> backgroundProcesses;

		public LockedObjectControl()
		{
			label.Dock = DockStyle.Fill;
			label.TextAlign = ContentAlignment.MiddleCenter;
			Controls.Add(label);
		}

		/// <summary>The waits for the locked objects.</summary>
		public Dictionary<ITrl, BackgroundProcess> BackgroundProcesses
		{
			get { return backgroundProcesses; }
			set
			{
				backgroundProcesses = value;
				StringBuilder text = new StringBuilder(Global.GetString(typeof(LockedObjectControl), "Open in another editor:"));
				foreach (ITrl trl in value.Keys)
					text.AppendLine().Append(TrlScheme.ObjectName(trl));
				label.Text = text.ToString();
			}
		}
	}
}
