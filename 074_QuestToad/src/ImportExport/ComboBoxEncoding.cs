/*
 * Wraps an Encoding so a drop-down lists it by its EncodingName, while the selected item still
 * carries the Encoding itself.
 */
using System.Text;

namespace Quest.Toad.ImportExport
{
    /// <summary>An encoding in a drop-down, shown by its name.</summary>
    public sealed class ComboBoxEncoding
    {
        private readonly Encoding encoding;

        public ComboBoxEncoding(Encoding encoding)
        {
            this.encoding = encoding;
        }

        public Encoding Encoding
        {
            get { return encoding; }
        }

        public override string ToString()
        {
            // The constructor accepts null, but a null encoding makes this throw.
            return encoding.EncodingName;
        }
    }
}
