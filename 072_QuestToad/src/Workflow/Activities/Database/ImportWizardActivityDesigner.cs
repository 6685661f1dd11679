/*
 * Designer for import-template activities that shows an info tip on mouse enter, describing the
 * template and the connection it will use. With the automation connection option, the connection
 * comes from a parent loop branch (set at run time), from a parent database connection activity,
 * or from the activity's own connection description. Otherwise GetTemplateConn loads the template
 * XML from its file or from inline text and pulls out the first connection-like string with
 * connExp.
 */
using System;
using System.Text.RegularExpressions;
using System.Xml;
using Quest.Toad.Workflow.UI;
using Quest.Toad.Workflow.Activities.Database;
using System.IO;
using System.Text;

namespace Quest.Toad.Workflow.Activities.Database
{
    public sealed class ImportWizardActivityDesigner : BaseActivityDesigner
    {
        Regex connExp = new Regex("[a-zA-Z0-9]+://[^@]*@[^/]*");

        public ImportWizardActivityDesigner()
        {
            ActivityImage = Properties.Resources.import_wizard;
        }
        protected override void OnMouseEnter(System.Windows.Forms.MouseEventArgs e)
        {
            ImportWizardActivity activity = this.Activity as ImportWizardActivity;
            if (activity != null)
            {
                // Activate a tooltip.
                StringBuilder toolTip = new StringBuilder();
                toolTip.AppendFormat("Run import template {0}", string.IsNullOrEmpty(activity.ImportTemplate) ? "..." : activity.ImportTemplate);
                toolTip.AppendLine();
                if (activity.UseAutomationConnection)
                {
                    toolTip.AppendLine("Export template will use Automation script connection:");
                    if (activity.Parent is LoopConnectionsBranchActivity)
                    {
                        // The name shown is that of the branch's own parent activity.
                        toolTip.AppendFormat("Connection will be set at run-time by parent '{0}' activity", activity.Parent.Parent.Name); 
                        toolTip.AppendLine();
                    }
                    else if (activity.Parent is DatabaseConnectionActivity)
                        toolTip.AppendLine((activity.Parent as DatabaseConnectionActivity).Connection.NodePath);
                    else if (activity.ConnectionDescription != null)
                        toolTip.AppendLine(activity.ConnectionDescription.NodePath);
                }
                else
                {
                    toolTip.AppendLine("Import template will use template connection:");
                    toolTip.AppendLine(GetTemplateConn(activity.ImportTemplate, activity.ImportTemplateXml));
                }

                ShowInfoTip(!String.IsNullOrEmpty(activity.Description) ? activity.Description : "Run Import Template", toolTip.ToString());
            }
        }
        private string GetTemplateConn(string templatepath, string templateXml)
        {
            string value = string.Empty;
            string typeStr = string.Empty;
            try
            {
                // Open template
                XmlDocument xDoc = new XmlDocument();
                // A null resolver keeps the document from fetching external resources such as DTDs
                // while it loads.
                xDoc.XmlResolver = null;
                // The file is used first. Inline XML is loaded only when it holds an XML
                // declaration or the export engine root tag; otherwise the document stays empty
                // and the match is an empty string.
                if(!string.IsNullOrEmpty(templatepath) && File.Exists(templatepath))
                    xDoc.Load(ToadFile.GenerateFullPath(templatepath));
                else if(!string.IsNullOrEmpty(templateXml))
                    if (templateXml.Contains("<?xml version=") || templateXml.Contains("<Quest.Toad.ImportExport.ExportEngine>"))
                        xDoc.LoadXml(templateXml);

                typeStr = xDoc.OuterXml;
                value = connExp.Match(typeStr).Value;
            }
            catch (Exception ex)
            {
                // Any load or parse failure becomes a message shown in the tip instead of an
                // exception.
                value = string.Format(" The folowing error has occured while opening the file. ({0})", ex.Message);
            }
            return value;
        }
    }
}
