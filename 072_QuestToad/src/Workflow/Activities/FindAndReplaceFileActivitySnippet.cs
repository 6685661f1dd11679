using System;
using System.ComponentModel;
using System.IO;
using System.Workflow.ComponentModel;
using System.Xml.Serialization;

namespace Quest.Toad.Workflow.Activities {
	/// <summary>
	/// Snippet for the <see cref="FindAndReplaceFileActivity"/>.
	/// </summary>
	[ToolboxItem(typeof(SnippetToolboxItem))]
	public sealed class FindAndReplaceFileActivitySnippet : Snippet {
		/// <summary>
		/// Initializes a new instance of the <see cref="FindAndReplaceFileActivitySnippet"/> class.
		/// </summary>
		public FindAndReplaceFileActivitySnippet() { }

		/// <summary>
		/// Initializes a new instance of the <see cref="FindAndReplaceFileActivitySnippet"/> class.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		public FindAndReplaceFileActivitySnippet(string fileName) : base(fileName) { }

		public override Type ActivityType { get { return typeof(FindAndReplaceFileActivity); } }

		public override Activity Load() {
			// The snippet's values are copied into a new activity; reference values such as
			// Descriptions are shared, not copied.
			FindAndReplaceFileActivity activity = new FindAndReplaceFileActivity() {
				Descriptions = this.Descriptions,
				Move = this.Move,
				Overwrite = this.Overwrite,
				DestinationFileName = this.DestinationFileName,
				DestinationFolder = this.DestinationFolder,
				SourceFileName = this.SourceFileName,
				Suffix = this.Suffix,
				Find = this.Find,
				Replace = this.Replace,
			};
			return activity;
		}

		/// <summary>
		/// Generates a <see cref="FindAndReplaceFileActivitySnippet"/> from the supplied <see cref="FindAndReplaceFileActivity"/>
		/// </summary>
		/// <param name="activity">The activity.</param>
		public override void PopulateSnippet(Activity activity) {
			// Values from any other activity type are ignored, and the snippet keeps what it
			// already held.
			FindAndReplaceFileActivity fActivity = activity as FindAndReplaceFileActivity;
			if(fActivity != null) {
				this.Descriptions = fActivity.Descriptions;
				this.Move = fActivity.Move;
				this.Overwrite = fActivity.Overwrite;
				this.DestinationFileName = fActivity.DestinationFileName;
				this.DestinationFolder = fActivity.DestinationFolder;
				this.SourceFileName = fActivity.SourceFileName;
				this.Suffix = fActivity.Suffix;
				this.Find = fActivity.Find;
				this.Replace = fActivity.Replace;
			}
		}

		/// <summary>
		/// Serializes the snippet to disk
		/// </summary>
		/// <param name="activity">The activity.</param>
		public override void Save(Activity activity) {
			this.PopulateSnippet(activity);
			XmlSerializer serializer = new XmlSerializer(this.GetType());
			// Create overwrites an existing file, whereas the IfElse snippet refuses to overwrite
			// one.
			using(FileStream writer = new FileStream(this.FileName, FileMode.Create)) {
				serializer.Serialize(writer, this);
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="FindAndReplaceDescriptionList"/>
		/// </summary>
		public FindAndReplaceDescriptionList Descriptions { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [move].
		/// </summary>
		/// <value><c>true</c> if [move]; otherwise, <c>false</c>.</value>
		public bool Move { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether [overwrite].
		/// </summary>
		/// <value><c>true</c> if [overwrite]; otherwise, <c>false</c>.</value>
		public bool Overwrite { get; set; }
		/// <summary>
		/// Gets or sets the name of the destination file.
		/// </summary>
		/// <value>The name of the destination file.</value>
		public string DestinationFileName { get; set; }
		/// <summary>
		/// Gets or sets the destination folder.
		/// </summary>
		/// <value>The destination folder.</value>
		public string DestinationFolder { get; set; }
		/// <summary>
		/// Gets or sets the name of the source file.
		/// </summary>
		/// <value>The name of the source file.</value>
		public string SourceFileName { get; set; }
		/// <summary>
		/// Gets or sets the suffix.
		/// </summary>
		/// <value>The suffix.</value>
		public string Suffix { get; set; }
		/// <summary>
		/// Gets or sets the find.
		/// </summary>
		/// <value>The find.</value>
		public string Find { get; set; }
		/// <summary>
		/// Gets or sets the replace.
		/// </summary>
		/// <value>The replace.</value>
		public string Replace { get; set; }
	}
}
