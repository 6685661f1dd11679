/*
 * Tags a code element as usable off the main thread, with an optional description string that
 * Value returns. Value is empty when the parameterless constructor is used, and the attribute is
 * neither repeatable nor inherited.
 */
using System;

namespace Quest.Toad.Util
{
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Delegate, AllowMultiple=false, Inherited=false)]
	public sealed class UsableFromNonMainThreadAttribute : Attribute
	{
		/// <summary>
		/// Constructors
		/// </summary>
		public UsableFromNonMainThreadAttribute()
		{
		}

		public UsableFromNonMainThreadAttribute(string sDoNotUseDescription)
		{
			
			_sValue = sDoNotUseDescription;
		}
		
		/// <summary>
		/// Properties 
		/// </summary>
		public string Value 
		{
			get 
			{ 
				return(_sValue); 
			}
		}

		private string _sValue = string.Empty;
	}
}
