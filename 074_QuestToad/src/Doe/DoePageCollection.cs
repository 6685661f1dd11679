using System;
using System.Collections.Generic;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The pages of an object editor, in their order in its page list.
	/// </summary>
	public class DoePageCollection : List<Base.DoePageControl>
	{
		private readonly BaseDoeForm owner;

		public DoePageCollection(BaseDoeForm owner)
		{
			this.owner = owner;
		}

		/// <summary>The editor the pages belong to.</summary>
		public BaseDoeForm Owner
		{
			get { return owner; }
		}
	}
}
