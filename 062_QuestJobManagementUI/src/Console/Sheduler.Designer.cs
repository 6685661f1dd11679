namespace Quest.JobManagement.UI.Console
{
    partial class Sheduler
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sheduler));
            this.dateNavigator1 = new DevExpress.XtraScheduler.DateNavigator();
            ((System.ComponentModel.ISupportInitialize)(this.dateNavigator1)).BeginInit();
            this.SuspendLayout();
            // 
            // dateNavigator1
            // 
            this.dateNavigator1.AppearanceHeader.BackColor = System.Drawing.Color.FromArgb(216, 213, 206);
            this.dateNavigator1.AppearanceHeader.Options.UseBackColor = true;
            this.dateNavigator1.BoldAppointmentDates = false;
            this.dateNavigator1.CausesValidation = false;
            resources.ApplyResources(this.dateNavigator1, "dateNavigator1");
            this.dateNavigator1.Name = "dateNavigator1";
            this.dateNavigator1.ShowWeekNumbers = false;
            this.dateNavigator1.View = DevExpress.XtraEditors.Controls.DateEditCalendarViewType.MonthInfo;
            this.dateNavigator1.CustomDrawDayNumberCell += new DevExpress.XtraEditors.Calendar.CustomDrawDayNumberCellEventHandler(this.dateNavigator1_CustomDrawDayNumberCell);
            // 
            // Sheduler
            // 
            this.Appearance.BackColor = System.Drawing.SystemColors.Control;
            this.Appearance.Options.UseBackColor = true;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dateNavigator1);
            this.Name = "Sheduler";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.Sheduler_HelpRequested);
            this.SizeChanged += new System.EventHandler(this.Sheduler_SizeChanged);
            ((System.ComponentModel.ISupportInitialize)(this.dateNavigator1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraScheduler.DateNavigator dateNavigator1;
    }
}
