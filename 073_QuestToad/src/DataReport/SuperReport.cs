/*
 * A report that hosts subreports and does two jobs for them. It hands out a report type that no
 * subreport in its tree uses yet, and before each print it pushes its own DataSource down into
 * every subreport. Both jobs walk the control tree recursively. They descend into each subreport's
 * ReportSource and also into any control that has children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Printing;
using DevExpress.XtraReports;
using DevExpress.XtraReports.UI;
using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.DataReport
{
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof (IRootDesigner))]
    public class SuperReport : BaseReport
    {
        /// <summary>
        /// Candidate subreport types. A type counts as used once any subreport anywhere in the tree
        /// has a ReportSource of exactly that runtime type.
        /// </summary>
        private Type[] availableTypes = new Type[]
                                            {
                                                typeof (ToadReport),
                                                typeof (ToadReportSubReport1),
                                                typeof (ToadReportSubReport2),
                                                typeof (ToadReportSubReport3),
                                                typeof (ToadReportSubReport4),
                                                typeof (ToadReportSubReport5),
                                                typeof (ToadReportSubReport6),
                                                typeof (ToadReportSubReport7),
                                                typeof (ToadReportSubReport8),
                                                typeof (ToadReportSubReport9),
                                                typeof (ToadReportSubReport10),
                                                typeof (ToadReportSubReport11),
                                                typeof (ToadReportSubReport12),
                                                typeof (ToadReportSubReport13),
                                                typeof (ToadReportSubReport14),
                                                typeof (ToadReportSubReport15),
                                                typeof (ToadReportSubReport16),
                                                typeof (ToadReportSubReport17),
                                                typeof (ToadReportSubReport18),
                                                typeof (ToadReportSubReport19),
                                                typeof (ToadReportSubReport20),
                                            };
        public SuperReport()
        {
            BeforePrint += new PrintEventHandler(SuperReport_BeforePrint);
        }

        /// <summary>
        /// Remove all subreports, recursively, from a control tree
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="types"></param>
        private void RemoveSubreports(XRControl parent, HashSet<Type> types)
        {
            foreach (XRControl control in parent.Controls)
            {
                if (control is XRSubreport)
                {
                    var subreport = (XRSubreport) control;
                    XtraReport report = subreport.ReportSource;
                    if (report != null)
                    {
                        // Removing a type that is not in the set, or that was already removed,
                        // does nothing, so unlisted or repeated types are harmless here.
                        types.Remove(report.GetType());
                        //Recursive
                        RemoveSubreports(report, types);
                    }
                }
                //Not a known control that we have to deal with, but it has child controls
                //search them for subreports that we have to remove
                if (control.Controls.Count > 0)
                {
                    // This also runs for a subreport control, so its own child controls are
                    // searched separately from its ReportSource.
                    RemoveSubreports(control, types);
                }
            }
        }

        /// <summary>
        /// Each call builds a fresh set of every candidate type, strikes out the types in use
        /// anywhere in the tree and returns one of the types left. HashSet does not promise an
        /// order, so which free type comes back is not fixed. If every type is in use, the loop
        /// returns nothing and an InformationException is thrown.
        /// </summary>
        public Type GetNextAvailableType()
        {
            var remainingSubreports = new HashSet<Type>(availableTypes);
            RemoveSubreports(this, remainingSubreports);
            foreach (Type type in remainingSubreports)
            {
                // Returning inside the loop simply takes the first element the set yields.
                return type;
            }
            throw new InformationException(Global.GetString(typeof (BaseReport), "You can only have 20 sub reports in one report"));
        }

        private void ProcessSubreports(XRControl parent)
        {
            foreach (XRControl control in parent.Controls)
            {
                if (control is XRSubreport)
                {
                    var subreport = (XRSubreport) control;
                    XtraReport report = subreport.ReportSource;
                    if (report != null)
                    {
                        // Every subreport found, at any depth, gets this report's DataSource in
                        // place of whatever it had. A subreport without a ReportSource is skipped.
                        report.DataSource = DataSource;
                        ProcessSubreports(report);
                    }
                }
                //Not a known control that we have to deal with, but it has child controls
                //search them for subreports that we have to process
                if (control.Controls.Count > 0)
                {
                    ProcessSubreports(control);
                }
            }
        }

        /// <summary>
        /// Runs each time this report prints, so subreport data sources are reset on every print.
        /// </summary>
        private void SuperReport_BeforePrint(object sender, PrintEventArgs e)
        {
            ProcessSubreports(this);
        }
    }
}
