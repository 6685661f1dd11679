// Stand-in for DevExpress: a run of text of one style in laid-out text.
namespace DevExpress.Utils.Text.Internal
{
    public class StringBlock
    {
        public StringBlock(string text) { Text = text; }

        public string Text { get; set; }
    }
}
