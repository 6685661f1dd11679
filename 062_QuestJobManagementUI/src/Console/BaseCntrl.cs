/*
 * Base user control that gives derived console controls a shared help hook. Pressing F1 raises
 * HelpRequested, which the designer code routes to OnHelpRequested. That handler asks GetHelpTopic
 * which topic to open through HelpFile.Instance, and ShowHelp opens the same topic when called
 * directly.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using System.IO;

namespace Quest.JobManagement.UI.Console
{
    public class BaseCntrl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public BaseCntrl()
            : base()
        {
            InitializeComponent();
            // Set after InitializeComponent, so it replaces any back color applied from resources.
            this.BackColor = System.Drawing.SystemColors.Control;
        }


        /// <summary>
        /// Derived controls override this to pick the topic that both OnHelpRequested and ShowHelp
        /// open.
        /// </summary>
        protected virtual HelpTopics GetHelpTopic()
        {
            return HelpTopics.Manage_Jobs_Tasks;
        }

        /// <summary>
        /// If HelpFile.Path is null or empty, the event is left unhandled, so default help
        /// processing continues.
        /// </summary>
        protected virtual void OnHelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!string.IsNullOrEmpty(HelpFile.Path))
            {
                HelpFile.Instance.ShowHelp(this.GetHelpTopic());
                hlpevent.Handled = true;
            }
        }

        /// <summary>
        /// Unlike OnHelpRequested, this does not check HelpFile.Path before opening help.
        /// </summary>
        public void ShowHelp()
        {
            HelpFile.Instance.ShowHelp(this.GetHelpTopic());
        }

        #region Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseCntrl));
            this.SuspendLayout();
            // 
            // this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BaseCntrl";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.OnHelpRequested);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
