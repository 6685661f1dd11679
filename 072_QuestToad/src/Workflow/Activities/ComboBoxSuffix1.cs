/*
 * Drop-down editor for choosing a target database suffix. Its item list is kept in step with the
 * shared AutomationSettings.Instance.ArrayOfSuffixes. The list starts empty and is filled from
 * that shared array when the control is entered or an Activity is assigned. The assigned
 * activity's own Suffix property, read by reflection, picks the selection. Setting Suffix adds
 * unknown values to the list, writes the list back to the shared array and selects quietly, while
 * a user selection raises SuffixChanged. The second button opens a bind-variable expression form
 * whose result either replaces the suffix or removes a custom one.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Quest.Toad.Controls;
using Quest.Toad.Util;
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Workflow.ComponentModel;
using Quest.Toad.Automation;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.Workflow.Activities
{
    /// <summary>
    /// Custom ComboBoxEdit provides target database suffix for automation scripts 
    /// </summary>
    public class ComboBoxSuffix1 : ComboBoxEdit
    {
        /// <summary>
        /// Activity whose Suffix property sets the first selection and which is passed to the
        /// expression form; null is allowed.
        /// </summary>
        private Activity activity;
        #region Constructors
        /// <summary>
        /// Create new instance of ComboBoxSuffix1
        /// </summary>
        public ComboBoxSuffix1()
            : base()
        {
            InitializeComponent();
            // Items are left empty here and loaded from the shared suffix array on Enter or when
            // Activity is set.
            this.Properties.Items.Clear();
        }

        protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
        {
            base.OnPaint(pe);
        }
        #endregion Constructors

        #region Public properties functions
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Suffix
        {
            get
            {
                return this.Text;
            }
            set
            {
                // Unknown values, an empty string among them, are appended, and the shared array
                // is rebuilt so it holds them too.
                int index = this.Properties.Items.IndexOf(value);
                if (index == -1)
                {
                    index = this.Properties.Items.Add(value);
                    RebuildArrayOfSuffixes();
                }
                // The handler is detached around the assignment so a set from code does not raise
                // SuffixChanged; callers that need the event raise it themselves.
                this.SelectedIndexChanged -= new EventHandler(cmbEdit_SelectedIndexChanged);
                this.SelectedIndex = index;
                this.SelectedIndexChanged += new EventHandler(cmbEdit_SelectedIndexChanged);
            }
        }
        /// <summary>
        /// Copies the items in list order into a new array that replaces
        /// AutomationSettings.Instance.ArrayOfSuffixes.
        /// </summary>
        private void RebuildArrayOfSuffixes()
        {
            List<string> suffixes = new List<string>();
            foreach (string s in this.Properties.Items)
            {
                suffixes.Add(s);
            }
            AutomationSettings.Instance.ArrayOfSuffixes = suffixes.ToArray();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Activity Activity
        {
            get { return activity; }
            set
            {
                activity = value;
                if (this.Properties.Items.Count == 0)
                    this.Properties.Items.AddRange(AutomationSettings.Instance.ArrayOfSuffixes);
                if (activity != null)
                {
                    // Any activity type with a Suffix property can drive this control; a type
                    // without one gets an empty suffix.
                    System.Reflection.PropertyInfo @field = activity.GetType().GetProperty("Suffix");
                    this.Suffix = @field != null ? (string)@field.GetValue(activity, null) : string.Empty;
                }
                else
                    this.Suffix = string.Empty;
                    
            }
        }
        #endregion Public properties functions
        #region Public events

        /// <summary>
        /// Occurs when Text property of the ComboBoxSuffix changes.
        /// </summary>
        [Description("Occurs when Text property of the ComboBoxSuffix changes.")]
        public event EventHandler SuffixChanged;
        #endregion Public events
        #region Private event handlers
        private void cmbEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // Index 1 is the "(x)=" glyph button, the second one added in InitializeComponent;
            // index 0 is the drop-down arrow.
            if (e.Button.Index == 1) //Parameterize
            {
                string exprValue = null;
                exprValue = BindVariableCheck.GetExprValueFromObject(this.Text);
                string result = BindVarExpressionForm.Execute(activity, exprValue);
                if (!result.Equals(exprValue))
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        // Predefined suffixes are never removed. For a custom one, the selection
                        // stays at the same position, or moves back one if the last item was
                        // removed: removing index 2 of 3 items leaves 2 items and selects index 1.
                        if (Array.IndexOf(BindVariableCheck.PredefinedSuffixes, this.Text) == -1)
                        {
                            int index = SelectedIndex;
                            this.Properties.Items.RemoveAt(index);
                            RebuildArrayOfSuffixes();
                            SelectedIndex = index == this.Properties.Items.Count ? index - 1 : index;
                        }
                    }
                    else
                    {
                        Suffix = result;
                        // The Suffix setter holds back the event, so it is raised here by hand.
                        cmbEdit_SelectedIndexChanged(this, new EventArgs());
                    }
                }
            }
        }
        private void cmbEdit_Enter(object sender, EventArgs e)
        {
            if (this.Properties.Items.Count == 0)
                this.Properties.Items.AddRange(AutomationSettings.Instance.ArrayOfSuffixes);
        }

        private void cmbEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SuffixChanged != null)
            {
                // When Global reports InvokeRequired, the event goes through Global.Invoke instead
                // of being called directly.
                if (Global.InvokeRequired)
                    Global.Invoke(SuffixChanged, new object[] { this, e});
                else
                    SuffixChanged.Invoke(this, e);
            }
        }
        #endregion Private event handlers

        private System.ComponentModel.IContainer components;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DevExpress.Utils.SerializableAppearanceObject customAppearance = new SerializableAppearanceObject();
            customAppearance.Font = new System.Drawing.Font("Arial Narrow", 7F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            customAppearance.Options.UseFont = true;
            customAppearance.Options.UseTextOptions = true;
            customAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;

            this.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new EditorButton(ButtonPredefines.Combo),
                new EditorButton(ButtonPredefines.Glyph, "(x)=", -1, true, true, false, ImageLocation.Default, null, new KeyShortcut(System.Windows.Forms.Keys.None), customAppearance, "", null, null, true)});
            this.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            this.SelectedIndexChanged += new System.EventHandler(cmbEdit_SelectedIndexChanged);
            this.ButtonClick += new ButtonPressedEventHandler(cmbEdit_ButtonClick);
            this.Enter += new System.EventHandler(cmbEdit_Enter);
        }

    }
}
