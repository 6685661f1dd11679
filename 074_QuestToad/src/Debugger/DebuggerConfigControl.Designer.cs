namespace Quest.Toad.Debugger
{
    partial class DebuggerConfigControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(DebuggerConfigControl));
            this.watchGroup = new DevExpress.XtraEditors.GroupControl();
            this.maxWatchQuery = new Quest.Toad.Controls.ToadSpinEdit();
            this.maxWatchQueryLabel = new Quest.Toad.Controls.ToadLabel();
            this.hoverWatchIdentifiers = new DevExpress.XtraEditors.CheckEdit();
            this.sessionGroup = new DevExpress.XtraEditors.GroupControl();
            this.sessionDebugStopCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.sessionDebugStopLabel = new Quest.Toad.Controls.ToadLabel();
            this.sessionDebugStartCombo = new DevExpress.XtraEditors.ComboBoxEdit();
            this.sessionDebugStartLabel = new Quest.Toad.Controls.ToadLabel();
            this.chkCloseEditors = new DevExpress.XtraEditors.CheckEdit();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.toadLabel2 = new Quest.Toad.Controls.ToadLabel();
            this.cbeBreakpoints = new DevExpress.XtraEditors.ComboBoxEdit();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.groupControl2 = new DevExpress.XtraEditors.GroupControl();
            this.chkTraceGlobal = new DevExpress.XtraEditors.CheckEdit();
            this.toadLabel3 = new Quest.Toad.Controls.ToadLabel();
            this.cbeTrace = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkTraceResult = new DevExpress.XtraEditors.CheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.watchGroup)).BeginInit();
            this.watchGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.maxWatchQuery.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.hoverWatchIdentifiers.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sessionGroup)).BeginInit();
            this.sessionGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sessionDebugStopCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sessionDebugStartCombo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCloseEditors.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbeBreakpoints.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).BeginInit();
            this.groupControl2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkTraceGlobal.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeTrace.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTraceResult.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // watchGroup
            // 
            this.watchGroup.Controls.Add(this.maxWatchQuery);
            this.watchGroup.Controls.Add(this.maxWatchQueryLabel);
            this.watchGroup.Controls.Add(this.hoverWatchIdentifiers);
            this.helpTopicProvider.SetHelpFile(this.watchGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.watchGroup, "");
            resources.ApplyResources(this.watchGroup, "watchGroup");
            this.watchGroup.Name = "watchGroup";
            // 
            // maxWatchQuery
            // 
            resources.ApplyResources(this.maxWatchQuery, "maxWatchQuery");
            this.helpTopicProvider.SetHelpFile(this.maxWatchQuery, "");
            this.helpTopicProvider.SetHelpTopic(this.maxWatchQuery, "");
            this.maxWatchQuery.Name = "maxWatchQuery";
            this.maxWatchQuery.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.maxWatchQuery.Properties.IsFloatValue = false;
            this.maxWatchQuery.Properties.Mask.EditMask = resources.GetString("maxWatchQuery.Properties.Mask.EditMask");
            this.maxWatchQuery.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("maxWatchQuery.Properties.Mask.MaskType")));
            // 
            // maxWatchQueryLabel
            // 
            this.globalImageListManager.SetGlobalImages(this.maxWatchQueryLabel, null);
            this.helpTopicProvider.SetHelpFile(this.maxWatchQueryLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.maxWatchQueryLabel, "");
            resources.ApplyResources(this.maxWatchQueryLabel, "maxWatchQueryLabel");
            this.maxWatchQueryLabel.Name = "maxWatchQueryLabel";
            // 
            // hoverWatchIdentifiers
            // 
            this.helpTopicProvider.SetHelpFile(this.hoverWatchIdentifiers, "");
            this.helpTopicProvider.SetHelpTopic(this.hoverWatchIdentifiers, "");
            resources.ApplyResources(this.hoverWatchIdentifiers, "hoverWatchIdentifiers");
            this.hoverWatchIdentifiers.Name = "hoverWatchIdentifiers";
            this.hoverWatchIdentifiers.Properties.Caption = resources.GetString("hoverWatchIdentifiers.Properties.Caption");
            // 
            // sessionGroup
            // 
            this.sessionGroup.Controls.Add(this.sessionDebugStopCombo);
            this.sessionGroup.Controls.Add(this.sessionDebugStopLabel);
            this.sessionGroup.Controls.Add(this.sessionDebugStartCombo);
            this.sessionGroup.Controls.Add(this.sessionDebugStartLabel);
            this.helpTopicProvider.SetHelpFile(this.sessionGroup, "");
            this.helpTopicProvider.SetHelpTopic(this.sessionGroup, "");
            resources.ApplyResources(this.sessionGroup, "sessionGroup");
            this.sessionGroup.Name = "sessionGroup";
            // 
            // sessionDebugStopCombo
            // 
            this.helpTopicProvider.SetHelpFile(this.sessionDebugStopCombo, "");
            this.helpTopicProvider.SetHelpTopic(this.sessionDebugStopCombo, "");
            resources.ApplyResources(this.sessionDebugStopCombo, "sessionDebugStopCombo");
            this.sessionDebugStopCombo.Name = "sessionDebugStopCombo";
            this.sessionDebugStopCombo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.sessionDebugStopCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("sessionDebugStopCombo.Properties.Buttons"))))})
        ;
            this.sessionDebugStopCombo.Properties.NullText = resources.GetString("sessionDebugStopCombo.Properties.NullText");
            this.sessionDebugStopCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // sessionDebugStopLabel
            // 
            this.globalImageListManager.SetGlobalImages(this.sessionDebugStopLabel, null);
            this.helpTopicProvider.SetHelpFile(this.sessionDebugStopLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.sessionDebugStopLabel, "");
            resources.ApplyResources(this.sessionDebugStopLabel, "sessionDebugStopLabel");
            this.sessionDebugStopLabel.Name = "sessionDebugStopLabel";
            // 
            // sessionDebugStartCombo
            // 
            this.helpTopicProvider.SetHelpFile(this.sessionDebugStartCombo, "");
            this.helpTopicProvider.SetHelpTopic(this.sessionDebugStartCombo, "");
            resources.ApplyResources(this.sessionDebugStartCombo, "sessionDebugStartCombo");
            this.sessionDebugStartCombo.Name = "sessionDebugStartCombo";
            this.sessionDebugStartCombo.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.sessionDebugStartCombo.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("sessionDebugStartCombo.Properties.Buttons"))))})
        ;
            this.sessionDebugStartCombo.Properties.NullText = resources.GetString("sessionDebugStartCombo.Properties.NullText");
            this.sessionDebugStartCombo.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // sessionDebugStartLabel
            // 
            this.globalImageListManager.SetGlobalImages(this.sessionDebugStartLabel, null);
            this.helpTopicProvider.SetHelpFile(this.sessionDebugStartLabel, "");
            this.helpTopicProvider.SetHelpTopic(this.sessionDebugStartLabel, "");
            resources.ApplyResources(this.sessionDebugStartLabel, "sessionDebugStartLabel");
            this.sessionDebugStartLabel.Name = "sessionDebugStartLabel";
            // 
            // chkCloseEditors
            // 
            this.helpTopicProvider.SetHelpFile(this.chkCloseEditors, "");
            this.helpTopicProvider.SetHelpTopic(this.chkCloseEditors, "");
            resources.ApplyResources(this.chkCloseEditors, "chkCloseEditors");
            this.chkCloseEditors.Name = "chkCloseEditors";
            this.chkCloseEditors.Properties.Caption = resources.GetString("chkCloseEditors.Properties.Caption");
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.toadLabel2);
            this.groupControl1.Controls.Add(this.cbeBreakpoints);
            this.groupControl1.Controls.Add(this.toadLabel1);
            this.helpTopicProvider.SetHelpFile(this.groupControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControl1, "");
            resources.ApplyResources(this.groupControl1, "groupControl1");
            this.groupControl1.Name = "groupControl1";
            // 
            // toadLabel2
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel2, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel2, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel2, "");
            resources.ApplyResources(this.toadLabel2, "toadLabel2");
            this.toadLabel2.Name = "toadLabel2";
            // 
            // cbeBreakpoints
            // 
            this.helpTopicProvider.SetHelpFile(this.cbeBreakpoints, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeBreakpoints, "");
            resources.ApplyResources(this.cbeBreakpoints, "cbeBreakpoints");
            this.cbeBreakpoints.Name = "cbeBreakpoints";
            this.cbeBreakpoints.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cbeBreakpoints.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeBreakpoints.Properties.Buttons"))))})
        ;
            this.cbeBreakpoints.Properties.Items.AddRange(new object[] {
            resources.GetString("cbeBreakpoints.Properties.Items"),
            resources.GetString("cbeBreakpoints.Properties.Items1")});
            this.cbeBreakpoints.Properties.NullText = resources.GetString("cbeBreakpoints.Properties.NullText");
            this.cbeBreakpoints.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // toadLabel1
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            resources.ApplyResources(this.toadLabel1, "toadLabel1");
            this.toadLabel1.Name = "toadLabel1";
            // 
            // groupControl2
            // 
            this.groupControl2.Controls.Add(this.chkTraceResult);
            this.groupControl2.Controls.Add(this.chkTraceGlobal);
            this.groupControl2.Controls.Add(this.toadLabel3);
            this.groupControl2.Controls.Add(this.cbeTrace);
            this.helpTopicProvider.SetHelpFile(this.groupControl2, "");
            this.helpTopicProvider.SetHelpTopic(this.groupControl2, "");
            resources.ApplyResources(this.groupControl2, "groupControl2");
            this.groupControl2.Name = "groupControl2";
            // 
            // chkTraceGlobal
            // 
            this.helpTopicProvider.SetHelpFile(this.chkTraceGlobal, "");
            this.helpTopicProvider.SetHelpTopic(this.chkTraceGlobal, "");
            resources.ApplyResources(this.chkTraceGlobal, "chkTraceGlobal");
            this.chkTraceGlobal.Name = "chkTraceGlobal";
            this.chkTraceGlobal.Properties.Caption = resources.GetString("chkTraceGlobal.Properties.Caption");
            // 
            // toadLabel3
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel3, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel3, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel3, "");
            resources.ApplyResources(this.toadLabel3, "toadLabel3");
            this.toadLabel3.Name = "toadLabel3";
            // 
            // cbeTrace
            // 
            resources.ApplyResources(this.cbeTrace, "cbeTrace");
            this.helpTopicProvider.SetHelpFile(this.cbeTrace, "");
            this.helpTopicProvider.SetHelpTopic(this.cbeTrace, "");
            this.cbeTrace.Name = "cbeTrace";
            this.cbeTrace.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cbeTrace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("cbeTrace.Properties.Buttons"))))})
        ;
            this.cbeTrace.Properties.Items.AddRange(new object[] {
            resources.GetString("cbeTrace.Properties.Items"),
            resources.GetString("cbeTrace.Properties.Items1")});
            this.cbeTrace.Properties.NullText = resources.GetString("cbeTrace.Properties.NullText");
            this.cbeTrace.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // chkTraceResult
            // 
            this.helpTopicProvider.SetHelpFile(this.chkTraceResult, "");
            this.helpTopicProvider.SetHelpTopic(this.chkTraceResult, "");
            resources.ApplyResources(this.chkTraceResult, "chkTraceResult");
            this.chkTraceResult.Name = "chkTraceResult";
            this.chkTraceResult.Properties.Caption = resources.GetString("checkEdit1.Properties.Caption");
            // 
            // DebuggerConfigControl
            // 
            this.Controls.Add(this.groupControl2);
            this.Controls.Add(this.groupControl1);
            this.Controls.Add(this.chkCloseEditors);
            this.Controls.Add(this.sessionGroup);
            this.Controls.Add(this.watchGroup);
            this.helpTopicProvider.SetHelpFile(this, "Toad.chm");
            this.helpTopicProvider.SetHelpTopic(this, "81");
            this.Name = "DebuggerConfigControl";
            ((System.ComponentModel.ISupportInitialize)(this.watchGroup)).EndInit();
            this.watchGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.maxWatchQuery.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.hoverWatchIdentifiers.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sessionGroup)).EndInit();
            this.sessionGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sessionDebugStopCombo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sessionDebugStartCombo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkCloseEditors.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cbeBreakpoints.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl2)).EndInit();
            this.groupControl2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkTraceGlobal.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbeTrace.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTraceResult.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.GroupControl watchGroup;
        private DevExpress.XtraEditors.CheckEdit hoverWatchIdentifiers;
        private Quest.Toad.Controls.ToadLabel maxWatchQueryLabel;
        private Quest.Toad.Controls.ToadSpinEdit maxWatchQuery;
        private DevExpress.XtraEditors.GroupControl sessionGroup;
        private Quest.Toad.Controls.ToadLabel sessionDebugStartLabel;
        private DevExpress.XtraEditors.ComboBoxEdit sessionDebugStartCombo;
        private DevExpress.XtraEditors.ComboBoxEdit sessionDebugStopCombo;
        private Quest.Toad.Controls.ToadLabel sessionDebugStopLabel;
        private DevExpress.XtraEditors.CheckEdit chkCloseEditors;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.ComboBoxEdit cbeBreakpoints;
        private Quest.Toad.Controls.ToadLabel toadLabel1;
        private Quest.Toad.Controls.ToadLabel toadLabel2;
        private DevExpress.XtraEditors.GroupControl groupControl2;
        private DevExpress.XtraEditors.CheckEdit chkTraceGlobal;
        private Quest.Toad.Controls.ToadLabel toadLabel3;
        private DevExpress.XtraEditors.ComboBoxEdit cbeTrace;
        private DevExpress.XtraEditors.CheckEdit chkTraceResult;
    }
}
