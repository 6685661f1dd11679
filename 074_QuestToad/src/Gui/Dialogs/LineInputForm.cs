/*
 * Asks for one line of text in a small fixed-size dialog: a prompt label, a text box, a red error
 * label, and OK and Cancel. Every public Show form goes through Ask, which shows the dialog
 * modally and returns the typed text on OK. OK does not close the dialog through its own
 * DialogResult. Instead Ok_Click runs the validator and sets DialogResult only when no error text
 * comes back; otherwise the dialog stays open with the message shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quest.Toad.Help;
using Quest.Toad.Util;

namespace Quest.Toad.Gui.Dialogs
{
    /// <summary>
    /// Asks for one line of text (a name, a password); the text is checked by the validator, if
    /// any, before the dialog closes. Show returns null when the user cancels.
    /// </summary>
    public sealed class LineInputForm : Form
    {
        private readonly TextBox input;
        private readonly Label error;
        /// <summary>
        /// Null when there is no validation; then any text is accepted, including an empty one.
        /// </summary>
        private readonly LineInputValidateHandler validator;

        private LineInputForm(Image icon, string caption, string text, string defaultValue, string helpTopic, string helpFile, LineInputValidateHandler validator, bool password)
        {
            this.validator = validator;
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 120);
            // The x where the label, input and error start. 52 leaves room for the 32-pixel icon
            // at x 12, and each control is 348 - left wide so all of them end at x 348.
            int left = 12;
            if (icon != null)
            {
                PictureBox picture = new PictureBox();
                picture.Image = icon;
                picture.SetBounds(12, 12, 32, 32);
                Controls.Add(picture);
                left = 52;
            }
            Label label = new Label();
            label.Text = text;
            label.SetBounds(left, 12, 348 - left, 18);
            input = new TextBox();
            // A null default shows an empty box.
            input.Text = defaultValue ?? string.Empty;
            input.UseSystemPasswordChar = password;
            input.SetBounds(left, 34, 348 - left, 20);
            error = new Label();
            error.ForeColor = Color.Red;
            error.SetBounds(left, 58, 348 - left, 18);
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(LineInputForm), "OK");
            ok.SetBounds(192, 84, 75, 25);
            // OK has no DialogResult, so clicking it or pressing Enter runs Ok_Click rather than
            // closing directly.
            ok.Click += new EventHandler(Ok_Click);
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(LineInputForm), "Cancel");
            // Cancel and Escape close at once, without validating.
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(273, 84, 75, 25);
            Controls.AddRange(new Control[] { label, input, error, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            if (!string.IsNullOrEmpty(helpTopic))
                HelpRequested += delegate { if (helpFile == null) HelpSystem.ShowTopic(helpTopic); else HelpSystem.ShowTopic(helpTopic, helpFile); };
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            if (validator != null)
            {
                LineInputValidateArgs args = new LineInputValidateArgs(input.Text);
                validator(this, args);
                // A non-empty ErrorText replaces the shown error and returns before DialogResult
                // is set, so the dialog stays open for another try.
                if (!string.IsNullOrEmpty(args.ErrorText))
                {
                    error.Text = args.ErrorText;
                    return;
                }
            }
            // Setting DialogResult on the modal form closes it.
            DialogResult = DialogResult.OK;
        }

        private static string Ask(Image icon, string caption, string text, string defaultValue, string helpTopic, string helpFile, LineInputValidateHandler validator, bool password)
        {
            using (LineInputForm form = new LineInputForm(icon, caption, text, defaultValue, helpTopic, helpFile, validator, password))
            {
                // The text is read after the dialog closes but before using disposes the form.
                // Cancel or closing the window gives null, while OK with an empty box gives an
                // empty string, so callers can tell the two apart.
                return form.ShowDialog() == DialogResult.OK ? form.input.Text : null;
            }
        }

        public static string Show(string caption, string text, string defaultValue)
        {
            return Ask(null, caption, text, defaultValue, null, null, null, false);
        }

        public static string Show(string caption, string text, string defaultValue, string helpTopic, LineInputValidateHandler validator)
        {
            return Ask(null, caption, text, defaultValue, helpTopic, null, validator, false);
        }

        public static string Show(string caption, string text, string defaultValue, string helpTopic, string helpFile, LineInputValidateHandler validator)
        {
            return Ask(null, caption, text, defaultValue, helpTopic, helpFile, validator, false);
        }

        public static string Show(Image icon, string caption, string text, string defaultValue)
        {
            return Ask(icon, caption, text, defaultValue, null, null, null, false);
        }

        public static string ShowPassword(string caption, string text, string defaultValue)
        {
            // Same as the plain Show, but the typed characters are masked with the system password
            // character.
            return Ask(null, caption, text, defaultValue, null, null, null, true);
        }
    }
}
