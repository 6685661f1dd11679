namespace Quest.Toad.Workflow.UI
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;

    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Design;
    using System.Workflow;

    using Quest.Toad.Util;
    using Quest.Toad.Gui.Dialogs;
    using Quest.Toad.Workflow.Activities;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel.Compiler;
    using Quest.Toad.Automation;
    using System.IO;
    using Quest.Toad.Settings;

    public partial class BaseEntryControl : UserControl
    {
        Activity currentActivity;
        PropertyDescriptorCollection activityProperties;

        public BaseEntryControl()
        {
            InitializeComponent();
            errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
        }

        protected override void Dispose(bool disposing)
        {
            // The validation handler is detached on dispose so the activity does not keep calling
            // into a disposed control.
            if (this.currentActivity is IValidationErrors)
            {
                ((IValidationErrors)this.currentActivity).ValErrors -=
                    new ValidateErrors(this.UpdateValidationErrors);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Get/Set the Activity object.
        /// </summary>
        public Activity CurrentActivity
        {
            get { return this.currentActivity; }
            set
            {
                // Setting null keeps the previous property collection and does not detach from the
                // previous activity's ValErrors.
                this.currentActivity = value;

                if (this.currentActivity != null)
                {
                    this.activityProperties = TypeDescriptor.GetProperties(this.currentActivity);

                    // Values are loaded before the error handler is attached, so loading does not
                    // trigger error updates in this control.
                    this.LoadActivityValues();

                    // Each assignment of the same activity attaches another handler, while Dispose
                    // removes only one.
                    if (this.currentActivity is IValidationErrors)
                    {
                        ((IValidationErrors)this.currentActivity).ValErrors +=
                            new ValidateErrors(this.UpdateValidationErrors);
                    }
                }
            }
        }

        /// <summary>
        /// An entry control inside another (the SQL box of a step's panel) has its size in the outer
        /// designer's units: it scales with the outer one's font as .NET does. Mono moved it only,
        /// and the SQL editor shrank to nothing.
        /// </summary>
        protected override void ScaleControl(System.Drawing.SizeF factor, BoundsSpecified specified)
        {
            base.ScaleControl(factor, specified | BoundsSpecified.Size);
        }

        /// <summary>
        /// Get the current PropertyDescriptorCollection.
        /// </summary>
        public PropertyDescriptorCollection ActivityProperties
        {
            get { return this.activityProperties; }
        }

        internal PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            // Returns null when no property has that name; the search is case-sensitive and needs
            // CurrentActivity set first.
            return this.ActivityProperties.Find(propertyName, false);
        }

        /// <summary>
        /// Controls will implement this method to pull values from the activity
        /// and place values in their UIElements.
        /// </summary>
        public virtual void LoadActivityValues()
        {
        }

        /// <summary>
        /// Controls will implement this method to display any and all activity errors.
        /// </summary>
        public virtual void UpdateValidationErrors(ValidationErrorCollection errors)
        {

        }

        public void SetControlErrors(List<string> errors, Control ctrl)
        {
            StringBuilder sb = new System.Text.StringBuilder();
            foreach (string s in errors)
            {
                // Each message is followed by a blank line; an empty list clears the control's
                // error icon.
                sb.Append(s + Environment.NewLine + Environment.NewLine);
            }
            errorProvider.SetError(ctrl, sb.ToString());
        }
        public void UpdateActivity()
        {
            AutomationForm.RefreshPropertyGrid(this.currentActivity);
            AutomationForm.ValidateCurrentActivity();
            AutomationForm.FileIsModified = true;
        }

        public void UpdateActivity(MemberDescriptor member, object newValue)
        {
            ((PropertyDescriptor)member).SetValue(this.currentActivity, newValue);

            AutomationForm.RefreshPropertyGrid(this.currentActivity);
            AutomationForm.ValidateCurrentActivity();
            AutomationForm.FileIsModified = true;
        }

        public void UpdateActivity(object component,MemberDescriptor member, object newValue)
        {
             ((PropertyDescriptor)member).SetValue(component, newValue);
            // The change is signalled for an arbitrary component, but the grid is refreshed and
            // validated for the current activity.
            AutomationForm.SignalPropertyChange(component, member, null, newValue);
            AutomationForm.RefreshPropertyGrid(this.currentActivity);
            AutomationForm.ValidateCurrentActivity();
            AutomationForm.FileIsModified = true;
        }

        internal static bool UpdateTextEditControl(object obj, string propValue)
        {
            DevExpress.XtraEditors.TextEdit Caller = obj as DevExpress.XtraEditors.TextEdit;

            if (Caller == null)
                return false;

            // A caret at position 0 in non-empty text is treated as the end of the text, so the
            // caret is kept at the end after rewriting.
            int selectionStart = !string.IsNullOrEmpty(Caller.Text) && Caller.SelectionStart == 0 ? Caller.Text.Length : Caller.SelectionStart;            
            string text = Caller.Text.Trim();

            // Returns false without touching the control when the trimmed text already equals the
            // property value.
            if (text.Equals(propValue))
                return false;

            if (!string.IsNullOrEmpty(text))
            {
                string tmpSelectedFile;
                // A bare file name with no folder is resolved against the last open folder, or the
                // project directory when that is empty, before being made relative.
                if (Path.GetFileName(text).Equals(text))
                {
                    string load_path = string.IsNullOrEmpty(Quest.Toad.Automation.AutomationSettings.Instance.LastFileOpenPath) ? 
                        AnalystSettings.Instance.ProjectManagerDirectory : AutomationSettings.Instance.LastFileOpenPath;

                    tmpSelectedFile = Path.Combine(load_path, text);
                    tmpSelectedFile = ToadFile.GenerateRelativePath(tmpSelectedFile);
                }
                else
                    tmpSelectedFile = ToadFile.GenerateRelativePath(text);

                // When the path changed length, the caret moves by where the original text sits
                // inside the new path. A path that no longer holds the text (an absolute one being
                // typed, made relative) is kept as typed; the script stores it relative on save.
                if (text.Length != tmpSelectedFile.Length && tmpSelectedFile.LastIndexOf(text) >= 0)
                {
                    selectionStart = selectionStart + tmpSelectedFile.LastIndexOf(text);
                    text = tmpSelectedFile;
                }
            }

            Caller.Text = Caller.ToolTip = text;
            Caller.SelectionStart = selectionStart;
            Caller.SelectionLength = 0;

            return true;
        }
    }
}
