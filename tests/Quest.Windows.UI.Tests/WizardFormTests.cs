/*
 * These tests drive a WizardForm the way a user would, but from inside its own modal loop. Run
 * queues the test's actions on a WinForms timer, and ShowDialog keeps pumping messages, so the
 * actions run one per tick while the dialog is open. The Wizard subclass exposes activation so a
 * test can raise it, and Button finds the wizard's buttons by their visible caption, mnemonic
 * included. The tests check the order of page changes, the Finished and Canceled events, the
 * dialog result, and that Next will not leave an invalid step while Back still works.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Quest.Windows.UI;
using Quest.Windows.UI.Wizard;
using Quest.Windows.UI.Wizard.Controls;
using Xunit;

namespace Quest.Windows.UI.Tests
{
    public class WizardFormTests
    {
        // A step as an application writes one: valid once a name is typed.
        class NameStep : WizardControl
        {
            /// <summary>
            /// The typed text is this step's only state, and IsValid reads nothing else.
            /// </summary>
            public readonly TextBox Name = new TextBox();

            public NameStep()
            {
                Controls.Add(Name);
                // Every text change is reported through OnChanged with this step as the argument,
                // so any listener sees the step's validity change as the user types.
                Name.TextChanged += delegate { OnChanged(new WizardControlEventArgs(this)); };
            }

            public override bool IsValid()
            {
                return Name.Text.Length > 0;
            }
        }

        // Under Xvfb no window manager activates a shown window, and Mono raises Activated only
        // then; the wizard selects its first step on that activation, so the test raises it.
        class Wizard : WizardForm
        {
            public void WindowActivated()
            {
                OnActivated(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Searches the control tree depth first and returns the first visible button whose caption
        /// matches exactly, "&amp;" included, or null if there is none. Hidden buttons with the
        /// same caption are passed over.
        /// </summary>
        static Button Button(Control parent, string text)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button && child.Text == text && child.Visible)
                    return (Button)child;
                Button found = Button(child, text);
                if (found != null)
                    return found;
            }
            return null;
        }

        // Shows the wizard modally and runs the steps one timer tick apart once it is shown.
        static DialogResult Run(WizardForm wizard, params Action[] steps)
        {
            // The actions run in the order they are passed, one per tick.
            Queue<Action> queue = new Queue<Action>(steps);
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += delegate
            {
                // Ticks that come before the dialog is visible are skipped without using up an
                // action, so the first action never runs against a window that is not yet shown.
                if (!wizard.Visible)
                    return;
                if (queue.Count == 0)
                {
                    // Once the queue is empty the timer stops. If none of the actions closed the
                    // wizard, ShowDialog keeps waiting.
                    timer.Stop();
                    return;
                }
                queue.Dequeue()();
            };
            timer.Start();
            try
            {
                return wizard.ShowDialog();
            }
            finally
            {
                // Stopping the timer here means it stops even when ShowDialog throws, so no tick
                // can reach a closed wizard.
                timer.Stop();
            }
        }

        [Fact]
        public void TheWizardGoesThroughItsStepsAndFinishes()
        {
            Wizard wizard = new Wizard();
            Welcome welcome = new Welcome { Title = "Import" };
            NameStep name = new NameStep();
            wizard.Add("welcome", welcome, "Welcome", "Welcome", "", "");
            wizard.Add("name", name, "Name", "Name", "Type the name", "");
            List<string> pages = new List<string>();
            // Collects the step name of each page change, in the order the changes happen.
            wizard.PageChanged += (sender, e) => pages.Add(e.Control.StepName);
            bool finished = false;
            wizard.Finished += delegate { finished = true; };

            // The actions are: activate, which selects the first step; Next to reach the name
            // step; type a name so that step becomes valid; then Finish, which must be enabled for
            // the click to close the dialog.
            DialogResult result = Run(wizard,
                () => wizard.WindowActivated(),
                () => Button(wizard, "&Next >").PerformClick(),
                () => name.Name.Text = "orders",
                () => Button(wizard, "&Finish").PerformClick());

            // Each step is entered exactly once: the welcome step on activation, and the name step
            // on Next.
            Assert.Equal(new[] { "welcome", "name" }, pages);
            Assert.True(finished);
            Assert.Equal(DialogResult.OK, result);
            Assert.Same(name, wizard.SelectedStep);
        }

        [Fact]
        public void AnInvalidStepIsNotLeftForwardButBackIsAlwaysOpen()
        {
            Wizard wizard = new Wizard();
            NameStep first = new NameStep();
            NameStep second = new NameStep();
            wizard.Add("first", first, "First", "First", "", "");
            wizard.Add("second", second, "Second", "Second", "", "");
            wizard.Add("summary", new Summary(), "Summary", "Summary", "", "");
            List<string> selected = new List<string>();
            bool canceled = false;
            wizard.Canceled += delegate { canceled = true; };

            // The first Next is pressed while the first box is empty, and the step recorded
            // afterwards is still "first". After a name is typed, Next moves on to "second". Back
            // then returns to "first" even though "second" is empty.
            Run(wizard,
                () => wizard.WindowActivated(),
                () => Button(wizard, "&Next >").PerformClick(),
                () => selected.Add(wizard.SelectedStep.StepName),
                () => first.Name.Text = "orders",
                () => Button(wizard, "&Next >").PerformClick(),
                () => selected.Add(wizard.SelectedStep.StepName),
                () => Button(wizard, "< &Back").PerformClick(),
                () => selected.Add(wizard.SelectedStep.StepName),
                () => Button(wizard, "Cancel").PerformClick());

            // The recorded steps show the blocked Next, the move forward once the step is valid,
            // and the move back.
            Assert.Equal(new[] { "first", "second", "first" }, selected);
            Assert.True(canceled);
        }
    }
}
