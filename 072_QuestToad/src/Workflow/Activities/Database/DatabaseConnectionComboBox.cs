/*
 * User control that shows a text editor with a popup connection list, used to pick a database
 * connection for automation activities. At run time, Setup preselects the global current
 * connection. LoadActivityValues fills the text from the edited activity's stored connection, its
 * enclosing connection container or a determined fallback. The popup's FocusChange handler is
 * attached when the editor button is clicked and detached after a non-group node is chosen. A
 * connection picked in the popup, or derived in LoadActivityValues, is reported through
 * connChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Container;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Grouping;
using Quest.Toad.Util;
using Quest.Toad.Workflow.UI;



namespace Quest.Toad.Workflow.Activities.Database {
    public class DatabaseConnectionComboBox : BaseEntryControl {
        public event ConnectionChanged connChanged;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.PopupContainerEdit cbeConnection;
        private DevExpress.XtraEditors.PopupContainerControl popupContainerControl1;
        private Quest.Toad.ConnectionManager.ConnectionControl connectionControlQuery;
        private IConnectMediator connMed;
        private IConnection conn;

        private ConnectionDescription connDesc;

        public DatabaseConnectionComboBox() {
            InitializeComponent();
            // Setup reads global connection state, so it runs only outside design mode.
            if (!Global.InDesignMode)
                Setup();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.cbeConnection = new DevExpress.XtraEditors.PopupContainerEdit();
            this.popupContainerControl1 = new DevExpress.XtraEditors.PopupContainerControl();
            this.connectionControlQuery = new Quest.Toad.ConnectionManager.ConnectionControl();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeConnection.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).BeginInit();
            this.popupContainerControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbeConnection
            // 
            this.cbeConnection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cbeConnection.EditValue = "Use current connection or select a different connection...";
            this.cbeConnection.Location = new System.Drawing.Point(0, 0);
            this.cbeConnection.Name = "cbeConnection";
            this.cbeConnection.Properties.AutoHeight = false;
            this.cbeConnection.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbeConnection.Properties.PopupControl = this.popupContainerControl1;
            this.cbeConnection.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.cbeConnection.Size = new System.Drawing.Size(384, 22);
            this.cbeConnection.TabIndex = 16;
            this.cbeConnection.TabStop = false;
            this.cbeConnection.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.cbeConnection_ButtonClick);
            // 
            // popupContainerControl1
            // 
            this.popupContainerControl1.Controls.Add(this.connectionControlQuery);
            this.popupContainerControl1.Location = new System.Drawing.Point(18, 23);
            this.popupContainerControl1.Name = "popupContainerControl1";
            this.popupContainerControl1.Size = new System.Drawing.Size(348, 249);
            this.popupContainerControl1.TabIndex = 17;
            // 
            // connectionControlQuery
            // 
            this.connectionControlQuery.CategorySubMenuVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControlQuery.Connection = null;
            this.connectionControlQuery.Dock = System.Windows.Forms.DockStyle.Fill;
            this.connectionControlQuery.DocumentsItemVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControlQuery.Location = new System.Drawing.Point(0, 0);
            this.connectionControlQuery.Name = "connectionControlQuery";
            this.connectionControlQuery.NewGroupConnectionVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControlQuery.PropertiesVisible = DevExpress.XtraBars.BarItemVisibility.Never;
            this.connectionControlQuery.ReconnectVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControlQuery.SecurityMigrationVisible = DevExpress.XtraBars.BarItemVisibility.Never;
            this.connectionControlQuery.SelectColumnsVisibility = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControlQuery.SetCurrentConnectionVisible = DevExpress.XtraBars.BarItemVisibility.Always;
            this.connectionControlQuery.Size = new System.Drawing.Size(348, 249);
            this.connectionControlQuery.TabIndex = 3;
            // 
            // DatabaseConnectionComboBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.popupContainerControl1);
            this.Controls.Add(this.cbeConnection);
            this.Name = "DatabaseConnectionComboBox";
            this.Size = new System.Drawing.Size(384, 22);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeConnection.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupContainerControl1)).EndInit();
            this.popupContainerControl1.ResumeLayout(false);
            this.ResumeLayout(false);

        }




        void Setup() {
            connectionControlQuery.ShowColumns(Quest.Toad.ConnectionManager.ConnectionControl.ColumnNames.ConnectionDescription);
            // The global current connection is taken only when none is assigned yet and one
            // exists; the editor text then shows its description.
            if (conn == null && Global.CurrentConnection != null) {
                conn = Global.CurrentConnection;
                cbeConnection.Text = conn.Description;
                connMed = conn.ConnectOptions;
            }
            cbeConnection.Visible = true;
            connectionControlQuery.Visible = true;

        }

        /// <summary>
        /// Reads and writes the editor text directly; later connection loading or selection
        /// overwrites it.
        /// </summary>
        public string InitialText {
            get {
                return cbeConnection.Text;
            }
            set {
                cbeConnection.Text = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IConnection Connection {
            get {
                return conn;
            }
            // This setter only stores the value; unlike ConnDesc, it does not change the editor
            // text.
            set {
                conn = value;
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConnectionDescription ConnDesc {
            get {
                return connDesc;
            }
            set {
                // A non-null description is shown in the editor at once; a null value is stored
                // and the current text is kept.
                connDesc = value;
                if (connDesc != null)
                    cbeConnection.Text = connDesc.Description;
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ConnectionControl ConnectionControlQuery {
            get {
                return connectionControlQuery;
            }
            set {
                connectionControlQuery = value;
            }
        }

        private void ConnectionPropertyEditor_FocusChange(object sender, ConnectionControlSelectionArgs e) {
            try {
                // Group nodes are ignored; choosing a connection node closes the popup and shows
                // its short description.
                if (e.HierarchyNode.IsGroup == false) {
                    cbeConnection.ClosePopup();
                    connMed = e.HierarchyNode.ConnectOptions;
                    cbeConnection.Text = connMed.DescriptionShort;



                    // The node is looked up in the global hierarchy to get its full group path.
                    // That path goes into the ConnectionDescription together with the long
                    // description and the provider text.
                    Node node = Global.ConnHierarchy.Find((ConnectionManager.ConnectMediator)connMed);

                    connDesc = new ConnectionDescription(node.GroupPathFull, connMed.DescriptionLong, Provider.ConnectionTrl((ConnectionManager.ConnectMediator)connMed));

                    // The handler detaches itself after a connection is chosen;
                    // cbeConnection_ButtonClick attaches it again.
                    connectionControlQuery.FocusChange -= ConnectionPropertyEditor_FocusChange;
                    if (connChanged != null) {
                        connChanged(connDesc);
                    }
                }
            }
            catch {
            }
        }
        
        /// <summary>
        /// The text shown and the events raised depend on the edited activity's type. The two type
        /// checks are independent, so an activity matching both runs both branches.
        /// </summary>
        public override void LoadActivityValues() {

            // base class (i.e., this class) exposes property editing of 
            //     Connection property, but not directly for an activity unless
            //     it implements IDatabaseActivity

            if (CurrentActivity is IDatabaseActivity) {
                // Should there be an explicit connection setting?
                if ((((IDatabaseActivity)CurrentActivity).Connection != null) && (((IDatabaseActivity)CurrentActivity).Connection.Connection != null)
                    && (!string.IsNullOrEmpty(((IDatabaseActivity)CurrentActivity).Connection.Connection.Description))) {

                    // An explicit stored description is only displayed; connChanged is not raised
                    // in this case.
                    cbeConnection.Text = ((IDatabaseActivity)CurrentActivity).Connection.Connection.Description;
                }
                else if (((IDatabaseActivity)CurrentActivity).Connection != null && ((IDatabaseActivity)CurrentActivity).Connection.Connection == null) {
                    // maybe this activity is inside one, say db connecion container
                    if (CurrentActivity.Parent != null && (CurrentActivity.Parent is DatabaseConnectionActivity)) {

                        DatabaseConnectionActivity dbca = CurrentActivity.Parent as DatabaseConnectionActivity;

                        if (dbca.Connection != null) {
                            cbeConnection.Text = dbca.Connection.Description;
                        }

                        if (connChanged != null)
                            connChanged(dbca.Connection);

                    }
                    else {
                        // fallback, determine from current route/db connection
                        ((IDatabaseActivity)CurrentActivity).Connection.Connection = Helpers.DetermineConnection();

                        ConnectionDescription connDesc = ((IDatabaseActivity)CurrentActivity).Connection.Connection;
                        cbeConnection.Text = connDesc != null ? connDesc.Description : string.Empty;

                        if (connChanged != null)
                            connChanged(connDesc);

                    }
                }
            }
            if (CurrentActivity is DatabaseConnectionActivity) {


                // A connection container shows its own connection, or a determined one is stored
                // on it and announced through connChanged.
                if (((DatabaseConnectionActivity)CurrentActivity).Connection != null) {
                    cbeConnection.Text = ((DatabaseConnectionActivity)CurrentActivity).Connection.Description;
                }
                else {
                    ConnectionDescription connDesc = ((DatabaseConnectionActivity)CurrentActivity).Connection = Helpers.DetermineConnection();
                    cbeConnection.Text = connDesc != null ? connDesc.Description : string.Empty;

                    if (connChanged != null)
                        connChanged(connDesc);
                }
            }
        }

        void cbeConnection_ButtonClick(object sender, ButtonPressedEventArgs e) {
            // Popup selections are acted on only after this button click attaches the FocusChange
            // handler.
            connectionControlQuery.FocusChange += ConnectionPropertyEditor_FocusChange;
        }
    }
}
