/*
 * Shows one row per operation in an unbound DevExpress tree list, and maps each node to its
 * OperationInfo in m_rows. RunSetUp or RunCollectAndUpload sets the column captions and passes the
 * operations to Run, which builds the rows and starts the matching controller. While the
 * controller works, a 500 ms timer copies the infos' current states into the rows. The
 * controller's AllOperationsEnded event is marshalled to the UI thread and reaches SetEnded.
 * SetEnded stops the timer, refreshes once more, sets the status text and turns the button from
 * Cancel into Close.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Controls;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Quest.Toad.ProjectLucy
{
	/// <summary>
	/// Runs Project Lucy operations and shows how each server's goes: the set-up of automatic
	/// upload (its action and state), or a collect-and-upload run (the state of each of its three
	/// stages), with the error texts. The button cancels the running operations and, once they
	/// have all ended, closes the slider.
	/// </summary>
	public class ProgressDialog : BaseUserImageListControl
	{
		private DevExpress.XtraTreeList.TreeList treeListOperations;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colConnection;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colState1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colState2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colState3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colDetails;
		private DevExpress.XtraEditors.LabelControl lblStatus;
		private DevExpress.XtraEditors.SimpleButton btnClose;
		private Timer timerRefresh;

		private ProjectLucyController m_controller;
		/// <summary>
		/// Keys are the nodes Run creates. RefreshRows reads every info back into its node while
		/// the controller keeps updating those infos.
		/// </summary>
		private readonly Dictionary<TreeListNode, OperationInfo> m_rows = new Dictionary<TreeListNode, OperationInfo>();

		public ProgressDialog()
		{
			InitializeComponent();
			BackColor = ProjectLucyForm.GetBackColor(true);
		}

		private void InitializeComponent()
		{
			this.treeListOperations = new DevExpress.XtraTreeList.TreeList();
			this.colConnection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colState1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colState2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colState3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.colDetails = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.lblStatus = new DevExpress.XtraEditors.LabelControl();
			this.btnClose = new DevExpress.XtraEditors.SimpleButton();
			this.timerRefresh = new Timer();
			((System.ComponentModel.ISupportInitialize)(this.treeListOperations)).BeginInit();
			this.SuspendLayout();
			// 
			// treeListOperations
			// 
			this.treeListOperations.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.treeListOperations.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.colConnection,
			this.colState1,
			this.colState2,
			this.colState3,
			this.colDetails});
			this.treeListOperations.Location = new Point(0, 0);
			this.treeListOperations.Name = "treeListOperations";
			this.treeListOperations.OptionsView.ShowIndicator = false;
			this.treeListOperations.OptionsView.ShowRoot = false;
			this.treeListOperations.Size = new Size(850, 300);
			this.treeListOperations.TabIndex = 0;
			SetColumn(this.colConnection, "Connection", 0, 200);
			SetColumn(this.colState1, "", 1, 110);
			SetColumn(this.colState2, "", 2, 110);
			SetColumn(this.colState3, "", 3, 110);
			SetColumn(this.colDetails, "Details", 4, 320);
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lblStatus.Location = new Point(10, 312);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new Size(720, 20);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.btnClose.Location = new Point(748, 308);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new Size(95, 23);
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = Global.GetString(typeof(ProgressDialog), "Cancel");
			this.btnClose.Click += new EventHandler(this.btnClose_Click);
			// 
			// timerRefresh
			// 
			this.timerRefresh.Interval = 500;
			this.timerRefresh.Tick += new EventHandler(this.timerRefresh_Tick);
			// 
			// ProgressDialog
			// 
			this.Controls.Add(this.treeListOperations);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.btnClose);
			this.Name = "ProgressDialog";
			this.Size = new Size(850, 340);
			((System.ComponentModel.ISupportInitialize)(this.treeListOperations)).EndInit();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The field names "Column0" to "Column4" give each unbound column a distinct field. An
		/// empty caption stays blank until a Run method sets it.
		/// </summary>
		private static void SetColumn(DevExpress.XtraTreeList.Columns.TreeListColumn column, string caption, int index, int width)
		{
			column.Caption = Global.GetString(typeof(ProgressDialog), caption);
			column.FieldName = "Column" + index;
			column.OptionsColumn.AllowEdit = false;
			column.OptionsColumn.AllowSort = false;
			column.Visible = true;
			column.VisibleIndex = index;
			column.Width = width;
		}

		/// <summary>
		/// The slider this dialog is shown in, closed by the button once the operations end.
		/// </summary>
		public Slider Slider { get; set; }

		/// <summary>
		/// True once every operation started here has ended (or there was none to run).
		/// </summary>
		public bool OperationsEnded { get; private set; }

		public void RunSetUp(Dictionary<string, SetUpOperationInfo> operations)
		{
			colState1.Caption = Global.GetString(typeof(ProgressDialog), "Action");
			colState2.Caption = Global.GetString(typeof(ProgressDialog), "State");
			// A set-up run has only two state columns, so the third is hidden.
			colState3.Visible = false;
			var list = new List<OperationInfo>();
			// Only the dictionary's values are used; its keys never reach the dialog.
			foreach (SetUpOperationInfo info in operations.Values)
			{
				list.Add(info);
			}
			Run(new SetUpController(), list);
		}

		public void RunCollectAndUpload(List<CollectAndUploadOperationInfo> operations)
		{
			colState1.Caption = Global.GetString(typeof(ProgressDialog), "Collecting");
			colState2.Caption = Global.GetString(typeof(ProgressDialog), "Loading to Client");
			colState3.Caption = Global.GetString(typeof(ProgressDialog), "Uploading");
			Run(new CollectAndUploadController(), new List<OperationInfo>(operations));
		}

		/// <summary>
		/// Tells the user which automatic uploads failed and why; called from the upload thread.
		/// </summary>
		public static void ShowErrors(List<CollectAndUploadOperationInfo> errorList)
		{
			var text = new StringBuilder(Global.GetString(typeof(ProgressDialog), "Automatic upload failed for these servers:"));
			foreach (CollectAndUploadOperationInfo info in errorList)
			{
				text.AppendLine();
				// When an info has no error text, ErrorText returns null and only the name and
				// colon are appended.
				text.Append(info.Node.Name + ": " + ErrorText(info));
			}
			// Queued through Global.BeginInvoke, so the message is shown on the UI thread rather
			// than the upload thread that calls this method.
			Global.BeginInvoke(new Action(() => ConfirmationForm.Show(ConfirmationButtons.OK, SystemIcons.Error, "Project Lucy", text.ToString())));
		}

		private void Run(ProjectLucyController controller, List<OperationInfo> operations)
		{
			treeListOperations.BeginUnboundLoad();
			foreach (OperationInfo info in operations)
			{
				// Every row is a root node; with ShowRoot off, no tree lines are drawn.
				TreeListNode node = treeListOperations.AppendNode(null, null);
				node.SetValue(colConnection, info.Node.Name);
				m_rows.Add(node, info);
			}
			treeListOperations.EndUnboundLoad();
			// Shows the initial states right away, before the first timer tick.
			RefreshRows();

			// With nothing to run, no controller is stored, so the button closes the slider
			// immediately.
			if (operations.Count == 0)
			{
				SetEnded(OperationResult.Undefined);
				return;
			}
			m_controller = controller;
			// The event may be raised on a worker thread, and SetEnded touches controls, so it is
			// queued onto the UI thread.
			m_controller.AllOperationsEnded += result => Global.BeginInvoke(new Action(() => SetEnded(result)));
			lblStatus.Text = Global.GetString(typeof(ProgressDialog), "Working...");
			// The timer starts before StartOperations so that progress appears as soon as the work
			// begins.
			timerRefresh.Start();
			m_controller.StartOperations(operations);
		}

		private void SetEnded(OperationResult result)
		{
			timerRefresh.Stop();
			RefreshRows();
			OperationsEnded = true;
			btnClose.Text = Global.GetString(typeof(ProgressDialog), "Close");
			// The flags are checked in priority order: Error, then Cancelled, then Warning. For
			// example, a result with both Error and Warning set reads "Finished with errors."
			if ((result & OperationResult.Error) != 0)
				lblStatus.Text = Global.GetString(typeof(ProgressDialog), "Finished with errors.");
			else if ((result & OperationResult.Cancelled) != 0)
				lblStatus.Text = Global.GetString(typeof(ProgressDialog), "Cancelled.");
			else if ((result & OperationResult.Warning) != 0)
				lblStatus.Text = Global.GetString(typeof(ProgressDialog), "Finished with warnings.");
			else
				lblStatus.Text = Global.GetString(typeof(ProgressDialog), "Finished.");
		}

		private void RefreshRows()
		{
			// BeginUpdate and EndUpdate batch all the cell changes into one repaint.
			treeListOperations.BeginUpdate();
			foreach (KeyValuePair<TreeListNode, OperationInfo> row in m_rows)
			{
				var setUp = row.Value as SetUpOperationInfo;
				var upload = row.Value as CollectAndUploadOperationInfo;
				if (setUp != null)
				{
					row.Key.SetValue(colState1, setUp.UploadAction.ToString());
					row.Key.SetValue(colState2, setUp.State.ToString());
					row.Key.SetValue(colDetails, setUp.ErrorText);
				}
				else if (upload != null)
				{
					// A percentage is shown only while collecting with a positive percent. For
					// example, Processing at 45 reads "45%", while Processing at 0 shows the state
					// name.
					row.Key.SetValue(colState1, upload.CollectState == OperationState.Processing && upload.CollectingPercent > 0
						? upload.CollectingPercent + "%" : upload.CollectState.ToString());
					row.Key.SetValue(colState2, upload.LoadToClientState.ToString());
					row.Key.SetValue(colState3, upload.UploadState.ToString());
					row.Key.SetValue(colDetails, ErrorText(upload));
				}
			}
			treeListOperations.EndUpdate();
		}

		private static string ErrorText(CollectAndUploadOperationInfo info)
		{
			// Returns the first non-null text in stage order: collect, then load to client, then
			// upload. It returns null when none is set.
			return info.CollectErrorText ?? info.LoadToClientErrorText ?? info.UploadErrorText;
		}

		private void timerRefresh_Tick(object sender, EventArgs e)
		{
			RefreshRows();
		}

		private void btnClose_Click(object sender, EventArgs e)
		{
			// While operations are running, the button cancels them and leaves the dialog open;
			// the end event later turns it into Close.
			if (!OperationsEnded && m_controller != null)
			{
				m_controller.CancelOperations();
				return;
			}
			// After the operations have ended, a null Slider makes the click do nothing.
			if (Slider != null)
			{
				Slider.Close();
			}
		}
	}
}
