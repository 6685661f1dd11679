/*
 * A property attribute that stores an exception and, optionally, an editor type for that property.
 * Each read of UITypeEditor creates a new editor from the stored type, and ErrorDescription turns
 * the exception's message into a script error that names the property, its page and its control.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using Quest.Toad.Doe.Base;
using System.Windows.Forms;
using Quest.Toad.Doe;
using Quest.Toad.Util;

namespace Quest.Toad.GlobalizedProperties
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    sealed class ExceptionAttribute : Attribute
    {
        private Type otherEditor;
        private Exception exception;

        /// <summary>
        /// Creates a new instance of this type
        /// </summary>
        public ExceptionAttribute(Exception exception, Type otherEditor)
        {
            this.exception = exception;
            this.otherEditor = otherEditor;
        }

        public UITypeEditor UITypeEditor
        {
            get
            {
                if (otherEditor != null)
                {
                    // A type that is not a UITypeEditor yields null through the as cast; a type
                    // without a public parameterless constructor makes CreateInstance throw.
                    return Activator.CreateInstance(otherEditor) as UITypeEditor;
                }
                return null;
            }
        }

        public Exception Exception
        {
            get
            {
                return exception;
            }
        }

        internal Quest.Toad.Doe.ScriptError ErrorDescription(DoePageControl page, Control control, PropertyDescriptor prop)
        {
            // The property name both fills the "Invalid {0}" text and identifies the property in
            // the error.
            return new ScriptError(Global.GetString(typeof(ExceptionAttribute), "Invalid {0}", prop.Name), exception.Message, page, control, prop.Name);
        }

    }
}
