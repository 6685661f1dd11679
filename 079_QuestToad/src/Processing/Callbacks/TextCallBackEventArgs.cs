/*
 * Event arguments carrying one string, fixed at construction and read through Text.
 */
using System;
using System.Diagnostics;

namespace Quest.Toad.Processing.Callbacks
{
    [Serializable]
    public class TextCallBackEventArgs : EventArgs
    {
        private readonly string m_text;

        public TextCallBackEventArgs(string text)
        {
            m_text = text;
        }

        public string Text
        {
            [DebuggerStepThrough]
            get { return m_text; }
        }
    }
}
