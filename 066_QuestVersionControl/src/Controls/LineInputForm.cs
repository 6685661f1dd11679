/*
 * Modal one-line text prompt, optionally masked for passwords, that can only be created through
 * its static Show and ShowPassword methods. Every public overload funnels into the private Show,
 * which fills in the label, caption and default text and adds a Help button when a help context is
 * given. It returns the entered text on OK and null otherwise. When the prompt text makes the
 * label taller than its designed height, the edit box and the form are pushed down by the same
 * amount.
 */
namespace Quest.VersionControl.Controls
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Quest.VersionControl.Common;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    public sealed class LineInputForm : VersionControlDialogForm
    {
        /// <summary>
        /// Label height right after InitializeComponent; label_Resize measures growth against this
        /// value.
        /// </summary>
        private int originalLabelHeight;
        private ButtonPanelControl buttonPanelControl1;
        private TextEdit textEdit;
        private LabelControl label;
        private System.ComponentModel.Container components;

        /// <summary>
        /// OK sets the result and closes the form; this is the only path that makes Show return the
        /// text.
        /// </summary>
        private void buttonPanelControl1_OkButtonClicked(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void textEdit_EditValueChanged(object sender, EventArgs e)
        {
            // Any edit clears a validation message shown on the box.
            this.textEdit.ErrorText = String.Empty;
        }

        private void buttonPanelControl1_HelpButtonClicked(object sender, EventArgs e)
        {
            // Help requests go through the standard HelpRequested path with an empty point.
            this.OnHelpRequested(new HelpEventArgs(new Point()));
        }

        /// <summary>
        /// Private, so callers must go through the static Show methods.
        /// </summary>
        private LineInputForm()
        {
            InitializeComponent();
            this.originalLabelHeight = this.label.Height;
        }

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

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resourceManager = new System.ComponentModel.ComponentResourceManager(typeof(LineInputForm));
            this.buttonPanelControl1 = new ButtonPanelControl();
            this.textEdit = new TextEdit();
            this.label = new LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl1.ButtonType = ButtonPanelType.OkCancel;
            this.buttonPanelControl1.DefaultResult = DialogResult.OK;
            resourceManager.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            this.buttonPanelControl1.OKButtonClick += new EventHandler(this.buttonPanelControl1_OkButtonClicked);
            this.buttonPanelControl1.HelpButtonClick += new EventHandler(this.buttonPanelControl1_HelpButtonClicked);
            // 
            // textEdit
            // 
            resourceManager.ApplyResources(this.textEdit, "textEdit");
            this.textEdit.Name = "textEdit";
            this.textEdit.EditValueChanged += new EventHandler(this.textEdit_EditValueChanged);
            // 
            // label
            // 
            resourceManager.ApplyResources(this.label, "label");
            this.label.Name = "label";
            this.label.Resize += new EventHandler(this.label_Resize);
            // 
            // LineInputForm
            // 
            resourceManager.ApplyResources(this, "$this");
            this.Controls.Add(this.label);
            this.Controls.Add(this.textEdit);
            this.Controls.Add(this.buttonPanelControl1);
            this.Name = "LineInputForm";
            ((System.ComponentModel.ISupportInitialize)(this.textEdit.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public static string Show(string caption, string text, string defaultValue)
        {
            return Show(caption, text, defaultValue, null, null);
        }

        public static string ShowPassword(string caption, string text, string defaultValue)
        {
            return Show(caption, text, defaultValue, null, null, true);
        }

        public static string ShowPassword(string caption, string text, string defaultValue, string helpContext, string helpFile)
        {
            return Show(caption, text, defaultValue, helpContext, helpFile, true);
        }

        public static string Show(string caption, string text, string defaultValue, string helpContext, string helpFile)
        {
            return Show(caption, text, defaultValue, helpContext, helpFile, false);
        }

        private static string Show(string caption, string text, string defaultValue, string helpContext, string helpFile, bool password)
        {
            using (LineInputForm form = new LineInputForm())
            {
                form.textEdit.Text = defaultValue;
                if (password)
                {
                    form.textEdit.Properties.PasswordChar = '●';
                }
                form.label.Text = text;
                form.Text = caption;

                Util.SetHelpTopic(form, helpFile, helpContext);

                // Only helpContext decides whether there is a Help button; a help file without a
                // context adds none.
                if (!String.IsNullOrEmpty(helpContext))
                {
                    form.buttonPanelControl1.ButtonType = ButtonPanelType.OkCancelHelp;
                }
                
                // Cancelling or closing the window returns null, while OK can return an empty
                // string, so callers can tell the two apart.
                if (form.ShowDialog() == DialogResult.OK)
                {
                    return form.textEdit.Text;
                }
            }
            return null;
        }

        private void label_Resize(object sender, EventArgs e)
        {
            LabelControl control = (LabelControl)sender;
            // Only growth is handled: e.g. a label designed at 13 pixels that wraps to 39 gives
            // 26, so the edit box moves down 26 and the form grows by 26; a shorter label leaves
            // the layout as designed.
            int difference = control.Height - this.originalLabelHeight;
            if (difference > 0)
            {
                this.textEdit.Top = this.textEdit.Top + difference;
                Height += difference;
            }
        }
    }
}
