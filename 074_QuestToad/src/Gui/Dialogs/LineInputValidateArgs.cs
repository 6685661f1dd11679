using System;

namespace Quest.Toad.Gui.Dialogs
{
    /// <summary>
    /// The text entered in a line input dialog; a validator sets ErrorText to refuse it.
    /// </summary>
    public class LineInputValidateArgs : EventArgs
    {
        private readonly string text;
        private string errorText;

        public LineInputValidateArgs(string text)
        {
            this.text = text;
        }

        public string Text
        {
            get { return text; }
        }

        /// <summary>Null while the text is accepted.</summary>
        public string ErrorText
        {
            get { return errorText; }
            set { errorText = value; }
        }
    }
}
