using System;

namespace Torritix.Common.Attributes
{
	/// <summary>
	/// Base of the attributes that attach one integer to a member (e.g. LargeIconIndexAttribute).
	/// </summary>
	public abstract class IntValuedAttribute : Attribute
	{
		private readonly int value;

		protected IntValuedAttribute(int value)
		{
			this.value = value;
		}

		public int Value
		{
			get { return value; }
		}
	}
}
