using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities {
	/// <summary>
	/// Snippet for my IfElse-esque activity
	/// </summary>
	[ToolboxItem(typeof(SnippetToolboxItem))]
	public sealed class VariableIfElseActivitySnippet : SnippetComposite {
		/// <summary>
		/// Initializes a new instance of the <see cref="VariableIfElseActivitySnippet"/> class.
		/// </summary>
		public VariableIfElseActivitySnippet() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="VariableIfElseActivitySnippet"/> class.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public VariableIfElseActivitySnippet(string fileName) : base(fileName) { }

		/// <summary>
		/// Branch snippets in order; Load adds them to the new activity in this same order.
		/// </summary>
		public List<VariableIfElseBranchActivitySnippet> ChildSnippets { get { return childSnippets; } set { childSnippets = value; } }
		private List<VariableIfElseBranchActivitySnippet> childSnippets = new List<VariableIfElseBranchActivitySnippet>();

		public override Type ActivityType { get { return typeof(VariableIfElseActivity); } }

		/// <summary>
		/// Builds a fresh IfElse activity and rebuilds each branch from its snippet.
		/// </summary>
		public override Activity Load() {
			VariableIfElseActivity activity = new VariableIfElseActivity();
			foreach(VariableIfElseBranchActivitySnippet snippet in this.ChildSnippets) {
				activity.Activities.Add(snippet.Load());
			}
			return activity;
		}

		/// <summary>
		/// Populates the snippet with branch snippets from the supplied <see cref="VariableIfElseActivity"/>
		/// </summary>
		/// <param name="activity">The activity.</param>
		public override void PopulateSnippet(Activity activity) {
			VariableIfElseActivity fActivity = activity as VariableIfElseActivity;
			if (fActivity != null) {
				// Children that are not branch activities are skipped; branches are appended to
				// any that are already present, not replacing them.
				foreach(Activity a in fActivity.Activities) {
					VariableIfElseBranchActivity branch = a as VariableIfElseBranchActivity;
					if (branch != null) {
						VariableIfElseBranchActivitySnippet snippet = new VariableIfElseBranchActivitySnippet();
						snippet.PopulateSnippet(branch);
						this.ChildSnippets.Add(snippet);
					}
				} 
			}
		}

		/// <summary>
		/// Serializes the snippet to disk
		/// </summary>
		/// <param name="activity">The activity.</param>
		public override void Save(Activity activity) {
			this.PopulateSnippet(activity);
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			// Create replaces the file if it already exists, so an existing snippet file is
			// updated.
			using(FileStream writer = new FileStream(this.FileName, FileMode.Create)) {
				serializer.Serialize(writer, this);
			}
		}
	}
}
