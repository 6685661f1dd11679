// Stand-in for DevExpress: a filter editor in which the filter is written as criteria text; the text is kept when it parses.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.XtraEditors.Filtering;

namespace DevExpress.XtraEditors
{
    public class FilterControl : BaseControl
    {
        readonly TextBox box = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };
        readonly Label error = new Label { Dock = DockStyle.Bottom, ForeColor = Color.DarkRed, AutoSize = false, Height = 18 };

        public FilterControl()
        {
            Controls.Add(box);
            Controls.Add(error);
            box.TextChanged += (s, e) => { Validate(); FilterChanged?.Invoke(this, EventArgs.Empty); };
        }

        /// <summary>
        /// This is only stored. The library's FilterControl takes its columns from the source
        /// control, but this text box needs none.
        /// </summary>
        public object SourceControl { get; set; }
        public event EventHandler FilterChanged;
        /// <summary>
        /// This event is never raised in this stub, unlike the library's FilterControl, which
        /// raises it before showing an editor for an operand value.
        /// </summary>
        public event ShowValueEditorEventHandler BeforeShowValueEditor;

        public string FilterString { get => box.Text; set => box.Text = value ?? ""; }

        public CriteriaOperator FilterCriteria
        {
            get => IsFilterCriteriaValid ? CriteriaOperator.Parse(box.Text, out OperandValue[] _) : null;
            set => box.Text = ReferenceEquals(value, null) ? "" : value.ToString();
        }

        /// <summary>Whether the text parses as criteria (an empty text does).</summary>
        public bool IsFilterCriteriaValid
        {
            get
            {
                try { CriteriaOperator.Parse(box.Text, out OperandValue[] _); return true; }
                catch (CriteriaParserException) { return false; }
            }
        }

        new void Validate()
        {
            try { CriteriaOperator.Parse(box.Text, out OperandValue[] _); error.Text = ""; }
            catch (CriteriaParserException ex) { error.Text = ex.Message; }
        }
    }
}
