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
            // Only the text is copied here, so an Image set on a setup item is dropped, while
            // DevExpress shows it.
            if (!string.IsNullOrEmpty(args.Title.Text)) Items.Add(new ToolTipTitleItem { Text = args.Title.Text });
            if (!string.IsNullOrEmpty(args.Contents.Text)) Items.Add(new ToolTipItem { Text = args.Contents.Text });
            if (!string.IsNullOrEmpty(args.Footer.Text)) Items.Add(new ToolTipItem { Text = args.Footer.Text });
        }

        public override string ToString() => string.Join(Environment.NewLine, Items.ConvertAll(i => i.Text));
        public void Dispose() { }
    }
}
