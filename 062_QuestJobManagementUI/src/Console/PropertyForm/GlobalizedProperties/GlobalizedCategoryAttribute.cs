/*
 * Holds a resource key for a property's category, which GlobalizedPropertyDescriptor.Category
 * resolves through resources instead of showing the key itself.
 */
using System;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
	/// <summary>
	/// Allowed once per property and inherited by overriding properties.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property,AllowMultiple=false,Inherited=true)]
	public class GlobalizedCategoryAttribute : Attribute 
	{
		private string resourceValue="";

        public GlobalizedCategoryAttribute(string value)
        {
            this.resourceValue = value;
        }

        public string Value
        {
            get 
            { 
                return this.resourceValue; 
            }
            set
            {
                this.resourceValue = value;
            }
        }

	}
	

}
