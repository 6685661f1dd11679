/*
 * A user control that edits one task's settings: program and start paths, a comment, the run-as
 * user, an enabled flag, a run-only-when-logged-on flag and a password. Every public property
 * except Password reads or writes a child control directly, so the control holds no other copy of
 * those values. The password is kept in a field and mirrored into a reusable password dialog.
 * Accepting that dialog updates the field; cancelling it resets the dialog. The browse button
 * writes the chosen file, in quotes, into the path box.
 */
namespace Quest.Windows.UI.Shared.RecurrenceScheduler.Controls
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class TaskCtrl : UserControl
    {
        #region ================VARIABLES================
        private PictureBox m_imgTask;
        private TextBox m_txtPath;
        private TextBox m_txtStartPath;
        private Label m_lblStart;
        private TextBox m_txtComment;
        private Label m_lblComment;
        private Label m_lblRunAs;
        private Button m_btnPass;
        private CheckBox m_chkEnabled;
        private CheckBox m_chkRunOnly;
        private OpenFileDialog m_dlgOpenFile;
        /// <summary>
        /// Created in the constructor rather than in InitializeComponent, so it is not tracked by
        /// components and Dispose releases it separately.
        /// </summary>
        private SetPwdDialog m_dlgSetPwd;
        private TextBox m_txtUser;
        /// <summary>
        /// Last accepted password; the only property value not stored in a child control.
        /// </summary>
        private string m_strPassword;
        private Label m_TaskPath;
        private Label m_lblSplit1;
        private Label m_lblRun;
        private Button m_btnBrowseLink;
        private Label m_lblSpli2;
        private Container components;
        #endregion

        #region ================C'TOR:TaskCtrl()================
        /// <summary>
        /// Constructor: intitalizes fields etc.
        /// </summary>
        public TaskCtrl()
        {
            // Must run first, because every property below dereferences controls created here.
            InitializeComponent();

            // One dialog instance is reused for every click, so it keeps its text between
            // showings.
            m_dlgSetPwd = new SetPwdDialog();
            m_dlgSetPwd.StartPosition = FormStartPosition.CenterParent;
            // Starts empty, so Password returns "" until something is assigned or accepted.
            m_strPassword = string.Empty;
        }
        #endregion
        #region ================PROPERTIES================
        /// <summary>
        /// Task image property.
        /// </summary>
        public PictureBox Picture
        {
            // The setter only replaces the field; the PictureBox added to Controls during
            // InitializeComponent stays on the control.
            get { return m_imgTask; }
            set { m_imgTask = value; }
        }

        /// <summary>
        /// Task path property
        /// </summary>
        public string JobPath
        {
            // Reads the label m_TaskPath, whereas TaskPath reads the text box m_txtPath.
            get { return m_TaskPath.Text; }
            set { m_TaskPath.Text = value; }

        }

        /// <summary>
        /// Task path property
        /// </summary>
        public string TaskPath
        {
            // Holds the quotes added by the browse button, so callers get "\"C:\a.exe\"" rather
            // than C:\a.exe.
            get { return m_txtPath.Text; }
            set { m_txtPath.Text = value; }

        }

        /// <summary>
        /// Start path property
        /// </summary>
        public string StartTaskPath
        {
            get { return m_txtStartPath.Text; }
            set { m_txtStartPath.Text = value; }
        }

        /// <summary>
        /// Comment property
        /// </summary>
        public string Comments
        {
            get { return m_txtComment.Text; }
            set { m_txtComment.Text = value; }
        }

        /// <summary>
        /// User property
        /// </summary>
        public string User
        {
            get { return m_txtUser.Text; }
            set { m_txtUser.Text = value; }
        }

        /// <summary>
        /// Enabled proprty.
        /// </summary>
        public bool IsEnabled
        {
            get { return m_chkEnabled.Checked; }
            set { m_chkEnabled.Checked = value; }
        }

        /// <summary>
        /// Run only when logged on property.
        /// </summary>
        public bool IsRunLoggedOnOnly
        {
            get { return m_chkRunOnly.Checked; }
            set { m_chkRunOnly.Checked = value; }
        }

        /// <summary>
        /// Password property
        /// </summary>
        public string Password
        {
            get { return m_strPassword; }
            set
            {
                // Updating both keeps them in step, so a later cancelled dialog falls back to this
                // value.
                m_dlgSetPwd.Password = value;
                m_strPassword = value;
            }
        }
        #endregion

        #region ================METHODS: method protected override void Dispose()================
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components is only released when non-null.
            if( disposing && components != null )
            {
                components.Dispose();
            }
            // Owned by the task form once shown (see RecurrenceScheduler.Dispose).
            if( disposing )
                m_dlgSetPwd.Dispose();
            base.Dispose( disposing );
        }
        #endregion

        #region ================Component Designer generated code=============
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
        {
            ResourceManager resources = new ResourceManager(typeof(TaskCtrl));
            this.m_imgTask = new PictureBox();
            this.m_TaskPath = new Label();
            this.m_lblRun = new Label();
            this.m_txtPath = new TextBox();
            this.m_btnBrowseLink = new Button();
            this.m_txtStartPath = new TextBox();
            this.m_lblStart = new Label();
            this.m_txtComment = new TextBox();
            this.m_lblComment = new Label();
            this.m_lblRunAs = new Label();
            this.m_txtUser = new TextBox();
            this.m_btnPass = new Button();
            this.m_chkEnabled = new CheckBox();
            this.m_chkRunOnly = new CheckBox();
            this.m_dlgOpenFile = new OpenFileDialog();
            this.m_lblSplit1 = new Label();
            this.m_lblSpli2 = new Label();
            this.SuspendLayout();
            // 
            // m_imgTask
            // 
            this.m_imgTask.AccessibleDescription = resources.GetString("m_imgTask.AccessibleDescription");
            this.m_imgTask.AccessibleName = resources.GetString("m_imgTask.AccessibleName");
            this.m_imgTask.Anchor = (AnchorStyles)(resources.GetObject("m_imgTask.Anchor"));
            this.m_imgTask.BackgroundImage = ((Image)(resources.GetObject("m_imgTask.BackgroundImage")));
            this.m_imgTask.Dock = (DockStyle)(resources.GetObject("m_imgTask.Dock"));
            this.m_imgTask.Enabled = (bool)(resources.GetObject("m_imgTask.Enabled"));
            this.m_imgTask.Font = ((Font)(resources.GetObject("m_imgTask.Font")));
            this.m_imgTask.Image = ((Image)(resources.GetObject("m_imgTask.Image")));
            this.m_imgTask.ImeMode = (ImeMode)(resources.GetObject("m_imgTask.ImeMode"));
            this.m_imgTask.Location = ((Point)(resources.GetObject("m_imgTask.Location")));
            this.m_imgTask.Name = "m_imgTask";
            this.m_imgTask.RightToLeft = (RightToLeft)(resources.GetObject("m_imgTask.RightToLeft"));
            this.m_imgTask.Size = ((Size)(resources.GetObject("m_imgTask.Size")));
            this.m_imgTask.SizeMode = (PictureBoxSizeMode)(resources.GetObject("m_imgTask.SizeMode"));
            this.m_imgTask.TabIndex = (int)(resources.GetObject("m_imgTask.TabIndex"));
            this.m_imgTask.TabStop = false;
            this.m_imgTask.Text = resources.GetString("m_imgTask.Text");
            this.m_imgTask.Visible = (bool)(resources.GetObject("m_imgTask.Visible"));
            // 
            // m_TaskPath
            // 
            this.m_TaskPath.AccessibleDescription = resources.GetString("m_TaskPath.AccessibleDescription");
            this.m_TaskPath.AccessibleName = resources.GetString("m_TaskPath.AccessibleName");
            this.m_TaskPath.Anchor = (AnchorStyles)(resources.GetObject("m_TaskPath.Anchor"));
            this.m_TaskPath.AutoSize = (bool)(resources.GetObject("m_TaskPath.AutoSize"));
            this.m_TaskPath.Dock = (DockStyle)(resources.GetObject("m_TaskPath.Dock"));
            this.m_TaskPath.Enabled = (bool)(resources.GetObject("m_TaskPath.Enabled"));
            this.m_TaskPath.Font = ((Font)(resources.GetObject("m_TaskPath.Font")));
            this.m_TaskPath.Image = ((Image)(resources.GetObject("m_TaskPath.Image")));
            this.m_TaskPath.ImageAlign = (ContentAlignment)(resources.GetObject("m_TaskPath.ImageAlign"));
            this.m_TaskPath.ImageIndex = (int)(resources.GetObject("m_TaskPath.ImageIndex"));
            this.m_TaskPath.ImeMode = (ImeMode)(resources.GetObject("m_TaskPath.ImeMode"));
            this.m_TaskPath.Location = ((Point)(resources.GetObject("m_TaskPath.Location")));
            this.m_TaskPath.Name = "m_TaskPath";
            this.m_TaskPath.RightToLeft = (RightToLeft)(resources.GetObject("m_TaskPath.RightToLeft"));
            this.m_TaskPath.Size = ((Size)(resources.GetObject("m_TaskPath.Size")));
            this.m_TaskPath.TabIndex = (int)(resources.GetObject("m_TaskPath.TabIndex"));
            this.m_TaskPath.Text = resources.GetString("m_TaskPath.Text");
            this.m_TaskPath.TextAlign = (ContentAlignment)(resources.GetObject("m_TaskPath.TextAlign"));
            this.m_TaskPath.Visible = (bool)(resources.GetObject("m_TaskPath.Visible"));
            // 
            // m_lblRun
            // 
            this.m_lblRun.AccessibleDescription = resources.GetString("m_lblRun.AccessibleDescription");
            this.m_lblRun.AccessibleName = resources.GetString("m_lblRun.AccessibleName");
            this.m_lblRun.Anchor = (AnchorStyles)(resources.GetObject("m_lblRun.Anchor"));
            this.m_lblRun.AutoSize = (bool)(resources.GetObject("m_lblRun.AutoSize"));
            this.m_lblRun.Dock = (DockStyle)(resources.GetObject("m_lblRun.Dock"));
            this.m_lblRun.Enabled = (bool)(resources.GetObject("m_lblRun.Enabled"));
            this.m_lblRun.Font = ((Font)(resources.GetObject("m_lblRun.Font")));
            this.m_lblRun.Image = ((Image)(resources.GetObject("m_lblRun.Image")));
            this.m_lblRun.ImageAlign = (ContentAlignment)(resources.GetObject("m_lblRun.ImageAlign"));
            this.m_lblRun.ImageIndex = (int)(resources.GetObject("m_lblRun.ImageIndex"));
            this.m_lblRun.ImeMode = (ImeMode)(resources.GetObject("m_lblRun.ImeMode"));
            this.m_lblRun.Location = ((Point)(resources.GetObject("m_lblRun.Location")));
            this.m_lblRun.Name = "m_lblRun";
            this.m_lblRun.RightToLeft = (RightToLeft)(resources.GetObject("m_lblRun.RightToLeft"));
            this.m_lblRun.Size = ((Size)(resources.GetObject("m_lblRun.Size")));
            this.m_lblRun.TabIndex = (int)(resources.GetObject("m_lblRun.TabIndex"));
            this.m_lblRun.Text = resources.GetString("m_lblRun.Text");
            this.m_lblRun.TextAlign = (ContentAlignment)(resources.GetObject("m_lblRun.TextAlign"));
            this.m_lblRun.Visible = (bool)(resources.GetObject("m_lblRun.Visible"));
            // 
            // m_txtPath
            // 
            this.m_txtPath.AccessibleDescription = resources.GetString("m_txtPath.AccessibleDescription");
            this.m_txtPath.AccessibleName = resources.GetString("m_txtPath.AccessibleName");
            this.m_txtPath.Anchor = (AnchorStyles)(resources.GetObject("m_txtPath.Anchor"));
            this.m_txtPath.AutoSize = (bool)(resources.GetObject("m_txtPath.AutoSize"));
            this.m_txtPath.BackgroundImage = ((Image)(resources.GetObject("m_txtPath.BackgroundImage")));
            this.m_txtPath.Dock = (DockStyle)(resources.GetObject("m_txtPath.Dock"));
            this.m_txtPath.Enabled = (bool)(resources.GetObject("m_txtPath.Enabled"));
            this.m_txtPath.Font = ((Font)(resources.GetObject("m_txtPath.Font")));
            this.m_txtPath.ImeMode = (ImeMode)(resources.GetObject("m_txtPath.ImeMode"));
            this.m_txtPath.Location = ((Point)(resources.GetObject("m_txtPath.Location")));
            this.m_txtPath.MaxLength = (int)(resources.GetObject("m_txtPath.MaxLength"));
            this.m_txtPath.Multiline = (bool)(resources.GetObject("m_txtPath.Multiline"));
            this.m_txtPath.Name = "m_txtPath";
            this.m_txtPath.PasswordChar = (char)(resources.GetObject("m_txtPath.PasswordChar"));
            this.m_txtPath.RightToLeft = (RightToLeft)(resources.GetObject("m_txtPath.RightToLeft"));
            this.m_txtPath.ScrollBars = (ScrollBars)(resources.GetObject("m_txtPath.ScrollBars"));
            this.m_txtPath.Size = ((Size)(resources.GetObject("m_txtPath.Size")));
            this.m_txtPath.TabIndex = (int)(resources.GetObject("m_txtPath.TabIndex"));
            this.m_txtPath.Text = resources.GetString("m_txtPath.Text");
            this.m_txtPath.TextAlign = (HorizontalAlignment)(resources.GetObject("m_txtPath.TextAlign"));
            this.m_txtPath.Visible = (bool)(resources.GetObject("m_txtPath.Visible"));
            this.m_txtPath.WordWrap = (bool)(resources.GetObject("m_txtPath.WordWrap"));
            // 
            // m_btnBrowseLink
            // 
            this.m_btnBrowseLink.AccessibleDescription = resources.GetString("m_btnBrowseLink.AccessibleDescription");
            this.m_btnBrowseLink.AccessibleName = resources.GetString("m_btnBrowseLink.AccessibleName");
            this.m_btnBrowseLink.Anchor = (AnchorStyles)(resources.GetObject("m_btnBrowseLink.Anchor"));
            this.m_btnBrowseLink.BackgroundImage = ((Image)(resources.GetObject("m_btnBrowseLink.BackgroundImage")));
            this.m_btnBrowseLink.Dock = (DockStyle)(resources.GetObject("m_btnBrowseLink.Dock"));
            this.m_btnBrowseLink.Enabled = (bool)(resources.GetObject("m_btnBrowseLink.Enabled"));
            this.m_btnBrowseLink.FlatStyle = (FlatStyle)(resources.GetObject("m_btnBrowseLink.FlatStyle"));
            this.m_btnBrowseLink.Font = ((Font)(resources.GetObject("m_btnBrowseLink.Font")));
            this.m_btnBrowseLink.Image = ((Image)(resources.GetObject("m_btnBrowseLink.Image")));
            this.m_btnBrowseLink.ImageAlign = (ContentAlignment)(resources.GetObject("m_btnBrowseLink.ImageAlign"));
            this.m_btnBrowseLink.ImageIndex = (int)(resources.GetObject("m_btnBrowseLink.ImageIndex"));
            this.m_btnBrowseLink.ImeMode = (ImeMode)(resources.GetObject("m_btnBrowseLink.ImeMode"));
            this.m_btnBrowseLink.Location = ((Point)(resources.GetObject("m_btnBrowseLink.Location")));
            this.m_btnBrowseLink.Name = "m_btnBrowseLink";
            this.m_btnBrowseLink.RightToLeft = (RightToLeft)(resources.GetObject("m_btnBrowseLink.RightToLeft"));
            this.m_btnBrowseLink.Size = ((Size)(resources.GetObject("m_btnBrowseLink.Size")));
            this.m_btnBrowseLink.TabIndex = (int)(resources.GetObject("m_btnBrowseLink.TabIndex"));
            this.m_btnBrowseLink.Text = resources.GetString("m_btnBrowseLink.Text");
            this.m_btnBrowseLink.TextAlign = (ContentAlignment)(resources.GetObject("m_btnBrowseLink.TextAlign"));
            this.m_btnBrowseLink.Visible = (bool)(resources.GetObject("m_btnBrowseLink.Visible"));
            this.m_btnBrowseLink.Click += new EventHandler(this.m_btnBrowseLink_Click);
            // 
            // m_txtStartPath
            // 
            this.m_txtStartPath.AccessibleDescription = resources.GetString("m_txtStartPath.AccessibleDescription");
            this.m_txtStartPath.AccessibleName = resources.GetString("m_txtStartPath.AccessibleName");
            this.m_txtStartPath.Anchor = (AnchorStyles)(resources.GetObject("m_txtStartPath.Anchor"));
            this.m_txtStartPath.AutoSize = (bool)(resources.GetObject("m_txtStartPath.AutoSize"));
            this.m_txtStartPath.BackgroundImage = ((Image)(resources.GetObject("m_txtStartPath.BackgroundImage")));
            this.m_txtStartPath.Dock = (DockStyle)(resources.GetObject("m_txtStartPath.Dock"));
            this.m_txtStartPath.Enabled = (bool)(resources.GetObject("m_txtStartPath.Enabled"));
            this.m_txtStartPath.Font = ((Font)(resources.GetObject("m_txtStartPath.Font")));
            this.m_txtStartPath.ImeMode = (ImeMode)(resources.GetObject("m_txtStartPath.ImeMode"));
            this.m_txtStartPath.Location = ((Point)(resources.GetObject("m_txtStartPath.Location")));
            this.m_txtStartPath.MaxLength = (int)(resources.GetObject("m_txtStartPath.MaxLength"));
            this.m_txtStartPath.Multiline = (bool)(resources.GetObject("m_txtStartPath.Multiline"));
            this.m_txtStartPath.Name = "m_txtStartPath";
            this.m_txtStartPath.PasswordChar = (char)(resources.GetObject("m_txtStartPath.PasswordChar"));
            this.m_txtStartPath.RightToLeft = (RightToLeft)(resources.GetObject("m_txtStartPath.RightToLeft"));
            this.m_txtStartPath.ScrollBars = (ScrollBars)(resources.GetObject("m_txtStartPath.ScrollBars"));
            this.m_txtStartPath.Size = ((Size)(resources.GetObject("m_txtStartPath.Size")));
            this.m_txtStartPath.TabIndex = (int)(resources.GetObject("m_txtStartPath.TabIndex"));
            this.m_txtStartPath.Text = resources.GetString("m_txtStartPath.Text");
            this.m_txtStartPath.TextAlign = (HorizontalAlignment)(resources.GetObject("m_txtStartPath.TextAlign"));
            this.m_txtStartPath.Visible = (bool)(resources.GetObject("m_txtStartPath.Visible"));
            this.m_txtStartPath.WordWrap = (bool)(resources.GetObject("m_txtStartPath.WordWrap"));
            // 
            // m_lblStart
            // 
            this.m_lblStart.AccessibleDescription = resources.GetString("m_lblStart.AccessibleDescription");
            this.m_lblStart.AccessibleName = resources.GetString("m_lblStart.AccessibleName");
            this.m_lblStart.Anchor = (AnchorStyles)(resources.GetObject("m_lblStart.Anchor"));
            this.m_lblStart.AutoSize = (bool)(resources.GetObject("m_lblStart.AutoSize"));
            this.m_lblStart.Dock = (DockStyle)(resources.GetObject("m_lblStart.Dock"));
            this.m_lblStart.Enabled = (bool)(resources.GetObject("m_lblStart.Enabled"));
            this.m_lblStart.Font = ((Font)(resources.GetObject("m_lblStart.Font")));
            this.m_lblStart.Image = ((Image)(resources.GetObject("m_lblStart.Image")));
            this.m_lblStart.ImageAlign = (ContentAlignment)(resources.GetObject("m_lblStart.ImageAlign"));
            this.m_lblStart.ImageIndex = (int)(resources.GetObject("m_lblStart.ImageIndex"));
            this.m_lblStart.ImeMode = (ImeMode)(resources.GetObject("m_lblStart.ImeMode"));
            this.m_lblStart.Location = ((Point)(resources.GetObject("m_lblStart.Location")));
            this.m_lblStart.Name = "m_lblStart";
            this.m_lblStart.RightToLeft = (RightToLeft)(resources.GetObject("m_lblStart.RightToLeft"));
            this.m_lblStart.Size = ((Size)(resources.GetObject("m_lblStart.Size")));
            this.m_lblStart.TabIndex = (int)(resources.GetObject("m_lblStart.TabIndex"));
            this.m_lblStart.Text = resources.GetString("m_lblStart.Text");
            this.m_lblStart.TextAlign = (ContentAlignment)(resources.GetObject("m_lblStart.TextAlign"));
            this.m_lblStart.Visible = (bool)(resources.GetObject("m_lblStart.Visible"));
            // 
            // m_txtComment
            // 
            this.m_txtComment.AccessibleDescription = resources.GetString("m_txtComment.AccessibleDescription");
            this.m_txtComment.AccessibleName = resources.GetString("m_txtComment.AccessibleName");
            this.m_txtComment.Anchor = (AnchorStyles)(resources.GetObject("m_txtComment.Anchor"));
            this.m_txtComment.AutoSize = (bool)(resources.GetObject("m_txtComment.AutoSize"));
            this.m_txtComment.BackgroundImage = ((Image)(resources.GetObject("m_txtComment.BackgroundImage")));
            this.m_txtComment.Dock = (DockStyle)(resources.GetObject("m_txtComment.Dock"));
            this.m_txtComment.Enabled = (bool)(resources.GetObject("m_txtComment.Enabled"));
            this.m_txtComment.Font = ((Font)(resources.GetObject("m_txtComment.Font")));
            this.m_txtComment.ImeMode = (ImeMode)(resources.GetObject("m_txtComment.ImeMode"));
            this.m_txtComment.Location = ((Point)(resources.GetObject("m_txtComment.Location")));
            this.m_txtComment.MaxLength = (int)(resources.GetObject("m_txtComment.MaxLength"));
            this.m_txtComment.Multiline = (bool)(resources.GetObject("m_txtComment.Multiline"));
            this.m_txtComment.Name = "m_txtComment";
            this.m_txtComment.PasswordChar = (char)(resources.GetObject("m_txtComment.PasswordChar"));
            this.m_txtComment.RightToLeft = (RightToLeft)(resources.GetObject("m_txtComment.RightToLeft"));
            this.m_txtComment.ScrollBars = (ScrollBars)(resources.GetObject("m_txtComment.ScrollBars"));
            this.m_txtComment.Size = ((Size)(resources.GetObject("m_txtComment.Size")));
            this.m_txtComment.TabIndex = (int)(resources.GetObject("m_txtComment.TabIndex"));
            this.m_txtComment.Text = resources.GetString("m_txtComment.Text");
            this.m_txtComment.TextAlign = (HorizontalAlignment)(resources.GetObject("m_txtComment.TextAlign"));
            this.m_txtComment.Visible = (bool)(resources.GetObject("m_txtComment.Visible"));
            this.m_txtComment.WordWrap = (bool)(resources.GetObject("m_txtComment.WordWrap"));
            // 
            // m_lblComment
            // 
            this.m_lblComment.AccessibleDescription = resources.GetString("m_lblComment.AccessibleDescription");
            this.m_lblComment.AccessibleName = resources.GetString("m_lblComment.AccessibleName");
            this.m_lblComment.Anchor = (AnchorStyles)(resources.GetObject("m_lblComment.Anchor"));
            this.m_lblComment.AutoSize = (bool)(resources.GetObject("m_lblComment.AutoSize"));
            this.m_lblComment.Dock = (DockStyle)(resources.GetObject("m_lblComment.Dock"));
            this.m_lblComment.Enabled = (bool)(resources.GetObject("m_lblComment.Enabled"));
            this.m_lblComment.Font = ((Font)(resources.GetObject("m_lblComment.Font")));
            this.m_lblComment.Image = ((Image)(resources.GetObject("m_lblComment.Image")));
            this.m_lblComment.ImageAlign = (ContentAlignment)(resources.GetObject("m_lblComment.ImageAlign"));
            this.m_lblComment.ImageIndex = (int)(resources.GetObject("m_lblComment.ImageIndex"));
            this.m_lblComment.ImeMode = (ImeMode)(resources.GetObject("m_lblComment.ImeMode"));
            this.m_lblComment.Location = ((Point)(resources.GetObject("m_lblComment.Location")));
            this.m_lblComment.Name = "m_lblComment";
            this.m_lblComment.RightToLeft = (RightToLeft)(resources.GetObject("m_lblComment.RightToLeft"));
            this.m_lblComment.Size = ((Size)(resources.GetObject("m_lblComment.Size")));
            this.m_lblComment.TabIndex = (int)(resources.GetObject("m_lblComment.TabIndex"));
            this.m_lblComment.Text = resources.GetString("m_lblComment.Text");
            this.m_lblComment.TextAlign = (ContentAlignment)(resources.GetObject("m_lblComment.TextAlign"));
            this.m_lblComment.Visible = (bool)(resources.GetObject("m_lblComment.Visible"));
            // 
            // m_lblRunAs
            // 
            this.m_lblRunAs.AccessibleDescription = resources.GetString("m_lblRunAs.AccessibleDescription");
            this.m_lblRunAs.AccessibleName = resources.GetString("m_lblRunAs.AccessibleName");
            this.m_lblRunAs.Anchor = (AnchorStyles)(resources.GetObject("m_lblRunAs.Anchor"));
            this.m_lblRunAs.AutoSize = (bool)(resources.GetObject("m_lblRunAs.AutoSize"));
            this.m_lblRunAs.Dock = (DockStyle)(resources.GetObject("m_lblRunAs.Dock"));
            this.m_lblRunAs.Enabled = (bool)(resources.GetObject("m_lblRunAs.Enabled"));
            this.m_lblRunAs.Font = ((Font)(resources.GetObject("m_lblRunAs.Font")));
            this.m_lblRunAs.Image = ((Image)(resources.GetObject("m_lblRunAs.Image")));
            this.m_lblRunAs.ImageAlign = (ContentAlignment)(resources.GetObject("m_lblRunAs.ImageAlign"));
            this.m_lblRunAs.ImageIndex = (int)(resources.GetObject("m_lblRunAs.ImageIndex"));
            this.m_lblRunAs.ImeMode = (ImeMode)(resources.GetObject("m_lblRunAs.ImeMode"));
            this.m_lblRunAs.Location = ((Point)(resources.GetObject("m_lblRunAs.Location")));
            this.m_lblRunAs.Name = "m_lblRunAs";
            this.m_lblRunAs.RightToLeft = (RightToLeft)(resources.GetObject("m_lblRunAs.RightToLeft"));
            this.m_lblRunAs.Size = ((Size)(resources.GetObject("m_lblRunAs.Size")));
            this.m_lblRunAs.TabIndex = (int)(resources.GetObject("m_lblRunAs.TabIndex"));
            this.m_lblRunAs.Text = resources.GetString("m_lblRunAs.Text");
            this.m_lblRunAs.TextAlign = (ContentAlignment)(resources.GetObject("m_lblRunAs.TextAlign"));
            this.m_lblRunAs.Visible = (bool)(resources.GetObject("m_lblRunAs.Visible"));
            // 
            // m_txtUser
            // 
            this.m_txtUser.AccessibleDescription = resources.GetString("m_txtUser.AccessibleDescription");
            this.m_txtUser.AccessibleName = resources.GetString("m_txtUser.AccessibleName");
            this.m_txtUser.Anchor = (AnchorStyles)(resources.GetObject("m_txtUser.Anchor"));
            this.m_txtUser.AutoSize = (bool)(resources.GetObject("m_txtUser.AutoSize"));
            this.m_txtUser.BackgroundImage = ((Image)(resources.GetObject("m_txtUser.BackgroundImage")));
            this.m_txtUser.Dock = (DockStyle)(resources.GetObject("m_txtUser.Dock"));
            this.m_txtUser.Enabled = (bool)(resources.GetObject("m_txtUser.Enabled"));
            this.m_txtUser.Font = ((Font)(resources.GetObject("m_txtUser.Font")));
            this.m_txtUser.ImeMode = (ImeMode)(resources.GetObject("m_txtUser.ImeMode"));
            this.m_txtUser.Location = ((Point)(resources.GetObject("m_txtUser.Location")));
            this.m_txtUser.MaxLength = (int)(resources.GetObject("m_txtUser.MaxLength"));
            this.m_txtUser.Multiline = (bool)(resources.GetObject("m_txtUser.Multiline"));
            this.m_txtUser.Name = "m_txtUser";
            this.m_txtUser.PasswordChar = (char)(resources.GetObject("m_txtUser.PasswordChar"));
            this.m_txtUser.RightToLeft = (RightToLeft)(resources.GetObject("m_txtUser.RightToLeft"));
            this.m_txtUser.ScrollBars = (ScrollBars)(resources.GetObject("m_txtUser.ScrollBars"));
            this.m_txtUser.Size = ((Size)(resources.GetObject("m_txtUser.Size")));
            this.m_txtUser.TabIndex = (int)(resources.GetObject("m_txtUser.TabIndex"));
            this.m_txtUser.Text = resources.GetString("m_txtUser.Text");
            this.m_txtUser.TextAlign = (HorizontalAlignment)(resources.GetObject("m_txtUser.TextAlign"));
            this.m_txtUser.Visible = (bool)(resources.GetObject("m_txtUser.Visible"));
            this.m_txtUser.WordWrap = (bool)(resources.GetObject("m_txtUser.WordWrap"));
            // 
            // m_btnPass
            // 
            this.m_btnPass.AccessibleDescription = resources.GetString("m_btnPass.AccessibleDescription");
            this.m_btnPass.AccessibleName = resources.GetString("m_btnPass.AccessibleName");
            this.m_btnPass.Anchor = (AnchorStyles)(resources.GetObject("m_btnPass.Anchor"));
            this.m_btnPass.BackgroundImage = ((Image)(resources.GetObject("m_btnPass.BackgroundImage")));
            this.m_btnPass.Dock = (DockStyle)(resources.GetObject("m_btnPass.Dock"));
            this.m_btnPass.Enabled = (bool)(resources.GetObject("m_btnPass.Enabled"));
            this.m_btnPass.FlatStyle = (FlatStyle)(resources.GetObject("m_btnPass.FlatStyle"));
            this.m_btnPass.Font = ((Font)(resources.GetObject("m_btnPass.Font")));
            this.m_btnPass.Image = ((Image)(resources.GetObject("m_btnPass.Image")));
            this.m_btnPass.ImageAlign = (ContentAlignment)(resources.GetObject("m_btnPass.ImageAlign"));
            this.m_btnPass.ImageIndex = (int)(resources.GetObject("m_btnPass.ImageIndex"));
            this.m_btnPass.ImeMode = (ImeMode)(resources.GetObject("m_btnPass.ImeMode"));
            this.m_btnPass.Location = ((Point)(resources.GetObject("m_btnPass.Location")));
            this.m_btnPass.Name = "m_btnPass";
            this.m_btnPass.RightToLeft = (RightToLeft)(resources.GetObject("m_btnPass.RightToLeft"));
            this.m_btnPass.Size = ((Size)(resources.GetObject("m_btnPass.Size")));
            this.m_btnPass.TabIndex = (int)(resources.GetObject("m_btnPass.TabIndex"));
            this.m_btnPass.Text = resources.GetString("m_btnPass.Text");
            this.m_btnPass.TextAlign = (ContentAlignment)(resources.GetObject("m_btnPass.TextAlign"));
            this.m_btnPass.Visible = (bool)(resources.GetObject("m_btnPass.Visible"));
            this.m_btnPass.Click += new EventHandler(this.m_btnPass_Click);
            // 
            // m_chkEnabled
            // 
            this.m_chkEnabled.AccessibleDescription = resources.GetString("m_chkEnabled.AccessibleDescription");
            this.m_chkEnabled.AccessibleName = resources.GetString("m_chkEnabled.AccessibleName");
            this.m_chkEnabled.Anchor = (AnchorStyles)(resources.GetObject("m_chkEnabled.Anchor"));
            this.m_chkEnabled.Appearance = (Appearance)(resources.GetObject("m_chkEnabled.Appearance"));
            this.m_chkEnabled.BackgroundImage = ((Image)(resources.GetObject("m_chkEnabled.BackgroundImage")));
            this.m_chkEnabled.CheckAlign = (ContentAlignment)(resources.GetObject("m_chkEnabled.CheckAlign"));
            this.m_chkEnabled.Checked = true;
            this.m_chkEnabled.CheckState = CheckState.Checked;
            this.m_chkEnabled.Dock = (DockStyle)(resources.GetObject("m_chkEnabled.Dock"));
            this.m_chkEnabled.Enabled = (bool)(resources.GetObject("m_chkEnabled.Enabled"));
            this.m_chkEnabled.FlatStyle = (FlatStyle)(resources.GetObject("m_chkEnabled.FlatStyle"));
            this.m_chkEnabled.Font = ((Font)(resources.GetObject("m_chkEnabled.Font")));
            this.m_chkEnabled.Image = ((Image)(resources.GetObject("m_chkEnabled.Image")));
            this.m_chkEnabled.ImageAlign = (ContentAlignment)(resources.GetObject("m_chkEnabled.ImageAlign"));
            this.m_chkEnabled.ImageIndex = (int)(resources.GetObject("m_chkEnabled.ImageIndex"));
            this.m_chkEnabled.ImeMode = (ImeMode)(resources.GetObject("m_chkEnabled.ImeMode"));
            this.m_chkEnabled.Location = ((Point)(resources.GetObject("m_chkEnabled.Location")));
            this.m_chkEnabled.Name = "m_chkEnabled";
            this.m_chkEnabled.RightToLeft = (RightToLeft)(resources.GetObject("m_chkEnabled.RightToLeft"));
            this.m_chkEnabled.Size = ((Size)(resources.GetObject("m_chkEnabled.Size")));
            this.m_chkEnabled.TabIndex = (int)(resources.GetObject("m_chkEnabled.TabIndex"));
            this.m_chkEnabled.Text = resources.GetString("m_chkEnabled.Text");
            this.m_chkEnabled.TextAlign = (ContentAlignment)(resources.GetObject("m_chkEnabled.TextAlign"));
            this.m_chkEnabled.Visible = (bool)(resources.GetObject("m_chkEnabled.Visible"));
            // 
            // m_chkRunOnly
            // 
            this.m_chkRunOnly.AccessibleDescription = resources.GetString("m_chkRunOnly.AccessibleDescription");
            this.m_chkRunOnly.AccessibleName = resources.GetString("m_chkRunOnly.AccessibleName");
            this.m_chkRunOnly.Anchor = (AnchorStyles)(resources.GetObject("m_chkRunOnly.Anchor"));
            this.m_chkRunOnly.Appearance = (Appearance)(resources.GetObject("m_chkRunOnly.Appearance"));
            this.m_chkRunOnly.BackgroundImage = ((Image)(resources.GetObject("m_chkRunOnly.BackgroundImage")));
            this.m_chkRunOnly.CheckAlign = (ContentAlignment)(resources.GetObject("m_chkRunOnly.CheckAlign"));
            this.m_chkRunOnly.Dock = (DockStyle)(resources.GetObject("m_chkRunOnly.Dock"));
            this.m_chkRunOnly.Enabled = (bool)(resources.GetObject("m_chkRunOnly.Enabled"));
            this.m_chkRunOnly.FlatStyle = (FlatStyle)(resources.GetObject("m_chkRunOnly.FlatStyle"));
            this.m_chkRunOnly.Font = ((Font)(resources.GetObject("m_chkRunOnly.Font")));
            this.m_chkRunOnly.Image = ((Image)(resources.GetObject("m_chkRunOnly.Image")));
            this.m_chkRunOnly.ImageAlign = (ContentAlignment)(resources.GetObject("m_chkRunOnly.ImageAlign"));
            this.m_chkRunOnly.ImageIndex = (int)(resources.GetObject("m_chkRunOnly.ImageIndex"));
            this.m_chkRunOnly.ImeMode = (ImeMode)(resources.GetObject("m_chkRunOnly.ImeMode"));
            this.m_chkRunOnly.Location = ((Point)(resources.GetObject("m_chkRunOnly.Location")));
            this.m_chkRunOnly.Name = "m_chkRunOnly";
            this.m_chkRunOnly.RightToLeft = (RightToLeft)(resources.GetObject("m_chkRunOnly.RightToLeft"));
            this.m_chkRunOnly.Size = ((Size)(resources.GetObject("m_chkRunOnly.Size")));
            this.m_chkRunOnly.TabIndex = (int)(resources.GetObject("m_chkRunOnly.TabIndex"));
            this.m_chkRunOnly.Text = resources.GetString("m_chkRunOnly.Text");
            this.m_chkRunOnly.TextAlign = (ContentAlignment)(resources.GetObject("m_chkRunOnly.TextAlign"));
            this.m_chkRunOnly.Visible = (bool)(resources.GetObject("m_chkRunOnly.Visible"));
            // 
            // m_dlgOpenFile
            // 
            this.m_dlgOpenFile.Filter = resources.GetString("m_dlgOpenFile.Filter");
            this.m_dlgOpenFile.Title = resources.GetString("m_dlgOpenFile.Title");
            // 
            // m_lblSplit1
            // 
            this.m_lblSplit1.AccessibleDescription = resources.GetString("m_lblSplit1.AccessibleDescription");
            this.m_lblSplit1.AccessibleName = resources.GetString("m_lblSplit1.AccessibleName");
            this.m_lblSplit1.Anchor = (AnchorStyles)(resources.GetObject("m_lblSplit1.Anchor"));
            this.m_lblSplit1.AutoSize = (bool)(resources.GetObject("m_lblSplit1.AutoSize"));
            this.m_lblSplit1.BorderStyle = BorderStyle.Fixed3D;
            this.m_lblSplit1.Dock = (DockStyle)(resources.GetObject("m_lblSplit1.Dock"));
            this.m_lblSplit1.Enabled = (bool)(resources.GetObject("m_lblSplit1.Enabled"));
            this.m_lblSplit1.Font = ((Font)(resources.GetObject("m_lblSplit1.Font")));
            this.m_lblSplit1.Image = ((Image)(resources.GetObject("m_lblSplit1.Image")));
            this.m_lblSplit1.ImageAlign = (ContentAlignment)(resources.GetObject("m_lblSplit1.ImageAlign"));
            this.m_lblSplit1.ImageIndex = (int)(resources.GetObject("m_lblSplit1.ImageIndex"));
            this.m_lblSplit1.ImeMode = (ImeMode)(resources.GetObject("m_lblSplit1.ImeMode"));
            this.m_lblSplit1.Location = ((Point)(resources.GetObject("m_lblSplit1.Location")));
            this.m_lblSplit1.Name = "m_lblSplit1";
            this.m_lblSplit1.RightToLeft = (RightToLeft)(resources.GetObject("m_lblSplit1.RightToLeft"));
            this.m_lblSplit1.Size = ((Size)(resources.GetObject("m_lblSplit1.Size")));
            this.m_lblSplit1.TabIndex = (int)(resources.GetObject("m_lblSplit1.TabIndex"));
            this.m_lblSplit1.Text = resources.GetString("m_lblSplit1.Text");
            this.m_lblSplit1.TextAlign = (ContentAlignment)(resources.GetObject("m_lblSplit1.TextAlign"));
            this.m_lblSplit1.Visible = (bool)(resources.GetObject("m_lblSplit1.Visible"));
            // 
            // m_lblSpli2
            // 
            this.m_lblSpli2.AccessibleDescription = resources.GetString("m_lblSpli2.AccessibleDescription");
            this.m_lblSpli2.AccessibleName = resources.GetString("m_lblSpli2.AccessibleName");
            this.m_lblSpli2.Anchor = (AnchorStyles)(resources.GetObject("m_lblSpli2.Anchor"));
            this.m_lblSpli2.AutoSize = (bool)(resources.GetObject("m_lblSpli2.AutoSize"));
            this.m_lblSpli2.BorderStyle = BorderStyle.Fixed3D;
            this.m_lblSpli2.Dock = (DockStyle)(resources.GetObject("m_lblSpli2.Dock"));
            this.m_lblSpli2.Enabled = (bool)(resources.GetObject("m_lblSpli2.Enabled"));
            this.m_lblSpli2.Font = ((Font)(resources.GetObject("m_lblSpli2.Font")));
            this.m_lblSpli2.Image = ((Image)(resources.GetObject("m_lblSpli2.Image")));
            this.m_lblSpli2.ImageAlign = (ContentAlignment)(resources.GetObject("m_lblSpli2.ImageAlign"));
            this.m_lblSpli2.ImageIndex = (int)(resources.GetObject("m_lblSpli2.ImageIndex"));
            this.m_lblSpli2.ImeMode = (ImeMode)(resources.GetObject("m_lblSpli2.ImeMode"));
            this.m_lblSpli2.Location = ((Point)(resources.GetObject("m_lblSpli2.Location")));
            this.m_lblSpli2.Name = "m_lblSpli2";
            this.m_lblSpli2.RightToLeft = (RightToLeft)(resources.GetObject("m_lblSpli2.RightToLeft"));
            this.m_lblSpli2.Size = ((Size)(resources.GetObject("m_lblSpli2.Size")));
            this.m_lblSpli2.TabIndex = (int)(resources.GetObject("m_lblSpli2.TabIndex"));
            this.m_lblSpli2.Text = resources.GetString("m_lblSpli2.Text");
            this.m_lblSpli2.TextAlign = (ContentAlignment)(resources.GetObject("m_lblSpli2.TextAlign"));
            this.m_lblSpli2.Visible = (bool)(resources.GetObject("m_lblSpli2.Visible"));
            // 
            // TaskCtrl
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = (bool)(resources.GetObject("$this.AutoScroll"));
            this.AutoScrollMargin = ((Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.m_lblSpli2);
            this.Controls.Add(this.m_lblSplit1);
            this.Controls.Add(this.m_chkRunOnly);
            this.Controls.Add(this.m_chkEnabled);
            this.Controls.Add(this.m_btnPass);
            this.Controls.Add(this.m_txtUser);
            this.Controls.Add(this.m_lblRunAs);
            this.Controls.Add(this.m_lblComment);
            this.Controls.Add(this.m_txtComment);
            this.Controls.Add(this.m_lblStart);
            this.Controls.Add(this.m_txtStartPath);
            this.Controls.Add(this.m_btnBrowseLink);
            this.Controls.Add(this.m_txtPath);
            this.Controls.Add(this.m_lblRun);
            this.Controls.Add(this.m_TaskPath);
            this.Controls.Add(this.m_imgTask);
            this.Enabled = (bool)(resources.GetObject("$this.Enabled"));
            this.Font = ((Font)(resources.GetObject("$this.Font")));
            this.ImeMode = (ImeMode)(resources.GetObject("$this.ImeMode"));
            this.Location = ((Point)(resources.GetObject("$this.Location")));
            this.Name = "TaskCtrl";
            this.RightToLeft = (RightToLeft)(resources.GetObject("$this.RightToLeft"));
            this.Size = ((Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
	    }
		#endregion

#region ================METHODS: method void m_btnBrowseLink_Click()================
        /// <summary>
        /// Button Click event handler.
        /// Displays file dialog and initializes path property with dialogs result.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		private void m_btnBrowseLink_Click(object sender, EventArgs e)
		{
            // On Cancel the path text is left unchanged.
            if( DialogResult.OK == m_dlgOpenFile.ShowDialog() )
            {
                // For example, C:\Program Files\a.exe is stored as "C:\Program Files\a.exe" with
                // the quote characters included.
                m_txtPath.Text = "\"" + m_dlgOpenFile.FileName + "\"";
            }
        }
        #endregion
        #region ================METHODS: method void m_btnPass_Click()================
        /// <summary>
        /// Button Click event handler.
        /// Displays dialog and initializes password property with dialogs result.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

		private void m_btnPass_Click(object sender, EventArgs e)
		{
            // FindForm() supplies the owner; it returns null when the control is not yet on a
            // form.
            if( DialogResult.OK == m_dlgSetPwd.ShowDialog(FindForm()) )
            {
                // Only an accepted dialog changes the stored password.
                m_strPassword = m_dlgSetPwd.Password;
            }
            else
            {
                // Cancelling discards whatever was typed, so the next showing displays the last
                // accepted password again.
                m_dlgSetPwd.Password = m_strPassword;
            }
        }
        #endregion
    }
}
