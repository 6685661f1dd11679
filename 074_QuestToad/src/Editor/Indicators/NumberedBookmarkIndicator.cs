/*
 * Line indicator for a numbered bookmark, keyed by NameKey formatted with its number; for example,
 * number 3 gives the key "Bookmark3".
 */
#pragma warning disable 1591

using System;

using ActiproSoftware.SyntaxEditor;
using System.Windows.Forms;
using System.Drawing;

namespace Quest.Toad.Editor.Indicators
{
    public sealed class NumberedBookmarkIndicator : LineIndicator, IIndicatorKey
    {
        private int number;

        public static string NameKey = "Bookmark{0}";

        private static int displayPriority = 100;

        public NumberedBookmarkIndicator(int number)
            : base(String.Format(NameKey, number.ToString()), displayPriority)
        {
            this.number = number;
        }

        public int Number
        {
            get { return number; }
        }

        /// <summary>
        /// The glyph is the gutter image at the index equal to the number, so each bookmark number
        /// needs a matching image in that list.
        /// </summary>
        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            GutterImageList.Images.Draw(e.Graphics, bounds.X, bounds.Y, number);
        }

        public override bool HasFontChange
        {
            get { return false; }
        }

        public override bool HasGlyph
        {
            get { return true; }
        }

        /// <summary>
        /// Every numbered bookmark shares the layer key "Bookmark", whatever its number.
        /// </summary>
        public string LayerKey
        {
            get
            {
                return "Bookmark";
            }
        }
    }
}
