/*
 * A user control that shows a side list of tasks, one per page of its wizard, each drawn as a
 * read-only check box whose glyph and font reflect that page's state. InitializeTasks must run
 * after Wizard is set: it builds the task list and the check boxes from the wizard's pages.
 * UpdateTasks reads the wizard's current page and its NextEnabled flag into the task flags, then
 * calls DrawTasks to restyle the boxes. ValidateInput writes NextEnabled from the current page's
 * tour controls, so calling it before UpdateTasks feeds the state that gets drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Quest.Toad.Automation.AutomationTours.CommonEventArgs;
using Quest.Toad.Controls.Wizard;
using Quest.Toad.Util;

namespace Quest.Toad.Automation.AutomationTours
{
    public class AutomationTour : Quest.Toad.Controls.BaseUserControl
    {
        private DevExpress.XtraEditors.GroupControl grpSideTasks;
        private DevExpress.XtraEditors.PanelControl panelTasksList;
        private DevExpress.XtraEditors.GroupControl grpRightBorder;
        private DevExpress.XtraEditors.LabelControl lblCompleteTasks;

        public string TourName { get; set; }
        public string TourDescription { get; set; }
        public string RequiredText { get; set; }
        public List<AutomationTourRequirements> RequiredItems { get; set; }

        public List<AutomationTourTask> Tasks { get; set; }

        public void InitializeTasks()
        {
            // Tasks follow the wizard's page order and keep a reference to their page, which
            // UpdateTasks compares by identity.
            this.Tasks= new List<AutomationTourTask>();
            foreach (WizardPage page in this.Wizard.Pages)
            {
                this.Tasks.Add(new AutomationTourTask () { Name = page.PageTitle, IsEnabled = true, IsSelected = false, IsCompleted = false, WizardPage = page });
            }
            // Each box sits 25 pixels below the previous one, starting at y = 40; the third task
            // (i = 2) lands at y = 90.
            int i= 0;
            foreach (AutomationTourTask task  in this.Tasks)
            {
                DevExpress.XtraEditors.CheckEdit checkEdit = new DevExpress.XtraEditors.CheckEdit();
                // The UserDefined style lets DrawTasks swap the PictureChecked glyph. Because
                // Checked stays true, that glyph is the one shown, and ReadOnly keeps the user
                // from toggling it.
                checkEdit.Properties.CheckStyle = DevExpress.XtraEditors.Controls.CheckStyles.UserDefined;
                checkEdit.Checked = true;
                checkEdit.Text = task.Name;
                if (task.IsSelected)
                {
                    checkEdit.Font = new Font(checkEdit.Font, FontStyle.Italic);
                }
                checkEdit.Properties.ReadOnly = true;
                checkEdit.Location = new Point(5, 40+(25*i));
                checkEdit.Width=185;
                this.panelTasksList.Controls.Add(checkEdit);
                i++;
            }

        }

        public virtual Wizard Wizard { get; set; }

        public ITourEventArgs TourEventArgs { get; set; }
        public Image IntroImage { get; set; }

        [DefaultValue(true)]
        public bool TourEnabled { get; set; }

        public AutomationTour()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Each check box is matched to a task by comparing its text with the task name, and the
        /// first match wins. Font and glyph are then chosen by priority: selected, then completed,
        /// then disabled, then errors. Any other task gets a blank 16x16 bitmap, so no glyph shows.
        /// </summary>
        private void DrawTasks()
        {
            foreach (Control control in this.panelTasksList.Controls)
            {
                if (control is DevExpress.XtraEditors.CheckEdit)
                {
                    var eControl = control;
                    AutomationTourTask task = this.Tasks.Where(t => t.Name.Equals(eControl.Text)).FirstOrDefault();
                    if(task!=null)
                    {
                        if (task.IsSelected)
                        {
                            ((DevExpress.XtraEditors.CheckEdit)control).Font = new Font(control.Font, FontStyle.Italic);
                            // A selected task shows one of two glyphs, depending on the completion
                            // flag that UpdateTasks copied from NextEnabled.
                            if (task.IsCompleted)
                            {
                                ((DevExpress.XtraEditors.CheckEdit)control).Properties.PictureChecked = Util.Global.ImageList.Images[19];
                            }
                            else
                            {
                                ((DevExpress.XtraEditors.CheckEdit)control).Properties.PictureChecked = Util.Global.ImageList.Images[20];
                            }

                        }
                        else if (task.IsCompleted)
                        {
                            control.Font = new Font(control.Font, FontStyle.Regular);
                            ((DevExpress.XtraEditors.CheckEdit)control).Properties.PictureChecked = Util.Global.ImageList.Images[15];
                        }
                        else if (!task.IsEnabled)
                        {
                            control.Font = new Font(control.Font, FontStyle.Strikeout);
                            ((DevExpress.XtraEditors.CheckEdit)control).Properties.PictureChecked = Util.Global.ImageList.Images[16];
                        }
                        else if (task.HasErrors)
                        {
                            control.Font = new Font(control.Font, FontStyle.Regular);
                            ((DevExpress.XtraEditors.CheckEdit)control).Properties.PictureChecked = Util.Global.ImageList.Images[20];
                        }
                        else
                        {
                            control.Font = new Font(control.Font, FontStyle.Regular);
                            ((DevExpress.XtraEditors.CheckEdit)control).Properties.PictureChecked = new Bitmap(16,16);

                        }
                    }
                }
            
            }
        }

        /// <summary>
        /// Only the task whose page is the wizard's current page gets completion and error flags,
        /// both taken from NextEnabled. Other tasks update only their selected and enabled flags.
        /// Leaving a page while Next is enabled therefore keeps that task drawn as completed.
        /// </summary>
        public void UpdateTasks()
        {
            foreach (AutomationTourTask task in this.Tasks)
            {
                if (Object.ReferenceEquals(this.Wizard.Page, task.WizardPage))
                {
                    task.IsSelected = true;
                    task.IsCompleted = this.Wizard.NextEnabled;
                    task.HasErrors = !this.Wizard.NextEnabled;
                }
                else
                {
                    task.IsSelected = false;
                    task.IsEnabled = task.WizardPage.Enabled;
                }
            }
            this.DrawTasks();
        }

        /// <summary>
        /// Matches by page title rather than by page reference, returning the first task with that
        /// title, or null if there is none.
        /// </summary>
        private AutomationTourTask CurrentTask
        {
            get
            {
                return this.Tasks.Where(t => t.Name.Equals(this.Wizard.Page.PageTitle)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Each BaseTourControl directly on the current page overwrites NextEnabled with the
        /// inverse of its HasErrors. When there are several, the last one in the Controls
        /// collection decides. Nested controls are not inspected.
        /// </summary>
        public void ValidateInput()
        {
            if (this.CurrentTask != null)
            {
                WizardPage page = CurrentTask.WizardPage;
                foreach (Control control in page.Controls)
                {

                    if (control is Quest.Toad.Automation.AutomationTours.TourControls.BaseTourControl)
                    {
                        this.Wizard.NextEnabled = !((Quest.Toad.Automation.AutomationTours.TourControls.BaseTourControl)control).HasErrors;
                    }
                }
            }
        }

        /// <summary>
        /// The side group, docked left, holds the heading label at the top and the task panel at
        /// the bottom. A 2-pixel group is added before it, so the side group docks leftmost and the
        /// border sits to its right.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpSideTasks = new DevExpress.XtraEditors.GroupControl();
            this.panelTasksList = new DevExpress.XtraEditors.PanelControl();
            this.lblCompleteTasks = new DevExpress.XtraEditors.LabelControl();
            this.grpRightBorder = new DevExpress.XtraEditors.GroupControl();
            ((ISupportInitialize)this.grpSideTasks).BeginInit();
            this.grpSideTasks.SuspendLayout();
            ((ISupportInitialize)this.panelTasksList).BeginInit();
            ((ISupportInitialize)this.grpRightBorder).BeginInit();
            this.SuspendLayout();
            // 
            // grpSideTasks
            // 
            this.grpSideTasks.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.grpSideTasks.Controls.Add(this.panelTasksList);
            this.grpSideTasks.Controls.Add(this.lblCompleteTasks);
            this.grpSideTasks.Dock = DockStyle.Left;
            this.helpTopicProvider.SetHelpFile(this.grpSideTasks, "");
            this.helpTopicProvider.SetHelpTopic(this.grpSideTasks, "");
            this.grpSideTasks.Location = new Point(0, 0);
            this.grpSideTasks.Name = "grpSideTasks";
            this.grpSideTasks.ShowCaption = false;
            this.grpSideTasks.Size = new Size(189, 481);
            this.grpSideTasks.TabIndex = 9;
            // 
            // panelTasksList
            // 
            this.panelTasksList.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelTasksList.Dock = DockStyle.Bottom;
            this.helpTopicProvider.SetHelpFile(this.panelTasksList, "");
            this.helpTopicProvider.SetHelpTopic(this.panelTasksList, "");
            this.panelTasksList.Location = new Point(0, 122);
            this.panelTasksList.Name = "panelTasksList";
            this.panelTasksList.Size = new Size(189, 359);
            this.panelTasksList.TabIndex = 1;
            // 
            // lblCompleteTasks
            // 
            this.lblCompleteTasks.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.lblCompleteTasks.Dock = DockStyle.Top;
            this.helpTopicProvider.SetHelpFile(this.lblCompleteTasks, "");
            this.helpTopicProvider.SetHelpTopic(this.lblCompleteTasks, "");
            this.lblCompleteTasks.Location = new Point(0, 0);
            this.lblCompleteTasks.Name = "lblCompleteTasks";
            this.lblCompleteTasks.Padding = new Padding(5, 15, 5, 15);
            this.lblCompleteTasks.Size = new Size(189, 56);
            this.lblCompleteTasks.TabIndex = 0;
            this.lblCompleteTasks.Text = "Complete the tasks below to setup your script";
            // 
            // grpRightBorder
            // 
            this.grpRightBorder.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.grpRightBorder.Dock = DockStyle.Left;
            this.helpTopicProvider.SetHelpFile(this.grpRightBorder, "");
            this.helpTopicProvider.SetHelpTopic(this.grpRightBorder, "");
            this.grpRightBorder.Location = new Point(189, 0);
            this.grpRightBorder.Name = "grpRightBorder";
            this.grpRightBorder.ShowCaption = false;
            this.grpRightBorder.Size = new Size(2, 481);
            this.grpRightBorder.TabIndex = 10;
            // 
            // AutomationTour
            // 
            this.Controls.Add(this.grpRightBorder);
            this.Controls.Add(this.grpSideTasks);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "AutomationTour";
            this.Size = new Size(694, 481);
            ((ISupportInitialize)this.grpSideTasks).EndInit();
            this.grpSideTasks.ResumeLayout(false);
            ((ISupportInitialize)this.panelTasksList).EndInit();
            ((ISupportInitialize)this.grpRightBorder).EndInit();
            this.ResumeLayout(false);
        }
    }
}
