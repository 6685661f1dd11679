// Stand-in for DevExpress: text alignment, wrapping and trimming of an appearance.
using System.Drawing;

namespace DevExpress.Utils
{
    public class TextOptions
    {
        public HorzAlignment HAlignment { get; set; }
        public VertAlignment VAlignment { get; set; }
        public WordWrap WordWrap { get; set; }
        public Trimming Trimming { get; set; }
        public HKeyPrefix HotkeyPrefix { get; set; }

        public void Assign(TextOptions o)
        {
            HAlignment = o.HAlignment; VAlignment = o.VAlignment; WordWrap = o.WordWrap; Trimming = o.Trimming; HotkeyPrefix = o.HotkeyPrefix;
        }

        /// <summary>
        /// HotkeyPrefix never reaches the StringFormat built here, so GDI+ keeps its default of
        /// HotkeyPrefix.None and draws '&amp;' as is, whereas DevExpress maps it onto the format's
        /// HotkeyPrefix.
        /// </summary>
        public StringFormat GetStringFormat()
        {
            var f = new StringFormat();
            f.Alignment = Convert(HAlignment == HorzAlignment.Center ? 1 : HAlignment == HorzAlignment.Far ? 2 : 0);
            f.LineAlignment = Convert(VAlignment == VertAlignment.Top ? 0 : VAlignment == VertAlignment.Bottom ? 2 : 1);
            if (WordWrap != WordWrap.Wrap) f.FormatFlags |= StringFormatFlags.NoWrap;
            f.Trimming = Trimming == Trimming.None ? StringTrimming.None : Trimming == Trimming.Character ? StringTrimming.Character
                : Trimming == Trimming.Word ? StringTrimming.Word : Trimming == Trimming.EllipsisWord ? StringTrimming.EllipsisWord
                : Trimming == Trimming.EllipsisPath ? StringTrimming.EllipsisPath : StringTrimming.EllipsisCharacter;
            return f;
        }

        static StringAlignment Convert(int i) => i == 1 ? StringAlignment.Center : i == 2 ? StringAlignment.Far : StringAlignment.Near;
    }
}
