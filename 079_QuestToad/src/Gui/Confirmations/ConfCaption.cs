/*
 * Carries one caption string as a ConfParam, set once in the constructor and exposed read-only.
 */
namespace Quest.Toad.Gui.Confirmations
{
    public class ConfCaption : ConfParam
    {
        private string caption;

        public string Caption
        {
            get { return caption; }
        }

        public ConfCaption(string caption)
        {
            this.caption = caption;
        }
    }
}
