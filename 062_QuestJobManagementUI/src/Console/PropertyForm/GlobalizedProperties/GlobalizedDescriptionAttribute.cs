/*
 * Holds a resource key for a property's description, which
 * GlobalizedPropertyDescriptor.Description resolves through resources, falling back to the plain
 * description when absent.
 */
using System;

namespace Quest.JobManagement.UI.Console.PropertyForm.GlobalizedProperties
{
	/// <summary>
	/// Allowed once per property.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property,AllowMultiple=false,Inherited=true)]
	internal class GlobalizedDescriptionAttribute : Attribute 
	{
		private string resourceValue="";

        public GlobalizedDescriptionAttribute(string value)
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
