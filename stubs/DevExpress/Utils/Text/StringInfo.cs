// Stand-in for DevExpress: the laid-out text of a label: its blocks and where each lies.
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils.Text.Internal;

namespace DevExpress.Utils.Text
{
    public class StringInfo
    {
        public StringInfo(string text, Rectangle bounds)
        {
            Blocks = new List<StringBlock> { new StringBlock(text ?? "") };
            BlocksBounds = new List<Rectangle> { bounds };
        }

        internal List<StringBlock> Blocks { get; }
        internal List<Rectangle> BlocksBounds { get; }
        public Rectangle Bounds => BlocksBounds[0];
    }
}
