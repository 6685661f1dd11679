  /*
   * Provides a wizard step where the user picks a database connection from a connection tree shown
   * in a drop-down popup, and checks that one was picked. The constructor builds the editor, label
   * and popup. Outside design mode it then creates the tree control inside the popup and hooks its
   * events. Picking a non-group node copies the node's name into the editor and stores its connect
   * options as the mediator, and a left click or Enter closes the popup. On load, any global
   * current connection is preselected, and validation runs after load and after each selection
   * change.
   */
  using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.ConnectionManager;
using Quest.Toad.Db;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours.TourControls {
  public class SelectDataSourceControl : BaseTourControl {
    /// <summary>
    /// Placeholder text shown until a connection is chosen; ValidateInput treats it the same as an
    /// empty selection.
    /// </summary>
    private readonly string defaultText = Global.GetString(typeof(SelectDataSourceControl), "Select data source...");
    /// <summary>
    /// Connect options of the chosen connection; null until SetConnection or a tree selection sets
    /// it.
    /// </summary>
    private ConnectMediator connectionMediator;
    private string queryConn;
    private IContainer components;
    private ConnectionControl connectionControlQuery;
    private PopupContainerEdit cbeConnection;
    private PopupContainerControl popupContainerControl1;
    private LabelControl lblParagraph;

    public SelectDataSourceControl() {
      InitializeComponent();
      cbeConnection.Text = defaultText;
      Console.WriteLine(Parent);
      // In design mode the tree is not built, so ConnectionControl returns null there.
      if (!Global.InDesignMode)
        SetUpConnectionControl();
    }

    public ConnectMediator ConnectionMediator {
      get { return connectionMediator; }
    }

    internal ConnectionControl ConnectionControl {
      get { return connectionControlQuery; }
    }


    public string ParagraphText {
      get { return lblParagraph.Text; }
      set { lblParagraph.Text = value; }
    }


    /// <summary>
    /// A null connection is ignored, leaving the text and mediator as they were; options of any
    /// type other than ConnectMediator make the cast throw InvalidCastException.
    /// </summary>
    public void SetConnection(IConnection connection) {
      if (connection != null) {
        connectionMediator = (ConnectMediator)connection.ConnectOptions;
        cbeConnection.Text = connectionMediator.Name;
      }
    }


    /// <summary>
    /// Clears earlier errors first, so a selection that is now valid loses its old error mark
    /// before the base check runs.
    /// </summary>
    internal override void ValidateInput() {
      hasErrors = false;
      ErrorProvider.Clear();

      if (String.IsNullOrEmpty(cbeConnection.Text)
          || cbeConnection.Text.Equals(defaultText)) {
        hasErrors = true;
        ErrorProvider.SetError(cbeConnection, Global.GetString(typeof(SelectDataSourceControl), "Please select a connection from the drop-down list."));
      }

      base.ValidateInput();
    }

    /// <summary>
    /// Builds and configures the tree only on the first call, showing a wait cursor meanwhile;
    /// every call resets the columns to the default set.
    /// </summary>
    private void SetUpConnectionControl() {      
      if (connectionControlQuery == null) {
        System.Windows.Forms.Cursor currentCursor = Cursor;
        Cursor = Cursors.WaitCursor;
        connectionControlQuery = new ConnectionControl();
        popupContainerControl1.Controls.Add(connectionControlQuery);
        connectionControlQuery.Dock = DockStyle.Fill;
        connectionControlQuery.Connection = null;
        connectionControlQuery.DocumentsItemVisible = DevExpress.XtraBars.BarItemVisibility.Always;
        helpTopicProvider.SetHelpFile(connectionControlQuery, "");
        helpTopicProvider.SetHelpTopic(connectionControlQuery, "");
        connectionControlQuery.Name = "connectionControlQuery";
        connectionControlQuery.NewGroupConnectionVisible = DevExpress.XtraBars.BarItemVisibility.Always;
        connectionControlQuery.PropertiesVisible = DevExpress.XtraBars.BarItemVisibility.Never;
        connectionControlQuery.ReconnectVisible = DevExpress.XtraBars.BarItemVisibility.Always;
        connectionControlQuery.SecurityMigrationVisible = DevExpress.XtraBars.BarItemVisibility.Never;
        connectionControlQuery.SelectColumnsVisibility = DevExpress.XtraBars.BarItemVisibility.Always;
        connectionControlQuery.SetCurrentConnectionVisible = DevExpress.XtraBars.BarItemVisibility.Always;
        connectionControlQuery.ToolBarVisible = false;
        connectionControlQuery.SelectionChange += connectionControlQuery_SelectionChange;
        
        connectionControlQuery.ConnectionTree.MouseClick += ConnectionTree_MouseClick;
        connectionControlQuery.ConnectionTree.KeyUp += ConnectionTree_KeyUp;
        Cursor = currentCursor;
      }
      connectionControlQuery.ShowColumns(ConnectionControl.ColumnNames.Default);
    }

    /// <summary>
    /// When the popup closes, the editor asks for its result value; returning the current text
    /// keeps the name that the selection handler wrote.
    /// </summary>
    private void cbeConnection_QueryResultValue(object sender, QueryResultValueEventArgs e) {
      e.Value = cbeConnection.Text;
    }

    /// <summary>
    /// Group nodes change nothing, so the previous choice stays. Validation still runs, so picking
    /// a group with no earlier choice flags the placeholder.
    /// </summary>
    private void connectionControlQuery_SelectionChange(object sender, ConnectionControlSelectionArgs e) {
      try {
        if (!e.HierarchyNode.IsGroup) {
          cbeConnection.Text = e.HierarchyNode.Name;
          connectionMediator = e.HierarchyNode.ConnectOptions;
          queryConn = Quest.Toad.Db.Provider.ConnectionTrl(e.HierarchyNode.ConnectOptions);
        }
      } catch {}

      ValidateInput();
    }

    /// <summary>
    /// The selection has already been applied through SelectionChange, so Enter only needs to close
    /// the popup.
    /// </summary>
    private void ConnectionTree_KeyUp(object sender, KeyEventArgs e) {
      if (e.KeyCode.Equals(Keys.Enter) || e.KeyCode.Equals(Keys.Return))
        popupContainerControl1.OwnerEdit.ClosePopup();
    }

    /// <summary>
    /// Only a left click closes the popup; other buttons leave it open.
    /// </summary>
    private void ConnectionTree_MouseClick(object sender, MouseEventArgs e) {
      if (e.Button.Equals(MouseButtons.Left))
        popupContainerControl1.OwnerEdit.ClosePopup();
    }

    /// <summary>
    /// Validating right after load marks the editor at once when no current connection exists to
    /// preselect.
    /// </summary>
    private void SelectDataSourceControl_Load(object sender, EventArgs e) {
      if (Global.CurrentConnection != null)
        SetConnection(Global.CurrentConnection);

      ValidateInput();
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Makes popupContainerControl1 the editor's drop-down and hooks the Load handler, with all
    /// settings applied between BeginInit/EndInit and SuspendLayout/ResumeLayout.
    /// </summary>
    private void InitializeComponent() {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectDataSourceControl));
      cbeConnection = new PopupContainerEdit();
      popupContainerControl1 = new PopupContainerControl();
      lblParagraph = new LabelControl();
      ((ISupportInitialize)cbeConnection.Properties).BeginInit();
      ((ISupportInitialize)popupContainerControl1).BeginInit();
      SuspendLayout();
      resources.ApplyResources(cbeConnection, "cbeConnection");
      helpTopicProvider.SetHelpFile(cbeConnection, "");
      helpTopicProvider.SetHelpTopic(cbeConnection, "");
      cbeConnection.Name = "cbeConnection";
      cbeConnection.Properties.AllowNullInput = DefaultBoolean.False;
      cbeConnection.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton() });
      cbeConnection.Properties.PopupControl = popupContainerControl1;
      cbeConnection.TabStop = false;
      cbeConnection.QueryResultValue += cbeConnection_QueryResultValue;
      helpTopicProvider.SetHelpFile(popupContainerControl1, "");
      helpTopicProvider.SetHelpTopic(popupContainerControl1, "");
      resources.ApplyResources(popupContainerControl1, "popupContainerControl1");
      popupContainerControl1.Name = "popupContainerControl1";
      lblParagraph.Appearance.TextOptions.VAlignment = VertAlignment.Top;
      lblParagraph.Appearance.TextOptions.WordWrap = WordWrap.NoWrap;
      resources.ApplyResources(lblParagraph, "lblParagraph");
      helpTopicProvider.SetHelpFile(lblParagraph, "");
      helpTopicProvider.SetHelpTopic(lblParagraph, "");
      lblParagraph.Name = "lblParagraph";
      resources.ApplyResources(this, "$this");
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(lblParagraph);
      Controls.Add(cbeConnection);
      Controls.Add(popupContainerControl1);
      helpTopicProvider.SetHelpFile(this, "");
      helpTopicProvider.SetHelpTopic(this, "");
      Name = "SelectDataSourceControl";
      Load += SelectDataSourceControl_Load;
      ((ISupportInitialize)cbeConnection.Properties).EndInit();
      ((ISupportInitialize)popupContainerControl1).EndInit();
      ResumeLayout(false);
    }
  }
}
