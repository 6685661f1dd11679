/*
 * Persists a pause activity's configuration as a toolbox snippet, so a pause with preset seconds
 * can be dragged onto the design surface. Save first calls PopulateSnippet to copy Seconds from
 * the given activity, then XML-serializes the snippet to the file named in the base class. Load
 * goes the other way and builds a new PauseActivity seeded with the stored Seconds. Seconds is the
 * only value carried between the activity and the snippet file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Workflow.ComponentModel;

namespace Quest.Toad.Workflow.Activities
{
	/// <summary>
	/// Persists/loads a pause activity. Allows the user to create a custom
	/// pause activity if wanted (used when dragging a pause activity on the
	/// toad design surface on the quick access tabs).
	/// </summary>
	[ToolboxItem(typeof(SnippetToolboxItem))]
	public sealed class PauseActivitySnippet : Snippet
	{
		/// <summary>
		/// Creates an empty pause activity snippet.
		/// </summary>
		public PauseActivitySnippet()
		{
		}

		/// <summary>
		/// Creates a pause activity snippet based on the provided file.
		/// </summary>
		/// <param name="fileName">
		/// The path and file name of the file holding the snippet information.
		/// </param>
		public PauseActivitySnippet(string fileName)
			: base(fileName)
		{
		}

		/// <summary>
		/// Returns the type of the activity.
		/// </summary>
		public override Type ActivityType
		{
			// Tells the snippet base which activity type this snippet produces.
			get { return typeof(PauseActivity); }
		}

		/// <summary>
		/// Without user intervention, this function would load the default snippet.
		/// Here we load the default snippet with the only exception that we seed the
		/// custom activity with seconds from this instance (which has already user
		/// provided information).
		/// </summary>
		/// <returns>Custom configured activity.</returns>
		public override Activity Load()
		{
			// Each call creates a fresh activity, and Seconds is the only value copied into it.
			return new PauseActivity() { Seconds = this.Seconds };
		}

		/// <summary>
		/// Populates this instance of a pause activity snippet based on the provided
		/// activity.
		/// </summary>
		/// <param name="activity">
		/// Provides all the necessary parameters to intialize the pause activity snippet.
		/// </param>
		public override void PopulateSnippet(Activity activity)
		{
			// An activity that is not a PauseActivity gives null here, so Seconds keeps its
			// current value.
			PauseActivity pa = activity as PauseActivity;
			if (pa != null)
				this.Seconds = pa.Seconds;
		}

		/// <summary>
		/// This method serializes the current instance of the pause activity snippet to
		/// the file the object was constructed with.
		/// </summary>
		/// <param name="activity">
		/// This parameter should be ignored. The activity function call calls populate snippet
		/// first specifying the correct instance. What this code is then doing is to save
		/// that information to file.
		/// </param>
		public override void Save(Activity activity)
		{
			// Copies Seconds from the activity first, so the file records the activity's current
			// setting rather than stale snippet state.
			PopulateSnippet(activity);
			// The serializer is built for the runtime type and writes its public read/write
			// properties, Seconds among them.
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			// FileMode.Create replaces any existing snippet file with the same name or creates a
			// new one.
			using (FileStream fs = new FileStream(this.FileName, FileMode.Create))
			{
				serializer.Serialize(fs, this);
			} //using
		} // function Save

		/// <summary>
		/// The only record needed to be provided in custom snippets for the pause activity
		/// shipped with toad is the number of seconds the activity should sleep.
		/// </summary>
		public int Seconds
		{
			get;
			set;
		}

	} // class PauseActivitySnippet
} // namespace Quest.Toad.Workflow.Activities
