// Stand-in for DevExpress: the settings of a hyperlink editor.
using System.Drawing;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemHyperLinkEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemHyperLinkEdit() { Buttons.Clear(); }

        public string Caption { get; set; }
        public Color LinkColor { get; set; } = Color.Blue;
        public bool SingleClick { get; set; } = true;
        public string StartKey { get; set; }
        public Image Image { get; set; }
        public ImageAlignToText ImageAlignment { get; set; }

        public event OpenLinkEventHandler OpenLink { add => Add(nameof(OpenLink), value); remove => Remove(nameof(OpenLink), value); }
    }
}
