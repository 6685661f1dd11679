/*
 * Hosts a COM control inside Windows Forms by deriving from AxHost. AxHost creates the COM object
 * from the class ID passed to the base constructor. AttachInterfaces casts that object to a typed
 * interface and stores it in ocx, and CreateSink connects an event sink so the control's
 * notifications can reach the three .NET events declared near the end. Almost every property and
 * method first checks ocx and throws InvalidActiveXStateException while it is null, then forwards
 * the call unchanged. Colors are converted to and from OLE color integers and fonts to and from
 * IFontDisp by AxHost helpers, while Font and Enabled fall back to the inherited Control values
 * when no COM object is available.
 */
namespace AxQExplain2 {
    using System;
    using System.Runtime.InteropServices;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// The ClsidAttribute value must name the same class ID as the string given to the base
    /// constructor, or designer tooling and runtime creation would disagree about which COM class
    /// this wrapper hosts. DesignTimeVisible(true) lets the wrapper appear on a designer surface
    /// like any other control.
    /// </summary>
    [DesignTimeVisibleAttribute(true)]
    [AxHost.ClsidAttribute("{f7014877-6f5a-4019-a3b2-74077f2ae126}")]
    public class AxExplainPlanDisplayX : AxHost {
        
        /// <summary>
        /// Typed interface to the hosted COM object. It is null until AttachInterfaces assigns it,
        /// and it stays null if the cast there throws. Every guarded member reads it without
        /// locking, so it should only be touched from the thread that owns the control.
        /// </summary>
        private QExplain2.IExplainPlanDisplayX4 ocx;
        
        /// <summary>
        /// Sink object passed to the connection point in CreateSink, constructed with a reference
        /// to this wrapper. Keeping it in a field keeps it reachable from the wrapper for as long
        /// as the connection made through cookie exists.
        /// </summary>
        private AxExplainPlanDisplayXEventMulticaster eventMulticaster;
        
        /// <summary>
        /// Handle to the event connection made in CreateSink, used by DetachSink to disconnect. It
        /// remains null when constructing the connection throws, because the assignment never
        /// completes.
        /// </summary>
        private AxHost.ConnectionPointCookie cookie;
        
        /// <summary>
        /// The class ID string must match ClsidAttribute. AxHost uses it to create the COM object
        /// later, so this constructor makes no COM call and ocx is still null when it returns;
        /// touching any guarded member at that point throws InvalidActiveXStateException.
        /// </summary>
        public AxExplainPlanDisplayX() : 
                base("f7014877-6f5a-4019-a3b2-74077f2ae126") {
        }
        
        /// <summary>
        /// Read-only value fetched from the hosted control on every access, with nothing cached in
        /// the wrapper, so two reads can differ if the control's state changed in between.
        /// Browsable(false) keeps it off the property grid, and Hidden stops the designer from
        /// writing it into generated initialization code, which matters because a property with no
        /// setter could not be assigned there anyway.
        /// </summary>
        [DispIdAttribute(212)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual int CurrentNumeration {
            get {
                // Without this guard a read before the COM object is attached would fail as a
                // NullReferenceException. Here it fails as InvalidActiveXStateException carrying
                // the member name and the PropertyGet kind, which identifies the kind of access
                // that was too early.
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentNumeration", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentNumeration;
            }
        }
        
        /// <summary>
        /// Same live, uncached read as CurrentNumeration. The int is returned exactly as the
        /// control reports it; the wrapper applies no range or sign check, so any special value the
        /// control uses for "no row" reaches the caller unchanged.
        /// </summary>
        [DispIdAttribute(213)]
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual int CurrentRow {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentRow", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentRow;
            }
        }
        
        /// <summary>
        /// String read straight from the control. Whether it can be null or empty depends only on
        /// the control, since the wrapper adds no defaulting, so callers should handle both before
        /// using the result.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(214)]
        public virtual string CurrentObject {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentObject", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentObject;
            }
        }
        
        /// <summary>
        /// Live string read with the same null guard as the other Current properties; nothing here
        /// ties its value to CurrentRow or CurrentObject, so reading them one after another is
        /// several separate COM calls rather than one snapshot.
        /// </summary>
        [DispIdAttribute(215)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual string CurrentOperation {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentOperation", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentOperation;
            }
        }
        
        /// <summary>
        /// Another uncached string read. Because each Current property is a separate call, a caller
        /// wanting consistent values should read them together without letting the control process
        /// input in between.
        /// </summary>
        [DispIdAttribute(216)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual string CurrentPlainLanguage {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CurrentPlainLanguage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CurrentPlainLanguage;
            }
        }
        
        /// <summary>
        /// ComAliasName records that the control's own type is an unsigned 32-bit OLE color. The
        /// getter converts with GetColorFromOleColor and the setter with GetOleColorFromColor. An
        /// OLE RGB color stores red in the low byte, so Color.FromArgb(0x10, 0x20, 0x30) is sent as
        /// 0x00302010. Alpha is not carried, so a semi-transparent color reads back opaque.
        /// </summary>
        [DispIdAttribute(217)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color HighlightTextColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HighlightTextColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // The explicit cast is redundant with the helper's return type but harmless.
                // Reading back a value written through the setter gives the same red, green and
                // blue components, though not necessarily the same Color identity, so compare with
                // ToArgb when round-tripping.
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.HighlightTextColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HighlightTextColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The conversion happens only after the null check, so an early assignment throws
                // instead of being converted and dropped.
                this.ocx.HighlightTextColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Uses the same OLE color round trip as HighlightTextColor. Color.Empty has no OLE form of
        /// its own; it converts to 0, so after assigning Color.Empty the getter returns black
        /// rather than Empty.
        /// </summary>
        [DispIdAttribute(218)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color BoxColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BoxColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.BoxColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BoxColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BoxColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Same conversion pair as the other color properties. A system color such as
        /// SystemColors.Highlight is sent in the OLE system-color form with the high bit set rather
        /// than as fixed RGB, so what the control draws can follow the system palette.
        /// </summary>
        [DispIdAttribute(219)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color BoxFontColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BoxFontColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.BoxFontColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BoxFontColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BoxFontColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Color pass-through with the PropertyGet and PropertySet guards. The setter sends the
        /// value at once; nothing is buffered, so setting it before the control is created throws
        /// instead of being applied later.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(220)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color BorderColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.BorderColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Standard OLE color wrapper. Since Hidden keeps the designer from generating an
        /// assignment, a value chosen at design time only reaches the control if AxHost's own saved
        /// control state carries it.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        [DispIdAttribute(221)]
        public virtual System.Drawing.Color DisabledColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DisabledColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.DisabledColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DisabledColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DisabledColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Converts like the other color properties. Color.FromArgb(255, 0, 128, 255) is sent as
        /// 0x00FF8000: blue in the high byte, green in the middle, red in the low byte.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        [DispIdAttribute(222)]
        public virtual System.Drawing.Color DropMarkColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropMarkColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.DropMarkColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropMarkColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropMarkColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// OLE color pass-through; each read makes a fresh COM call and a fresh conversion, so
        /// caching the result is up to the caller.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(223)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color DropTargetColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropTargetColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.DropTargetColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropTargetColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropTargetColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Same conversion; a color with alpha 0 is sent with only its RGB components, so it does
        /// not make anything transparent in the control.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(224)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color DropTargetBorderColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropTargetBorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.DropTargetBorderColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DropTargetBorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DropTargetBorderColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// OLE color pass-through with the standard guards; the wrapper performs no validation, so
        /// any Color the helper can convert is forwarded.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(225)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color FocusedSelectionColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FocusedSelectionColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.FocusedSelectionColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FocusedSelectionColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FocusedSelectionColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Same round trip. Read-modify-write sequences such as darkening the current value cost
        /// one COM call for the get and another for the set.
        /// </summary>
        [DispIdAttribute(226)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color FocusedSelectionBorderColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FocusedSelectionBorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.FocusedSelectionBorderColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FocusedSelectionBorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FocusedSelectionBorderColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// OLE color pass-through; assigning a known system color sends the system-color form, so
        /// the effective shade can change when the system palette changes.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        [DispIdAttribute(227)]
        public virtual System.Drawing.Color GridLineColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GridLineColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.GridLineColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GridLineColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GridLineColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Converted like the other color properties; both accessors throw
        /// InvalidActiveXStateException while ocx is null.
        /// </summary>
        [DispIdAttribute(228)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color HotColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HotColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.HotColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("HotColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HotColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Same OLE color handling. Because alpha is dropped in conversion, any blending this name
        /// suggests cannot be controlled through Color.A from the managed side.
        /// </summary>
        [DispIdAttribute(229)]
        [ComAliasNameAttribute("System.UInt32")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color SelectionRectangleBlendColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectionRectangleBlendColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.SelectionRectangleBlendColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectionRectangleBlendColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectionRectangleBlendColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// OLE color pass-through identical in shape to SelectionRectangleBlendColor, with its own
        /// dispatch ID.
        /// </summary>
        [DispIdAttribute(230)]
        [ComAliasNameAttribute("System.UInt32")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color SelectionRectangleBorderColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectionRectangleBorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.SelectionRectangleBorderColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectionRectangleBorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.SelectionRectangleBorderColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Standard color pass-through; Color.Black is sent as 0 and reads back as black.
        /// </summary>
        [DispIdAttribute(231)]
        [ComAliasNameAttribute("System.UInt32")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color TreeLineColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TreeLineColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.TreeLineColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TreeLineColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TreeLineColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Boolean forwarded unchanged in both directions. The wrapper neither stores it nor
        /// triggers a redraw, so any visible effect depends on the control itself reacting to the
        /// change.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(232)]
        public virtual bool PlanAbbreviateJoinText {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PlanAbbreviateJoinText", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PlanAbbreviateJoinText;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PlanAbbreviateJoinText", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlanAbbreviateJoinText = value;
            }
        }
        
        /// <summary>
        /// The int is forwarded as given, with no range check here, so zero and negative values
        /// reach the control exactly as assigned and any clamping happens there.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(233)]
        public virtual int FullScanWarningThreshold {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FullScanWarningThreshold", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FullScanWarningThreshold;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FullScanWarningThreshold", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FullScanWarningThreshold = value;
            }
        }
        
        /// <summary>
        /// Boolean pass-through. The wrapper does not coordinate it with Graphic or MSGraphic, so
        /// if those switches are meant to exclude one another, that is handled inside the control.
        /// </summary>
        [DispIdAttribute(234)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool PlainLanguage {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PlainLanguage", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PlainLanguage;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PlainLanguage", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlainLanguage = value;
            }
        }
        
        /// <summary>
        /// Boolean forwarded as is; each set is a single COM call with no follow-up Redraw from the
        /// wrapper.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(235)]
        public virtual bool Graphic {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Graphic", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Graphic;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Graphic", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Graphic = value;
            }
        }
        
        /// <summary>
        /// Write-only: there is no getter, so code cannot read the last value back through the
        /// wrapper and must keep its own copy if it needs one. The string is passed unchanged,
        /// including null, and any parsing or error reporting is done by the control.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(236)]
        public virtual string XML {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("XML", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // The assignment is the whole operation; if the control rejects the content, the
                // failure surfaces from this call as a COM exception.
                this.ocx.XML = value;
            }
        }
        
        /// <summary>
        /// Write-only string like XML, sent through its own dispatch ID; the wrapper does not
        /// sequence it with XML, so the order of assignment is whatever the caller chooses.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        [DispIdAttribute(237)]
        public virtual string PlainLanguageXML {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PlainLanguageXML", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PlainLanguageXML = value;
            }
        }
        
        /// <summary>
        /// Write-only. A separate read-only ColumnsXML2 exists, but nothing in this wrapper links
        /// what is written here to what that property returns.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        [DispIdAttribute(238)]
        public virtual string ColumnsXML {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ColumnsXML", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ColumnsXML = value;
            }
        }
        
        /// <summary>
        /// Named CtlVisible because the wrapper already inherits Control.Visible. This member reads
        /// and writes the hosted control's own Visible property, which is a separate call from
        /// showing or hiding the host window through Control.Visible.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(239)]
        public virtual bool CtlVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Visible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CtlVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Visible = value;
            }
        }
        
        /// <summary>
        /// Enum pass-through. C# allows any underlying integer to be cast to an enum type, and the
        /// wrapper forwards such undefined values without checking them.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(240)]
        public virtual QExplain2.TxBorderStyle Borderstyle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Borderstyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Borderstyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Borderstyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Borderstyle = value;
            }
        }
        
        /// <summary>
        /// Background-style color using the same OLE conversion pair; it is a separate member from
        /// the inherited Control.BackColor, so setting one does not update the other in this code.
        /// </summary>
        [DispIdAttribute(-501)]
        [ComAliasNameAttribute("System.UInt32")]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual System.Drawing.Color Color {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Color", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.Color)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Color", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Color = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Read-write int passed straight through; an out-of-range column index is forwarded as is
        /// and accepted or rejected by the control.
        /// </summary>
        [DispIdAttribute(268)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual int FocusedColumn {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FocusedColumn", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FocusedColumn;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("FocusedColumn", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FocusedColumn = value;
            }
        }
        
        /// <summary>
        /// Overrides Control.Font so that font changes reach the COM control. ComAliasName records
        /// that the control's side is an IFontDisp.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(-512)]
        [ComAliasNameAttribute("stdole.IFontDisp")]
        public override System.Drawing.Font Font {
            get {
                // PropsValid is AxHost's check that the control can be asked for properties at
                // this moment. If either test fails, the inherited Control.Font is returned, so
                // this getter never throws InvalidActiveXStateException, unlike most members here.
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    // get_Font is the raw property accessor on the interface; its result is
                    // converted to a managed Font by AxHost.
                    return AxHost.GetFontFromIFont(((stdole.IFontDisp)(this.ocx.get_Font())));
                }
                return base.Font;
            }
            set {
                // The conversion is done before the null check, so it runs even when there is no
                // COM object to receive it.
                stdole.IFontDisp tempFont = ((stdole.IFontDisp)(AxHost.GetIFontFromFont(value)));
                // Assigning base.Font first lets the managed control keep the value while ocx is
                // null. This setter does not push that stored font to the control later once ocx
                // appears.
                base.Font = value;
                if ((this.ocx != null)) {
                    // let_Font is the by-value put accessor, so the control receives a font
                    // description rather than keeping a reference to tempFont.
                    this.ocx.let_Font(tempFont);
                }
            }
        }
        
        /// <summary>
        /// Int pass-through in both directions. The wrapper adds no clamping, so scrolling limits,
        /// if any, are enforced by the control.
        /// </summary>
        [DispIdAttribute(269)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual int OffsetX {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("OffsetX", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.OffsetX;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("OffsetX", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.OffsetX = value;
            }
        }
        
        /// <summary>
        /// Vertical counterpart of OffsetX with the same unchecked forwarding; each assignment is a
        /// separate call, so setting both makes two COM calls.
        /// </summary>
        [DispIdAttribute(270)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual int OffsetY {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("OffsetY", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.OffsetY;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("OffsetY", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.OffsetY = value;
            }
        }
        
        /// <summary>
        /// Declared uint, unlike RowCount and SelectedCount. Casting a value above int.MaxValue to
        /// int silently wraps in unchecked code: 3000000000 becomes -1294967296.
        /// </summary>
        [DispIdAttribute(271)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual uint TotalCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("TotalCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.TotalCount;
            }
        }
        
        /// <summary>
        /// Read-only int count fetched live from the control on each access.
        /// </summary>
        [DispIdAttribute(272)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        public virtual int SelectedCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("SelectedCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.SelectedCount;
            }
        }
        
        /// <summary>
        /// Read-only uint like TotalCount, with the same care needed when mixing it with int
        /// arithmetic; subtracting a larger uint in unchecked code wraps to a huge positive number
        /// rather than going negative.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [BrowsableAttribute(false)]
        [DispIdAttribute(273)]
        public virtual uint VisibleCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("VisibleCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleCount;
            }
        }
        
        /// <summary>
        /// Hides the inherited protected Control.DoubleBuffered with a public virtual member of the
        /// same name. Reading or writing it through this wrapper reaches the hosted control's
        /// property, not Windows Forms double buffering of the host window.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(274)]
        public virtual bool DoubleBuffered {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DoubleBuffered;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("DoubleBuffered", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.DoubleBuffered = value;
            }
        }
        
        /// <summary>
        /// Read-only boolean fetched on each access with the standard guard.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(275)]
        public virtual bool AlignDisabled {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("AlignDisabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.AlignDisabled;
            }
        }
        
        /// <summary>
        /// Read-only int fetched live; the wrapper keeps no docking state of its own.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(276)]
        public virtual int VisibleDockClientCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("VisibleDockClientCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.VisibleDockClientCount;
            }
        }
        
        /// <summary>
        /// Overrides Control.Enabled so that the managed host and the COM control stay in step.
        /// </summary>
        [DispIdAttribute(-514)]
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public override bool Enabled {
            get {
                // Falls back to base.Enabled when the COM object is absent or PropsValid reports
                // that properties cannot be read, so this getter does not throw
                // InvalidActiveXStateException.
                if (((this.ocx != null) 
                            && this.PropsValid())) {
                    return this.ocx.Enabled;
                }
                return base.Enabled;
            }
            set {
                // The base setter runs first, so the host window's enabled state changes even
                // before ocx exists. The COM control only receives the value when ocx is already
                // attached; a later attach does not replay it from here.
                base.Enabled = value;
                if ((this.ocx != null)) {
                    this.ocx.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Read-only string returned as the control reports it. Each access is a new COM call, so
        /// large content is transferred again on every read.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(301)]
        public virtual string ColumnsXML2 {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ColumnsXML2", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColumnsXML2;
            }
        }
        
        /// <summary>
        /// Read-only string from the control; the wrapper does not split or parse it, so any
        /// delimiter format is the control's.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(302)]
        public virtual string ColumnNames {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ColumnNames", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ColumnNames;
            }
        }
        
        /// <summary>
        /// Read-write string forwarded unchanged. The wrapper neither persists it nor merges it
        /// with GlobalPreferences.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(309)]
        public virtual string UserPreferences {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("UserPreferences", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.UserPreferences;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("UserPreferences", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.UserPreferences = value;
            }
        }
        
        /// <summary>
        /// Separate read-write string with its own dispatch ID, handled exactly like
        /// UserPreferences.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(310)]
        public virtual string GlobalPreferences {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GlobalPreferences", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.GlobalPreferences;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GlobalPreferences", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GlobalPreferences = value;
            }
        }
        
        /// <summary>
        /// Write-only, like XML: there is no getter, so the last value assigned cannot be read back
        /// through the wrapper.
        /// </summary>
        [BrowsableAttribute(false)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(311)]
        public virtual string CompareToPlanXML {
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CompareToPlanXML", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CompareToPlanXML = value;
            }
        }
        
        /// <summary>
        /// A member of the COM control distinct from the inherited Control.Text; setting one does
        /// not change the other in this code.
        /// </summary>
        [DispIdAttribute(312)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual string Caption {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Caption;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Caption = value;
            }
        }

        /// <summary>
        /// Boolean pass-through with its own dispatch ID, independent in this wrapper of Graphic
        /// and PlainLanguage.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(401)]
        public virtual bool MSGraphic {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MSGraphic", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MSGraphic;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("MSGraphic", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MSGraphic = value;
            }
        }
        
        /// <summary>
        /// String forwarded unchanged; no path normalization, existence check or file access
        /// happens here.
        /// </summary>
        [DispIdAttribute(502)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual string IconPath {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IconPath", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IconPath;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("IconPath", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.IconPath = value;
            }
        }
        
        /// <summary>
        /// OLE color pass-through like the other color properties. Color.FromArgb(0, 0, 255) is
        /// sent as 0x00FF0000 because blue occupies the third byte.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        [DispIdAttribute(503)]
        public virtual System.Drawing.Color ArrowBodyColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowBodyColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.ArrowBodyColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowBodyColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ArrowBodyColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Same OLE color conversion; as with every color property, alpha is lost on the way in.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(504)]
        [ComAliasNameAttribute("System.UInt32")]
        public virtual System.Drawing.Color GraphicDotColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GraphicDotColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.GraphicDotColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("GraphicDotColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.GraphicDotColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Standard color pass-through, independent of ArrowBodyColor as far as the wrapper is
        /// concerned.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [ComAliasNameAttribute("System.UInt32")]
        [DispIdAttribute(505)]
        public virtual System.Drawing.Color ArrowBorderColor {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowBorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return ((System.Drawing.Color)(AxHost.GetColorFromOleColor(this.ocx.ArrowBorderColor)));
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowBorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ArrowBorderColor = AxHost.GetOleColorFromColor(value);
            }
        }
        
        /// <summary>
        /// Int width forwarded unchanged; zero or negative widths are not rejected by the wrapper.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(506)]
        public virtual int ArrowBodyWidth {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowBodyWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ArrowBodyWidth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowBodyWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ArrowBodyWidth = value;
            }
        }
        
        /// <summary>
        /// Int forwarded unchanged with the standard guards; the wrapper does not relate it to
        /// ArrowBodyWidth.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(507)]
        public virtual int ArrowSize {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowSize", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ArrowSize;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ArrowSize", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ArrowSize = value;
            }
        }
        
        /// <summary>
        /// Read-write string, unlike the write-only XML properties, so the current content can be
        /// fetched back from the control.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(508)]
        public virtual string WarningPanelXML {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelXML", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WarningPanelXML;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelXML", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WarningPanelXML = value;
            }
        }
        
        /// <summary>
        /// Int forwarded without a lower bound check, so zero or negative values go to the control
        /// as given.
        /// </summary>
        [DispIdAttribute(509)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual int WarningPanelMaxLines {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelMaxLines", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WarningPanelMaxLines;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelMaxLines", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WarningPanelMaxLines = value;
            }
        }
        
        /// <summary>
        /// Boolean pass-through. A separate WarningPanelCloseButtonVisible property controls the
        /// close button, and the wrapper does not link the two.
        /// </summary>
        [DispIdAttribute(510)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool WarningPanelVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WarningPanelVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WarningPanelVisible = value;
            }
        }
        
        /// <summary>
        /// Enum-typed pass-through; undefined enum values cast from integers are forwarded
        /// unchecked.
        /// </summary>
        [DispIdAttribute(511)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual QExplain2.TxViewShowColumnStyle ShowColumnStyle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowColumnStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowColumnStyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowColumnStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowColumnStyle = value;
            }
        }
        
        /// <summary>
        /// Boolean forwarded as is with the standard guards.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(512)]
        public virtual bool ShowColumnStyleToolbarVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowColumnStyleToolbarVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowColumnStyleToolbarVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowColumnStyleToolbarVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowColumnStyleToolbarVisible = value;
            }
        }
        
        /// <summary>
        /// Boolean pass-through. Toggling it makes a single COM call with no redraw requested by
        /// the wrapper.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(513)]
        public virtual bool WarningPanelCloseButtonVisible {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelCloseButtonVisible", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.WarningPanelCloseButtonVisible;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("WarningPanelCloseButtonVisible", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.WarningPanelCloseButtonVisible = value;
            }
        }
        
        /// <summary>
        /// Enum pass-through for the property editor's form style; it is forwarded immediately, so
        /// the value a caller sets here is already in place when ShowPropertyEditor is called
        /// afterwards.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(514)]
        public virtual QExplain2.TxFormBorderStyle PropertyEditorFormBorderStyle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PropertyEditorFormBorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.PropertyEditorFormBorderStyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("PropertyEditorFormBorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.PropertyEditorFormBorderStyle = value;
            }
        }
        
        /// <summary>
        /// Boolean forwarded unchanged in both directions.
        /// </summary>
        [DispIdAttribute(517)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual bool ShowStepDescriptionBar {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowStepDescriptionBar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowStepDescriptionBar;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowStepDescriptionBar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowStepDescriptionBar = value;
            }
        }
        
        /// <summary>
        /// Read-write string sent and returned verbatim; any markup validation is left to the
        /// control.
        /// </summary>
        [DispIdAttribute(518)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual string CustomTextHighlightXML {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CustomTextHighlightXML", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.CustomTextHighlightXML;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("CustomTextHighlightXML", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.CustomTextHighlightXML = value;
            }
        }
        
        /// <summary>
        /// Int forwarded unchanged; the wrapper does not combine it with
        /// LongestStepMinContentWidth.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(521)]
        public virtual int LongestStepExpectWrapLineCount {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LongestStepExpectWrapLineCount", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LongestStepExpectWrapLineCount;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LongestStepExpectWrapLineCount", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LongestStepExpectWrapLineCount = value;
            }
        }
        
        /// <summary>
        /// Int pass-through with no range check. GetMinWidthWithStepIndent takes a similar width
        /// argument per call rather than reading this property in the wrapper.
        /// </summary>
        [DispIdAttribute(522)]
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public virtual int LongestStepMinContentWidth {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LongestStepMinContentWidth", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LongestStepMinContentWidth;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("LongestStepMinContentWidth", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LongestStepMinContentWidth = value;
            }
        }
        
        /// <summary>
        /// Declared int, although ShowColumnStyle uses an enum type; values are forwarded without
        /// conversion or checking.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [DispIdAttribute(523)]
        public virtual int ShowCustomColumnStyle {
            get {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowCustomColumnStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ShowCustomColumnStyle;
            }
            set {
                if ((this.ocx == null)) {
                    throw new AxHost.InvalidActiveXStateException("ShowCustomColumnStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ShowCustomColumnStyle = value;
            }
        }

        /// <summary>
        /// Field-like event, null while nothing is subscribed. Only code inside this class can
        /// invoke it, and the shown code does so only through RaiseOnOnClick.
        /// </summary>
        public event System.EventHandler OnClick;

        /// <summary>
        /// Invoked only from RaiseOnOnWarningPanelClick in the shown code; subscribers get whatever
        /// sender and EventArgs that method receives.
        /// </summary>
        public event System.EventHandler OnWarningPanelClick;

        /// <summary>
        /// Invoked only from RaiseOnOnShowColumnStyleChanged in the shown code, with the sender and
        /// arguments passed through unchanged.
        /// </summary>
        public event System.EventHandler OnShowColumnStyleChanged;
        
        /// <summary>
        /// Returns the int computed by the control as is; the wrapper does not interpret or mask
        /// its bits.
        /// </summary>
        public virtual int DrawTextBiDiModeFlagsReadingOnly() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("DrawTextBiDiModeFlagsReadingOnly", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.DrawTextBiDiModeFlagsReadingOnly();
            return retVal;
        }
        
        /// <summary>
        /// Forwards the call and returns nothing, so any failure inside the control surfaces as an
        /// exception from this call rather than as a return value.
        /// </summary>
        public virtual void InitiateAction() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("InitiateAction", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.InitiateAction();
        }
        
        /// <summary>
        /// Boolean query answered by the control on every call; it is not derived from the
        /// inherited Control.RightToLeft property.
        /// </summary>
        public virtual bool IsRightToLeft() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("IsRightToLeft", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.IsRightToLeft();
            return retVal;
        }
        
        /// <summary>
        /// Live boolean query, separate from IsRightToLeft and UseRightToLeftReading; each is its
        /// own COM call.
        /// </summary>
        public virtual bool UseRightToLeftScrollBar() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("UseRightToLeftScrollBar", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.UseRightToLeftScrollBar();
            return retVal;
        }
        
        /// <summary>
        /// Forwards the flag unchanged; the wrapper keeps no record of it, so there is no getter to
        /// confirm the current setting.
        /// </summary>
        public virtual void SetSubComponent(bool isSubComponent) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetSubComponent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetSubComponent(isSubComponent);
        }
        
        /// <summary>
        /// Looks up a column by name. The name is forwarded as is, so matching rules such as case
        /// sensitivity and the result for an unknown name are decided by the control.
        /// </summary>
        public virtual bool GetColumnVisible(string columnName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetColumnVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.GetColumnVisible(columnName);
            return retVal;
        }
        
        /// <summary>
        /// Setter counterpart of GetColumnVisible, addressed by name. Index-based visibility goes
        /// through SetShowColumn instead.
        /// </summary>
        public virtual void SetColumnVisible(string columnName, bool value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetColumnVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetColumnVisible(columnName, value);
        }
        
        /// <summary>
        /// Forwards to the control, which shows its property editor. Properties such as
        /// PropertyEditorFormBorderStyle must be set before this call to affect what appears.
        /// </summary>
        public virtual void ShowPropertyEditor() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ShowPropertyEditor", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowPropertyEditor();
        }
        
        /// <summary>
        /// Row count as an int, fetched live on each call; callers looping over rows should read it
        /// once and keep it rather than calling it in the loop condition.
        /// </summary>
        public virtual int RowCount() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("RowCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.RowCount();
            return retVal;
        }
        
        /// <summary>
        /// Returns the control's result as a plain object. The caller must cast it to the type the
        /// control actually returns; width and rowIndex are forwarded without bounds checking.
        /// </summary>
        public virtual object BitmapForRow(int width, int rowIndex) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("BitmapForRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.BitmapForRow(width, rowIndex);
            return retVal;
        }
        
        /// <summary>
        /// Returns a second COM interface obtained from the control. It is usable independently of
        /// this wrapper's guards, so calls through it do not raise InvalidActiveXStateException.
        /// </summary>
        public virtual QExplain2.IPropertyEditor GetPropertyEditorInterface() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetPropertyEditorInterface", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            QExplain2.IPropertyEditor retVal = this.ocx.GetPropertyEditorInterface();
            return retVal;
        }
        
        /// <summary>
        /// Same shape as BitmapForRow: arguments forwarded unchecked and an untyped object returned
        /// for the caller to cast.
        /// </summary>
        public virtual object PlainLanguageBitmapForRow(int width, int rowIndex) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PlainLanguageBitmapForRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.PlainLanguageBitmapForRow(width, rowIndex);
            return retVal;
        }

        /// <summary>
        /// Forwards the title string unchanged, including null.
        /// </summary>
        public virtual void ShowPropertyEditorTitle(string title) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ShowPropertyEditorTitle", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowPropertyEditorTitle(title);
        }
        
        /// <summary>
        /// Passes the supplied width through and returns the control's result; the wrapper adds no
        /// indent arithmetic of its own.
        /// </summary>
        public virtual int GetMinWidthWithStepIndent(int aMinContextWidth) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetMinWidthWithStepIndent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.GetMinWidthWithStepIndent(aMinContextWidth);
            return retVal;
        }
        
        /// <summary>
        /// The managed Font must be converted to an IFontDisp before crossing to COM. The tab-width
        /// argument is forwarded as is.
        /// </summary>
        public virtual string GetTextualExecutionPlan(System.Drawing.Font aTextFont, int aNumberOfCharInTabKey) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetTextualExecutionPlan", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The conversion happens after the null guard, so an early call throws before any font
            // object is created.
            stdole.IFontDisp tempaTextFont = ((stdole.IFontDisp)(AxHost.GetIFontFromFont(aTextFont)));
            string retVal = this.ocx.GetTextualExecutionPlan(tempaTextFont, aNumberOfCharInTabKey);
            return retVal;
        }
        
        /// <summary>
        /// Arguments forwarded unchanged; the returned object is whatever the control produces and
        /// must be cast by the caller.
        /// </summary>
        public virtual object JPEGForRow(int width, int rowIndex, bool isGrayScale) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("JPEGForRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.JPEGForRow(width, rowIndex, isGrayScale);
            return retVal;
        }
        
        /// <summary>
        /// Whole-plan variant of JPEGForRow taking only a width and the grayscale flag; the result
        /// is returned untyped.
        /// </summary>
        public virtual object JPEGForWholePlan(int width, bool isGrayScale) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("JPEGForWholePlan", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            object retVal = this.ocx.JPEGForWholePlan(width, isGrayScale);
            return retVal;
        }
        
        /// <summary>
        /// Forwards a redraw request; property setters in this wrapper never call it themselves.
        /// </summary>
        public virtual void Redraw() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Redraw", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Redraw();
        }
        
        /// <summary>
        /// Index-based visibility query. The index is forwarded without bounds checking.
        /// </summary>
        public virtual bool GetShowColumn(int index) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetShowColumn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.GetShowColumn(index);
            return retVal;
        }
        
        /// <summary>
        /// Index-based counterpart of SetColumnVisible, forwarded unchanged.
        /// </summary>
        public virtual void SetShowColumn(int index, bool value) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SetShowColumn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetShowColumn(index, value);
        }
        
        /// <summary>
        /// Returns the control's index for a name; what it returns for an unknown name is decided
        /// by the control, so callers should check the result before using it as an index.
        /// </summary>
        public virtual int GetColumnIndexByName(string colName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetColumnIndexByName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.GetColumnIndexByName(colName);
            return retVal;
        }
        
        /// <summary>
        /// Index is forwarded unchecked, and the string is returned as is, possibly null or empty.
        /// </summary>
        public virtual string GetCurrentColumnData(int columnNumber) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetCurrentColumnData", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = this.ocx.GetCurrentColumnData(columnNumber);
            return retVal;
        }
        
        /// <summary>
        /// Name-based variant of GetCurrentColumnData, with the same pass-through behavior.
        /// </summary>
        public virtual string GetCurrentColumnDataByName(string colName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetCurrentColumnDataByName", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            string retVal = this.ocx.GetCurrentColumnDataByName(colName);
            return retVal;
        }
        
        /// <summary>
        /// Forwards with no arguments; reading CurrentNumeration afterwards is a separate COM call.
        /// </summary>
        public virtual void HighlightNextNumeration() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("HighlightNextNumeration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HighlightNextNumeration();
        }
        
        /// <summary>
        /// Backward counterpart of HighlightNextNumeration, forwarded the same way.
        /// </summary>
        public virtual void HighlightPreviousNumeration() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("HighlightPreviousNumeration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HighlightPreviousNumeration();
        }
        
        /// <summary>
        /// Forwards the given int without a range check.
        /// </summary>
        public virtual void HighlightNumeration(int i_Numeration) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("HighlightNumeration", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HighlightNumeration(i_Numeration);
        }
        
        /// <summary>
        /// The control's result is converted to double before it is returned.
        /// </summary>
        public virtual double GetOriginalPlanCost() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetOriginalPlanCost", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            double retVal = ((double)(this.ocx.GetOriginalPlanCost()));
            return retVal;
        }
        
        /// <summary>
        /// Forwards a clear request; the wrapper keeps no plan data of its own, so there is nothing
        /// on the managed side to reset.
        /// </summary>
        public virtual void Clear() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("Clear", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Clear();
        }
        
        /// <summary>
        /// Forwarded directly; the wrapper tracks no cut or copy state, so any ordering needed with
        /// FinishCutOrCopy is enforced only by the control.
        /// </summary>
        public virtual void CancelCutOrCopy() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("CancelCutOrCopy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CancelCutOrCopy();
        }
        
        /// <summary>
        /// Forwards the call; SelectedCount read afterwards comes from the control.
        /// </summary>
        public virtual void ClearSelection() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("ClearSelection", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearSelection();
        }
        
        /// <summary>
        /// Clipboard access happens in the control; calls through AxHost are expected on the
        /// control's single-threaded apartment UI thread.
        /// </summary>
        public virtual void CopyToClipBoard() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("CopyToClipBoard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.CopyToClipBoard();
        }
        
        /// <summary>
        /// Forwarded directly with no state kept in the wrapper.
        /// </summary>
        public virtual void FinishCutOrCopy() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("FinishCutOrCopy", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FinishCutOrCopy();
        }
        
        /// <summary>
        /// Forwarded directly; any clipboard ownership handling is done by the control.
        /// </summary>
        public virtual void FlushClipboard() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("FlushClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FlushClipboard();
        }
        
        /// <summary>
        /// Column index forwarded unchecked; the int result is returned unchanged.
        /// </summary>
        public virtual int GetMaxColumnWidth(int column) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("GetMaxColumnWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            int retVal = this.ocx.GetMaxColumnWidth(column);
            return retVal;
        }
        
        /// <summary>
        /// Live boolean query made at the moment of the call.
        /// </summary>
        public virtual bool IsMouseSelecting() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("IsMouseSelecting", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.IsMouseSelecting();
            return retVal;
        }
        
        /// <summary>
        /// The file name is forwarded as is; path checks, reading and error reporting are done by
        /// the control, and failures surface as exceptions from this call.
        /// </summary>
        public virtual void LoadFromFile(string fileName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("LoadFromFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.LoadFromFile(fileName);
        }
        
        /// <summary>
        /// Returns the control's boolean result unchanged, so a false return is the control's
        /// answer, not a wrapper check.
        /// </summary>
        public virtual bool PasteFromClipboard() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("PasteFromClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.PasteFromClipboard();
            return retVal;
        }
        
        /// <summary>
        /// File name forwarded unchanged; the wrapper does not create directories or check for an
        /// existing file.
        /// </summary>
        public virtual void SaveToFile(string fileName) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("SaveToFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SaveToFile(fileName);
        }
        
        /// <summary>
        /// Flag forwarded unchanged to the control.
        /// </summary>
        public virtual void UpdateHorizontalScrollBar(bool doRepaint) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("UpdateHorizontalScrollBar", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateHorizontalScrollBar(doRepaint);
        }
        
        /// <summary>
        /// Forwards the repaint flag; the control handles both scrollbars in one call, whereas
        /// UpdateHorizontalScrollBar and UpdateVerticalScrollBar handle one each.
        /// </summary>
        public virtual void UpdateScrollBars(bool doRepaint) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("UpdateScrollBars", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateScrollBars(doRepaint);
        }
        
        /// <summary>
        /// Vertical counterpart of UpdateHorizontalScrollBar.
        /// </summary>
        public virtual void UpdateVerticalScrollBar(bool doRepaint) {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("UpdateVerticalScrollBar", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.UpdateVerticalScrollBar(doRepaint);
        }
        
        /// <summary>
        /// Live boolean query, separate from IsRightToLeft and UseRightToLeftScrollBar.
        /// </summary>
        public virtual bool UseRightToLeftReading() {
            if ((this.ocx == null)) {
                throw new AxHost.InvalidActiveXStateException("UseRightToLeftReading", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            bool retVal = this.ocx.UseRightToLeftReading();
            return retVal;
        }
        
        /// <summary>
        /// AxHost override that connects to the control's event interface. It reads ocx, so a
        /// connection can only succeed when AttachInterfaces has already stored the interface. Any
        /// exception is discarded, leaving the wrapper without events and cookie null.
        /// </summary>
        protected override void CreateSink() {
            try {
                this.eventMulticaster = new AxExplainPlanDisplayXEventMulticaster(this);
                // ConnectionPointCookie finds the control's connection point for the given event
                // interface and advises the multicaster on it; the returned cookie is needed later
                // to disconnect.
                this.cookie = new AxHost.ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(QExplain2.IExplainPlanDisplayXEvents));
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// Disconnects the connection made by CreateSink. If CreateSink never assigned cookie, the
        /// call throws and the catch discards it, so detaching has no effect in that case.
        /// </summary>
        protected override void DetachSink() {
            try {
                this.cookie.Disconnect();
            }
            catch (System.Exception) {
            }
        }
        
        /// <summary>
        /// AxHost override that retrieves the underlying COM object with GetOcx and casts it to the
        /// typed interface. If the cast throws, the exception is discarded and ocx stays null, so
        /// the guarded members throw InvalidActiveXStateException and Font and Enabled fall back to
        /// their base values.
        /// </summary>
        protected override void AttachInterfaces() {
            try {
                this.ocx = ((QExplain2.IExplainPlanDisplayX4)(this.GetOcx()));
            }
            catch (System.Exception) {
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can trigger it. It forwards the given sender and
        /// arguments to OnClick subscribers.
        /// </summary>
        internal void RaiseOnOnClick(object sender, System.EventArgs e)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null test and the call cannot turn the call into a
            // NullReferenceException.
            System.EventHandler handler = this.OnClick;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Same local-copy raise pattern as RaiseOnOnClick, for OnWarningPanelClick.
        /// </summary>
        internal void RaiseOnOnWarningPanelClick(object sender, System.EventArgs e)
        {
            System.EventHandler handler = this.OnWarningPanelClick;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }

        /// <summary>
        /// Same local-copy raise pattern as RaiseOnOnClick, for OnShowColumnStyleChanged. Sender
        /// and arguments are passed through unchanged, so subscribers see whatever the caller
        /// supplied.
        /// </summary>
        internal void RaiseOnOnShowColumnStyleChanged(object sender, System.EventArgs e)
        {
            System.EventHandler handler = this.OnShowColumnStyleChanged;
            if ((handler != null))
            {
                handler(sender, e);
            }
        }
    }
}
