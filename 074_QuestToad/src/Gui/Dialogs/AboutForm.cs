/*
 * The About dialog shows the splash control, a row of links and a collapsible grid that lists
 * loaded assemblies. DisplayAbout is the only way in, since the constructor is private: it creates
 * the form, shows it modally and then disposes it. The constructor lets InitializeComponent build
 * the layout, then adjusts the links and collapses the details area. Expanding the details fills
 * the grid on first use and grows the form by the grid's height; collapsing shrinks it back by the
 * same amount.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Quest.Toad.Db;
using Quest.Toad.Gui.Dialogs;
using Quest.Toad.Help;
using Quest.Toad.Map;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Dialogs
{
  /// <summary>
  /// Summary description for AboutForm.
  /// </summary>
  public sealed class AboutForm : BaseModalForm
  {
    private DevExpress.XtraGrid.GridControl gridControlPlugins;
    private DevExpress.XtraGrid.Views.Grid.GridView gridViewPlugins;
    private Panel pnlPlugins;
    private DevExpress.XtraEditors.SimpleButton okButton;
    private DataSet dsProviders;
    private DataTable dtPlugins;
    private DataColumn dcPluginsName;
    private DataColumn dcPluginsVersion;
    private DataColumn dcPluginsPath;
    private DevExpress.XtraGrid.Columns.GridColumn colPluginName;
    private DevExpress.XtraGrid.Columns.GridColumn colPluginVersion;
    private DevExpress.XtraGrid.Columns.GridColumn colPluginPath;
    private DataView dvPlugins;
    private DevExpress.XtraEditors.SimpleButton btnDetails;
    private System.ComponentModel.IContainer components;


    /// <summary>
    /// Starts true so the constructor's DetailsVisible = false really runs the collapse branch;
    /// starting false would make the setter skip it and leave the grid at its designer size.
    /// </summary>
    private bool detailsVisible = true;

    private LinkLabel linkSupportLink;
    private Label lblSupportLink;
    private LinkLabel linkApplicationDataDirectory;
    private LinkLabel linkApplicationDirectory;
    private Panel pnlLinks;
    private LinkLabel homepageLabel;
    private SplashControl splashControl1;
    private LinkLabel linkLicensingLabel;
    private Label lblProviderDisclaimers;
    private Panel pnlButtons;

    private AboutForm()
    {
      this.InitializeComponent();
      this.Text = Global.GetString(typeof(AboutForm), "About {0}", Global.ApplicationTitle);

      splashControl1.ShowLicenseInfo = true;
      splashControl1.ShowLongVersion = true;

      // Freeware builds hide the support link; all other builds show it.
      if (MapValidation.IsAppFreeware())
      {
        linkSupportLink.Visible = false;
      }
      else
      {
        linkSupportLink.Visible = true;
      }

      // The link area spans the whole text, so the full label is clickable whatever text the
      // resources supply.
      linkApplicationDataDirectory.LinkArea = new LinkArea(0, linkApplicationDataDirectory.Text.Length);
      linkApplicationDirectory.LinkArea = new LinkArea(0, linkApplicationDirectory.Text.Length);

      toolTip.SetToolTip(linkApplicationDirectory, Global.ApplicationDirectory);
      toolTip.SetToolTip(linkApplicationDataDirectory, Global.ApplicationDataDirectory);

      // Must follow InitializeComponent, because collapsing reads and resizes the designer-built
      // controls.
      DetailsVisible = false;
    }

    /// <summary>
    /// ShowDialog blocks until the dialog closes. A form shown with ShowDialog is not disposed when
    /// it closes, hence the explicit Dispose afterwards.
    /// </summary>
    public static void DisplayAbout(Form parent)
    {
      AboutForm frm = new AboutForm();
      frm.ShowDialog(parent);
      frm.Dispose();
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AboutForm));
      this.gridControlPlugins = new DevExpress.XtraGrid.GridControl();
      this.dvPlugins = new System.Data.DataView();
      this.dtPlugins = new System.Data.DataTable();
      this.dcPluginsName = new System.Data.DataColumn();
      this.dcPluginsVersion = new System.Data.DataColumn();
      this.dcPluginsPath = new System.Data.DataColumn();
      this.gridViewPlugins = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.colPluginName = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colPluginVersion = new DevExpress.XtraGrid.Columns.GridColumn();
      this.colPluginPath = new DevExpress.XtraGrid.Columns.GridColumn();
      this.okButton = new DevExpress.XtraEditors.SimpleButton();
      this.pnlPlugins = new System.Windows.Forms.Panel();
      this.pnlButtons = new System.Windows.Forms.Panel();
      this.btnDetails = new DevExpress.XtraEditors.SimpleButton();
      this.lblProviderDisclaimers = new System.Windows.Forms.Label();
      this.linkLicensingLabel = new System.Windows.Forms.LinkLabel();
      this.pnlLinks = new System.Windows.Forms.Panel();
      this.homepageLabel = new System.Windows.Forms.LinkLabel();
      this.linkSupportLink = new System.Windows.Forms.LinkLabel();
      this.linkApplicationDirectory = new System.Windows.Forms.LinkLabel();
      this.lblSupportLink = new System.Windows.Forms.Label();
      this.linkApplicationDataDirectory = new System.Windows.Forms.LinkLabel();
      this.dsProviders = new System.Data.DataSet();
      this.splashControl1 = new Quest.Toad.Gui.Dialogs.SplashControl();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlPlugins)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dvPlugins)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtPlugins)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewPlugins)).BeginInit();
      this.pnlPlugins.SuspendLayout();
      this.pnlButtons.SuspendLayout();
      this.pnlLinks.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dsProviders)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.splashControl1)).BeginInit();
      this.SuspendLayout();
      // 
      // gridControlPlugins
      // 
      this.gridControlPlugins.DataSource = this.dvPlugins;
      resources.ApplyResources(this.gridControlPlugins, "gridControlPlugins");
      this.gridControlPlugins.EmbeddedNavigator.Name = "";
      this.helpTopicProvider.SetHelpFile(this.gridControlPlugins, "");
      this.helpTopicProvider.SetHelpTopic(this.gridControlPlugins, "");
      this.gridControlPlugins.MainView = this.gridViewPlugins;
      this.gridControlPlugins.Name = "gridControlPlugins";
      this.gridControlPlugins.TabStop = false;
      this.gridControlPlugins.ToolTipController = this.toolTip;
      this.gridControlPlugins.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewPlugins});
      // 
      // dvPlugins
      // 
      this.dvPlugins.Table = this.dtPlugins;
      // 
      // dtPlugins
      // 
      this.dtPlugins.Columns.AddRange(new System.Data.DataColumn[] {
            this.dcPluginsName,
            this.dcPluginsVersion,
            this.dcPluginsPath});
      this.dtPlugins.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "PluginName"}, false)});
      this.dtPlugins.TableName = "Plugins";
      dcPluginsName.Caption = "Plugin Name";
      dcPluginsName.ColumnName = "PluginName";
      dcPluginsVersion.Caption = "Version";
      dcPluginsVersion.ColumnName = "PluginVersion";
      dcPluginsPath.Caption = "Path";
      dcPluginsPath.ColumnName = "PluginPath";
      // 
      // gridViewPlugins
      // 
      this.gridViewPlugins.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Flat;
      this.gridViewPlugins.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPluginName,
            this.colPluginVersion,
            this.colPluginPath});
      this.gridViewPlugins.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.None;
      this.gridViewPlugins.GridControl = this.gridControlPlugins;
      resources.ApplyResources(this.gridViewPlugins, "gridViewPlugins");
      this.gridViewPlugins.Name = "gridViewPlugins";
      this.gridViewPlugins.OptionsBehavior.Editable = false;
      this.gridViewPlugins.OptionsCustomization.AllowFilter = false;
      this.gridViewPlugins.OptionsCustomization.AllowGroup = false;
      this.gridViewPlugins.OptionsMenu.EnableColumnMenu = false;
      this.gridViewPlugins.OptionsMenu.EnableFooterMenu = false;
      this.gridViewPlugins.OptionsMenu.EnableGroupPanelMenu = false;
      this.gridViewPlugins.OptionsView.ShowFilterPanelMode = DevExpress.XtraGrid.Views.Base.ShowFilterPanelMode.Never;
      this.gridViewPlugins.OptionsView.ShowGroupPanel = false;
      this.gridViewPlugins.OptionsView.ShowHorizontalLines = DevExpress.Utils.DefaultBoolean.False;
      this.gridViewPlugins.OptionsView.ShowIndicator = false;
      this.gridViewPlugins.OptionsView.ShowVerticalLines = DevExpress.Utils.DefaultBoolean.False;
      this.gridViewPlugins.RowHeight = 18;
      // 
      // colPluginName
      // 
      resources.ApplyResources(this.colPluginName, "colPluginName");
      this.colPluginName.FieldName = "PluginName";
      this.colPluginName.Name = "colPluginName";
      // 
      // colPluginVersion
      // 
      resources.ApplyResources(this.colPluginVersion, "colPluginVersion");
      this.colPluginVersion.FieldName = "PluginVersion";
      this.colPluginVersion.Name = "colPluginVersion";
      // 
      // colPluginPath
      // 
      resources.ApplyResources(this.colPluginPath, "colPluginPath");
      this.colPluginPath.FieldName = "PluginPath";
      this.colPluginPath.Name = "colPluginPath";
      // 
      // okButton
      // 
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.helpTopicProvider.SetHelpFile(this.okButton, "");
      this.helpTopicProvider.SetHelpTopic(this.okButton, "");
      this.okButton.Name = "okButton";
      // 
      // pnlPlugins
      // 
      this.pnlPlugins.Controls.Add(this.linkLicensingLabel);
      this.pnlPlugins.Controls.Add(this.gridControlPlugins);
      this.pnlPlugins.Controls.Add(this.pnlLinks);
      this.pnlPlugins.Controls.Add(this.pnlButtons);
      this.pnlPlugins.Controls.Add(this.lblProviderDisclaimers);
      resources.ApplyResources(this.pnlPlugins, "pnlPlugins");
      this.helpTopicProvider.SetHelpFile(this.pnlPlugins, "");
      this.helpTopicProvider.SetHelpTopic(this.pnlPlugins, "");
      this.pnlPlugins.Name = "pnlPlugins";
      this.toolTip.SetSuperTip(this.pnlPlugins, null);
      // 
      // pnlButtons
      // 
      this.pnlButtons.Controls.Add(this.btnDetails);
      this.pnlButtons.Controls.Add(this.okButton);
      resources.ApplyResources(this.pnlButtons, "pnlButtons");
      this.helpTopicProvider.SetHelpFile(this.pnlButtons, "");
      this.helpTopicProvider.SetHelpTopic(this.pnlButtons, "");
      this.pnlButtons.Name = "pnlButtons";
      this.toolTip.SetSuperTip(this.pnlButtons, null);
      // 
      // btnDetails
      // 
      resources.ApplyResources(this.btnDetails, "btnDetails");
      this.globalImageListManager.SetGlobalImageList(this.btnDetails, ((System.Collections.Specialized.StringCollection)(resources.GetObject("btnDetails.GlobalImageList"))));
      this.helpTopicProvider.SetHelpFile(this.btnDetails, "");
      this.helpTopicProvider.SetHelpTopic(this.btnDetails, "");
      this.btnDetails.ImageIndex = 52;
      this.btnDetails.Name = "btnDetails";
      this.btnDetails.Click += new System.EventHandler(this.btnDetails_Click);
      // 
      // lblProviderDisclaimers
      // 
      this.lblProviderDisclaimers.BackColor = System.Drawing.Color.Transparent;
      resources.ApplyResources(this.lblProviderDisclaimers, "lblProviderDisclaimers");
      this.helpTopicProvider.SetHelpFile(this.lblProviderDisclaimers, "");
      this.helpTopicProvider.SetHelpTopic(this.lblProviderDisclaimers, "");
      this.lblProviderDisclaimers.Name = "lblProviderDisclaimers";
      this.toolTip.SetSuperTip(this.lblProviderDisclaimers, null);
      // 
      // linkLicensingLabel
      // 
      resources.ApplyResources(this.linkLicensingLabel, "linkLicensingLabel");
      this.helpTopicProvider.SetHelpFile(this.linkLicensingLabel, "");
      this.helpTopicProvider.SetHelpTopic(this.linkLicensingLabel, "");
      this.linkLicensingLabel.Name = "linkLicensingLabel";
      this.toolTip.SetSuperTip(this.linkLicensingLabel, null);
      this.linkLicensingLabel.TabStop = true;
      this.linkLicensingLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLicensingLabel_LinkClicked);
      // 
      // pnlLinks
      // 
      this.pnlLinks.Controls.Add(this.homepageLabel);
      this.pnlLinks.Controls.Add(this.linkSupportLink);
      this.pnlLinks.Controls.Add(this.linkApplicationDirectory);
      this.pnlLinks.Controls.Add(this.lblSupportLink);
      this.pnlLinks.Controls.Add(this.linkApplicationDataDirectory);
      resources.ApplyResources(this.pnlLinks, "pnlLinks");
      this.helpTopicProvider.SetHelpFile(this.pnlLinks, "");
      this.helpTopicProvider.SetHelpTopic(this.pnlLinks, "");
      this.pnlLinks.Name = "pnlLinks";
      this.toolTip.SetSuperTip(this.pnlLinks, null);
      // 
      // homepageLabel
      // 
      resources.ApplyResources(this.homepageLabel, "homepageLabel");
      this.helpTopicProvider.SetHelpFile(this.homepageLabel, "");
      this.helpTopicProvider.SetHelpTopic(this.homepageLabel, "");
      this.homepageLabel.Name = "homepageLabel";
      this.toolTip.SetSuperTip(this.homepageLabel, null);
      this.homepageLabel.TabStop = true;
      this.homepageLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.homepageLabel_LinkClicked);
      // 
      // linkSupportLink
      // 
      resources.ApplyResources(this.linkSupportLink, "linkSupportLink");
      this.linkSupportLink.BackColor = System.Drawing.Color.Transparent;
      this.helpTopicProvider.SetHelpFile(this.linkSupportLink, "");
      this.helpTopicProvider.SetHelpTopic(this.linkSupportLink, "");
      this.linkSupportLink.Name = "linkSupportLink";
      this.toolTip.SetSuperTip(this.linkSupportLink, null);
      this.linkSupportLink.TabStop = true;
      this.toolTip.SetToolTip(this.linkSupportLink, resources.GetString("linkSupportLink.ToolTip"));
      this.linkSupportLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSupportLink_LinkClicked);
      // 
      // linkApplicationDirectory
      // 
      resources.ApplyResources(this.linkApplicationDirectory, "linkApplicationDirectory");
      this.linkApplicationDirectory.BackColor = System.Drawing.Color.Transparent;
      this.helpTopicProvider.SetHelpFile(this.linkApplicationDirectory, "");
      this.helpTopicProvider.SetHelpTopic(this.linkApplicationDirectory, "");
      this.linkApplicationDirectory.Name = "linkApplicationDirectory";
      this.toolTip.SetSuperTip(this.linkApplicationDirectory, null);
      this.linkApplicationDirectory.TabStop = true;
      this.linkApplicationDirectory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkApplicationDirectory_LinkClicked);
      // 
      // lblSupportLink
      // 
      resources.ApplyResources(this.lblSupportLink, "lblSupportLink");
      this.helpTopicProvider.SetHelpFile(this.lblSupportLink, "");
      this.helpTopicProvider.SetHelpTopic(this.lblSupportLink, "");
      this.lblSupportLink.Name = "lblSupportLink";
      this.toolTip.SetSuperTip(this.lblSupportLink, null);
      // 
      // linkApplicationDataDirectory
      // 
      resources.ApplyResources(this.linkApplicationDataDirectory, "linkApplicationDataDirectory");
      this.linkApplicationDataDirectory.BackColor = System.Drawing.Color.Transparent;
      this.helpTopicProvider.SetHelpFile(this.linkApplicationDataDirectory, "");
      this.helpTopicProvider.SetHelpTopic(this.linkApplicationDataDirectory, "");
      this.linkApplicationDataDirectory.Name = "linkApplicationDataDirectory";
      this.toolTip.SetSuperTip(this.linkApplicationDataDirectory, null);
      this.linkApplicationDataDirectory.TabStop = true;
      this.linkApplicationDataDirectory.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkApplicationDataDirectory_LinkClicked);
      // 
      // dsProviders
      // 
      this.dsProviders.DataSetName = "Providers";
      this.dsProviders.Locale = new System.Globalization.CultureInfo("en-US");
      this.dsProviders.Tables.AddRange(new System.Data.DataTable[] {
            this.dtPlugins});
      // 
      // splashControl1
      // 
      resources.ApplyResources(this.splashControl1, "splashControl1");
      this.helpTopicProvider.SetHelpFile(this.splashControl1, "");
      this.helpTopicProvider.SetHelpTopic(this.splashControl1, "");
      this.splashControl1.Name = "splashControl1";
      this.toolTip.SetSuperTip(this.splashControl1, null);
      // 
      // AboutForm
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.CancelButton = this.okButton;
      this.Controls.Add(this.splashControl1);
      this.Controls.Add(this.pnlPlugins);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.Name = "AboutForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.toolTip.SetSuperTip(this, null);
      this.TransparencyKey = System.Drawing.Color.Red;
      ((System.ComponentModel.ISupportInitialize)(this.gridControlPlugins)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dvPlugins)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.dtPlugins)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridViewPlugins)).EndInit();
      this.pnlPlugins.ResumeLayout(false);
      this.pnlPlugins.PerformLayout();
      this.pnlButtons.ResumeLayout(false);
      this.pnlLinks.ResumeLayout(false);
      this.pnlLinks.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.dsProviders)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.splashControl1)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private void ShowDisclaimer()
    {
      string disclaimers = string.Empty;
      foreach (Facility facilityType in Provider.GetProviders())
      {
        Provider provider = Provider.Instance(facilityType);
        if (!string.IsNullOrEmpty(provider.AboutBoxDisclaimer))
        {
          if (disclaimers.Length > 0)
          {
            disclaimers += Environment.NewLine + Environment.NewLine;
          }
          disclaimers += provider.AboutBoxDisclaimer;
        }
      }
      int panelHeight = 0;
      if (disclaimers.Length > 0)
      {
        Graphics g = lblProviderDisclaimers.CreateGraphics();
        SizeF sizeF = g.MeasureString(disclaimers, lblProviderDisclaimers.Font, lblProviderDisclaimers.Width);
        panelHeight = ((int) sizeF.Height) + lblProviderDisclaimers.Padding.Top;
      }
      lblProviderDisclaimers.Text = disclaimers;
      lblProviderDisclaimers.Height = panelHeight;
    }

    public bool DetailsVisible
    {
      get
      {
        return detailsVisible;
      }

      set
      {
        // The setter only acts on a real change; otherwise each repeated assignment would add or
        // subtract the grid height from the form again.
        if (detailsVisible != value)
        {
          SuspendLayout();
          if (value)
          {
            // InitDetails runs first because it may set the grid height that the next two lines
            // add.
            InitDetails();
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + this.gridControlPlugins.Height);
            pnlPlugins.Height = pnlLinks.Height + pnlButtons.Height + lblProviderDisclaimers.Height + this.gridControlPlugins.Height;
            gridControlPlugins.Visible = true;
            btnDetails.ImageIndex = 52;
            ((DevExpress.XtraEditors.BaseControl)btnDetails).ToolTip = "Hide assembly details";
          }
          else
          {
            gridControlPlugins.Visible = false;
            pnlPlugins.Height = pnlLinks.Height + pnlButtons.Height + lblProviderDisclaimers.Height;
            // Subtracts the same grid height that expanding added. On the constructor's first
            // collapse this is the designer height.
            ClientSize = new Size(ClientSize.Width, ClientSize.Height - this.gridControlPlugins.Height);
            btnDetails.ImageIndex = 51;
            ((DevExpress.XtraEditors.BaseControl)btnDetails).ToolTip = "Show assembly details";
          }
          ResumeLayout();
        }
        detailsVisible = value;
      }
    }

    private void btnDetails_Click(object sender, EventArgs e)
    {
      DetailsVisible = !DetailsVisible;
    }

    /// <summary>
    /// Fills the table only while it is empty, so later expansions reuse the rows. The grid height
    /// is capped at four visible rows: with 7 assemblies, rowCount becomes 4 and the height is 10 +
    /// 5 * 18 = 100.
    /// </summary>
    private void InitDetails()
    {
      if (dtPlugins.Rows.Count == 0)
      {
        // The finally block ensures EndUpdate always runs, so the grid resumes painting even if
        // loading throws.
        gridViewPlugins.BeginUpdate();

        try
        {
          gridViewPlugins.ClearSelection();
          colPluginName.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
          foreach (System.Reflection.Assembly assembly in Global.AssemblyLoader.GetAssemblies())
          {
            System.Reflection.AssemblyName name = assembly.GetName();
            // The unique constraint on PluginName, set up in InitializeComponent, raises
            // ConstraintException when a name repeats.
            try
            {
              this.dtPlugins.Rows.Add(new object[] { name.Name, name.Version, assembly.Location });
            }
            catch (ConstraintException)
            {
              // Only the first assembly with a given simple name is listed.
            }
          }
        }
        finally
        {
          gridViewPlugins.EndUpdate();
        }

        int rowCount = dtPlugins.Rows.Count;
        if (rowCount > 4)
          rowCount = 4;
        gridControlPlugins.Height = 10 + (rowCount + 1) * gridViewPlugins.RowHeight;
      }
    }

    private void homepageLabel_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      // Hands the label's own text to shellOpen, so the target is whatever text the resources give
      // the label.
      shellOpen(homepageLabel.Text);
    }

    private void linkApplicationDirectory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      // Opens the folder in Windows Explorer.
      Process.Start("explorer.exe", Global.ApplicationDirectory);
    }

    private void linkApplicationDataDirectory_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      Process.Start("explorer.exe", Global.ApplicationDataDirectory);
    }

    private void linkSupportLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      shellOpen(linkSupportLink.Text);
    }

    /// <summary>
    /// Any failure to start the process is caught and shown to the user as a message with the error
    /// text and the command, instead of propagating.
    /// </summary>
    private static void shellOpen(string command)
    {
      ProcessStartInfo psi = new ProcessStartInfo(command);
      psi.CreateNoWindow = true;
      try
      {
        Process.Start(psi);
      }
      catch (Exception ex)
      {
        Global.DisplayMessage(Global.ApplicationTitle, "{0}\r\n\r\n{1}", ex.Message, command);
      }
    }

    private void linkLicensingLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Opens the help system, then shows the legal notices topic from the help file.
      HelpSystem.ShowContextHelp();
      HelpSystem.ShowTopic(@"Contact_Quest/Legal_Notices.htm", @"Help\Toad.chm", true);
    }

  }
}
