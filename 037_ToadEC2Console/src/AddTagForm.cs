/*
 * Collects a resource ID, tag key and tag value in a modal dialog, and returns DialogResult.OK
 * only after the OK handler's checks pass. The three-argument constructor labels the ID field for
 * the resource type and locks it for known types. Callers read the entered text back through Key,
 * Value and ResourceID after the dialog closes. The checks test the ID, then the key, then ask
 * before reusing an existing key. Cancel and Esc close the dialog with DialogResult.Cancel through
 * the designer wiring.
 */
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
  public class AddTagForm : BaseForm
	{
    /// <summary>
    /// Keys already on the resource. The OK handler compares the typed key with ordinal,
    /// case-sensitive string equality, so "Name" and "name" count as different keys.
    /// </summary>
    private System.Collections.Generic.IEnumerable<string> _existingTags;

    private System.ComponentModel.IContainer components;
    private DevExpress.XtraEditors.LabelControl lblResourceType;
    private DevExpress.XtraEditors.TextEdit txtResourceID;
    private DevExpress.XtraEditors.LabelControl labelControl2;
    private DevExpress.XtraEditors.TextEdit txtKey;
    private DevExpress.XtraEditors.LabelControl labelControl3;
    private DevExpress.XtraEditors.TextEdit txtValue;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraEditors.SimpleButton btnOK;

		public AddTagForm()
		{
			InitializeComponent();
		}

    public AddTagForm(string resourceID, ResourceType resourceType, System.Collections.Generic.IEnumerable<string> existingTags)
      : this()
    {
      // Locked first so that only the default branch below has to unlock it, which lets the user
      // type an ID for any type not listed.
      txtResourceID.Properties.ReadOnly = true;

      ResourceID = resourceID;
      // A null list becomes empty, so the duplicate check in btnOK_Click simply finds no match.
      _existingTags = existingTags != null ? existingTags : new System.Collections.Generic.List<string>();
      switch (resourceType)
      {
        case ResourceType.Instance:
          lblResourceType.Text = "&Instance ID:";
          break;
        case ResourceType.Image:
          lblResourceType.Text = "&Image ID:";
          break;
        case ResourceType.Volume:
          lblResourceType.Text = "&Volume ID:";
          break; 
        default:              
          lblResourceType.Text = "&Resource ID:";
          txtResourceID.Properties.ReadOnly = false;
          break;
      }
    }

    /// <summary>
    /// Key, Value and ResourceID read and write the text boxes directly, so they return exactly
    /// what is typed, untrimmed.
    /// </summary>
    public string Key
    {
      get { return txtKey.Text; }
      set { txtKey.Text = value; }
    }
    public string Value
    {
      get { return txtValue.Text; }
      set { txtValue.Text = value; }
    }
    public string ResourceID
    {
      get { return txtResourceID.Text; }
      set { txtResourceID.Text = value; }
    }

    public void SetCaption(string caption)
    {
      Text = caption;
    }

    /// <summary>
    /// The checks run in order and stop at the first failure, which moves focus to the offending
    /// box and leaves the dialog open. Setting DialogResult to OK is what closes the modal dialog.
    /// Example: with ID "vol-1" and key "Owner" already in _existingTags, the Yes/No prompt
    /// appears; Yes closes with OK, and No refocuses the key box.
    /// </summary>
    private void btnOK_Click(object sender, System.EventArgs e)
    {
      if (string.IsNullOrEmpty(ResourceID))
      {
        var message = Global.GetString(this.GetType(), "You must specify a resource ID for this new tag.");
        var confParam = new ConfParam [3];
        confParam[0] = new ConfCaption(Global.GetString(this.GetType(), "No resource ID"));
        confParam[1] = new ConfButtons(ConfirmationButtons.OK);
        confParam[2] = new ConfIcon(MessageBoxIcon.Information);
        ConfirmationForm.Show(message, confParam);
        txtResourceID.Focus();
      }
      else if (string.IsNullOrEmpty(Key))
      {
        var message = Global.GetString(this.GetType(), "You must specify a name for this Tag.");
        var confParam = new ConfParam[3];
        confParam[0] = new ConfCaption(Global.GetString(this.GetType(), "No name"));
        confParam[1] = new ConfButtons(ConfirmationButtons.OK);
        confParam[2] = new ConfIcon(MessageBoxIcon.Information);
        ConfirmationForm.Show(message, confParam);
        txtKey.Focus();
      }
      else if (_existingTags.Contains(Key))
      {
        var message = Global.GetString(this.GetType(), "Adding a tag with the same tag name will replace the existing tag. Continue?");
        var confParam = new ConfParam[3];
        confParam[0] = new ConfCaption(Global.GetString(this.GetType(), "Duplicate tag name"));
        confParam[1] = new ConfButtons(ConfirmationButtons.YesNo);
        confParam[2] = new ConfIcon(MessageBoxIcon.Question);
        var result = ConfirmationForm.Show(message, confParam);
        if (result == System.Windows.Forms.DialogResult.Yes)
        {
          DialogResult = System.Windows.Forms.DialogResult.OK;
        }
        else
        {
          txtKey.Focus();
        }
      }
      else
      {
        DialogResult = System.Windows.Forms.DialogResult.OK;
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

    /// <summary>
    /// The editors cap the key at 128 characters and the value at 255, so btnOK_Click does no
    /// length check. AcceptButton routes Enter to btnOK_Click.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddTagForm));
      this.lblResourceType = new DevExpress.XtraEditors.LabelControl();
      this.txtResourceID = new DevExpress.XtraEditors.TextEdit();
      this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
      this.txtKey = new DevExpress.XtraEditors.TextEdit();
      this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
      this.txtValue = new DevExpress.XtraEditors.TextEdit();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.btnOK = new DevExpress.XtraEditors.SimpleButton();
      ((System.ComponentModel.ISupportInitialize)(this.txtResourceID.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtKey.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtValue.Properties)).BeginInit();
      this.SuspendLayout();
      this.globalImageListManager.SetGlobalImages(this.toolTip, null);
      // 
      // lblResourceType
      // 
      this.helpTopicProvider.SetHelpFile(this.lblResourceType, "");
      this.helpTopicProvider.SetHelpTopic(this.lblResourceType, "");
      resources.ApplyResources(this.lblResourceType, "lblResourceType");
      this.lblResourceType.Name = "lblResourceType";
      // 
      // txtResourceID
      // 
      this.helpTopicProvider.SetHelpFile(this.txtResourceID, "");
      this.helpTopicProvider.SetHelpTopic(this.txtResourceID, "");
      resources.ApplyResources(this.txtResourceID, "txtResourceID");
      this.txtResourceID.Name = "txtResourceID";
      // 
      // labelControl2
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl2, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl2, "");
      resources.ApplyResources(this.labelControl2, "labelControl2");
      this.labelControl2.Name = "labelControl2";
      // 
      // txtKey
      // 
      this.helpTopicProvider.SetHelpFile(this.txtKey, "");
      this.helpTopicProvider.SetHelpTopic(this.txtKey, "");
      resources.ApplyResources(this.txtKey, "txtKey");
      this.txtKey.Name = "txtKey";
      this.txtKey.Properties.MaxLength = 128;
      // 
      // labelControl3
      // 
      this.helpTopicProvider.SetHelpFile(this.labelControl3, "");
      this.helpTopicProvider.SetHelpTopic(this.labelControl3, "");
      resources.ApplyResources(this.labelControl3, "labelControl3");
      this.labelControl3.Name = "labelControl3";
      // 
      // txtValue
      // 
      this.helpTopicProvider.SetHelpFile(this.txtValue, "");
      this.helpTopicProvider.SetHelpTopic(this.txtValue, "");
      resources.ApplyResources(this.txtValue, "txtValue");
      this.txtValue.Name = "txtValue";
      this.txtValue.Properties.MaxLength = 255;
      // 
      // btnCancel
      // 
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
      this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
      this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.Name = "btnCancel";
      // 
      // btnOK
      // 
      this.globalImageListManager.SetGlobalImages(this.btnOK, null);
      this.helpTopicProvider.SetHelpFile(this.btnOK, "");
      this.helpTopicProvider.SetHelpTopic(this.btnOK, "");
      resources.ApplyResources(this.btnOK, "btnOK");
      this.btnOK.Name = "btnOK";
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // AddTagForm
      // 
      this.AcceptButton = this.btnOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.txtValue);
      this.Controls.Add(this.labelControl3);
      this.Controls.Add(this.txtKey);
      this.Controls.Add(this.labelControl2);
      this.Controls.Add(this.txtResourceID);
      this.Controls.Add(this.lblResourceType);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.helpTopicProvider.SetHelpFile(this, "");
      this.helpTopicProvider.SetHelpTopic(this, "");
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "AddTagForm";
      ((System.ComponentModel.ISupportInitialize)(this.txtResourceID.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtKey.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.txtValue.Properties)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
	}
}
