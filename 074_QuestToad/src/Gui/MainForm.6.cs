using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.ActionManagement;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Notification;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// The members of the main window that its other pieces call: the document list, file
	/// opening, connection notifications and the action extension point of the main window.
	/// </summary>
	public sealed partial class MainForm
	{
		private static readonly object connectionChangedEvent = new object();

		#region IActionExtensible, IActionConnection

		/// <summary>
		/// The main window takes the actions of the "Core" module, at its "Standard" point.
		/// </summary>
		string IActionExtensible.ModuleName
		{
			get { return "Core"; }
		}

		object IActionExtensible.Instance
		{
			get { return this; }
		}

		IUIInvocationPoint IActionExtensible.GetUIInvocationPoint(string ipName)
		{
			return ipName == "Standard" ? this : null;
		}

		/// <summary>
		/// The connection of the active document, else the current connection.
		/// </summary>
		public IConnection Connection
		{
			get
			{
				DocumentForm doc = ActiveDocument;
				if (doc != null && doc.Connection != null)
					return doc.Connection;
				return Global.CurrentConnection;
			}
		}

		public event ConnectionChangedEventHandler ConnectionChanged
		{
			add { Events.AddHandler(connectionChangedEvent, value); }
			remove { Events.RemoveHandler(connectionChangedEvent, value); }
		}

		#endregion

		#region IMainForm: documents

		/// <summary>
		/// Adds a document to the documents (and its group), shows it in a tab and activates it.
		/// </summary>
		public void AddDocument(DocumentForm form)
		{
			if (form == null) throw new ArgumentNullException("form");
			if (!documents.Contains(form))
			{
				documents.Add(form);
				DocumentGroupOrder(form.DocumentGroup).Add(form);
				form.Closed += new EventHandler(Document_Closed);
			}
			ActiveDocument = form;
		}

		private void Document_Closed(object sender, EventArgs e)
		{
			DocumentForm form = (DocumentForm)sender;
			form.Closed -= new EventHandler(Document_Closed);
			documents.Remove(form);
			documentHistory.Remove(form);
			DocumentGroupOrder(form.DocumentGroup).Remove(form);
		}

		/// <summary>
		/// Closes the document after asking to save it; false when the user cancels.
		/// </summary>
		public bool CloseDocument(DocumentForm document)
		{
			if (document == null || document.IsDisposed)
				return true;
			if (!document.CanClose)
				return false;
			MdiDocumentForm parent = document.Parent as MdiDocumentForm;
			if (parent != null)
			{
				// The wrapper's close must not ask again.
				parent.SetDocumentFormNull();
				parent.Close();
			}
			if (documents.Contains(document))
				Document_Closed(document, EventArgs.Empty);
			document.Dispose();
			FireDocumentChanged();
			return true;
		}

		/// <summary>
		/// The open document with this action guid, activated; null when none is open.
		/// </summary>
		public DocumentForm SelectDocumentByGuid(Guid guid)
		{
			foreach (DocumentForm doc in documents)
			{
				if (doc.Guid == guid && !doc.IsDisposed)
				{
					ActiveDocument = doc;
					return doc;
				}
			}
			return null;
		}

		public void OpenFile(string file)
		{
			OpenFile(file, null);
		}

		/// <summary>
		/// Opens the file in the editor its file association names, and adds it to the recent
		/// files.
		/// </summary>
		public void OpenFile(string file, PredefinedParameterCollection predefinedParameters)
		{
			IEditControlOpen editor = FileAssociations.CreateEditor(FileAssociations.GetAssociation(file));
			IDocumentParameters parameters = editor as IDocumentParameters;
			if (parameters != null && predefinedParameters != null)
				parameters.PredefinedParamerters = predefinedParameters;
			editor.DoFileOpen(file);
			DocumentForm doc = editor as DocumentForm;
			if (doc != null)
				AddDocument(doc);
			if (!Global.Settings.RecentFiles.Contains(file))
				Global.Settings.RecentFiles.Insert(0, file);
			while (Global.Settings.RecentFiles.Count > Math.Max(0, Global.Settings.MaxRecentFiles))
				Global.Settings.RecentFiles.RemoveAt(Global.Settings.RecentFiles.Count - 1);
		}

		/// <summary>
		/// Shows the document's caption on its tab and, for the active one, in the title bar.
		/// </summary>
		public void UpdateEditControlCaption(DocumentForm editControl)
		{
			MdiDocumentForm parent = editControl == null ? null : editControl.Parent as MdiDocumentForm;
			if (parent != null)
			{
				parent.Text = editControl.DocumentCaption();
				UpdateDocumentHeader(parent);
			}
			if (editControl == ActiveDocument)
				UpdateCurrentCaption(editControl);
		}

		#endregion

		#region IMainForm: background tasks

		public void AddBackgroundTask(BackgroundProcess process)
		{
			lock (backgroundTasks)
			{
				if (!backgroundTasks.Contains(process))
					backgroundTasks.Add(process);
			}
			OnBackgroundTasksChanged();
		}

		public void RemoveBackgroundTask(BackgroundProcess process)
		{
			lock (backgroundTasks)
				backgroundTasks.Remove(process);
			OnBackgroundTasksChanged();
		}

		private void OnBackgroundTasksChanged()
		{
			EventHandler handler = (EventHandler)Events[backgroundTasksChangedEvent];
			if (handler != null)
				handler(this, EventArgs.Empty);
		}

		#endregion

		#region IConnectionEventSink, IConnectionHierarchyEventSink

		public void ConnectionChangedHandler(object sender, ConnectionEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
			UpdateCommitRollBackActions();
			ConnectionChangedEventHandler handler = (ConnectionChangedEventHandler)Events[connectionChangedEvent];
			if (handler != null)
				handler(this, e);
		}

		public void ConnectionCreatedHandler(object sender, ConnectionEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
		}

		public void ConnectionClosingHandler(object sender, ConnectionClosingEventArgs e)
		{
		}

		public void ConnectionClosedHandler(object sender, ConnectionEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
			UpdateCommitRollBackActions();
		}

		public void ReleaseConnectionLocksHandler(object sender, ConnectionEventArgs e)
		{
		}

		public void ConnectionModifiedHandler(object sender, ConnectHierarchyEventArgs e)
		{
			UpdateCurrentConnectionItem(ActiveDocument);
		}

		#endregion
	}
}
