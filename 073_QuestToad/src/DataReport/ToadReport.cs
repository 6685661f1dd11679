/*
 * Declares ToadReport, an empty BaseReport subclass, and twenty subclasses of it numbered 1 to 20
 * that add nothing but their own type. Every one is registered with the same ToadReportDesigner
 * through XRDesigner. The separate types let SuperReport tell subreport slots apart, because it
 * marks a slot as used when a subreport's ReportSource has exactly that runtime type.
 */
using System.ComponentModel.Design;
using DevExpress.XtraReports;

namespace Quest.Toad.DataReport
{
    /// <summary>
    /// All behaviour, such as holding chart data sources back during printing and adding detail
    /// bands, comes from BaseReport.
    /// </summary>
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReport : BaseReport 
    {
        /// <summary>
        /// Empty, but the BaseReport constructor still runs first and hooks its BeforePrint and
        /// AfterPrint handlers.
        /// </summary>
        public ToadReport()
        {
        }
    }
    /// <summary>
    /// Being a ToadReport, and so a BaseReport, a subreport whose ReportSource is one of these
    /// types is not entered by BaseReport's chart clearing and restoring walk.
    /// </summary>
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport1 : ToadReport
    {
        public ToadReportSubReport1() { }
    }

    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport2 : ToadReport
    {
        public ToadReportSubReport2() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport3 : ToadReport
    {
        public ToadReportSubReport3() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport4 : ToadReport
    {
        public ToadReportSubReport4() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport5 : ToadReport
    {
        public ToadReportSubReport5() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport6 : ToadReport
    {
        public ToadReportSubReport6() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport7 : ToadReport
    {
        public ToadReportSubReport7() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport8 : ToadReport
    {
        public ToadReportSubReport8() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport9 : ToadReport
    {
        public ToadReportSubReport9() { }
    }
    /// <summary>
    /// The numbered types are interchangeable. Only their identity as separate Types matters to
    /// SuperReport.
    /// </summary>
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport10 : ToadReport
    {
        public ToadReportSubReport10() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport11 : ToadReport
    {
        public ToadReportSubReport11() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport12 : ToadReport
    {
        public ToadReportSubReport12() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport13 : ToadReport
    {
        public ToadReportSubReport13() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport14 : ToadReport
    {
        public ToadReportSubReport14() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport15 : ToadReport
    {
        public ToadReportSubReport15() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport16 : ToadReport
    {
        public ToadReportSubReport16() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport17 : ToadReport
    {
        public ToadReportSubReport17() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport18 : ToadReport
    {
        public ToadReportSubReport18() { }
    }
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport19 : ToadReport
    {
        public ToadReportSubReport19() { }
    }
    /// <summary>
    /// The last numbered type. A new one would also need an entry in SuperReport's availableTypes
    /// list before GetNextAvailableType could hand it out.
    /// </summary>
    [XRDesigner("Quest.Toad.DataReport.ToadReportDesigner,ToadCommon", typeof(IRootDesigner))]
    public class ToadReportSubReport20 : ToadReport
    {
        public ToadReportSubReport20() { }
    }
}
