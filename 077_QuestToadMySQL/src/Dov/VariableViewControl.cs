/*
 * Shows a VariableListTrl's data in a read-only grid and turns the grid's selected rows into child
 * Trls for actions. CreateControl reuses the control passed in when its connection and Trl type
 * match; otherwise it builds a new one with its help topic and extension hook. Either way, the Trl
 * setter binds the grid to the Trl's data and binds it again on each Updated event. GetSelCount
 * and GetDataTrls read the multi-row selection that the constructor turns on.
 */
using System;
using System.Data;
using System.ComponentModel;
using Quest.Toad.Controls;
using Quest.Toad.Grid;
using Quest.Toad.Util;
using Quest.Toad.Trl;
using Quest.Toad.ActionManagement;
using DevExpress.XtraGrid.Views.Grid;
using Quest.Toad.MySQL.Trl;

namespace Quest.Toad.MySQL.Dov {
  public sealed class VariableViewControl : BaseUserControl, ISimpleExtensible {
  
    private System.ComponentModel.Container components;
  
    VariableListTrl trl;
    /// <summary>
    /// Swapping the Trl moves the Updated subscription from the old object to the new one, so only
    /// the current Trl drives the grid; setting null just detaches.
    /// </summary>
    private VariableListTrl Trl {
      set {
        if (trl != null) {
          trl.Updated -= new EventHandler(trl_Updated);
        }
        trl = value;
        if (trl != null) {
          // Called once by hand before subscribing, so the grid shows the current data at once
          // instead of waiting for the next Updated event.
          trl_Updated(null, null);
          trl.Updated += new EventHandler(trl_Updated);
        }
      }
    }
    void trl_Updated(object sender, EventArgs e) {
      grid.DataSource = trl.Data;
    }
  
    /// <summary>
    /// The child location is the parent's location with its schema part replaced by the row's first
    /// column, on the parent's connection.
    /// </summary>
    static ITrl CreateChildTrl(ITrl parent, DataRow row) {
      TrlParser p = new TrlParser(parent.Location);
      p.Schema = row[0].ToString();
      return new VariableListTrl(p.ToString(), null, parent.Connection);
    }
  
    public static System.Windows.Forms.Control CreateControl(VariableListTrl trl, System.Windows.Forms.Control oldControl) {
      VariableViewControl vc = oldControl as VariableViewControl;
      TrlParser currentParser = new TrlParser(trl);
      // A fresh control is built when there is none to reuse, when the connection differs, or when
      // the Trl type differs, because the help topic and extension wiring are only set at
      // creation.
      if (vc == null || vc.trl.Connection != trl.Connection || currentParser.Type != new TrlParser(vc.trl).Type) {
        vc = new VariableViewControl();
        vc.Trl = trl;
        vc.helpTopicProvider.SetHelpFile(vc, "TS10.chm");
        // Type VARIABLE gets the variables help topic; every other type gets the status topic.
        if (currentParser.Type == "VARIABLE") {
          vc.helpTopicProvider.SetHelpTopic(vc, @"Variables\Variables.htm");
        } else {
          vc.helpTopicProvider.SetHelpTopic(vc, @"Status\Status.htm");
        }
        new SimpleExtensible(vc, trl.Connection);
      } else {
        vc.Trl = trl;
      }
      return vc;
    }
  
    public VariableViewControl() {
      InitializeComponent();
  
      // Multi-select applies only when the view is a DevExpress GridView; otherwise the selection
      // helpers below report nothing.
      if (grid.GridView is GridView) {
        ((GridView)grid.GridView).OptionsSelection.MultiSelect = true;
      }
    }
  
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
  
        // Clearing the Trl removes the Updated handler, so the Trl no longer calls into this
        // disposed control.
        Trl = null;
      }
      base.Dispose(disposing);
    }
  
    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VariableViewControl));
      this.grid = new ToadGridControl();
      this.SuspendLayout();
      // 
      // grid
      // 
      this.grid.AllowCardView = true;
      this.grid.AllowFilter = SettingOverride.Force;
      this.grid.AllowFooter = SettingOverride.Force;
      this.grid.AllowGridView = true;
      this.grid.AllowGroup = SettingOverride.Force;
      this.grid.AllowOpenInReportDesigner = true;
      this.grid.AllowOpenInTableBrowser = true;
      this.grid.AllowSaveToXSD = true;
      this.grid.AllowSort = SettingOverride.Force;
      this.grid.AutoBestFit = SettingOverride.Force;
      this.grid.AutoPopulateColumns = true;
      this.grid.ColumnAutoWidth = true;
      this.grid.Connection = null;
      this.grid.DataSource = null;
      resources.ApplyResources(this.grid, "grid");
      this.grid.Editable = false;
      this.grid.ForceReadAll = false;
      this.helpTopicProvider.SetHelpFile(this.grid, "");
      this.helpTopicProvider.SetHelpTopic(this.grid, "");
      this.grid.Name = "grid";
      this.grid.ShowContextMenu = false;
      this.grid.ShowNavigatorPanel = SettingOverride.Force;
      this.grid.ShowNavigatorPanelEditButtons = true;
      this.grid.UseEmbeddedNavigator = false;
      this.Controls.Add(this.grid);
      // 
      // VariableViewControl
      // 
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.Name = "VariableViewControl";
      resources.ApplyResources(this, "$this");
      this.ResumeLayout(false);
  
    }
    #endregion
  
    #region ISimpleExtensible Members
  
    public string InvocationPoint {
      get {
        TrlParser parse = new TrlParser(trl);
        // For example, a Trl of type VARIABLE gives MYSQL.VARIABLE.
        return "MYSQL." + parse.Type;
      }
    }
  
    public string ModuleName {
      get { return "DatabaseBrowser"; }
    }
  
    #endregion
  
    private ToadGridControl grid;
  
    public int GetSelCount() {
      if (grid.GridView is GridView) {
        GridView gv = (GridView)grid.GridView;
        int[] selections = gv.GetSelectedRows();
        if (selections != null) {
          return selections.Length;
        }
      }
  
      return 0;
    }
  
    /// <summary>
    /// Builds one child Trl per selected row, in selection order; returns null, not an empty array,
    /// when the view is not a GridView.
    /// </summary>
    public ITrl[] GetDataTrls() {
      if (grid.GridView is GridView) {
        GridView gv = (GridView)grid.GridView;
        int[] selections = gv.GetSelectedRows();
        if (selections != null) {
          ITrl[] trls = new ITrl[selections.Length];
          for (int i = 0; i < selections.Length; i++) {
            trls[i] = CreateChildTrl(trl, gv.GetDataRow(selections[i]));
          }
          return trls;
        }
      }
  
      return null;
    }
  
    public System.Windows.Forms.Control MainControl {
      get { return grid.GridControl; }
    }
  }
}
