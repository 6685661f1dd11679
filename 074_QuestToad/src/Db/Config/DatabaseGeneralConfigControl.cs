/*
 * Shows a settings page for general database options: the constructor copies values from the
 * global settings object into check boxes, a spin editor and a per-provider checked list, and
 * SaveConfig writes them back. InitializeComponent must run first, because the constructor fills
 * controls that it creates. The initial fetch count is kept as one signed integer whose sign also
 * carries the unlimited flag. Per-provider autocommit choices are stored only where they differ
 * from the provider's default.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Quest.Toad.Settings;

namespace Quest.Toad.Db.Config
{
  public sealed class DatabaseGeneralConfigControl : ConfigControl
  {
    private Controls.ToadLabel prefetchLabel;
    private Controls.ToadSpinEdit prefetch;
    private CheckEdit prefetchUnlimited;
    private CheckEdit chkQuoteIdentifiers;
    private CheckEdit chkExtendedConnectionHint;
    private CheckEdit tryReopenLostConnectionCheck;
    private CheckEdit chkAutoCommitEach;
    private CheckEdit chkPreviewScript;
    private CheckEdit chkCheckServices;
    private GroupControl gbNewConnDocs;
    private CheckEdit chkNewConnEditor;
    private CheckEdit chkNewConnBrowser;
    private CheckEdit chkNewConnQB;
    private CheckedListBoxControl autoCommitList;
    private GroupControl groupControl1;
    private Controls.ToadLabel toadLabel1;
    private CheckEdit applyToEditor;
    private CheckEdit chkReadLob;
    private GroupControl groupControl2;
    private CheckEdit chkConnectionCategory;
    private System.ComponentModel.Container components = null;

    public DatabaseGeneralConfigControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
      chkAutoCommitEach.Checked = Util.Global.Settings.AutoCommitEachStatement;
      chkQuoteIdentifiers.Checked = Util.Global.Settings.QuoteIdentifiers;

      // Only a positive value is read as a row limit. Zero or a negative value means unlimited,
      // and its magnitude goes into the spin box: a stored -500 shows 500 with unlimited checked,
      // and a stored 0 shows 0 with unlimited checked.
      if( Util.Global.Settings.InitialQueryFetch > 0)
      {
        prefetch.Value = Util.Global.Settings.InitialQueryFetch;
      }
      else
      {
        prefetch.Value = -Util.Global.Settings.InitialQueryFetch;
        // The CheckedChanged handler is attached in InitializeComponent, so setting this box
        // disables the spin editor as soon as the page opens.
        prefetchUnlimited.Checked = true;
      }
      
      applyToEditor.Checked = Util.Global.Settings.ApplyFetchToEditor;
      chkExtendedConnectionHint.Checked = Util.Global.Settings.ExtendedConnectionHint;
      chkPreviewScript.Checked = Util.Global.Settings.AlwaysPreviewScript;
      tryReopenLostConnectionCheck.Checked = Util.Global.Settings.TryReopenLostConnections;
      chkCheckServices.Checked = Util.Global.Settings.PollConnectionServices;
      chkNewConnBrowser.Checked = Util.Global.Settings.NewConnectionBrowser;
      chkNewConnEditor.Checked = Util.Global.Settings.NewConnectionEditor;
      chkNewConnQB.Checked = Util.Global.Settings.NewConnectionQueryBuilder;
      // The box is hidden when the current connection passes the freeware check, unless the
      // analyst freeware check also passes. Its Checked value is still saved while it is hidden.
      chkNewConnQB.Visible = !Map.MapValidation.IsValidFreeware(Util.Global.CurrentConnection) || Map.MapValidation.IsAnalystFreeware();
      chkReadLob.Checked = Util.Global.Settings.ReadLobs;
      chkConnectionCategory.Checked = Util.Global.Settings.ShowPaletteCategory;
      
      // Each provider becomes one list item that holds the Provider object itself. Its check comes
      // from the saved override when one exists and from the provider's default otherwise.
      foreach (string name in Provider.ProviderNames)
      {
        Provider provider = Provider.Instance(name);
        bool check;
        if (Util.Global.Settings.AutoCommitProviders.ContainsKey(name))
          check = (bool) Util.Global.Settings.AutoCommitProviders[name];
        else
          check = provider.DefaultAutoCommit;
        this.autoCommitList.Items.Add( provider, check);
      }      
    }

    public override void SaveConfig()
    {
      Util.Global.Settings.AutoCommitEachStatement = chkAutoCommitEach.Checked;
      Util.Global.Settings.QuoteIdentifiers = chkQuoteIdentifiers.Checked;
      Util.Global.Settings.AlwaysPreviewScript = chkPreviewScript.Checked;
      Util.Global.Settings.ShowPaletteCategory = chkConnectionCategory.Checked;
      Util.Global.Settings.PollConnectionServices = chkCheckServices.Checked;
      Util.Global.Settings.ReadLobs = chkReadLob.Checked;
      if( prefetchUnlimited.Checked)
      {
        // Negating the value keeps the last limit for the next time the page opens: 500 with
        // unlimited checked is stored as -500.
        Util.Global.Settings.InitialQueryFetch = (int) -prefetch.Value;
      }
      else
      {
        Util.Global.Settings.InitialQueryFetch = (int) prefetch.Value;
      }

      Util.Global.Settings.ApplyFetchToEditor = applyToEditor.Checked;
      Util.Global.Settings.ExtendedConnectionHint = chkExtendedConnectionHint.Checked;
      Util.Global.Settings.TryReopenLostConnections = tryReopenLostConnectionCheck.Checked;
      Util.Global.Settings.NewConnectionBrowser = chkNewConnBrowser.Checked;
      Util.Global.Settings.NewConnectionEditor = chkNewConnEditor.Checked;
      Util.Global.Settings.NewConnectionQueryBuilder = chkNewConnQB.Checked;


      foreach (DevExpress.XtraEditors.Controls.CheckedListBoxItem item in this.autoCommitList.Items)
      {
        // Item values are Provider instances because the constructor added them that way; any
        // other item type would make this cast throw.
        Provider provider = (Provider)item.Value;
        bool autoCommit = item.CheckState == System.Windows.Forms.CheckState.Checked;
        // When the choice equals the default, any override is removed, so the dictionary holds
        // only deviations. A provider that has no entry then follows its default.
        if (autoCommit == provider.DefaultAutoCommit)
          Util.Global.Settings.AutoCommitProviders.Remove( provider.Type);
        else
        {
          Util.Global.Settings.AutoCommitProviders[provider.Type] = autoCommit;
        }  
  
      }

    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // Child components are released only on an explicit Dispose, not when the finalizer runs.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DatabaseGeneralConfigControl));
      this.prefetchLabel = new Quest.Toad.Controls.ToadLabel();
      this.prefetch = new Quest.Toad.Controls.ToadSpinEdit();
      this.prefetchUnlimited = new DevExpress.XtraEditors.CheckEdit();
      this.chkQuoteIdentifiers = new DevExpress.XtraEditors.CheckEdit();
      this.chkExtendedConnectionHint = new DevExpress.XtraEditors.CheckEdit();
      this.tryReopenLostConnectionCheck = new DevExpress.XtraEditors.CheckEdit();
      this.chkAutoCommitEach = new DevExpress.XtraEditors.CheckEdit();
      this.chkPreviewScript = new DevExpress.XtraEditors.CheckEdit();
      this.chkCheckServices = new DevExpress.XtraEditors.CheckEdit();
      this.gbNewConnDocs = new DevExpress.XtraEditors.GroupControl();
      this.chkNewConnQB = new DevExpress.XtraEditors.CheckEdit();
      this.chkNewConnEditor = new DevExpress.XtraEditors.CheckEdit();
      this.chkNewConnBrowser = new DevExpress.XtraEditors.CheckEdit();
      this.autoCommitList = new DevExpress.XtraEditors.CheckedListBoxControl();
      this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
      this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
      this.applyToEditor = new DevExpress.XtraEditors.CheckEdit();
      this.chkReadLob = new DevExpress.XtraEditors.CheckEdit();
      this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
      this.chkConnectionCategory = new DevExpress.XtraEditors.CheckEdit();
      ((System.ComponentModel.ISupportInitialize)(this.prefetch.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.prefetchUnlimited.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkQuoteIdentifiers.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkExtendedConnectionHint.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.tryReopenLostConnectionCheck.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkAutoCommitEach.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkPreviewScript.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkCheckServices.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gbNewConnDocs)).BeginInit();
      this.gbNewConnDocs.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkNewConnQB.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkNewConnEditor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkNewConnBrowser.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.autoCommitList)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
      this.groupControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.applyToEditor.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkReadLob.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
      this.groupControl2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.chkConnectionCategory.Properties)).BeginInit();
      this.SuspendLayout();
      // 
      // prefetchLabel
      // 
      this.globalImageListManager.SetGlobalImages(this.prefetchLabel, null);
      this.helpTopicProvider.SetHelpFile(this.prefetchLabel, "");
      this.helpTopicProvider.SetHelpTopic(this.prefetchLabel, "");
      resources.ApplyResources(this.prefetchLabel, "prefetchLabel");
      this.prefetchLabel.Name = "prefetchLabel";
      // 
      // prefetch
      // 
      resources.ApplyResources(this.prefetch, "prefetch");
      this.helpTopicProvider.SetHelpFile(this.prefetch, "");
      this.helpTopicProvider.SetHelpTopic(this.prefetch, "");
      this.prefetch.Name = "prefetch";
      this.prefetch.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.prefetch.Properties.IsFloatValue = false;
      this.prefetch.Properties.Mask.EditMask = resources.GetString("prefetch.Properties.Mask.EditMask");
      this.prefetch.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("prefetch.Properties.Mask.MaskType")));
      // 
      // prefetchUnlimited
      // 
      this.helpTopicProvider.SetHelpFile(this.prefetchUnlimited, "");
      this.helpTopicProvider.SetHelpTopic(this.prefetchUnlimited, "");
      resources.ApplyResources(this.prefetchUnlimited, "prefetchUnlimited");
      this.prefetchUnlimited.Name = "prefetchUnlimited";
      this.prefetchUnlimited.Properties.Caption = resources.GetString("prefetchUnlimited.Properties.Caption");
      this.prefetchUnlimited.CheckedChanged += new System.EventHandler(this.prefetchUnlimited_CheckedChanged);
      // 
      // chkQuoteIdentifiers
      // 
      this.helpTopicProvider.SetHelpFile(this.chkQuoteIdentifiers, "");
      this.helpTopicProvider.SetHelpTopic(this.chkQuoteIdentifiers, "");
      resources.ApplyResources(this.chkQuoteIdentifiers, "chkQuoteIdentifiers");
      this.chkQuoteIdentifiers.Name = "chkQuoteIdentifiers";
      this.chkQuoteIdentifiers.Properties.Caption = resources.GetString("chkQuoteIdentifiers.Properties.Caption");
      // 
      // chkExtendedConnectionHint
      // 
      this.helpTopicProvider.SetHelpFile(this.chkExtendedConnectionHint, "");
      this.helpTopicProvider.SetHelpTopic(this.chkExtendedConnectionHint, "");
      resources.ApplyResources(this.chkExtendedConnectionHint, "chkExtendedConnectionHint");
      this.chkExtendedConnectionHint.Name = "chkExtendedConnectionHint";
      this.chkExtendedConnectionHint.Properties.Caption = resources.GetString("chkExtendedConnectionHint.Properties.Caption");
      // 
      // tryReopenLostConnectionCheck
      // 
      this.helpTopicProvider.SetHelpFile(this.tryReopenLostConnectionCheck, "");
      this.helpTopicProvider.SetHelpTopic(this.tryReopenLostConnectionCheck, "");
      resources.ApplyResources(this.tryReopenLostConnectionCheck, "tryReopenLostConnectionCheck");
      this.tryReopenLostConnectionCheck.Name = "tryReopenLostConnectionCheck";
      this.tryReopenLostConnectionCheck.Properties.Caption = resources.GetString("tryReopenLostConnectionCheck.Properties.Caption");
      // 
      // chkAutoCommitEach
      // 
      this.helpTopicProvider.SetHelpFile(this.chkAutoCommitEach, "");
      this.helpTopicProvider.SetHelpTopic(this.chkAutoCommitEach, "");
      resources.ApplyResources(this.chkAutoCommitEach, "chkAutoCommitEach");
      this.chkAutoCommitEach.Name = "chkAutoCommitEach";
      this.chkAutoCommitEach.Properties.Caption = resources.GetString("chkAutoCommitEach.Properties.Caption");
      // 
      // chkPreviewScript
      // 
      this.helpTopicProvider.SetHelpFile(this.chkPreviewScript, "");
      this.helpTopicProvider.SetHelpTopic(this.chkPreviewScript, "");
      resources.ApplyResources(this.chkPreviewScript, "chkPreviewScript");
      this.chkPreviewScript.Name = "chkPreviewScript";
      this.chkPreviewScript.Properties.Caption = resources.GetString("chkPreviewScript.Properties.Caption");
      // 
      // chkCheckServices
      // 
      this.helpTopicProvider.SetHelpFile(this.chkCheckServices, "");
      this.helpTopicProvider.SetHelpTopic(this.chkCheckServices, "");
      resources.ApplyResources(this.chkCheckServices, "chkCheckServices");
      this.chkCheckServices.Name = "chkCheckServices";
      this.chkCheckServices.Properties.Caption = resources.GetString("chkCheckServices.Properties.Caption");
      // 
      // gbNewConnDocs
      // 
      this.gbNewConnDocs.Controls.Add(this.chkNewConnQB);
      this.gbNewConnDocs.Controls.Add(this.chkNewConnEditor);
      this.gbNewConnDocs.Controls.Add(this.chkNewConnBrowser);
      this.helpTopicProvider.SetHelpFile(this.gbNewConnDocs, "");
      this.helpTopicProvider.SetHelpTopic(this.gbNewConnDocs, "");
      resources.ApplyResources(this.gbNewConnDocs, "gbNewConnDocs");
      this.gbNewConnDocs.Name = "gbNewConnDocs";
      // 
      // chkNewConnQB
      // 
      this.helpTopicProvider.SetHelpFile(this.chkNewConnQB, "");
      this.helpTopicProvider.SetHelpTopic(this.chkNewConnQB, "");
      resources.ApplyResources(this.chkNewConnQB, "chkNewConnQB");
      this.chkNewConnQB.Name = "chkNewConnQB";
      this.chkNewConnQB.Properties.Caption = resources.GetString("chkNewConnQB.Properties.Caption");
      // 
      // chkNewConnEditor
      // 
      this.helpTopicProvider.SetHelpFile(this.chkNewConnEditor, "");
      this.helpTopicProvider.SetHelpTopic(this.chkNewConnEditor, "");
      resources.ApplyResources(this.chkNewConnEditor, "chkNewConnEditor");
      this.chkNewConnEditor.Name = "chkNewConnEditor";
      this.chkNewConnEditor.Properties.Caption = resources.GetString("chkNewConnEditor.Properties.Caption");
      // 
      // chkNewConnBrowser
      // 
      this.helpTopicProvider.SetHelpFile(this.chkNewConnBrowser, "");
      this.helpTopicProvider.SetHelpTopic(this.chkNewConnBrowser, "");
      resources.ApplyResources(this.chkNewConnBrowser, "chkNewConnBrowser");
      this.chkNewConnBrowser.Name = "chkNewConnBrowser";
      this.chkNewConnBrowser.Properties.Caption = resources.GetString("chkNewConnBrowser.Properties.Caption");
      // 
      // autoCommitList
      // 
      this.helpTopicProvider.SetHelpFile(this.autoCommitList, "");
      this.helpTopicProvider.SetHelpTopic(this.autoCommitList, "");
      resources.ApplyResources(this.autoCommitList, "autoCommitList");
      this.autoCommitList.Name = "autoCommitList";
      // 
      // groupControl1
      // 
      this.groupControl1.Controls.Add(this.toadLabel1);
      this.groupControl1.Controls.Add(this.autoCommitList);
      this.groupControl1.Controls.Add(this.chkAutoCommitEach);
      this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
      this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
      resources.ApplyResources(this.groupControl1, "groupControl1");
      this.groupControl1.Name = "groupControl1";
      // 
      // toadLabel1
      // 
      this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
      this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
      this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
      resources.ApplyResources(this.toadLabel1, "toadLabel1");
      this.toadLabel1.Name = "toadLabel1";
      // 
      // applyToEditor
      // 
      this.helpTopicProvider.SetHelpFile(this.applyToEditor, "");
      this.helpTopicProvider.SetHelpTopic(this.applyToEditor, "");
      resources.ApplyResources(this.applyToEditor, "applyToEditor");
      this.applyToEditor.Name = "applyToEditor";
      this.applyToEditor.Properties.Caption = resources.GetString("applyToEditor.Properties.Caption");
      // 
      // chkReadLob
      // 
      this.helpTopicProvider.SetHelpFile(this.chkReadLob, "");
      this.helpTopicProvider.SetHelpTopic(this.chkReadLob, "");
      resources.ApplyResources(this.chkReadLob, "chkReadLob");
      this.chkReadLob.Name = "chkReadLob";
      this.chkReadLob.Properties.Caption = resources.GetString("chkReadLob.Properties.Caption");
      // 
      // groupControl2
      // 
      this.groupControl2.Controls.Add(this.chkQuoteIdentifiers);
      this.groupControl2.Controls.Add(this.chkPreviewScript);
      this.helpTopicProvider.SetHelpFile(this.groupControl2, "");
      this.helpTopicProvider.SetHelpTopic(this.groupControl2, "");
      resources.ApplyResources(this.groupControl2, "groupControl2");
      this.groupControl2.Name = "groupControl2";
      // 
      // chkConnectionCategory
      // 
      this.helpTopicProvider.SetHelpFile(this.chkConnectionCategory, "");
      this.helpTopicProvider.SetHelpTopic(this.chkConnectionCategory, "");
      resources.ApplyResources(this.chkConnectionCategory, "chkConnectionCategory");
      this.chkConnectionCategory.Name = "chkConnectionCategory";
      this.chkConnectionCategory.Properties.Caption = resources.GetString("chkConnectionCategory.Properties.Caption");
      // 
      // DatabaseGeneralConfigControl
      // 
      this.Controls.Add(this.chkConnectionCategory);
      this.Controls.Add(this.groupControl2);
      this.Controls.Add(this.chkReadLob);
      this.Controls.Add(this.applyToEditor);
      this.Controls.Add(this.groupControl1);
      this.Controls.Add(this.gbNewConnDocs);
      this.Controls.Add(this.chkCheckServices);
      this.Controls.Add(this.tryReopenLostConnectionCheck);
      this.Controls.Add(this.chkExtendedConnectionHint);
      this.Controls.Add(this.prefetchUnlimited);
      this.Controls.Add(this.prefetch);
      this.Controls.Add(this.prefetchLabel);
      this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
      this.helpTopicProvider.SetHelpTopic(this, "52");
      this.Name = "DatabaseGeneralConfigControl";
      ((System.ComponentModel.ISupportInitialize)(this.prefetch.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.prefetchUnlimited.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkQuoteIdentifiers.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkExtendedConnectionHint.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.tryReopenLostConnectionCheck.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkAutoCommitEach.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkPreviewScript.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkCheckServices.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gbNewConnDocs)).EndInit();
      this.gbNewConnDocs.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chkNewConnQB.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkNewConnEditor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkNewConnBrowser.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.autoCommitList)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
      this.groupControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.applyToEditor.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.chkReadLob.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
      this.groupControl2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.chkConnectionCategory.Properties)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private void prefetchUnlimited_CheckedChanged(object sender, EventArgs e)
    {
      // While unlimited is checked, the spin editor is disabled but keeps its value, so SaveConfig
      // can still store that value as a negative number.
      this.prefetch.Enabled = !prefetchUnlimited.Checked;
    }
  }
}
