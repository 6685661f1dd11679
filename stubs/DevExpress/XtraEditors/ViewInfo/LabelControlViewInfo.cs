// Stand-in for DevExpress: where a label's text lies.
using System.Drawing;
using DevExpress.Utils.Text;

namespace DevExpress.XtraEditors.ViewInfo
{
    public class LabelControlViewInfo
    {
        readonly LabelControl owner;

        public LabelControlViewInfo(LabelControl owner) { this.owner = owner; }

        internal StringInfo StringInfo => new StringInfo(owner.Text, owner.ClientRectangle);
    }
}
