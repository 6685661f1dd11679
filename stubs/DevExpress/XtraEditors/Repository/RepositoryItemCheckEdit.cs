// Stand-in for DevExpress: the settings of a check box: caption, style, radio group and checked values.
using System;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        string caption = "";
        CheckStyles checkStyle;
        bool allowGrayed;

        public string Caption { get => caption; set { caption = value ?? ""; OnPropertiesChanged(); } }
        public CheckStyles CheckStyle { get => checkStyle; set { checkStyle = value; OnPropertiesChanged(); } }
        public int RadioGroupIndex { get; set; } = -1;
        public bool AllowGrayed { get => allowGrayed; set { allowGrayed = value; OnPropertiesChanged(); } }
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;
        public object ValueGrayed { get; set; }
        public StyleIndeterminate NullStyle { get; set; }
        public HorzAlignment GlyphAlignment { get; set; }
        public bool AutoWidth { get; set; }
        public Image PictureChecked { get; set; }
        public ImageCollection Images { get; set; }

        /// <summary>
        /// None of these three events is raised by the code here, and GetCheckState below maps
        /// values by itself; DevExpress raises QueryCheckStateByValue so handlers can choose the
        /// state for a value.
        /// </summary>
        public event EventHandler CheckedChanged { add => Add(nameof(CheckedChanged), value); remove => Remove(nameof(CheckedChanged), value); }
        public event EventHandler CheckStateChanged { add => Add(nameof(CheckStateChanged), value); remove => Remove(nameof(CheckStateChanged), value); }
        public event QueryCheckStateByValueEventHandler QueryCheckStateByValue { add => Add(nameof(QueryCheckStateByValue), value); remove => Remove(nameof(QueryCheckStateByValue), value); }

        /// <summary>The check state a value stands for.</summary>
        public System.Windows.Forms.CheckState GetCheckState(object value)
        {
            if (Equals(value, ValueChecked) || value is bool b && b) return System.Windows.Forms.CheckState.Checked;
            if (Equals(value, ValueUnchecked) || value is bool) return System.Windows.Forms.CheckState.Unchecked;
            if (value == null || value is DBNull || Equals(value, ValueGrayed))
                return AllowGrayed || NullStyle == StyleIndeterminate.Grayed ? System.Windows.Forms.CheckState.Indeterminate : System.Windows.Forms.CheckState.Unchecked;
            return System.Windows.Forms.CheckState.Unchecked;
        }

        public object GetValue(System.Windows.Forms.CheckState state) =>
            state == System.Windows.Forms.CheckState.Checked ? ValueChecked : state == System.Windows.Forms.CheckState.Unchecked ? ValueUnchecked : ValueGrayed;

        public override string GetDisplayText(FormatInfo format, object editValue) => GetCheckState(editValue).ToString();
    }

    public class QueryCheckStateByValueEventArgs : EventArgs
    {
        public QueryCheckStateByValueEventArgs(object value) { Value = value; }
        public object Value { get; }
        public object CheckState { get; set; }
        public bool Handled { get; set; }
    }

    public delegate void QueryCheckStateByValueEventHandler(object sender, QueryCheckStateByValueEventArgs e);
}
