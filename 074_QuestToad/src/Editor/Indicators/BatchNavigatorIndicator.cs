namespace Quest.Toad.Editor.Indicators
{
    public sealed class BatchNavigatorIndicator : NavigatorIndicator
    {
        /// <summary>
        /// Format string for both the base name and LayerKey. {0} is the layer number, so layer 3
        /// gives "BatchNavigatorIndicator3".
        /// </summary>
        public static string ActualNameKey = "BatchNavigatorIndicator{0}";

        private int layerNumber;

        /// <summary>
        /// Initializes a new instance of the <see cref="BatchNavigatorIndicator" /> class.
        /// </summary>
        public BatchNavigatorIndicator(int LayerNumber) : base(string.Format(BatchNavigatorIndicator.ActualNameKey, LayerNumber))
        {
            this.layerNumber = LayerNumber;
        }

        /// <summary>
        /// layer key
        /// </summary>
        public override string LayerKey
        {
            // Built from the same format as the base name, so the key always matches the name
            // passed to the base constructor.
            get { return string.Format(ActualNameKey, this.layerNumber); }
        }
    }
}
