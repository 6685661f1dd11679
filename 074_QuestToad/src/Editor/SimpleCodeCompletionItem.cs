/*
 * Holds the caption and image index of one code-completion entry; the index stays -1 unless the
 * two-argument constructor or the setter supplies one.
 */
namespace Quest.Toad.Editor
{
    public sealed class SimpleCodeCompletionItem
    {
        private string caption;

        public string Caption
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }

        private int imageIndex = -1;

        public int ImageIndex
        {
            get
            {
                return imageIndex;
            }
            set
            {
                imageIndex = value;
            }
        }

        public SimpleCodeCompletionItem(string caption)
        {
            // The caption is stored as given, including null.
            this.caption = caption;
        }

        public SimpleCodeCompletionItem(string caption, int imageIndex)
        {
            this.caption = caption;
            this.imageIndex = imageIndex;
        }

    }
}
