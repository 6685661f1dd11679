using System;

namespace Quest.Toad.Trl
{
	/// <summary>
	/// An object of a list box or combo box: it holds a locator and shows a text for it.
	/// </summary>
	public abstract class TrlHolder
	{
		protected readonly ITrl trl;

		protected TrlHolder(ITrl trl)
		{
			this.trl = trl;
		}

		public ITrl Trl
		{
			get { return trl; }
		}
	}
}
