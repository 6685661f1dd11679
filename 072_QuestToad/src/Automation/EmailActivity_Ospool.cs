/*
 * Declares the e-mail transport and attachment-content choices for automation, plus two designer
 * contracts: IAttachment exposes a list of file descriptions, and IValidationErrors pairs an error
 * collection with an event that hands a ValidationErrorCollection to its subscribers. Both
 * IValidationErrors members are hidden from the property grid and from designer serialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;
using System.Timers;
using System.Windows.Forms;
using System.Xml.Serialization;

using System.Workflow.ComponentModel;
using System.Workflow.ComponentModel.Compiler;
using System.Workflow.ComponentModel.Design;
using System.Workflow.ComponentModel.Serialization;
using System.Workflow.Runtime;
using System.Workflow.Activities;

using Quest.Toad.Automation;

namespace Quest.Toad.Automation
{
    public enum EmailType
    {
        SMTP,
        MAPI
    }

    public enum Emailinclude
    {
        None,
        Messages,
        Log
    }
}

namespace Quest.Toad.Workflow.Activities
{
    internal interface IAttachment
    {
        List<FileDescription> Items { get; }
    }

    /// <summary>
    /// Handlers receive the whole collection in a single call rather than one error at a time.
    /// </summary>
    public delegate void ValidateErrors(ValidationErrorCollection errors);
    public interface IValidationErrors
    {

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        event ValidateErrors ValErrors;
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        System.Workflow.ComponentModel.Compiler.ValidationErrorCollection Errors { get; set; }

    }
}
