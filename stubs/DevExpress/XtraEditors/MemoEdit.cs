// Stand-in for DevExpress: a multi-line text editor.
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class MemoEdit : TextEdit
    {
        public MemoEdit()
        {
            Size = new System.Drawing.Size(100, 96);
            // Mono sets a new multi-line text box back to one line when its window is made: lay it out again.
            TextBox.HandleCreated += (s, e) => BeginInvoke(new System.Action(PerformLayout));
        }

        protected override TextBox CreateTextBox() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, AcceptsReturn = true };
        protected override RepositoryItem CreateRepositoryItem() => new RepositoryItemMemoEdit();
        public new RepositoryItemMemoEdit Properties => (RepositoryItemMemoEdit)base.Properties;

        public string[] Lines { get => TextBox.Lines; set => EditValue = string.Join("\r\n", value); }

        protected override void ApplyProperties()
        {
            base.ApplyProperties();
            if (TextBox == null) return;
            TextBox.ScrollBars = Properties.ScrollBars;
            TextBox.WordWrap = Properties.WordWrap;
            TextBox.AcceptsReturn = Properties.AcceptsReturn;
            TextBox.AcceptsTab = Properties.AcceptsTab;
        }
    }
}
