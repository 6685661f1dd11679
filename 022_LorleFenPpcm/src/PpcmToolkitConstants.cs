namespace LorleFen.Ppcm
{
    /// <summary>
    /// Constants associated with the PPCM Toolkit
    /// </summary>
    public class PpcmToolkitConstants
    {
        /// <summary>
        /// This is the message displayed if a singular matrix error is encountered.  A singular matrix error
        /// will occur when the gradient matrix (used for regression) becomes singular, or close to it.
        /// </summary>
        public const string SingularMatrixError = "****** SINGULAR MATRIX ERROR ******";
    }
}
