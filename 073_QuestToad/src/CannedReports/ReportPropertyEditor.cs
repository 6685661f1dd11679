/*
 * Edits the title, description and SQL queries stored in a canned report's XML file. The
 * constructor reads the file through a DataSet to fill the fields and keeps each loaded value. The
 * OK handler then reloads the raw XML and rewrites only the schema attributes whose text changed,
 * using XPath through the shared navigator and namespace manager. A report with one table uses the
 * designer's single SQL editor, while any other table count gets a tab control with one editor per
 * table, which the OK handler must find again. After saving, the optional refresh callback
 * receives the report file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Quest.Toad.Controls;
using Quest.Toad.Editor;
using Quest.Toad.Gui;
using Quest.Toad.Trl;
using Quest.Toad.Properties;

namespace Quest.Toad.CannedReports {
    public sealed class ReportPropertyEditor : BaseDialogForm {
        private IContainer components = null;
        private ButtonPanelControl buttonPanelControl1;
        private FileInfo report = null;
        private XmlDocument doc = new XmlDocument();
        /// <summary>
        /// org_title, org_desc and org_query keep the text as first loaded, so the OK handler can
        /// tell which values the user changed; org_query[i] belongs to table i.
        /// </summary>
        private string org_title;
        private string org_desc;
        /// <summary>
        /// Table count read from the report; it picks the one-editor or tabbed layout and how many
        /// queries are written back.
        /// </summary>
        private int count;
        private string[] org_query;
        private DevExpress.XtraEditors.MemoEdit edDescription;
        private DevExpress.XtraEditors.TextEdit edTitle;
        private ToadLabel toadLabel3;
        private ToadLabel toadLabel1;
        private EditorControl editorControl1;
        /// <summary>
        /// Created over doc before anything is loaded; the OK handler loads the file into that same
        /// document and queries it through this navigator.
        /// </summary>
        private XPathNavigator navigator;
        private XmlNamespaceManager manager;
        private RefreshReportDelegate refreshDelegate;

        public ReportPropertyEditor(FileInfo report, RefreshReportDelegate refreshDelegate) {
            InitializeComponent();
            this.refreshDelegate = refreshDelegate;
            this.report = report;
            this.buttonPanelControl1.ButtonType = ButtonPanelType.OkCancel;
            this.doc = new XmlDocument();
            navigator = doc.CreateNavigator();
            manager = new XmlNamespaceManager(navigator.NameTable);
            // These prefixes let the XPath expressions reach the XML Schema elements and the
            // msprop attributes in which a DataSet writes its extended properties.
            manager.AddNamespace("xs", "http://www.w3.org/2001/XMLSchema");
            manager.AddNamespace("msprop", "urn:schemas-microsoft-com:xml-msprop");
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(report.FullName);
            this.edTitle.Text = (string)dataSet.ExtendedProperties["Title"];
            org_title = edTitle.Text;
            this.edDescription.Text = (string)dataSet.ExtendedProperties["Desc"];
            org_desc = edDescription.Text;
            count = dataSet.Tables.Count;
            org_query = new string[count];
            // With zero tables this test also fails, so an empty tab control is shown.
            if (count == 1) {
                editorControl1.ReadOnly = false;
                this.editorControl1.Editor.Text = (string)dataSet.Tables[0].ExtendedProperties["AdapterSQL"];
                org_query[0] = editorControl1.Editor.Text;
            }
            else {
                this.Controls.Remove(editorControl1);
                // The tab control takes over the removed editor's size and position.
                var tabs = new XtraTabControl() { Size = editorControl1.Size, Location = editorControl1.Location };
                for (int i = 0; i < count; i++) {
                    DataTable table = dataSet.Tables[i];
                    XtraTabPage page = new XtraTabPage();
                    // In this branch the first tab is labelled Master SQL and every later one
                    // Detail SQL.
                    if (i == 0 && count == 1)
                        page.Text = "SQL";
                    else if (i == 0 && count > 1)
                        page.Text = "Master SQL";
                    else
                        page.Text = "Detail SQL";
                    EditorControl control = new EditorControl();
                    // Tab pages are added in table order, and the OK handler relies on that order.
                    control.Name = table.TableName + "Editor";
                    control.ReadOnly = false;
                    control.Dock = DockStyle.Fill;
                    control.Editor.Text = (string)table.ExtendedProperties["AdapterSQL"];
                    org_query[i] = control.Editor.Text;
                    page.Controls.Add(control);
                    tabs.TabPages.Add(page);
                }
                this.Controls.Add(tabs);
            }
        }

        /// <summary>
        /// Opens the editor for the first TRL's decoded path, keeping only the text after the last
        /// slash: for a/b/report.xml, LastIndexOf gives 3 and the file becomes report.xml, resolved
        /// against the current directory. With no slash, -1 + 1 is 0 and the whole path is used. No
        /// refresh callback is passed and the form is shown without blocking.
        /// </summary>
        public static void OpenPropertyEditor(object sender, ITrl[] trl) {
            string path = TrlParser.Decode(trl[0].Parser.Path);
            int startPos = path.LastIndexOf("/") + 1;
            FileInfo report = new FileInfo(path.Substring(startPos));
            ReportPropertyEditor rpe = new ReportPropertyEditor(report, null);
            rpe.Show();
        }

        private void buttonPanelControl1_CancelButtonClick(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void buttonPanelControl1_OKButtonClick(object sender, EventArgs e) {
            // Edits are applied to the file's current XML, not to the DataSet view.
            doc.Load(report.FullName);
            if (this.org_title != this.edTitle.Text) {
                XPathNavigator nav = navigator.SelectSingleNode("//*/xs:schema/xs:element/@msprop:Title", manager);
                // When the report has no Title attribute yet, one is added to the first child
                // element of xs:schema.
                if (nav == null) {
                    nav = navigator.SelectSingleNode("//*/xs:schema/*", manager);
                    nav.CreateAttribute("msprop", "Title", "urn:schemas-microsoft-com:xml-msprop", this.edTitle.Text);
                }
                else {
                    Replace(doc, "//*/xs:schema/xs:element/@msprop:Title", this.org_title, this.edTitle.Text);
                }
            }
            // Desc, like the queries, is only rewritten if Replace finds the text changed.
            Replace(doc, "//*/xs:schema/xs:element/@msprop:Desc", this.org_desc, this.edDescription.Text);
            if (count == 1) {
                Replace(doc, "//*/xs:complexType/xs:choice/xs:element[" + 1 + "]/@msprop:AdapterSQL", this.org_query[0], this.editorControl1.Editor.Text);
            }
            else {
                XtraTabControl tabs = null;
                // The tab control is found by scanning the form's controls for the first
                // XtraTabControl; if none exists no query is written.
                foreach (Control ctl in this.Controls)
                    if (ctl is XtraTabControl) {
                        tabs = (ctl as XtraTabControl);
                        break;
                    }
                if (tabs != null)
                    for (int i = 0; i < count; i++) {
                        // Each tab's first control is the editor built for it in the constructor;
                        // table i maps to xs:element[i + 1] because XPath positions start at 1.
                        Replace(doc,
                            "//*/xs:complexType/xs:choice/xs:element[" + (i + 1) + "]/@msprop:AdapterSQL",
                            this.org_query[i], (((tabs.TabPages[i]).Controls[0] as EditorControl)).Editor.Text);
                    }
            }
            doc.Save(report.FullName);
            // The callback runs after the save, so a reload sees the new content.
            if (refreshDelegate != null)
                refreshDelegate(report);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Sets every node the expression matches, found through the shared navigator, to
        /// newContent, and does nothing when the text equals the loaded original.
        /// </summary>
        private void Replace(XmlDocument doc, string expression, string orgContent, string newContent) {
            if (orgContent != newContent) {
                foreach (XPathNavigator node in navigator.Select(expression, manager)) {
                    node.SetValue(newContent);
                }
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReportPropertyEditor));
            this.buttonPanelControl1 = new Quest.Toad.Controls.ButtonPanelControl();
            this.edDescription = new DevExpress.XtraEditors.MemoEdit();
            this.edTitle = new DevExpress.XtraEditors.TextEdit();
            this.toadLabel3 = new Quest.Toad.Controls.ToadLabel();
            this.toadLabel1 = new Quest.Toad.Controls.ToadLabel();
            this.editorControl1 = new Quest.Toad.Editor.EditorControl();
            ((System.ComponentModel.ISupportInitialize)(this.edDescription.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edTitle.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.globalImageListManager.SetGlobalImages(this.toolTip, null);
            // 
            // buttonPanelControl1
            // 
            this.buttonPanelControl1.ButtonDistance = 8;
            this.buttonPanelControl1.ButtonMargin = 4;
            this.buttonPanelControl1.ButtonOkExtendedSizeOn = false;
            this.buttonPanelControl1.ButtonType = Quest.Toad.Controls.ButtonPanelType.OkCancel;
            this.buttonPanelControl1.DefaultResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.buttonPanelControl1, "buttonPanelControl1");
            this.buttonPanelControl1.DrawSeparator = true;
            this.buttonPanelControl1.Expanded = false;
            this.helpTopicProvider.SetHelpFile(this.buttonPanelControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.buttonPanelControl1, "");
            this.buttonPanelControl1.Name = "buttonPanelControl1";
            this.buttonPanelControl1.CancelButtonClick += new System.EventHandler(this.buttonPanelControl1_CancelButtonClick);
            this.buttonPanelControl1.OKButtonClick += new System.EventHandler(this.buttonPanelControl1_OKButtonClick);
            // 
            // edDescription
            // 
            resources.ApplyResources(this.edDescription, "edDescription");
            this.helpTopicProvider.SetHelpFile(this.edDescription, "");
            this.helpTopicProvider.SetHelpTopic(this.edDescription, "");
            this.edDescription.Name = "edDescription";
            this.edDescription.ToolTipController = this.toolTip;
            // 
            // edTitle
            // 
            resources.ApplyResources(this.edTitle, "edTitle");
            this.helpTopicProvider.SetHelpFile(this.edTitle, "");
            this.helpTopicProvider.SetHelpTopic(this.edTitle, "");
            this.edTitle.Name = "edTitle";
            this.edTitle.ToolTipController = this.toolTip;
            // 
            // toadLabel3
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel3, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel3, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel3, "");
            resources.ApplyResources(this.toadLabel3, "toadLabel3");
            this.toadLabel3.Name = "toadLabel3";
            // 
            // toadLabel1
            // 
            this.globalImageListManager.SetGlobalImages(this.toadLabel1, null);
            this.helpTopicProvider.SetHelpFile(this.toadLabel1, "");
            this.helpTopicProvider.SetHelpTopic(this.toadLabel1, "");
            resources.ApplyResources(this.toadLabel1, "toadLabel1");
            this.toadLabel1.Name = "toadLabel1";
            // 
            // editorControl1
            // 
            this.editorControl1.AllowBreakpoints = false;
            this.editorControl1.AllowDrop = true;
            resources.ApplyResources(this.editorControl1, "editorControl1");
            this.editorControl1.EditorForm = null;
            this.editorControl1.Encoding = null;
            this.helpTopicProvider.SetHelpFile(this.editorControl1, "");
            this.helpTopicProvider.SetHelpTopic(this.editorControl1, "");
            this.editorControl1.HighPerformanceMode = false;
            this.editorControl1.Name = "editorControl1";
            this.editorControl1.ReadOnly = false;
            // 
            // ReportPropertyEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.editorControl1);
            this.Controls.Add(this.toadLabel3);
            this.Controls.Add(this.edTitle);
            this.Controls.Add(this.edDescription);
            this.Controls.Add(this.toadLabel1);
            this.Controls.Add(this.buttonPanelControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.MaximizeBox = true;
            this.Name = "ReportPropertyEditor";
            ((System.ComponentModel.ISupportInitialize)(this.edDescription.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edTitle.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
