/*
 * Shows the three paths that the code completion tests use, prefilled from the static properties
 * of ExecuteTest, and lets the tester edit them before starting. Confirm creates the form, shows
 * it modally over Global.MainForm and copies the edited values back to ExecuteTest only when the
 * tester presses Start. On Cancel or close, ExecuteTest keeps its old values.
 */
namespace Quest.Toad.Tests.CodeCompletion
{
    using System;
    using System.Windows.Forms;
    using Quest.Toad.Gui;
    using Quest.Toad.Util;

    /// <summary>
    /// Asks whether to run the code completion tests, showing (and letting the tester change) the
    /// test folder, the result folder and the result file of <see cref="ExecuteTest"/>.
    /// </summary>
    public class StartCCTestConfirmationForm : BaseDialogForm
    {
        private readonly TextBox testFolder = new TextBox();
        private readonly TextBox resultFolder = new TextBox();
        private readonly TextBox resultFile = new TextBox();

        public StartCCTestConfirmationForm()
        {
            Text = Global.GetString(typeof(StartCCTestConfirmationForm), "Code Completion Test");
            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 2;
            // With two columns, each AddRow call fills one row: its label goes into the left cell
            // and its text box into the right.
            AddRow(table, "Test folder", testFolder, ExecuteTest.TestFolder);
            AddRow(table, "Result folder", resultFolder, ExecuteTest.TestResultFolder);
            AddRow(table, "Result file", resultFile, ExecuteTest.TestResultFile);
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            buttons.Dock = DockStyle.Bottom;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Height = 36;
            Button cancel = new Button();
            cancel.Text = Global.GetString(typeof(StartCCTestConfirmationForm), "Cancel");
            cancel.DialogResult = DialogResult.Cancel;
            Button ok = new Button();
            ok.Text = Global.GetString(typeof(StartCCTestConfirmationForm), "Start");
            ok.DialogResult = DialogResult.OK;
            // Because the panel flows right to left, Cancel is added first and ends up rightmost,
            // and Start sits to its left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // The filling table is added before the bottom-docked button strip, so docking gives
            // the strip its 36 pixels first and the table takes only what is left.
            Controls.Add(table);
            Controls.Add(buttons);
            ClientSize = new System.Drawing.Size(440, 130);
        }

        private static void AddRow(TableLayoutPanel table, string label, TextBox box, string value)
        {
            // The label text is looked up through Global.GetString with the English text as key,
            // and AutoSize keeps the label to the width of that text.
            table.Controls.Add(new Label { Text = Global.GetString(typeof(StartCCTestConfirmationForm), label), AutoSize = true });
            box.Text = value;
            box.Dock = DockStyle.Fill;
            table.Controls.Add(box);
        }

        /// <summary>True when the tester starts the tests; the folders given are kept.</summary>
        public static bool Confirm()
        {
            using (StartCCTestConfirmationForm form = new StartCCTestConfirmationForm())
            {
                if (form.ShowDialog(Global.MainForm) != DialogResult.OK)
                    return false;
                ExecuteTest.TestFolder = form.testFolder.Text;
                ExecuteTest.TestResultFolder = form.resultFolder.Text;
                ExecuteTest.TestResultFile = form.resultFile.Text;
                return true;
            }
        }
    }
}
