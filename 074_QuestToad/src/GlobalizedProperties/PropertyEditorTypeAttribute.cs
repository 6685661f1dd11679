/*
 * Marks a property with one editor type, which the constructor stores as given and EditorType
 * returns unchanged.
 */
using System;

namespace Quest.Toad.GlobalizedProperties
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
	public sealed class PropertyEditorTypeAttribute : System.Attribute
	{
		private System.Type editorType;
		public PropertyEditorTypeAttribute(Type editorType)
		{
			this.editorType = editorType;
		}

		public Type EditorType
		{
			get
		    {
		        return editorType;
		    }
		}
	}
}
