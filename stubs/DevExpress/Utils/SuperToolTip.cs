// Stand-in for DevExpress: a tool tip of a title and contents, shown as plain text.
using System;
using System.Collections.Generic;

namespace DevExpress.Utils
{
    public class SuperToolTip : IDisposable
    {
        public List<ToolTipItem> Items { get; } = new List<ToolTipItem>();
        public bool IsEmpty => Items.Count == 0;

        public void Setup(SuperToolTipSetupArgs args)
        {
            Items.Clear();
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.Add(new ToolTipTitleItem { Text = args.Title.Text });
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(new ToolTipItem { Text = args.Contents.Text });
            if (!string.IsNullOrEmpty(args.Footer.Text)) Items.Add(new ToolTipItem { Text = args.Footer.Text });
        }

        public override string ToString() => string.Join(Environment.NewLine, Items.ConvertAll(i => i.Text));
        public void Dispose() { }
    }

    public class ToolTipItem
    {
        public string Text { get; set; }
        public System.Drawing.Image Image { get; set; }
    }

    public class ToolTipTitleItem : ToolTipItem { }

    public class SuperToolTipSetupArgs
    {
        public ToolTipItem Title { get; } = new ToolTipTitleItem();
        public ToolTipItem Contents { get; } = new ToolTipItem();
        public ToolTipItem Footer { get; } = new ToolTipItem();
    }
}
