/*
 * Indicator for a numbered batch layer. The number is formatted into the BatchCommonIndicator{0}
 * pattern for both the base indicator's name and LayerKey, so layer 3 yields BatchCommonIndicator3
 * for each.
 */
using ActiproSoftware.SyntaxEditor;

namespace Quest.Toad.Editor.Indicators
{
    public sealed class BatchCommonIndicator : CommonIndicator
    {
        private int layerNumber;
        public static string ActualNameKey = "BatchCommonIndicator{0}";
        
        public BatchCommonIndicator(int LayerNumber)
            : base(string.Format(ActualNameKey, LayerNumber))
        {
            layerNumber = LayerNumber;
        }
        
        public override string LayerKey
        {
            get
            {
                return string.Format(ActualNameKey, layerNumber);
            }
        }        
    }
}
