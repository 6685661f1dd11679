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
