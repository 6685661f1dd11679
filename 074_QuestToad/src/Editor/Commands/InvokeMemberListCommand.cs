/*
 * Looks up database object names for code completion on a worker thread and shows them in the
 * editor's member list. Execute runs on the UI thread: it skips the lookup if one is already
 * running or starting at the same caret offset, picks the connection and dialect, pushes a busy
 * cursor and registers the command on the EditorControl before starting the thread with a string
 * copy of the document. The worker finds the parser chunk at the caret, fills an
 * InsightLookupRequest and posts ShowMemberList back through Global.BeginInvoke; on an exception
 * it posts StopMemberList and a cursor pop instead.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Quest.Toad;
using Quest.Toad.Db;
using Quest.Toad.Doe;
using Quest.Toad.Util;
using Quest.Toad.Editor;
using Quest.Toad.Parser;
using Quest.Toad.CodeInsight;
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Commands;

namespace Quest.Toad.Editor.Commands
{
	/// <summary>
	/// Fetches a database object name list from the active connection for CodeCompletion.
	/// </summary>
	public sealed class InvokeMemberListCommand : EditCommand {
		private Connection connection;
		private bool force;
		private Thread memberListThread;
		/// <summary>
		/// Caret offset taken in Execute; other commands compare it to skip a second lookup at the
		/// same spot.
		/// </summary>
		private int offset;
		private LanguageDialect insight;
		private HotTokenInsight hotToken;
		private bool filtering;
		private bool secondary;
		private bool refresh;
		private string defaultDatabase;
		/// <summary>
		/// Filled by GetInsight through its out parameter and handed to CodeCompletionControl.Show
		/// along with offset.
		/// </summary>
		private int startOffset;
		private EditorControl control;
		private InsightLookupRequest request;
		/// <summary>
		/// Handle from PushCursor; every run ends by popping it, through ShowMemberList or the
		/// error path.
		/// </summary>
		private int cursorHandle;

		/// <summary>
		/// Creates an instance of the command, specifying whether to force the lookup.
		/// </summary>
		/// <param name="force">true to force the command</param>
		public InvokeMemberListCommand(bool force) {
			this.force = force;
		}

		/// <summary>
		/// Executes database object name lookup.
		/// </summary>
		/// <param name="editor">editor requesting the lookup</param>
		/// <param name="selection">selection to work from</param>
		/// <param name="filtering">true to filter by token</param>
		/// <param name="secondary">true to trigger on a secondary token</param>
		/// <param name="refresh">true to refresh the lookup cache</param>
		public void Execute(SyntaxEditor editor, Selection selection, bool filtering, bool secondary, bool refresh) {
			// The field is cleared in the worker's finally block, so a second Execute is ignored
			// while the worker runs.
			if (memberListThread != null)
				return;
			control = editor.Parent as EditorControl;
			if (control != null) {
				offset = editor.Caret.Offset;
				if (control.ActiveMemberListCommand != null && control.ActiveMemberListCommand.offset == offset)
					return;
				connection = GetActiveConnection(editor);
				if (connection != null) {
					insight = connection.Scheme.CodeInsight(connection);
					hotToken = null;
					// Without force the dialect must report a hot token at the caret, or no lookup
					// happens; with force, hotToken stays null when passed to GetInsight.
					if (!force) {
						hotToken = insight.AskInsight(connection, editor);
						if (hotToken == null)
							return;
					}
					if (editor.IntelliPrompt.MemberList.Visible)
						editor.IntelliPrompt.MemberList.Abort();
					this.secondary = secondary;
					this.filtering = filtering;
					this.refresh = refresh;
					offset = editor.Caret.Offset;
					defaultDatabase = GetSelectedDatabase(editor);
					cursorHandle = Global.MainForm.PushCursor(Cursors.AppStarting);
					// Registered before the thread starts so that the worker and ShowMemberList
					// can tell whether this command still owns the control.
					control.ActiveMemberListCommand = this;
					this.memberListThread = Plugin.Plugin.CreateThread(new ParameterizedThreadStart(this.FetchMemberListItems));
					this.memberListThread.Start(editor.Document.GetText(LineTerminator.CarriageReturnNewline));
				}
			}
		}

		private void FetchMemberListItems(object editorText) {
			try {
				// Disposes any request left over from an earlier run of this instance, under the
				// lock that Cancel also takes.
				lock (this) {
					if (request != null) {
						request.Dispose();
						request = null;
					}
				}
				IParserChunk parserChunk = null;
				// Keeps the last chunk that starts at or before the caret: chunks at 0, 40 and 90
				// with the caret at 55 give the chunk at 40.
				foreach (IParserChunk chunk in connection.Parser.Chunks((string)editorText)) {
					if (chunk.Offset > offset)
						break;
					parserChunk = chunk;
				}
				// If another command has taken over the control, no request is made and
				// ShowMemberList only pops the cursor.
				if (parserChunk != null && control.ActiveMemberListCommand == this) {
					lock (this) {
						request = new InsightLookupRequest();
					}
					insight.GetInsight(connection, parserChunk, offset, GetDefaultDatabase((string)editorText, offset, insight), out startOffset, filtering, secondary, refresh, hotToken, request);
				}
				Global.BeginInvoke(new MethodInvoker(this.ShowMemberList));
			} catch (Exception) {
				// ShowMemberList is not posted on this path, so the command unregisters itself and
				// the cursor pushed in Execute is popped here.
				Global.BeginInvoke(new MethodInvoker(this.StopMemberList));
				Global.BeginInvoke(new PopCursorDelegate(Global.MainForm.PopCursor), cursorHandle);
			} finally {
				memberListThread = null;
			}
		}

		private delegate void PopCursorDelegate(int handle);

		/// <summary>
		/// Starts from the database selected in the editor at Execute time and uses the dialect's
		/// context database for the text at the offset instead when that is non-empty; if the
		/// dialect throws, the selected database is kept.
		/// </summary>
		private string GetDefaultDatabase(string sqlText, int offset, LanguageDialect insight) {
			string database = defaultDatabase;
			try {
				string contextDatabase = insight.GetContextDatabase(sqlText, offset, connection);
				if (!String.IsNullOrEmpty(contextDatabase))
					database = contextDatabase;
			} catch {
				// ignore exceptions here
			}
			return database;
		}

		private void StopMemberList() {
			if (control.ActiveMemberListCommand == this)
				control.ActiveMemberListCommand = null;
		}

		private void ShowMemberList() {
			// Shows the list only while the control is alive, still owned by this command and a
			// request exists, then unregisters the command so a later lookup can run.
			if (!control.Disposing && control.ActiveMemberListCommand == this && this.request != null) {
				control.ActiveMemberListCommand = null;
				CodeCompletionControl.Show(control, this.startOffset, this.offset, this.request, this.filtering);
			}
			Global.MainForm.PopCursor(this.cursorHandle);
		}

		/// <summary>
		/// Executes the command on the context.
		/// </summary>
		/// <param name="context">context for execution</param>
		public override void Execute(EditCommandContext context) {
			Execute(context.SyntaxEditor, context.Selection, EditorSettings.Instance.ApplyBrowserFilters, false, false);
		}

		/// <summary>
		/// Uses the hosting editor form's connection, then the control's own; outside an
		/// EditorControl it uses the global current connection.
		/// </summary>
		private Connection GetActiveConnection(SyntaxEditor editor) {
			Connection conn = null;
			EditorControl control = editor.Parent as EditorControl;
			if (control != null) {
				EditorForm editorForm = control.EditorForm;
				if (editorForm != null)
					conn = (Connection)editorForm.Connection;
				else
					conn = (Connection)control.Connection;
			} else {
				conn = Global.CurrentConnection;
			}
			return conn;
		}

		/// <summary>
		/// Same lookup order as GetActiveConnection; outside an EditorControl it uses the current
		/// connection's default schema, or an empty string when there is no connection.
		/// </summary>
		private static string GetSelectedDatabase(SyntaxEditor editor) {
			EditorControl control = editor.Parent as EditorControl;
			if (control != null) {
				EditorForm editorForm = control.EditorForm;
				if (editorForm != null)
					return editorForm.SelectedDatabase;
				return control.SelectedDatabase;
			}
			if (Global.CurrentConnection != null) {
				return Global.CurrentConnection.DefaultSchema;
			}
			return String.Empty;
		}
		
		/// <summary>
		/// Takes the lock the worker uses while replacing the request; the field stays set after
		/// disposal.
		/// </summary>
		public void Cancel() {
			lock (this) {
				//cancel the request
				if (request != null) {
					request.Dispose();
				}
			}
		}
	}
}
