/*
 * A modal dialog collects a category name for one machine instance. It closes with OK only when
 * the typed name is non-empty and is not already in that instance's Categories. Callers build it
 * with the instance, show it, and read Category after an OK result. Cancel closes the dialog
 * through the Cancel button's preset DialogResult. When validation fails, the dialog shows an
 * information box, puts focus back in the text box and stays open.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using TelroRia.ModelExtensions;
using Quest.Toad.Util;
using Quest.Toad.Gui.Confirmations;

namespace Toad.EC2.Console
{
   public class AddCategoryDialog : Quest.Toad.Gui.BaseForm
   {
      /// <summary>
      /// Set only by the instance constructor; btnOK_Click dereferences it, so the parameterless
      /// constructor alone leaves OK unusable.
      /// </summary>
      private MachineInstance _inst;
      private System.ComponentModel.IContainer components;
      private DevExpress.XtraEditors.LabelControl labelControl1;
      private DevExpress.XtraEditors.TextEdit txtCategory;
      private DevExpress.XtraEditors.SimpleButton btnOK;
      private DevExpress.XtraEditors.SimpleButton btnCancel;

      public AddCategoryDialog()
      {
         InitializeComponent();
      }

      /// <summary>
      /// Chains to the parameterless constructor first, so the controls exist before the instance
      /// is stored.
      /// </summary>
      public AddCategoryDialog(MachineInstance inst) : this()
      {
         _inst = inst;
      }

      /// <summary>
      /// Reads the text box live with no trimming, so whitespace-only text such as " " passes the
      /// empty check in btnOK_Click.
      /// </summary>
      public string Category { get { return txtCategory.Text; }}

      private void btnOK_Click(object sender, EventArgs e)
      {
         if (!string.IsNullOrEmpty(Category))
         {
            // Setting DialogResult to OK is what closes the modal form; both failure branches
            // leave it unset, so the user can correct the text and press OK again.
            if (_inst.Categories.Contains(Category) == false)
            {
               this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
            else
            {
               string msg = Global.GetString(typeof(AddCategoryDialog), "There is already a category \"{0}\" that contains instance \"{1}\".", Category, _inst.InstanceId);
               ConfirmationForm.Show(msg, new ConfParam[] { new ConfCaption(Global.GetString(typeof(AddCategoryDialog), "Duplicate category")),
                                                            new ConfButtons(ConfirmationButtons.Ok),
                                                            new ConfIcon(MessageBoxIcon.Information)});
               txtCategory.Focus();
            }
         }
         else
         {
            ConfirmationForm.Show(Global.GetString(typeof(AddCategoryDialog), "The category field must contain a value."), new ConfParam[] { new ConfCaption(Global.GetString(typeof(AddCategoryDialog), "No category")),
                                                                                                                                              new ConfButtons(ConfirmationButtons.Ok),
                                                                                                                                              new ConfIcon(MessageBoxIcon.Information)});
            txtCategory.Focus();
         }
      }

      protected override void Dispose(bool disposing)
      {
         if(disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code

      /// <summary>
      /// btnOK has no preset DialogResult, so pressing Enter (AcceptButton) runs the validation in
      /// btnOK_Click instead of closing immediately, while btnCancel closes with Cancel.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddCategoryDialog));
         this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
         this.txtCategory = new DevExpress.XtraEditors.TextEdit();
         this.btnOK = new DevExpress.XtraEditors.SimpleButton();
         this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
         ((System.ComponentModel.ISupportInitialize)(this.txtCategory.Properties)).BeginInit();
         this.SuspendLayout();
         // 
         // globalImageListManager
         // 
         this.globalImageListManager.SetGlobalImages(this.toolTip, null);
         // 
         // labelControl1
         // 
         this.helpTopicProvider.SetHelpFile(this.labelControl1, "");
         this.helpTopicProvider.SetHelpTopic(this.labelControl1, "");
         resources.ApplyResources(this.labelControl1, "labelControl1");
         this.labelControl1.Name = "labelControl1";
         // 
         // txtCategory
         // 
         this.helpTopicProvider.SetHelpFile(this.txtCategory, "");
         this.helpTopicProvider.SetHelpTopic(this.txtCategory, "");
         resources.ApplyResources(this.txtCategory, "txtCategory");
         this.txtCategory.Name = "txtCategory";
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
         // btnCancel
         // 
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.globalImageListManager.SetGlobalImages(this.btnCancel, null);
         this.helpTopicProvider.SetHelpFile(this.btnCancel, "");
         this.helpTopicProvider.SetHelpTopic(this.btnCancel, "");
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.Name = "btnCancel";
         // 
         // AddCategoryDialog
         // 
         this.AcceptButton = this.btnOK;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.btnCancel;
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.txtCategory);
         this.Controls.Add(this.labelControl1);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.helpTopicProvider.SetHelpFile(this, "");
         this.helpTopicProvider.SetHelpTopic(this, "");
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AddCategoryDialog";
         ((System.ComponentModel.ISupportInitialize)(this.txtCategory.Properties)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion
   }
}
