using System.Windows.Forms.Design;
using System.Windows.Forms;
using System;


namespace Quest.Toad.Workflow.UI
{
	/// <summary>
	/// Extends <see cref="System.ComponentModel.Design.CollectionEditor"/> specifically for naming a workflow file.
	/// </summary>
	public sealed class WorkflowFileCollectionEditor : System.ComponentModel.Design.CollectionEditor
	{
		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="type">The type of the collection.</param>
		public WorkflowFileCollectionEditor(Type type) : base(type) { }

		/// <summary>
		/// Shows contextual help.
		/// </summary>
		protected override void ShowHelp() {
			// Help opens through the application help system rather than the designer's default
			// help.
			Toad.Help.HelpSystem.ShowTopic(this.HelpTopic);
		}

		/// <summary>
		/// Creates the collection form.
		/// </summary>
		/// <returns>The collection form.</returns>
		protected override CollectionForm CreateCollectionForm()
		{
			// The base form is reused and only its caption is replaced with a localized title.
			CollectionForm form = base.CreateCollectionForm();
			form.Text = Toad.Util.Global.GetString(this.GetType(), "File Collection Editor");

			return form;
		}

		/// <summary>
		/// Gets the contextual help topic.
		/// </summary>
		protected override string HelpTopic {
			get {
				// Every collection edited with this editor shares this single automation help
				// topic, whatever the collection type.
				return "Automation\\Automation.htm";
			}
		}
	}
}
