/*
 * Shows the volumes of one account and region in a tree list. It lets the user create a volume,
 * delete it, detach and delete it, or open the instance a volume is attached to. The constructor
 * stores the account and region endpoint that every later call passes to Volume, Tag,
 * AvailabilityZone and MachineInstance, loads the resource tags once, and renders the first list.
 * Each action that changes volumes, and Refresh, calls Volume.ClearCache before Volume.GetVolumes
 * and RenderToManageVolumeTreeList. Handlers read the selected Volume from the focused node's Tag.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;
using Toad.EC2.Console.Extensions;

namespace Toad.EC2.Console
{
  public class ManageVolumesForm : BaseForm
  {
    AmazonAccount _acct;
    string _regionEndPoint;
    /// <summary>
    /// Loaded once in the constructor and passed unchanged to every render; nothing in this form
    /// reloads it.
    /// </summary>
    System.Collections.Generic.List<ResourceTag> _tags;
    Region _region;

    private System.ComponentModel.IContainer components;
    private Quest.Toad.TreeList.ToadTreeList ttlVolumes;
    private DevExpress.XtraEditors.SimpleButton btnNewVolume;
    private DevExpress.XtraEditors.SimpleButton btnShowInstance;
    private DevExpress.XtraEditors.SimpleButton btnDelete;
    private DevExpress.XtraEditors.SimpleButton btnClose;
    private DevExpress.XtraEditors.SimpleButton btnRefresh;

    public ManageVolumesForm()
    {
      InitializeComponent();
    }

    public ManageVolumesForm(AmazonAccount acct, Region region) : this()
    {
      _acct = acct;
      _regionEndPoint = region.EndPoint;
      _region = region;
        _tags = ResourceTag.GetTags(acct, region.EndPoint).ToList();
        Volume.ClearCache();
        VolumeGUIExtension.RenderToManageVolumeTreeList(Volume.GetVolumes(_acct, _regionEndPoint), ttlVolumes, _tags);
    }

    /// <summary>
    /// Esc also ends up here, because CancelButton is btnClose. Setting DialogResult closes the
    /// modal form.
    /// </summary>
    private void btnClose_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Offers the region's zone names to AddVolumeDialog. On OK the volume is created and tagged,
    /// then the list is rebuilt; a cancelled dialog changes nothing.
    /// </summary>
    private void btnNewVolume_Click(object sender, EventArgs e)
    {
      var availabilityZones = AvailabilityZone.GetAvailabilityZones(_acct, _regionEndPoint).Select(z => z.ZoneName);
      AddVolumeDialog newVolume = new AddVolumeDialog(availabilityZones);
      if (newVolume.ShowDialog() == DialogResult.OK)
      {
        string size = newVolume.SizeAsString;
        string purpose = newVolume.Purpose;
        string zone = newVolume.AvailabilityZone;
        CreateVolume(size, purpose, zone);
          Volume.ClearCache();
          VolumeGUIExtension.RenderToManageVolumeTreeList(Volume.GetVolumes(_acct, _regionEndPoint), ttlVolumes, _tags);
      }
    }

    /// <summary>
    /// Creates the volume, then attaches one tag to the new ID, with key "Purpose" and the dialog's
    /// purpose text, and returns that ID. If CreateVolume throws, no tag call is made, and neither
    /// this method nor btnNewVolume_Click catches the exception.
    /// </summary>
    private string CreateVolume(string size, string purpose, string zone)
    {
      var volumeID = Volume.CreateVolume(_acct, _regionEndPoint, size, zone);
      TelroRia.ModelExtensions.Tag.AddTags(_acct, _regionEndPoint, new System.Collections.Generic.List<string> { volumeID },
        new System.Collections.Generic.List<TelroRia.ModelExtensions.Tag> { TelroRia.ModelExtensions.Tag.NewTag(_acct, "Purpose", purpose) });
      return volumeID;
    }

    /// <summary>
    /// An empty InstanceId means the volume is not attached, so it is deleted directly; otherwise
    /// it is detached first. With no focused node, or a Tag that is not a Volume, nothing happens.
    /// </summary>
    private void btnDelete_Click(object sender, EventArgs e)
    {
      var focusedNode = ttlVolumes.FocusedNode;
      if (focusedNode != null)
      {
        Volume volume = focusedNode.Tag as Volume;
        if (volume != null)
        {
          if (string.IsNullOrEmpty(volume.InstanceId))
          {
            DeleteVolume(volume);
          }
          else //Volume is in use.
          {
            DetatchAndDelete(volume);
          }
        }
      }
    }

    /// <summary>
    /// Detach runs synchronously on the UI thread, so a TelroRiaException from it is caught by the
    /// outer catch and no worker starts. The delete runs on a BackgroundWorker after a fixed
    /// 20-second sleep, which keeps the form responsive. Exceptions inside DoWork never reach the
    /// outer catch.
    /// </summary>
    private void DetatchAndDelete(Volume v)
    {
      DialogResult result;
      string mes = Global.GetString(this.GetType(), "Volume {0} is currently attached to instance {1}. Are you sure you want to detach and permanently delete volume {0}?", v.VolumeId, v.InstanceId);
      result = ConfirmationForm.Show(mes, new ConfCaption(Global.GetString(this.GetType(), "Delete Volume")), new ConfButtons(ConfirmationButtons.YesNo), new ConfIcon(MessageBoxIcon.Question));
      if (result == System.Windows.Forms.DialogResult.Yes)
      {
        try
        {
          Volume.DetachVolume(_acct, _regionEndPoint, v.VolumeId, v.InstanceId, v.Device);

          System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
          worker.DoWork += (object obj, DoWorkEventArgs args) =>
            {
              System.Threading.Thread.Sleep(TimeSpan.FromSeconds(20));
              try
              {
                Volume.DeleteVolume(_acct, _regionEndPoint, v.VolumeId);
              }
              catch (TelroRiaException ex)
              {
                // A TelroRiaException is handed back through Result rather than rethrown. The
                // completed handler treats any non-null Result as a failure.
                args.Result = ex;
              }
            };
          // Raised through the UI thread's synchronization context, since RunWorkerAsync is called
          // from a click handler, so it can touch ttlVolumes. Error carries any exception that
          // escaped DoWork, and Result carries a caught TelroRiaException. Either one shows the
          // message and skips the refresh.
          worker.RunWorkerCompleted += (object obj, RunWorkerCompletedEventArgs args) =>
            {
              if (args.Error != null || args.Result != null)
              {
                // The as operator binds tighter than ??, so this is Error when set, otherwise
                // Result cast to Exception.
                Exception e = args.Error ?? args.Result as Exception;
                string message = Global.GetString(this.GetType(), "{0}", e.Message);
                ConfirmationForm.Show(message, new ConfCaption(Global.GetString(this.GetType(), "EC2 Error")),
                              new ConfIcon(MessageBoxIcon.Error), new ConfButtons(ConfirmationButtons.OK));
                return;
              }
                Volume.ClearCache();
                VolumeGUIExtension.RenderToManageVolumeTreeList(Volume.GetVolumes(_acct, _regionEndPoint), ttlVolumes, _tags);
            };
          worker.RunWorkerAsync();
        }
        catch (TelroRiaException ex)
        {
          string message = Global.GetString(this.GetType(), "{0}", ex.Message);
          ConfirmationForm.Show(message, new ConfCaption(Global.GetString(this.GetType(), "EC2 Error")),
                        new ConfIcon(MessageBoxIcon.Error), new ConfButtons(ConfirmationButtons.OK));
        }
      }
    }


    /// <summary>
    /// Deletes after Yes. The list is rebuilt only when DeleteVolume returns normally; a
    /// TelroRiaException is shown instead.
    /// </summary>
    private void DeleteVolume(Volume v)
    {
      var mes = Global.GetString(this.GetType(), "Are you sure you want to delete volume {0}?", v.VolumeId);
      DialogResult result = ConfirmationForm.Show(mes, new ConfCaption(Global.GetString(this.GetType(), "Delete Volume")), new ConfButtons(ConfirmationButtons.YesNo), new ConfIcon(MessageBoxIcon.Question));
      if (result == System.Windows.Forms.DialogResult.Yes)
      {
        try
        {
          Volume.DeleteVolume(_acct, _regionEndPoint, v.VolumeId);
            Volume.ClearCache();
            VolumeGUIExtension.RenderToManageVolumeTreeList(Volume.GetVolumes(_acct, _regionEndPoint), ttlVolumes, _tags);
        }
        catch (TelroRiaException ex)
        {
          string message = Global.GetString(this.GetType(), "{0}", ex.Message);
          ConfirmationForm.Show(message, new ConfCaption(Global.GetString(this.GetType(), "EC2 Error")), new ConfIcon(MessageBoxIcon.Error), new ConfButtons(ConfirmationButtons.OK));
        }
      }
    }

    private void refresh_Click(object sender, EventArgs e)
    {
        Volume.ClearCache();
        VolumeGUIExtension.RenderToManageVolumeTreeList(Volume.GetVolumes(_acct, _regionEndPoint), ttlVolumes, _tags);
    }

    /// <summary>
    /// Enables Show Instance only for an attached volume. A null node or a non-Volume Tag leaves
    /// the button as it was.
    /// </summary>
    private void ttlVolumes_FocusedNodeChanged(object sender, DevExpress.XtraTreeList.FocusedNodeChangedEventArgs e)
    {
      if(e.Node != null)
      {
        Volume volume = e.Node.Tag as Volume;
        if(volume != null)
        {
          btnShowInstance.Enabled = !String.IsNullOrEmpty(volume.InstanceId);
        }
      }
    }

    /// <summary>
    /// Looks up the attached instance by ID and opens its details on the volumes tab. A null lookup
    /// shows nothing.
    /// </summary>
    private void btnShowInstance_Click(object sender, EventArgs e)
    {
      var focusedNode = ttlVolumes.FocusedNode;
      if( focusedNode != null)
      {
        Volume volume = focusedNode.Tag as Volume;
        if (volume != null)
        {
          MachineInstance instance = MachineInstance.GetSingleInstance(_acct, _regionEndPoint, volume.InstanceId);
          if (instance != null)
          {
            var instanceForm = new InstanceDetails(instance, _region)
            {
              SelectedTab = SelectedTab.volumes
            };
            instanceForm.ShowDialog();
          }
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageVolumesForm));
      this.ttlVolumes = new Quest.Toad.TreeList.ToadTreeList();
      this.btnNewVolume = new DevExpress.XtraEditors.SimpleButton();
      this.btnShowInstance = new DevExpress.XtraEditors.SimpleButton();
      this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
      this.btnClose = new DevExpress.XtraEditors.SimpleButton();
      this.btnRefresh = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.ttlVolumes)).BeginInit();
      this.SuspendLayout();
      this.globalImageListManager.SetGlobalImages(this.toolTip, null);
      // 
      // ttlVolumes
      // 
      resources.ApplyResources(this.ttlVolumes, "ttlVolumes");
      this.globalImageListManager.SetGlobalImages(this.ttlVolumes, null);
      this.helpTopicProvider.SetHelpFile(this.ttlVolumes, "");
      this.helpTopicProvider.SetHelpTopic(this.ttlVolumes, "");
      this.ttlVolumes.Name = "ttlVolumes";
      this.ttlVolumes.OptionsBehavior.AllowIncrementalSearch = true;
      this.ttlVolumes.OptionsBehavior.AutoNodeHeight = false;
      this.ttlVolumes.OptionsSelection.EnableAppearanceFocusedCell = false;
      this.ttlVolumes.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
      this.ttlVolumes.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.ttlVolumes_FocusedNodeChanged);
      // 
      // btnNewVolume
      // 
      resources.ApplyResources(this.btnNewVolume, "btnNewVolume");
      this.globalImageListManager.SetGlobalImages(this.btnNewVolume, null);
      this.helpTopicProvider.SetHelpFile(this.btnNewVolume, "");
      this.helpTopicProvider.SetHelpTopic(this.btnNewVolume, "");
      this.btnNewVolume.Name = "btnNewVolume";
      this.btnNewVolume.Click += new System.EventHandler(this.btnNewVolume_Click);
      // 
      // btnShowInstance
      // 
      resources.ApplyResources(this.btnShowInstance, "btnShowInstance");
      this.globalImageListManager.SetGlobalImages(this.btnShowInstance, null);
      this.helpTopicProvider.SetHelpFile(this.btnShowInstance, "");
      this.helpTopicProvider.SetHelpTopic(this.btnShowInstance, "");
      this.btnShowInstance.Name = "btnShowInstance";
      this.btnShowInstance.Click += new System.EventHandler(this.btnShowInstance_Click);
      // 
      // btnDelete
      // 
      resources.ApplyResources(this.btnDelete, "btnDelete");
      this.globalImageListManager.SetGlobalImages(this.btnDelete, null);
      this.helpTopicProvider.SetHelpFile(this.btnDelete, "");
      this.helpTopicProvider.SetHelpTopic(this.btnDelete, "");
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnClose
      // 
      resources.ApplyResources(this.btnClose, "btnClose");
      this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.globalImageListManager.SetGlobalImages(this.btnClose, null);
      this.helpTopicProvider.SetHelpFile(this.btnClose, "");
      this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
      this.btnClose.Name = "btnClose";
      this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
      // 
      // btnRefresh
      // 
      resources.ApplyResources(this.btnRefresh, "btnRefresh");
      this.globalImageListManager.SetGlobalImages(this.btnRefresh, new string[] { "ImageList" });
      this.helpTopicProvider.SetHelpFile(this.btnRefresh, "");
      this.helpTopicProvider.SetHelpTopic(this.btnRefresh, "");
      this.btnRefresh.ImageIndex = 726;
      this.btnRefresh.Name = "btnRefresh";
      this.btnRefresh.Click += new System.EventHandler(this.refresh_Click);
      // 
      // ManageVolumesForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnClose;
      this.Controls.Add(this.btnRefresh);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnShowInstance);
      this.Controls.Add(this.btnNewVolume);
      this.Controls.Add(this.ttlVolumes);
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ManageVolumesForm";
      ((System.ComponentModel.ISupportInitialize)(this.ttlVolumes)).EndInit();
      this.ResumeLayout(false);
    }
  }
}
