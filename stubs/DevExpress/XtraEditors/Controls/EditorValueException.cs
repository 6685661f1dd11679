// Stand-in for DevExpress: the error of a value an editor refuses.
using System;

namespace DevExpress.XtraEditors.Controls
{
    public class EditorValueException : Exception
    {
        public EditorValueException() { }
        public EditorValueException(string message) : base(message) { }
        public EditorValueException(Exception inner, string message) : base(message, inner) { }

        /// <summary>The error that made the value be refused (this one when there is none).</summary>
        public Exception SourceException => InnerException ?? this;
    }
}
