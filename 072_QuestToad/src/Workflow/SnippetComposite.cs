namespace Quest.Toad.Workflow
{
    /// <summary>
    /// Base class for the snippets of composite activities (if/else, loops, groups): they keep one
    /// snippet per child step besides their own values.
    /// </summary>
    public class SnippetComposite : Snippet
    {
        public SnippetComposite()
        {
        }

        public SnippetComposite(string fileName)
            : base(fileName)
        {
        }
    }
}
