// Stand-in for DevExpress: a text editor shown as a link; clicking it raises OpenLink and, unless a
// handler handles it, starts the link.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class HyperLinkEdit : ButtonEdit
    {
        public HyperLinkEdit()
        {
            TextBox.Cursor = Cursors.Hand;
            TextBox.Click += (s, e) => { if (Properties.SingleClick) ShowBrowser(); };
            TextBox.DoubleClick += (s, e) => { if (!Properties.SingleClick) ShowBrowser(); };
        }

        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemHyperLinkEdit();
        public new RepositoryItemHyperLinkEdit Properties => (RepositoryItemHyperLinkEdit)base.Properties;

        public event OpenLinkEventHandler OpenLink { add => Properties.OpenLink += value; remove => Properties.OpenLink -= value; }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (TextBox == null) return;
            TextBox.ForeColor = Properties.LinkColor;
            TextBox.Font = new Font(Font, FontStyle.Underline);
        }

        protected override string GetEditText() => string.IsNullOrEmpty(Properties.Caption) ? base.GetEditText() : Properties.Caption;

        /// <summary>Raises OpenLink; starts the link unless a handler handled it.</summary>
        public void ShowBrowser()
        {
            var e = new OpenLinkEventArgs(EditValue);
            Properties.Raise(nameof(OpenLink), this, e);
            if (e.Handled || e.EditValue == null) return;
            var link = e.EditValue.ToString();
            if (link.Length == 0) return;
            try { Process.Start(Properties.StartKey + link); } catch (Exception) { }
        }
    }
}
