// Stand-in for DevExpress: a button of a data navigator (first, previous, append, remove...).
using System;

namespace DevExpress.XtraEditors
{
    public class NavigatorButton
    {
        bool enabled = true, visible = true;
        string hint;

        public NavigatorButton(NavigatorButtonType type) { ButtonType = type; }

        public NavigatorButtonType ButtonType { get; }
        public string Hint { get => hint; set { hint = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool Enabled { get => enabled; set { enabled = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public bool Visible { get => visible; set { visible = value; Changed?.Invoke(this, EventArgs.Empty); } }
        public int ImageIndex { get; set; } = -1;
        public object Tag { get; set; }

        internal event EventHandler Changed;
    }
}
