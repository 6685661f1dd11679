using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Quest.Toad.Util;
using Quest.Toad.Gui;
using Quest.Toad.Doe;
using Quest.Toad.Doe.Base;

namespace Quest.Toad.GlobalizedProperties
{
    /// <summary>
    /// Provides a UITypeEditor to support required editors for Doe Line properties
    /// </summary>
    public sealed class RequiredEditor : UITypeEditor
    {
        /// <summary>
        /// Finds the editor that does the real work: the one named by a RequiredAttribute on the
        /// property, or else the property's own editor. Returns null when there is no context.
        /// </summary>
        private UITypeEditor RealEditor(ITypeDescriptorContext context)
        {
            if (context != null)
            {
                foreach (Attribute att in context.PropertyDescriptor.Attributes)
                {
                    RequiredAttribute expatt = att as RequiredAttribute;
                    if (expatt != null)
                    {
                        // Returns on the first RequiredAttribute found; any later ones are not
                        // read.
                        UITypeEditor otherEditor = expatt.UITypeEditor;
                        return otherEditor;
                    }
                }
                return context.PropertyDescriptor.GetEditor(typeof(UITypeEditor)) as UITypeEditor;
            }
            return null;
        }

        /// <summary>
        /// Set by GetEditStyle and read by IsDropDownResizable, so the resize flag reflects the
        /// last property whose style was asked for.
        /// </summary>
        private bool isResizable;

        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// 
        /// If an underlying UITypeEditor exists for the context this method will defer to it
        /// and remember whether its drop-down is resizable. Otherwise the base style is returned.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            UITypeEditor real = RealEditor(context);
            if (real != null)
            {
                // IsDropDownResizable takes no context, so the flag is captured here, where the
                // context is known.
                isResizable = real.IsDropDownResizable;
                return real.GetEditStyle(context);
            }
            else
                return base.GetEditStyle(context);
        }

        /// <summary>
        /// Displays the UI for value selection.
        /// 
        /// If an underlying UITypeEditor exists for the context this method will defer to it.
        /// Otherwise the base implementation is used.
        /// </summary>
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object newValue = null;
            UITypeEditor real = RealEditor(context);
            if (real != null)
            {
                newValue = real.EditValue(context, provider, value);
            }
            else
            {
                newValue = base.EditValue(context, provider, value);
            }
            return newValue;
        }

        /// <summary>
        /// Indicates whether this editor supports painting a representation of an object's value.
        ///  
        /// Returns true when the value is missing, an empty string or an empty list, so that the
        /// star used to indicate required script values can be painted. Otherwise this method
        /// defers to the underlying type editor.
        /// </summary>
        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            // Reads the current value so the star can show whenever nothing has been entered yet.
            object value = context.PropertyDescriptor.GetValue(context.Instance);
            string text = value as string;
            // A null value or a zero-length string counts as missing; whitespace-only text does
            // not.
            if (value == null || (text != null && text.Length == 0))
                return true;
            IEnumerable list = value as IEnumerable;
            // Any IEnumerable with no first element counts as missing, e.g. an empty string array.
            // A non-empty string never reaches this check.
            if (list != null && !list.GetEnumerator().MoveNext())
                return true;
            UITypeEditor real = RealEditor(context);
            // The context-free overload is used here, so the inner editor answers without this
            // property's context.
            return real != null && real.GetPaintValueSupported();
        }

        /// <summary>
        /// Gets a value indicating whether the drop-down editor is resizable by the user.
        /// </summary>
        /// <returns>true if the drop-down editor is resizable; otherwise, false. The default is false.</returns>
        public override bool IsDropDownResizable
        {
            get
            {
                return isResizable;
            }
        }


        /// <summary>
        /// Created on the first paint and kept for the lifetime of this editor.
        /// </summary>
        private Image requiredEntry;

        /// <summary>
        /// Paints a representation of the value of the object.
        /// 
        /// If the underlying UITypeEditor for the context supports painting it paints first.
        /// When a required value is missing, the same star used to indicate required script
        /// values is drawn.
        /// </summary>
        public override void PaintValue(PaintValueEventArgs e)
        {
            UITypeEditor real = RealEditor(e.Context);
            // The inner editor paints first so the star is drawn on top of its image.
            if (real != null && real.GetPaintValueSupported(e.Context))
            {
                real.PaintValue(e);
            }
            // Asked again after the inner paint, so the star appears only while the value is still
            // missing.
            if (GetPaintValueSupported(e.Context))
            {
                if (requiredEntry == null)
                {
                    // A copy of the shared image list entry, so this editor owns its bitmap.
                    requiredEntry = new Bitmap(Global.ImageList.Images[199]);
                }
                // Drawn without scaling and clipped to the value cell.
                e.Graphics.DrawImageUnscaledAndClipped(requiredEntry, e.Bounds);
            }
        }
    }
}
