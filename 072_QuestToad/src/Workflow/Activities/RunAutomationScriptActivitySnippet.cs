/*
 * A snippet for RunAutomationScriptActivity that stores only its AutomationScript text. Load
 * builds a fresh activity carrying that script. PopulateSnippet copies the script back from an
 * activity. Save runs PopulateSnippet first, then writes this snippet as XML to FileName.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities
{
	[ToolboxItem(typeof(SnippetToolboxItem))]
	public sealed class RunAutomationScriptActivitySnippet : Snippet 
	{
		public RunAutomationScriptActivitySnippet()
		{ }

		public RunAutomationScriptActivitySnippet(string fileName) : base(fileName)
		{ }

		#region Properties

		public override Type ActivityType
		{
			get { return typeof (RunAutomationScriptActivity); }
		}
	    public string AutomationScript { get; set; }

		#endregion

		#region ISnippet Members

		public override Activity Load()
		{
			var activity = new RunAutomationScriptActivity();

			activity.AutomationScript = AutomationScript;
			return activity;
		}

		public override void PopulateSnippet(Activity activity)
		{
			// An activity of any other type leaves the stored script unchanged.
			var ssActivity = activity as RunAutomationScriptActivity;
			if (ssActivity != null)
			{
				AutomationScript = ssActivity.AutomationScript;
			}
		}

		public override void Save(Activity activity)
		{
			PopulateSnippet(activity);

            // Serializing by GetType() writes this snippet's own type; FileMode.Create replaces
            // any existing file.
            var ser = new XmlSerializer(GetType());
            using (var xmlstream = new FileStream(FileName, FileMode.Create))
            {
                ser.Serialize(xmlstream, this);
            }
		}

		#endregion
	}
}
