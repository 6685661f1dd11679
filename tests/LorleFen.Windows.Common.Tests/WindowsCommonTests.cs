/*
 * Checks the extended message box and the window subclasser on live forms. MessageBoxEx.Show
 * blocks in its modal loop, so a WinForms Timer, whose ticks run on that same UI thread, looks for
 * the box among the open forms. It reads what it needs, then clicks a button or closes the form so
 * that Show returns.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LorleFen.Windows.Common;
using Xunit;

namespace LorleFen.Windows.Common.Tests
{
    public class WindowsCommonTests
    {
        /// <summary>
        /// Depth-first search of the control tree for the first control whose Text equals text;
        /// null when none does.
        /// </summary>
        static Control Find(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
            {
                if (child.Text == text)
                    return child;
                Control found = Find(child, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Fact]
        public void TheMessageBoxAnswersWithTheResultOfTheClickedButton()
        {
            string caption = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                // Ticks until the box is visible; the last visible form holding a No button is
                // taken as the box.
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && Find(f, "No") != null);
                if (form == null)
                    return;
                timer.Stop();
                caption = form.Text;
                ((Button)Find(form, "No")).PerformClick();
            };
            timer.Start();

            // Yes and No are paired by position with their DialogResults. Clicking No must make
            // Show return DialogResult.No, and the first argument becomes the form's title.
            DialogResult result = MessageBoxEx.Show("Save changes", "The file has changed.", "c:\\work\\file.sql",
                MessageBoxEx.MessageBoxExIcon.Question, 0, 1, new[] { "Yes", "No" }, new[] { DialogResult.Yes, DialogResult.No });

            Assert.Equal(DialogResult.No, result);
            Assert.Equal("Save changes", caption);
        }

        [Fact]
        public void AMessageWithoutAnIconStaysInsideTheMessageBox()
        {
            string text = "The file c:\\work\\file.sql has changed on disk since it was opened.";
            Rectangle box = Rectangle.Empty, client = Rectangle.Empty;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += delegate
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && Find(f, text) != null);
                if (form == null)
                    return;
                timer.Stop();
                box = Find(form, text).Bounds;
                client = form.ClientRectangle;
                form.Close();
            };
            timer.Start();

            MessageBoxEx.Show(text);

            // Without an icon, the label holding the long text must still lie wholly within the
            // client area.
            Assert.True(client.Contains(box), box + " lies outside " + client);
        }

        [Fact]
        public void ASubscribedMessageOfTheWindowReachesTheDelegate()
        {
            using (Form form = new Form())
            {
                form.Show();
                Application.DoEvents();
                int calls = 0;
                // WM_SIZE is what the dashboard bar watches on its host window; Mono resizes its own
                // windows without WM_SIZE, so WM_PAINT stands for it here.
                new QWindowSubclasser(form.Handle).SubscribeToMessage(WindowsMessage.WM_PAINT,
                    delegate(ref Message m) { calls++; }, MessageInterventionType.Forward);

                // Refresh paints the form at once, sending WM_PAINT through the subclassed window
                // procedure.
                form.Refresh();

                Assert.True(calls > 0);
            }
        }
    }
}
