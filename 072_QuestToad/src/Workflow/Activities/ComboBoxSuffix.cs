/*
 * Wraps a DevExpress combo box that lets the user pick or build a suffix string for a workflow
 * activity, and keeps its item list in step with AutomationSettings.Instance.ArrayOfSuffixes. The
 * list is filled from that shared array only when it is empty, either when an activity is assigned
 * or when the editor gains focus, and every addition or removal writes the whole list back.
 * Assigning Activity reads the activity's Suffix property by reflection and selects it. The second
 * editor button opens an expression form whose result either replaces the selected item or removes
 * it. User selection changes surface as SuffixChanged, which is marshalled to the UI thread when
 * needed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors;
using Quest.Toad.Map;
using System.Reflection;
using Quest.Toad.Publishing;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.Util;
using Quest.Toad.Automation;

namespace Quest.Toad.Workflow.Activities
{
    public partial class ComboBoxSuffix : UserControl
    {
        public ComboBoxSuffix()
            : base()
        {
            InitializeComponent();
            // Starting empty is what the Count == 0 checks in the Activity setter and
            // cmbEdit_Enter rely on to load the shared suffixes.
            this.cmbEdit.Properties.Items.Clear();
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Suffix
        {
            get
            {
                // Returns the editor text, not the selected item object.
                return cmbEdit.Text;
            }
            set
            {
                // A value not yet listed is appended and selected directly, because Items.Add
                // returns the new index; the shared array is then rebuilt so the settings include
                // the new suffix.
                int rowindex = this.cmbEdit.Properties.Items.IndexOf(value);
                if (rowindex == -1)
                {
                    rowindex = this.cmbEdit.Properties.Items.Add(value);
                    RebuildArrayOfSuffixes();
                }
                // Detaching the handler around the index change keeps a programmatic assignment
                // from raising SuffixChanged; the expression-button path raises it by hand
                // afterwards.
                this.cmbEdit.SelectedIndexChanged -= new EventHandler(cmbEdit_SelectedIndexChanged);
                this.cmbEdit.SelectedIndex = rowindex;
                this.cmbEdit.SelectedIndexChanged += new EventHandler(cmbEdit_SelectedIndexChanged);
            }
        }

        /// <summary>
        /// Copies all current items, in order, into a new array that replaces
        /// AutomationSettings.Instance.ArrayOfSuffixes.
        /// </summary>
        private void RebuildArrayOfSuffixes()
        {
            List<String> resultList = new List<string>();
            foreach (String item in this.cmbEdit.Properties.Items)
            {
                resultList.Add(item);
            }
            AutomationSettings.Instance.ArrayOfSuffixes = resultList.ToArray();
        }

        private System.Workflow.ComponentModel.Activity activity = null;

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Workflow.ComponentModel.Activity Activity
        {
            get
            {
                return this.activity;
            }
            set
            {
                this.activity = value;
                // Only an empty list is loaded, so reassigning an activity does not duplicate the
                // suffixes.
                if (this.cmbEdit.Properties.Items.Count == 0)
                {
                    this.cmbEdit.Properties.Items.AddRange(AutomationSettings.Instance.ArrayOfSuffixes);
                }
                if (this.activity != null)
                {
                    // The property is looked up by name, so any activity type with a Suffix
                    // property works; a type without one falls back to the empty string, which the
                    // Suffix setter adds as an item if it is not already listed.
                    PropertyInfo suffixProperty = this.activity.GetType().GetProperty("Suffix");
                    Suffix = suffixProperty != null ? (String)suffixProperty.GetValue(this.activity, null) : String.Empty;
                }
                else
                {
                    Suffix = String.Empty;
                }
            }
        }

        [Description("Occurs when Text property of the ComboBoxSuffix changes.")]
        public event EventHandler SuffixChanged;

        private void cmbEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int alg;
            switch (e.Button.Index)
            {
                // Index 1 is the second button added in InitializeComponent, the "(x)=" glyph;
                // index 0, the drop-down arrow, falls to default and does nothing here.
                case 1: // clicked Expression button
                    string value = BindVariableCheck.GetExprValueFromObject(cmbEdit.Text);

                    string result = BindVarExpressionForm.Execute(this.activity, value);
                    // Nothing changes when the form returns the same expression.
                    if (!result.Equals(value))
                    {
                        if (String.IsNullOrEmpty(result))
                        {
                            // An emptied expression removes the selected item, unless its text is
                            // one of the predefined suffixes; those always stay in the list.
                            if (Array.IndexOf(BindVariableCheck.PredefinedSuffixes, cmbEdit.Text) == -1)
                            {
                                alg = this.cmbEdit.SelectedIndex;
                                this.cmbEdit.Properties.Items.RemoveAt(alg);
                                RebuildArrayOfSuffixes();
                                // Keeps the same position after removal and steps back one when
                                // the last item was removed: with three items and index 2 removed,
                                // Count becomes 2, so index 1 is selected.
                                this.cmbEdit.SelectedIndex = alg == this.cmbEdit.Properties.Items.Count ? alg - 1 : alg;
                            }
                        }
                        else
                        {
                            Suffix = result;
                            // Raised by hand because the Suffix setter suppresses
                            // SelectedIndexChanged.
                            cmbEdit_SelectedIndexChanged(this.cmbEdit, new EventArgs());
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void cmbEdit_Enter(object sender, EventArgs e)
        {
            if (this.cmbEdit.Properties.Items.Count == 0)
            {
                this.cmbEdit.Properties.Items.AddRange(AutomationSettings.Instance.ArrayOfSuffixes);
            }
        }

        private void cmbEdit_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SuffixChanged != null)
            {
                // Goes through Global.Invoke when called off the UI thread, so subscribers run on
                // that thread.
                if (Global.InvokeRequired)
                {
                    Global.Invoke(SuffixChanged, new Object[] { this, e });
                }
                else
                {
                    SuffixChanged(this, e);
                }
            }
        }
    }
}
