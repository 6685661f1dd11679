using System;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Attribute for defining that unfiltered globalized properties need to be made available.
	/// This is only needed when a class contains propriety properties with a filtered globalized  
	/// definition. i.e. two program sections refering to the same property
	/// </summary>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class UnfilteredAttribute : Attribute 
	{
		/// <summary>
		/// Set once in the constructor and read-only afterwards; there is no parameterless form, so
		/// the value must always be given.
		/// </summary>
		bool unfiltered;

		/// <summary>
		/// Default constructor.
		/// </summary>
		/// <param name="unfiltered">
		/// Weather or not the property should be globalizable, or globalized in a different section
		/// </param>
		public UnfilteredAttribute(bool unfiltered)
		{
			this.unfiltered = unfiltered;
		}

		/// <summary>
		/// Gets a value indicating wether or not the property should be globalizable.
		/// </summary>
		public bool Unfiltered
		{
			get
			{
				return unfiltered;
			}
		}
	}
}
