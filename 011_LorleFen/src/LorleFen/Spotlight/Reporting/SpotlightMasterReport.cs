/*
 * Binds an embedded Crystal report resource to a typed report class and supplies a cacheable
 * wrapper that builds it. SpotlightMasterReport gives the engine fixed resource names and exposes
 * sections and parameter fields by position, so its accessors must track the layout stored in the
 * .rpt. CachedSpotlightMasterReport reports itself cacheable with the default timeout. It does not
 * share database logon info, and it creates a fresh report for each request.
 */
using System;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportSource;
using CrystalDecisions.Shared;
using System.Drawing;
using System.ComponentModel;

namespace LorleFen.Spotlight.Reporting
{
    /// <summary>
    /// Each section and parameter accessor reads the loaded definition again on every call rather
    /// than caching the object.
    /// </summary>
    public class SpotlightMasterReport : ReportClass {

		 public SpotlightMasterReport() { }
		/// <summary>
		/// The getter always returns the fixed file name, and the empty setter discards any
		/// assigned value, as do the setters of the two properties below.
		/// </summary>
		public override string ResourceName {
			get { return "SpotlightMasterReport.rpt"; }
			set { /* Do nothing*/ }
		}

		public override bool NewGenerator {
			get { return true; }
			set { /* Do nothing*/ }
		}

		/// <summary>
		/// Namespace-qualified resource name that must match the embedded .rpt's manifest name so
		/// the engine can locate it.
		/// </summary>
		public override string FullResourceName {
			get { return "LorleFen.Spotlight.Reporting.SpotlightMasterReport.rpt"; }
			set { /* Do nothing*/ }
		}

		/// <summary>
		/// Each section property indexes ReportDefinition.Sections by position, not by name:
		/// Section1 is index 0 and Section5 is index 14. The footer names run out of numeric order,
		/// so ReportFooterSection2 is index 3 and ReportFooterSection1 is index 5. Adding, removing
		/// or reordering sections in the .rpt changes what every later property returns.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section1 => ReportDefinition.Sections[0]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section2 => ReportDefinition.Sections[1]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section3 => ReportDefinition.Sections[2]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection2 => ReportDefinition.Sections[3]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection4 => ReportDefinition.Sections[4]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection1 => ReportDefinition.Sections[5]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection5 => ReportDefinition.Sections[6]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection3 => ReportDefinition.Sections[7]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection6 => ReportDefinition.Sections[8]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection7 => ReportDefinition.Sections[9]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection9 => ReportDefinition.Sections[10]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection10 => ReportDefinition.Sections[11]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection13 => ReportDefinition.Sections[12]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section ReportFooterSection14 => ReportDefinition.Sections[13]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Section Section5 => ReportDefinition.Sections[14]; 
		
		/// <summary>
		/// Parameter accessors read DataDefinition.ParameterFields at positions 0 to 6, so the
		/// report's stored parameter order must stay the same. For example,
		/// Parameter_Alarm_Start_Date always reads index 4.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Show_Spotlight_Alarms => DataDefinition.ParameterFields[0]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Show_Activity_Waits => DataDefinition.ParameterFields[1]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Connection_Name => DataDefinition.ParameterFields[2]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Alarm_End_Date => DataDefinition.ParameterFields[3]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Alarm_Start_Date => DataDefinition.ParameterFields[4]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Show_Top_SQL => DataDefinition.ParameterFields[5]; 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IParameterField Parameter_Show_IO => DataDefinition.ParameterFields[6]; 
	
    }

    [ToolboxBitmap(typeof(ExportOptions), "report.bmp")]
	public class CachedSpotlightMasterReport : Component, ICachedReport {
	    public CachedSpotlightMasterReport() { }
		/// <summary>
		/// These three properties ignore assignments, so cacheability, logon sharing and timeout
		/// stay fixed for every instance.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable { get { return true; } set { /* Do nothing*/ } }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo { get { return false; } set { /* Do nothing*/ } }
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut { get { return CachedReportConstants.DEFAULT_TIMEOUT; } set { /* Do nothing*/ } }
		/// <summary>
		/// Builds a new report on every call and copies this component's Site onto it.
		/// </summary>
		public virtual ReportDocument CreateReport() { return  new SpotlightMasterReport { Site = Site, }; }
		/// <summary>
		/// Always returns null without reading the request.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request) {
			string key = null;
			return key;
		}
	}
}
