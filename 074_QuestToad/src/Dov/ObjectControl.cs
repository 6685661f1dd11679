using System;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;
using Quest.Toad.Controls;
using Quest.Toad.Trl;

namespace Quest.Toad.Dov
{
	/// <summary>
	/// The details of one database object: a tab (document window) for each of its detail views,
	/// docked by a dock manager hosted in the control.
	/// </summary>
	public class ObjectControl : Quest.Toad.Controls.BaseUserControl
	{
		private readonly DockManager manager = new DockManager();

		public ObjectControl()
		{
			manager.HostContainerControl = this;
		}

		public DockManager Manager
		{
			get { return manager; }
		}

		/// <summary>The object shown.</summary>
		public ITrl Trl { get; set; }

		/// <summary>The help file and topic of each tab.</summary>
		public HelpTopicProvider HelpProvider
		{
			get { return helpTopicProvider; }
		}

		/// <summary>The caption of the selected tab; null when none is.</summary>
		public string ActiveTabName
		{
			get { return manager.SelectedDocument == null ? null : manager.SelectedDocument.Text; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				manager.Dispose();
			base.Dispose(disposing);
		}
	}
}
