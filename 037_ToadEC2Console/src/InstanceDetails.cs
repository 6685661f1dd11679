/*
 * Shows one EC2 machine instance in a tabbed dialog with details, categories, attached and free
 * volumes, and security group rules, and runs actions against it. The two-argument constructor
 * stores the region and calls DisplayInstanceDetails. That fills the text boxes and volume trees
 * on the UI thread and starts background workers for the image, security groups and category list,
 * which fill their controls when they complete. Every handler reads the account and id from
 * _instance and the endpoint from _region. After an action changes the instance, the handler fires
 * Ec2ConsoleObserver.FireInstanceChangedEvent, which comes back through this form's own
 * subscription and redraws it. Before reloading, handlers clear the matching cache so the data
 * reflects the change.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using TelroRia.ModelExtensions;
using Toad.EC2.Console.Extensions;
using Quest.Toad.Gui;
using DevExpress.XtraTreeList.Nodes;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraGrid.Views.Grid;

namespace Toad.EC2.Console {

  public partial class InstanceDetails : BaseDialogForm {
    /// <summary>
    /// The instance currently shown. ClearForm sets it to null and DisplayInstanceDetails sets it
    /// again; background workers and click handlers read it when they run.
    /// </summary>
    private MachineInstance _instance;
    /// <summary>
    /// Supplies the EndPoint for every service call in this form. Only the two-argument constructor
    /// sets it.
    /// </summary>
    private TelroRia.ModelExtensions.Region _region;

    /// <summary>
    /// Leaves _instance, _region and _externalAddress unset, so DisplayInstanceDetails relies on
    /// _region having been set by the other constructor.
    /// </summary>
    public InstanceDetails() {
      InitializeComponent();

      // Every InstanceDetails subscribes to the shared observer, so an instance change fired by
      // any form (including this one) redraws this dialog when it concerns the shown instance.
      Ec2ConsoleObserver.InstanceChanged += new EventHandler<InstanceDetailsChangedEventArgs>(Ec2ConsoleObserver_InstanceChanged);
    }

    /// <summary>
    /// The region is stored before DisplayInstanceDetails runs because every populate method passes
    /// _region.EndPoint to the service calls. The external address, used only to colour grid cells,
    /// is fetched after the display has started.
    /// </summary>
    public InstanceDetails(MachineInstance instance, TelroRia.ModelExtensions.Region region)
      : this() {
      _region = region;
      DisplayInstanceDetails(instance);
      _externalAddress = IPAddressHelper.GetInternetFacingIPAddress();
    }

    /// <summary>
    /// Casting to object makes these null tests plain reference checks, whatever equality operators
    /// the model types define. An event for a different instance id is ignored: showing i-A, an
    /// event for i-B returns here and an event for i-A redraws. If either side is null the event
    /// passes through, and DisplayInstanceDetails then does nothing for a null instance.
    /// </summary>
    private void Ec2ConsoleObserver_InstanceChanged(object sender, InstanceDetailsChangedEventArgs e) {
      if ((object)e.Instance != null && (object)_instance != null && e.Instance.InstanceId != _instance.InstanceId) {
        return;
      }
      DisplayInstanceDetails(e.Instance);
    }

    /// <summary>
    /// Used to clear the form and null out the instance
    /// </summary>
    public void ClearForm() {
      _instance = null;
      ClearText();
      // Only the assigned-volume tree is emptied here. The unattached tree, both category lists
      // and the security group grid keep their contents until they are repopulated.
      ttlVolumes.ClearNodes();
    }

    private void ClearText() {
      Controls.OfType<TextEdit>().ForEach(o => o.Text = string.Empty);
    }

    /// <summary>
    /// A null instance leaves the form untouched. ClearForm briefly sets _instance to null, and it
    /// is assigned again before any populate call runs, because every background worker started
    /// below reads _instance.
    /// </summary>
    public void DisplayInstanceDetails(MachineInstance instance) {
      if ((object)instance != null) {
        ClearForm();
        using (new Quest.Toad.Processing.Busy()) {
          _instance = instance;

          PopulateInstanceDetailsTextBoxes(instance);
        }
        // This runs on the UI thread after the Busy scope has ended, so its volume service call
        // blocks the dialog until it returns.
        PopulateVolumnListView();
        PopulateSecurityGroupListView();
        PopulateImageDetails(instance.ImageId);
        PopulateAllCategoriesList();
      }
    }

    /// <summary>
    /// The instance's own categories are listed at once. The account-wide list is filled later by
    /// the worker, and it excludes whatever the instance already has. Add and remove handlers call
    /// this again so both lists stay in step.
    /// </summary>
    private void PopulateAllCategoriesList() {
      BackgroundPopulateAllCategories();
      lstInstanceCategories.Items.Clear();
      lstInstanceCategories.BeginUpdate();
      lstInstanceCategories.Items.AddRange(_instance.Categories.ToArray());
      lstInstanceCategories.EndUpdate();
    }

    private void BackgroundPopulateAllCategories() {
      var bworker = new System.ComponentModel.BackgroundWorker();
      bworker.DoWork += delegate(object sender, DoWorkEventArgs args) {
        // DoWork runs on a worker thread. An exception thrown here reaches the completion handler
        // as args.Error instead of escaping.
        args.Result = ResourceTag.GetCategories(_instance.AmazonAccount, _region.EndPoint);
      };

      bworker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args) {
        if (args.Error != null) {
          var msg = Global.GetString(typeof(InstanceDetails), "{0}", args.Error.Message);
          ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 Error")),
            new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Error));
          return;
        }
        var allCategories = args.Result as IEnumerable<string>;
        lstAllCategories.Items.Clear();
        lstAllCategories.BeginUpdate();
        // Except removes the instance's categories and also drops duplicates. For example, all =
        // {web, db, web, test} and instance = {db} gives {web, test}.
        lstAllCategories.Items.AddRange(allCategories.Except(_instance.Categories).ToArray());
        lstAllCategories.EndUpdate();
      };

      bworker.RunWorkerAsync();
    }

    /// <summary>
    /// The machine's internet-facing address, which gvGroups_RowCellStyle compares with each rule's
    /// Address cell.
    /// </summary>
    private string _externalAddress;
    private SelectedTab _selectedTab;

    /// <summary>
    /// The getter returns the last value set here. It does not follow tabs the user clicks.
    /// </summary>
    public SelectedTab SelectedTab {
      get {
        return _selectedTab;
      }
      set {
        _selectedTab = value;

        switch (_selectedTab) {
          case SelectedTab.details:
            mainTabControl.SelectedTab = tpDetails;
            break;
          case SelectedTab.groups:
            mainTabControl.SelectedTab = tpGroups;
            break;
          case SelectedTab.volumes:
            mainTabControl.SelectedTab = tpVolumes;
            break;
          case SelectedTab.categories:
            mainTabControl.SelectedTab = tpCategories;
            break;
          // Any value not listed above falls back to the details tab.
          default:
            mainTabControl.SelectedTab = tpDetails;
            break;
        }
      }
    }

    private void PopulateInstanceDetailsTextBoxes(MachineInstance instance) {
      txtInstanceName.Text = instance.ToString();
      txtInstanceID.Text = instance.InstanceId;
      txtAvailabilityZone.Text = instance.AvailabilityZone;
      txtPrivateDns.Text = instance.PrivateDnsName;
      txtPrivateIP.Text = instance.PrivateIpAddress;
      txtPublicDns.Text = instance.PublicDnsName;
      txtPublicIP.Text = instance.PublicIpAddress;
      txtInstanceStarted.Text = instance.LaunchTime;
      txtPlatform.Text = instance.Platform;
      // The comparison ignores case. "Windows" leaves the password button as it was, while "linux"
      // or an empty platform disables it.
      if (!instance.Platform.ToLower().Equals("windows")) {
        btnGetPassword.Enabled = false;
      }
      txtInstanceSize.Text = instance.InstanceType;
      txtCurrentState.Text = instance.State;
      txtKeyName.Text = instance.KeyName;
      // Only a state equal to "running", ignoring case, counts. For example, "pending" or
      // "stopped" enables Start and disables Stop and Reboot.
      bool running = instance.State.ToLower().Equals("running");
      btnStartInstance.Enabled = !running;
      btnStopInstance.Enabled = running;
      btnReboot.Enabled = running;
    }

    /// <summary>
    /// imageId is captured by the worker's closure. The worker turns a TelroRiaException into the
    /// result instead of rethrowing it. The completion handler then tells an image from an error by
    /// testing the result's type, shows the image fields or an error box, and does nothing for any
    /// other result.
    /// </summary>
    private void PopulateImageDetails(string imageId) {

      BackgroundWorker bworker = new BackgroundWorker();
      bworker.DoWork += delegate(object sender, DoWorkEventArgs args) {
        try {
          args.Result = MachineImage.GetImage(_instance.AmazonAccount, _region.EndPoint, imageId);
        } catch (TelroRiaException e) {
          args.Result = e;
        }
      };

      bworker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args) {
        var img = args.Result as MachineImage;

        if ((object)img != null) {
          _img = img;
          DisplayImageDetails(img);

        } else if (args.Result is TelroRiaException) {
          var msg = Global.GetString(typeof(InstanceDetails), "{0}", ((TelroRiaException)args.Result).Message);
          ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 Error")),
            new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Error));
        }

      };

      bworker.RunWorkerAsync();
    }

    private MachineImage _img;

    private void DisplayImageDetails(MachineImage img) {
      if ((object)img != null) {
        txtImageID.Text = img.ImageId;
        txtManifest.Text = img.ImageLocation;
        txtOwner.Text = img.OwnerId;
        txtArchitecture.Text = img.Architecture;
        txtImageType.Text = img.ImageType;
        txtImageState.Text = img.ImageState;
        txtVisibility.Text = img.Visibility;
        txtProductCode.Text = img.ProductCode;
      }
    }

    /// <summary>
    /// Every group in the account and region is fetched, and only those named in
    /// _instance.GroupNames are kept.
    /// </summary>
    private void PopulateSecurityGroupListView() {
      BackgroundWorker bworker = new BackgroundWorker();
      bworker.DoWork += delegate(object sender, DoWorkEventArgs args) {
        args.Result = SecurityGroup.GetSecurityGroups(_instance.AmazonAccount, _region.EndPoint);
      };

      bworker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs args) {
        if (args.Error != null) {
          var msg = Global.GetString(typeof(InstanceDetails), "{0}", args.Error.Message);
          ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 Error")),
            new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Error));
          return;
        }
        // Any result that is not a List<SecurityGroup> leaves the grid as it was.
        var sgroups = args.Result as List<SecurityGroup>;
        if (sgroups != null) {
          // Produces one row per group, permission and address range. For example, group web with
          // tcp 22 listing ranges A and B, plus tcp 80 listing none, gives three rows: 22/A, 22/B
          // and 80 with an empty Address. Rows are sorted by FromPort. The anonymous property
          // names must match the grid columns' FieldName values, or those columns stay blank.
          var col = sgroups
                    .Where(g => _instance.GroupNames.Contains(g.GroupName))
                    .SelectMany(g => g.IpPermissions, (g, p) => new { g, p })
                    .SelectMany(a => a.p.IpRange.DefaultIfEmpty(), (c, a) => new { p = c.p, g = c.g, a = a })
            // ^^^ DefaultIfEmpty allows for trivial in-range check (ie: empty address implies EVERYTHING)
                    .Select(item => new { FromPort = item.p.FromPort, ToPort = item.p.ToPort, Protocol = item.p.IpProtocol, Address = string.IsNullOrEmpty(item.a) ? string.Empty : item.a, SecurityGroup = item.g.GroupName })
                    .OrderBy(item => item.FromPort)
                    .ToList();

          ((GridView)gcGroups.MainView).OptionsView.ColumnAutoWidth = true;
          // The designer turns column auto width off, and it is switched on just before binding so
          // the five columns share the grid width.
          gcGroups.DataSource = col;
        }
      };

      bworker.RunWorkerAsync();
    }

    /// <summary>
    /// Both trees are filled on the UI thread. Handlers that need data reflecting a change they
    /// just made call Volume.ClearCache before Volume.GetVolumes.
    /// </summary>
    private void PopulateVolumnListView() {
      // assigned to instance
      _instance.RenderVolumesToTreeList(ttlVolumes);

      // unassigned volumes that are also in same AZ
      var avail = Volume
        .GetVolumes(_instance.AmazonAccount, _region.EndPoint)
        .AvailableToInstance(_instance);

      avail.RenderUnassignedTreeList(ttlUnattachedVolumes);
    }

    /// <summary>
    /// Only a focused node whose Tag is a Volume can be attached. VolumesForm performs the attach.
    /// After OK, the volume is fetched again by id so the local copy carries its new attachment,
    /// added to _instance.Volumes, and both trees are redrawn. SingleOrDefault expects at most one
    /// volume per id.
    /// </summary>
    private void btnAttachVolume_Click(object sender, EventArgs e) {
      var node = ttlUnattachedVolumes.FocusedNode;
      if ((object)node != null) {
        var v = node.Tag as Volume;
        if ((object)v != null) {
          var frm = new VolumesForm(_instance, _region.EndPoint, v, VolumeFormType.Attach);
          if (frm.ShowDialog() == DialogResult.OK) {
            Volume.ClearCache();

            // get the updated item with AttachedInstances
            var vols = Volume.GetVolumes(_instance.AmazonAccount, _region.EndPoint);
            var vol = vols.Where(o => o.VolumeId == v.VolumeId).SingleOrDefault();
            _instance.Volumes.Add(vol);

            PopulateVolumnListView();
          }
        }
      }
    }

    /// <summary>
    /// The detach call runs on the UI thread. The volume is then dropped from _instance.Volumes and
    /// the assigned tree is redrawn at once. The unattached tree is refreshed 20 seconds later on a
    /// worker, with the cache cleared first, because the volume stays unavailable while the
    /// detachment completes.
    /// </summary>
    private void btnDetachVolume_Click(object sender, EventArgs e) {
      var node = ttlVolumes.FocusedNode;
      if ((object)node != null) {
        var v = node.Tag as Volume;

        var msg = Global.GetString(typeof(InstanceDetails), "Are you sure you want to detach volume {0} from instance {1}\n(the volume will be unavailable until the detachment completes)?",
          v.VolumeId, _instance.InstanceId);

        var dr = ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "Detach Volume")),
          new ConfButtons(ConfirmationButtons.YesNo), new ConfIcon(MessageBoxIcon.Question));

        if (dr == DialogResult.Yes) {
          Volume.DetachVolume(_instance.AmazonAccount, _region.EndPoint, v.VolumeId, _instance.InstanceId, v.Device);

          // remove the item with AttachedInstances
          var vols = _instance.Volumes.Where(o => o.VolumeId == v.VolumeId).SingleOrDefault();
          _instance.Volumes.Remove(vols);

          _instance.RenderVolumesToTreeList(ttlVolumes);

          // wait for 20 seconds and refresh the list of unassigned volumes
          var bg = new System.ComponentModel.BackgroundWorker();
          bg.DoWork += delegate(object obj, DoWorkEventArgs args) {
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(20));

            Volume.ClearCache();
            args.Result = Volume.GetVolumes(_instance.AmazonAccount, _region.EndPoint);
          };
          bg.RunWorkerCompleted += delegate(object obj, RunWorkerCompletedEventArgs args) {
            if (args.Error != null) {
              var msgErr = Global.GetString(typeof(InstanceDetails), "{0}", args.Error.Message);
              ConfirmationForm.Show(msgErr, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 Error")),
                new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Error));
              return;
            }
            // A null or non-volume result leaves the unattached tree unchanged.
            var vs = args.Result as IEnumerable<Volume>;
            if (vs != null) {
              vs.AvailableToInstance(_instance).RenderUnassignedTreeList(ttlUnattachedVolumes);
            }
          };
          bg.RunWorkerAsync();
        }
      }
    }

    private void btnGetPassword_Click(object sender, EventArgs e) {
      var displayPassword = new DisplayWindowsPassword(_instance, _region.EndPoint);
      displayPassword.ShowDialog();
    }

    /// <summary>
    /// After termination the instance is fetched again and broadcast. The matching id makes this
    /// form redraw itself through its observer subscription.
    /// </summary>
    private void btnTerminateInstance_Click(object sender, EventArgs e) {
      var dr = ConfirmationForm.Show(Global.GetString(typeof(InstanceDetails), "Are you sure that you want to terminate this instance?"),
      new ConfCaption(Global.GetString(typeof(InstanceDetails), "Terminate?")), new ConfButtons(ConfirmationButtons.YesNo),
      new ConfIcon(MessageBoxIcon.Question));

      if (dr == DialogResult.Yes) {
        _instance.TerminateRunningInstance(_region.EndPoint);

        var instances = MachineInstance.GetSingleInstance(_instance.AmazonAccount, _region.EndPoint, _instance.InstanceId);
        Ec2ConsoleObserver.FireInstanceChangedEvent(this, instances);
      }
    }

    /// <summary>
    /// The permission dialog is preset with the focused row's group. A negative FocusedRowHandle,
    /// which means no row is focused, leaves the name empty. After OK, the cache is cleared so the
    /// reloaded grid shows the new rule.
    /// </summary>
    private void btnAddPermission_Click(object sender, EventArgs e) {
      string securityGroupName = string.Empty;
      if (gvGroups.FocusedRowHandle >= 0) {
        securityGroupName = gvGroups.GetRowCellDisplayText(gvGroups.FocusedRowHandle, gvGroups.Columns["SecurityGroup"]);
      }

      var frm = new AddPermissionsDialog(_instance, _region.EndPoint, securityGroupName);
      if (frm.ShowDialog() == DialogResult.OK) {
        SecurityGroup.ClearCache();
        PopulateSecurityGroupListView();
      }
    }

    /// <summary>
    /// Only Address cells are styled. The lower-cased cell text is tested as a prefix against
    /// _externalAddress, so "x.y/32" matches the external address "x.y". This is a text prefix
    /// test, not a range check.
    /// </summary>
    private void gvGroups_RowCellStyle(object sender, RowCellStyleEventArgs e) {
      var grid = sender as GridView;

      // Set address colour to green if matches your address so you only have to enter it once for SSH / RDP / etc
      if (e.Column.FieldName == "Address") {
        string address = grid.GetRowCellDisplayText(e.RowHandle, e.Column);
        if (address.ToLower().StartsWith(_externalAddress)) {
          e.Appearance.ForeColor = Color.LimeGreen;
        }
      }
    }

    /// <summary>
    /// Only the assigned tree is redrawn from _instance.Volumes; the unattached tree is not
    /// refetched.
    /// </summary>
    private void btnNewVolume_Click(object sender, EventArgs e) {
      var frm = new VolumesForm(_instance, _region.EndPoint, null, VolumeFormType.CreateAndAttach);
      if (frm.ShowDialog() == DialogResult.OK) {
        _instance.RenderVolumesToTreeList(ttlVolumes);
      }
    }

    /// <summary>
    /// The delete follows the same steps as detach: detach on the UI thread, drop the local copy
    /// and redraw. Then, instead of refreshing the list, the worker deletes the captured volume id.
    /// The unattached tree is not touched.
    /// </summary>
    private void btnDeleteVolume_Click(object sender, EventArgs e) {
      var node = ttlVolumes.FocusedNode;
      if ((object)node != null) {
        var v = node.Tag as Volume;
        var msg = Global.GetString(typeof(InstanceDetails), "Are you sure you want to detach and permanently delete volume {0}?", v.VolumeId);
        var caption = Global.GetString(typeof(InstanceDetails), "Delete Volume");
        var dr = ConfirmationForm.Show(msg, new ConfCaption(caption), new ConfButtons(ConfirmationButtons.YesNo),
          new ConfIcon(MessageBoxIcon.Question));

        if (dr == DialogResult.Yes) {
          Volume.DetachVolume(_instance.AmazonAccount, _region.EndPoint, v.VolumeId, _instance.InstanceId, v.Device);

          // remove the item with AttachedInstances
          var vols = _instance.Volumes.Where(vol => vol.VolumeId == v.VolumeId).SingleOrDefault();
          _instance.Volumes.Remove(vols);

          _instance.RenderVolumesToTreeList(ttlVolumes);

          // wait for 20 seconds and delete the volume
          var bg = new System.ComponentModel.BackgroundWorker();
          bg.DoWork += delegate(object obj, DoWorkEventArgs args) {
            // The delete runs after the same fixed 20 second wait, so the detach issued above has
            // time to complete first. A failed delete is reported when the worker completes.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(20));
            Volume.DeleteVolume(_instance.AmazonAccount, _region.EndPoint, v.VolumeId);
          };
          bg.RunWorkerCompleted += delegate(object obj, RunWorkerCompletedEventArgs args) {
            if (args.Error != null) {
              var msgErr = Global.GetString(typeof(InstanceDetails), "{0}", args.Error.Message);
              ConfirmationForm.Show(msgErr, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 Error")),
                new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Error));
            }
          };
          bg.RunWorkerAsync();
        }
      }
    }

    /// <summary>
    /// Clears the volume cache so the refresh really calls the service, then rebuilds only the
    /// unattached tree under the busy indicator.
    /// </summary>
    private void btnRefreshVols_Click(object sender, EventArgs e) {

      Volume.ClearCache();

      using (new Quest.Toad.Processing.Busy()) {
        var vols = Volume.GetVolumes(_instance.AmazonAccount, _region.EndPoint);
        vols.AvailableToInstance(_instance).RenderUnassignedTreeList(ttlUnattachedVolumes);
      }
    }

    /// <summary>
    /// Delete is enabled only while a node in the assigned tree is focused.
    /// </summary>
    private void ttlVolumes_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e) {
      var node = ttlVolumes.FocusedNode;
      btnDelete.Enabled = (object)node != null;
    }

    /// <summary>
    /// The try covers both the confirmation and the start call, so a TelroRiaException from either
    /// shows an error box. Broadcasting the same object redraws this form, and that redraw resets
    /// the Start, Stop and Reboot buttons from the new state.
    /// </summary>
    private void btnStartInstance_Click(object sender, EventArgs e) {
      try {
        var msg = Global.GetString(typeof(InstanceDetails), "Start EC2 instance {0}?", _instance.InstanceId);
        var caption = Global.GetString(typeof(InstanceDetails), "Start instance");
        var dr = ConfirmationForm.Show(msg, new ConfCaption(caption), new ConfButtons(ConfirmationButtons.YesNo),
          new ConfIcon(MessageBoxIcon.Question));

        if (dr == DialogResult.Yes) {
          var state = _instance.Start(_region.EndPoint);
          _instance.State = state; // quick response
          Ec2ConsoleObserver.FireInstanceChangedEvent(this, _instance);
        }
      }catch(TelroRiaException e1) {
        var msg = Global.GetString(typeof(InstanceDetails), "{0}", e1.Message);
        ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 error")), new ConfIcon(MessageBoxIcon.Error),
          new ConfButtons(ConfirmationButtons.OK));
      }
    }

    /// <summary>
    /// Unlike start, only the stop call and broadcast are inside the try. The confirmation is shown
    /// before it.
    /// </summary>
    private void btnStopInstance_Click(object sender, EventArgs e) {
      var msg = Global.GetString(typeof(InstanceDetails), "Are you sure you want to stop EC2 instance {0}?", _instance.InstanceId);
      var caption = Global.GetString(typeof(InstanceDetails), "Stop instance");
      var dr = ConfirmationForm.Show(msg, new ConfCaption(caption), new ConfButtons(ConfirmationButtons.YesNo),
        new ConfIcon(MessageBoxIcon.Question));

      if (dr == DialogResult.Yes) {
        try {
          var state = _instance.Stop(_region.EndPoint);
          _instance.State = state; // quick response
          Ec2ConsoleObserver.FireInstanceChangedEvent(this, _instance);
        } catch (TelroRiaException e1) {
          var msg1 = Global.GetString(typeof(InstanceDetails), "{0}", e1.Message);
          ConfirmationForm.Show(msg1, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 error")), new ConfIcon(MessageBoxIcon.Error),
            new ConfButtons(ConfirmationButtons.OK));
        }
      }

    }

    /// <summary>
    /// There are three outcomes. If some elastic address already equals the instance's public IP,
    /// an information box is shown. If no address lacks an InstanceId, the user is offered the
    /// manage dialog. Otherwise the user picks a free address, it is associated, and the refreshed
    /// instance is broadcast. The broadcast redraws this form before _instance is set to the
    /// refreshed object.
    /// </summary>
    private void btnAssociateIP_Click(object sender, EventArgs e) {

      // are there any addresses available to use?
      var addresses = Address.GetAddresses(_instance.AmazonAccount, _region.EndPoint).ToList();
      bool alreadyAssociated = addresses.Where(o => o.PublicIp == _instance.PublicIpAddress).Any();

      if (!alreadyAssociated) {
        var availableAddresses = addresses.Where(a => string.IsNullOrEmpty(a.InstanceId)).Select(a => a.PublicIp).ToList();

        if (availableAddresses.Count > 0) {
          // display confirm dialog
          var frm = new AssociateElasticIPDialog(availableAddresses);
          if (frm.ShowDialog() == DialogResult.OK) {

            try {
              Address.AssociateAdddress(_instance.AmazonAccount, _region.EndPoint, _instance.InstanceId, frm.PublicIP);

              // auto-refresh the instance to grab its new IP address
              var instance = MachineInstance.GetSingleInstance(_instance.AmazonAccount, _region.EndPoint, _instance.InstanceId);
              Ec2ConsoleObserver.FireInstanceChangedEvent(this, instance);
              _instance = instance;
            } catch (TelroRiaException x) {
              var msgErr = Global.GetString(typeof(InstanceDetails), "{0}", x.Message);
              ConfirmationForm.Show(msgErr, new ConfCaption(Global.GetString(typeof(InstanceDetails), "EC2 Error")), new ConfButtons(ConfirmationButtons.OK),
                new ConfIcon(MessageBoxIcon.Error));
            }
          }
        } else {
          // give the user a chance to set one up...
          var dr = ConfirmationForm.Show(
            Global.GetString(typeof(InstanceDetails), "There are currently no elastic addresses available to use, you can create a new one from the manage elastic addresses dialog.\nLaunch the dialog from here?"),
              new ConfCaption(Global.GetString(typeof(InstanceDetails), "No available addresses")), new ConfButtons(ConfirmationButtons.YesNo),
              new ConfIcon(MessageBoxIcon.Question));

          if (dr == DialogResult.Yes) {
            var frm = new ManageElasticIPDialog(_instance.AmazonAccount, _region.EndPoint);
            frm.ShowDialog();
          }
        }
      } else {
        var msg = Global.GetString(typeof(InstanceDetails), "This instance is already associated with the elastic IP Address {0}.", _instance.PublicIpAddress);
        ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "Already associated")), new ConfButtons(ConfirmationButtons.OK),
          new ConfIcon(MessageBoxIcon.Information));
      }

    }

    /// <summary>
    /// A null or empty selection does nothing. Otherwise the category is added and both lists are
    /// rebuilt.
    /// </summary>
    private void btnSelectCategory_Click(object sender, EventArgs e) {
      var category = lstAllCategories.SelectedItem as string;
      if (!string.IsNullOrEmpty(category)) {
        _instance.AddCategory(_region.EndPoint, category);
        PopulateAllCategoriesList();
      }
    }

    private void btnDeselectCategory_Click(object sender, EventArgs e) {
      var category = lstInstanceCategories.SelectedItem as string;
      if (!string.IsNullOrEmpty(category)) {
        var msg = Global.GetString(typeof(InstanceDetails), "Are you sure you want to remove this instance from the category \"{0}\"?\nNote that if this instance is the only instance in this category, then category \"{0}\" will no longer apppear in the list of available categories after its removal.",
          category);

        var dr = ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "Remove")), new ConfButtons(ConfirmationButtons.YesNo),
          new ConfIcon(MessageBoxIcon.Question));

        if (dr == DialogResult.Yes) {
          using (new Quest.Toad.Processing.Busy()) {
            // The category cache is cleared before repopulating so the worker's GetCategories
            // reflects the removal. A category whose last instance is removed no longer appears.
            _instance.RemoveCategory(_region.EndPoint, category);
            ResourceTag.ClearCategoryCache();
            PopulateAllCategoriesList();
          }
        }
      }
    }

    private void btnAddCategory_Click(object sender, EventArgs e) {
      var frm = new AddCategoryDialog(_instance);
      if (frm.ShowDialog() == DialogResult.OK) {
        _instance.AddCategory(_region.EndPoint, frm.Category);
        PopulateAllCategoriesList();
        ResourceTag.ClearCategoryCache();
      }
    }

    /// <summary>
    /// SelectedIndex is -1 when nothing is selected, which keeps the button disabled.
    /// </summary>
    private void lstAllCategories_SelectedIndexChanged(object sender, EventArgs e) {
      btnSelectCategory.Enabled = lstAllCategories.SelectedIndex > -1;
    }

    private void lstInstanceCategories_SelectedIndexChanged(object sender, EventArgs e) {
      btnDeselectCategory.Enabled = lstInstanceCategories.SelectedIndex > -1;
    }

    /// <summary>
    /// The dialog starts from the name box, which holds instance.ToString(). After the rename, the
    /// instance is fetched again and broadcast so the name box and other fields update.
    /// </summary>
    private void btnAddInstanceName_Click(object sender, EventArgs e) {
      var frm = new ChangeInstanceNameDialog(txtInstanceName.Text);
      if (frm.ShowDialog() == DialogResult.OK) {

        _instance.ChangeInstanceName(_region.EndPoint, frm.InstanceName);

        var instance = MachineInstance.GetSingleInstance(_instance.AmazonAccount, _region.EndPoint, _instance.InstanceId);
        Ec2ConsoleObserver.FireInstanceChangedEvent(this, instance);
      }
    }

    /// <summary>
    /// Reboot needs a shown instance. The state is reloaded afterwards and broadcast so this form
    /// redraws.
    /// </summary>
    private void btnReboot_Click(object sender, EventArgs e) {
      if ((object)_instance != null) {
        var msg = Global.GetString(typeof(InstanceDetails), "Are you sure that you want to reboot instance '{0}'", _instance.InstanceId);
        var dr = ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "Confirm reboot")), new ConfIcon(MessageBoxIcon.Question), new ConfButtons(ConfirmationButtons.YesNo));
        if (dr == DialogResult.Yes) {
          _instance.Reboot(_region.EndPoint);

          MachineInstance instance = MachineInstance.GetSingleInstance(_instance.AmazonAccount, _region.EndPoint, _instance.InstanceId);
          Ec2ConsoleObserver.FireInstanceChangedEvent(this, instance);
        }
      }

    }

    /// <summary>
    /// The output is fetched on the UI thread. A null or empty result shows an information box
    /// instead of the output dialog.
    /// </summary>
    private void btnGetConsoleOutput_Click(object sender, EventArgs e) {
      string output = _instance.GetConsoleOutput(_region.EndPoint);

      if (!string.IsNullOrEmpty(output)) {
        var frm = new DisplayConsoleOutputDialog(output);
        frm.ShowDialog();
      } else {
        var msg = Global.GetString(typeof(InstanceDetails), "There was no console output returned from instance \"{0}\".", _instance.InstanceId);
        ConfirmationForm.Show(msg, new ConfCaption(Global.GetString(typeof(InstanceDetails), "No console output")), new ConfButtons(ConfirmationButtons.OK), new ConfIcon(MessageBoxIcon.Information));
      }
    }
  }
}
