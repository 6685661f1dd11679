using System;
using ASE = ActiproSoftware.SyntaxEditor;
using System.IO;
using Quest.Toad.Automation;
using System.Workflow.ComponentModel.Serialization;
using System.Xml.Serialization;
using System.Workflow.ComponentModel.Compiler;
using System.Collections.Generic;
using System.Workflow.ComponentModel;
using System.ComponentModel;
using System.Workflow.ComponentModel.Design;
using Quest.Toad.Util;
using Quest.Toad.Properties;


namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Snippet that stores the variable assignments of a VariableValueActivity
	/// </summary>
	[ToolboxItem(typeof(SnippetToolboxItem))]
	public sealed class VariableValueActivitySnippet : Snippet
	{
		/// <summary>
		/// Holds the list taken from the activity; the same list object is shared, not copied.
		/// </summary>
		List<SetVariableDescription> setVariableDescriptions ;
		public List<SetVariableDescription> SetVariableDescriptions
		{
			get
			{
				return setVariableDescriptions;
			}
			set
			{
				setVariableDescriptions = value;
			}
		}

		#region Constructors
		/// <summary>
		/// Default constructor
		/// </summary>
		public VariableValueActivitySnippet()
		{
		}
		public VariableValueActivitySnippet(string fileName)
			: base(fileName)
		{
		}
#endregion

		/// <summary>
		/// Type of activity
		/// </summary>
		public override Type ActivityType
		{
			get
			{
				return typeof(VariableValueActivity);
			}
		}
		/// <summary>
		/// Create a new activity from the snippet data.
		/// </summary>
		public override Activity Load()
		{
			VariableValueActivity activity = new VariableValueActivity();
			// The new activity receives the snippet's list itself, so edits to one show in the
			// other.
			activity.SetVariableDescriptions = SetVariableDescriptions;
			return activity;
		}
		/// <summary>
		/// Populate the snippet data from the activity that is being snippeted.
		/// WorkflowDesigner provides existing activity as a parameter.
		/// </summary>
		public override void PopulateSnippet(Activity activity)
		{
			VariableValueActivity valueActivity = activity as VariableValueActivity;
			// Any other activity type leaves the snippet data unchanged.
			if (valueActivity != null)
			{
				SetVariableDescriptions = valueActivity.SetVariableDescriptions;
			}
		}
		/// <summary>
		/// Save activity. The snippet is populated from the activity and then
		/// stored to the file with XmlSerializer.
		/// </summary>
		/// <param name="activity">Activity instance that the snippet is exposing via this snippet.</param>
		public override void Save(Activity activity)
		{
			PopulateSnippet(activity);
				
			// serialize XmlSerializeableActivity to the file
			XmlSerializer xmlSerializer = new XmlSerializer(GetType());
			// FileMode.Create replaces an existing template file of the same name.
			using ( FileStream fs = new FileStream( FileName, FileMode.Create))
			{
				xmlSerializer.Serialize(fs, this);
			}
		}
	}
}
