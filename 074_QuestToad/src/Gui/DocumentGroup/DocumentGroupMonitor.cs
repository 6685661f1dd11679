using System.Collections.Generic;
using Quest.Toad.Notification;
using Quest.Toad.ProjectManager;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.DocumentGroup
{
	/// <summary>
	/// Follows the document group (overview, understand, query, report, automate) the user works
	/// in: a switch is announced to the subscribers, and only documents of that group, or of no
	/// group, are shown. While disabled, switches are ignored.
	/// </summary>
	public sealed class DocumentGroupMonitor
	{
		private static readonly DocumentGroupMonitor instance = new DocumentGroupMonitor();
		private DocumentGroupEnum currentGroup = DocumentGroupEnum.None;
		private bool disabled;

		public static DocumentGroupMonitor Instance
		{
			get { return instance; }
		}

		public bool Disabled
		{
			get { return disabled; }
			set { disabled = value; }
		}

		public DocumentGroupEnum CurrentGroup
		{
			get { return currentGroup; }
		}

		public void Notify(DocumentGroupEnum group)
		{
			if (disabled || group == DocumentGroupEnum.Unknown)
				return;
			currentGroup = DocumentsOf(group);
			NotificationManager.DocumentGroupChanged(this, new DocumentGroupChangedEventArgs(currentGroup));
		}

		public static bool IsEligibleDocument(DocumentForm doc)
		{
			DocumentGroupEnum group = instance.currentGroup;
			return instance.disabled || group == DocumentGroupEnum.None || doc.DocumentGroup == DocumentGroupEnum.None
				|| DocumentsOf(doc.DocumentGroup) == group;
		}

		/// <summary>
		/// Brings the last document of the group to the front.
		/// </summary>
		public static void OpenFormForGroup(DocumentGroupEnum group)
		{
			List<DocumentForm> documents = Global.MainForm.DocumentGroupOrder(DocumentsOf(group));
			if (documents.Count > 0)
				Global.MainForm.ActiveDocument = documents[documents.Count - 1];
		}

		/// <summary>
		/// Lists an automatically saved file in the project manager, in the folder of that name.
		/// </summary>
		public static void AddFileToProjectManager(string file, string folder)
		{
			ProjectContents.AddFile(file, folder);
		}

		/// <summary>
		/// The group of documents that a group button stands for.
		/// </summary>
		private static DocumentGroupEnum DocumentsOf(DocumentGroupEnum group)
		{
			switch (group)
			{
				case DocumentGroupEnum.OverviewGroup:
					return DocumentGroupEnum.Overview;
				case DocumentGroupEnum.UnderstandGroup:
					return DocumentGroupEnum.Understand;
				case DocumentGroupEnum.QueryGroup:
					return DocumentGroupEnum.Query;
				case DocumentGroupEnum.ReportGroup:
					return DocumentGroupEnum.Report;
				case DocumentGroupEnum.AutomateGroup:
					return DocumentGroupEnum.Automation;
			}
			return group;
		}
	}
}
