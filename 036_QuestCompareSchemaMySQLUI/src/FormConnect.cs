/*
 * Runs a modal dialog that edits a source and a target MySQL connection, copies them to and from a
 * ConnectDlgEventArgs, and connects both servers through a command runner. Execute builds the
 * form, shows it, and on OK writes the edited fields back into the arguments. Compare pushes both
 * sets of connection options to the commander and issues two connects. OnCmdStop records each
 * result in the m_states flags and closes with OK only when both sides succeed. Dropping down a
 * database list sends a list command, and its reply fills that side's combo and re-enables its
 * controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Quest.Compare.General.SysInterfaces;
using Quest.Compare.General.UI;
using Quest.Compare.General.Sys;

using Quest.Compare.Schema.Common.Pl;
using Quest.Compare.Schema.Common.PlInterfaces;

using Quest.Compare.Schema.MySQL.UI.Connect;


namespace Quest.Compare.Schema.MySQL.UI { //Schema.MySQL.UI
	public class FormConnect : FormBaseSC,  ICNSInstantiated {

		#region Class static constants
		public static readonly string My_UI_FormConnect_Advanced1 = ResourceLoader.GetResString("My_UI_FormConnect_Advanced1");
		public static readonly string My_UI_FormConnect_Advanced2 = ResourceLoader.GetResString("My_UI_FormConnect_Advanced2");
		#endregion

		#region Private Class prop
		/// <summary>
		/// Flag set shared by the connect, database-list and queue handlers; each bit is tested and
		/// cleared on its own, so the handlers must only OR in or mask out their own bits.
		/// </summary>
		private States	m_states = States.None;
		#endregion

		#region Designer staff
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel pnlBottom;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnCompare;
		private System.Windows.Forms.Panel pnlTop;
		private System.Windows.Forms.Label lblMainHeader;
		private System.Windows.Forms.Label lblHeader;
		private System.Windows.Forms.PictureBox pictureBox;
		/// <summary>
		/// Composite control holding the source and target editors (ConnectSource/ConnectTarget)
		/// and their snap panels (ConnectSnap1/ConnectSnap2).
		/// </summary>
		private Quest.Compare.Schema.MySQL.UI.Connect.DualMySQLConnect dualMySQLConnect1;
		/// <summary>
		/// Command runner whose CmdStop and QueueEmpty events deliver the results of connect and
		/// database-list commands back to this form.
		/// </summary>
		private Quest.Compare.Schema.Common.Pl.CNSCommander cnscmder;
		private System.Windows.Forms.Button btnAdv;

		#region CTOR
		/// <summary>
		/// ConnectArgs must be assigned before InitializeComponentOwn, which reads its
		/// ConnectionList and Connect1/Connect2; link is dereferenced at once, so it cannot be
		/// null.
		/// </summary>
		public FormConnect ( ConnectDlgEventArgs link ) {
			ConnectArgs = link;
			SetInstance(link.InstanceEnvironment);

			InitializeComponent();
			
			InitializeComponentOwn();
			
		}
		#endregion

		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Detaches the handlers attached in OnLoad; CmdStop was already removed in OnClosing,
			// and removing a delegate that is not subscribed has no effect.
			if(cnscmder != null) {
				cnscmder.CmdStop -= new CmdStopEventHandler(OnCmdStop);
				cnscmder.QueueEmpty -= new EventHandlerAdv(OnQueueEmpty);
			}

			if(dualMySQLConnect1 != null) {
				if(dualMySQLConnect1.ConnectTarget != null)
					dualMySQLConnect1.ConnectTarget.DBListDropDown -= new EventHandler(On_DBListDropDown);

				if(dualMySQLConnect1.ConnectSource != null)
					dualMySQLConnect1.ConnectSource.DBListDropDown -= new EventHandler(On_DBListDropDown);
			}

			if(disposing && components != null) {
				components.Dispose();
			}

			base.Dispose(disposing );
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormConnect));
			this.pnlBottom = new System.Windows.Forms.Panel();
			this.btnAdv = new System.Windows.Forms.Button();
			this.label6 = new System.Windows.Forms.Label();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnCompare = new System.Windows.Forms.Button();
			this.pnlTop = new System.Windows.Forms.Panel();
			this.lblMainHeader = new System.Windows.Forms.Label();
			this.lblHeader = new System.Windows.Forms.Label();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.dualMySQLConnect1 = new Quest.Compare.Schema.MySQL.UI.Connect.DualMySQLConnect();
			this.cnscmder = new Quest.Compare.Schema.Common.Pl.CNSCommander();
			this.pnlBottom.SuspendLayout();
			this.pnlTop.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// pnlBottom
			// 
			this.pnlBottom.Controls.Add(this.btnAdv);
			this.pnlBottom.Controls.Add(this.label6);
			this.pnlBottom.Controls.Add(this.btnCancel);
			this.pnlBottom.Controls.Add(this.btnCompare);
			resources.ApplyResources(this.pnlBottom, "pnlBottom");
			this.pnlBottom.Name = "pnlBottom";
			// 
			// btnAdv
			// 
			resources.ApplyResources(this.btnAdv, "btnAdv");
			this.btnAdv.Name = "btnAdv";
			this.btnAdv.Click += new System.EventHandler(this.btnAdv_Click);
			// 
			// label6
			// 
			this.label6.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.label6, "label6");
			this.label6.Name = "label6";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			// 
			// btnCompare
			// 
			resources.ApplyResources(this.btnCompare, "btnCompare");
			this.btnCompare.Name = "btnCompare";
			this.btnCompare.Click += new System.EventHandler(this.btnCompare_Click);
			// 
			// pnlTop
			// 
			this.pnlTop.BackColor = System.Drawing.SystemColors.Window;
			this.pnlTop.Controls.Add(this.lblMainHeader);
			this.pnlTop.Controls.Add(this.lblHeader);
			this.pnlTop.Controls.Add(this.pictureBox);
			resources.ApplyResources(this.pnlTop, "pnlTop");
			this.pnlTop.Name = "pnlTop";
			// 
			// lblMainHeader
			// 
			resources.ApplyResources(this.lblMainHeader, "lblMainHeader");
			this.lblMainHeader.Name = "lblMainHeader";
			// 
			// lblHeader
			// 
			resources.ApplyResources(this.lblHeader, "lblHeader");
			this.lblHeader.Name = "lblHeader";
			// 
			// pictureBox
			// 
			resources.ApplyResources(this.pictureBox, "pictureBox");
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.TabStop = false;
			// 
			// dualMySQLConnect1
			// 
			resources.ApplyResources(this.dualMySQLConnect1, "dualMySQLConnect1");
			this.dualMySQLConnect1.FillDBItems = null;
			this.dualMySQLConnect1.Name = "dualMySQLConnect1";
			this.dualMySQLConnect1.OptionsVisible = true;
			// 
			// cnscmder
			// 
			resources.ApplyResources(this.cnscmder, "cnscmder");
			this.cnscmder.Name = "cnscmder";
			this.cnscmder.TabStop = false;
			// 
			// FormConnect
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.dualMySQLConnect1);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.cnscmder);
			this.Controls.Add(this.pnlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormConnect";
			this.ShowInTaskbar = false;
			this.pnlBottom.ResumeLayout(false);
			this.pnlTop.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		#endregion

		#region Public Properties
		/// <summary>
		/// Besides showing or hiding the options, the setter switches the Advanced button caption
		/// between the two resource strings.
		/// </summary>
		public bool OptionsVisible {
			get { return dualMySQLConnect1.OptionsVisible; }
			set {
				this.dualMySQLConnect1.OptionsVisible = value;
				
				if (value == true)
					btnAdv.Text = My_UI_FormConnect_Advanced1; // Hide Advanced Options
				else
					btnAdv.Text = My_UI_FormConnect_Advanced2; // Show Advanced Options
			}
		}

		public DualMySQLConnect	DualConnect { get { return dualMySQLConnect1; } }

		/// <summary>
		/// Property m_ConnectArgs
		/// </summary>
		public ConnectDlgEventArgs ConnectArgs {
			set {
				if(m_ConnectArgs != value)
					m_ConnectArgs = value;
			}
			get { return m_ConnectArgs; }
		}
		private ConnectDlgEventArgs m_ConnectArgs;

		#endregion

		#region Public agents
		/// <summary>
		/// Returns true only when the dialog ended with OK and ApplyParameters did not throw; any
		/// exception from copying is swallowed and turns the result into false.
		/// </summary>
		public static bool Execute(object sender, ConnectDlgEventArgs Link) {
			FormConnect	dlgFrm = new FormConnect(Link);


			dlgFrm.Load += new EventHandler(dlgFrm_Load);
	
			dlgFrm.ShowDialog();

			// OK is set only by OnCmdStop after both connects succeed; the Cancel button and
			// closing the window give a different result.
			bool	bRes	= (dlgFrm.DialogResult == DialogResult.OK);


			if(bRes) {
				//propagate changes
				try {
					dlgFrm.ApplyParameters();
				} catch {
					bRes = false;
				}
			}

			// dlgFrm_Load is static, so it is attached and detached per call rather than living
			// with the instance.
			dlgFrm.Load -= new EventHandler(dlgFrm_Load);

			// A form shown with ShowDialog is not disposed on close, so it is disposed here after
			// its values have been read.
			dlgFrm.Dispose();

			return bRes;
		}

		protected override void OnClosing(System.ComponentModel.CancelEventArgs e) {
			// GetCurrentCommander creates and starts a command manager if none exists. QueueEmpty
			// stays subscribed until Dispose.
			ICNSCommander	cmder = GetCurrentCommander();// ВАЖНО !!!!
			cmder.CmdStop -= new CmdStopEventHandler(OnCmdStop);

			base.OnClosing(e);
		}

		protected override void OnLoad(EventArgs e) {
			// base.OnLoad raises Load, so dlgFrm_Load runs before the lines below.
			base.OnLoad (e);

			// Hides the advanced options and sets the button caption to the hide/show text to
			// match.
			OptionsVisible = false;

			dualMySQLConnect1.ConnectSource.DBListDropDown += new EventHandler(On_DBListDropDown);
			dualMySQLConnect1.ConnectTarget.DBListDropDown += new EventHandler(On_DBListDropDown);

			// Going through GetCurrentCommander ensures the manager exists and is started before
			// its events are subscribed.
			ICNSCommander	cmder = GetCurrentCommander();		// ВАЖНО !!!!
			cmder.CmdStop += new CmdStopEventHandler(OnCmdStop);
			cmder.QueueEmpty += new EventHandlerAdv(OnQueueEmpty);
		}
		#endregion

		#region Private Event handler
		private void btnAdv_Click(object sender, System.EventArgs e) {
			OptionsVisible = !OptionsVisible;
		}
		#endregion

		#region Struct InitializeComponentOwn
		private void	InitializeComponentOwn() {
			// Both editors share the same connection list. FillDBItems routes combo filling into
			// the list-command path, and RestoryParameters then loads the saved values into the
			// controls.
			dualMySQLConnect1.ConnectSource.ConnectionList = ConnectArgs.ConnectionList;
			dualMySQLConnect1.ConnectTarget.ConnectionList = ConnectArgs.ConnectionList;

			dualMySQLConnect1.FillDBItems = FillDBaseItems;

			dualMySQLConnect1.StateChanged += new EventHandler(dualMySQLConnect1_StateChanged);

			RestoryParameters();
		}

		/// <summary>
		/// The manager is created and started only on first use. Later calls return the same
		/// commander unchanged, so every caller may use this as a guard.
		/// </summary>
		private ICNSCommander	GetCurrentCommander() {
			ICNSCommander	cmder = cnscmder;

			if(cmder.GetCurrentCmdManager() == null) {
				cmder.CreateCmdManager(false);
				cmder.Start();
			}

			return cmder;
		}

		/// <summary>
		/// ReturnState stays false if PrepareGetDBList or StartGetDBList throws. It becomes true
		/// only once the request has been issued, not once the list has arrived.
		/// </summary>
		private	void	FillDBaseItems(object sender, ComboEventArgs args) {
			ConnectMySQL3	ConnectSQL = (ConnectMySQL3)sender;

			args.ReturnState = false;

			PrepareGetDBList(ConnectSQL);
			StartGetDBList(ConnectSQL);

			args.ReturnState = true;
		}
		#endregion

		#region Private services
		/// <summary>
		/// Copies the source editor into Connect1 and the target editor into Connect2;
		/// RestoryParameters is its exact mirror, so a new field must be added to both.
		/// </summary>
		private	void	ApplyParameters() {
			ConnectArgs.Connect1.ConnectionName	= dualMySQLConnect1.ConnectSource.ConnectionName;
			ConnectArgs.Connect1.Host			= dualMySQLConnect1.ConnectSource.Host;
			ConnectArgs.Connect1.User			= dualMySQLConnect1.ConnectSource.User;
			ConnectArgs.Connect1.Password		= dualMySQLConnect1.ConnectSource.Password;
			ConnectArgs.Connect1.Database		= dualMySQLConnect1.ConnectSource.Database;
			ConnectArgs.Connect1.Protocol		= dualMySQLConnect1.ConnectSource.Options.Protocol;
			ConnectArgs.Connect1.Port			= dualMySQLConnect1.ConnectSource.Options.Port;
			ConnectArgs.Connect1.Timeout		= dualMySQLConnect1.ConnectSource.Options.Timeout;

			// The Supply fields are copied only when Security upper-cased equals "SSH", so "ssh"
			// or "Ssh" also match; otherwise Connect1 keeps its earlier Supply values. Security
			// must not be null, since ToUpper is called on it.
			ConnectArgs.Connect1.Security       = dualMySQLConnect1.ConnectSource.Options.Security;
            // Пароль для шифрованного соединения.
            if (dualMySQLConnect1.ConnectSource.Options.Security.ToUpper() == "SSH")
            {
                ConnectArgs.Connect1.SupplyHostname = dualMySQLConnect1.ConnectSource.ConnectParameters.SupplyHostname;
                ConnectArgs.Connect1.SupplyPort = dualMySQLConnect1.ConnectSource.ConnectParameters.SupplyPort;
                ConnectArgs.Connect1.SupplyLogin = dualMySQLConnect1.ConnectSource.Options.SshLogin;
                ConnectArgs.Connect1.SupplyPassword = dualMySQLConnect1.ConnectSource.Options.SshPass;
            }


			// IsFake is the inverse of the database checkbox: checked means IsFake false. Path is
			// copied whatever the checkbox state.
			ConnectArgs.Connect1.IsFake			= !dualMySQLConnect1.ConnectSnap1.IsDataBaseChecked;	
			ConnectArgs.Connect1.Path			= dualMySQLConnect1.ConnectSnap1.FileText;




			ConnectArgs.Connect2.ConnectionName	= dualMySQLConnect1.ConnectTarget.ConnectionName;
			ConnectArgs.Connect2.Host			= dualMySQLConnect1.ConnectTarget.Host;
			ConnectArgs.Connect2.User			= dualMySQLConnect1.ConnectTarget.User;
			ConnectArgs.Connect2.Password		= dualMySQLConnect1.ConnectTarget.Password;
			ConnectArgs.Connect2.Database		= dualMySQLConnect1.ConnectTarget.Database;
			ConnectArgs.Connect2.Protocol		= dualMySQLConnect1.ConnectTarget.Options.Protocol;
			ConnectArgs.Connect2.Port			= dualMySQLConnect1.ConnectTarget.Options.Port;
			ConnectArgs.Connect2.Timeout		= dualMySQLConnect1.ConnectTarget.Options.Timeout;



            ConnectArgs.Connect2.Security       = dualMySQLConnect1.ConnectTarget.Options.Security;
            // Пароль для шифрованного соединения.
            if (dualMySQLConnect1.ConnectTarget.Options.Security.ToUpper() == "SSH")
            {
                ConnectArgs.Connect2.SupplyHostname = dualMySQLConnect1.ConnectTarget.ConnectParameters.SupplyHostname;
                ConnectArgs.Connect2.SupplyPort = dualMySQLConnect1.ConnectTarget.ConnectParameters.SupplyPort;
                ConnectArgs.Connect2.SupplyLogin = dualMySQLConnect1.ConnectTarget.Options.SshLogin;
                ConnectArgs.Connect2.SupplyPassword = dualMySQLConnect1.ConnectTarget.Options.SshPass;
            }


			ConnectArgs.Connect2.IsFake			= !dualMySQLConnect1.ConnectSnap2.IsDataBaseChecked;
			ConnectArgs.Connect2.Path			= dualMySQLConnect1.ConnectSnap2.FileText;
		}

		/// <summary>
		/// Reverse of ApplyParameters, run once from InitializeComponentOwn to fill the controls
		/// from ConnectArgs.
		/// </summary>
		private	void	RestoryParameters() {
			dualMySQLConnect1.ConnectSource.ConnectionName			= ConnectArgs.Connect1.ConnectionName;
			dualMySQLConnect1.ConnectSource.Host					= ConnectArgs.Connect1.Host;
			dualMySQLConnect1.ConnectSource.User					= ConnectArgs.Connect1.User;
			dualMySQLConnect1.ConnectSource.Password				= ConnectArgs.Connect1.Password;
			dualMySQLConnect1.ConnectSource.Database				= ConnectArgs.Connect1.Database;
			dualMySQLConnect1.ConnectSource.Options.Protocol		= ConnectArgs.Connect1.Protocol;
			dualMySQLConnect1.ConnectSource.Options.Port			= ConnectArgs.Connect1.Port;
			dualMySQLConnect1.ConnectSource.Options.Timeout			= ConnectArgs.Connect1.Timeout;
            dualMySQLConnect1.ConnectSource.Options.Security        = ConnectArgs.Connect1.Security;
            // Пароль для шифрованного соединения.
            if (ConnectArgs.Connect1.Security.ToUpper() == "SSH")
            {
                dualMySQLConnect1.ConnectSource.ConnectParameters.SupplyHostname = ConnectArgs.Connect1.SupplyHostname;
                dualMySQLConnect1.ConnectSource.ConnectParameters.SupplyPort = ConnectArgs.Connect1.SupplyPort;
                dualMySQLConnect1.ConnectSource.Options.SshLogin = ConnectArgs.Connect1.SupplyLogin;
                dualMySQLConnect1.ConnectSource.Options.SshPass = ConnectArgs.Connect1.SupplyPassword;
            }


			dualMySQLConnect1.ConnectSnap1.IsDataBaseChecked		= !ConnectArgs.Connect1.IsFake;
			dualMySQLConnect1.ConnectSnap1.FileText					= ConnectArgs.Connect1.Path;




			dualMySQLConnect1.ConnectTarget.ConnectionName			= ConnectArgs.Connect2.ConnectionName;
			dualMySQLConnect1.ConnectTarget.Host					= ConnectArgs.Connect2.Host;
			dualMySQLConnect1.ConnectTarget.User					= ConnectArgs.Connect2.User;
			dualMySQLConnect1.ConnectTarget.Password				= ConnectArgs.Connect2.Password;
			dualMySQLConnect1.ConnectTarget.Database				= ConnectArgs.Connect2.Database;
			dualMySQLConnect1.ConnectTarget.Options.Protocol		= ConnectArgs.Connect2.Protocol;
			dualMySQLConnect1.ConnectTarget.Options.Port			= ConnectArgs.Connect2.Port;
			dualMySQLConnect1.ConnectTarget.Options.Timeout			= ConnectArgs.Connect2.Timeout;
            dualMySQLConnect1.ConnectTarget.Options.Security        = ConnectArgs.Connect2.Security;
            // Пароль для шифрованного соединения.
            if (ConnectArgs.Connect2.Security.ToUpper() == "SSH")
            {
                dualMySQLConnect1.ConnectTarget.ConnectParameters.SupplyHostname = ConnectArgs.Connect2.SupplyHostname;
                dualMySQLConnect1.ConnectTarget.ConnectParameters.SupplyPort = ConnectArgs.Connect2.SupplyPort;
                dualMySQLConnect1.ConnectTarget.Options.SshLogin = ConnectArgs.Connect2.SupplyLogin;
                dualMySQLConnect1.ConnectTarget.Options.SshPass = ConnectArgs.Connect2.SupplyPassword;
            }
            

			dualMySQLConnect1.ConnectSnap2.IsDataBaseChecked		= !ConnectArgs.Connect2.IsFake;
			dualMySQLConnect1.ConnectSnap2.FileText					= ConnectArgs.Connect2.Path;
		}

		/// <summary>
		/// Compare is disabled here and re-enabled by OnCmdStop only after both sides have reported
		/// and at least one failed.
		/// </summary>
		private void btnCompare_Click(object sender, EventArgs e) {
			btnCompare.Enabled = false;

			ApplyParameters();

			// Clears only the four connect-result bits so a retry starts fresh; editing and
			// list-button bits are kept.
			m_states &= ~(States.ConnectedFirst | States.ConnectedSecond | States.NotConnectedFirst | States.NotConnectedSecond);

			ICNSCommander	cmder			= GetCurrentCommander();

			BeforeCommandsStart();
			try {
				// One options object is built from Connect1 for the source slot (true), then
				// refilled from Connect2 and sent for the target slot (false); parameters must be
				// set before Connect is called.
				ConnectionOptions	connOptions = ConnectArgs.Connect1.ConvertToConnectionOptions();

				cmder.SetConnectParams(connOptions, true, LogicalCommandArgs.Empty);
				
				ConnectParams.Assign(ConnectArgs.Connect2, ref connOptions);
				cmder.SetConnectParams(connOptions, false, LogicalCommandArgs.Empty);
				
				// Connects are issued for the source then the target; outcomes arrive later
				// through OnCmdStop, one per side.
				cmder.Connect(true, LogicalCommandArgs.Empty);
				cmder.Connect(false, LogicalCommandArgs.Empty);
			} finally {
				// Running AfterCommandsStop in finally lifts the hold on the database-list buttons
				// even when a call above throws.
				AfterCommandsStop();
			}
		}
		#endregion

		#region CmdStop members handler
		/// <summary>
		/// oParams[0] is the side flag (true for source); for a completed list command oParams[1]
		/// holds the database names as string[].
		/// </summary>
		private void OnCmdStop(Type typeCmd, CommandStopEventArgs e, params object[] oParams) {
			// IsSubclassOf also routes commands derived from the list command through this branch.
			if(typeCmd == typeof(CNSCmdGetDBList) || typeCmd.IsSubclassOf(typeof(CNSCmdGetDBList))) {
				bool				bFirstSrvCmd	= (bool)oParams[0];
				
				ConnectMySQL3	conECtrl		= (bFirstSrvCmd == true) ? dualMySQLConnect1.ConnectSource : dualMySQLConnect1.ConnectTarget;
				string[]			saDBList		= new string[0];
				
				// On failure the list stays an empty array, so the combo is cleared and the editor
				// is still re-enabled by StopGetDBList.
				if(e.ExecutionResult == CommandExecutionResult.Completed) 
					saDBList	= (string[])oParams[1];
				else if(e.ErrorException != null)
					ExceptionCore.SendException(e.ErrorException);
				
				StopGetDBList(conECtrl, saDBList);
			
				return;
			}

			if(typeCmd == typeof(CNSCmdConnect) || typeCmd.IsSubclassOf(typeof(CNSCmdConnect))) {
				bool	bFirst = (bool)oParams[0];

				if(e.ExecutionResult == CommandExecutionResult.Completed) {
					m_states |= bFirst ?States.ConnectedFirst:States.ConnectedSecond;
				} else {
					m_states |= bFirst ?States.NotConnectedFirst:States.NotConnectedSecond;

					if(e.ErrorException != null)
						ExceptionCore.SendException(e.ErrorException);
				}

				// Acts only after both sides have reported. Example: source connected, target
				// failed gives 0x1|0x8; both groups are non-zero, but 0x1 is not 0x3, so Compare
				// is re-enabled. With 0x3 the dialog closes with OK.
				if((m_states & (States.ConnectedFirst | States.NotConnectedFirst)) != 0 && (m_states & (States.ConnectedSecond | States.NotConnectedSecond)) != 0) {
					if((m_states & (States.ConnectedFirst | States.ConnectedSecond)) == (States.ConnectedFirst | States.ConnectedSecond)) {
						DialogResult	= DialogResult.OK;

						return;
					}

					btnCompare.Enabled = true;
				}
			}
		}

		private void OnQueueEmpty(object oSender, EventArgsAdv e) {
			// Если для одного из серверов недоступен список БД, то на другом не отдавать команду 
			// на заполнение комбо список должен будет вызваться из обработчика кнопки
			if((m_states & States.DBListsBtnsDisable) == 0)
				EnableDBLists();
		}
		#endregion

		#region Какое-то событие
		/// <summary>
		/// Attached to both editors in OnLoad; takes the same prepare-then-start path as
		/// FillDBaseItems.
		/// </summary>
		private		void		On_DBListDropDown(object sender, EventArgs e) {
			ConnectMySQL3	ConnectMySQL3 = (ConnectMySQL3)sender;

			PrepareGetDBList(ConnectMySQL3);
			StartGetDBList(ConnectMySQL3);
		}
		#endregion

		#region Private members
		/// <summary>
		/// Always paired with AfterCommandsStop in a try/finally, both in btnCompare_Click and in
		/// StartGetDBList.
		/// </summary>
		private void	BeforeCommandsStart() {
			// Контролы кнопок списков БД стоят на "Отзыв" в текущий момент.
			m_states |= States.DBListsBtnsDisable;

			// В любом случае кнопки выпадающих списков БД ставим на "Запрет".
			dualMySQLConnect1.ConnectSnap1.ConnectMySQLDB.SetDBList_Disabled();
			dualMySQLConnect1.ConnectSnap2.ConnectMySQLDB.SetDBList_Disabled();
		}

		private void	AfterCommandsStop() {
			m_states &= ~States.DBListsBtnsDisable;

			EnableDBLists();
		}

		/// <summary>
		/// Enables the list buttons only when the commander reports it can change thread mode;
		/// otherwise they stay disabled until a later QueueEmpty or AfterCommandsStop call.
		/// </summary>
		private void	EnableDBLists() {
			ICNSCommander	cmder = GetCurrentCommander();

			if (cmder.CanChangeThreadMode() == true) {
				dualMySQLConnect1.ConnectSnap1.ConnectMySQLDB.SetDBList_Enabled();
				dualMySQLConnect1.ConnectSnap2.ConnectMySQLDB.SetDBList_Enabled();
			}
		}

		/// <summary>
		/// Marks the side as editing, disables Compare and that editor. A sender that is neither
		/// editor returns with no state change, and StartGetDBList then issues no command for it.
		/// </summary>
		private	void	PrepareGetDBList(ConnectMySQL3 ConnectMySQL3) {
			ConnectMySQLSnap	CNSCtrl = null;

			if (ConnectMySQL3 == dualMySQLConnect1.ConnectSource) {			// Первый
				m_states |= States.ConnectEditingFirst;
				CNSCtrl	 = dualMySQLConnect1.ConnectSnap1;
			} else if (ConnectMySQL3 == dualMySQLConnect1.ConnectTarget) {		// Второй
				m_states |= States.ConnectEditingSecond;
				CNSCtrl	 = dualMySQLConnect1.ConnectSnap2;
			} else
				return;

			btnCompare.Enabled		= false;


			// Когда выпадающий список (кнопка  справа в поле данных БД) было раздвинут кнопкой, 
			// а затем нажата кнопка обновления списка (слева, рядышком), то контрол ComboBox не перерисовывает содержимое.
			// Поэтому сохраняем состояние переключателя выбора БД, чтобы установить его обратно после внесения
			// изменения в комбобокс.

			bool	bChecked	= CNSCtrl.IsDataBaseChecked;

			ConnectMySQL3.Enabled = false;
		
			CNSCtrl.IsDataBaseChecked	= bChecked;
		}

		/// <summary>
		/// Issues the list command in sync thread mode and switches back to async afterwards; the
		/// reply is handled by OnCmdStop and StopGetDBList.
		/// </summary>
		private	void	StartGetDBList(ConnectMySQL3 ConnectMySQL3)  {
			ICNSCommander	cmder = GetCurrentCommander();

			BeforeCommandsStart();
			try {
				// If the mode cannot be switched, the request is dropped and the editing bit
				// cleared, which gives back the editor and Compare disabled by PrepareGetDBList.
				if (cmder.CanChangeThreadMode() == false ||
					cmder.TrySetSycnThreadMode() == false) {
					// An unknown sender maps to None, so the mask test is zero and nothing is
					// re-enabled.
					States	state = (ConnectMySQL3 == dualMySQLConnect1.ConnectSource) ? States.ConnectEditingFirst
						: (ConnectMySQL3 == dualMySQLConnect1.ConnectTarget) ? States.ConnectEditingSecond : States.None;

					if ((m_states & state) != 0) {
						ConnectMySQL3.Enabled = true;
						btnCompare.Enabled = true;

						m_states &= ~state;
					}
					return;
				}

				try {
					if (ConnectMySQL3 == dualMySQLConnect1.ConnectSource) {
						// The command is sent only if PrepareGetDBList marked this side as
						// editing.
						if ((m_states & States.ConnectEditingFirst) != 0) {
							ConnectionOptions	connOptions = new ConnectionOptions();

							connOptions.DataSource	= ConnectMySQL3.Host;
							connOptions.Login		= ConnectMySQL3.User;
							connOptions.Password	= ConnectMySQL3.Password;
							connOptions.Protocol	= ConnectMySQL3.Protocol;
							connOptions.Port		= ConnectMySQL3.Port;
                            connOptions.Timeout = ConnectMySQL3.Timeout;
                            connOptions.Security = ConnectMySQL3.Security;
                            // Unlike ApplyParameters, the Supply host and port are copied whatever
                            // the Security value; only the SSH login and password depend on it.
                            connOptions.SupplyHostname = ConnectMySQL3.ConnectParameters.SupplyHostname;
                            connOptions.SupplyPort = ConnectMySQL3.ConnectParameters.SupplyPort;

                            // Пароль для шифрованного соединения.
                            if (connOptions.Security.ToUpper() == "SSH")
                            {
                                connOptions.SupplyLogin = ConnectMySQL3.Options.SshLogin;
                                connOptions.SupplyPassword = ConnectMySQL3.Options.SshPass;
                            }

							cmder.SetConnectParams(connOptions, true, LogicalCommandArgs.Empty);
							cmder.GetDBList(true, LogicalCommandArgs.Empty);
						}
					} else if (ConnectMySQL3 == dualMySQLConnect1.ConnectTarget) {
						if ((m_states & States.ConnectEditingSecond) != 0) {
							ConnectionOptions	connOptions = new ConnectionOptions();

							connOptions.DataSource	= ConnectMySQL3.Host;
							connOptions.Login		= ConnectMySQL3.User;
							connOptions.Password	= ConnectMySQL3.Password;
							connOptions.Protocol	= ConnectMySQL3.Protocol;
							connOptions.Port		= ConnectMySQL3.Port;
                            connOptions.Timeout = ConnectMySQL3.Timeout;
                            connOptions.Security = ConnectMySQL3.Security;
                            connOptions.SupplyHostname = ConnectMySQL3.ConnectParameters.SupplyHostname;
                            connOptions.SupplyPort = ConnectMySQL3.ConnectParameters.SupplyPort;

                            // Пароль для шифрованного соединения.
                            if (connOptions.Security.ToUpper() == "SSH")
                            {
                                connOptions.SupplyLogin = ConnectMySQL3.Options.SshLogin;
                                connOptions.SupplyPassword = ConnectMySQL3.Options.SshPass;
                            }
                            
							cmder.SetConnectParams(connOptions, false, LogicalCommandArgs.Empty);
							cmder.GetDBList(false, LogicalCommandArgs.Empty);
						}
					}
				} finally {
					// Async mode is restored even when a list command throws.
					cmder.SetAsycnThreadMode ();
				}
			} finally {
				AfterCommandsStop();
			}
		}

		/// <summary>
		/// Fills the editor's list, then clears the side's editing bit in finally, so the controls
		/// come back even if assigning the list throws; a reply for a side not marked editing only
		/// updates the list.
		/// </summary>
		private	void	StopGetDBList(ConnectMySQL3 ConnectMySQL3, string [] saDBList) {
			if (ConnectMySQL3 == null)
				return;

			States		state	= States.None;

			try {
				ConnectMySQL3.DBList = saDBList;

				if (ConnectMySQL3 == dualMySQLConnect1.ConnectSource) {
					state	= States.ConnectEditingFirst;
				} else if (ConnectMySQL3 == dualMySQLConnect1.ConnectTarget) {
					state	= States.ConnectEditingSecond;
				}
			} finally {
				// Если запрос был 
				if ((m_states & state) != 0) {
					ConnectMySQL3.Enabled = true;
					btnCompare.Enabled = true;

					m_states &= ~state;
				}
			}
		}
		#endregion

		#region Misc events
		private void dualMySQLConnect1_StateChanged(object sender, EventArgs e) {
			// Compare follows IsFilled whenever either editor changes, so a change can re-enable
			// it between connect attempts.
			this.btnCompare.Enabled = dualMySQLConnect1.IsFilled;
			this.UpdateAdvancedState();
		}

		/// <summary>
		/// The Advanced button is shown when either snap's database control is visible.
		/// </summary>
		public	void	UpdateAdvancedState() {
			btnAdv.Visible = dualMySQLConnect1.ConnectSnap1.ConnectMySQLDB.Visible || 
				dualMySQLConnect1.ConnectSnap2.ConnectMySQLDB.Visible;

			// Open options close if the button was just hidden; closed options stay closed.
			// Example: options open and both database controls hidden makes OptionsVisible false.
			OptionsVisible = OptionsVisible == true ? btnAdv.Visible : OptionsVisible;
		}

		private static void dlgFrm_Load(object sender, EventArgs e) {
			(sender as FormConnect).UpdateAdvancedState();
			(sender as FormConnect).dualMySQLConnect1.Focus();
		}
		#endregion

		#region States
		/// <summary>
		/// Distinct power-of-two bits: per-side connect success and failure, per-side list editing,
		/// and a hold on the list buttons while commands are being issued.
		/// </summary>
		[Flags()]
		public enum States : uint {
			None							= 0x00000000,
			ConnectedFirst					= 0x00000001,
			ConnectedSecond					= 0x00000002,
			NotConnectedFirst				= 0x00000004,
			NotConnectedSecond				= 0x00000008,
			ConnectEditingFirst				= 0x00000010,
			ConnectEditingSecond			= 0x00000020,
			DBListsBtnsDisable				= 0x00000040
		}
		#endregion
	}

}
