/*
 * Lets the user view, create and delete EC2 key pairs for one account and region endpoint, which
 * the two-argument constructor stores in _acct and _regionEndPoint. refreshKeyPairs rebuilds the
 * tree from KeyPair.GetKeyPairs. The Add and Delete handlers each change the key pairs, call
 * KeyPair.ClearCache and then refreshKeyPairs, so the tree reloads after the change. When a key
 * pair is created, its key material is written to the file the user picked in CreateKeyPairForm.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using TelroRia.ModelExtensions;
using Quest.Toad.Gui;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Processing;
using Quest.Toad.Util;

namespace Toad.EC2.Console
{
    public class ManageKeyPairsDialog : BaseForm
    {
        private AmazonAccount _acct;
        private string _regionEndPoint;

        /// <summary>
        /// Builds the controls only. The account and endpoint stay null and no key pairs are
        /// loaded.
        /// </summary>
        public ManageKeyPairsDialog()
            : base()
        {
            InitializeComponent();
        }

        public ManageKeyPairsDialog(AmazonAccount acct, string regionEndPoint)
            : this()
        {
            _acct = acct;
            _regionEndPoint = regionEndPoint;

            refreshKeyPairs();
        }

        /// <summary>
        /// Rebuilds the tree from scratch. Old nodes are cleared, then one unbound node is appended
        /// per key pair in ascending KeyName order, with cell values in the column order of name
        /// then fingerprint.
        /// </summary>
        private void refreshKeyPairs()
        {
            var list = from kp in KeyPair.GetKeyPairs(_acct, _regionEndPoint)
                       orderby kp.KeyName
                       select kp;

            ttlKeyPairs.Nodes.Clear();
            // EndUnboundLoad sits in finally, so the tree leaves batch-load mode even if the
            // sorted enumeration or AppendNode throws.
            ttlKeyPairs.BeginUnboundLoad();
            try
            {
                foreach (var kp in list)
                {
                    ttlKeyPairs.AppendNode(new object[] { kp.KeyName, kp.KeyFingerPrint }, null);
                }
            }
            finally
            {
                ttlKeyPairs.EndUnboundLoad();
            }
        }

        /// <summary>
        /// Does nothing unless the user confirms CreateKeyPairForm with both a key name and a file
        /// name filled in. A TelroRiaException is shown in an error box, and the tree is then not
        /// reloaded.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            CreateKeyPairForm frm = new CreateKeyPairForm();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                if (!String.IsNullOrEmpty(frm.KeyPairName) && !String.IsNullOrEmpty(frm.FileName))
                {
                    using (new Busy())
                    {
                        try
                        {
                            KeyPair kps = KeyPair.CreateKeyPair(_acct, frm.KeyPairName, _regionEndPoint);
                        	// The key material is written only when a key pair comes back. The
                        	// cache is cleared and the list reloaded either way.
                        	if (kps != null)
							{
								// Write material to a file.
								File.WriteAllText(frm.FileName, kps.KeyMaterial);
							}
							KeyPair.ClearCache();

                            refreshKeyPairs();
                        }
                        catch (TelroRiaException qex)
                        {
							string msg = Global.GetString(typeof(ManageKeyPairsDialog), "{0}", qex.Message);
                            ConfirmationForm.Show(msg,
                                new ConfCaption(Global.GetString(typeof(ManageKeyPairsDialog), "EC2 error")),
                                new ConfButtons(ConfirmationButtons.OK),
                                new ConfIcon(MessageBoxIcon.Error));
                        }
                    }
                }
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
			// The name comes from the focused row's name column. With no focused row or an empty
			// name, the handler returns without prompting.
			string keyPairName = ttlKeyPairs.FocusedNode != null ? Convert.ToString(ttlKeyPairs.FocusedNode[colKeyName]) : null;
            if (!String.IsNullOrEmpty(keyPairName))
            {
				string msg = Global.GetString(typeof(ManageKeyPairsDialog), "Are you sure that you want to delete the Key Pair {0}?", keyPairName);
                if (ConfirmationForm.Show(msg,
                                        new ConfButtons(ConfirmationButtons.YesNo),
                                        new ConfCaption(Global.GetString(typeof(ManageKeyPairsDialog), "Are you sure?")),
                                        new ConfIcon(MessageBoxIcon.Question)) == DialogResult.Yes)
                {
                    using (new Busy())
                    {
						KeyPair.DeleteKeyPair(_acct, _regionEndPoint, keyPairName);
						KeyPair.ClearCache();

                        refreshKeyPairs();
                    }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManageKeyPairsDialog));
            this.btnClose = new DevExpress.XtraEditors.SimpleButton();
            this.ttlKeyPairs = new Quest.Toad.TreeList.ToadTreeList();
            this.colKeyName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colFingerprint = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.btnAdd = new DevExpress.XtraEditors.SimpleButton();
            this.btnDelete = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.ttlKeyPairs)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.globalImageListManager.SetGlobalImages(this.btnClose, null);
            this.helpTopicProvider.SetHelpFile(this.btnClose, "");
            this.helpTopicProvider.SetHelpTopic(this.btnClose, "");
            this.btnClose.Name = "btnClose";
            // 
            // ttlKeyPairs
            // 
            resources.ApplyResources(this.ttlKeyPairs, "ttlKeyPairs");
            this.ttlKeyPairs.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colKeyName,
            this.colFingerprint});
            this.globalImageListManager.SetGlobalImages(this.ttlKeyPairs, null);
            this.helpTopicProvider.SetHelpFile(this.ttlKeyPairs, "");
            this.helpTopicProvider.SetHelpTopic(this.ttlKeyPairs, "");
            this.ttlKeyPairs.Name = "ttlKeyPairs";
            this.ttlKeyPairs.OptionsBehavior.AllowIncrementalSearch = true;
            this.ttlKeyPairs.OptionsBehavior.AutoNodeHeight = false;
            this.ttlKeyPairs.OptionsBehavior.Editable = false;
            this.ttlKeyPairs.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ttlKeyPairs.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Percent50;
            // 
            // colKeyName
            // 
            resources.ApplyResources(this.colKeyName, "colKeyName");
            this.colKeyName.FieldName = "Key Name";
            this.colKeyName.Name = "colKeyName";
            // 
            // colFingerprint
            // 
            resources.ApplyResources(this.colFingerprint, "colFingerprint");
            this.colFingerprint.FieldName = "Fingerprint";
            this.colFingerprint.Name = "colFingerprint";
            // 
            // btnAdd
            // 
            resources.ApplyResources(this.btnAdd, "btnAdd");
            this.globalImageListManager.SetGlobalImages(this.btnAdd, null);
            this.helpTopicProvider.SetHelpFile(this.btnAdd, "");
            this.helpTopicProvider.SetHelpTopic(this.btnAdd, "");
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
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
            // ManageKeyPairsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.ttlKeyPairs);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ManageKeyPairsDialog";
            ((System.ComponentModel.ISupportInitialize)(this.ttlKeyPairs)).EndInit();
            this.ResumeLayout(false);
        }

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton btnClose;
        private Quest.Toad.TreeList.ToadTreeList ttlKeyPairs;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colKeyName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colFingerprint;
        private DevExpress.XtraEditors.SimpleButton btnAdd;
        private DevExpress.XtraEditors.SimpleButton btnDelete;
    }
}
