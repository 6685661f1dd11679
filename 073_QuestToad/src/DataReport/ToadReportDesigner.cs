/*
 * Swaps the designer's first verb for a Wizard verb handled here. OnShowWizard refuses to run for
 * a SuperReport root. For other reports it runs the standard report wizard when the root report's
 * container holds no XRChart, and otherwise opens the chart wizard. OpenChartWizard works from the
 * main form's active ReportDesignerForm rather than from this designer. It finds the chart among
 * the report site's components and shows the chart wizard with the site's IDesignerHost.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using DevExpress.XtraCharts.Native;
using DevExpress.XtraCharts.Wizard;
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports.UserDesigner;
using Quest.Toad.Exceptions;
using Quest.Toad.Notification;
using Quest.Toad.Util;

namespace Quest.Toad.DataReport
{
    /// <summary>
    /// Report designer that replaces the wizard verb with its own handling.
    /// </summary>
    public sealed class ToadReportDesigner : ReportDesigner
    {
        public ToadReportDesigner()
        {
            // Whatever verb sits at index 0 is removed, and the new verb goes into the same slot.
            // The new verb keeps the VerbReportWizard command id.
            this.Verbs.RemoveAt(0);
            this.Verbs.Insert(0, new XRDesignerVerb(Global.GetString(typeof(ToadReportDesigner), "Wizard..."), new EventHandler(OnShowWizard), ReportCommand.VerbReportWizard));
        }

        private void OnShowWizard(object sender, EventArgs args)
        {
            if (RootReport is SuperReport)
            {
                // The refusal is thrown as an InformationException and is not shown here. The
                // caller of the verb receives it.
                throw new InformationException(Global.GetString(typeof(ToadReportDesigner), "You can not use the wizard for the parent of sub reports. Please select one of the subreports and try using the wizard again."));
            }

            if (!ContainsChart())
            {
                // Errors from the report wizard are reported through NotificationManager and are
                // not rethrown.
                WizardRunner runner = WizardRunner.CreateWizardRunner(RootReport, false, false);
                try
                {
                    runner.Run();
                }
                catch (Exception ex)
                {
                    NotificationManager.Exception(this, ex);
                }
            }
            else
            {
                OpenChartWizard();
            }
        }

        /// <summary>
        /// Opens the chart wizard for the chart of the active report designer
        /// </summary>
        public static void OpenChartWizard()
        {
            XRChart chart = null;
            ReportDesignerForm designerForm = Global.MainForm.ActiveDocument as ReportDesignerForm;
            if (designerForm != null)
            {
                XtraReport report = designerForm.Panel.Report;
                ComponentCollection components = report.Site.Container.Components;
                // The match is on the exact type, so subclasses of XRChart are not found. If
                // several charts exist, the loop keeps the last one. If there are none, chart
                // stays null and is passed to the wizard as is.
                for (int i = 0; i < components.Count; i++)
                {
                    if (components[i].GetType() == typeof(XRChart))
                    {
                        chart = components[i] as XRChart;
                    }
                }

                IDesignerHost host = (IDesignerHost)report.Site.GetService(typeof(IDesignerHost));
                ChartWizard wizard = ChartWizardHelper.CreateChartWizard(chart, host, false);
                wizard.ShowDialog();
            }
        }

        /// <summary>
        /// A null container counts as having no chart. The type test is the same exact match that
        /// OpenChartWizard uses.
        /// </summary>
        private bool ContainsChart()
        {
            if (RootReport.Container != null)
            {
                ComponentCollection components = RootReport.Container.Components;
                for (int i = 0; i < components.Count; i++)
                {
                    if (components[i].GetType() == typeof(XRChart))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
