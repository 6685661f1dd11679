using System.Windows.Forms;

namespace Quest.Toad.Gui.Confirmations
{
    /// <summary>
    /// Extra content shown below the confirmation text: a control or a further message.
    /// </summary>
    public class ConfExtra : ConfParam
    {
        private Control control;
        private string message;

        public Control Control
        {
            get { return control; }
        }

        public string Message
        {
            get { return message; }
        }

        public ConfExtra(Control control)
        {
            this.control = control;
        }

        public ConfExtra(string message)
        {
            this.message = message;
        }
    }
}
