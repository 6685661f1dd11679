/*
 * Menu handlers for the database browser: each action receives a sender and the selected ITrl
 * objects, and each Idle method sets its bar item's enabled state (and sometimes its caption) from
 * the trls of the item's UIInvocationPoint. Every SQL action goes through GenerateSql, which
 * builds text per object and hands it to SendSqlTo; the sender's type picks the target: an
 * ISqlDocument, a StringBuilder that is later saved to a file, or else the clipboard. CREATE
 * scripts may need sources prepared asynchronously, so GenerateSql counts pending objects and
 * fires an optional completion callback once the text has been sent. Note actions read and write
 * note XML per object location, either through ITrlExtraNotes or the persistent cache's Notes
 * dimension.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.SyntaxEditor;
using Quest.PersistentCache;
using Quest.Toad.ActionManagement;
using Quest.Toad.Db;
using Quest.Toad.Debugger;
using Quest.Toad.Editor;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Formatting;
using Quest.Toad.Map;
using Quest.Toad.Notification;
using Quest.Toad.ProjectManager;
using Quest.Toad.Trl;
using Quest.Toad.Util;
using Quest.Toad.Util.Extensions;
using Quest.Toad.QueryBuilder;
using Quest.Toad.VirtualViews.ToadView;
using DevExpress.XtraBars;

namespace Quest.Toad.DatabaseBrowser
{
	public static class BrowserCallbackActions
	{
		/// <summary>
		/// Starting capacity for the StringBuilders used here; it sets only the initial allocation,
		/// and scripts longer than this still grow the builder.
		/// </summary>
		private const int INITIAL_SIZE = 2000;

		public static void SendToSqlEditorAsScript(object sender, ITrl[] trls)
		{
			// In the analysts app this action produces SELECT statements; otherwise it produces
			// CREATE scripts. Both variants open a new SQL document.
			if (MapValidation.IsAnalystsApp())
				GenerateSelectStatementToEditor(sender, trls);
			else
				GenerateCreateStatementToEditor(sender, trls);
		}

		public static void GenerateSelectStatementToEditor(object sender, ITrl[] trls)
		{
			// The new document is passed as the sender, so SendSqlTo delivers the text through its
			// ReceiveSql. The action's own sender is not used.
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Select);
		}

		public static void GenerateSelectStatement(object sender, ITrl[] trls)
		{
			// The caller's sender is passed through. Unless it is an ISqlDocument or a
			// StringBuilder, SendSqlTo copies the result to the clipboard.
			GenerateSql(sender, trls, GenerateSqlType.Select);
		}

		public static void GenerateSelectStatementToFile(object sender, ITrl[] trls)
		{
			var sb = new StringBuilder(INITIAL_SIZE);
			// Passing sb as the sender makes SendSqlTo append the finished, possibly formatted
			// text to it instead of opening an editor or using the clipboard.
			GenerateSql(sb, trls, GenerateSqlType.Select);
			SaveScriptToFile(sb.ToString());
		}

		public static void SetObjectNote(object sender, ITrl[] trls)
		{
			using (NotesForm frm = new NotesForm())
			{
				if (trls != null)
				{
					// The mouse position is captured before the loop. Y is later moved so that the
					// form is vertically centred on the cursor for objects with their own note
					// support.
					Point location = Control.MousePosition;
					int X = location.X;
					location = Control.MousePosition;
					int Y = location.Y;
					// Objects that manage their own notes keep overwriting the form's caption,
					// path and XML, so the last such object wins. The first object with a cached
					// note ends the search.
					foreach (ITrl trl in trls)
					{
						var trlExtraNotes = trl as ITrlExtraNotes;
						if (trlExtraNotes != null && trlExtraNotes.NotesSupported)
						{
							frm.SwitchToNormalWindow();
							frm.SetCaption(trlExtraNotes.NotesDescription(trl));
							location = Control.MousePosition;
							// Centres the form vertically on the cursor. Example: cursor Y 500 and
							// form height 300 give Y = 350.
							Y = location.Y - frm.Height/2;
							frm.TrlPath = Global.PrepareForSelectParameter(trl.Location);
							frm.Xml = NotesForm.CreateXml(trlExtraNotes.Read());
						}
						else if (PersistentCache.PersistentCache.Contains(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.Notes))
						{
							frm.TrlPath = Global.PrepareForSelectParameter(trl.Location);
							frm.Xml = PersistentCache.PersistentCache.GetValue(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.Notes);
							break;
						}
					}
					frm.Location = new Point(X, Y);
					frm.Focus();
				}
				frm.Location = new Point(Control.MousePosition.X, Control.MousePosition.Y);
				// Nothing is saved unless the dialog returns OK and there are objects to save to.
				// All selected objects receive the same note, not only the one whose note was
				// shown.
				if (frm.ShowDialog() == DialogResult.OK && trls != null)
				{
					string xml = frm.Xml;
					foreach (ITrl trl1 in trls)
					{
						// Objects with their own note storage receive the plain Note text. All
						// other objects keep the XML in the persistent cache, keyed by their
						// prepared location.
						if (trl1 is ITrlExtraNotes)
						{
							var trlExtraNotes = (ITrlExtraNotes)trl1;
							trlExtraNotes.Write(frm.Note);
						}
						else if (string.IsNullOrEmpty(xml))
							PersistentCache.PersistentCache.Delete(Global.PrepareForSelectParameter(trl1.Location), DimensionTypes.Notes);
						else
							PersistentCache.PersistentCache.InsertUpdate(Global.PrepareForSelectParameter(trl1.Location), DimensionTypes.Notes, xml);
						// Each object is reported as Modified, whether or not its note actually
						// changed.
						NotificationManager.DBObjectAlert(sender, trl1, ObjectActivity.Modified);
					}
				}
			}
		}

		public static void SetObjectNoteIdle(BarItem item)
		{
			// When GetDataTrls returns null, the item's Enabled and Caption are left as they are.
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			if (trls != null)
			{
				item.Enabled = true;
				// Only the first selected object decides the caption. The caption always ends in
				// an ellipsis, because the action opens a dialog. Example: "Edit Note" becomes
				// "Edit Note...", while "Edit Note..." is kept unchanged.
				var trlExtraNotes = trls[0] as ITrlExtraNotes;
				if (trlExtraNotes != null && trlExtraNotes.NotesSupported)
				{
					if (trlExtraNotes.NotesMenuCaption.EndsWith("..."))
						item.Caption = trlExtraNotes.NotesMenuCaption;
					else
						item.Caption = string.Format("{0}...",trlExtraNotes.NotesMenuCaption);
				}
			}
		}

		public static void RemoveObjectNote(object sender, ITrl[] trls)
		{
			if (trls != null)
			{
				// The message is pluralised by inserting "s" when more than one object is
				// selected. The deletion only runs if the user answers Yes.
				if (ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.ConfirmationButtons.YesNo, Global.GetString(typeof (BrowserCallbackActions), "Delete Notes", new object[0]), Global.GetString(typeof (BrowserCallbackActions), "Delete the notes associated with the current object{0}.", trls.Length > 1 ? "s" : "")) == DialogResult.Yes)
				{
					foreach (ITrl trl in trls)
					{
						// Only notes in the persistent cache are removed here; notes held by
						// ITrlExtraNotes objects are not touched. Objects with no cached note
						// produce no notification.
						if (PersistentCache.PersistentCache.Contains(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.Notes))
						{
							PersistentCache.PersistentCache.Delete(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.Notes);
							NotificationManager.DBObjectAlert(sender, trl, ObjectActivity.Modified);
						}
					}
				}
			}
		}

		public static void RemoveObjectNoteIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			// The item is enabled when at least one selected object has a cached note. If the
			// selection is null, the item keeps its previous state.
			if (trls != null)
			{
				bool bHasNote = false;
				foreach (ITrl trl in trls)
				{
					if (PersistentCache.PersistentCache.Contains(Global.PrepareForSelectParameter(trl.Location), DimensionTypes.Notes))
					{
						bHasNote = true;
						break;
					}
				}
				item.Enabled = bHasNote;
			}
		}

		/// <summary>
		/// Asks the user for a target file and writes the script with the editor's configured
		/// encoding. If the dialog is cancelled, nothing is written.
		/// </summary>
		private static void SaveScriptToFile(string script)
		{
			SaveFileDialog sfd = new SaveFileDialog();
			sfd.DefaultExt = "sql";
			sfd.Filter = "SQL scripts (*.sql)|*.sql|txt files (*.txt)|*.txt|All files (*.*)|*.*";
			DialogResult result = sfd.ShowDialog();
			if (result == DialogResult.OK)
			{
				StreamWriter sw = new StreamWriter(sfd.FileName, false, EditorSettings.Instance.Encoding);
				if (sw != null)
				{
					// The script is assumed to contain CRLF line breaks. These are converted to
					// the editor's line-end style: lone CR for CarriageReturn, lone LF for
					// Newline, and unchanged for any other style.
					switch ((LineTerminator)EditorSettings.Instance.LineEndStyle)
					{
						case LineTerminator.CarriageReturn:
							sw.Write(script.Replace("\r\n", "\r"));
							break;
						case LineTerminator.Newline:
							sw.Write(script.Replace("\r\n", "\n"));
							break;
						default:
							sw.Write(script);
							break;
					}
					sw.Close();
				}
			}
			sfd.Dispose();
		}

		/// <summary>
		/// Writes to the given path without asking. It overwrites any existing file (append is
		/// false) and applies the same encoding and line-end conversion as the dialog overload.
		/// </summary>
		private static void SaveScriptToFile(string script, string file)
		{
			StreamWriter sw = new StreamWriter(file, false, EditorSettings.Instance.Encoding);
			if (sw != null)
			{
				switch ((LineTerminator)EditorSettings.Instance.LineEndStyle)
				{
					case LineTerminator.CarriageReturn:
						sw.Write(script.Replace("\r\n", "\r"));
						break;
					case LineTerminator.Newline:
						sw.Write(script.Replace("\r\n", "\n"));
						break;
					default:
						sw.Write(script);
						break;
				}
				sw.Close();
			}
		}

		public static void GenerateInsertStatement(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Insert);
		}

		public static void GenerateInsertStatementToEditor(object sender, ITrl[] trls)
		{
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Insert);
		}

		public static void GenerateInsertStatementToFile(object sender, ITrl[] trls)
		{
			var sb = new StringBuilder(INITIAL_SIZE);
			GenerateSql(sb, trls, GenerateSqlType.Insert);
			SaveScriptToFile(sb.ToString());
		}

		public static void GenerateInsertStatementIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			// Returns with the item unchanged when the selection is null. An empty selection
			// disables the item.
			if (trls != null)
			{
				bool enable = false;
				// The item is enabled only if every selected object is on a writable connection.
				// The first read-only connection disables it and stops the scan. An object with no
				// connection counts as writable.
				foreach (ITrl trl in trls)
				{
					if (trl.Connection != null && trl.Connection.Capabilities.ReadOnly)
					{
						enable = false;
						break;
					}
					else
						enable = true;
				}
				item.Enabled = enable;
			}
		}

		public static void GenerateUpdateStatement(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Update);
		}

		public static void GenerateUpdateStatementToEditor(object sender, ITrl[] trls)
		{
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Update);
		}

		public static void GenerateUpdateStatementToFile(object sender, ITrl[] trls)
		{
			var sb = new StringBuilder(INITIAL_SIZE);
			GenerateSql(sb, trls, GenerateSqlType.Update);
			SaveScriptToFile(sb.ToString());
		}

		public static void GenerateUpdateStatementIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			// Same rule as for INSERT: the item is disabled if any selected object's connection is
			// read-only.
			if (trls != null)
			{
				bool enable = false;
				foreach (ITrl trl in trls)
				{
					if (trl.Connection != null && trl.Connection.Capabilities.ReadOnly)
					{
						enable = false;
						break;
					}
					else
						enable = true;
				}
				item.Enabled = enable;
			}
		}

		public static void GenerateDeleteStatement(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Delete);
		}

		public static void GenerateDeleteStatementToEditor(object sender, ITrl[] trls)
		{
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Delete);
		}

		public static void GenerateDeleteStatementToFile(object sender, ITrl[] trls)
		{
			var sb = new StringBuilder(INITIAL_SIZE);
			GenerateSql(sb, trls, GenerateSqlType.Delete);
			SaveScriptToFile(sb.ToString());
		}

		public static void GenerateDeleteStatementIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			// Same rule as for INSERT: the item is disabled if any selected object's connection is
			// read-only.
			if (trls != null)
			{
				bool enable = false;
				foreach (ITrl trl in trls)
				{
					if (trl.Connection != null && trl.Connection.Capabilities.ReadOnly)
					{
						enable = false;
						break;
					}
					else
						enable = true;
				}
				item.Enabled = enable;
			}
		}

		public static void GenerateCreateStatement(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Create);
		}

		public static void GenerateCreateStatementIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			if (trls != null)
			{
				bool enable = false;
				// Only objects that implement ITrlSource are considered; others are ignored. The
				// item is enabled when at least one source object exists and none of them is on a
				// read-only connection.
				foreach (ITrl trl in trls)
				{
					if (trl is ITrlSource)
					{
						if (trl.Connection != null && trl.Connection.Capabilities.ReadOnly)
						{
							enable = false;
							break;
						}
						else
							enable = true;
					}
				}
				item.Enabled = enable;
			}
		}

		public static void GenerateCreateStatementToEditor(object sender, ITrl[] trls)
		{
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Create);
		}

		public static void GenerateCreateStatementToFile(object sender, ITrl[] trls)
		{
			StringBuilder builder = new StringBuilder(INITIAL_SIZE);
			// A single object is saved from the completion callback rather than right after
			// GenerateSql returns. The CREATE text may only arrive after asynchronous source
			// preparation.
			if (trls.Length == 1)
			{
				GenerateSql(builder, trls, GenerateSqlType.Create, delegate(object builderPar, ITrl[] aitrlPar) { SaveScriptToFile(builderPar.ToString()); });
			}
			else
			{
				using (ScriptToFileDialog dlg = new ScriptToFileDialog())
				{
					// The proposed path is the file-open directory plus the first object's
					// unquoted name. Example: directory "scripts" and object EMP give
					// "scripts\EMP.sql".
					dlg.FullPath = string.Format(@"{0}\{1}.sql", Global.Settings.FileOpenDirectory, TrlScheme.ObjectNameUnquoted(trls[0]));

					if (dlg.ShowDialog() == DialogResult.OK)
					{
						bool overwrite;
						// In multiple-files mode FullPath is used as a folder, and each object is
						// generated separately into the shared builder, one file per object.
						if (dlg.MultipleFiles)
						{
							overwrite = dlg.OverwriteFiles;
							//append the object name to the specified file path
							int cnt = 0;
							bool abort = false;
							Action<object, ITrl[]> actCompletedCallback = delegate(object builderPar, ITrl[] aitrlPar)
								{
									var builderLocal = (StringBuilder) builderPar;

									// Example: FullPath "scripts" and an object named DEPT give
									// "scripts\DEPT.sql".
									string file = string.Format(@"{0}\{1}.sql", dlg.FullPath, TrlScheme.ObjectNameUnquoted(aitrlPar[0]));
									if (!File.Exists(file)
										|| overwrite)
										SaveScriptToFile(builderLocal.ToString(), file);
									else
									{
										// For an existing file when overwriting is off: Yes
										// overwrites it, No opens a save dialog to choose another
										// file, and Cancel or closing the dialog sets abort.
										DialogResult _result = ConfirmationForm.Show(ConfirmationButtons.YesNoCancel, SystemIcons.Exclamation, "File Overwrite Confirmation", string.Format("File {0} exists, overwrite file?", file), null, null);
										switch (_result)
										{
											case DialogResult.No:
									  			SaveScriptToFile(builderLocal.ToString());
												break;
											case DialogResult.Yes:
												SaveScriptToFile(builderLocal.ToString(), file);
												break;
											default:
												abort = true;
						  						break;
										}
									}
									// Clears the shared builder, so the next object's script does
									// not include text already written.
									builderLocal.Length = 0;
									cnt++;
									// The summary shows how many objects were processed, including
									// any saved through the dialog. It appears either after a
									// cancel or when every selected object has been handled.
									if (abort
									    || cnt >= trls.Length)
										ConfirmationForm.Show(SystemIcons.Information, string.Format("{0} scripts generated", cnt));
								};
							foreach (ITrl trl in trls)
							{
								GenerateSql(builder, new[] {trl}, GenerateSqlType.Create, actCompletedCallback);
								// abort can only stop the loop here if the callback has already
								// run synchronously for this object.
								if (abort)
									break;
							}
						}
						else
						{
							overwrite = dlg.OverwriteFiles;
							// In single-file mode every object's script is collected in builder
							// and written once to dlg.FullPath when generation completes.
							GenerateSql(builder, trls, GenerateSqlType.Create, delegate(object builderPar, ITrl[] aitrlPar) { SaveScriptToFile(builder.ToString(), dlg.FullPath); });
						}
					}
				}
			}
		}

		public static void GenerateAlterStatement(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Alter);
		}

		public static void GenerateAlterStatementIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			if (trls != null)
			{
				bool enable = false;
				// The item is enabled if any selected object supports ALTER. Connection read-only
				// status is not checked.
				foreach (ITrl trl in trls)
				{
					if (trl is ITrlAlter)
						enable = true;
				}
				item.Enabled = enable;
			}
		}

		public static void GenerateAlterStatementToEditor(object sender, ITrl[] trls)
		{
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Alter);
		}

		public static void GenerateAlterStatementToFile(object sender, ITrl[] trls)
		{
			var sb = new StringBuilder(INITIAL_SIZE);
			GenerateSql(sb, trls, GenerateSqlType.Alter);
			SaveScriptToFile(sb.ToString());
		}

		public static void GenerateDropStatement(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Drop);
		}

		public static void GenerateDropStatementIdle(BarItem item)
		{
			UIActionEntry uiActionEntry = UIActionEntry.GetUIActionEntry(item);
			ITrl[] trls = uiActionEntry.UIInvocationPoint.GetDataTrls();
			if (trls != null)
			{
				bool enable = false;
				// Only the first object implementing ITrlDrop is examined, because the loop breaks
				// after it. The item is enabled unless that object's connection is read-only.
				foreach (ITrl trl in trls)
				{
					if (trl is ITrlDrop)
					{
						if (trl.Connection != null && trl.Connection.Capabilities.ReadOnly)
						{
							enable = false;
							break;
						}
						else
							enable = true;
						break;
					}
				}
				item.Enabled = enable;
			}
		}

		public static void GenerateDropStatementToEditor(object sender, ITrl[] trls)
		{
			ISqlDocument document = SqlDocument.NewSqlDocument();
			GenerateSql(document, trls, GenerateSqlType.Drop);
		}

		public static void GenerateDropStatementToFile(object sender, ITrl[] trls)
		{
			var sb = new StringBuilder(INITIAL_SIZE);
			GenerateSql(sb, trls, GenerateSqlType.Drop);
			SaveScriptToFile(sb.ToString());
		}

		public static void GenerateName(object sender, ITrl[] trls)
		{
			GenerateSql(sender, trls, GenerateSqlType.Name);
		}



		private static void GenerateSql(object sender, ITrl[] trls, GenerateSqlType type)
		{
			// The same as the four-argument overload, with no completion callback.
			GenerateSql(sender, trls, type, null);
		}

		/// <param name="actCompletedCallback">First arg is the object that received the generated SQL text, second arg is the array of trls the SQL was generated from.</param>
		private static void GenerateSql(object sender, ITrl[] trls, GenerateSqlType type, Action<object, ITrl[]> actCompletedCallback)
		{
			// A null or empty selection returns before anything is sent, and the callback is not
			// called.
			if (trls == null
				|| trls.Length == 0)
				return;
			var sql = new StringBuilder(INITIAL_SIZE);
			var sqlDocument = sender as ISqlDocument;
			// On a heterogeneous connection of the target document, that connection's scheme is
			// used for every object instead of each object's own scheme.
			var c = sqlDocument != null && sqlDocument.Connection != null && sqlDocument.Connection.Capabilities.Heterogeneous ? sqlDocument.Connection : null;
			// Counts objects waiting in the CREATE handler, plus one held until the loop ends.
			// Whoever brings it to zero sends the accumulated text and fires the callback.
			int nTrlsLoadedWaitCounter = 1;
			bool first = true;
			// This is set from the last object only. If the last object is a CREATE, the final
			// send is left to whichever of the CREATE handlers or the end of the loop brings the
			// counter to zero.
			bool issueAssyncCallback = false;
			ITrl trl;
			for (int i = 0; i < trls.Length; i++)
			{
				trl = trls[i];
				// Name mode builds a comma-separated list of object names. The list is sent with
				// formatting disabled.
				if (type == GenerateSqlType.Name)
				{
					if (first)
						first = false;
					else
						sql.Append(", ");
					TrlScheme scheme;
					if (c != null)
						scheme = (TrlScheme)c.Scheme;
					else
						scheme = TrlScheme.SchemeHandler(trl.Parser.Scheme);
					// Names are fully qualified when the settings ask for it or the target
					// connection is heterogeneous. Otherwise a shorter name is built below.
					if (Global.Settings.ScriptQualifiedNames || c != null)
						sql.Append(scheme.GetObjectName(trl, scheme));
					else
					{
						// For SQL Server objects that are in a schema and whose parser Extra has
						// two entries, the name is prefixed with Extra[1] (quoted if needed) and a
						// dot. Maintenance plans, server triggers and system datatypes never get
						// this prefix.
						if (trl.Parser.Scheme == "sqlserver")
						{	// SQL Server has too many system objects that look dupliate
							var trlTypeExtended = trl as ITrlType;
							if (trlTypeExtended != null)
							{
								bool bInSchame = trlTypeExtended.InSchema && trl.Parser.Extra != null
								                 && trl.Parser.Extra.Length == 2;
								if (bInSchame
								    && trl.Parser.Type != scheme.ResolveTrlName(trl.Connection, ToadObjectType.MaintenancePlan)
								    && trl.Parser.Type != scheme.ResolveTrlName(trl.Connection, ToadObjectType.ServerTrigger)
								    && trl.Parser.Type != scheme.ResolveTrlName(trl.Connection, ToadObjectType.SystemDatatype))
								{
									if (scheme.NeedsQuoteInSql(trl.Connection, trl.Parser.Extra[1]))
										sql.Append(scheme.Quote(trl.Connection, trl.Parser.Extra[1], true));
									else
										sql.Append(trl.Parser.Extra[1]);
									sql.Append(".");
								}
							}
						}
						if (trl.Parser.Scheme == "project")
						{
							var projtrl = trl as ProjectTrl;
							if (projtrl != null && projtrl.FolderItemType == "ToadView")
							{
								ITrl realtrl = projtrl.GetRealTrl();
								if (realtrl != null && realtrl is ToadViewTrl)
								{
									sql.Append(((ToadViewTrl) realtrl).QuotedName + " ");
									// This break leaves the whole for loop, not just this object.
									// Any later selected objects are not named.
									break;
								}
							}
						}

						if (trl.Parser.Scheme == "view")
						{
							var toadviewtrl = trl as ToadViewTrl;
							if (toadviewtrl != null)
								sql.Append(toadviewtrl.QuotedName + " ");
							// For the view scheme the loop ends here even if the object is not a
							// ToadViewTrl. In that case nothing is appended for it.
							break;
						}
						string name = GetName(trl, scheme);
						sql.Append(name);
					}
				}
				else
				{
					TrlScheme scheme;
					// Outside a heterogeneous document the scheme comes from the object's own
					// location.
					if (c != null)
						scheme = (TrlScheme) c.Scheme;
					else
						scheme = TrlScheme.SchemeHandler(TrlParser.GetScheme(trl.Location));

					TrlParser parser = new TrlParser(trl);
					// CREATE, ALTER and DROP accept any object type. SELECT, INSERT, UPDATE and
					// DELETE only act on the listed types. Objects that do not match are skipped
					// silently.
					if (parser.Type == "TABLE"
					    || parser.Type == "VIEW"
					    || parser.Type == "MATERIALIZEDVIEW" // INFORMIX
					    || type == GenerateSqlType.Create
					    || type == GenerateSqlType.Alter
					    || type == GenerateSqlType.Drop
					    || parser.Type == "MQTABLE" // DB2
					    || parser.Type == "NICKNAME" // DB2
					    || parser.Type == "ALIAS"
					    || parser.Type == "SYNONYM"
					    || parser.Type == "DEVICE" // SYBASE
					    || parser.Type == "QUERY" // ACCESS
					    || parser.Type == "SNAPSHOT"
					    || parser.Type == "DATASET" // TERADATA
					    || parser.Type == "PROCEDURE" // procedure, function or package
					    || parser.Type == "FUNCTION"
					    || parser.Type == "STOREDPROC"
					    || parser.Type == "PACKAGE")
					{
						var asynchSctlSrc = trl as ITrlSourceAsynchronous;
						TrlCollection columns = null;
						// DEVICE objects always produce their recreate source, whatever statement
						// type was requested.
						if (parser.Type == "DEVICE")
							CreateDeviceScrip(sql, trl);
						else
						switch (type)
						{
							case GenerateSqlType.Select:
								{
									if (parser.Type == "PROCEDURE" || parser.Type == "FUNCTION" || parser.Type == "STOREDPROC" || parser.Type == "PACKAGE")
										goto case GenerateSqlType.Create;
									columns = TrlScheme.ListColumns(trl);
									// An object whose column list is null or empty is skipped, and
									// no statement is produced for it.
									if ((columns == null || columns.Count <= 0) && type != GenerateSqlType.Create)
										continue;
									GenerateSelect(sql, columns, scheme, trl);
									break;
								}
							case GenerateSqlType.Insert:
								columns = TrlScheme.ListColumns(trl);
								if ((columns == null || columns.Count <= 0) && type != GenerateSqlType.Create)
									continue;
								GenerateInsertSnippet(sql, columns, scheme, trl, false, sqlDocument);
								break;
							case GenerateSqlType.Update:
								columns = TrlScheme.ListColumns(trl);
								if ((columns == null || columns.Count <= 0) && type != GenerateSqlType.Create)
									continue;
								GenerateUpdateSnippet(sql, columns, scheme, trl, false, sqlDocument);
								break;
							case GenerateSqlType.Delete:
								columns = TrlScheme.ListColumns(trl);
								if ((columns == null || columns.Count <= 0) && type != GenerateSqlType.Create)
									continue;
								GenerateDelete(sql, columns, scheme, trl, false);
								break;
							case GenerateSqlType.Create:
								// The handler appends this object's CREATE text and decrements the
								// shared counter. Whichever call brings it to zero sends the
								// accumulated text and fires the callback.
								var attr = new {SorcesReady_GenerateCreate_Hanlder = new Action<StringBuilder, TrlParser, ITrl>((sbPar, trlParserPar, itrlPar) => {
									GenerateCreate(sbPar, trlParserPar, itrlPar);
									if (--nTrlsLoadedWaitCounter <= 0)
									{
										SendSqlTo(sender, sbPar, trl, false);
										if (actCompletedCallback != null)
											actCompletedCallback(sender, trls);
									}
								})};

								// Example with two objects whose sources are ready: counter 1 → 2
								// → 1 for the first object, then 2 → 1 for the second. The final
								// decrement after the loop reaches 0 and sends. If the second
								// object's sources are still pending, the loop ends at 1 and its
								// SourcesReady handler reaches 0.
								issueAssyncCallback = i == (trls.Length - 1);
								// The increment comes before the handler may run synchronously. A
								// ready object therefore never brings the counter to zero while
								// the loop is still running.
								nTrlsLoadedWaitCounter++;
								if (asynchSctlSrc == null
									|| asynchSctlSrc.IsReady) //only call if sources are already available
									attr.SorcesReady_GenerateCreate_Hanlder(sql, parser, trl);
								else
								{
									var att = new {
										trlAsynchronousEventArgs = new TrlAsynchronousEventArgs()
									};
									// The Id comparison ignores SourcesReady events raised for
									// other preparation requests on the same object. The object
									// passed on comes from the event args' OriginalSource.
									asynchSctlSrc.SourcesReady += (oSenderPar, eventArgsPar) => {
										if (((TrlAsynchronousEventArgs) (eventArgsPar)).Id == att.trlAsynchronousEventArgs.Id)
											attr.SorcesReady_GenerateCreate_Hanlder(sql, parser, (ITrl)att.trlAsynchronousEventArgs.OriginalSource);
									};
									asynchSctlSrc.StartSourcesPreparation(att.trlAsynchronousEventArgs);
								}
								break;
							case GenerateSqlType.Alter:
								GenerateAlter(sql, parser, trl);
								break;
							case GenerateSqlType.Drop:
								GenerateDrop(sql, parser, trl);
								break;
						}
					}
				}
			}
			// When the last object is not a CREATE, the text is sent right here. Otherwise this
			// decrement releases the extra count held for the loop. If nothing was generated,
			// SendSqlTo does nothing, but the callback still fires.
			if (!issueAssyncCallback || --nTrlsLoadedWaitCounter <= 0)
			{
				bool forceDisableFormatting = type == GenerateSqlType.Name;
				SendSqlTo(sender, sql, trls[0], forceDisableFormatting);
				if (actCompletedCallback != null)
					actCompletedCallback(sender, trls);
			}
		}

		private static string GetName(ITrl trl, TrlScheme scheme)
		{
			// The name is quoted only when the scheme says it needs quoting in SQL.
			string name = trl.Name;
			string result;
			if (scheme.NeedsQuoteInSql(trl.Connection, name))
				result = scheme.Quote(trl.Connection, name, true);
			else
				result = name;

			Connection connection = trl.Connection as Connection;
			if (connection != null)
			{
				// For a DATASET on a TeamServer connection, the name is prefixed with its schema,
				// which is quoted if needed. Example: schema SALES and name ORDERS give
				// "SALES.ORDERS".
				bool isTS = connection.Type.Equals("TeamServer");
				if (trl.Parser.Type.Equals("DATASET")) // TERADATA
				{
					if (isTS)
					{
						string schemaPar = trl.Parser.Schema;
						if (scheme.NeedsQuoteInSql(trl.Connection, schemaPar))
						{
							schemaPar = scheme.Quote(trl.Connection, schemaPar, true);
						}
						result = string.Format("{0}.{1}", schemaPar, result);
					}
				}
			}

			return result;
		}

		private static void SendSqlTo(object sender, StringBuilder sql, ITrl objectTrl, bool forceDisableFormatting)
		{
			// Empty text is never delivered, so no editor text, clipboard copy or confirmation is
			// produced.
			if(sql.Length == 0)
				return;

			var sqlDocument = sender as ISqlDocument;
			if (sqlDocument != null)
			{
				var senderCtr = (sqlDocument) as Control;
				// A target document whose control fails the IsNotDisposingOrDisposed check gets
				// nothing. This matters when a CREATE handler finishes after the document has
				// closed.
				if (senderCtr != null && !senderCtr.IsNotDisposingOrDisposed())
					return;
			}

			var text = sql.ToString();
			// Name lists are never formatted. Other text is formatted only when the browser
			// setting is on, using the parser of the first object's connection.
			if (!forceDisableFormatting
			    && BrowserSettings.Instance.AutoFormatGeneratedSQL)
			{
				text = SqlFormatter.FormatText((objectTrl == null) ? null : ((Connection)objectTrl.Connection).Parser, text);
			}

			var sb = (sender as StringBuilder);
			if (sqlDocument != null)
			{
				// For objects in a schema, the document's selected database is switched to that
				// schema before it receives the text.
				if (objectTrl.InSchema())
					sqlDocument.SelectedDatabase = objectTrl.Parser.Schema;
				sqlDocument.ReceiveSql(text);
			}
			else if (sb != null)
				sb.Append(text);
			else
			{
				ConfirmationForm.Show(Quest.Toad.Gui.Confirmations.Confirmations.BrowserGenerateStatementClipboard,
				                      Global.GetString(typeof (BrowserCallbackActions), "Confirmation", new object[0]),
				                      Global.GetString(typeof (BrowserCallbackActions), "Script copied to clipboard", new object[0]));
				// Passing true keeps the text on the clipboard after the application exits.
				Clipboard.SetDataObject(text, true);
			}
		}

		private static void GenerateCreate(StringBuilder sql, TrlParser parser, ITrl table)
		{
			var trl = table as ITrlSource;
			if (trl != null)
			{
				string source = trl.Source;
				// Null or empty sources add nothing. Otherwise the terminator is added only when
				// the connection has no batch support and the trimmed source does not already end
				// with it. Example: terminator ";" and "CREATE VIEW V AS SELECT 1" become "CREATE
				// VIEW V AS SELECT 1;" plus a newline.
				if (source != null && source.Length > 0)
				{
					sql.Append(source);
					if (!table.Connection.BatchSupported && !source.Trim().EndsWith(table.Connection.StatementTerminator))
						sql.Append(table.Connection.StatementTerminator);
					sql.Append(Environment.NewLine);
				}
			}
			else
			{
				var listError = table as ITrlList;
				if (listError != null)
				{
					foreach (ITrl t in listError.GetTrls())
					{	// scan for script, must start after BaseTrl
						// The search for "/SCRIPT" starts after the BaseTrl prefix, so a match
						// inside the base location itself does not count.
						if (t.Location.IndexOf("/SCRIPT", parser.BaseTrl.Length) != -1)
						{
							var dataTrl = t as ITrlData;
							if (dataTrl != null)
							{
								var s = dataTrl.Data as string;
								if (s != null && s.Length > 0)
								{
									sql.Append(s);
									if (!table.Connection.BatchSupported && !s.Trim().EndsWith(table.Connection.StatementTerminator))
										sql.Append(table.Connection.StatementTerminator);
									sql.Append(Environment.NewLine);
								}
								// The first ITrlData child under a script location ends the
								// search, even when its data is empty or not a string.
								break;
							}
						}
					}
				}
			}
		}

		private static void GenerateAlter(StringBuilder sql, TrlParser parser, ITrl table)
		{
			var trl = table as ITrlAlter;
			if (trl != null)
			{
				// The same terminator and newline rule as in GenerateCreate applies to the ALTER
				// text.
				string statement = trl.GetAlterSql(null);
				if (statement != null && statement.Length > 0)
				{
					sql.Append(statement);
					if (!table.Connection.BatchSupported && !statement.Trim().EndsWith(table.Connection.StatementTerminator))
						sql.Append(table.Connection.StatementTerminator);
					sql.Append(Environment.NewLine);
				}
			}
		}

		private static string ParemeterName(IConnection connection, string parameterName)
		{
			Connection conn = connection as Connection;
			if (conn != null)
			{
				try
				{
					// With a ":" marker, the connection's ParameterName formats ":name". With "@",
					// a leading ":", "?" or "@" is stripped and the result is ":name" followed by
					// a newline. Example: "@id" becomes ":id\n".
					if (conn.ParameterMarker.Equals(":"))
					{
						return conn.ParameterName(string.Format(":{0}", parameterName));
					}
					if (conn.ParameterMarker.Equals("@"))
					{
						if (parameterName.IndexOfAny(new[] {':', '?', '@'}) == 0)
							return ":" + parameterName.Substring(1) + "\n";
						return ":" + parameterName + "\n";
					}
				}
				catch
				{
				}
			}
			// Any other marker, a connection that is not a Connection, or an exception inside the
			// try falls back to the positional "?" marker.
			return "?";
		}

		private static bool IsGeneratedValue(ITrl column)
		{
			bool retVal = false;
			// A column counts as generated when its default value implements IGeneratedValue. Such
			// columns are left out of INSERT and UPDATE.
			var c = column as ITrlColumn;
			if (c != null)
			{
				object defValue = c.DefaultValue;
                                    var generatedValue = defValue as IGeneratedValue;
                                    if (generatedValue != null)
				    {
					    retVal = true;
				    }
			}
			return retVal;
		}

		private static bool IsSqlServerTimestampColumn(ITrl column)
		{
			bool retVal = false;
			// A SQL Server timestamp column is also left out of INSERT and UPDATE.
			if (column.Connection.Type == "SqlServer")
			{
				var dt = column as ITrlDatatype;
				if (dt != null && dt.Datatype == "timestamp")
					retVal = true;
			}
			return retVal;
		}

		public static void GenerateInsertSnippet(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables, ISqlDocument sqlDocument)
		{
			var editor = sqlDocument as EditorForm;
			if (editor != null)
			{
				var languageDialect = scheme.CodeInsight(table.Connection);
				if (languageDialect != null)
				{
					// If the editor's dialect supplies a snippet, the editor text is replaced with
					// "INSERT INTO name" and the snippet is activated at the end of it. Nothing is
					// appended to sql, so GenerateSql sends no text for this object.
					CodeSnippet insertSnippet = languageDialect.GetInsertSnippet(table);
					if (insertSnippet != null)
					{
						string text = "INSERT INTO " + scheme.GetObjectName(table, scheme);
						editor.EditorControl.Editor.Text = text;
						editor.EditorControl.Editor.IntelliPrompt.CodeSnippets.Activate(insertSnippet, text.Length, 0);
						return;
					}
				}
			}
			GenerateInsert(sql, columns, scheme, table, bindVariables);
		}

		public static void GenerateInsert(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables)
		{
			var innersql1 = new StringBuilder(200);
			var innersql2 = new StringBuilder(200);
			// Despite its name, first becomes true once a column has been written. Every later
			// column then gets a leading comma.
			bool first = false;
			foreach (ITrl column in columns)
			{
				if (!IsGeneratedValue(column) && !IsSqlServerTimestampColumn(column))
				{
					bool quote = false;
					var c = column as ITrlDatatype;
					if (c != null)
						quote = c.QuoteInSql;
					if (first)
					{
						innersql1.AppendFormat(", {0}", scheme.GetSqlName(column.Connection, column.Name));
						if (bindVariables)
						{
							// Bind names replace spaces with underscores. Without bind variables,
							// a value template is used if the column has one. Otherwise the column
							// name (quoted, or with spaces removed) appears as the value.
							innersql2.AppendFormat(", {0}", ParemeterName(column.Connection, column.Name.Replace(" ", "_")));
						}
						else if (column is ITrlDatatypeTemplatable && ((ITrlDatatypeTemplatable)column).ValueTemplate!=null)
						{
							innersql2.AppendFormat(", {0}", ((ITrlDatatypeTemplatable)column).ValueTemplate);
						}
						else
						{
							innersql2.AppendFormat(", {0}", quote ? scheme.Quote(column.Connection, column.Name, false) : column.Name.Replace(" ", ""));
						}
					}
					else
					{
						innersql1.Append(scheme.GetSqlName(column.Connection, column.Name));
						if (bindVariables)
						{
							innersql2.Append(ParemeterName(column.Connection, column.Name.Replace(" ", "_")));
						}
						else if (column is ITrlDatatypeTemplatable && ((ITrlDatatypeTemplatable)column).ValueTemplate != null)
						{
							innersql2.Append(((ITrlDatatypeTemplatable)column).ValueTemplate);
						}
						else
						{
							innersql2.Append(quote ? scheme.Quote(column.Connection, column.Name, false) : column.Name.Replace(" ", ""));
						}
						first = true;
					}
				}
			}
			// A DB2 synonym gets a SET CURRENT SQLID statement for its schema first.
			if (table.Parser.Type == "SYNONYM"
				&& table.Parser.Scheme == "db2")
				sql.AppendFormat("SET CURRENT SQLID = '{0}';{1}", table.Parser.Schema, Environment.NewLine);
			// Example: table T with columns A and B, no batch support and terminator ";" give
			// "INSERT INTO T", a newline, "(A, B) ", a newline, and "VALUES (A, B);" plus a
			// newline.
			sql.AppendFormat("INSERT INTO {0}{4}({1}) {4}VALUES ({2}){3}{4}"
			                 , scheme.GetObjectName(table, scheme)
			                 , innersql1.ToString()
			                 , innersql2.ToString()
			                 , table.Connection.BatchSupported ? string.Empty : table.Connection.StatementTerminator
			                 , Environment.NewLine);
		}

		public static void GenerateUpdateSnippet(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables, ISqlDocument sqlDocument)
		{
			var editor = sqlDocument as EditorForm;
			if (editor != null)
			{
				var languageDialect = scheme.CodeInsight(table.Connection);
				if (languageDialect != null)
				{
					CodeSnippet snippet = languageDialect.GetUpdateSnippet(table);
					if (snippet != null)
					{
						string text = "UPDATE " + scheme.GetObjectName(table, scheme) + Environment.NewLine;
						editor.EditorControl.Editor.Text = text;
						// The text ends with a newline, so the snippet is activated one character
						// before the end, just after the object name line.
						editor.EditorControl.Editor.IntelliPrompt.CodeSnippets.Activate(snippet, text.Length - 1, 0);
						return;
					}
				}
			}
			GenerateUpdate(sql, columns, scheme, table, bindVariables);
		}

		public static void GenerateUpdate(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables)
		{
			// Uses an empty where clause, which GenerateUpdate replaces with a placeholder
			// comment.
			GenerateUpdate(sql, columns, scheme, table, bindVariables, string.Empty);
		}

		public static void GenerateUpdate(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables, string whereClause)
		{
			var innersql = new StringBuilder(100);
			bool first = false;
			foreach (ITrl column in columns)
			{
				if (!IsGeneratedValue(column) && !IsSqlServerTimestampColumn(column))
				{
					bool quote = false;
					var c = column as ITrlDatatype;
					if (c != null)
						quote = c.QuoteInSql;
					if (first)
					{
						// Unlike GenerateInsert, bind names here remove underscores and keep
						// spaces. Without bind variables, the value is the column name, quoted or
						// with spaces removed.
						if (bindVariables)
						{
							innersql.AppendFormat(", {0} = {1}",
							                      scheme.GetSqlName(column.Connection, column.Name),
							                      ParemeterName(column.Connection, column.Name.Replace("_", "")));
						}
						else
						{
							innersql.AppendFormat(", {0} = {1}",
							                      scheme.GetSqlName(column.Connection, column.Name),
							                      quote ? scheme.Quote(column.Connection, column.Name, false) : column.Name.Replace(" ", ""));
						}
					}
					else
					{
						if (bindVariables)
						{
							innersql.AppendFormat("{0} = {1}",
							                      scheme.GetSqlName(column.Connection, column.Name),
							                      ParemeterName(column.Connection, column.Name.Replace("_", "")));
						}
						else
						{
							innersql.AppendFormat("{0} = {1} ",
							                      scheme.GetSqlName(column.Connection, column.Name),
							                      quote ? scheme.Quote(column.Connection, column.Name, false) : column.Name.Replace(" ", ""));
						}
						first = true;
					}
				}
			}

			// Without a where clause, a WHERE line with a comment to complete is generated. The
			// UPDATE still needs editing before it can run.
			if (string.IsNullOrEmpty(whereClause))
				whereClause = "WHERE -- Please complete";

			if (table.Parser.Type == "SYNONYM"
				&& table.Parser.Scheme == "db2")
				sql.AppendFormat("SET CURRENT SQLID = '{0}';{1}", table.Parser.Schema, Environment.NewLine);

			// The terminator comes after the where clause, on its own line. Example: "UPDATE T ",
			// a newline, "SET A = A , B = B ", a newline, "WHERE -- Please complete", a newline,
			// and ";" plus a newline.
			sql.AppendFormat("UPDATE {0} {3}SET {1} {3}{4}{3}{2}{3}"
			                 , scheme.GetObjectName(table, scheme)
			                 , innersql.ToString()
			                 , table.Connection.BatchSupported ? string.Empty : table.Connection.StatementTerminator
			                 , Environment.NewLine
			                 , whereClause);
		}

		public static void GenerateDelete(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables)
		{
			GenerateDelete(sql, columns, scheme, table, bindVariables, string.Empty);
		}

		public static void GenerateDelete(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table, bool bindVariables, string whereClause)
		{
			var innersql = new StringBuilder(100);
			// With no where clause given, every column is compared, generated ones included, and
			// the comparisons are joined with AND. A given clause is placed right after the WHERE
			// keyword the format adds, so it should not repeat it.
			if (string.IsNullOrEmpty(whereClause))
			{
				bool first = false;
				foreach (ITrl column in columns)
				{
					bool quote = false;
					var c = column as ITrlDatatype;
					if (c != null)
						quote = c.QuoteInSql;
					if (first)
					{
						if (bindVariables)
						{
							innersql.AppendFormat("AND {0} = {1} ", scheme.GetSqlName(column.Connection, column.Name), ParemeterName(column.Connection, column.Name.Replace("_", "")));
						}
						else
						{
							innersql.AppendFormat("AND {0} = {1} ", scheme.GetSqlName(column.Connection, column.Name), quote ? scheme.Quote(column.Connection, column.Name, false) : column.Name.Replace(" ", ""));
						}
					}
					else
					{
						if (bindVariables)
						{
							innersql.AppendFormat("{0} = {1} ", scheme.GetSqlName(column.Connection, column.Name), ParemeterName(column.Connection, column.Name.Replace("_", "")));
						}
						else
						{
							innersql.AppendFormat("{0} = {1} ", scheme.GetSqlName(column.Connection, column.Name), quote ? scheme.Quote(column.Connection, column.Name, false) : column.Name.Replace(" ", ""));
						}
						first = true;
					}
				}
			}
			else
				innersql.Append(whereClause);

			if (table.Parser.Type == "SYNONYM"
				&& table.Parser.Scheme == "db2")
				sql.AppendFormat("SET CURRENT SQLID = '{0}';{1}", table.Parser.Schema, Environment.NewLine);

			// Example: columns A and B with terminator ";" give "DELETE FROM T ", a newline, and
			// "WHERE A = A AND B = B ;" plus a newline.
			sql.AppendFormat("DELETE FROM {0} {3}WHERE {1}{2}{3}"
			                 , scheme.GetObjectName(table, scheme)
			                 , innersql.ToString()
			                 , table.Connection.BatchSupported ? string.Empty : table.Connection.StatementTerminator
			                 , Environment.NewLine);
		}

		private static void GenerateSelect(StringBuilder sql, TrlCollection columns, TrlScheme scheme, ITrl table)
		{
			var innersql = new StringBuilder(100);
			{
				bool first = false;
				// Every column is listed, generated and timestamp columns included.
				foreach (ITrl column in columns)
				{
					if (first)
					{
						innersql.AppendFormat(", {0}", scheme.GetSqlName(column.Connection, column.Name));
					}
					else
					{
						innersql.AppendFormat("{0}", scheme.GetSqlName(column.Connection, column.Name));
						first = true;
					}
				}
			}

			if (table.Parser.Type == "SYNONYM"
				&& table.Parser.Scheme == "db2")
				sql.AppendFormat("SET CURRENT SQLID = '{0}';{1}", table.Parser.Schema, Environment.NewLine);

			{
				IConnection localConn = null;
				{
					// For a ToadViewTrl, the terminator and batch support come from the view's
					// actual connection rather than its own connection.
					var viewTlrLocal = table as ToadViewTrl;
					if (viewTlrLocal != null)
						localConn = viewTlrLocal.ActualConnection;
					else
						localConn = table.Connection;
				}
				// Example: columns A and B, table T and terminator ";" give "SELECT A, B ", a
				// newline, and "FROM T;" plus a newline.
				sql.AppendFormat("SELECT {0} {3}FROM {1}{2}{3}"
								 , innersql.ToString()
								 , scheme.GetObjectName(table, scheme)
								 , localConn.BatchSupported ? string.Empty : localConn.StatementTerminator
								 , Environment.NewLine);
			}
		}

		private static void CreateDeviceScrip(StringBuilder sql, ITrl trl)
		{
			var dtrl = trl as ITrlSource;  // DEVICE
			
			// Appends the object's recreate source as it is, with no terminator or newline added.
			sql.Append(dtrl.RecreateSource);
		}

		private static void GenerateDrop(StringBuilder sql, TrlParser parser, ITrl table)
		{
			var dropTrl = table as ITrlDrop;
			if (dropTrl != null)
			{
				// Drop options are passed only when the object implements ITrlDropOption.
				// Otherwise GetDropSql receives null. The same terminator rule as for CREATE
				// follows.
				var dropOptionsTrl = table as ITrlDropOption;
				object dropOptions = null;
				if (dropOptionsTrl != null)
					dropOptions = dropOptionsTrl.GenerateSqlDropOptions;
				string statement = dropTrl.GetDropSql(dropOptions);
				if (statement != null && statement.Length > 0)
				{
					sql.Append(statement);
					if (!table.Connection.BatchSupported && !statement.Trim().EndsWith(table.Connection.StatementTerminator))
						sql.Append(table.Connection.StatementTerminator);
					sql.Append(Environment.NewLine);
				}
			}
		}

		/// <summary>
		/// Leaves the item's state unchanged.
		/// </summary>
		public static void RunObjectIdle(BarItem item)
		{
		}

		public static void RunObject(object sender, ITrl[] trls)
		{
			DebugStart ds = DebugStartControl.RunStart(trls);
			// A null result from RunStart ends the action before any editor is created.
			if (ds == null)
				return;

			if (ds.Parameters != null)
			{
				foreach (IDataParameter parameter in ds.Parameters)
				{
					if (parameter.DbType == DbType.Boolean)
					{
						// convert variable marked as boolean back to value
						if (parameter.Value != null)
						{
							int intValue;
							// Boolean parameter values are parsed as an integer first, then as a
							// boolean. Example: "1" becomes 1 and "true" becomes true. Values that
							// parse as neither are kept as they are.
							if (int.TryParse(parameter.Value.ToString(), out intValue))
							{
								parameter.Value = intValue;
							}
							else
							{
								bool boolValue;
								if (bool.TryParse(parameter.Value.ToString(), out boolValue))
								{
									parameter.Value = boolValue;
								}
							}
						}
					}
				}
			}

			/*
			 * Create Anonymous Block as SQL Script and execute it
			 */
			EditorForm editor = new EditorForm();
			// The anonymous block is opened in a new editor bound to the code object's connection
			// before it runs, so its text is visible to the user.
			Global.MainForm.AddDocument(editor);

			string sql = ds.Code.Trim();
			IConnection connection = ds.CodeTrl.Connection;
			editor.SetConnection(connection);
			editor.ReceiveSql(sql);

			if (ds.Parameters is IDataParameter[])
			{
				// Only when the parameters form an IDataParameter array are they filtered against
				// the SQL and stored as the connection's bind variables before execution.
				DataTable filteredBindVars = Global.BindVariables.Filtered(connection.TypeTrl, (IDataParameter[]) ds.Parameters, sql);
				Global.BindVariables.Update(connection.TypeTrl, filteredBindVars);
			}
			editor.DoExecuteSqlScript(sql, ds.Parameters);
		}

		public static void TwoSourceTrlIdle(BarItem item)
		{
			UIActionEntry uiActionEntryp = UIActionEntry.GetUIActionEntry(item);
			var trls = uiActionEntryp.UIInvocationPoint.GetDataTrls();
			if (uiActionEntryp != null)
			{
				if (trls != null)
				{
					// The first selected object alone decides the column-category check. If it
					// supports column categories, the item is disabled whatever else is selected.
					var itrlTypeExtended = trls[0] as ITrlTypeExtended;
					bool bSupportsColumnCategory = itrlTypeExtended != null && itrlTypeExtended.SupportsColumnCategories;
					if (bSupportsColumnCategory)
					{
						item.Enabled = false;
						return;
					}
					int nSrcCnt = 0;
					foreach (ITrl trl in trls)
					{
						if (trl is ITrlSource)
							nSrcCnt++;
					}
					// The item is enabled only when exactly one or two selected objects are source
					// objects.
					if (!(nSrcCnt == 1
					      || nSrcCnt == 2))
					{
						item.Enabled = false;
						return;
					}
					item.Enabled = true;
				}
				else
				{
					// A null selection disables the item, unlike the statement Idle handlers,
					// which leave it unchanged.
					item.Enabled = false;
					return;
				}
			}
			else
			{
				item.Enabled = false;
				return;
			}
		}

		public static void TwoDataTrlIdle(BarItem item)
		{
			UIActionEntry uiActionEntryp = UIActionEntry.GetUIActionEntry(item);
			var trls = uiActionEntryp.UIInvocationPoint.GetDataTrls();
			if (trls != null)
			{
				int nDataCnt = 0;
				foreach (ITrl trl in trls)
				{
					// Disposed objects are skipped and never count toward the total.
					if (trl.Disposed)
						continue;
					// Counting stops once more than two data objects have been found, which
					// already means disabled.
					if (nDataCnt > 2)
						break;
					var itrlTypeExtended = trl as ITrlTypeExtended;
					// Any counted, non-disposed object that supports column categories disables
					// the item immediately.
					bool bSupportsColumnCategory = itrlTypeExtended != null && itrlTypeExtended.SupportsColumnCategories;
					if (bSupportsColumnCategory)
					{
						item.Enabled = false;
						return;
					}
					var itrList = trl as ITrlList;
					if (itrList != null)
					{
						// An object counts once if any of its children is a DataTabShowTrl.
						foreach (ITrl trlChild in itrList.GetTrls())
						{
							if (trlChild is DataTabShowTrl)
							{
								nDataCnt++;
								break;
							}
						}
					}
				}
				// The item is enabled only for one or two data objects.
				if (!(nDataCnt == 1
				      || nDataCnt == 2))
				{
					item.Enabled = false;
					return;
				}
				item.Enabled = true;
			}
			else
			{
				item.Enabled = false;
				return;
			}
		}
	}
}
