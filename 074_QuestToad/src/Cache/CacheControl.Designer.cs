using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Util;

namespace Quest.Toad.Cache
{
	internal sealed class CacheControl : Quest.Toad.Settings.ConfigControl
	{
		/// <summary>
		///Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		///Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		///Required method for Designer support - do not modify
		///the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CacheControl));
			this.maximumCacheSizeLabel = new System.Windows.Forms.Label();
			this.enableCache = new DevExpress.XtraEditors.CheckEdit();
			this.clearCacheButton = new DevExpress.XtraEditors.SimpleButton();
			this.maxCacheSizeEdit = new Quest.Toad.Controls.ToadSpinEdit();
			this.useDiskCacheCheckEdit = new DevExpress.XtraEditors.CheckEdit();
			this.currentCacheSizeLabel = new System.Windows.Forms.Label();
			this.valueCacheUsedLabel = new System.Windows.Forms.Label();
			this.groupControlVolatileCache = new DevExpress.XtraEditors.GroupControl();
			this.groupControlPersistentCache = new DevExpress.XtraEditors.GroupControl();
			this.checkEditShareHiddenColumns = new DevExpress.XtraEditors.CheckEdit();
			this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
			this.checkEditShare = new DevExpress.XtraEditors.CheckEdit();
			this.toadLabelShare = new Quest.Toad.Controls.ToadLabel();
			this.SharedDirectoryEdit = new DevExpress.XtraEditors.ButtonEdit();
			this.toadLabelDirectory = new Quest.Toad.Controls.ToadLabel();
			this.buttonEditDirectory = new DevExpress.XtraEditors.ButtonEdit();
			this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
			((System.ComponentModel.ISupportInitialize)(this.enableCache.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maxCacheSizeEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.useDiskCacheCheckEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlVolatileCache)).BeginInit();
			this.groupControlVolatileCache.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlPersistentCache)).BeginInit();
			this.groupControlPersistentCache.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShareHiddenColumns.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShare.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.SharedDirectoryEdit.Properties)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditDirectory.Properties)).BeginInit();
			this.SuspendLayout();
			// 
			// maximumCacheSizeLabel
			// 
			resources.ApplyResources(this.maximumCacheSizeLabel, "maximumCacheSizeLabel");
			this.helpTopicProvider.SetHelpFile(this.maximumCacheSizeLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.maximumCacheSizeLabel, "");
			this.maximumCacheSizeLabel.Name = "maximumCacheSizeLabel";
			this.toolTip.SetSuperTip(this.maximumCacheSizeLabel, null);
			// 
			// enableCache
			// 
			this.helpTopicProvider.SetHelpFile(this.enableCache, "");
			this.helpTopicProvider.SetHelpTopic(this.enableCache, "");
			resources.ApplyResources(this.enableCache, "enableCache");
			this.enableCache.Name = "enableCache";
			this.enableCache.Properties.Caption = resources.GetString("enableCache.Properties.Caption");
			this.enableCache.CheckedChanged += new System.EventHandler(this.enableCache_CheckedChanged);
			// 
			// clearCacheButton
			// 
			this.helpTopicProvider.SetHelpFile(this.clearCacheButton, "");
			this.helpTopicProvider.SetHelpTopic(this.clearCacheButton, "");
			resources.ApplyResources(this.clearCacheButton, "clearCacheButton");
			this.clearCacheButton.Name = "clearCacheButton";
			this.clearCacheButton.Click += new System.EventHandler(this.clearCache_Click);
			// 
			// maxCacheSizeEdit
			// 
			resources.ApplyResources(this.maxCacheSizeEdit, "maxCacheSizeEdit");
			this.helpTopicProvider.SetHelpFile(this.maxCacheSizeEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.maxCacheSizeEdit, "");
			this.maxCacheSizeEdit.Name = "maxCacheSizeEdit";
			this.maxCacheSizeEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.maxCacheSizeEdit.Properties.IsFloatValue = false;
			this.maxCacheSizeEdit.Properties.Mask.EditMask = resources.GetString("maxCacheSizeEdit.Properties.Mask.EditMask");
			this.maxCacheSizeEdit.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("maxCacheSizeEdit.Properties.Mask.MaskType")));
			// 
			// useDiskCacheCheckEdit
			// 
			this.helpTopicProvider.SetHelpFile(this.useDiskCacheCheckEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.useDiskCacheCheckEdit, "");
			resources.ApplyResources(this.useDiskCacheCheckEdit, "useDiskCacheCheckEdit");
			this.useDiskCacheCheckEdit.Name = "useDiskCacheCheckEdit";
			this.useDiskCacheCheckEdit.Properties.Caption = resources.GetString("useDiskCacheCheckEdit.Properties.Caption");
			// 
			// currentCacheSizeLabel
			// 
			resources.ApplyResources(this.currentCacheSizeLabel, "currentCacheSizeLabel");
			this.helpTopicProvider.SetHelpFile(this.currentCacheSizeLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.currentCacheSizeLabel, "");
			this.currentCacheSizeLabel.Name = "currentCacheSizeLabel";
			this.toolTip.SetSuperTip(this.currentCacheSizeLabel, null);
			// 
			// valueCacheUsedLabel
			// 
			resources.ApplyResources(this.valueCacheUsedLabel, "valueCacheUsedLabel");
			this.helpTopicProvider.SetHelpFile(this.valueCacheUsedLabel, "");
			this.helpTopicProvider.SetHelpTopic(this.valueCacheUsedLabel, "");
			this.valueCacheUsedLabel.Name = "valueCacheUsedLabel";
			this.toolTip.SetSuperTip(this.valueCacheUsedLabel, null);
			// 
			// groupControlVolatileCache
			// 
			this.groupControlVolatileCache.Controls.Add(this.enableCache);
			this.groupControlVolatileCache.Controls.Add(this.clearCacheButton);
			this.groupControlVolatileCache.Controls.Add(this.valueCacheUsedLabel);
			this.groupControlVolatileCache.Controls.Add(this.maximumCacheSizeLabel);
			this.groupControlVolatileCache.Controls.Add(this.currentCacheSizeLabel);
			this.groupControlVolatileCache.Controls.Add(this.maxCacheSizeEdit);
			this.groupControlVolatileCache.Controls.Add(this.useDiskCacheCheckEdit);
			this.helpTopicProvider.SetHelpFile(this.groupControlVolatileCache, "");
			this.helpTopicProvider.SetHelpTopic(this.groupControlVolatileCache, "");
			resources.ApplyResources(this.groupControlVolatileCache, "groupControlVolatileCache");
			this.groupControlVolatileCache.Name = "groupControlVolatileCache";
			this.toolTip.SetSuperTip(this.groupControlVolatileCache, null);
			// 
			// groupControlPersistentCache
			// 
			this.groupControlPersistentCache.Controls.Add(this.checkEditShareHiddenColumns);
			this.groupControlPersistentCache.Controls.Add(this.toadLabel1);
			this.groupControlPersistentCache.Controls.Add(this.checkEditShare);
			this.groupControlPersistentCache.Controls.Add(this.toadLabelShare);
			this.groupControlPersistentCache.Controls.Add(this.SharedDirectoryEdit);
			this.groupControlPersistentCache.Controls.Add(this.toadLabelDirectory);
			this.groupControlPersistentCache.Controls.Add(this.buttonEditDirectory);
			this.helpTopicProvider.SetHelpFile(this.groupControlPersistentCache, "");
			this.helpTopicProvider.SetHelpTopic(this.groupControlPersistentCache, "");
			resources.ApplyResources(this.groupControlPersistentCache, "groupControlPersistentCache");
			this.groupControlPersistentCache.Name = "groupControlPersistentCache";
			this.toolTip.SetSuperTip(this.groupControlPersistentCache, null);
			// 
			// checkEditShareHiddenColumns
			// 
			resources.ApplyResources(this.checkEditShareHiddenColumns, "checkEditShareHiddenColumns");
			this.helpTopicProvider.SetHelpFile(this.checkEditShareHiddenColumns, "");
			this.helpTopicProvider.SetHelpTopic(this.checkEditShareHiddenColumns, "");
			this.checkEditShareHiddenColumns.Name = "checkEditShareHiddenColumns";
			this.checkEditShareHiddenColumns.Properties.Caption = resources.GetString("checkEditShareHiddenColumns.Properties.Caption");
			// 
			// toadLabel1
			// 
			this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
			resources.ApplyResources(this.toadLabel1, "toadLabel1");
			this.toadLabel1.Name = "toadLabel1";
			this.toolTip.SetSuperTip(this.toadLabel1, null);
			this.toadLabel1.UseCompatibleTextRendering = true;
			// 
			// checkEditShare
			// 
			this.helpTopicProvider.SetHelpFile(this.checkEditShare, "");
			this.helpTopicProvider.SetHelpTopic(this.checkEditShare, "");
			resources.ApplyResources(this.checkEditShare, "checkEditShare");
			this.checkEditShare.Name = "checkEditShare";
			this.checkEditShare.Properties.Caption = resources.GetString("checkEditShare.Properties.Caption");
			this.checkEditShare.CheckedChanged += new System.EventHandler(this.checkEditShare_CheckedChanged);
			// 
			// toadLabelShare
			// 
			resources.ApplyResources(this.toadLabelShare, "toadLabelShare");
			this.helpTopicProvider.SetHelpFile(this.toadLabelShare, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabelShare, "");
			this.toadLabelShare.Name = "toadLabelShare";
			this.toolTip.SetSuperTip(this.toadLabelShare, null);
			// 
			// SharedDirectoryEdit
			// 
			resources.ApplyResources(this.SharedDirectoryEdit, "SharedDirectoryEdit");
			this.helpTopicProvider.SetHelpFile(this.SharedDirectoryEdit, "");
			this.helpTopicProvider.SetHelpTopic(this.SharedDirectoryEdit, "");
			this.SharedDirectoryEdit.Name = "SharedDirectoryEdit";
			this.SharedDirectoryEdit.Properties.Appearance.BackColor = System.Drawing.Color.White;
			this.SharedDirectoryEdit.Properties.Appearance.Options.UseBackColor = true;
			this.SharedDirectoryEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																										 new DevExpress.XtraEditors.Controls.EditorButton()});
			this.SharedDirectoryEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.SharedDirectoryEdit_ButtonClick);
			// 
			// toadLabelDirectory
			// 
			resources.ApplyResources(this.toadLabelDirectory, "toadLabelDirectory");
			this.helpTopicProvider.SetHelpFile(this.toadLabelDirectory, "");
			this.helpTopicProvider.SetHelpTopic(this.toadLabelDirectory, "");
			this.toadLabelDirectory.Name = "toadLabelDirectory";
			this.toolTip.SetSuperTip(this.toadLabelDirectory, null);
			// 
			// buttonEditDirectory
			// 
			this.helpTopicProvider.SetHelpFile(this.buttonEditDirectory, "");
			this.helpTopicProvider.SetHelpTopic(this.buttonEditDirectory, "");
			resources.ApplyResources(this.buttonEditDirectory, "buttonEditDirectory");
			this.buttonEditDirectory.Name = "buttonEditDirectory";
			this.buttonEditDirectory.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																										new DevExpress.XtraEditors.Controls.EditorButton()});
			this.buttonEditDirectory.Properties.ReadOnly = true;
			this.buttonEditDirectory.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.buttonEditDirectory_ButtonClick);
			// 
			// folderBrowserDialog
			// 
			resources.ApplyResources(this.folderBrowserDialog, "folderBrowserDialog");
			// 
			// CacheControl
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.groupControlPersistentCache);
			this.Controls.Add(this.groupControlVolatileCache);
			this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
			this.helpTopicProvider.SetHelpTopic(this, "51");
			this.Name = "CacheControl";
			this.toolTip.SetSuperTip(this, null);
			((System.ComponentModel.ISupportInitialize)(this.enableCache.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maxCacheSizeEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.useDiskCacheCheckEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.groupControlVolatileCache)).EndInit();
			this.groupControlVolatileCache.ResumeLayout(false);
			this.groupControlVolatileCache.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.groupControlPersistentCache)).EndInit();
			this.groupControlPersistentCache.ResumeLayout(false);
			this.groupControlPersistentCache.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShareHiddenColumns.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.checkEditShare.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.SharedDirectoryEdit.Properties)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.buttonEditDirectory.Properties)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Fields

		private System.Windows.Forms.Label maximumCacheSizeLabel;
		private System.Windows.Forms.Label currentCacheSizeLabel;
		private DevExpress.XtraEditors.CheckEdit enableCache;
		private DevExpress.XtraEditors.CheckEdit useDiskCacheCheckEdit;
		private Quest.Toad.Controls.ToadSpinEdit maxCacheSizeEdit;
		private System.Windows.Forms.Label valueCacheUsedLabel;
		private DevExpress.XtraEditors.GroupControl groupControlVolatileCache;
		private DevExpress.XtraEditors.GroupControl groupControlPersistentCache;
		private DevExpress.XtraEditors.ButtonEdit buttonEditDirectory;
		private Quest.Toad.Controls.ToadLabel toadLabelDirectory;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;
		private Quest.Toad.Controls.ToadLabel toadLabel1;
		private DevExpress.XtraEditors.SimpleButton clearCacheButton;
		private DevExpress.XtraEditors.ButtonEdit SharedDirectoryEdit;

		private bool movePersistentCacheFile = false;
		private bool createShareDb = false;
		private DevExpress.XtraEditors.CheckEdit checkEditShare;
		private Quest.Toad.Controls.ToadLabel toadLabelShare;
		private DevExpress.XtraEditors.CheckEdit checkEditShareHiddenColumns;
		private bool useExistingShareDb = false;
		#endregion Fields 

		#region Methods

		/// <summary>
		/// Saves config.
		/// </summary>
		public override void SaveConfig()
		{
			CacheSettings.Instance.DisableCaching = !enableCache.Checked;
			if(!enableCache.Checked)
			{
				ClearCache();
			}
			CacheSettings.Instance.DontUseDiskCache = !useDiskCacheCheckEdit.Checked;
			// No volatile cache
			CacheSettings.Instance.DiscardCacheOnExit = true;

			CacheSettings.Instance.MaxMemoryCacheSize = ((long)this.maxCacheSizeEdit.Value) * 1024 * 1024;

			if(this.movePersistentCacheFile)
			{
				// Persistent
				Quest.PersistentCache.PersistentCache.Move(this.buttonEditDirectory.Text);
			}
			CacheSettings.Instance.PersistentCacheDirectory = this.buttonEditDirectory.Text;

			if (createShareDb)
			{
				if (SharedDatabase.CreateDatabase(SharedDirectoryEdit.Text))
				{
					CacheSettings.Instance.PersistentCacheShare = SharedDirectoryEdit.Text;
					CacheSettings.Instance.PersistentCacheShareHiddenColumns = checkEditShareHiddenColumns.Checked;

					//upload local cache to new database
					Quest.PersistentCache.PersistentCache.UploadToSharedDatabase(CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
					Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.ConfirmationButtons.OKOnly, SystemIcons.Information, Global.GetString(typeof(CacheControl), "Shared database created"), Global.GetString(typeof(CacheControl), "QuestShared.mdb file for shared object annotation cache was created successfully."));
					createShareDb = false;
				}
			}
			else if (this.useExistingShareDb)
			{
				CacheSettings.Instance.PersistentCacheShare = SharedDirectoryEdit.Text;
				CacheSettings.Instance.PersistentCacheShareHiddenColumns = checkEditShareHiddenColumns.Checked;

				//upload local cache to the database
				Quest.PersistentCache.PersistentCache.UploadToSharedDatabase(CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
				this.useExistingShareDb = false;
			}
			else if (checkEditShare.Checked && CacheSettings.Instance.PersistentCacheShare != null && CacheSettings.Instance.PersistentCacheShareHiddenColumns != checkEditShareHiddenColumns.Checked)
			{
				if (!CacheSettings.Instance.PersistentCacheShareHiddenColumns)
				{
					Quest.PersistentCache.PersistentCache.UploadToSharedDatabase(CacheSettings.Instance.PersistentCacheShare, checkEditShareHiddenColumns.Checked);
				}
				CacheSettings.Instance.PersistentCacheShareHiddenColumns = checkEditShareHiddenColumns.Checked;
				Quest.Toad.Cache.PersistentCache.Connect(CacheSettings.Instance.PersistentCacheDirectory, CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
			}
			else if (!checkEditShare.Checked && CacheSettings.Instance.PersistentCacheShare != null)
			{
				CacheSettings.Instance.PersistentCacheShare = null;
				CacheSettings.Instance.PersistentCacheShareHiddenColumns = false;
				Quest.Toad.Cache.PersistentCache.Connect(CacheSettings.Instance.PersistentCacheDirectory, CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
			}

		}

		private void enableCache_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SetEnableCachingUIState();
		}

		private void SetEnableCachingUIState()
		{
			bool enableState = enableCache.Checked;
			this.maximumCacheSizeLabel.Enabled = enableState;
			this.currentCacheSizeLabel.Enabled = enableState;
			this.useDiskCacheCheckEdit.Enabled = enableState;
			this.maxCacheSizeEdit.Enabled = enableState;
			this.valueCacheUsedLabel.Enabled = enableState;
			this.clearCacheButton.Enabled = enableState;
		}

		private void clearCache_Click(object sender, System.EventArgs e)
		{
			ClearCache();
		}

		private void ClearCache()
		{
			using (new Processing.Busy())
			{
				CacheManager.Instance.ClearCache(true);
				this.SetCurrentCacheSizeUIState();
			}
		}

		private void SetCurrentCacheSizeUIState()
		{
			double cacheSize = CacheManager.Instance.MemoryCacheSize;
			valueCacheUsedLabel.Text = string.Format("{0:G3}", (cacheSize / (1024.0 * 1024.0)));
		}

		public CacheControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			if(!this.DesignMode)
			{
				SetCurrentCacheSizeUIState();

				this.useDiskCacheCheckEdit.Checked = !CacheSettings.Instance.DontUseDiskCache;

				this.maxCacheSizeEdit.Value = (decimal)(CacheSettings.Instance.MaxMemoryCacheSize / (1024L * 1024L));

				if(CacheSettings.Instance.DisableCaching == true)
				{
					SetEnableCachingUIState();
				}
				else
				{
					this.enableCache.Checked = true;
				}

				if (Map.MapValidation.IsSqlServerApp() || Map.MapValidation.IsMySQLApp() || Map.MapValidation.IsSybaseApp())
				{
					//note: any special change in the cache settings page should be investigated if it requires any handling here as well
					//cache flags behave a little differently in case of SQL Server so we reset them here
					CacheSettings.Instance.DisableCaching = false;

					int enableCacheDiffX = this.currentCacheSizeLabel.Location.X - this.enableCache.Location.X;
					int enableCacheDiffY = this.currentCacheSizeLabel.Location.Y - this.enableCache.Location.Y;

					this.enableCache.Visible = false;

					this.currentCacheSizeLabel.Location = new System.Drawing.Point(this.currentCacheSizeLabel.Location.X - enableCacheDiffX, this.currentCacheSizeLabel.Location.Y - enableCacheDiffY);
					this.maximumCacheSizeLabel.Location = new System.Drawing.Point(this.maximumCacheSizeLabel.Location.X - enableCacheDiffX, this.maximumCacheSizeLabel.Location.Y - enableCacheDiffY);
					this.useDiskCacheCheckEdit.Location = new System.Drawing.Point(this.useDiskCacheCheckEdit.Location.X - enableCacheDiffX, this.useDiskCacheCheckEdit.Location.Y - enableCacheDiffY);
					this.maxCacheSizeEdit.Location = new System.Drawing.Point(this.maxCacheSizeEdit.Location.X - enableCacheDiffX, this.maxCacheSizeEdit.Location.Y - enableCacheDiffY);
					this.valueCacheUsedLabel.Location = new System.Drawing.Point(this.valueCacheUsedLabel.Location.X - enableCacheDiffX, this.valueCacheUsedLabel.Location.Y - enableCacheDiffY);
					this.clearCacheButton.Location = new System.Drawing.Point(this.clearCacheButton.Location.X - enableCacheDiffX, this.clearCacheButton.Location.Y - enableCacheDiffY);
				}

				this.buttonEditDirectory.Text = CacheSettings.Instance.PersistentCacheDirectory;

				if (CacheSettings.Instance.PersistentCacheShare == null)
				{
					this.checkEditShare.Checked = false;
					this.checkEditShareHiddenColumns.Checked = false;
				}
				else
				{
					this.checkEditShare.Checked = true;
					this.checkEditShareHiddenColumns.Checked = CacheSettings.Instance.PersistentCacheShareHiddenColumns;
				}
				this.SharedDirectoryEdit.Text = CacheSettings.Instance.PersistentCacheShare;
			}
		}

		private void buttonEditDirectory_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			folderBrowserDialog.SelectedPath = CacheSettings.Instance.PersistentCacheDirectory;

			if(folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				if (CacheSettings.Instance.PersistentCacheDirectory != folderBrowserDialog.SelectedPath)
				{
					try
					{
						Quest.PersistentCache.PersistentCache.Connect(CacheSettings.Instance.PersistentCacheDirectory, CacheSettings.Instance.PersistentCacheShare, CacheSettings.Instance.PersistentCacheShareHiddenColumns);
						this.movePersistentCacheFile = Quest.PersistentCache.PersistentCache.Exists()
							&& Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.ConfirmationButtons.YesNo, Global.GetString(typeof(CacheControl), "Move Object Annotation Cache"), Global.GetString(typeof(CacheControl), "The object annotation cache file exists. Do you want to move it to the new directory?"))
								== DialogResult.Yes;
					}
					catch (System.IO.IOException)
					{
						//path is not accessible
					}
				}
				this.buttonEditDirectory.Text = folderBrowserDialog.SelectedPath;
			}
		}

		private void SharedDirectoryEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			createShareDb = false;
			useExistingShareDb = false;

			folderBrowserDialog.SelectedPath = CacheSettings.Instance.PersistentCacheShare;

			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				if ((CacheSettings.Instance.PersistentCacheShare == null) || (CacheSettings.Instance.PersistentCacheShare != folderBrowserDialog.SelectedPath))
				{
					if (SharedDatabase.Exists(folderBrowserDialog.SelectedPath))
					{
						if (SharedDatabase.TestConnection(folderBrowserDialog.SelectedPath))
						{
							useExistingShareDb = (Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.ConfirmationButtons.YesNo
								, Global.GetString(typeof(CacheControl), "Shared database")
								, Global.GetString(typeof(CacheControl), "A shared database for the object annotation cache already exists in this directory. Do you want to use this for sharing?"))
								== DialogResult.Yes);
						}
					}
					else
					{
						createShareDb = (Gui.Confirmations.ConfirmationForm.Show(Gui.Confirmations.ConfirmationButtons.YesNo
											, Global.GetString(typeof(CacheControl), "Shared database")
											, Global.GetString(typeof(CacheControl), "A shared database for object annotation does not exist in this directory. Do you want to create one?"))
											== DialogResult.Yes);
					}
				}
				if (useExistingShareDb || createShareDb)
				{
					SharedDirectoryEdit.Text = folderBrowserDialog.SelectedPath;
				}
			}
		}

		private void checkEditShare_CheckedChanged(object sender, System.EventArgs e)
		{
			this.SharedDirectoryEdit.Enabled = checkEditShareHiddenColumns.Enabled = checkEditShare.Checked;
		}
		#endregion Methods 
	}
}
