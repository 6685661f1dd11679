/*
 * Shows the given text in a 600×400 monospaced, read-only, scrolling box without word wrap, laid
 * out with no label.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Toad.EC2.Console
{
    /// <summary>
    /// Shows an instance's console output, read only.
    /// </summary>
    public class DisplayConsoleOutputDialog : Quest.Toad.Gui.BaseForm
    {
        public DisplayConsoleOutputDialog(string output)
        {
            var txtOutput = new TextBox() { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false,
                Font = new Font(FontFamily.GenericMonospace, 9f), Size = new Size(600, 400), Text = output.Replace("\r\n", "\n").Replace("\n", "\r\n") };
            DialogLayout.Build(this, "Console Output", new string[] { null }, new Control[] { txtOutput });
        }
    }
}
