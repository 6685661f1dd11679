// Stand-in for DevExpress: a condition of a filter being edited: its property and operation.
using DevExpress.Data.Filtering;

namespace DevExpress.XtraEditors.Filtering
{
    public class ClauseNode
    {
        public ClauseNode(OperandProperty firstOperand) { FirstOperand = firstOperand; }

        public OperandProperty FirstOperand { get; set; }
    }
}
