/*
 * Runs the DevExpress report wizard over an XtraReport. The constructor installs ToadReportBuilder
 * as the wizard. Run shows an XtraReportWizardForm with pages chosen by newReport and subReport,
 * and calls BuildReport only when the dialog returns OK. BuildReport takes one of two paths. If
 * LayoutReport is set, it copies styles and non-detail bands from that report. Otherwise it adds a
 * logo banner, page bookmarks and odd/even data styles to the generated report. Both paths end by
 * calling EnsureDetailBands when the report is a BaseReport.
 */
namespace Quest.Toad.DataReport {
	using System;
	using System.IO;
	using System.Reflection;
	using System.Drawing;
	using System.Data.OleDb;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.ComponentModel.Design;
	using System.Data;

	using DevExpress.XtraPrinting;
	using DevExpress.XtraReports.UI;
	using DevExpress.XtraReports.Design;
	using DevExpress.XtraReports.Native;

	using Quest.Toad.Util;
	using Quest.Toad.Util.Iterators;
	using Quest.Toad.Notification;

	public sealed class WizardRunner : XRWizardRunnerBase {
		private bool newReport;
		private bool subReport;

		/// <summary>
		/// Reads a PNG embedded under this type's namespace, so "ReportWizardStart" becomes
		/// Quest.Toad.DataReport.ReportWizardStart.png. A missing resource makes the call throw.
		/// </summary>
		public static Image GetWatermarkImage(string image) {
			Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(WizardRunner).Namespace + "." + image + ".png");
			try {
				using (Image picture = Image.FromStream(stream)) {
					// Image.FromStream needs its stream kept open, so the image is copied into an
					// independent Bitmap before the stream closes.
					return new Bitmap(picture);
				}
			} finally {
				stream.Close();
			}
		}

		public WizardRunner(XtraReport report, bool newReport, bool subReport)
			: base(report) {
			this.Wizard = new ToadReportBuilder(report);
			this.newReport = newReport;
			this.subReport = subReport;
		}

		internal class ToadReportBuilder : NewStandardReportWizard {
			public ToadReportBuilder(XtraReport report)
				: base(report) {
			}

			/// <summary>
			/// Each column of the first table becomes a field, with its column name used as both
			/// the field name and the caption. With no dataset or no tables, the field list stays
			/// empty.
			/// </summary>
			public override void FillFields() {
				ClearFields();
				if(Dataset == null || Dataset.Tables.Count == 0) return;
				foreach(System.Data.DataColumn column in Dataset.Tables[0].Columns) {
					Fields.Add(column.ColumnName, column.ColumnName);
				}
			}
			
			/// <summary>
			/// When set before BuildReport, its styles and bands replace the generated ones.
			/// BuildReport then disposes it and resets it to null, so it is applied only once.
			/// </summary>
			public XtraReport LayoutReport {
				get;
				set;
			}
			 
			public override void BuildReport() {
				
				base.BuildReport();

				if (LayoutReport != null) {
					foreach (XRControlStyle local in new IterIsolate(Report.StyleSheet)) {
						DesignerHost.Container.Remove(local);
						Report.StyleSheet.Remove(local);
					}

					// Clones keep the source style names, so AddControlToHost can find them by
					// name in Report.StyleSheet.
					foreach (XRControlStyle style in new IterIsolate(LayoutReport.StyleSheet)) {
						XRControlStyle clone = (XRControlStyle)style.Clone();
						DesignerHost.Container.Add(clone, style.Name);
						Report.StyleSheet.Add(clone);
					}

					ClearBands();
					// Each band is detached from LayoutReport first. Detail, group and
					// detail-report bands are dropped rather than copied.
					foreach (Band band in new IterIsolate(LayoutReport.Bands)) {
						LayoutReport.Bands.Remove(band);
						if (!(band is DetailBand || band is GroupBand || band is DetailReportBand)) {
							DesignerHost.Container.Add(band);
							AddControlToHost(band);
							Report.Bands.Add(band);
						}
					}
					LayoutReport.Dispose();
					LayoutReport = null;
				} else {
					PageHeaderBand pb = null;
					XRControl oc = null;
					int oh = 0;

					// Bands are scanned in order up to the first page header. Tables lose vertical
					// anchoring. The first label in a report header takes a non-empty dataset
					// Title, becomes its own bookmark, and is kept in oc as the bookmark parent.
					// oh keeps that header's original height.
					foreach (Band band in Report.Bands) {
						if (band.Controls.Count > 0)
							foreach (XRControl control in band.Controls)
								if (control is XRTable)
									control.AnchorVertical = VerticalAnchorStyles.None;
						if (band is ReportHeaderBand && band.Controls.Count > 0)
							foreach (XRControl control in band.Controls)
								if (control is XRLabel) {
									DataSet ds = Report.DataSource as DataSet;
									// Without a DataSet source, oc stays null and the page label
									// gets no bookmark parent.
									if (ds == null)
										break;
									if (ds.ExtendedProperties["Title"] != null && ds.ExtendedProperties["Title"].ToString().Length > 0)
										control.Text = ds.ExtendedProperties["Title"] as string;
									control.Bookmark = control.Text;
									oc = control;
									break;
								}
						if (band is PageHeaderBand) {
							pb = (PageHeaderBand)band;
							oh = pb.Height;
							break;
						}
					}

					// A header found this way leaves oh at 0, so its new height is only the banner
					// offset.
					if (pb == null)
						pb = GetBandByType(typeof(PageHeaderBand)) as PageHeaderBand;

					// The questLabel name check stops a repeated build from adding a second
					// banner.
					if (pb != null && pb.FindControl("questLabel", false) == null) {
						Image i = BaseReport.GetReportImage();
						int width = Report.PageWidth - Report.Margins.Left - Report.Margins.Right;
						int pad = GraphicsUnitConverter.Convert(6, DevExpress.XtraPrinting.GraphicsDpi.Pixel, Report.Dpi);
						XRLabel label = (XRLabel)DesignerHost.CreateComponent(typeof(XRLabel), "questLabel");
						if (oc != null) {
							string id = "Page";
							label.Bookmark = id;
							label.BookmarkParent = oc;
						}
						label.TextAlignment = TextAlignment.MiddleLeft;
						label.Text = Global.GetString(typeof(WizardRunner), "Report generated by {0}", Global.ApplicationTitle);
						// The label is placed two of its own heights down; with height 20 its Top
						// becomes 40.
						label.Top = label.Height * 2;
						label.Scripts.OnPrintOnPage = "Logo_PrintOnPage";
						// The script runs for each printed page and renames the label's bookmark
						// using a 1-based index, so PageIndex 0 gives "Page 1".
						Report.ScriptsSource += @"
void Logo_PrintOnPage(object sender, PrintOnPageEventArgs e)
{
  ((XRLabel) sender).Bookmark = String.Format(""Page {0}"", e.PageIndex + 1);
}
";

						XRControlStyle styleLogo = new XRControlStyle(Color.Blue, Color.Black, DevExpress.XtraPrinting.BorderSide.Top | DevExpress.XtraPrinting.BorderSide.Bottom, 1, new Font("Arial", label.Font.Size, System.Drawing.FontStyle.Bold), Color.White, TextAlignment.MiddleLeft);
						styleLogo.Name = "Logo";
						Report.StyleSheet.Add(styleLogo);
						label.Styles.Style = styleLogo;

						// Existing header controls shift down by the banner bottom plus pad. For
						// example, Top 40, height 20 and pad 6 give vertOff 66, and the header
						// grows to 66 plus oh.
						int vertOff = label.Bottom + pad;
						foreach (XRControl control in pb.Controls)
							control.Location = new Point(control.Location.X, control.Location.Y + vertOff);
						pb.Height = vertOff + oh;

						// The logo is scaled to three label heights while keeping its aspect
						// ratio, with integer division. A 200x100 image with label height 20
						// becomes 120x60.
						int imgHeight = label.Height * 3;
						int imgWidth = i.Width * imgHeight / i.Height;
						Image ni = new Bitmap(i, new Size(imgWidth, imgHeight));
						label.Left = pad;
						label.Width = width - pad * 2;
						XRPictureBox lpb = (XRPictureBox)DesignerHost.CreateComponent(typeof(XRPictureBox));
						lpb.Size = ni.Size;
						lpb.Image = ni;
						// The picture is right-aligned with the label and sits at the top of the
						// band. The label is sent to the back so the picture draws over it.
						lpb.Left = label.Right - imgWidth;
						lpb.Top = 0;
						pb.Controls.Add(lpb);
						pb.Controls.Add(label);
						label.SendToBack();
					}

					// The odd and even row styles are derived from DataField only when absent, so
					// existing customised styles survive; the even style gets a WhiteSmoke
					// background.
					if (Report.StyleSheet["DataFieldOdd"] == null) {
						XRControlStyle df = new XRControlStyle(Report.StyleSheet["DataField"]);
						df.Name = "DataFieldOdd";
						Report.StyleSheet.Add(df);
					}
					if (Report.StyleSheet["DataFieldEven"] == null) {
						XRControlStyle dfe = new XRControlStyle(Report.StyleSheet["DataField"]);
						dfe.Name = "DataFieldEven";
						dfe.BackColor = Color.WhiteSmoke;
						Report.StyleSheet.Add(dfe);
					}
				}

				{
					BaseReport br = Report as BaseReport;
					if (br != null)
						br.EnsureDetailBands();
				}
			}

			/// <summary>
			/// Registers a control and all its descendants with the designer. Each style reference
			/// is rebound to the same-named style in Report.StyleSheet, so moved bands use the
			/// cloned styles rather than those of the disposed LayoutReport.
			/// </summary>
			private void AddControlToHost(XRControl control) {
				DesignerHost.Container.Add(control);
				if (control.Styles.EvenStyle != null)
					control.Styles.EvenStyle = Report.StyleSheet[control.Styles.EvenStyle.Name];
				if (control.Styles.OddStyle != null)
					control.Styles.OddStyle = Report.StyleSheet[control.Styles.OddStyle.Name];
				if (control.Styles.Style != null)
					control.Styles.Style = Report.StyleSheet[control.Styles.Style.Name];
				foreach (XRControl ctrl in control.Controls) {
					AddControlToHost(ctrl);
				}
			}
		}

		/// <summary>
		/// Returns OK only when the dialog is accepted and BuildReport finishes. Any other close
		/// calls Wizard.Cancel. An exception while showing, building or cancelling is passed to
		/// NotificationManager and yields Cancel.
		/// </summary>
		public DialogResult Run() {
			using (XtraReportWizardForm form = new XtraReportWizardForm(Wizard.DesignerHost)) {
				form.Text = Global.GetString(typeof(WizardRunner), "Toad Data Report Wizard");
				form.Controls.AddRange(GetPages());
				try {
					DialogResult result = form.ShowDialog();
					if(result == DialogResult.OK) {
						Wizard.BuildReport();
						return DialogResult.OK;
					}
					Wizard.Cancel();

				} catch(Exception ex) {
					NotificationManager.Exception(this, ex);
				} 
				return DialogResult.Cancel;
			}
		}

		/// <summary>
		/// New reports add AddScriptWizardPage, and new non-subreports also add
		/// AddRelationWizardPage. Editing an existing report shows neither page.
		/// </summary>
		private Control[] GetPages() {
			if (newReport) {
				if (subReport) {
					return new Control[] {	new CustomWelcomePage(this), 
					new AddScriptWizardPage(this), 
					new WizPageChooseFields(this),
					new WizPageGrouping(this),
					new WizPageSummary(this),
					new WizPageGroupedLayout(this),
                    new WizPageUngroupedLayout(this),
					new WizPageStyle(this),
					new CustomReportTitlePage(this),
					new WizPageLabelType(this),
					new WizPageLabelOptions(this), };
				} else {
					return new Control[] {
					new CustomWelcomePage(this), 
					new AddScriptWizardPage(this), 
					new AddRelationWizardPage(this), 
					new WizPageChooseFields(this),
					new WizPageGrouping(this),
					new WizPageSummary(this),
					new WizPageGroupedLayout(this),
                    new WizPageUngroupedLayout(this),
					new WizPageStyle(this),
					new CustomReportTitlePage(this),
					new WizPageLabelType(this),
					new WizPageLabelOptions(this), };
				}
			} else {
				return new Control[] {	new CustomWelcomePage(this),
					new WizPageChooseFields(this),
					new WizPageGrouping(this),
					new WizPageSummary(this),
					new WizPageGroupedLayout(this), 
                    new WizPageUngroupedLayout(this), 
					new WizPageStyle(this),
					new CustomReportTitlePage(this),
					new WizPageLabelType(this),
					new WizPageLabelOptions(this), };
			}
		}

		sealed class CustomWelcomePage : WizPageWelcome {
			public CustomWelcomePage(XRWizardRunnerBase wizard)
				: base(wizard) {
				titleLabel.Text = Global.GetString(typeof(WizardRunner), "Welcome to the Toad Report Wizard");
				watermarkPicture.Image = WizardRunner.GetWatermarkImage("ReportWizardStart");
			}
		}

		public static WizardRunner CreateWizardRunner(XtraReport report, bool newReport, bool subreport) {
			return new WizardRunner(report, newReport, subreport);
		}
	}
}
