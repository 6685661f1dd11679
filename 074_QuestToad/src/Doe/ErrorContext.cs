using System.Windows.Forms;

namespace Quest.Toad.Doe
{
    /// <summary>
    /// Container to provide a source control for a validation error.
    /// </summary>
    public sealed class ErrorContext
    {
        /// <summary>
        /// Both values are set only in the constructor, so the holder cannot change after creation.
        /// </summary>
        private Control control;
        private object extraContext;

        /// <summary>
        /// The control that reported the error.
        /// </summary>
        public Control Control
        {
            get { return control; }
        }

        /// <summary>
        /// Extra context for the error.
        /// </summary>
        public object ExtraContext
        {
            get { return extraContext; }
        }

        /// <summary>
        /// Create a new instance of <see cref="ErrorContext"/>.
        /// </summary>
        /// <param name="control">The control that reported the error.</param>
        /// <param name="extraContext">Extra context for the error.</param>
        public ErrorContext(Control control, object extraContext)
        {
            // Neither argument is checked, so either property may return null.
            this.control = control;
            this.extraContext = extraContext;
        }
    }
}
