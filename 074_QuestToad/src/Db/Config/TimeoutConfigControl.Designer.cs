namespace Quest.Toad.Db.Config
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using Quest.Toad.Controls;

    sealed partial class TimeoutConfigControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TimeoutConfigControl));
            toadLabel9 = new ToadLabel();
            toadLabel10 = new ToadLabel();
            edOpenTransactions = new ToadSpinEdit();
            toadLabel7 = new ToadLabel();
            toadLabel8 = new ToadLabel();
            edBackgroundQueries = new ToadSpinEdit();
            toadLabel6 = new ToadLabel();
            toadLabel5 = new ToadLabel();
            toadLabel3 = new ToadLabel();
            edCommandTimeout = new ToadSpinEdit();
            toadLabel1 = new ToadLabel();
            edInstancesSearchTimeout = new ToadSpinEdit();
            toadLabel2 = new ToadLabel();
            toadLabel4 = new ToadLabel();
            edConnectionTimeout = new ToadSpinEdit();
            toadLabel11 = new ToadLabel();
            edIdleConnectionTimeout = new ToadSpinEdit();
            toadLabel12 = new ToadLabel();
            ((ISupportInitialize)(edOpenTransactions.Properties)).BeginInit();
            ((ISupportInitialize)(edBackgroundQueries.Properties)).BeginInit();
            ((ISupportInitialize)(edCommandTimeout.Properties)).BeginInit();
            ((ISupportInitialize)(edInstancesSearchTimeout.Properties)).BeginInit();
            ((ISupportInitialize)(edConnectionTimeout.Properties)).BeginInit();
            ((ISupportInitialize)(edIdleConnectionTimeout.Properties)).BeginInit();
            SuspendLayout();
            // 
            // toadLabel9
            // 
            globalImageListManager.SetGlobalImages(toadLabel9, null);
            helpTopicProvider.SetHelpFile(toadLabel9, "");
            helpTopicProvider.SetHelpTopic(toadLabel9, "");
            resources.ApplyResources(toadLabel9, "toadLabel9");
            toadLabel9.Name = "toadLabel9";
            // 
            // toadLabel10
            // 
            globalImageListManager.SetGlobalImages(toadLabel10, null);
            helpTopicProvider.SetHelpFile(toadLabel10, "");
            helpTopicProvider.SetHelpTopic(toadLabel10, "");
            resources.ApplyResources(toadLabel10, "toadLabel10");
            toadLabel10.Name = "toadLabel10";
            // 
            // edOpenTransactions
            // 
            resources.ApplyResources(edOpenTransactions, "edOpenTransactions");
            helpTopicProvider.SetHelpFile(edOpenTransactions, "");
            helpTopicProvider.SetHelpTopic(edOpenTransactions, "");
            edOpenTransactions.Name = "edOpenTransactions";
            edOpenTransactions.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            edOpenTransactions.Properties.IsFloatValue = false;
            edOpenTransactions.Properties.Mask.EditMask = resources.GetString("edOpenTransactions.Properties.Mask.EditMask");
            edOpenTransactions.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("edOpenTransactions.Properties.Mask.MaskType")));
            edOpenTransactions.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            // 
            // toadLabel7
            // 
            globalImageListManager.SetGlobalImages(toadLabel7, null);
            helpTopicProvider.SetHelpFile(toadLabel7, "");
            helpTopicProvider.SetHelpTopic(toadLabel7, "");
            resources.ApplyResources(toadLabel7, "toadLabel7");
            toadLabel7.Name = "toadLabel7";
            // 
            // toadLabel8
            // 
            globalImageListManager.SetGlobalImages(toadLabel8, null);
            helpTopicProvider.SetHelpFile(toadLabel8, "");
            helpTopicProvider.SetHelpTopic(toadLabel8, "");
            resources.ApplyResources(toadLabel8, "toadLabel8");
            toadLabel8.Name = "toadLabel8";
            // 
            // edBackgroundQueries
            // 
            resources.ApplyResources(edBackgroundQueries, "edBackgroundQueries");
            helpTopicProvider.SetHelpFile(edBackgroundQueries, "");
            helpTopicProvider.SetHelpTopic(edBackgroundQueries, "");
            edBackgroundQueries.Name = "edBackgroundQueries";
            edBackgroundQueries.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            edBackgroundQueries.Properties.IsFloatValue = false;
            edBackgroundQueries.Properties.Mask.EditMask = resources.GetString("edBackgroundQueries.Properties.Mask.EditMask");
            edBackgroundQueries.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("edBackgroundQueries.Properties.Mask.MaskType")));
            edBackgroundQueries.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            // 
            // toadLabel6
            // 
            globalImageListManager.SetGlobalImages(toadLabel6, null);
            helpTopicProvider.SetHelpFile(toadLabel6, "");
            helpTopicProvider.SetHelpTopic(toadLabel6, "");
            resources.ApplyResources(toadLabel6, "toadLabel6");
            toadLabel6.Name = "toadLabel6";
            // 
            // toadLabel5
            // 
            globalImageListManager.SetGlobalImages(toadLabel5, null);
            helpTopicProvider.SetHelpFile(toadLabel5, "");
            helpTopicProvider.SetHelpTopic(toadLabel5, "");
            resources.ApplyResources(toadLabel5, "toadLabel5");
            toadLabel5.Name = "toadLabel5";
            // 
            // toadLabel3
            // 
            globalImageListManager.SetGlobalImages(toadLabel3, null);
            helpTopicProvider.SetHelpFile(toadLabel3, "");
            helpTopicProvider.SetHelpTopic(toadLabel3, "");
            resources.ApplyResources(toadLabel3, "toadLabel3");
            toadLabel3.Name = "toadLabel3";
            // 
            // edCommandTimeout
            // 
            resources.ApplyResources(edCommandTimeout, "edCommandTimeout");
            helpTopicProvider.SetHelpFile(edCommandTimeout, "");
            helpTopicProvider.SetHelpTopic(edCommandTimeout, "");
            edCommandTimeout.Name = "edCommandTimeout";
            edCommandTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            edCommandTimeout.Properties.IsFloatValue = false;
            edCommandTimeout.Properties.Mask.EditMask = resources.GetString("edCommandTimeout.Properties.Mask.EditMask");
            edCommandTimeout.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("edCommandTimeout.Properties.Mask.MaskType")));
            edCommandTimeout.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            // 
            // toadLabel1
            // 
            globalImageListManager.SetGlobalImages(toadLabel1, null);
            helpTopicProvider.SetHelpFile(toadLabel1, "");
            helpTopicProvider.SetHelpTopic(toadLabel1, "");
            resources.ApplyResources(toadLabel1, "toadLabel1");
            toadLabel1.Name = "toadLabel1";
            // 
            // edInstancesSearchTimeout
            // 
            resources.ApplyResources(edInstancesSearchTimeout, "edInstancesSearchTimeout");
            helpTopicProvider.SetHelpFile(edInstancesSearchTimeout, "");
            helpTopicProvider.SetHelpTopic(edInstancesSearchTimeout, "");
            edInstancesSearchTimeout.Name = "edInstancesSearchTimeout";
            edInstancesSearchTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            edInstancesSearchTimeout.Properties.IsFloatValue = false;
            edInstancesSearchTimeout.Properties.Mask.EditMask = resources.GetString("edInstancesSearchTimeout.Properties.Mask.EditMask");
            edInstancesSearchTimeout.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("edInstancesSearchTimeout.Properties.Mask.MaskType")));
            edInstancesSearchTimeout.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            edInstancesSearchTimeout.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // toadLabel2
            // 
            globalImageListManager.SetGlobalImages(toadLabel2, null);
            helpTopicProvider.SetHelpFile(toadLabel2, "");
            helpTopicProvider.SetHelpTopic(toadLabel2, "");
            resources.ApplyResources(toadLabel2, "toadLabel2");
            toadLabel2.Name = "toadLabel2";
            // 
            // toadLabel4
            // 
            globalImageListManager.SetGlobalImages(toadLabel4, null);
            helpTopicProvider.SetHelpFile(toadLabel4, "");
            helpTopicProvider.SetHelpTopic(toadLabel4, "");
            resources.ApplyResources(toadLabel4, "toadLabel4");
            toadLabel4.Name = "toadLabel4";
            // 
            // edConnectionTimeout
            // 
            resources.ApplyResources(edConnectionTimeout, "edConnectionTimeout");
            helpTopicProvider.SetHelpFile(edConnectionTimeout, "");
            helpTopicProvider.SetHelpTopic(edConnectionTimeout, "");
            edConnectionTimeout.Name = "edConnectionTimeout";
            edConnectionTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            edConnectionTimeout.Properties.IsFloatValue = false;
            edConnectionTimeout.Properties.Mask.EditMask = resources.GetString("edConnectionTimeout.Properties.Mask.EditMask");
            edConnectionTimeout.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("edConnectionTimeout.Properties.Mask.MaskType")));
            edConnectionTimeout.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            // 
            // toadLabel11
            // 
            globalImageListManager.SetGlobalImages(toadLabel11, null);
            helpTopicProvider.SetHelpFile(toadLabel11, "");
            helpTopicProvider.SetHelpTopic(toadLabel11, "");
            resources.ApplyResources(toadLabel11, "toadLabel11");
            toadLabel11.Name = "toadLabel11";
            // 
            // edIdleConnectionTimeout
            // 
            resources.ApplyResources(edIdleConnectionTimeout, "edIdleConnectionTimeout");
            helpTopicProvider.SetHelpFile(edIdleConnectionTimeout, "");
            helpTopicProvider.SetHelpTopic(edIdleConnectionTimeout, "");
            edIdleConnectionTimeout.Name = "edIdleConnectionTimeout";
            edIdleConnectionTimeout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            edIdleConnectionTimeout.Properties.IsFloatValue = false;
            edIdleConnectionTimeout.Properties.Mask.EditMask = resources.GetString("edIdleConnectionTimeout.Properties.Mask.EditMask");
            edIdleConnectionTimeout.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("edIdleConnectionTimeout.Properties.Mask.MaskType")));
            edIdleConnectionTimeout.Properties.MaxValue = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            // 
            // toadLabel12
            // 
            globalImageListManager.SetGlobalImages(toadLabel12, null);
            helpTopicProvider.SetHelpFile(toadLabel12, "");
            helpTopicProvider.SetHelpTopic(toadLabel12, "");
            resources.ApplyResources(toadLabel12, "toadLabel12");
            toadLabel12.Name = "toadLabel12";
            // 
            // TimeoutConfigControl
            // 
            Controls.Add(toadLabel11);
            Controls.Add(edIdleConnectionTimeout);
            Controls.Add(toadLabel12);
            Controls.Add(toadLabel2);
            Controls.Add(toadLabel4);
            Controls.Add(edConnectionTimeout);
            Controls.Add(toadLabel9);
            Controls.Add(toadLabel10);
            Controls.Add(toadLabel5);
            Controls.Add(edOpenTransactions);
            Controls.Add(edInstancesSearchTimeout);
            Controls.Add(toadLabel7);
            Controls.Add(toadLabel1);
            Controls.Add(toadLabel8);
            Controls.Add(edCommandTimeout);
            Controls.Add(edBackgroundQueries);
            Controls.Add(toadLabel3);
            Controls.Add(toadLabel6);
            helpTopicProvider.SetHelpFile(this, @"Toad.chm");
            helpTopicProvider.SetHelpTopic(this, "79");
            Name = "TimeoutConfigControl";
            ((ISupportInitialize)(edOpenTransactions.Properties)).EndInit();
            ((ISupportInitialize)(edBackgroundQueries.Properties)).EndInit();
            ((ISupportInitialize)(edCommandTimeout.Properties)).EndInit();
            ((ISupportInitialize)(edInstancesSearchTimeout.Properties)).EndInit();
            ((ISupportInitialize)(edConnectionTimeout.Properties)).EndInit();
            ((ISupportInitialize)(edIdleConnectionTimeout.Properties)).EndInit();
            ResumeLayout(false);

        }

        #endregion

        private ToadLabel toadLabel1;
        private ToadSpinEdit edInstancesSearchTimeout;
        private ToadLabel toadLabel3;
        private ToadSpinEdit edCommandTimeout;
        private ToadLabel toadLabel9;
        private ToadLabel toadLabel10;
        private ToadSpinEdit edOpenTransactions;
        private ToadLabel toadLabel7;
        private ToadLabel toadLabel8;
        private ToadSpinEdit edBackgroundQueries;
        private ToadLabel toadLabel6;
        private ToadLabel toadLabel5;
        private ToadLabel toadLabel2;
        private ToadLabel toadLabel4;
        private ToadSpinEdit edConnectionTimeout;
        private ToadLabel toadLabel11;
        private ToadSpinEdit edIdleConnectionTimeout;
        private ToadLabel toadLabel12;
    }
}
