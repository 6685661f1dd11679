using System;
using System.Text;
using System.Drawing.Design;

using Quest.Toad.Util;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;
using System.Windows.Forms;
using System.ComponentModel;

namespace Quest.Toad.GlobalizedProperties
{
	/// <summary>
	/// Denotes whether a property is required.
	/// </summary>
	/// <remarks>Use to indicate that a property is required, so that missing values
	/// can be determined and reported with useful messages</remarks>
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public sealed class RequiredAttribute : Attribute
	{
		private Type otherEditor;
		private string errorDescription;
		private string errorTitle;

		/// <summary>
		/// Initializes a new instance of the RequiredAttribute class.
		/// </summary>
		/// <remarks>The value of UITypeEditoRequiredAttribute  if specified the value object
		/// is used instead of the editor that is part of the PropertyDescriptor</remarks>
		/// <param name="otherEditor">type that is derived from UITypeEditor.</param>
		public RequiredAttribute(Type otherEditor)
		{
			this.otherEditor = otherEditor;
		}

		/// <summary>
		/// Initializes a new instance of the RequiredAttribute class.
		/// </summary>
		/// <remarks>The value of UITypeEditoRequiredAttribute  if specified the value object
		/// is used instead of the editor that is part of the PropertyDescriptor</remarks>
		/// <param name="otherEditor">type that is derived from UITypeEditor.</param>
		public RequiredAttribute(Type otherEditor, string errorTitle, string errorDescription)
		{
			this.otherEditor = otherEditor;
			this.errorTitle = errorTitle;
			this.errorDescription = errorDescription;
		}

		/// <summary>
		/// Initializes a new instance of the RequiredAttribute class.
		/// </summary>
		/// <param name="errorTitle">Title of error to display before title of property</param>
		/// <param name="errorDescription">Text to display to user</param>
		public RequiredAttribute(string errorTitle, string errorDescription)
		{
			this.errorTitle = errorTitle;
			this.errorDescription = errorDescription;
		}

		/// <summary>
		/// Gets the type of the UI editor.
		/// </summary>
		public UITypeEditor UITypeEditor
		{
			get
			{
				// A new editor instance is created on every read; returns null when no editor type
				// was given or the type does not derive from UITypeEditor.
				if (otherEditor != null)
					return Activator.CreateInstance(otherEditor) as UITypeEditor;
				return null;
			}
		}

		/// <summary>
		/// Returns a ScriptError representing the error messsage
		/// </summary>
		/// <param name="prop">Descriptor for Property with this attribute</param>
		/// <returns>Error item representing this common property.</returns>
		internal ScriptError ErrorDescription(DoePageControl page, Control control, PropertyDescriptor prop)
		{
            // Fills in missing text on first use and keeps it in the attribute, so later calls
            // reuse the title and description built from the first property passed in.
            if (errorDescription == null)
                errorDescription = DefaultDescription(prop);
            if (errorTitle == null)
                errorTitle = DefaultTitle(prop);
            // This overload passes the property name, while GetScriptError passes the descriptor
            // itself.
            return new ScriptError(errorTitle, errorDescription, page, control, prop.Name);
		}

		/// <summary>
		/// Returns the default title
		/// </summary>
		/// <param name="prop">Descriptor for Property with this attribute</param>
		/// <returns>Default title.  Missing {PropertyDisplayName}</returns>
		internal static string DefaultTitle(PropertyDescriptor prop)
		{
			// The display name fills {0}, giving for example "Missing Table Name" for a property
			// shown as "Table Name".
			return Global.GetString(typeof(RequiredAttribute), "Missing {0}", prop.DisplayName);

		}

		/// <summary>
		/// Returns the default description
		/// </summary>
		/// <param name="prop">Descriptor for Property with this attribute</param>
		/// <returns>Default description.  You must specify {PropertyDisplayName}</returns>
		internal static string DefaultDescription(PropertyDescriptor prop)
		{
			return Global.GetString(typeof(RequiredAttribute), "You must specify {0}", prop.DisplayName);
		}

		/// <summary>
		/// Returns a ScriptError representing the error messsage
		/// </summary>
		/// <param name="page">Page where error occurred</param>
		/// <param name="control">Document control feature being edited</param>
		/// <param name="prop">Descriptor for Property with this attribute</param>
		/// <returns></returns>
		internal static ScriptError GetScriptError(DoePageControl page, Control control, PropertyDescriptor prop)
		{
			// Always uses the default title and description, ignoring any text given to an
			// attribute instance.
			return new ScriptError(DefaultTitle(prop), DefaultDescription(prop), page, control, prop);
		}
	}	
}
