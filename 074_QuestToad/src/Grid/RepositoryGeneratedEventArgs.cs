using System;
using DevExpress.XtraEditors.Repository;

namespace Quest.Toad.Grid
{
	/// <summary>
	/// Names the editor that the <see cref="RepositoryGenerator"/> has just made, before it joins
	/// the grid's repository.
	/// </summary>
	public class RepositoryGeneratedEventArgs : EventArgs
	{
		private readonly RepositoryItem item;

		public RepositoryGeneratedEventArgs(RepositoryItem item)
		{
			this.item = item;
		}

		public RepositoryItem Item
		{
			get { return item; }
		}
	}
}
