/*
 * Lets the user pick an account and region, loads that endpoint's machine instances, and shows
 * them either as cards in InstancesPanel or as rows in the gcInstances grid. The grid shows either
 * a flat details table or rows grouped by category. _account, _region and _currentInstances are
 * the shared state. SelectCredentials sets the first two and then RefreshInstances fills the list
 * and rebuilds the cards, while each view switch re-projects the same list into anonymous grid
 * rows. The management links open their dialogs only after CredentialsSelected passes.
 * Ec2ConsoleObserver.InstanceChanged writes updated instances back into the cards and the list in
 * place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

using Microsoft.Win32;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Help;
using Quest.Toad.Processing;
using Quest.Toad.Util;
namespace Toad.EC2.Console
{
    public partial class EC2ManagementForm : DocumentForm
    {
        /// <summary>
        /// Set only when the credentials dialog returns OK. Together with _region it gates every
        /// management link through CredentialsSelected.
        /// </summary>
        AmazonAccount _account;

        /// <summary>
        /// Comes from the same dialog. Its EndPoint feeds GetInstances and the tag, key pair,
        /// elastic IP and security group dialogs, while InstanceDetails, StartEC2InstanceForm and
        /// ManageVolumesForm receive the whole region.
        /// </summary>
        TelroRia.ModelExtensions.Region _region;

        /// <summary>
        /// Backing field for InstanceView. The refresh and change handlers read it to decide which
        /// grid projection to rebuild.
        /// </summary>
        InstanceView _instanceview;

        /// <summary>
        /// The detail options let expand buttons appear even for rows whose Volumes or Tags lists
        /// are empty.
        /// </summary>
        public EC2ManagementForm()
        {
            InitializeComponent();
            // Subscribed before any instances are loaded, so the handler can run while
            // _currentInstances is still null and must load the list itself.
            Ec2ConsoleObserver.InstanceChanged += this.Ec2ConsoleObserver_InstanceChanged;

            ((GridView)gcInstances.MainView).MasterRowExpanded += EC2ManagementForm_MasterRowExpanded;
            ((GridView)gcInstances.MainView).OptionsDetail.AllowZoomDetail = false;
            ((GridView)gcInstances.MainView).OptionsDetail.AllowExpandEmptyDetails = true;
            ((GridView)gcInstances.MainView).OptionsDetail.SmartDetailExpandButtonMode = DevExpress.XtraGrid.Views.Grid.DetailExpandButtonMode.AlwaysEnabled;
            // in card view, a user double-clicks the card to get the detail control.

            InstanceView = InstanceView.Details;
            // Pumps pending messages so the form can paint before the modal credentials dialog
            // opens.
            Application.DoEvents(); 

            // start up by asking for cred+region
            try
            {
            // _account and _region are assigned before RefreshInstances runs, so if loading throws
            // they stay set and the refresh button can retry.
            SelectCredentials();
        }
            catch (TelroRiaException x)
            {
                // A TelroRiaException from selecting credentials or loading instances is reported
                // here, and the form still opens.
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "{0}", x.Message),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "EC2 Error")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Error));
            }
        }

        /// <summary>
        /// Compares the expanded detail view's caption case-insensitively with "securitygroups".
        /// Only that detail gets a descriptive heading on its first column; other detail views keep
        /// their generated captions.
        /// </summary>
        private void EC2ManagementForm_MasterRowExpanded(object sender, DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView detailView = (sender as DevExpress.XtraGrid.Views.Grid.GridView).GetDetailView(e.RowHandle, e.RelationIndex) as DevExpress.XtraGrid.Views.Grid.GridView;
            string viewCaption = detailView.GetViewCaption();
            if (viewCaption.ToLower().Equals("securitygroups"))
            {
                detailView.Columns[0].Caption = "This instance belongs to these security groups";
            }
        }

          private void Ec2ConsoleObserver_InstanceChanged(object sender, InstanceDetailsChangedEventArgs e)
          {
              // Updates a matching card in place. SingleOrDefault throws if two cards carry the
              // same instance id.
              InstanceCard oldCard = InstancesPanel.Controls.OfType<InstanceCard>().Where(c => c.Instance.InstanceId == e.Instance.InstanceId).SingleOrDefault();
              if (oldCard != null)
              {
                  oldCard.Instance = e.Instance;
              }
              // If nothing has been loaded yet, loads the list now, or returns after the card
              // update when no credentials are chosen.
              if (_currentInstances == null)
              {
                  if (!CredentialsSelected())
                  {
                      return;
                  }
                  _currentInstances = MachineInstance.GetInstances(_account, _region.EndPoint).ToList();
              }

            // Replaces the entry at its old position so row order stays stable. For example, with
            // [a, b, c] a change to b finds index 1, removes b and inserts b' at 1, giving [a, b',
            // c]. An unknown instance d keeps insIndex 0, giving [d', a, b, c].
            MachineInstance instance = _currentInstances.Where(i => i.InstanceId == e.Instance.InstanceId).SingleOrDefault();
            var insIndex = 0;
            if (instance != null)
            {
                insIndex = _currentInstances.IndexOf(instance);
                _currentInstances.Remove(instance);
            }

            _currentInstances.Insert(insIndex, e.Instance);

              if (gvInstances != null)
              {
                  // Focuses the grid row at the list index. In the category view rows are grouped
                  // and an instance can appear more than once, so this handle can differ from the
                  // list position.
                  gvInstances.FocusedRowHandle = insIndex;
              }


            // Only the grid views are rebound here. The card view relies on the in-place card
            // update above and gets no new card for an unknown instance.
            switch (InstanceView)
            {
                case InstanceView.Details:
                    SetDetailViewDataSource();
                    break;
                case InstanceView.Categories:
                    SetCategoryViewDataSource();
                    break;
                default:
                    break;
            }
        }



        /// <summary>
        /// The setter only swaps which panel is docked to fill and brought to the front; it never
        /// rebinds data. The button handlers bind the grid before switching.
        /// </summary>
        public InstanceView InstanceView
        {
            get { return _instanceview; }
            set
            {
                _instanceview = value;
                if (_instanceview == InstanceView.Card)
                {
                    InstancesPanel.Dock = DockStyle.Fill;
                    InstancesPanel.BringToFront();
                }
                else
                {
                    pnlGrid.Dock = DockStyle.Fill;
                    pnlGrid.BringToFront();
                }
            }
        }
        // Custom help

        private void EC2ManagementForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // Every help request on this form opens the same fixed topic.
            HelpSystem.ShowTopic("Cloud_CSH\\Amazon_EC2.htm");
        }

        /// <summary>
        /// Opens details for the selected card. It does nothing when no card is selected or no
        /// region is set.
        /// </summary>
        private void InstancesPanel_DoubleClick(object sender, EventArgs e)
        {
            if (InstancesPanel.SelectedCard != null && _region != null)
            {
                var detailsForm = new InstanceDetails(InstancesPanel.SelectedCard.Instance, _region);
                detailsForm.ShowDialog();
            }
        }

        /// <summary>
        /// On cancel nothing changes. On OK both fields are overwritten with whatever the dialog
        /// holds, but the label is updated only when both are non-null. The image cache and refresh
        /// then run in either case.
        /// </summary>
        private void SelectCredentials()
        {
            var selectForm = new SelectCredentialsDialog();
            if (selectForm.ShowDialog() == DialogResult.OK)
            {
                _account = selectForm.SelectedAccount;
                _region = selectForm.SelectedRegion;

                if (_account != null && _region != null)
                {
                    lblAccountName.Text =  string.Format("{0} ({1})", _account.AccountName, _region.RegionName);
                }
                // Replaces the static cache with one bound to the newly chosen account and region.
                EC2ImageCache.Cache = new EC2ImageCache(_account, _region);
                RefreshInstances();
            }
        }

        /// <summary>
        /// Reloads from the service only when both account and region are set; otherwise it shows
        /// an informational message.
        /// </summary>
        private void btnRefreshInstances_Click(object sender, EventArgs e)
        {
            if (CredentialsSelected())
            {
                RefreshInstances();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to refresh."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }
        }

        /// <summary>
        /// The list loaded from the endpoint. It is null until the first load, and every grid
        /// projection and ShowInstanceDetails read from it.
        /// </summary>
        List<MachineInstance> _currentInstances;

        /// <summary>
        /// Fetches inside a Busy scope, rebuilds one card per instance, then rebinds the grid for
        /// the current view.
        /// </summary>
        private void RefreshInstances()
        {
            using (new Quest.Toad.Processing.Busy())
            {
                _currentInstances = MachineInstance.GetInstances(_account, _region.EndPoint).ToList();

                // Clearing first keeps repeated refreshes from stacking duplicate cards.
                InstancesPanel.Controls.Clear();
                InstancesPanel.SuspendLayout();
                foreach (MachineInstance instance in _currentInstances)
                {
                    var card = new InstanceCard(instance);
                    InstancesPanel.Controls.Add(card);
                }
                InstancesPanel.ResumeLayout();

                switch(InstanceView)
                {
                    // The card view binds the raw instance list to the hidden grid; the other
                    // views go through their projection methods.
                    case InstanceView.Card:
                        // make the data source the list of instance objects
                        gcInstances.DataSource = _currentInstances;
                        break;
                    case InstanceView.Details:
                        SetDetailViewDataSource();
                            break;
                    case InstanceView.Categories:
                        SetCategoryViewDataSource();
                        break;
                    default:
                            break;
                }
            }
        }

        /// <summary>
        /// Both values are needed because every dialog takes the account plus either the region or
        /// its endpoint.
        /// </summary>
        private bool CredentialsSelected()
        {
            return (_account != null) && (_region != null);
        }

        /// <summary>
        /// Opens the start-instance dialog modally with the current account and full region.
        /// </summary>
        private void linkNewInstance_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (CredentialsSelected())
            {
                var startDialog = new StartEC2InstanceForm(_account, _region);
                startDialog.ShowDialog();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to start a new instance."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }
        }

        /// <summary>
        /// Like the other management links, this opens a modal dialog bound to the account and the
        /// region's endpoint, or shows a message naming the blocked action.
        /// </summary>
        private void hlManageTags_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (CredentialsSelected())
            {
                var tagsDialog = new ManageTagsDialog(_account, _region.EndPoint);
                tagsDialog.ShowDialog();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to manage tags."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }
        }
        /// <summary>
        /// Key pair management uses the endpoint, not the whole region.
        /// </summary>
        private void hlManageKeyPairs_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (CredentialsSelected())
            {
                var keypairDialog = new ManageKeyPairsDialog(_account, _region.EndPoint);
                keypairDialog.ShowDialog();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to manage key pairs."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }
        }


        /// <summary>
        /// Elastic IP management follows the same credential check as the other links.
        /// </summary>
        private void hpElasticIPAddresses_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (CredentialsSelected())
            {
                var elasticDialog = new ManageElasticIPDialog(_account, _region.EndPoint);
                elasticDialog.ShowDialog();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to manage elastic IP addresses."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }
        }


        /// <summary>
        /// Security group management also receives only the endpoint.
        /// </summary>
        private void hlSecurityGroups_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (CredentialsSelected())
            {
                var sgDialog = new ManageSecurityGroupsDialog(_account, _region.EndPoint);
                sgDialog.ShowDialog();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to manage security groups."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),  
                  new ConfButtons(ConfirmationButtons.OK),  
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }
        }

        /// <summary>
        /// Rebinds the details projection before showing the grid. When nothing is loaded yet, only
        /// the panel changes.
        /// </summary>
        private void btnSwichView_Click(object sender, EventArgs e)
        {
            if (_currentInstances != null)
            {
                SetDetailViewDataSource();
            }

            InstanceView = InstanceView.Details;

        }

        // no categories/groups, just put everything in a big table
        private void SetDetailViewDataSource()
        {
            ((GridView)gcInstances.MainView).CollapseAllDetails();

            // Collapses open details and then projects each instance into one flat row. Volumes
            // and Tags become lists of small anonymous objects, which the grid can expand as
            // detail relations. It needs _currentInstances to be non-null, which every caller
            // checks or guarantees.
            gcInstances.DataSource = _currentInstances.Select(i => new
            {InstanceName = i.ToString(),
             InstanceID = i.InstanceId,
             State = i.State,
             PublicIpAddress = i.PublicIpAddress,
             KeyName = i.KeyName,
             Platform = i.Platform,
             AvailabilityZone = i.AvailabilityZone,
             Volumes = i.Volumes.Select(v => new { VolumeID = v.VolumeId, Size = v.Size, Purpose = v.Purpose, Status = v.Status }).ToList(),
             GroupNames = i.GroupNames,
             Tags = i.Tags.Select(t => new { TagKey = t.Key, TagValue = t.Value }).ToList(),
             LaunchTime = i.LaunchTime,
             PrivateIPAddress = i.PrivateIpAddress,
             PrivateDNS = i.PrivateDnsName,
             PublicDNS = i.PublicDnsName,
             ImageID = i.ImageId,
             InstanceSize = i.InstanceType }
             ).ToList();

            // Columns are regenerated from the anonymous type's property names. The string lookups
            // below must match those names exactly, such as "PrivateIPAddress" and "InstanceSize".
            gcInstances.MainView.PopulateColumns();
            gvInstances.Columns["PrivateIPAddress"].Visible = false;
            gvInstances.Columns["PrivateDNS"].Visible = false;
            gvInstances.Columns["PublicDNS"].Visible = true;
            gvInstances.Columns["ImageID"].Visible = false;
            gvInstances.Columns["InstanceSize"].Visible = true;
            // With auto width off, BestFitColumns sizes each column to its content instead of
            // squeezing all columns into the grid width.
            gvInstances.OptionsView.ColumnAutoWidth = false;
            gvInstances.BestFitColumns();
        }

        private void btnCardView_Click(object sender, EventArgs e)
        {
            // Only swaps panels, because the cards were already built in RefreshInstances.
            InstanceView = InstanceView.Card;
        }

        private void btnCategories_Click(object sender, EventArgs e)
        {
            // Rebinds grouped rows before the panel switch, and only when a list exists.
            if (_currentInstances != null)
            {
                SetCategoryViewDataSource();
            }
            InstanceView = InstanceView.Categories;

        }

        // one row per instance and category, grouped by category
        private void SetCategoryViewDataSource()
        {
            ((GridView)gcInstances.MainView).CollapseAllDetails();

            // Yields one row per instance per category. An instance with no categories gets a
            // single null through DefaultIfEmpty, shown as "No Category", and so does an empty
            // string. For example, categories ["web", "db"] give two rows for the same instance.
            var table = _currentInstances.SelectMany(mi => mi.Categories.DefaultIfEmpty(),
                                                     (mi, s) =>
                                                     new
                                                         {
                                                             Category = string.IsNullOrEmpty(s) ? "No Category" : s,
                                                             InstanceName = mi.ToString(),
                                                             InstanceID = mi.InstanceId,
                                                             State = mi.State,
                                                             PublicIpAddress = mi.PublicIpAddress,
                                                             KeyName = mi.KeyName,
                                                             Platform = mi.Platform,
                                                             AvailabilityZone = mi.AvailabilityZone,
                                                             Volumes = mi.Volumes.Select( v=> new { VolumeID = v.VolumeId, Size = v.Size, Purpose = v.Purpose, Status = v.Status }).ToList(),
                                                             GroupNames = mi.GroupNames,
                                                             Tags = mi.Tags.Select( t=> new { TagKey = t.Key, TagValue = t.Value }).ToList(),
                                                             LaunchTime = mi.LaunchTime,
                                                             PrivateIPAddress = mi.PrivateIpAddress,
                                                             PrivateDNS = mi.PrivateDnsName,
                                                             PublicDNS = mi.PublicDnsName,
                                                             ImageID = mi.ImageId,
                                                             InstanceSize = mi.InstanceType
                                                         }).ToList();

            gcInstances.DataSource = table;

            gcInstances.MainView.PopulateColumns();
            gvInstances.Columns["PrivateIPAddress"].Visible = false;
            gvInstances.Columns["PrivateDNS"].Visible = false;
            gvInstances.Columns["PublicDNS"].Visible = true;
            gvInstances.Columns["ImageID"].Visible = false;
            gvInstances.Columns["InstanceSize"].Visible = true;
            // Column 0 is Category because it is the first property of the anonymous row. Grouping
            // by it puts each instance under every one of its categories.
            gvInstances.Columns[0].Group();
            gvInstances.ExpandAllGroups();
            // Forces the grid to reread the new table after grouping and expanding.
            gcInstances.RefreshDataSource();
            gvInstances.OptionsView.ColumnAutoWidth = false;
            gvInstances.BestFitColumns();
        }

        #region CardPanel/GridView Selection Changed

        /// <summary>
        /// Double-clicking a row opens the details with no particular tab selected.
        /// </summary>
        private void gvInstances_DoubleClick(object sender, EventArgs e)
        {
            ShowInstanceDetails(SelectedTab.none);
        }


        private void ctxManageInstance_Click(object sender, EventArgs e)
        {
            ShowInstanceDetails(SelectedTab.none);
        }

        private void ctxManageVolumes_Click(object sender, EventArgs e)
        {
            // Opens the same details form with the volumes tab preselected.
            ShowInstanceDetails(SelectedTab.volumes);
        }

        private void ctxManageAccess_Click(object sender, EventArgs e)
        {
            // Opens the details form with the groups tab preselected.
            ShowInstanceDetails(SelectedTab.groups);

        }

        /// <summary>
        /// Takes the instance id from the selected card in card view, otherwise from the focused
        /// grid row. The negative-handle check excludes group rows and the no-focus case. The id is
        /// then looked up in _currentInstances and shown modally, so nothing opens if no row is
        /// chosen or the list no longer holds that id.
        /// </summary>
        private void ShowInstanceDetails(SelectedTab tab)
        {
            string InstanceId = string.Empty;
            // get instance id of selected card or row
            if (InstanceView == InstanceView.Card)
            {
                if (InstancesPanel.SelectedCard != null)
                {
                    InstanceId = InstancesPanel.SelectedCard.Instance.InstanceId;
                }
            }
            else
            {
                if (gvInstances.FocusedRowHandle > -1)
                {
                    // Reads the InstanceID field that both grid projections define, so this works
                    // in both the details and category views.
                    InstanceId = gvInstances.GetRowCellValue(gvInstances.FocusedRowHandle, "InstanceID").ToString();
                }
            }

            if (!string.IsNullOrEmpty(InstanceId))
            {
                MachineInstance instance = _currentInstances.Where(i => i.InstanceId == InstanceId).SingleOrDefault();
                if (instance != null)
                {
                    InstanceDetails form = new InstanceDetails(instance, _region) { SelectedTab = tab };
                    form.ShowDialog();
                }
            }

        }

        private void gvInstances_RowCellStyle(object sender, DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs e)
        {
            // Colors only the State column. Display text equal to "running" in any case turns
            // green, and every other value, including empty, turns coral.
            GridView view = sender as GridView;
            if (e.Column.FieldName == "State")
            {
                string state = view.GetRowCellDisplayText(e.RowHandle, e.Column);
                if (state.ToLower().Equals("running"))
                {
                    e.Appearance.ForeColor = Color.LimeGreen;
                }
                else
                {
                    e.Appearance.ForeColor = Color.Coral;
                }
            }
        }

#endregion


        private void hlChangeCredentials_Click(object sender, EventArgs e)
        {
            // Reruns the credentials flow. A cancel keeps the previous account, region and list.
            SelectCredentials();
        }

        private void hpManageVolumes_OpenLink(object sender, DevExpress.XtraEditors.Controls.OpenLinkEventArgs e)
        {
            if (CredentialsSelected())
            {
                // The volumes form receives the whole region rather than only its endpoint.
                var volumesDialog = new ManageVolumesForm(_account, _region);
                volumesDialog.ShowDialog();
            }
            else
            {
                Quest.Toad.Gui.Confirmations.ConfirmationForm.Show
                    (Global.GetString(typeof(EC2ManagementForm), "You must select Amazon credentials and an Amazon region to use in order to manage volumes."),
                  new ConfCaption(Global.GetString(typeof(EC2ManagementForm), "No credentials selected")),
                  new ConfButtons(ConfirmationButtons.OK),
                  new ConfIcon(MessageBoxIcon.Asterisk));
            }

        }
    }
}
