/*
 * Base for automation tour wizard pages. Derived pages set hasErrors and flag fields through the
 * shared ErrorProvider, and reading HasErrors pushes the flag into the hosting wizard's Next
 * button. The hosting tour is found by walking up from the page's children, so the wiring only
 * takes effect inside a WizardPage within a Wizard within an AutomationTour.
 */
using System.Windows.Forms;

namespace Quest.Toad.Automation.AutomationTours.TourControls
{
    public class BaseTourControl : Controls.BaseUserControl
    {
        /// <summary>
        /// Set by derived pages; this class only reads it.
        /// </summary>
        internal bool hasErrors;
        private System.ComponentModel.IContainer components;
        private ErrorProvider errorProvider;

        public BaseTourControl()
        {
            hasErrors = false;
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            // components owns the ErrorProvider, so disposing it here releases the provider too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // BaseTourControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "BaseTourControl";
            this.Size = new System.Drawing.Size(505, 345);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);

        }

        public bool HasErrors
        {
            get
            {
                // Reading this property refreshes the wizard's Next button and task list before
                // returning the flag.
                ValidateInput();
                return hasErrors;
            }
        }

        internal virtual void ValidateInput()
        {
            // Before the control is placed in a tour, nothing is updated.
            if (ParentTour != null && ParentTour.Wizard != null)
            {
                ParentTour.Wizard.NextEnabled = !hasErrors;
                ParentTour.UpdateTasks();
            }
        }

        internal ErrorProvider ErrorProvider
        {
            get { return errorProvider; }
        }

        public AutomationTour ParentTour
        {
            get
            {
                // Each child's Parent is this control, so c.Parent.Parent is this control's own
                // parent; the expected chain is AutomationTour, Wizard, WizardPage, this control.
                foreach (Control c in this.Controls)
                {
                    if (c.Parent != null && c.Parent.Parent != null && c.Parent.Parent is Controls.Wizard.WizardPage)
                    {
                        Controls.Wizard.WizardPage page = c.Parent.Parent as Controls.Wizard.WizardPage;
                        if (page.Parent is Controls.Wizard.Wizard)
                        {
                            Controls.Wizard.Wizard wiz = page.Parent as Controls.Wizard.Wizard;
                            if (wiz.Parent is AutomationTour)
                            {
                                AutomationTour tour = wiz.Parent as AutomationTour;
                                return tour;
                            }
                        }
                    }
                }
                // Also reached when the control has no children, even if it is hosted correctly.
                return null;
            }
        }
    }
}
