/*
 * Drives the recurrence editor through real WinForms dialogs. DialogDriver.OnNextDialog queues a
 * handler for the next form shown; the handler sets controls found by name and presses OK or
 * Cancel, and the call that opened the dialog then returns. Each test creates or changes a task on
 * the local machine and reloads it to check the saved trigger. The constructor points
 * MSTASK_FOLDER at a fresh temp folder. Dispose deletes its .job files, calls SyncCron on the
 * folder and removes it. The shared collection keeps the classes that set that variable from
 * running at once.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Quest.JobManagement;
using Quest.JobManagement.Factory;
using Xunit;

namespace Quest.JobManagement.Tests
{
    /// <summary>
    /// The recurrence editor (068) as a task's schedule dialog: it opens on the task's triggers and
    /// OK writes the edited schedule back into the task.
    /// </summary>
    [Collection("Task Scheduler")]
    public class RecurrenceEditorTests : IDisposable
    {
        private readonly string m_folder = Path.Combine(Path.GetTempPath(), "jm-editor-" + Guid.NewGuid().ToString("N"));

        public RecurrenceEditorTests()
        {
            Directory.CreateDirectory(m_folder);
            Environment.SetEnvironmentVariable("MSTASK_FOLDER", m_folder);
        }

        public void Dispose()
        {
            foreach (string job in Directory.GetFiles(m_folder, "*.job"))
                File.Delete(job);
            MSTask.CTaskScheduler.SyncCron(m_folder);
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Searches child controls recursively and requires exactly one match, so a renamed or
        /// duplicated control name throws.
        /// </summary>
        private static T Get<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Reloads from the server first, then requires exactly one job with exactly one schedule.
        /// </summary>
        private static ISchedule Schedule(IServer server)
        {
            server.FillFromServer();
            return server.Jobs.Cast<IJob>().Single().Schedules.Cast<ISchedule>().Single();
        }

        [Fact]
        public void EditorOpensOnTheTaskScheduleAndWritesBackTheChange()
        {
            ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
            server.TestConnection();
            // Queued before CallCreateJobForm, which shows the dialog and returns only after the
            // handler has pressed OK.
            DialogDriver.OnNextDialog(form =>
            {
                // Index 1 of cmbTask gives a weekly schedule, here every 2 weeks on Monday and
                // Friday.
                Get<ComboBox>(form, "cmbTask").SelectedIndex = 1;
                Get<NumericUpDown>(form, "m_numUDWeek").Value = 2;
                Get<CheckBox>(form, "m_chkMon").Checked = true;
                Get<CheckBox>(form, "m_chkFri").Checked = true;
                form.AcceptButton.PerformClick();
            });
            Assert.True(server.CallCreateJobForm("jm report", "true", "", m_folder, new DateTime(2030, 1, 1, 7, 45, 0)));
            ISchedule weekly = Schedule(server);
            Assert.Equal(ScheduleFrequencyType.Weekly, weekly.FrequencyType);
            // The days combine as a bitmask: Monday 2 and Friday 32 give 34.
            Assert.Equal(2 | 32, weekly.FrequencyInterval);
            Assert.Equal(2, weekly.FrequencyRecurrenceFactor);

            // The starting values are the opposite of those expected, so the asserts fail if the
            // handler never runs.
            bool shownMonday = false, shownTuesday = true;
            decimal shownWeeks = 0;
            // The second dialog first records what the editor shows for the saved weekly trigger,
            // then switches to index 2, monthly on day 15.
            DialogDriver.OnNextDialog(form =>
            {
                shownMonday = Get<CheckBox>(form, "m_chkMon").Checked;
                shownTuesday = Get<CheckBox>(form, "m_chkTue").Checked;
                shownWeeks = Get<NumericUpDown>(form, "m_numUDWeek").Value;
                Get<ComboBox>(form, "cmbTask").SelectedIndex = 2;
                Get<RadioButton>(form, "m_optDay").Checked = true;
                Get<NumericUpDown>(form, "m_numUDDays").Value = 15;
                form.AcceptButton.PerformClick();
            });
            server.Jobs.Cast<IJob>().Single().CallChangeJobForm();

            Assert.True(shownMonday);
            Assert.False(shownTuesday);
            Assert.Equal(2, shownWeeks);
            ISchedule monthly = Schedule(server);
            Assert.Equal(ScheduleFrequencyType.Monthly, monthly.FrequencyType);
            Assert.Equal(15, monthly.FrequencyInterval);
            // The start set at creation is kept through the change of frequency.
            Assert.Equal(new DateTime(2030, 1, 1, 7, 45, 0), monthly.ActiveStartDateTime);
        }

        [Fact]
        public void AdvancedDialogStaysOpenWithWhatWasTypedWhenTheDurationIsNotLongerThanTheRepetition()
        {
            ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
            server.TestConnection();
            Form shownAgain = null;
            // Handlers nest because each must be queued before the click that opens the next form.
            // The task form opens Advanced, whose OK brings a message, and after the message a
            // form is shown again.
            DialogDriver.OnNextDialog(task =>
            {
                DialogDriver.OnNextDialog(advanced =>
                {
                    // Every 10 minutes for 5 minutes: the check's message, answered OK.
                    Get<CheckBox>(advanced, "m_chkRepeatTask").Checked = true;
                    Get<NumericUpDown>(advanced, "m_numUDEvery").Value = 10;
                    Get<NumericUpDown>(advanced, "m_numUDHours").Value = 0;
                    Get<NumericUpDown>(advanced, "m_numUDMinutes").Value = 5;
                    DialogDriver.OnNextDialog(message =>
                    {
                        DialogDriver.OnNextDialog(again =>
                        {
                            shownAgain = again;
                            // If the form shown again is the same Advanced instance, the typed
                            // values were kept. A 30-minute duration now exceeds the 10-minute
                            // repetition, and the task form's OK is queued before this one closes.
                            if (again == advanced)
                            {
                                Get<NumericUpDown>(again, "m_numUDMinutes").Value = 30;
                                DialogDriver.OnNextDialog(t => t.AcceptButton.PerformClick());
                            }
                            // Pressed in either case so the test ends even if a different form
                            // appeared.
                            again.AcceptButton.PerformClick();
                        });
                        // Answers the message through the button DialogDriver.Find returns for it.
                        DialogDriver.Find<Button>(message).PerformClick();
                    });
                    advanced.AcceptButton.PerformClick();
                });
                Get<Button>(task, "btnAdvanced").PerformClick();
            });
            Assert.True(server.CallCreateJobForm("jm repeat", "true", "", m_folder, new DateTime(2030, 1, 1, 8, 0, 0)));

            // The form shown again is the Advanced dialog. The saved trigger keeps every 10
            // minutes and the corrected 30-minute duration.
            Assert.Equal("BtnAdvancedDialog", shownAgain.Name);
            var schedule = (Quest.JobManagement.ScheduledTasks.ISTSchedule)Schedule(server);
            Assert.Equal(ScheduleFrequencySubDay.Minute, schedule.FrequencySubDay);
            Assert.Equal(10, schedule.FrequencySubDayInterval);
            Assert.Equal(30, schedule.Duration);
        }

        [Fact]
        public void AnEndDatedScheduleRepeatedInHoursIsSavedWithItsIntervalInMinutes()
        {
            ISTServer server = JMFactory.Factory.STServerCreate(Environment.MachineName);
            server.TestConnection();
            DialogDriver.OnNextDialog(task =>
            {
                DialogDriver.OnNextDialog(advanced =>
                {
                    // Every 2 hours for 3 hours, until the end of 2031.
                    Get<CheckBox>(advanced, "m_chkEndDate").Checked = true;
                    Get<DateTimePicker>(advanced, "m_dtpEndDate").Value = new DateTime(2031, 12, 31);
                    Get<CheckBox>(advanced, "m_chkRepeatTask").Checked = true;
                    Get<NumericUpDown>(advanced, "m_numUDEvery").Value = 2;
                    Get<ComboBox>(advanced, "m_domUDTime").SelectedIndex = 1;
                    Get<NumericUpDown>(advanced, "m_numUDHours").Value = 3;
                    Get<NumericUpDown>(advanced, "m_numUDMinutes").Value = 0;
                    // This input passes the check, so no message appears; the next form shown is
                    // accepted as well.
                    DialogDriver.OnNextDialog(t => t.AcceptButton.PerformClick());
                    advanced.AcceptButton.PerformClick();
                });
                Get<Button>(task, "btnAdvanced").PerformClick();
            });
            Assert.True(server.CallCreateJobForm("jm hours", "true", "", m_folder, new DateTime(2030, 1, 1, 8, 0, 0)));

            var schedule = (Quest.JobManagement.ScheduledTasks.ISTSchedule)Schedule(server);
            // Index 1 of the unit list is hours: every 2 hours is stored as 2 × 60 = 120 minutes,
            // and the 3-hour duration as 180.
            Assert.Equal(ScheduleFrequencySubDay.Minute, schedule.FrequencySubDay);
            Assert.Equal(120, schedule.FrequencySubDayInterval);
            Assert.Equal(180, schedule.Duration);
        }
    }
}
