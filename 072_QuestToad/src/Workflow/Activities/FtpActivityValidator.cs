/*
 * Checks an FTP activity and adds errors for a missing connection, a password that is not saved or
 * is empty, upload files with no destination directory, and a missing operation. The checks run
 * only once the activity has a parent, and the collected errors are both stored on the activity
 * and returned.
 */
using System;
using System.Workflow.ComponentModel.Design;
using System.Workflow.Runtime.Hosting;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel;
using System.Workflow.Runtime;
using System.Workflow.Activities;
using System.Workflow.ComponentModel.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;

namespace Quest.Toad.Workflow.Activities
{
    public sealed class FtpActivityValidator : ActivityValidator
    {
        public override ValidationErrorCollection Validate(ValidationManager manager, object obj)
        {
            ValidationErrorCollection errors = base.Validate(manager, obj); // collection of errors to be validated
            FtpActivity act = obj as FtpActivity; // The activity being checked

            if (act.Parent != null && act != null) // Can't check until the activity has been added to a parent
            {
                if (string.IsNullOrEmpty(act.FtpConnection))
                    errors.Add(new ValidationError("FTP connection is not specified", 100, false, "FtpConnection"));
                // A root attribute Save equal to "false" is reported as a missing password without
                // looking further; an absent attribute counts as true.
                if (!string.IsNullOrEmpty(act.FtpXmlData))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.LoadXml(act.FtpXmlData);
                    bool bFound = true;
                    if (doc.DocumentElement != null)
                    {
                        XmlAttribute savedAtt = doc.DocumentElement.Attributes["Save"];
                        if (savedAtt != null)
                        {
                            bFound = bool.Parse(savedAtt.InnerText);
                        }
                        
                    }
                    if (!bFound)
                    {
                        errors.Add(new ValidationError("Password is needed for this FTP connection", 100, false, "FtpConnection"));
                    }
                    else
                    {
                        // Otherwise the XML must contain a Password element with text, so a lone
                        // <Password></Password> still gives the error.
                        bFound = false;
                        XmlNodeList nodes = doc.GetElementsByTagName("Password");
                        foreach (XmlNode node in nodes)
                        {
                            if (node.Name.Equals("Password", StringComparison.InvariantCultureIgnoreCase) && !string.IsNullOrEmpty(node.InnerText))
                            {
                                bFound = true;
                                break;
                            }
                        }
                        if (!bFound)
                        {
                            errors.Add(new ValidationError("Password is needed for this FTP connection", 100, false, "FtpConnection"));
                        }
                    }
                }
                // Upload files without a destination are reported under RemoteDirectory, and a
                // null FtpOperationOptions is reported with code 200.
                if (act.UploadFiles.Count > 0 && string.IsNullOrEmpty(act.UploadDirectory))
                    errors.Add(new ValidationError("FTP destination directory is not specified", 100, false, "RemoteDirectory"));

                if (act.FtpOperationOptions == null)
                    errors.Add(new ValidationError("FTP operation not defined", 200, false, "FtpOperationOptions"));
                // Errors are assigned only inside this branch, so an activity without a parent
                // keeps its previous Errors.
                act.Errors = errors;
            }
            return errors;
        }
    }
}
