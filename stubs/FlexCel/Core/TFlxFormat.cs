// Stand-in for TMS FlexCel (FlexCel.Core.TFlxFormat).
namespace FlexCel.Core
{
    /// <summary>A cell's format; only its number format.</summary>
    public class TFlxFormat
    {
        /// <summary>The number format, e.g. "0.00" or "yyyy-mm-dd"; empty for General.</summary>
        public string Format { get; set; }
    }
}
