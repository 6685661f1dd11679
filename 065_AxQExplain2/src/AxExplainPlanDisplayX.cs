/*
 * Wraps an ActiveX control, created from the class ID that the constructor passes to the AxHost
 * base, so a Windows Forms host can use it as an ordinary control. Almost every property and
 * method forwards to the COM interface held in ocx, and each throws InvalidActiveXStateException
 * while that field is null. Font and Enabled instead fall back to the base Control values.
 * AttachInterfaces fills ocx, CreateSink connects an event sink to the control's event interface,
 * and DetachSink drops that link. Handlers of OnClick are run by RaiseOnOnClick, and colors are
 * converted between OLE numbers and System.Drawing.Color at every crossing.
 */
#pragma warning disable 1591

namespace AxQExplain2
{
    /// <summary>Displays Execution Plan Table Data as an expandable tree.</summary>
    [System.ComponentModel.DesignTimeVisibleAttribute(true)]
    [System.Windows.Forms.AxHost.ClsidAttribute("{f7014877-6f5a-4019-a3b2-74077f2ae126}")]
    public class AxExplainPlanDisplayX : System.Windows.Forms.AxHost
    {
        /// <summary>
        /// COM interface of the hosted control, and the one object every forwarding member calls.
        /// It stays null until AttachInterfaces succeeds. Each member tests it before use, so a
        /// call on a control that does not exist yet fails with InvalidActiveXStateException rather
        /// than a NullReferenceException.
        /// </summary>
        private QExplain2.IExplainPlanDisplayX3 ocx;

        /// <summary>
        /// Sink object handed to the connection point in CreateSink. It is built with a reference
        /// to this host, and this field holds it for as long as the connection made with cookie
        /// lasts.
        /// </summary>
        private AxExplainPlanDisplayXEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Handle for the event connection made in CreateSink, which DetachSink later disconnects.
        /// It remains null if CreateSink failed to connect.
        /// </summary>
        private System.Windows.Forms.AxHost.ConnectionPointCookie cookie;

        /// <summary>
        /// Backing delegate for OnClick. It is null while no handler is attached, and
        /// RaiseOnOnClick checks for that before invoking.
        /// </summary>
        private System.EventHandler _OnClickEvent;

        /// <summary>
        /// Passes the class ID string to AxHost, which uses it to create the ActiveX control; it
        /// matches the ClsidAttribute on the class. Nothing is connected here: ocx and the event
        /// sink are set later, when the base class calls AttachInterfaces and CreateSink.
        /// </summary>
        public AxExplainPlanDisplayX()
            : base("f7014877-6f5a-4019-a3b2-74077f2ae126")
        {
        }

        /// <summary>Indicates the ordinal position of the step in the parse order that corresponds to the row number.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(212),
         System.ComponentModel.BrowsableAttribute(false)]
        public virtual int CurrentNumeration
        {
            // Read-only, with no setter, so this value can only change inside the control. The
            // null test runs first, so a read made too early fails with an exception naming
            // CurrentNumeration and PropertyGet, which points the caller at the exact member used
            // before the control existed.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CurrentNumeration", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentNumeration;
            }
        }

        /// <summary>Display Index of Current Highlighted Row</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(213),
         System.ComponentModel.BrowsableAttribute(false)]
        public virtual int CurrentRow
        {
            // Returns the control's number unchanged. The wrapper adds no range check, so whatever
            // the control reports when no row is highlighted passes straight to the caller.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CurrentRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentRow;
            }
        }

        /// <summary>Name of Values Highlighted in Current Column</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(214),
         System.ComponentModel.BrowsableAttribute(false)]
        public virtual string CurrentObject
        {
            // The string is passed through as the control returns it. The wrapper neither trims it
            // nor replaces a null result with an empty string.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CurrentObject", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentObject;
            }
        }

        /// <summary>Current Operation</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(215),
         System.ComponentModel.BrowsableAttribute(false)]
        public virtual string CurrentOperation
        {
            // Same guarded pass-through as the other read-only properties. Only the property name
            // in the exception differs, which lets a failing call be traced to this member.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CurrentOperation", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentOperation;
            }
        }

        /// <summary>Current Highlighted Row Plain Language</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(216),
         System.ComponentModel.BrowsableAttribute(false)]
        public virtual string CurrentPlainLanguage
        {
            // Being Browsable(false) as well as Hidden from serialization, this value shows
            // neither in the property grid nor in designer code. It can only be read from code at
            // run time, after the control exists.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CurrentPlainLanguage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentPlainLanguage;
            }
        }

        /// <summary>The color used to draw highlighted text</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(217)]
        public virtual System.Drawing.Color HighlightTextColor
        {
            // The control keeps colors as an unsigned OLE color number, hence the ComAliasName of
            // System.UInt32. GetColorFromOleColor turns that number into a Color. For example, an
            // OLE value of 255 (0x000000FF, red in the lowest byte) reads back as red 255, green
            // 0, blue 0.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HighlightTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.HighlightTextColor);
            }
            // GetOleColorFromColor packs the Color into OLE form before it is stored. For example,
            // Color.FromArgb(0, 128, 255) is sent as 0x00FF8000, with blue in the third byte and
            // red in the lowest. The OLE form carries no alpha, so transparency set on the Color
            // is not passed on.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HighlightTextColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HighlightTextColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>The color of the box drawn around explainplan numbers.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(218)]
        public virtual System.Drawing.Color BoxColor
        {
            // Every color property here is Hidden from designer serialization. A value picked in
            // the property grid is therefore not written as its own statement in
            // InitializeComponent, and code that depends on it should set it after the control is
            // created.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BoxColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.BoxColor);
            }
            // Setting the color before the control is created throws instead of being remembered.
            // Unlike Font and Enabled, this setter has no base-class value to store it in.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BoxColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BoxColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>The color of the font used for the explainplan numbers.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(219)]
        public virtual System.Drawing.Color BoxFontColor
        {
            // Each read makes a call into the control followed by a conversion. Code that uses the
            // value repeatedly, as in a paint loop, can read it once into a local.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BoxFontColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.BoxFontColor);
            }
            // Same conversion as the other color setters: the Color becomes an OLE number before
            // it reaches ocx, so the control never sees a System.Drawing.Color.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BoxFontColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BoxFontColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>The color of the border around the control</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(220)]
        public virtual System.Drawing.Color BorderColor
        {
            // Reads the border color through the same guard and conversion. Because no
            // Browsable(false) is present, this property is listed in the property grid even
            // though its value is not serialized.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.BorderColor);
            }
            // The new value goes only to the control. This wrapper keeps no copy, so the getter
            // always asks the control again rather than returning a cached value.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color used for disabled items</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(221)]
        public virtual System.Drawing.Color DisabledColor
        {
            // The getter and setter both convert, so a value written and read back passes through
            // OLE form in between. Any alpha set on the Color is lost on the way.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisabledColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.DisabledColor);
            }
            // The exception names the member and PropertySet, which separates a failed write from
            // a failed read of the same property.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DisabledColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisabledColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color of the mark painted in a row indicating whether a row may be moved.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(222)]
        public virtual System.Drawing.Color DropMarkColor
        {
            // A guarded read of a color the control stores as an OLE number. It follows the same
            // pattern as the colors above and has no case of its own.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DropMarkColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.DropMarkColor);
            }
            // Written through GetOleColorFromColor. The wrapper accepts any Color and does no
            // range check beyond what the conversion imposes.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DropMarkColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropMarkColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color of the dragged node.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(223)]
        public virtual System.Drawing.Color DropTargetColor
        {
            // Converted on each read from the control's stored number. Nothing is cached on the
            // host side.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DropTargetColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.DropTargetColor);
            }
            // The setter requires a created control, so it belongs in code that runs after the
            // host's handle and ocx exist, not in a constructor.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DropTargetColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropTargetColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color of the drop border</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(224)]
        public virtual System.Drawing.Color DropTargetBorderColor
        {
            // Guarded read converted from OLE form, the same as every other color getter in this
            // class.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DropTargetBorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.DropTargetBorderColor);
            }
            // Stored in OLE form. A value read back compares equal in its red, green and blue
            // parts but carries no alpha.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DropTargetBorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropTargetBorderColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color of the focused selection.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(225)]
        public virtual System.Drawing.Color FocusedSelectionColor
        {
            // Reads the focused selection color from the control. The null test makes a call made
            // before creation fail with a named exception.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FocusedSelectionColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.FocusedSelectionColor);
            }
            // Converted and forwarded with no other side effect in this wrapper. Any repaint is up
            // to the control.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FocusedSelectionColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FocusedSelectionColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color of the focused selection border.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(226)]
        public virtual System.Drawing.Color FocusedSelectionBorderColor
        {
            // Guarded conversion from the control's OLE color number.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FocusedSelectionBorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.FocusedSelectionBorderColor);
            }
            // Converted to OLE form before it is stored. The exception kind PropertySet marks a
            // write attempted too early.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FocusedSelectionBorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FocusedSelectionBorderColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color used to draw grid lines.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(227)]
        public virtual System.Drawing.Color GridLineColor
        {
            // Grid line color read from the control and converted on each call.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GridLineColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.GridLineColor);
            }
            // Forwarded after conversion. The wrapper keeps no copy of the value.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GridLineColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GridLineColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color of the hot selection.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(228)]
        public virtual System.Drawing.Color HotColor
        {
            // Reads the control's hot color. It follows the same guarded pattern as the other
            // color getters.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HotColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.HotColor);
            }
            // Converted and stored in the control. Before the control exists, this setter throws
            // instead of queueing the value.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HotColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HotColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>The color the selection rectangle's gradient will blend to.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(229)]
        public virtual System.Drawing.Color SelectionRectangleBlendColor
        {
            // Reads the blend target color through the same OLE conversion.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectionRectangleBlendColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.SelectionRectangleBlendColor);
            }
            // The Color is packed into OLE form before it is sent. A blend the control draws from
            // it therefore ignores alpha set on the Color.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectionRectangleBlendColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectionRectangleBlendColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>The border color of the selection rectangle</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(230)]
        public virtual System.Drawing.Color SelectionRectangleBorderColor
        {
            // Guarded read and conversion of the selection rectangle border color.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectionRectangleBorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.SelectionRectangleBorderColor);
            }
            // Converted before it is forwarded. The exception names this property so early writes
            // are easy to find.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectionRectangleBorderColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectionRectangleBorderColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Color used to draw the lines between the expandable nodes.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32"),
         System.Runtime.InteropServices.DispIdAttribute(231)]
        public virtual System.Drawing.Color TreeLineColor
        {
            // Converted from OLE form on each read, with no caching.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TreeLineColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.TreeLineColor);
            }
            // Last of the color setters. It follows the same conversion and guard as the others.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TreeLineColor", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TreeLineColor = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>Abbreviate Join Text (HASH->H,SORT->S,MERGE->M, etc.)</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(232)]
        public virtual bool PlanAbbreviateJoinText
        {
            // A bool needs no conversion, so it passes straight from the control, unlike the
            // colors above.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlanAbbreviateJoinText", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PlanAbbreviateJoinText;
            }
            // The flag is forwarded unchanged. What abbreviation is applied and when is decided
            // inside the control.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlanAbbreviateJoinText", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlanAbbreviateJoinText = value;
            }
        }

        /// <summary>Full Scan Warning Threshold (in rows returned)</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(233)]
        public virtual int FullScanWarningThreshold
        {
            // The threshold is read as a plain int from the control.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FullScanWarningThreshold", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FullScanWarningThreshold;
            }
            // Passed as is. The wrapper sets no lower bound, so a zero or negative threshold
            // reaches the control unchecked.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FullScanWarningThreshold", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FullScanWarningThreshold = value;
            }
        }

        /// <summary>Display Plain Language Instead of Explain Plan</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(234)]
        public virtual bool PlainLanguage
        {
            // Reads the control's flag for plain-language display.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlainLanguage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PlainLanguage;
            }
            // Forwarded unchanged. Switching the flag does not reload data from this wrapper; any
            // redraw is up to the control.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlainLanguage", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlainLanguage = value;
            }
        }

        /// <summary>Display Data in Graphical or Textual Mode</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(235)]
        public virtual bool Graphic
        {
            // Graphic and MSGraphic share a summary but are separate members at DispIds 235 and
            // 401 and map to separate ocx members, so setting one does not set the other here.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Graphic", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Graphic;
            }
            // Forwards the flag to ocx.Graphic with no conversion.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Graphic", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Graphic = value;
            }
        }

        /// <summary>Sets Data Components for Plan, XML must be performance data or plan table output.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(236)]
        public virtual string XML
        {
            // Write-only, with no getter, so loaded text cannot be read back through this
            // property. The string goes to the control unchanged, and the wrapper does not check
            // that it is performance data or plan table output.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("XML", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.XML = value;
            }
        }

        /// <summary>Sets the Data in Plan Language instead of XML.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(237)]
        public virtual string PlainLanguageXML
        {
            // Write-only, like XML. A null or empty string is forwarded without any check here.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlainLanguageXML", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlainLanguageXML = value;
            }
        }

        /// <summary>Sets the columns on the grid.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(238)]
        public virtual string ColumnsXML
        {
            // Write-only. ColumnsXML2 is a separate read-only member at another DispId, so the
            // layout sent here is read back through that one, not through this property.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColumnsXML", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColumnsXML = value;
            }
        }

        /// <summary>Shows or Hides Control</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(239)]
        public virtual bool CtlVisible
        {
            // Maps to the control's own Visible member, not to the host's inherited
            // Control.Visible. The different name keeps the two apart.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlVisible", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Visible;
            }
            // Sets ocx.Visible only. The host's Control.Visible is not touched by this setter.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CtlVisible", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Visible = value;
            }
        }

        /// <summary>Style of Control Border.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(240)]
        public virtual QExplain2.TxBorderStyle Borderstyle
        {
            // Returns the interop enum TxBorderStyle unchanged. No mapping to the Windows Forms
            // BorderStyle type is done.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Borderstyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Borderstyle;
            }
            // The enum value is forwarded as given. A value outside the defined members is not
            // rejected by the wrapper.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Borderstyle", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Borderstyle = value;
            }
        }

        /// <summary>The foreground color.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(-501),
         System.Runtime.InteropServices.ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color Color
        {
            // Uses DispId -501 and the OLE color alias. It is read through the same
            // GetColorFromOleColor conversion as the other colors.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Color", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return System.Windows.Forms.AxHost.GetColorFromOleColor(this.ocx.Color);
            }
            // Converted to OLE form and sent to ocx.Color. This does not change the host's
            // inherited ForeColor or BackColor.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Color", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Color = System.Windows.Forms.AxHost.GetOleColorFromColor(value);
            }
        }

        /// <summary>The focused column</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(268)]
        public virtual int FocusedColumn
        {
            // Column index read from the control as an int.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FocusedColumn", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FocusedColumn;
            }
            // The index is forwarded without a bounds check. A value past the last column goes to
            // the control as is.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FocusedColumn", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FocusedColumn = value;
            }
        }

        /// <summary>The font used to display text in the control.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(-512),
         System.Runtime.InteropServices.ComAliasNameAttribute("stdole.IFontDisp")]
        public override System.Drawing.Font Font
        {
            // Unlike most members, reading Font never throws when the control is missing; it falls
            // back to the host's value.
            get
            {
                // PropsValid tells whether properties may be read from the control. Only then is
                // the control's IFontDisp turned into a Font; otherwise the host's own Font is
                // returned.
                if ((this.ocx != null) && this.PropsValid())
                {
                    return System.Windows.Forms.AxHost.GetFontFromIFont(this.ocx.Font);
                }
                return base.Font;
            }
            // The setter also never throws for a missing control. The value is always kept on the
            // host, and it is copied to the control only when ocx exists.
            set
            {
                // Converted first, before base.Font changes. GetIFontFromFont builds the OLE font
                // object that the control accepts.
                stdole.IFontDisp iFont = (stdole.IFontDisp)System.Windows.Forms.AxHost.GetIFontFromFont(value);
                // Recording the value on the host means a Font set before the control exists is
                // what the getter returns in the meantime.
                base.Font = value;
                if (this.ocx != null)
                {
                    // let_Font is the plain property put of the COM Font property, as opposed to a
                    // put by reference. It is skipped while ocx is null.
                    this.ocx.let_Font(iFont);
                }
            }
        }

        /// <summary>X-Offset of Grid</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(269)]
        public virtual int OffsetX
        {
            // Horizontal offset read from the control as an int.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OffsetX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.OffsetX;
            }
            // Forwarded unchanged. The wrapper does not clamp negative or oversized offsets.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OffsetX", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.OffsetX = value;
            }
        }

        /// <summary>Y-Offset of Grid</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(270)]
        public virtual int OffsetY
        {
            // Vertical offset read from the control as an int.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OffsetY", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.OffsetY;
            }
            // Forwarded unchanged, with no clamping here.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("OffsetY", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.OffsetY = value;
            }
        }

        /// <summary>Total number of nodes in the control.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(271)]
        public virtual uint TotalCount
        {
            // Returned as uint, while SelectedCount is int. Comparing the two needs a cast, and a
            // count above int.MaxValue would not fit in an int.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("TotalCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TotalCount;
            }
        }

        /// <summary>Number of selected nodes.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(272)]
        public virtual int SelectedCount
        {
            // Read-only int count taken straight from the control.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SelectedCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelectedCount;
            }
        }

        /// <summary>Total number of nodes in the tree that are expanded and all of their parent nodes are expanded.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(273)]
        public virtual uint VisibleCount
        {
            // Also uint, like TotalCount. Arithmetic mixing it with int values needs a cast to
            // avoid sign issues.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleCount;
            }
        }

        /// <summary>Returns or sets whether a control and the controls it contains have their display buffered.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(274)]
        public virtual bool DoubleBuffered
        {
            // This public member forwards to the control's DoubleBuffered. It is separate from the
            // protected Control.DoubleBuffered of the host, which it hides.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DoubleBuffered", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoubleBuffered;
            }
            // Sets buffering on the control only. The host window's own double-buffering style is
            // not changed here.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DoubleBuffered", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoubleBuffered = value;
            }
        }

        /// <summary>true if align of dock client control are disabled; otherwise, false.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(275)]
        public virtual bool AlignDisabled
        {
            // Read-only flag passed through from the control.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("AlignDisabled", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AlignDisabled;
            }
        }

        /// <summary>Indicates the number of visible dock client controls</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(276)]
        public virtual int VisibleDockClientCount
        {
            // Read-only count passed through from the control, with no adjustment.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("VisibleDockClientCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleDockClientCount;
            }
        }

        /// <summary>Gets or sets a value indicating whether the control is enabled in the user interface (UI).</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(-514)]
        public override bool Enabled
        {
            // Like Font, reading Enabled never throws for a missing control.
            get
            {
                // The control is consulted only once it exists and PropsValid is true. Before
                // that, the host's stored value is returned.
                if ((this.ocx != null) && this.PropsValid())
                {
                    return this.ocx.Enabled;
                }
                return base.Enabled;
            }
            set
            {
                // The host's own Enabled changes first, whether or not the control exists. A value
                // set early is therefore kept on the host and returned by the getter.
                base.Enabled = value;
                // The value is passed to the control only while ocx is non-null.
                if (this.ocx != null)
                {
                    this.ocx.Enabled = value;
                }
            }
        }

        /// <summary>XML representing current column layout</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(301)]
        public virtual string ColumnsXML2
        {
            // Read-only counterpart to the write-only ColumnsXML. It returns the current layout as
            // the control reports it.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColumnsXML2", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColumnsXML2;
            }
        }

        /// <summary>array of column names</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(302)]
        public virtual string ColumnNames
        {
            // Typed as a single string here. Splitting it into separate names is left to the
            // caller.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ColumnNames", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColumnNames;
            }
        }

        /// <summary>Optional User Preferences that tailor the output of the control.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(309)]
        public virtual string UserPreferences
        {
            // Returned as the control holds it. This wrapper neither parses nor validates the
            // text.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UserPreferences", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UserPreferences;
            }
            // Forwarded unchanged. A null string reaches the control as is.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UserPreferences", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UserPreferences = value;
            }
        }

        /// <summary>Optional Global Preferences that tailor the output of the control.</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(310)]
        public virtual string GlobalPreferences
        {
            // Read of the global preference text, with no parsing here.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GlobalPreferences", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GlobalPreferences;
            }
            // Forwarded unchanged, like UserPreferences. The two are separate members.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GlobalPreferences", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GlobalPreferences = value;
            }
        }

        /// <summary>Sets plan to compare</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.ComponentModel.BrowsableAttribute(false),
         System.Runtime.InteropServices.DispIdAttribute(311)]
        public virtual string CompareToPlanXML
        {
            // Write-only: the comparison plan cannot be read back through this wrapper once it is
            // set.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CompareToPlanXML", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CompareToPlanXML = value;
            }
        }

        /// <summary>Caption</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(312)]
        public virtual string Caption
        {
            // Caption text read from the control. It is not the host's inherited Text.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Caption", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Caption;
            }
            // Sets the control's Caption only. The host's Text is not changed.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Caption", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Caption = value;
            }
        }

        /// <summary>Display Data in Graphical or Textual Mode</summary>
        [System.ComponentModel.DesignerSerializationVisibilityAttribute(System.ComponentModel.DesignerSerializationVisibility.Hidden),
         System.Runtime.InteropServices.DispIdAttribute(401)]
        public virtual bool MSGraphic
        {
            // Separate from Graphic (DispId 235). This member uses DispId 401 and reads
            // ocx.MSGraphic.
            get
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MSGraphic", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MSGraphic;
            }
            // Writes ocx.MSGraphic only, and leaves the Graphic flag as it is.
            set
            {
                if (this.ocx == null)
                {
                    throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("MSGraphic", System.Windows.Forms.AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MSGraphic = value;
            }
        }

        /// <summary>Fires when the user clicks on a row.</summary>
        public event System.EventHandler OnClick
        {
            // Synchronized locks on this instance during add. Concurrent subscriptions from
            // several threads therefore do not lose handlers in the read-modify-write of the
            // delegate field.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                // Combining makes a new delegate. A handler added twice is called twice per click.
                this._OnClickEvent += value;
            }
            // Remove takes the same instance lock as add, so the two cannot interleave.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                // Removes the last matching occurrence only. Removing a handler that was never
                // added leaves the list unchanged.
                this._OnClickEvent -= value;
            }
        }

        /// <summary>
        /// The result comes back typed as object, and the wrapper does not convert it. The caller
        /// must cast to whatever the control returns.
        /// </summary>
        public virtual object PlainLanguageBitmapForRow(int width, int rowIndex)
        {
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PlainLanguageBitmapForRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Width and rowIndex are forwarded without range checks.
            return this.ocx.PlainLanguageBitmapForRow(width, rowIndex);
        }

        /// <summary>Read Only - retrieve the properties editor interface.</summary>
        public virtual QExplain2.IPropertyEditor GetPropertyEditorInterface()
        {
            // Method calls report MethodInvoke in the exception, which separates them from
            // property reads and writes.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetPropertyEditorInterface", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Returns the control's editor interface. Its lifetime is governed by the COM object,
            // not by this host.
            return this.ocx.GetPropertyEditorInterface();
        }

        /// <summary>Return an image for the given row</summary>
        public virtual object BitmapForRow(int width, int rowIndex)
        {
            // Same signature as PlainLanguageBitmapForRow but forwards to a different control
            // method. Both return object.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("BitmapForRow", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.BitmapForRow(width, rowIndex);
        }

        /// <summary>Return number of rows in the control.</summary>
        public virtual int RowCount()
        {
            // A method rather than a property here. It is a separate count from TotalCount and
            // VisibleCount.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("RowCount", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.RowCount();
        }

        /// <summary>Shows the property editor</summary>
        public virtual void ShowPropertyEditor()
        {
            // Forwards the request with no arguments. Whatever window the control opens is its
            // own.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ShowPropertyEditor", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowPropertyEditor();
        }

        /// <summary>Request visible state change for the named column</summary>
        public virtual void SetColumnVisible(string columnName, bool value)
        {
            // Works by column name. SetShowColumn is the index-based form, and
            // GetColumnIndexByName maps one to the other.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetColumnVisible", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetColumnVisible(columnName, value);
        }

        /// <summary>Determines whether the named column is visible</summary>
        public virtual bool GetColumnVisible(string columnName)
        {
            // Name-based read that pairs with SetColumnVisible. The name is passed unchanged, with
            // no null check.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetColumnVisible", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetColumnVisible(columnName);
        }

        /// <summary>Determines whether the control is to be treated as a child component.</summary>
        public virtual void SetSubComponent(bool isSubComponent)
        {
            // The flag is forwarded as given. The wrapper records nothing about it.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetSubComponent", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSubComponent(isSubComponent);
        }

        /// <summary>Determines whether a vertical scroll bar should be drawn on the left side of the control</summary>
        public virtual bool UseRightToLeftScrollBar()
        {
            // Plain guarded call, with the result passed back unchanged.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UseRightToLeftScrollBar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UseRightToLeftScrollBar();
        }

        /// <summary>Indicates whether actual Right to Left is set</summary>
        public virtual bool IsRightToLeft()
        {
            // Returns the control's answer unchanged. It does not consult the host's inherited
            // RightToLeft property.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsRightToLeft", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsRightToLeft();
        }

        /// <summary>Initiates a function to be performed after a time delay.</summary>
        public virtual void InitiateAction()
        {
            // Forwards the call and returns at once. Any delayed work runs inside the control.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("InitiateAction", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.InitiateAction();
        }

        /// <summary>BiDi mode just for ReadingLayout</summary>
        public virtual int DrawTextBiDiModeFlagsReadingOnly()
        {
            // Returns the control's flag value as an int, with no interpretation in this wrapper.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("DrawTextBiDiModeFlagsReadingOnly", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.DrawTextBiDiModeFlagsReadingOnly();
        }

        /// <summary>Indicates whether text should be read from right to left.</summary>
        public virtual bool UseRightToLeftReading()
        {
            // Guarded pass-through of the control's bool.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UseRightToLeftReading", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.UseRightToLeftReading();
        }

        /// <summary>Updates scroll bars based on visibles tates of tree nodes</summary>
        public virtual void UpdateVerticalScrollBar(bool doRepaint)
        {
            // doRepaint is forwarded to the control as given.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UpdateVerticalScrollBar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateVerticalScrollBar(doRepaint);
        }

        /// <summary>Updates scroll bars based on visibles tates of tree nodes</summary>
        public virtual void UpdateScrollBars(bool doRepaint)
        {
            // Same guard and pass-through as the vertical and horizontal forms.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UpdateScrollBars", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateScrollBars(doRepaint);
        }

        /// <summary>Updates scroll bars based on visibles tates of tree nodes</summary>
        public virtual void UpdateHorizontalScrollBar(bool doRepaint)
        {
            // doRepaint is forwarded to the control as given.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("UpdateHorizontalScrollBar", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateHorizontalScrollBar(doRepaint);
        }

        /// <summary>Saves Current Plan to file</summary>
        public virtual void SaveToFile(string fileName)
        {
            // The file name is passed unchanged, with no path check here. A failure the control
            // reports reaches the caller as an exception from the interop call.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SaveToFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SaveToFile(fileName);
        }

        /// <summary>Reloads formerly cut or copied rows to the edit position.</summary>
        public virtual bool PasteFromClipboard()
        {
            // Returns the control's bool unchanged.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("PasteFromClipboard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.PasteFromClipboard();
        }

        /// <summary>Loads Plan from file</summary>
        public virtual void LoadFromFile(string fileName)
        {
            // The file name is forwarded as is. Errors surface the same way as with SaveToFile.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("LoadFromFile", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LoadFromFile(fileName);
        }

        /// <summary>Query current operations mode</summary>
        public virtual bool IsMouseSelecting()
        {
            // Guarded read of the control's state.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("IsMouseSelecting", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.IsMouseSelecting();
        }

        /// <summary>Returns Max Width of Column</summary>
        public virtual int GetMaxColumnWidth(int column)
        {
            // The column index is not bounds-checked here.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetMaxColumnWidth", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetMaxColumnWidth(column);
        }

        /// <summary>Flushes any data copied to the clipboard</summary>
        public virtual void FlushClipboard()
        {
            // Guarded call into the control, with no arguments.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FlushClipboard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FlushClipboard();
        }

        /// <summary>Finishes the cut or copy process.</summary>
        public virtual void FinishCutOrCopy()
        {
            // Guarded call into the control, with no arguments.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("FinishCutOrCopy", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FinishCutOrCopy();
        }

        /// <summary>Copies all selected rows to the clipboard, ordered by tree display order.</summary>
        public virtual void CopyToClipBoard()
        {
            // Forwarded with no arguments. The selection used is the control's own.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CopyToClipBoard", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CopyToClipBoard();
        }

        /// <summary>Clears the current selection.</summary>
        public virtual void ClearSelection()
        {
            // Guarded call, with nothing kept on the host side.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("ClearSelection", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearSelection();
        }

        /// <summary>Cancels any pending cut or copy mode that had not yet been flushed to the clipboard.</summary>
        public virtual void CancelCutOrCopy()
        {
            // Guarded call into the control, with no arguments.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("CancelCutOrCopy", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CancelCutOrCopy();
        }

        /// <summary>Clears all data in component</summary>
        public virtual void Clear()
        {
            // Clears data inside the control only. The host's event handlers and its Font and
            // Enabled values are untouched.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Clear", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Clear();
        }

        /// <summary>Returns Plan Cost</summary>
        public virtual double GetOriginalPlanCost()
        {
            // Returned as a double straight from the control.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetOriginalPlanCost", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetOriginalPlanCost();
        }

        /// <summary>Set Cursor on Numeration from Another Explain Plan Grid or From External Synchro Comparison</summary>
        public virtual void HighlightNumeration(int i_Numeration)
        {
            // i_Numeration is forwarded unchanged, with no range check.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HighlightNumeration", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HighlightNumeration(i_Numeration);
        }

        /// <summary>Sets Focus and Only Focus to Previous Numeration and Raises Focus Event</summary>
        public virtual void HighlightPreviousNumeration()
        {
            // Guarded call with no arguments.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HighlightPreviousNumeration", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HighlightPreviousNumeration();
        }

        /// <summary>Sets Focus and Only Focus to Next Numeration and Raises Focus Event</summary>
        public virtual void HighlightNextNumeration()
        {
            // Guarded call with no arguments.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("HighlightNextNumeration", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HighlightNextNumeration();
        }

        /// <summary>Get Column Focused Value By Name</summary>
        public virtual string GetCurrentColumnDataByName(string colName)
        {
            // The column name is passed as given. The wrapper does not resolve it to an index
            // first.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurrentColumnDataByName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCurrentColumnDataByName(colName);
        }

        /// <summary>Get Current Column Data by Index</summary>
        public virtual string GetCurrentColumnData(int columnNumber)
        {
            // Index-based form of GetCurrentColumnDataByName. The index is not bounds-checked
            // here.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetCurrentColumnData", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetCurrentColumnData(columnNumber);
        }

        /// <summary>Get Column Index by Name</summary>
        public virtual int GetColumnIndexByName(string colName)
        {
            // Gives the index that SetShowColumn, GetShowColumn and GetCurrentColumnData take.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetColumnIndexByName", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetColumnIndexByName(colName);
        }

        /// <summary>Set Column Show / Hide</summary>
        public virtual void SetShowColumn(int index, bool value)
        {
            // Index-based form of SetColumnVisible.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("SetShowColumn", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetShowColumn(index, value);
        }

        /// <summary>Get Column Show / Hide</summary>
        public virtual bool GetShowColumn(int index)
        {
            // Index-based read that pairs with SetShowColumn.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("GetShowColumn", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            return this.ocx.GetShowColumn(index);
        }

        /// <summary>Force Redraw of Control</summary>
        public virtual void Redraw()
        {
            // Guarded call. It does not invalidate the host window itself.
            if (this.ocx == null)
            {
                throw new System.Windows.Forms.AxHost.InvalidActiveXStateException("Redraw", System.Windows.Forms.AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Redraw();
        }

        /// <summary>Create the event multicaster, which implements the event interface we will be sinking events from. Also create the connection point cookie.</summary>
        protected override void CreateSink()
        {
            // The try block means that a failure to build the sink or to connect it is swallowed.
            // The control still works through ocx, but no events arrive through this connection.
            try
            {
                // Created before the cookie because the ConnectionPointCookie constructor needs
                // the sink object.
                this.eventMulticaster = new AxQExplain2.AxExplainPlanDisplayXEventMulticaster(this);
                // Finds the control's connection point for IExplainPlanDisplayXEvents and advises
                // the sink on it, so ocx must already be set by AttachInterfaces. A null or
                // unsuitable source makes the constructor throw, which the catch absorbs, leaving
                // cookie null.
                this.cookie = new System.Windows.Forms.AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(QExplain2.IExplainPlanDisplayXEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>Disconnect from the connection point.</summary>
        protected override void DetachSink()
        {
            // Errors here never propagate, so detaching cannot interrupt the base class's
            // teardown.
            try
            {
                // When CreateSink failed, cookie is null and this call throws, which the empty
                // catch absorbs.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// AxHost calls this once the ActiveX object exists. It is the only place in this class
        /// that assigns ocx.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // GetOcx returns the raw ActiveX object, and the cast needs the control to support
                // IExplainPlanDisplayX3. If either step throws, the exception is dropped and ocx
                // stays null, so every guarded member later reports InvalidActiveXStateException.
                this.ocx = (QExplain2.IExplainPlanDisplayX3)this.GetOcx();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can raise the event. sender and e are passed on
        /// unchanged rather than being replaced with this host.
        /// </summary>
        internal  void RaiseOnOnClick(object sender, System.EventArgs e)
        {
            // With no handlers attached the delegate is null and the call is skipped, so a click
            // with no subscribers does nothing.
            if (this._OnClickEvent != null)
            {
                // Handlers run in the order they were added. An exception from one stops the rest
                // and propagates to the caller of RaiseOnOnClick.
                this._OnClickEvent(sender, e);
            }
        }
    }
}

#pragma warning restore 1591
