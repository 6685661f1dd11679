/*
 * Builds a snapshot file of a MySQL database schema, either from a database already open in the
 * link parameters or from new connection details entered in the embedded connection control.
 * Execute creates the dialog, stores the connect arguments, fills the database combo and shows the
 * dialog modally. Every command goes through the cnscmder commander. OK issues CreateSnapshot or
 * SaveSnapshot, and the dialog closes itself only when OnCmdStop sees a successful result for one
 * of those commands. Database-list requests from the connection control travel through the same
 * commander and come back through OnCmdStop, while CheckStates keeps the enabled controls in step
 * with the radio choice and the file path.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using Quest.Compare.General.Sys;
using Quest.Compare.General.UI;
using Quest.Compare.General.UI.Interfaces;
using Quest.Compare.General.SysInterfaces;
using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;
using Quest.Compare.Schema.MySQL.UI.Connect;

using DevExpress.XtraEditors;


namespace Quest.Compare.Schema.MySQL.UI
{
  public class FormMakeSnapshot : FormBaseSC, ICNSInstantiated
  {
    /// <summary>
    /// Loaded once from resources and shown in a message box when CreateSnapshot throws.
    /// </summary>
    public static readonly string My_UI_MakeSnapshot_ErrorMessage = ResourceLoader.GetResString("My_UI_MakeSnapshot_ErrorMessage");
    public static readonly string My_UI_MakeSnapshot_Error = ResourceLoader.GetResString("My_UI_MakeSnapshot_Error");

    /// <summary>
    /// OnCmdStop compares this against the ExecutionResult of each command, and any other value
    /// counts as failure.
    /// </summary>
    private const int CmdResultSuccessful = 1;

    private System.Windows.Forms.SaveFileDialog saveFileDlg;
    private TextEdit textEditFile1;
    private SimpleButton btnBrowse;
    private Label label2;
    private TabControl tabControl1;
    private TabPage tabPage1;
    private Panel panel2;
    private TabPage tabPage2;
    protected internal Panel panel1;
    protected internal SimpleButton btnMake;
    protected internal SimpleButton btnCancel;
    private System.Windows.Forms.Label lblBottomSpan;
    private System.Windows.Forms.RichTextBox rtbExplain;
    private System.Windows.Forms.Label label1;
    private Panel pnlTop;
    private Label lblHeader;
    private PictureBox pictureBox;
    private Panel panelCon1;
    private Label lblTopSpan;
    private RadioButton rbOptionConnected;
    private ComboBoxEdit cbxDBList;
    private RadioButton rbOptionServer;
    /// <summary>
    /// The commander component placed on the panel, and the single route for list, create and save
    /// commands.
    /// </summary>
    private CNSCommander cnscmder;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;
    /// <summary>
    /// Kept from the constructor and applied through SetInstance only in OnLoad.
    /// </summary>
    private CNSMInstance m_cnsminstance;
    /// <summary>
    /// Position of the source entry in cbxDBList, which is 0 when the source was added and -1
    /// otherwise. m_TargetIdx follows the same scheme with 0, 1 or -1.
    /// </summary>
    private int m_SourceIdx;
    private ConnectMySQL2 connectMySQL21;
    private int m_TargetIdx;
    /// <summary>
    /// Execute assigns this before PrepareForm runs, and Link reads through it, so FillComboBox
    /// depends on it being set first.
    /// </summary>
    private ConnectDlgEventArgs m_ConnectArgs;


    public FormMakeSnapshot()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();

      MyInitializeComponents();
    }

    public FormMakeSnapshot(CNSMInstance instance) : this()
    {
      m_cnsminstance = instance;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // Detaches the drop-down handler attached in OnLoad before the components are released.
      if (connectMySQL21 != null)
        connectMySQL21.DBListDropDown -= new EventHandler(On_DBListDropDown);

      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    [DebuggerStepThrough]
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormMakeSnapshot));
      this.saveFileDlg = new System.Windows.Forms.SaveFileDialog();
      this.textEditFile1 = new DevExpress.XtraEditors.TextEdit();
      this.btnBrowse = new DevExpress.XtraEditors.SimpleButton();
      this.label2 = new System.Windows.Forms.Label();
      this.tabControl1 = new System.Windows.Forms.TabControl();
      this.tabPage1 = new System.Windows.Forms.TabPage();
      this.panelCon1 = new System.Windows.Forms.Panel();
      this.connectMySQL21 = new Quest.Compare.Schema.MySQL.UI.Connect.ConnectMySQL2();
      this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
      this.lblTopSpan = new System.Windows.Forms.Label();
      this.rbOptionConnected = new System.Windows.Forms.RadioButton();
      this.cbxDBList = new DevExpress.XtraEditors.ComboBoxEdit();
      this.rbOptionServer = new System.Windows.Forms.RadioButton();
      this.pnlTop = new System.Windows.Forms.Panel();
      this.lblHeader = new System.Windows.Forms.Label();
      this.pictureBox = new System.Windows.Forms.PictureBox();
      this.panel2 = new System.Windows.Forms.Panel();
      this.lblBottomSpan = new System.Windows.Forms.Label();
      this.tabPage2 = new System.Windows.Forms.TabPage();
      this.label1 = new System.Windows.Forms.Label();
      this.rtbExplain = new System.Windows.Forms.RichTextBox();
      this.panel1 = new System.Windows.Forms.Panel();
      this.btnMake = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();         
      ((System.ComponentModel.ISupportInitialize)(this.textEditFile1.Properties)).BeginInit();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.panelCon1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.cbxDBList.Properties)).BeginInit();
      this.pnlTop.SuspendLayout();
      this.panel2.SuspendLayout();
      this.tabPage2.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // saveFileDlg
      // 
      this.saveFileDlg.DefaultExt = "mcs";
      this.saveFileDlg.Filter = "MySQL Schema Snapshot Files (*.mcs)|*.mcs";
      this.saveFileDlg.RestoreDirectory = true;
      this.saveFileDlg.Title = "Save as";
      // 
      // textEditFile1
      // 
      this.textEditFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                                                                         | System.Windows.Forms.AnchorStyles.Right)));
      this.textEditFile1.EditValue = "";
      this.textEditFile1.Location = new System.Drawing.Point(11, 31);
      this.textEditFile1.Name = "textEditFile1";
      this.textEditFile1.Properties.ReadOnly = true;
      this.textEditFile1.Size = new System.Drawing.Size(281, 22);
      this.textEditFile1.TabIndex = 1;
      this.textEditFile1.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.textEditFile1_EditValueChanging);
      // 
      // btnBrowse
      // 
      this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnBrowse.Location = new System.Drawing.Point(298, 30);
      this.btnBrowse.Name = "btnBrowse";
      this.btnBrowse.TabIndex = 2;
      this.btnBrowse.Text = "Bro&wse...";
      this.btnBrowse.Click += new System.EventHandler(this.sButtonBrowse1_Click);
      // 
      // label2
      // 
      this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(11, 12);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(184, 16);
      this.label2.TabIndex = 0;
      this.label2.Text = "Specify a directory for the snapshot:";
      // 
      // tabControl1
      // 
      this.tabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                       | System.Windows.Forms.AnchorStyles.Left)
                                                                      | System.Windows.Forms.AnchorStyles.Right)));
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      this.tabControl1.Location = new System.Drawing.Point(6, 4);
      this.tabControl1.Name = "tabControl1";
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new System.Drawing.Size(387, 314);
      this.tabControl1.TabIndex = 0;
      // 
      // tabPage1
      // 
      this.tabPage1.Controls.Add(this.panelCon1);
      this.tabPage1.Controls.Add(this.pnlTop);
      this.tabPage1.Controls.Add(this.panel2);
      this.tabPage1.Location = new System.Drawing.Point(4, 22);
      this.tabPage1.Name = "tabPage1";
      this.tabPage1.Size = new System.Drawing.Size(379, 288);
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = "General";
      // 
      // panelCon1
      // 
      this.panelCon1.Controls.Add(this.connectMySQL21);
      this.panelCon1.Controls.Add(this.cnscmder);
      this.panelCon1.Controls.Add(this.lblTopSpan);
      this.panelCon1.Controls.Add(this.rbOptionConnected);
      this.panelCon1.Controls.Add(this.cbxDBList);
      this.panelCon1.Controls.Add(this.rbOptionServer);
      this.panelCon1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelCon1.Location = new System.Drawing.Point(0, 44);
      this.panelCon1.Name = "panelCon1";
      this.panelCon1.Size = new System.Drawing.Size(379, 188);
      this.panelCon1.TabIndex = 69;
      // 
      // connectMySQL21
      //       
      this.connectMySQL21.Database = "";
      this.connectMySQL21.DBList = new string[] {
                                                  ""};
      this.connectMySQL21.EmptyDBText = "<NONE>";
      this.connectMySQL21.Host = "";
      this.connectMySQL21.InProgress = false;
      this.connectMySQL21.Location = new System.Drawing.Point(64, 37);
      this.connectMySQL21.Name = "connectMySQL21";
      this.connectMySQL21.Password = "";
      this.connectMySQL21.Port = "3306";
      this.connectMySQL21.Protocol = "Socket";
      this.connectMySQL21.Security = "None";
      this.connectMySQL21.Size = new System.Drawing.Size(304, 144);
      this.connectMySQL21.TabIndex = 78;
      this.connectMySQL21.Timeout = 15;
      this.connectMySQL21.User = "";
      // 
      // cnscmder
      // 
      this.cnscmder.Location = new System.Drawing.Point(16, 88);
      this.cnscmder.Name = "cnscmder";
      this.cnscmder.Size = new System.Drawing.Size(24, 24);
      this.cnscmder.TabIndex = 77;
      this.cnscmder.TabStop = false;
      // 
      // lblTopSpan
      // 
      this.lblTopSpan.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                                                     | System.Windows.Forms.AnchorStyles.Right)));
      this.lblTopSpan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblTopSpan.Location = new System.Drawing.Point(12, 4);
      this.lblTopSpan.Name = "lblTopSpan";
      this.lblTopSpan.Size = new System.Drawing.Size(356, 3);
      this.lblTopSpan.TabIndex = 75;
      // 
      // rbOptionConnected
      // 
      this.rbOptionConnected.Checked = true;
      this.rbOptionConnected.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbOptionConnected.Location = new System.Drawing.Point(11, 17);
      this.rbOptionConnected.Name = "rbOptionConnected";
      this.rbOptionConnected.Size = new System.Drawing.Size(133, 13);
      this.rbOptionConnected.TabIndex = 0;
      this.rbOptionConnected.TabStop = true;
      this.rbOptionConnected.Text = "Connected &Database";
      // 
      // cbxDBList
      // 
      this.cbxDBList.EditValue = "";
      this.cbxDBList.Location = new System.Drawing.Point(148, 13);
      this.cbxDBList.Name = "cbxDBList";
      this.cbxDBList.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                                                                                                     new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
      this.cbxDBList.Size = new System.Drawing.Size(219, 22);
      this.cbxDBList.TabIndex = 1;
      // 
      // rbOptionServer
      // 
      this.rbOptionServer.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.rbOptionServer.Location = new System.Drawing.Point(11, 41);
      this.rbOptionServer.Name = "rbOptionServer";
      this.rbOptionServer.Size = new System.Drawing.Size(53, 13);
      this.rbOptionServer.TabIndex = 2;
      this.rbOptionServer.Text = "&New:";
      // 
      // pnlTop
      // 
      this.pnlTop.BackColor = System.Drawing.SystemColors.Control;
      this.pnlTop.Controls.Add(this.lblHeader);
      this.pnlTop.Controls.Add(this.pictureBox);
      this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.pnlTop.Location = new System.Drawing.Point(0, 0);
      this.pnlTop.Name = "pnlTop";
      this.pnlTop.Size = new System.Drawing.Size(379, 44);
      this.pnlTop.TabIndex = 0;
      // 
      // lblHeader
      // 
      this.lblHeader.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.lblHeader.Location = new System.Drawing.Point(64, 10);
      this.lblHeader.Name = "lblHeader";
      this.lblHeader.Size = new System.Drawing.Size(280, 24);
      this.lblHeader.TabIndex = 0;
      this.lblHeader.Text = "Please, choose database and path to file in which file will be saved";
      this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // pictureBox
      // 
      this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
      this.pictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.pictureBox.Location = new System.Drawing.Point(7, 7);
      this.pictureBox.Name = "pictureBox";
      this.pictureBox.Size = new System.Drawing.Size(32, 32);
      this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
      this.pictureBox.TabIndex = 0;
      this.pictureBox.TabStop = false;
      // 
      // panel2
      // 
      this.panel2.Controls.Add(this.lblBottomSpan);
      this.panel2.Controls.Add(this.label2);
      this.panel2.Controls.Add(this.textEditFile1);
      this.panel2.Controls.Add(this.btnBrowse);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel2.Location = new System.Drawing.Point(0, 232);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(379, 56);
      this.panel2.TabIndex = 70;
      // 
      // lblBottomSpan
      // 
      this.lblBottomSpan.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.lblBottomSpan.Location = new System.Drawing.Point(10, 3);
      this.lblBottomSpan.Name = "lblBottomSpan";
      this.lblBottomSpan.Size = new System.Drawing.Size(351, 3);
      this.lblBottomSpan.TabIndex = 62;
      // 
      // tabPage2
      // 
      this.tabPage2.Controls.Add(this.label1);
      this.tabPage2.Controls.Add(this.rtbExplain);
      this.tabPage2.Location = new System.Drawing.Point(4, 22);
      this.tabPage2.Name = "tabPage2";
      this.tabPage2.Size = new System.Drawing.Size(379, 288);
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = "Explain";
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(8, 16);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(105, 16);
      this.label1.TabIndex = 1;
      this.label1.Text = "Database snapshot.";
      // 
      // rtbExplain
      // 
      this.rtbExplain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                                                                      | System.Windows.Forms.AnchorStyles.Left)
                                                                     | System.Windows.Forms.AnchorStyles.Right)));
      this.rtbExplain.BackColor = System.Drawing.SystemColors.Control;
      this.rtbExplain.Location = new System.Drawing.Point(9, 32);
      this.rtbExplain.Name = "rtbExplain";
      this.rtbExplain.ReadOnly = true;
      this.rtbExplain.Size = new System.Drawing.Size(360, 242);
      this.rtbExplain.TabIndex = 0;
      this.rtbExplain.Text = "A database \"snapshot\" is a binary file that stores information about the paramete" +
        "rs of the database and the objects in it.\r\n\r\nThe snapshot can prevent the user" +
        " from making a repeated connection to the database in order to change the projec" +
        "t settings.\r\n\r\nBecause the snapshot contains the date and time it was created," +
        " it is used primarily to track database changes (history). The mechanism that cr" +
        "eates snapshots can also provide a primitive form of version control.";
      // 
      // panel1
      // 
      this.panel1.Controls.Add(this.btnMake);
      this.panel1.Controls.Add(this.btnCancel);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panel1.Location = new System.Drawing.Point(0, 324);
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(398, 36);
      this.panel1.TabIndex = 66;
      // 
      // btnMake
      // 
      this.btnMake.Location = new System.Drawing.Point(228, 4);
      this.btnMake.Name = "btnMake";
      this.btnMake.TabIndex = 0;
      this.btnMake.Text = "&OK";
      this.btnMake.Click += new System.EventHandler(this.btnMake_Click_1);
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(308, 4);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.TabIndex = 1;
      this.btnCancel.Text = "Cancel";					
      // 
      // FormMakeSnapshot
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(398, 360);
      this.Controls.Add(this.panel1);
      this.Controls.Add(this.tabControl1);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "FormMakeSnapshot";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Create Snapshot";
      ((System.ComponentModel.ISupportInitialize)(this.textEditFile1.Properties)).EndInit();
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.panelCon1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.cbxDBList.Properties)).EndInit();
      this.pnlTop.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.tabPage2.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion


    //------------------------------------------------------------------
    public static bool Execute(object sowner, ConnectDlgEventArgs paramlink)
    {
      // paramlink must not be null, because its InstanceEnvironment is read before anything else.
      FormMakeSnapshot makesnapshotform = new FormMakeSnapshot(paramlink.InstanceEnvironment);
      makesnapshotform.ConnectArgs = paramlink;

      // This must come after the ConnectArgs assignment, because FillComboBox reads Link, which
      // goes through ConnectArgs.
      makesnapshotform.PrepareForm();
      makesnapshotform.ShowDialog();
      // The result is true only when OnCmdStop set DialogResult to OK after a successful create or
      // save. Cancel or closing the window gives false.
      bool returnresult = makesnapshotform.DialogResult == DialogResult.OK;

      // A form shown with ShowDialog is not disposed when it closes, so it is released here.
      makesnapshotform.Dispose();

      return returnresult;
    }


    //------------------------------------------------------------------
    private void MyInitializeComponents()
    {
      // Both radio buttons share one handler, so switching either way re-runs CheckStates.
      this.rbOptionConnected.CheckedChanged += new System.EventHandler(this.rbOptionConnected_CheckedChanged);
      this.rbOptionServer.CheckedChanged += new System.EventHandler(this.rbOptionConnected_CheckedChanged);

      // The connection control calls FillDBaseItems whenever it needs its list of databases.
      this.connectMySQL21.FillDBItems = new FillComboEventHandler(FillDBaseItems);

      // The designer checks rbOptionConnected, so at this point the combo is enabled, the
      // connection control is disabled and OK is disabled because the path is empty.
      CheckStates();
    }

    //------------------------------------------------------------------
    private void sButtonBrowse1_Click(object sender, System.EventArgs e)
    {
      // For a host "srv", database "shop" and the date 05-03-24, the proposed name is
      // "srv_shop_05-03-24". Backslashes are replaced because a file name cannot contain them.
      if (textEditFile1.Text == String.Empty)
      {
        saveFileDlg.FileName = this.GetDefaultFile().ToString().Replace("\\", "-");
      }
      else
      {
        saveFileDlg.FileName = textEditFile1.Text;
      }

      try
      {
        if (saveFileDlg.ShowDialog() == DialogResult.OK)
        {
          String retFile = saveFileDlg.FileName;
          textEditFile1.Text = retFile;
        }
        // The path box is read-only, so this dialog is the only way to set it, and OK is
        // re-evaluated afterwards.
        CheckStates();
      }
      catch
      {
        saveFileDlg.FileName = String.Empty;
        if (saveFileDlg.ShowDialog() == DialogResult.OK)
        {
          String retFile = saveFileDlg.FileName;
          textEditFile1.Text = retFile;
        }
        CheckStates();
      }
    }

    //------------------------------------------------------------------
    private void PrepareForm()
    {
      FillComboBox(cbxDBList);
    }

    //==================================================================
    private void FillDBaseItems(Object sender, ComboEventArgs args)
    {
      ConnectMySQL2 connectmysql = (ConnectMySQL2)sender;

      // The list is not returned synchronously. It arrives later through OnCmdStop and
      // StopGetDBList.
      args.ReturnState = false;

      PrepareGetDBList(connectmysql);

      StartGetDBList(connectmysql);
    }

    //------------------------------------------------------------------
    private void PrepareGetDBList(ConnectMySQL2 connectmysql)
    {
    }

    //------------------------------------------------------------------
    private void StartGetDBList(ConnectMySQL2 connectmysql)
    {
      // This starts a command manager if none is running yet.
      ICNSCommander commander = GetCurrentCommander();
      ConnectionOptions connectParams = new ConnectionOptions();
      connectParams.DataSource = connectmysql.Host;
      connectParams.Login = connectmysql.User;
      connectParams.Password = connectmysql.Password;
      connectParams.Protocol = connectmysql.Protocol;
      connectParams.Port = connectmysql.Port;
      connectParams.Timeout = connectmysql.Timeout;
      connectParams.Security = connectmysql.Security;
      // Only server-level parameters are sent here, with no database. The result of GetDBList
      // comes back through OnCmdStop.
      commander.SetConnectParams(connectParams, true, LogicalCommandArgs.Empty);
      commander.GetDBList(true, LogicalCommandArgs.Empty);
    }

    //------------------------------------------------------------------
    private void FillComboBox(DevExpress.XtraEditors.ComboBoxEdit cmbx)
        {
            // Adds a "DataSource.CurrentDB" entry for the source and then one for the target, each
            // only when the object tree has been built.
            cmbx.Properties.Items.Clear();
            try
            {
                string objName;
                if (Link.SourceServer != null && Link.State.DBObjectsTreeBuilt)
                {
                    objName = Link.SourceServer.Connection.Parameters.DataSource + "." +
                              Link.SourceServer.Connection.Parameters.CurrentDB;
                    m_SourceIdx = 0;
                    cmbx.Properties.Items.Add(objName);
                }
                else
                {
                    m_SourceIdx = -1;
                }

                if (Link.TargetServer != null && Link.State.DBObjectsTreeBuilt)
                {
                    objName = Link.TargetServer.Connection.Parameters.DataSource + "." +
                              Link.TargetServer.Connection.Parameters.CurrentDB;
                    cmbx.Properties.Items.Add(objName);
                    // With both servers present the source is 0 and the target is 1. With only the
                    // target present, the target is 0.
                    m_TargetIdx = (m_SourceIdx == 0) ? 1 : 0;
                }
                else
                {
                    m_TargetIdx = -1;
                }

                if (cmbx.Properties.Items.Count > 0)
                {
                    cmbx.SelectedIndex = 0;
                }

                // With no connected entries, the dialog falls back to the New option and the
                // Connected option cannot be chosen.
                if (cbxDBList.Properties.Items.Count == 0)
                {
                    rbOptionConnected.Checked = false;
                    rbOptionConnected.Enabled = false;
                    rbOptionServer.Checked = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are reported rather than propagated, so the combo may be left partly
                // filled.
                ExceptionCore.SendException(ex);
            }
        }

    //------------------------------------------------------------------
    private void btnMake_Click_1(object sender, System.EventArgs e)
    {
      ICNSCommander instCommander = cnscmder;
      instCommander.GetCurrentCmdManager();

      // The cursor is saved here so the finally block can restore it on every path.
      Cursor tmp_cursor = Cursor.Current;

      try
      {
        Cursor.Current = Cursors.WaitCursor;
        if (rbOptionServer.Checked)
        {
          try
          {
            // Unlike StartGetDBList, this also passes the database chosen in the connection
            // control.
            ConnectionOptions connectParams = new ConnectionOptions();
            connectParams.DataSource = connectMySQL21.Host;
            connectParams.Login = connectMySQL21.User;
            connectParams.Password = connectMySQL21.Password;
            connectParams.CurrentDB = connectMySQL21.Database;
            connectParams.Protocol = connectMySQL21.Protocol;
            connectParams.Port = connectMySQL21.Port;
            connectParams.Timeout = connectMySQL21.Timeout;
            connectParams.Security = connectMySQL21.Security;
            instCommander.CreateSnapshot(textEditFile1.Text, connectParams, LogicalCommandArgs.Empty);
          }
          catch
          {
            // Any exception from CreateSnapshot shows this message, and the dialog stays open.
            MessageBox.Show(FormMakeSnapshot.My_UI_MakeSnapshot_ErrorMessage, FormMakeSnapshot.My_UI_MakeSnapshot_Error,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
        else
        {
          // Failures are reported through ExceptionCore, and on success the dialog closes only
          // once OnCmdStop receives the save result.
          try
          {
            // The selected combo index decides between source and target. Any index that is not
            // the source index is treated as the target, when there is one.
            instCommander.SaveSnapshot(IsSource(cbxDBList.SelectedIndex) || m_TargetIdx < 0, textEditFile1.Text, LogicalCommandArgs.Empty);
          }
          catch (Exception ex)
          {
            ExceptionCore.SendException(ex);
          }
        }
      }
      finally
      {
        Cursor.Current = tmp_cursor;
      }
    }

    //------------------------------------------------------------------
    private bool IsSource(int index)
    {
      // When no source exists, an empty combo (index -1) still matches m_SourceIdx of -1 and
      // counts as the source.
      return m_SourceIdx == index;
    }

    //------------------------------------------------------------------
    private String GetDefaultFile()
    {
      // The name is built as server_database_date, with the date in invariant dd-MM-yy form. If
      // neither option is checked, the bare format string is returned.
      string format = "{0}_{1}_{2}";
      DateTime now = DateTime.Now;
      string nowTime = now.ToString("dd-MM-yy", DateTimeFormatInfo.InvariantInfo);

      if (rbOptionConnected.Checked)
      {
        // Uses the same source-or-target rule as the OK handler, so the proposed name matches the
        // database that will be saved.
        return (this.IsSource(cbxDBList.SelectedIndex) || m_TargetIdx < 0) ?
          String.Format(format, Link.SourceServer.Connection.Parameters.DataSource, Link.SourceServer.Connection.Parameters.CurrentDB, nowTime) :
          String.Format(format, Link.TargetServer.Connection.Parameters.DataSource, Link.TargetServer.Connection.Parameters.CurrentDB, nowTime);
      }
      else if (rbOptionServer.Checked)
        { return String.Format(format, connectMySQL21.Host, connectMySQL21.Database, nowTime); }
      else return format;
    }

    #region Events
    //------------------------------------------------------------------
    private void rbOptionConnected_CheckedChanged(object sender, System.EventArgs e)
    {
      CheckStates();
    }

    //------------------------------------------------------------------
    private void CheckStates()
    {
      // Exactly one input area is active at a time: the combo for Connected, or the connection
      // control for New.
      cbxDBList.Enabled = rbOptionConnected.Checked;
      connectMySQL21.Enabled = !rbOptionConnected.Checked;
      // OK needs a non-blank path and a valid choice of database.
      btnMake.Enabled = textEditFile1.Text.Trim().Length > 0 && CorrectFilled;
    }
    #endregion

    //------------------------------------------------------------------
    private void textEditFile1_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
    {
      CheckStates();
    }

    #region Properties
    //------------------------------------------------------------------
    public ConnectDlgEventArgs ConnectArgs
    {
      get { return m_ConnectArgs; }
      set
      {
        if (m_ConnectArgs != value)
          { m_ConnectArgs = value; }
      }
    }

    //------------------------------------------------------------------
    public bool CorrectFilled
    {
      get
      {
        // With Connected, the combo text must be non-blank. New always passes, because the
        // connection details are not checked here.
        return (rbOptionConnected.Checked && cbxDBList.Text.Trim().Length > 0) ||
                (rbOptionServer.Checked);
      }
    }

    //------------------------------------------------------------------
    public Parameters Link
    {
      get
      {
        // This requires ConnectArgs to be set, as Execute does before anything reads Link.
        return this.ConnectArgs.InstanceEnvironment.LinkParameters;
      }
    }
    #endregion

    #region On Form Events
    //------------------------------------------------------------------
    protected override void OnLoad(System.EventArgs e)
    {
      base.OnLoad(e);
      // The instance is applied here rather than in the constructor.
      SetInstance(m_cnsminstance);

      ICNSCommander instCommander = GetCurrentCommander();
      // The manager is made current before any command is issued from this form.
      instCommander.SetCurrentCmdManager(true);

      // This is subscribed on every load and removed in OnCmdStop after a successful create or
      // save.
      instCommander.CmdStop += new CmdStopEventHandler(this.OnCmdStop);

      this.connectMySQL21.DBListDropDown += new EventHandler(On_DBListDropDown);
    }

    //------------------------------------------------------------------
    private ICNSCommander GetCurrentCommander()
    {
      // The manager is created and started lazily, on first use.
      ICNSCommander CNSCommander = this.cnscmder;

      if (CNSCommander.GetCurrentCmdManager() == null)
      {
        CNSCommander.CreateCmdManager(false);
        CNSCommander.Start();
      }

      return CNSCommander;
    }

    //------------------------------------------------------------------
    private void OnCmdStop(Type typeCmd, CommandStopEventArgs e, params object[] oParams)
        {
            // The subclass check lets derived command types reach the same handling.
            if (typeCmd == typeof(CNSCmdCreateSnapshot) || typeCmd.IsSubclassOf(typeof(CNSCmdCreateSnapshot)))
            {
                if (e.ExecutionResult == CmdResultSuccessful)
                {
                    this.cnscmder.CmdStop -= new CmdStopEventHandler(this.OnCmdStop);
                    this.DialogResult = DialogResult.OK;
                }
                else if (e.ErrorException != null)
                {
                    ExceptionCore.SendException(e.ErrorException);
                }
            }

            if (typeCmd == typeof(CNSCmdSaveSnapshot) || typeCmd.IsSubclassOf(typeof(CNSCmdSaveSnapshot)))
            {
                if (e.ExecutionResult == CmdResultSuccessful)
                {
                    this.cnscmder.CmdStop -= new CmdStopEventHandler(this.OnCmdStop);
                    this.DialogResult = DialogResult.OK;
                }
                else if (e.ErrorException != null)
                {
                    ExceptionCore.SendException(e.ErrorException);
                }
            }

            if (typeCmd == typeof(CNSCmdGetDBList) || typeCmd.IsSubclassOf(typeof(CNSCmdGetDBList)))
            {
                // Starting with an empty array means a failed request still clears the control's
                // list.
                String[] dblist = new string[0];

                if (e.ExecutionResult == CmdResultSuccessful)
                {
                    // The database names are carried as the second element of oParams.
                    dblist = (String[])oParams[1];
                }
                else if (e.ErrorException != null)
                {
                    ExceptionCore.SendException(e.ErrorException);
                }

                StopGetDBList(dblist);
            }
        }

    //==================================================================
    private void StopGetDBList(string[] saDBList)
    {
      // Hands the received list to the connection control, which completes the fill started in
      // FillDBaseItems.
      this.connectMySQL21.DBList = saDBList;
    }

    //------------------------------------------------------------------
    private void On_DBListDropDown(Object sender, EventArgs e)
    {
    }
    #endregion
  }
}
