/*
 * Lets the user choose the application skin, the grid style scheme and several window and
 * document-tab options on a configuration page, and clear remembered window positions. The
 * constructor copies the current values from Global.Settings and GridSettings into the editors,
 * and SaveConfig writes the editors' values back. The skin combo carries three look-and-feel modes
 * in one list: index 0 is the default, one fixed entry is Office 2003, and any other entry is a
 * named skin. InitImageList must fill the image list before the skin items are added, because each
 * item looks up its icon by skin name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Settings;
using Quest.Toad.Util;
using DevExpress.Skins;
using System.ComponentModel;
using Quest.Toad.Gui.Confirmations;
using Quest.Toad.Map;
using Quest.Toad.Grid;

namespace Quest.Toad.Gui
{
	/// <summary>
	/// Adds a new tab selection to the configuration dialog box.
	/// </summary>
	public sealed class InterfaceConfigControl : ConfigControl
	{
        /// <summary>
        /// Entry text for the Office 2003 look; the constructor and SaveConfig both find this entry
        /// by its text, so the two uses must match.
        /// </summary>
        private const string Office2003SkinName = "Office 2003";

        private DevExpress.XtraEditors.ComboBoxEdit cbGridStyle;
        private DevExpress.XtraEditors.ImageComboBoxEdit cbSkin;
        /// <summary>
        /// Both the text of the default entry and the image-list key for its icon.
        /// </summary>
        private const string def = "(Default)";
        private DevExpress.XtraEditors.CheckEdit chkConnectionInfoOnDocumentTabs;
        private DevExpress.XtraEditors.CheckEdit chkDocumentTabHeadersLocationLeft;
        private DevExpress.XtraEditors.CheckEdit chkLaunchWin;
        private DevExpress.XtraEditors.CheckEdit chkModelessDialogsStayOnTop;
        private DevExpress.XtraEditors.SimpleButton clearWindowButton;
        private DevExpress.XtraEditors.CheckEdit currentConnectionDocument;

        private DevExpress.XtraEditors.GroupControl gbLookandFeel;
        /// <summary>
        /// Holds the skin icons keyed by skin name; it is created in the constructor and attached
        /// to the skin combo as its small-image list.
        /// </summary>
        private readonly ImageList ilist;
        private ToadLabel toadLabel1;
        private ToadLabel toadLabel2;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="InterfaceConfigControl" /> class.
        /// </summary>
        public InterfaceConfigControl() {
            InitializeComponent();

            // Lists every grid format name, then selects the saved scheme by its text.
            this.cbGridStyle.Properties.Items.AddRange(GridStyleSchemeManager.GridAppearances.FormatNames);
            this.cbGridStyle.Text = Grid.GridSettings.Instance.StyleScheme;

            // Extra skins are registered first so that the skin manager loop below includes them.
            ToadSettings.RegisterExtraSkins();
            // build the skin list
            ilist = new ImageList();
            InitImageList();
            cbSkin.Properties.SmallImages = ilist;
            // Items are added between BeginUpdate and EndUpdate so the sorted list is refreshed
            // once instead of after each add.
            cbSkin.Properties.Items.BeginUpdate();
            cbSkin.Properties.Sorted = true;
            // SaveConfig and the default branch below assume this entry lands at index 0 after
            // sorting.
            cbSkin.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(def, ilist.Images.IndexOfKey(def)));
            cbSkin.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(InterfaceConfigControl.Office2003SkinName, null));
            foreach (SkinContainer skinContainer in SkinManager.Default.Skins)
            {
                // Skips every skin whose name contains "xmas" in any letter case; a skin without
                // an icon gets image index -1 from IndexOfKey and shows no image.
                if (skinContainer.SkinName.IndexOf("xmas", StringComparison.InvariantCultureIgnoreCase) < 0)
                {
                    cbSkin.Properties.Items.Add(new DevExpress.XtraEditors.Controls.ImageComboBoxItem(skinContainer.SkinName, ilist.Images.IndexOfKey(skinContainer.SkinName)));
                }
            }
            cbSkin.Properties.Items.EndUpdate();

            // Restores the combo from the saved mode: a skin by its saved name, Office 2003 by its
            // fixed entry, anything else by selecting the default entry.
            switch (Global.Settings.LookAndFeel)
            {
                case ToadSettings.LookAndFeelEnum.Skin:
                    cbSkin.Text = Global.Settings.SkinName;
                    break;
                case ToadSettings.LookAndFeelEnum.Office2003:
                    cbSkin.Text = InterfaceConfigControl.Office2003SkinName;
                    break;
                default:
                    cbSkin.SelectedIndex = 0;
                    break;
            }

            chkModelessDialogsStayOnTop.Checked = Global.Settings.ModelessDialogsStayOnTop;
            currentConnectionDocument.Checked = Global.Settings.OnlyShowCurrentConnectionDocuments;
            this.chkConnectionInfoOnDocumentTabs.Checked = Global.Settings.ShowConnectionInfoOnDocumentTabs;
            this.chkDocumentTabHeadersLocationLeft.Checked = Global.Settings.DocumentTabHeadersLocationLeft;

            // The launch-window option is shown and loaded only when MapValidation reports the
            // analysts application.
            if (MapValidation.IsAnalystsApp())
            {
                this.chkLaunchWin.Visible = true;
                this.chkLaunchWin.Checked = Global.Settings.LaunchWindowStartUp;
            }
            else
            {
                this.chkLaunchWin.Visible = false;
            }
        }

        /// <summary>
        /// Saves the config.
        /// </summary>
        public override void SaveConfig()
        {
            // Maps the selection back to a mode: index 0 means Default, the Office 2003 entry's
            // index means Office2003, and any other index means Skin.
            if (cbSkin.SelectedIndex == 0)
            {
                Global.Settings.LookAndFeel = ToadSettings.LookAndFeelEnum.Default;
            }
            else if (cbSkin.SelectedIndex == cbSkin.Properties.Items.IndexOf(InterfaceConfigControl.Office2003SkinName))
            {
                Global.Settings.LookAndFeel = ToadSettings.LookAndFeelEnum.Office2003;
            }
            else
            {
                Global.Settings.LookAndFeel = ToadSettings.LookAndFeelEnum.Skin;
            }
            // The combo text is stored in every branch, so choosing the default stores "(Default)"
            // as the skin name.
            Global.Settings.SkinName = cbSkin.Text;

            Grid.GridSettings.Instance.StyleScheme = this.cbGridStyle.Text;

            Global.Settings.ModelessDialogsStayOnTop = chkModelessDialogsStayOnTop.Checked;
            Global.Settings.OnlyShowCurrentConnectionDocuments = currentConnectionDocument.Checked;
            Global.Settings.ShowConnectionInfoOnDocumentTabs = this.chkConnectionInfoOnDocumentTabs.Checked;
            Global.Settings.DocumentTabHeadersLocationLeft = this.chkDocumentTabHeadersLocationLeft.Checked;

            // LaunchWindowStartUp is written only in the analysts application; elsewhere the saved
            // value stays as it was.
            if (MapValidation.IsAnalystsApp())
            {
                this.chkLaunchWin.Visible = true;
                Global.Settings.LaunchWindowStartUp = this.chkLaunchWin.Checked;
            }
            else
            {
                this.chkLaunchWin.Visible = false;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(InterfaceConfigControl));
            this.currentConnectionDocument = new DevExpress.XtraEditors.CheckEdit();
            this.chkModelessDialogsStayOnTop = new DevExpress.XtraEditors.CheckEdit();
            this.cbSkin = new DevExpress.XtraEditors.ImageComboBoxEdit();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.cbGridStyle = new DevExpress.XtraEditors.ComboBoxEdit();
            this.gbLookandFeel = new DevExpress.XtraEditors.GroupControl();
            this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
            this.chkConnectionInfoOnDocumentTabs = new DevExpress.XtraEditors.CheckEdit();
            this.clearWindowButton = new DevExpress.XtraEditors.SimpleButton();
            this.chkLaunchWin = new DevExpress.XtraEditors.CheckEdit();
            this.chkDocumentTabHeadersLocationLeft = new DevExpress.XtraEditors.CheckEdit();
            ((ISupportInitialize)(this.currentConnectionDocument.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkModelessDialogsStayOnTop.Properties)).BeginInit();
            ((ISupportInitialize)(this.cbSkin.Properties)).BeginInit();
            ((ISupportInitialize)(this.cbGridStyle.Properties)).BeginInit();
            ((ISupportInitialize)(this.gbLookandFeel)).BeginInit();
            this.gbLookandFeel.SuspendLayout();
            ((ISupportInitialize)(this.chkConnectionInfoOnDocumentTabs.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkLaunchWin.Properties)).BeginInit();
            ((ISupportInitialize)(this.chkDocumentTabHeadersLocationLeft.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // currentConnectionDocument
            // 
            this.helpTopicProvider.SetHelpFile(this.currentConnectionDocument, "");
            this.helpTopicProvider.SetHelpTopic(this.currentConnectionDocument, "");
            resources.ApplyResources(this.currentConnectionDocument, "currentConnectionDocument");
            this.currentConnectionDocument.Name = "currentConnectionDocument";
            this.currentConnectionDocument.Properties.Caption = resources.GetString("currentConnectionDocument.Properties.Caption");
            // 
            // chkModelessDialogsStayOnTop
            // 
            this.helpTopicProvider.SetHelpFile(this.chkModelessDialogsStayOnTop, "");
            this.helpTopicProvider.SetHelpTopic(this.chkModelessDialogsStayOnTop, "");
            resources.ApplyResources(this.chkModelessDialogsStayOnTop, "chkModelessDialogsStayOnTop");
            this.chkModelessDialogsStayOnTop.Name = "chkModelessDialogsStayOnTop";
            this.chkModelessDialogsStayOnTop.Properties.Caption = resources.GetString("chkModelessDialogsStayOnTop.Properties.Caption");
            // 
            // cbSkin
            // 
            this.helpTopicProvider.SetHelpFile(this.cbSkin, "");
            this.helpTopicProvider.SetHelpTopic(this.cbSkin, "");
            resources.ApplyResources(this.cbSkin, "cbSkin");
            this.cbSkin.Name = "cbSkin";
            this.cbSkin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbSkin.Properties.Buttons"))))});
            // 
            // toadLabel1
            // 
            resources.ApplyResources(this.toadLabel1, "toadLabel1");
            this.toadLabel1.BackColor = System.Drawing.Color.Transparent;
            this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            this.toadLabel1.Name = "toadLabel1";
            // 
            // cbGridStyle
            // 
            this.helpTopicProvider.SetHelpFile(this.cbGridStyle, "");
            this.helpTopicProvider.SetHelpTopic(this.cbGridStyle, "");
            resources.ApplyResources(this.cbGridStyle, "cbGridStyle");
            this.cbGridStyle.Name = "cbGridStyle";
            this.cbGridStyle.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbGridStyle.Properties.Buttons"))))});
            this.cbGridStyle.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gbLookandFeel
            // 
            resources.ApplyResources(this.gbLookandFeel, "gbLookandFeel");
            this.gbLookandFeel.Controls.Add(this.toadLabel2);
            this.gbLookandFeel.Controls.Add(this.cbSkin);
            this.gbLookandFeel.Controls.Add(this.toadLabel1);
            this.gbLookandFeel.Controls.Add(this.cbGridStyle);
            this.helpTopicProvider.SetHelpFile(this.gbLookandFeel, "");
            this.helpTopicProvider.SetHelpTopic(this.gbLookandFeel, "");
            this.gbLookandFeel.Name = "gbLookandFeel";
            // 
            // toadLabel2
            // 
            resources.ApplyResources(this.toadLabel2, "toadLabel2");
            this.toadLabel2.BackColor = System.Drawing.Color.Transparent;
            this.globalImageListManager.SetGlobalImages(this.toadLabel2, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
            this.toadLabel2.Name = "toadLabel2";
            // 
            // chkConnectionInfoOnDocumentTabs
            // 
            this.helpTopicProvider.SetHelpFile(this.chkConnectionInfoOnDocumentTabs, "");
            this.helpTopicProvider.SetHelpTopic(this.chkConnectionInfoOnDocumentTabs, "");
            resources.ApplyResources(this.chkConnectionInfoOnDocumentTabs, "chkConnectionInfoOnDocumentTabs");
            this.chkConnectionInfoOnDocumentTabs.Name = "chkConnectionInfoOnDocumentTabs";
            this.chkConnectionInfoOnDocumentTabs.Properties.Caption = resources.GetString("chkConnectionInfoOnDocumentTabs.Properties.Caption");
            // 
            // clearWindowButton
            // 
            resources.ApplyResources(this.clearWindowButton, "clearWindowButton");
            this.globalImageListManager.SetGlobalImages(this.clearWindowButton, null);
            this.helpTopicProvider.SetHelpFile(this.clearWindowButton, "");
            this.helpTopicProvider.SetHelpTopic(this.clearWindowButton, "");
            this.clearWindowButton.Name = "clearWindowButton";
            this.clearWindowButton.Click += new System.EventHandler(this.clearWindowButton_Click);
            // 
            // chkLaunchWin
            // 
            this.helpTopicProvider.SetHelpFile(this.chkLaunchWin, "");
            this.helpTopicProvider.SetHelpTopic(this.chkLaunchWin, "");
            resources.ApplyResources(this.chkLaunchWin, "chkLaunchWin");
            this.chkLaunchWin.Name = "chkLaunchWin";
            this.chkLaunchWin.Properties.Caption = resources.GetString("chkLaunchWin.Properties.Caption");
            // 
            // chkDocumentTabHeadersLocationLeft
            // 
            this.helpTopicProvider.SetHelpFile(this.chkDocumentTabHeadersLocationLeft, "");
            this.helpTopicProvider.SetHelpTopic(this.chkDocumentTabHeadersLocationLeft, "");
            resources.ApplyResources(this.chkDocumentTabHeadersLocationLeft, "chkDocumentTabHeadersLocationLeft");
            this.chkDocumentTabHeadersLocationLeft.Name = "chkDocumentTabHeadersLocationLeft";
            this.chkDocumentTabHeadersLocationLeft.Properties.Caption = resources.GetString("chkDocumentTabHeadersLocationLeft.Properties.Caption");
            // 
            // InterfaceConfigControl
            // 
            this.Controls.Add(this.chkDocumentTabHeadersLocationLeft);
            this.Controls.Add(this.chkLaunchWin);
            this.Controls.Add(this.clearWindowButton);
            this.Controls.Add(this.chkConnectionInfoOnDocumentTabs);
            this.Controls.Add(this.gbLookandFeel);
            this.Controls.Add(this.chkModelessDialogsStayOnTop);
            this.Controls.Add(this.currentConnectionDocument);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "98");
            this.Name = "InterfaceConfigControl";
            ((ISupportInitialize)(this.currentConnectionDocument.Properties)).EndInit();
            ((ISupportInitialize)(this.chkModelessDialogsStayOnTop.Properties)).EndInit();
            ((ISupportInitialize)(this.cbSkin.Properties)).EndInit();
            ((ISupportInitialize)(this.cbGridStyle.Properties)).EndInit();
            ((ISupportInitialize)(this.gbLookandFeel)).EndInit();
            this.gbLookandFeel.ResumeLayout(false);
            this.gbLookandFeel.PerformLayout();
            ((ISupportInitialize)(this.chkConnectionInfoOnDocumentTabs.Properties)).EndInit();
            ((ISupportInitialize)(this.chkLaunchWin.Properties)).EndInit();
            ((ISupportInitialize)(this.chkDocumentTabHeadersLocationLeft.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private void clearWindowButton_Click(object sender, System.EventArgs e)
        {
            // Asks for a Yes/No confirmation and empties all stored form bounds only on Yes.
            if (ConfirmationForm.Show(Global.GetString(typeof(InterfaceConfigControl), "Are you sure you want to reset all remembered window locations?"),
               new ConfButtons(ConfirmationButtons.YesNo),
               new ConfIcon(MessageBoxIcon.Warning)) == DialogResult.Yes)
            {
                Global.Settings.FormBounds.Clear();
            }
        }

        private void InitImageList()
        {
            // The default entry's icon comes from the shared application image list under the
            // "(Default)" key.
            ilist.Images.Add(def, Global.GetImageListImage(38));
            foreach (SkinContainer skinContainer in SkinManager.Default.Skins)
            {
                // Each skin's small icon is keyed by skin name, which is the key the constructor
                // passes to IndexOfKey.
                ilist.Images.Add(
                    skinContainer.SkinName,
                    SkinCollectionHelper.GetSkinIcon(
                        skinContainer.SkinName,
                        DevExpress.Skins.SkinIconsSize.Small));
            }
        }
	} //end of class InterfaceConfigControl
	 
} //end of namespace Quest.Toad.Gui
