/*
 * Each test writes a scrape or alarm XML file and a settings file that names it into this
 * instance's own temporary folder. It then loads the settings into the form's private
 * configuration, builds the master report by reflection and pumps messages until the viewer holds
 * a report source. Assertions read series or alarm names from the one grid found among the
 * viewer's controls. The filter test answers the modal properties dialog from a timer armed before
 * the button is clicked. The folder is created in the constructor and deleted with its contents in
 * Dispose, so each test starts with no files from another.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CrystalDecisions.Windows.Forms;
using LorleFen.Spotlight.Reporting;
using Quest.SoX.Reporting;
using Xunit;

namespace LorleFen.Spotlight.Reporting.Tests
{
    public class ReportTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" form is 32 hex digits with no hyphens, so every test instance gets a
        /// folder of its own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "spotlight-report-" + Guid.NewGuid().ToString("N"));

        public ReportTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            // The recursive delete removes the scrape, alarm and settings files along with the
            // folder.
            Directory.Delete(folder, true);
        }

        [Fact]
        public void TheActivityWaitsReachTheViewerAsTheTopFiveSeriesAndTheFilterDialogNarrowsThemToTheSelectedOne()
        {
            // A scrape file with six wait series of two samples each ("w1" waits least), and a
            // configuration that asks for the activity waits only.
            string scrape = Path.Combine(folder, "scrape.xml");
            // Series wi has the value i at 10:00 and i + 0.5 at 11:00, e.g. w3 has 3 and 3.5, so
            // w1 has the least and w6 the most.
            File.WriteAllText(scrape,
                "<SpotlightResultSet xmlns=\"http://quest.com/SpotlightScrapeData.xsd\"><VirtualControl Name=\"EventWaitsChart\"><Metric Name=\"Wait type\"><Series>" +
                string.Concat(Enumerable.Range(1, 6).Select(i =>
                    "<Serie Name=\"w" + i + "\"><Value Date=\"2024-05-01T10:00:00\">" + i + "</Value><Value Date=\"2024-05-01T11:00:00\">" + (i + 0.5) + "</Value></Serie>")) +
                "</Series></Metric></VirtualControl></SpotlightResultSet>");
            string config = Path.Combine(folder, "settings.xml");
            File.WriteAllText(config,
                "<Drilldowns ReportTitle=\"Waits\" ConnectionName=\"db1\" ReportStartDate=\"45413\" ReportEndDate=\"45414\" LogoLocation=\"\" " +
                "AlarmsFileName=\"\" ScrapeFileName=\"" + scrape + "\" ReportTraceEnabled=\"False\" ReportTraceLocation=\"\">" +
                "<Drilldown DrilldownID=\"ActivityWaits\" /></Drilldowns>");

            using (frmReport form = new frmReport())
            {
                CrystalReportViewer viewer = ShowReport(form, config);

                // The title page, then the waits on a page of their own.
                viewer.ShowNthPage(2);
                Assert.Equal(2, viewer.GetCurrentPageNumber());
                // There are two rows per series, one per sample, and they are sorted because the
                // grid's row order is not asserted. w1 is absent because it falls outside the top
                // five.
                Assert.Equal(new[] { "w2", "w2", "w3", "w3", "w4", "w4", "w5", "w5", "w6", "w6" }, SeriesShown(viewer).OrderBy(s => s));

                // Single fails the test unless the viewer has exactly one ToolStrip, and the item
                // is looked up by its key "BtnFilter".
                ToolStripItem filterButton = viewer.Controls.OfType<ToolStrip>().Single().Items["BtnFilter"];
                Assert.True(filterButton.Enabled);

                // This must be armed before the click. The dialog is modal, so PerformClick
                // returns only after it closes, and meanwhile the timer keeps ticking inside the
                // dialog's message loop.
                OnNextDialog(dialog =>
                {
                    Assert.Equal("Event Waits Properties", dialog.Text);
                    ((RadioButton)Find(dialog, "radShowSelected")).Checked = true;
                    CheckedListBox series = (CheckedListBox)Find(dialog, "clbSelectedItems");
                    // Choosing w1, the series the top-five cut left out, shows that an explicit
                    // selection replaces that cut.
                    series.SetItemChecked(series.Items.IndexOf("w1"), true);
                    ((Button)Find(dialog, "btnOK")).PerformClick();
                });
                filterButton.PerformClick();

                Assert.Equal(2, viewer.GetCurrentPageNumber());
                Assert.Equal(new[] { "w1", "w1" }, SeriesShown(viewer));
            }
        }

        [Fact]
        public void TheAlarmReportsShowTheTopFiveAlarms()
        {
            // An alarm log open from 06:00 to 18:00 in which six alarms go High one after another,
            // so "a1" has been High longest and "a6" shortest.
            string log = Path.Combine(folder, "alarms.xml");
            // The fractions are times of day: .25 is 06:00 and .75 is 18:00. Alarm ai goes High at
            // .3i, so a1 at .31 is High longest and a6 at .36 shortest before the log closes.
            File.WriteAllText(log,
                "<sa:SpotlightAlarms xmlns:sa=\"http://quest.com/SpotlightAlarmEntries.xsd\"><Alarm><EntryTime>45413.25</EntryTime><EntryType>5</EntryType></Alarm>" +
                string.Concat(Enumerable.Range(1, 6).Select(i =>
                    "<Alarm><EntryTime>45413.3" + i + "</EntryTime><EntryType>1</EntryType><Metric>a" + i + "</Metric><Severity>High</Severity><PrevSeverity>Normal</PrevSeverity></Alarm>")) +
                "<Alarm><EntryTime>45413.75</EntryTime><EntryType>6</EntryType></Alarm></sa:SpotlightAlarms>");
            string config = Path.Combine(folder, "settings.xml");
            File.WriteAllText(config,
                "<Drilldowns ReportTitle=\"Alarms\" ConnectionName=\"db1\" ReportStartDate=\"45413\" ReportEndDate=\"45414\" LogoLocation=\"\" " +
                "AlarmsFileName=\"" + log + "\" ScrapeFileName=\"\" ReportTraceEnabled=\"False\" ReportTraceLocation=\"\">" +
                "<Drilldown DrilldownID=\"Alarms\" /></Drilldowns>");

            // The alarm reports read the metrics they leave out from Alarm_exceptions.txt beside the
            // executable, which here is the test runner: none are left out.
            string exceptions = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Alarm_exceptions.txt");
            // This records whether the test created the file, so the finally block deletes only a
            // file it made and leaves an existing one in place.
            bool made = !File.Exists(exceptions);
            if (made)
                File.WriteAllText(exceptions, "");

            try
            {
                using (frmReport form = new frmReport())
                {
                    CrystalReportViewer viewer = ShowReport(form, config);

                    // The title page, then the alarms of the report's dates: the five longest High.
                    viewer.ShowNthPage(2);
                    // Only a6, the alarm that was High for the shortest time, is dropped.
                    Assert.Equal(new[] { "a1", "a2", "a3", "a4", "a5" }, SeriesShown(viewer, "AlarmName").OrderBy(s => s));
                }
            }
            finally
            {
                if (made)
                    File.Delete(exceptions);
            }
        }

        /// <summary>
        /// What the form does once shown with the configuration on its command line (the test
        /// runner's command line names no configuration): the master report reaches its viewer.
        /// </summary>
        private static CrystalReportViewer ShowReport(frmReport form, string config)
        {
            ((ReportConfiguration)typeof(frmReport).GetField("reportProperties", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Load(config);
            // The report source can reach the viewer after this call returns, which is why the
            // loop below pumps messages.
            typeof(frmReport).GetMethod("BuildMasterReport", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);

            CrystalReportViewer viewer = form.Controls.OfType<CrystalReportViewer>().Single();
            Stopwatch waited = Stopwatch.StartNew();
            // The wait stops after one minute at most; if the source is still null then, the
            // IsType assertion below fails.
            while (viewer.ReportSource == null && waited.Elapsed < TimeSpan.FromMinutes(1))
                Application.DoEvents();
            Assert.IsType<SpotlightMasterReport>(viewer.ReportSource);
            return viewer;
        }

        /// <summary>
        /// The column defaults to the wait series' names, and the alarm test passes "AlarmName".
        /// Single requires exactly one DataGridView among all of the viewer's descendants.
        /// </summary>
        private static string[] SeriesShown(CrystalReportViewer viewer, string column = "SeriesName")
        {
            DataGridView grid = FindAll(viewer).OfType<DataGridView>().Single();
            return grid.Rows.Cast<DataGridViewRow>().Select(row => (string)row.Cells[column].Value).ToArray();
        }

        /// <summary>
        /// Acts for the user on the next modal dialog, once it is shown.
        /// </summary>
        private static void OnNextDialog(Action<Form> act)
        {
            // This is the Windows Forms timer, so ticks run on the UI thread in whichever message
            // loop is pumping, including a modal dialog's. It polls every 200 ms.
            Timer timer = new Timer() { Interval = 200 };
            timer.Tick += delegate
            {
                // The last visible modal form in the open-forms list is taken as the dialog; when
                // there is none yet, the next tick tries again.
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(open => open.Modal && open.Visible);
                if (dialog == null)
                    return;
                // The timer is stopped before act runs, so act runs once even if it pumps messages
                // or closes the dialog.
                timer.Stop();
                timer.Dispose();
                act(dialog);
            };
            timer.Start();
        }

        private static Control Find(Control root, string name)
        {
            return FindAll(root).Single(control => control.Name == name);
        }

        private static Control[] FindAll(Control root)
        {
            // Descendants come depth first, each child before its own children, and the root
            // itself is not included.
            return root.Controls.Cast<Control>().SelectMany(child => new[] { child }.Concat(FindAll(child))).ToArray();
        }
    }
}
