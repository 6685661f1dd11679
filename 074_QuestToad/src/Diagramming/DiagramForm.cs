/*
 * Document window that wraps an ErDiagramControl and forwards connection, zoom, navigation,
 * modification state and file work to it. Opening and saving record the file name on the document
 * after the control has done the work. Recovery saves and loads use the same file calls but leave
 * the name alone and mark the diagram modified. Adding the diagram to the project first asks for a
 * file when the document has none.
 */
using System.IO;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.DocumentRecovery;
using Quest.Toad.Gui;
using Quest.Toad.ProjectManager;
using Quest.Toad.Util;

namespace Quest.Toad.Diagramming
{
	/// <summary>
	/// The ER diagram document: an ER diagram on the document's connection, saved as .ter.
	/// </summary>
	public class DiagramForm : DocumentForm, IDocumentRecovery
	{
		private readonly ErDiagramControl diagram;

		public DiagramForm()
		{
			Caption = Global.GetString(typeof(DiagramForm), "ER Diagram");
			diagram = new ErDiagramControl();
			diagram.Dock = DockStyle.Fill;
			Controls.Add(diagram);
		}

		public override IConnection Connection
		{
			get { return base.Connection; }
			set
			{
				base.Connection = value;
				// Skipped while the diagram is still null, in which case the connection is set on
				// the base alone.
				if (diagram != null)
					diagram.Connection = base.Connection;
			}
		}

		public int Zoom
		{
			get { return diagram.Zoom; }
			set { diagram.Zoom = value; }
		}

		public void ToQueryBuilder()
		{
			diagram.ToQueryBuilder();
		}

		public void ToDataBrowser()
		{
			diagram.ToDataBrowser();
		}

		public override bool IsModified
		{
			get { return diagram.IsModified; }
		}

		public override bool CanSaveFile
		{
			get { return true; }
		}

		public override bool CanSaveFileAs
		{
			get { return true; }
		}

		public override string FilterForSave
		{
			get { return Global.GetString(typeof(DiagramForm), "Database Diagram (*.ter)|*.ter|All files (*.*)|*.*"); }
		}

		public override void DoFileOpen(string file)
		{
			diagram.DoFileOpen(file);
			FileName = file;
		}

		public override void DoFileSave(string file)
		{
			diagram.DoFileSave(file);
			FileName = file;
		}

		public string AutoRecoveryFileName { get; set; }

		public void SaveAutoRecoveryFile(string file)
		{
			diagram.DoFileSave(file);
			// The recovery copy is not the user's file, so the diagram is kept marked as modified.
			diagram.IsModified = true;
		}

		public void LoadAutoRecoveryFile(string file)
		{
			diagram.DoFileOpen(file);
			diagram.IsModified = true;
		}

		/// <summary>
		/// Adds the diagram to the project, saving it first when it has no file yet.
		/// </summary>
		public void SaveToProjectManager()
		{
			// If the dialog is cancelled, FileName stays empty and nothing is added below.
			if (string.IsNullOrEmpty(FileName))
			{
				using (SaveFileDialog dialog = new SaveFileDialog())
				{
					dialog.Title = Global.GetString(typeof(DiagramForm), "Enter name of file to be added to Project Manager");
					dialog.InitialDirectory = Global.Settings.FileOpenDirectory;
					dialog.Filter = FilterForSave;
					if (dialog.ShowDialog() == DialogResult.OK)
						DoFileSave(dialog.FileName);
				}
			}
			if (!string.IsNullOrEmpty(FileName))
				ProjectManagerControl.Add(FileName, "Diagrams");
		}
	}
}
