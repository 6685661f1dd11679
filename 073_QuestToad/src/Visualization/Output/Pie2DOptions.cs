namespace Quest.Toad.Visualization.Output
{
    using System;
    using System.Runtime.Serialization;
    using Quest.Toad.GlobalizedProperties;

    /// <summary>
    /// Pie chart settings add the legend switch to the XY settings.
    /// </summary>
    [Serializable]
    internal class Pie2DOptions : XYDiagramOptions
    {
        private bool legend = true;

        [GlobalizedCategory("Chart")]
        [PropertyChange(true)]
        [GlobalizedName("Legend")]
        public bool Legend
        {
            get { return legend; }
            set { legend = value; }
        }

        public Pie2DOptions()
        {
        }

        /// <summary>
        /// The legend switch is restored by the base serializer.
        /// </summary>
        public Pie2DOptions(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
