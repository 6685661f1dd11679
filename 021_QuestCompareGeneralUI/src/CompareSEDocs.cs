namespace Quest.Compare.General.UI
{
	/// <summary>
	/// Contain compared documents (Code+SyntaxEditor+Notify+Special+ContainedSourceAdds+Blocks).
	/// </summary>
	public class CompareSEDocs : CNSComparedDocs
	{
		/// <summary>
		/// The value 1024 is passed as the initial length, but the base classes do not use it. Both
		/// editors are linked back to this object.
		/// </summary>
		public CompareSEDocs(SEDocumentAdv syneditorFirst, SEDocumentAdv syneditorSecond) : base(syneditorFirst, syneditorSecond, 1024)
		{
			syneditorFirst.ComparedDocs = this;
			syneditorSecond.ComparedDocs = this;
		}


		/// <summary>
		/// Dispose resources
		/// </summary>
		public override void Dispose()
		{
			Dispose(true);
		}


		/// <summary>
		/// Overloaded!
		/// Dispose resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
	}
}
