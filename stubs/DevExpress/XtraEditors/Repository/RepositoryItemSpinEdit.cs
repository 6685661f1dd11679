// Stand-in for DevExpress: the settings of a spin editor: range, step and whether values are fractional.
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        decimal minValue, maxValue;
        bool isFloatValue = true;

        protected override EditorButton CreateDefaultButton() => new EditorButton(ButtonPredefines.SpinUp);

        public RepositoryItemSpinEdit()
        {
            Buttons.Add(new EditorButton(ButtonPredefines.SpinDown));
        }

        /// <summary>The first button a designer gives a spin editor is its spin: the up and down buttons.</summary>
        protected override EditorButton[] DesignerButtons(EditorButton[] added)
        {
            var buttons = new System.Collections.Generic.List<EditorButton> { new EditorButton(ButtonPredefines.SpinUp), new EditorButton(ButtonPredefines.SpinDown) };
            for (int i = 1; i < added.Length; i++) buttons.Add(added[i]);
            return buttons.ToArray();
        }

        public decimal MinValue { get => minValue; set { minValue = value; OnPropertiesChanged(); } }
        public decimal MaxValue { get => maxValue; set { maxValue = value; OnPropertiesChanged(); } }
        public bool IsFloatValue { get => isFloatValue; set { isFloatValue = value; OnPropertiesChanged(); } }
        public decimal Increment { get; set; } = 1;
        public SpinStyles SpinStyle { get; set; }
        public bool UseCtrlIncrement { get; set; }
        public bool AllowNullValue { get; set; }

        /// <summary>The value held within MinValue..MaxValue (no range when both are 0), whole unless IsFloatValue.</summary>
        public decimal Clamp(decimal v)
        {
            if (!isFloatValue) v = decimal.Round(v);
            if (minValue != 0 || maxValue != 0)
            {
                if (v < minValue) v = minValue;
                if (v > maxValue) v = maxValue;
            }
            return v;
        }
    }
}
