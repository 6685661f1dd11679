using System.Windows.Forms;
using Quest.Toad.Controls;
using Quest.Toad.Trl;
using Quest.Toad.TreeList;

namespace Quest.Toad.Doe.Components
{
    /// <summary>
    /// The impact tab of the drop dialog: the objects that depend on the object being dropped,
    /// filled by the provider's controller whenever another object is chosen.
    /// </summary>
    public class DropImpactControl : BaseUserControl
    {
        private readonly DropImpactController controller;
        private readonly ToadTreeList treeList = new ToadTreeList();
        private ITrlDependencies trl;

        public DropImpactControl(DropImpactController controller)
        {
            this.controller = controller;
            treeList.Dock = DockStyle.Fill;
            Controls.Add(treeList);
        }

        /// <summary>The object whose dependents are listed.</summary>
        public ITrlDependencies Trl
        {
            get { return trl; }
            set
            {
                trl = value;
                if (controller != null && value is ITrl)
                    controller.Initialize(treeList, (ITrl)value);
            }
        }
    }
}
