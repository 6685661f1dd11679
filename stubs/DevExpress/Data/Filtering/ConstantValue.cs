// Stand-in for DevExpress: a constant value in a criterion.
using System;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public class ConstantValue : OperandValue
    {
        public ConstantValue() { }
        public ConstantValue(object value) : base(value) { }
    }
}
