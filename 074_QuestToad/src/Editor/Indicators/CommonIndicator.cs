/*
 * Span indicator that changes neither font nor glyph and exposes a layer key built from NameKey
 * and a layer number.
 */
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
    public class CommonIndicator : SpanIndicator , IIndicatorKey
    {
        public static string NameKey = "CommonIndicator{0}";
        private int layerNumber;
        /// <summary>
        /// Uses the unformatted NameKey as the name and leaves layerNumber at 0, so LayerKey reads
        /// CommonIndicator0.
        /// </summary>
        public CommonIndicator()
            : base(NameKey)
        {
        }

        public CommonIndicator(int LayerNumber)
            : base(string.Format(NameKey, LayerNumber))
        {
            layerNumber = LayerNumber;
        }

        /// <summary>
        /// Takes a ready-made name while layerNumber stays 0, so LayerKey here does not follow the
        /// given name.
        /// </summary>
        public CommonIndicator(string name)
            : base(name)
        {
        }

        #region IndicatorBase Members

        public override bool HasFontChange
        {
            get { return false; }
        }

        public override bool HasGlyph
        {
            get { return false; }
        }
        #endregion
        #region IIndicatorKey Members

        public virtual string LayerKey
        {
            get
            {
                return string.Format(NameKey , layerNumber);
            }
        }
        #endregion
    }
}
