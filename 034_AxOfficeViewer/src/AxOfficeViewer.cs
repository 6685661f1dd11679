/*
 * Hosts a COM ActiveX document viewer inside a Windows Forms control and exposes its properties,
 * methods and events as .NET members. AxHost creates the COM object from the class id, then
 * AttachInterfaces stores its _OfficeViewer interface in ocx, and CreateSink connects an event
 * multicaster to the object's connection point. Nearly every member first tests ocx and throws
 * InvalidActiveXStateException while it is null, so calls made before the object exists fail
 * instead of forwarding. Shorter overloads reach the COM method through reflection and pad the
 * omitted optional arguments with Missing.Value, and the internal Raise methods pass sink events
 * on to subscribers.
 */
namespace AxOfficeViewer
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// DesignTimeVisible lets a designer place the control on its surface, and DefaultEvent makes
    /// OnFileCommand the event a designer wires up on double-click. The Clsid attribute carries the
    /// same class id as the string given to the base constructor, and AxHost creates the COM object
    /// from the constructor's copy, so keep the two identical when changing either.
    /// </summary>
    [DesignTimeVisible(true)]
    [DefaultEvent("OnFileCommand")]
    [AxHost.Clsid("{6ba21c22-53a5-463f-bbe8-5cf7ffa0132b}")]
    public class AxOfficeViewer : AxHost
    {
        /// <summary>
        /// Typed interface of the hosted COM object, null until AttachInterfaces succeeds; every
        /// guarded member tests it. If the cast in AttachInterfaces throws, it stays null and every
        /// guarded member keeps throwing InvalidActiveXStateException for the life of the control.
        /// </summary>
        private OfficeViewer._OfficeViewer ocx = null;
        /// <summary>
        /// Sink that receives the COM object's events, built in CreateSink with a reference back to
        /// this control; stays null if CreateSink never ran or failed before the assignment.
        /// </summary>
        private AxOfficeViewerEventMulticaster eventMulticaster = null;
        /// <summary>
        /// Connection-point registration made in CreateSink and released in DetachSink; if
        /// CreateSink failed, it is still null when DetachSink runs, and the resulting exception is
        /// swallowed there.
        /// </summary>
        private ConnectionPointCookie cookie = null;

        /// <summary>
        /// The constructor only records the class id; the COM object is created later by AxHost, so
        /// ocx is still null straight after construction and any guarded member called at that
        /// point throws.
        /// </summary>
        public AxOfficeViewer() : 
                base("6ba21c22-53a5-463f-bbe8-5cf7ffa0132b")
        {
        }
        /// <summary>
        /// DispId 1 binds this property to the COM member with that dispatch id. Hidden keeps the
        /// designer from writing the value into its initialization code, so it has to be set from
        /// code once the object exists.
        /// </summary>
        [DispId(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string Caption
        {
            // PropertyGet in the exception tells the caller that the failed access was a read; the
            // setter below reports PropertySet for the same property name.
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Caption;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Caption", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // Nothing is stored on the .NET side, so each read goes back to the COM object and
                // reflects its current value.
                this.ocx.Caption = value;
            }
        }

        /// <summary>
        /// Like every plain property here, nothing is cached in the wrapper, so a value assigned
        /// before the object exists is not remembered; it throws instead of being applied later.
        /// </summary>
        [DispId(2)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean Titlebar
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Titlebar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Titlebar;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Titlebar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Titlebar = value;
            }
        }

        /// <summary>
        /// The getter and setter are independent round trips to the COM object; setting and then
        /// reading returns whatever the object reports, which need not be the value just set.
        /// </summary>
        [DispId(3)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean Toolbars
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Toolbars", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Toolbars;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Toolbars", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Toolbars = value;
            }
        }

        [DispId(4)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean Menubar
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Menubar", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Menubar;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Menubar", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Menubar = value;
            }
        }

        /// <summary>
        /// The string is forwarded as is; null or empty values get no special handling in the
        /// wrapper.
        /// </summary>
        [DispId(5)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string HostName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("HostName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.HostName;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("HostName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.HostName = value;
            }
        }

        /// <summary>
        /// Read-only: there is no setter, so assigning it does not compile, and reading it before
        /// the object exists throws.
        /// </summary>
        [DispId(6)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string DocumentFullName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DocumentFullName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DocumentFullName;
            }
        }

        /// <summary>
        /// Browsable(false) hides the property from the property grid, but it stays public and
        /// usable from code with the same null guard.
        /// </summary>
        [DispId(7)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean ModalState
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ModalState", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ModalState;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ModalState", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ModalState = value;
            }
        }

        /// <summary>
        /// The enum value is forwarded without validation, so a value cast from an arbitrary int
        /// reaches the COM object unchanged.
        /// </summary>
        [DispId(8)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual OfficeViewer.ActivationPolicy ActivationPolicy
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ActivationPolicy", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ActivationPolicy;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ActivationPolicy", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.ActivationPolicy = value;
            }
        }

        /// <summary>
        /// As with ActivationPolicy, the enum comes from the COM type library's namespace rather
        /// than from Windows Forms, and no range check happens here.
        /// </summary>
        [DispId(9)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual OfficeViewer.FrameHookPolicy FrameHookPolicy
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FrameHookPolicy", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.FrameHookPolicy;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FrameHookPolicy", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FrameHookPolicy = value;
            }
        }

        /// <summary>
        /// A plain boolean pass-through; the wrapper neither stores it nor reacts to it.
        /// </summary>
        [DispId(10)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean MenuAccelerators
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MenuAccelerators", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.MenuAccelerators;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("MenuAccelerators", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.MenuAccelerators = value;
            }
        }

        /// <summary>
        /// Hidden from the property grid like ModalState; subscribing to or raising the .NET events
        /// below does not consult this value anywhere in this class.
        /// </summary>
        [DispId(11)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean EventsEnabled
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("EventsEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.EventsEnabled;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("EventsEnabled", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.EventsEnabled = value;
            }
        }

        /// <summary>
        /// Forwarded directly; the wrapper holds no lock or reference count of its own for it.
        /// </summary>
        [DispId(12)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean LockServer
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LockServer", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LockServer;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LockServer", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LockServer = value;
            }
        }

        /// <summary>
        /// Forwarded unchanged; the wrapper keeps no copy, so the value exists only inside the COM
        /// object.
        /// </summary>
        [DispId(13)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string LicenseName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LicenseName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LicenseName;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LicenseName", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LicenseName = value;
            }
        }

        /// <summary>
        /// Same pass-through as LicenseName, with DispId 14; a key set before the object exists is
        /// lost because the setter throws.
        /// </summary>
        [DispId(14)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.String LicenseKey
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LicenseKey", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.LicenseKey;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("LicenseKey", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.LicenseKey = value;
            }
        }

        /// <summary>
        /// ComAliasName records that the COM side holds this color as a UInt32, while .NET callers
        /// see a Color; the accessors convert in both directions.
        /// </summary>
        [DispId(15)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color TitlebarColor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TitlebarColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // GetColorFromOleColor decodes the OLE color, whose low byte is red, then green,
                // then blue; for example 0x000000FF becomes pure red with full alpha.
                return AxHost.GetColorFromOleColor(this.ocx.TitlebarColor);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TitlebarColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                // GetOleColorFromColor packs red, green and blue into the low three bytes and
                // drops alpha, so Color.FromArgb(128, 255, 0, 0) is sent as 0x000000FF and reads
                // back as opaque red.
                this.ocx.TitlebarColor = ((System.UInt32)(AxHost.GetOleColorFromColor(value)));
            }
        }

        /// <summary>
        /// Uses the same UInt32 color conversion as TitlebarColor, so the same alpha loss applies
        /// on a round trip.
        /// </summary>
        [DispId(16)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color TitlebarTextColor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TitlebarTextColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // System colors come back as the matching system Color rather than as fixed RGB
                // values, because the OLE encoding marks them separately from plain RGB.
                return AxHost.GetColorFromOleColor(this.ocx.TitlebarTextColor);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("TitlebarTextColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.TitlebarTextColor = ((System.UInt32)(AxHost.GetOleColorFromColor(value)));
            }
        }

        /// <summary>
        /// DispId -504 is the standard COM dispatch id for a stock BorderStyle property. The type
        /// is qualified with OfficeViewer because the unqualified name would resolve to the Windows
        /// Forms BorderStyle enum imported above.
        /// </summary>
        [DispId(-504)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual OfficeViewer.BorderStyle BorderStyle
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.BorderStyle;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderStyle", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderStyle = value;
            }
        }

        /// <summary>
        /// DispId -503 is the standard dispatch id for a stock border color, so containers that
        /// know the stock ids can find it.
        /// </summary>
        [DispId(-503)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        public virtual System.Drawing.Color BorderColor
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                // Converted from the stored UInt32 the same way as the titlebar colors.
                return AxHost.GetColorFromOleColor(this.ocx.BorderColor);
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("BorderColor", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.BorderColor = ((System.UInt32)(AxHost.GetOleColorFromColor(value)));
            }
        }

        /// <summary>
        /// Overrides Control.BackColor and uses -501, the standard dispatch id for a stock back
        /// color. Unlike the members above, it never throws when ocx is null.
        /// </summary>
        [DispId(-501)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        public override System.Drawing.Color BackColor
        {
            // PropsValid is AxHost's test for whether the object's properties may be read now;
            // when it is false, or ocx is null, the value kept by the base control is returned
            // instead.
            get
            {
                if (((this.ocx != null) 
                            && PropsValid()))
                {
                    return AxHost.GetColorFromOleColor(this.ocx.BackColor);
                }
                else
                {
                    return base.BackColor;
                }
            }
            set
            {
                // The base value is set first so the color is kept even while ocx is null; the COM
                // object is updated only when it exists.
                base.BackColor = value;
                if ((this.ocx != null))
                {
                    // Alpha is dropped in this conversion, so the base control and the COM object
                    // can hold colors that differ only in alpha.
                    this.ocx.BackColor = ((System.UInt32)(AxHost.GetOleColorFromColor(value)));
                }
            }
        }

        /// <summary>
        /// Overrides Control.ForeColor and uses -513, the standard dispatch id for a stock fore
        /// color; it follows the same pattern as BackColor.
        /// </summary>
        [DispId(-513)]
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [System.Runtime.InteropServices.ComAliasName("System.UInt32")]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                // Reads from the COM object only when it exists and AxHost reports its properties
                // as valid; otherwise the base control's value is returned.
                if (((this.ocx != null) 
                            && PropsValid()))
                {
                    return AxHost.GetColorFromOleColor(this.ocx.ForeColor);
                }
                else
                {
                    return base.ForeColor;
                }
            }
            set
            {
                // Stored on the base control before forwarding, so setting it before the object
                // exists does not throw and the value remains visible through the getter.
                base.ForeColor = value;
                if ((this.ocx != null))
                {
                    this.ocx.ForeColor = ((System.UInt32)(AxHost.GetOleColorFromColor(value)));
                }
            }
        }

        /// <summary>
        /// Write-only: there is no getter, so code can set the value but cannot read it back
        /// through this wrapper.
        /// </summary>
        [Browsable(false)]
        [DispId(17)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu
        {
            // The value goes straight to the COM object; with no getter, the wrapper gives no way
            // to see what was set.
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu = value;
            }
        }

        /// <summary>
        /// One of a run of write-only FileMenu_ strings, DispIds 18 to 27, each forwarding its
        /// value to the COM member of the same name.
        /// </summary>
        [Browsable(false)]
        [DispId(18)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_New
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_New", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_New = value;
            }
        }

        /// <summary>
        /// Write-only and hidden from the property grid; setting it before the object exists throws
        /// rather than being queued.
        /// </summary>
        [Browsable(false)]
        [DispId(19)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_Open
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_Open", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_Open = value;
            }
        }

        /// <summary>
        /// Same pattern as FileMenu_Open, with DispId 20.
        /// </summary>
        [Browsable(false)]
        [DispId(20)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_Close
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_Close", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_Close = value;
            }
        }

        /// <summary>
        /// Forwarded without change; a null string is passed to the COM object as is.
        /// </summary>
        [Browsable(false)]
        [DispId(21)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_Save
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_Save", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_Save = value;
            }
        }

        /// <summary>
        /// Write-only like the other FileMenu_ entries; DispId 22.
        /// </summary>
        [Browsable(false)]
        [DispId(22)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_SaveAs
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_SaveAs", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_SaveAs = value;
            }
        }

        /// <summary>
        /// Write-only; DispId 23. The wrapper does not check the string's content.
        /// </summary>
        [Browsable(false)]
        [DispId(23)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_PageSetup
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_PageSetup", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_PageSetup = value;
            }
        }

        /// <summary>
        /// Write-only; DispId 24. There is no getter, so nothing here can report the current value.
        /// </summary>
        [Browsable(false)]
        [DispId(24)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_PrintPreview
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_PrintPreview", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_PrintPreview = value;
            }
        }

        /// <summary>
        /// Write-only; DispId 25, forwarded unchanged.
        /// </summary>
        [Browsable(false)]
        [DispId(25)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_Print
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_Print", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_Print = value;
            }
        }

        /// <summary>
        /// Write-only; DispId 26, forwarded unchanged.
        /// </summary>
        [Browsable(false)]
        [DispId(26)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_Properties
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_Properties", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_Properties = value;
            }
        }

        /// <summary>
        /// Write-only; DispId 27 is the last of the run, and the next property jumps to DispId 30.
        /// </summary>
        [Browsable(false)]
        [DispId(27)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string FileMenu_ExitPrintPreview
        {
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("FileMenu_ExitPrintPreview", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.FileMenu_ExitPrintPreview = value;
            }
        }

        /// <summary>
        /// Typed as object, so callers must cast the result or use late binding; the setter accepts
        /// any object and does no type check before forwarding.
        /// </summary>
        [DispId(30)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object Application
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Application", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.Application;
            }
            set
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("Application", AxHost.ActiveXInvokeKind.PropertySet);
                }
                this.ocx.Application = value;
            }
        }

        /// <summary>
        /// Read-only and typed as object; the returned reference comes from the COM object on each
        /// call and is not cached here.
        /// </summary>
        [DispId(31)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual object ActiveDocument
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("ActiveDocument", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.ActiveDocument;
            }
        }

        /// <summary>
        /// Read-only and re-queried on every access, so it reflects the document's state at the
        /// moment of the call.
        /// </summary>
        [DispId(42)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean IsOpened
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("IsOpened", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsOpened;
            }
        }

        /// <summary>
        /// Read-only and not cached; reading it when no document is open still forwards to the COM
        /// object, which decides the answer.
        /// </summary>
        [DispId(43)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean IsReadOnly
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("IsReadOnly", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsReadOnly;
            }
        }

        /// <summary>
        /// Read-only; each read asks the COM object again, so it can change between two reads
        /// without any .NET event.
        /// </summary>
        [DispId(44)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual System.Boolean IsDirty
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("IsDirty", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.IsDirty;
            }
        }

        /// <summary>
        /// Read-only string, fetched from the COM object each time it is read.
        /// </summary>
        [DispId(45)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string DocumentName
        {
            get
            {
                if ((this.ocx == null))
                {
                    throw new AxHost.InvalidActiveXStateException("DocumentName", AxHost.ActiveXInvokeKind.PropertyGet);
                }
                return this.ocx.DocumentName;
            }
        }

        /// <summary>
        /// Like every event below, it stays null until a handler subscribes, and the matching Raise
        /// method does nothing while it is null.
        /// </summary>
        public event _DOfficeViewerEvents_OnFileCommandEventHandler OnFileCommand;

        public event _DOfficeViewerEvents_OnDocumentOpenedEventHandler OnDocumentOpened;

        /// <summary>
        /// Uses plain EventHandler, so handlers receive only the sender and EventArgs with no extra
        /// data.
        /// </summary>
        public event EventHandler OnDocumentClosed;

        public event _DOfficeViewerEvents_OnActivationChangeEventHandler OnActivationChange;

        /// <summary>
        /// Carries its own event-args type, so handlers get data beyond the sender, unlike the
        /// EventHandler events.
        /// </summary>
        public event _DOfficeViewerEvents_BeforeDocumentClosedEventHandler BeforeDocumentClosed;

        public event _DOfficeViewerEvents_BeforeDocumentSavedEventHandler BeforeDocumentSaved;

        public event EventHandler OnPrintPreviewExit;

        public event _DOfficeViewerEvents_OnSaveCompletedEventHandler OnSaveCompleted;

        /// <summary>
        /// Plain EventHandler event with no data beyond the sender.
        /// </summary>
        public event EventHandler NotifyCtrlReady;

        public event EventHandler OnBeforeDownload;

        public event EventHandler OnDownloadComplete;

        public event EventHandler OnUploadComplete;

        /// <summary>
        /// Forwards straight to the COM method; like every method below, it throws
        /// InvalidActiveXStateException with MethodInvoke when ocx is null.
        /// </summary>
        public virtual void SlideGotoFirst()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideGotoFirst", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SlideGotoFirst();
        }

        public virtual void SlideGotoPrevious()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideGotoPrevious", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SlideGotoPrevious();
        }

        public virtual void SlideGotoNext()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideGotoNext", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SlideGotoNext();
        }

        public virtual void SlideGotoLast()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideGotoLast", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SlideGotoLast();
        }

        /// <summary>
        /// The page number is passed through without a range check, so out-of-range values reach
        /// the COM object unchanged.
        /// </summary>
        public virtual void SlideGotoPage(int nPage)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideGotoPage", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // Uses the same ocx field as the other members, just without the this qualifier.
            ocx.SlideGotoPage(nPage);
        }

        public virtual int SlideGetCount()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideGetCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            // The result is held in a local and returned unchanged; no conversion takes place.
            System.Int32 replacementReturn = this.ocx.SlideGetCount();
            return replacementReturn;
        }

        /// <summary>
        /// Returns whatever path string the COM object reports; the wrapper does not check that it
        /// exists.
        /// </summary>
        public virtual string GetTempFilePath()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetTempFilePath", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.String replacementReturn = this.ocx.GetTempFilePath();
            return replacementReturn;
        }

        /// <summary>
        /// No state in the wrapper tracks temporary files; the COM object does all the work.
        /// </summary>
        public virtual void ClearTempFiles()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ClearTempFiles", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ClearTempFiles();
        }

        public virtual string GetOpenedFileExt()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetOpenedFileExt", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.String replacementReturn = this.ocx.GetOpenedFileExt();
            return replacementReturn;
        }

        /// <summary>
        /// The enum value is returned as the COM object gives it, without mapping.
        /// </summary>
        public virtual OfficeViewer.OpenedFileType GetOpenedFileType()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetOpenedFileType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            OfficeViewer.OpenedFileType replacementReturn = this.ocx.GetOpenedFileType();
            return replacementReturn;
        }

        /// <summary>
        /// Returns the COM object's value as is, so whatever base it counts pages from applies here
        /// too.
        /// </summary>
        public virtual int WordGetCurrentPageIndex()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordGetCurrentPageIndex", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Int32 replacementReturn = this.ocx.WordGetCurrentPageIndex();
            return replacementReturn;
        }

        public virtual int WordGetTotalPageCounts()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordGetTotalPageCounts", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Int32 replacementReturn = this.ocx.WordGetTotalPageCounts();
            return replacementReturn;
        }

        /// <summary>
        /// Each of these hot-key methods forwards one boolean; true and false are passed unchanged.
        /// </summary>
        public virtual void DisableSaveHotKey(bool bDisable)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisableSaveHotKey", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DisableSaveHotKey(bDisable);
        }

        public virtual void DisableCopyHotKey(bool bDisable)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisableCopyHotKey", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DisableCopyHotKey(bDisable);
        }

        public virtual void DisablePrintHotKey(bool bDisable)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisablePrintHotKey", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DisablePrintHotKey(bDisable);
        }

        public virtual void DisableFileHotKey(bool bDisable)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("DisableFileHotKey", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.DisableFileHotKey(bDisable);
        }

        /// <summary>
        /// PrintPreview and PrintPreviewExit are separate calls; the wrapper keeps no flag that
        /// tracks whether preview is active.
        /// </summary>
        public virtual void PrintPreview()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PrintPreview", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintPreview();
        }

        public virtual void PrintPreviewExit()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PrintPreviewExit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintPreviewExit();
        }

        /// <summary>
        /// The dialog type is forwarded without validation.
        /// </summary>
        public virtual void ShowDialog(OfficeViewer.ShowDialogType dlgType)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ShowDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ShowDialog(dlgType);
        }

        /// <summary>
        /// Exposes an indexed COM property as a pair of methods; this setter takes the index first
        /// and the new value second.
        /// </summary>
        public virtual void set_EnableFileCommand(OfficeViewer.FileCommandType item, bool pbool)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("set_EnableFileCommand", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.set_EnableFileCommand(item, pbool);
        }

        /// <summary>
        /// Getter half of the indexed property; the item index is forwarded unchanged.
        /// </summary>
        public virtual bool get_EnableFileCommand(OfficeViewer.FileCommandType item)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("get_EnableFileCommand", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.get_EnableFileCommand(item);
            return replacementReturn;
        }

        /// <summary>
        /// Overload for callers who give only the command id; it fills the three optional COM
        /// parameters with Missing.Value through reflection.
        /// </summary>
        public virtual void ExecOleCommand(System.Int32 oLECMDID)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExecOleCommand", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             // The array length must equal the COM method's parameter count, four here, or Invoke
             // throws TargetParameterCountException. Missing.Value in a position marks that
             // optional argument as not supplied.
             object[] temp0 = new object[] {
                        oLECMDID,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            // GetMethod looks the method up by name on the interface type, so renaming or
            // overloading it on that interface would change what this finds.
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("ExecOleCommand");
            // Invoke writes any values returned through ref parameters back into temp0, but they
            // are dropped here; use the four-argument overload to read them. Exceptions from the
            // call arrive wrapped in TargetInvocationException.
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Full overload; vInParam and vInOutParam are passed by reference, so values the COM
        /// method writes to them are visible to the caller afterwards.
        /// </summary>
        public virtual void ExecOleCommand(int oLECMDID, object options, ref object vInParam, ref object vInOutParam)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExecOleCommand", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExecOleCommand(oLECMDID, options, ref vInParam, ref vInOutParam);
        }

        /// <summary>
        /// The format argument is typed object so either form the COM method accepts can be passed;
        /// the wrapper does no conversion.
        /// </summary>
        public virtual object GetDataObjectContent(object clipFormatNameOrNumber)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("GetDataObjectContent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Object replacementReturn = this.ocx.GetDataObjectContent(clipFormatNameOrNumber);
            return replacementReturn;
        }

        /// <summary>
        /// Both arguments are forwarded as objects without type checks; the COM object decides what
        /// it accepts.
        /// </summary>
        public virtual void SetDataObjectContent(object clipFormatNameOrNumber, object dataByteArray)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SetDataObjectContent", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SetDataObjectContent(clipFormatNameOrNumber, dataByteArray);
        }

        /// <summary>
        /// The wrapper holds no state across the Http calls, so any fields or files gathered
        /// between calls are kept only inside the COM object.
        /// </summary>
        public virtual void HttpInit()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpInit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HttpInit();
        }

        public virtual void HttpAddpostString(string name, string value)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpAddpostString", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HttpAddpostString(name, value);
        }

        /// <summary>
        /// Short overload: the second array slot is Missing.Value, so the COM object sees the new
        /// file name as omitted.
        /// </summary>
        public virtual void HttpAddPostFile(string localFilePath)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpAddPostFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        localFilePath,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("HttpAddPostFile");
            // Reflection is used because the omitted argument must arrive as Missing.Value;
            // exceptions come back wrapped in TargetInvocationException, unlike the direct
            // overload below.
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Direct call with both arguments; newFileName is typed object and passed unchanged.
        /// </summary>
        public virtual void HttpAddPostFile(string localFilePath, object newFileName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpAddPostFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HttpAddPostFile(localFilePath, newFileName);
        }

        /// <summary>
        /// One Missing.Value fills the single optional parameter, the new file name.
        /// </summary>
        public virtual void HttpAddPostOpenedFile()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpAddPostOpenedFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("HttpAddPostOpenedFile");
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Direct overload that supplies the file name explicitly.
        /// </summary>
        public virtual void HttpAddPostOpenedFile(object newFileName)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpAddPostOpenedFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.HttpAddPostOpenedFile(newFileName);
        }

        /// <summary>
        /// Sends only the URL; the user name and password slots are filled with Missing.Value.
        /// </summary>
        public virtual bool HttpPost(string webUrl)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpPost", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        webUrl,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("HttpPost");
            // Invoke returns a boxed result, which the cast unboxes to bool.
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Direct overload; credentials are typed object and forwarded without conversion.
        /// </summary>
        public virtual bool HttpPost(string webUrl, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpPost", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.HttpPost(webUrl, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// Three slots: the URL, then Missing.Value for user name and password.
        /// </summary>
        public virtual object HttpDownloadFileToTempDir(string webUrl)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpDownloadFileToTempDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        webUrl,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("HttpDownloadFileToTempDir");
            // The cast to object changes nothing; the result is returned as Invoke produced it.
            System.Object replacementReturn = ((System.Object)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Direct overload with explicit credentials; the return value is passed back unchanged.
        /// </summary>
        public virtual object HttpDownloadFileToTempDir(string webUrl, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpDownloadFileToTempDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Object replacementReturn = this.ocx.HttpDownloadFileToTempDir(webUrl, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// Four slots: the URL, then Missing.Value for progId, user name and password, in the same
        /// order as the full overload below.
        /// </summary>
        public virtual bool HttpOpenFileFromServerDir(string webUrl)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpOpenFileFromServerDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        webUrl,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("HttpOpenFileFromServerDir");
            // The boxed bool from Invoke is unboxed here and returned.
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Full overload; progId and the credentials are forwarded as objects.
        /// </summary>
        public virtual bool HttpOpenFileFromServerDir(string webUrl, object progId, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpOpenFileFromServerDir", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.HttpOpenFileFromServerDir(webUrl, progId, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// Same four-slot layout as HttpOpenFileFromServerDir: URL first, then three omitted
        /// optional arguments.
        /// </summary>
        public virtual bool HttpOpenFileFromStream(string webUrl)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpOpenFileFromStream", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        webUrl,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("HttpOpenFileFromStream");
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Full overload, parameter order matching the reflection array in the short form.
        /// </summary>
        public virtual bool HttpOpenFileFromStream(string webUrl, object progId, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("HttpOpenFileFromStream", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.HttpOpenFileFromStream(webUrl, progId, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// Three slots: the URL, then Missing.Value for user name and password.
        /// </summary>
        public virtual void FtpConnect(string webUrl)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FtpConnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        webUrl,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("FtpConnect");
            // No value is returned; a failure inside the COM call surfaces as
            // TargetInvocationException.
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Direct overload with explicit credentials; exceptions are not wrapped here.
        /// </summary>
        public virtual void FtpConnect(string webUrl, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FtpConnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FtpConnect(webUrl, webUsername, webPassword);
        }

        /// <summary>
        /// Remote path first, local path second; the upload method below takes them in the opposite
        /// order.
        /// </summary>
        public virtual bool FtpDownloadFile(string remoteFile, string localFile)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FtpDownloadFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.FtpDownloadFile(remoteFile, localFile);
            return replacementReturn;
        }

        /// <summary>
        /// Local path first, remote path second, the reverse of FtpDownloadFile.
        /// </summary>
        public virtual bool FtpUploadFile(string localFile, string remoteFile)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FtpUploadFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.FtpUploadFile(localFile, remoteFile);
            return replacementReturn;
        }

        /// <summary>
        /// The wrapper tracks no connection state, so calling this without a prior connect still
        /// forwards to the COM object.
        /// </summary>
        public virtual void FtpDisConnect()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("FtpDisConnect", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.FtpDisConnect();
        }

        /// <summary>
        /// The visibility flag is passed unchanged; the member name is used as it stands.
        /// </summary>
        public virtual void OfficeObjectVisable(bool visible)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeObjectVisable", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeObjectVisable(visible);
        }

        /// <summary>
        /// The toolbar is chosen by the name string, which is forwarded without checks.
        /// </summary>
        public virtual void OfficeToolbarVisible(string toolbarName, bool visible)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeToolbarVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeToolbarVisible(toolbarName, visible);
        }

        public virtual void OfficeDisplayRulers(bool visible)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeDisplayRulers", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeDisplayRulers(visible);
        }

        public virtual void OfficeDisplayGridLines(bool visible)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeDisplayGridLines", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeDisplayGridLines(visible);
        }

        /// <summary>
        /// Short overload: a single Missing.Value stands for the omitted password.
        /// </summary>
        public virtual void OfficeProtectDocument()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeProtectDocument", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("OfficeProtectDocument");
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Password typed object and forwarded as is.
        /// </summary>
        public virtual void OfficeProtectDocument(object password)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeProtectDocument", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeProtectDocument(password);
        }

        /// <summary>
        /// Mirrors OfficeProtectDocument: one Missing.Value for the omitted password.
        /// </summary>
        public virtual void OfficeUnProtectDocument()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeUnProtectDocument", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("OfficeUnProtectDocument");
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Direct overload with an explicit password.
        /// </summary>
        public virtual void OfficeUnProtectDocument(object password)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeUnProtectDocument", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeUnProtectDocument(password);
        }

        /// <summary>
        /// View type typed object; the wrapper does no conversion or validation.
        /// </summary>
        public virtual void OfficeSwitchViewType(object viewType)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeSwitchViewType", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeSwitchViewType(viewType);
        }

        public virtual void OfficeShowRevisions(bool bOfficeShowRevisions)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeShowRevisions", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeShowRevisions(bOfficeShowRevisions);
        }

        /// <summary>
        /// The zoom factor goes through unchanged; there is no range check here.
        /// </summary>
        public virtual void OfficeViewZoomTo(int zoomFactor)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OfficeViewZoomTo", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.OfficeViewZoomTo(zoomFactor);
        }

        /// <summary>
        /// Clipboard operations run entirely inside the COM object; the wrapper does not touch the
        /// Windows Forms clipboard.
        /// </summary>
        public virtual void WordCopyToClipboard()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordCopyToClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordCopyToClipboard();
        }

        public virtual void WordCopyToClipboardAsPicture()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordCopyToClipboardAsPicture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordCopyToClipboardAsPicture();
        }

        public virtual void WordPasteFromClipboard()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordPasteFromClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordPasteFromClipboard();
        }

        /// <summary>
        /// Both the format enum and the float flag are forwarded without validation.
        /// </summary>
        public virtual void WordPasteSpecialFromClipboard(OfficeViewer.WdPasteDataType lFormatType, bool vFloatOverText)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordPasteSpecialFromClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordPasteSpecialFromClipboard(lFormatType, vFloatOverText);
        }

        /// <summary>
        /// The path is forwarded as is; the wrapper does not check that the file exists.
        /// </summary>
        public virtual void WordInsertFile(string filePath)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordInsertFile", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordInsertFile(filePath);
        }

        public virtual void WordInsertText(string text)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordInsertText", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordInsertText(text);
        }

        public virtual void WordInsertPicture(string filePath, bool inlineObject)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordInsertPicture", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordInsertPicture(filePath, inlineObject);
        }

        public virtual void WordInsertBreak(OfficeViewer.WdBreakType breakType)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordInsertBreak", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordInsertBreak(breakType);
        }

        /// <summary>
        /// Short overload: count and name are omitted, so the last two of the four slots are
        /// Missing.Value. The enum arguments are boxed into the array.
        /// </summary>
        public virtual void WordGotoItem(OfficeViewer.WdGoToItem what, OfficeViewer.WdGoToDirection which)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordGotoItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        what,
                        which,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("WordGotoItem");
            // Reflection call; exceptions arrive wrapped in TargetInvocationException.
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Full overload; count and name are typed object and passed unchanged.
        /// </summary>
        public virtual void WordGotoItem(OfficeViewer.WdGoToItem what, OfficeViewer.WdGoToDirection which, object count, object name)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordGotoItem", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordGotoItem(what, which, count, name);
        }

        /// <summary>
        /// All four arguments are forwarded in the same order, with no escaping of the search text.
        /// </summary>
        public virtual void WordReplace(string text, string replaceText, bool matchWholeWord, bool matchCase)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordReplace", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordReplace(text, replaceText, matchWholeWord, matchCase);
        }

        public virtual void WordMergeAndCompare(string targetFilePath)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("WordMergeAndCompare", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.WordMergeAndCompare(targetFilePath);
        }

        /// <summary>
        /// Sheet indexes are forwarded without bounds checks, so whatever base the COM object uses
        /// for indexes applies here too.
        /// </summary>
        public virtual void ExcelAddWorkSheet(int index)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelAddWorkSheet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelAddWorkSheet(index);
        }

        public virtual void ExcelDeleteWorkSheet(int index)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelDeleteWorkSheet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelDeleteWorkSheet(index);
        }

        public virtual void ExcelActivateWorkSheet(int index)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelActivateWorkSheet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelActivateWorkSheet(index);
        }

        /// <summary>
        /// Returns the COM object's count unchanged.
        /// </summary>
        public virtual int ExcelGetWorkSheetCount()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelGetWorkSheetCount", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Int32 replacementReturn = this.ocx.ExcelGetWorkSheetCount();
            return replacementReturn;
        }

        /// <summary>
        /// Column comes before row in this signature, so swapping them addresses a different cell
        /// without any error from the wrapper.
        /// </summary>
        public virtual void ExcelSetCellValue(int column, int row, string value)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelSetCellValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelSetCellValue(column, row, value);
        }

        /// <summary>
        /// Same column-then-row order as ExcelSetCellValue.
        /// </summary>
        public virtual string ExcelGetCellValue(int column, int row)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelGetCellValue", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.String replacementReturn = this.ocx.ExcelGetCellValue(column, row);
            return replacementReturn;
        }

        /// <summary>
        /// Height is a double and forwarded unchanged; units are whatever the COM object uses.
        /// </summary>
        public virtual void ExcelSetRowHeight(int row, double height)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelSetRowHeight", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelSetRowHeight(row, height);
        }

        public virtual void ExcelSetColumnWidth(int column, double width)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelSetColumnWidth", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelSetColumnWidth(column, width);
        }

        /// <summary>
        /// Row and column indexes in these insert and delete methods are not checked here.
        /// </summary>
        public virtual void ExcelDeleteRow(int row)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelDeleteRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelDeleteRow(row);
        }

        public virtual void ExcelDeleteColumn(int column)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelDeleteColumn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelDeleteColumn(column);
        }

        public virtual void ExcelInsertRow(int row)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelInsertRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelInsertRow(row);
        }

        public virtual void ExcelInsertColumn(int column)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelInsertColumn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelInsertColumn(column);
        }

        public virtual void ExcelInsertPageBreakInRow(int row)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelInsertPageBreakInRow", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelInsertPageBreakInRow(row);
        }

        public virtual void ExcelInsertPageBreakInColumn(int column)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelInsertPageBreakInColumn", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelInsertPageBreakInColumn(column);
        }

        public virtual void ExcelCopyToClipboard()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelCopyToClipboard", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelCopyToClipboard();
        }

        /// <summary>
        /// The whole text is forwarded in one call; any splitting into cells happens inside the COM
        /// object.
        /// </summary>
        public virtual void ExcelPasteStringToWorksheet(string bstText)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("ExcelPasteStringToWorksheet", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.ExcelPasteStringToWorksheet(bstText);
        }

        /// <summary>
        /// Short overload: five supplied arguments, then Missing.Value for user name and password,
        /// seven slots in all to match the COM signature.
        /// </summary>
        public virtual bool SlideShowOpenAndPlay(object document, bool bFullScreen, bool bShowWebToolbar, bool bLoopUntilStopped, bool bShowScrollBar)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideShowOpenAndPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        document,
                        bFullScreen,
                        bShowWebToolbar,
                        bLoopUntilStopped,
                        bShowScrollBar,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("SlideShowOpenAndPlay");
            // The boxed bool from Invoke is unboxed and returned.
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Full overload passing all seven arguments directly.
        /// </summary>
        public virtual bool SlideShowOpenAndPlay(object document, bool bFullScreen, bool bShowWebToolbar, bool bLoopUntilStopped, bool bShowScrollBar, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideShowOpenAndPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.SlideShowOpenAndPlay(document, bFullScreen, bShowWebToolbar, bLoopUntilStopped, bShowScrollBar, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// The four display flags go through in the same order as the short SlideShowOpenAndPlay's
        /// flags.
        /// </summary>
        public virtual void SlideShowPlay(bool bFullScreen, bool bShowWebToolbar, bool bLoopUntilStopped, bool bShowScrollBar)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideShowPlay", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SlideShowPlay(bFullScreen, bShowWebToolbar, bLoopUntilStopped, bShowScrollBar);
        }

        public virtual void SlideShowExit()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SlideShowExit", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.SlideShowExit();
        }

        /// <summary>
        /// Calls the COM object's own Activate method; it is not Windows Forms focus or form
        /// activation.
        /// </summary>
        public virtual void Activate()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Activate", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Activate();
        }

        /// <summary>
        /// Indexed COM property exposed as a method; the argument is the index and the boolean
        /// result is returned unchanged.
        /// </summary>
        public virtual bool get_OfficeProgramIsInstalled(string progIdOrTemplate)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("get_OfficeProgramIsInstalled", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.get_OfficeProgramIsInstalled(progIdOrTemplate);
            return replacementReturn;
        }

        /// <summary>
        /// Returns the COM object's success flag; a false result is not turned into an exception
        /// here.
        /// </summary>
        public virtual bool CreateNew(string progIdOrTemplate)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("CreateNew", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.CreateNew(progIdOrTemplate);
            return replacementReturn;
        }

        /// <summary>
        /// Short overload: the document, then Missing.Value for progId, user name and password.
        /// </summary>
        public virtual bool Open(object document)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Open", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        document,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("Open");
            // The bool result is unboxed from Invoke's return value.
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Full overload; all four arguments are objects and forwarded without conversion.
        /// </summary>
        public virtual bool Open(object document, object progId, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Open", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.Open(document, progId, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// Every argument is omitted, so all four slots are Missing.Value and the COM object's
        /// defaults apply.
        /// </summary>
        public virtual bool Save()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Save", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("Save");
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Full overload taking target, overwrite flag and credentials, in the order the short
        /// form's Missing slots stand for.
        /// </summary>
        public virtual bool Save(object saveAsDocument, object overwriteExisting, object webUsername, object webPassword)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Save", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.Save(saveAsDocument, overwriteExisting, webUsername, webPassword);
            return replacementReturn;
        }

        /// <summary>
        /// Short overload: the path, then Missing.Value for the file format.
        /// </summary>
        public virtual bool SaveAs(string filePath)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SaveAs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        filePath,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("SaveAs");
            System.Boolean replacementReturn = ((System.Boolean)(temp2.Invoke(this.ocx, temp0)));
            return replacementReturn;
        }

        /// <summary>
        /// Direct overload with an explicit format object.
        /// </summary>
        public virtual bool SaveAs(string filePath, object fileFormat)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SaveAs", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.SaveAs(filePath, fileFormat);
            return replacementReturn;
        }

        /// <summary>
        /// Returns the COM object's result; the dialog runs inside the COM object, not through
        /// Windows Forms dialogs.
        /// </summary>
        public virtual bool OpenOfficeFileDialog()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("OpenOfficeFileDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.OpenOfficeFileDialog();
            return replacementReturn;
        }

        public virtual bool SaveOfficeFileDialog()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("SaveOfficeFileDialog", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            System.Boolean replacementReturn = this.ocx.SaveOfficeFileDialog();
            return replacementReturn;
        }

        /// <summary>
        /// Forwards to the COM object only; ocx stays set and the control stays alive, so later
        /// calls still forward.
        /// </summary>
        public virtual void Close()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("Close", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.Close();
        }

        /// <summary>
        /// All six optional print arguments are omitted, so six Missing.Value slots are sent.
        /// </summary>
        public virtual void PrintOut()
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PrintOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
             object[] temp0 = new object[] {
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value,
                        System.Reflection.Missing.Value};
            System.Type temp1 = typeof(OfficeViewer._OfficeViewer);
            System.Reflection.MethodInfo temp2 = temp1.GetMethod("PrintOut");
            // Exceptions from the print call come back wrapped in TargetInvocationException.
            temp2.Invoke(this.ocx, temp0);
        }

        /// <summary>
        /// Full overload; the six arguments keep the order of the short form's six slots.
        /// </summary>
        public virtual void PrintOut(object promptUser, object printerName, object copies, object fromPage, object toPage, object outputFile)
        {
            if ((this.ocx == null))
            {
                throw new AxHost.InvalidActiveXStateException("PrintOut", AxHost.ActiveXInvokeKind.MethodInvoke);
            }
            this.ocx.PrintOut(promptUser, printerName, copies, fromPage, toPage, outputFile);
        }

        /// <summary>
        /// Connects COM events to .NET; the multicaster must exist before the cookie, because the
        /// cookie registers it with the object's connection point.
        /// </summary>
        protected override void CreateSink()
        {
            try
            {
                this.eventMulticaster = new AxOfficeViewerEventMulticaster(this);
                // ConnectionPointCookie finds the connection point for _DOfficeViewerEvents on ocx
                // and registers the sink. It reads ocx, so it depends on AttachInterfaces having
                // set that field.
                this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(OfficeViewer._DOfficeViewerEvents));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Undoes CreateSink's registration. Any exception, including one from a null cookie when
        /// CreateSink failed, is swallowed so teardown can go on.
        /// </summary>
        protected override void DetachSink()
        {
            try
            {
                // The cookie field is not cleared afterwards, so it still refers to the
                // disconnected registration.
                this.cookie.Disconnect();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Called by AxHost once the COM object exists; it casts the object to the typed interface
        /// every member forwards through.
        /// </summary>
        protected override void AttachInterfaces()
        {
            try
            {
                // If the object does not support _OfficeViewer, the cast throws, the catch
                // swallows it and ocx stays null, so every guarded member then throws
                // InvalidActiveXStateException.
                this.ocx = ((OfficeViewer._OfficeViewer)(this.GetOcx()));
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Internal entry point that forwards a sink event to this control's subscribers; with none
        /// subscribed the call does nothing.
        /// </summary>
        internal void RaiseOnOnFileCommand(object sender, _DOfficeViewerEvents_OnFileCommandEvent e)
        {
            if ((this.OnFileCommand != null))
            {
                // The sender and event args are passed on unchanged, so handlers see the sender
                // the caller supplied.
                this.OnFileCommand(sender, e);
            }
        }

        /// <summary>
        /// Same null check and forwarding as RaiseOnOnFileCommand, for the document-opened event.
        /// </summary>
        internal void RaiseOnOnDocumentOpened(object sender, _DOfficeViewerEvents_OnDocumentOpenedEvent e)
        {
            if ((this.OnDocumentOpened != null))
            {
                this.OnDocumentOpened(sender, e);
            }
        }

        /// <summary>
        /// Forwards plain EventArgs; handlers get no document data from this event.
        /// </summary>
        internal void RaiseOnOnDocumentClosed(object sender, System.EventArgs e)
        {
            if ((this.OnDocumentClosed != null))
            {
                this.OnDocumentClosed(sender, e);
            }
        }

        /// <summary>
        /// Forwards the activation-change args unchanged to subscribers.
        /// </summary>
        internal void RaiseOnOnActivationChange(object sender, _DOfficeViewerEvents_OnActivationChangeEvent e)
        {
            if ((this.OnActivationChange != null))
            {
                this.OnActivationChange(sender, e);
            }
        }

        /// <summary>
        /// Forwards the args object to subscribers unchanged, so a handler that changes it changes
        /// the instance the caller passed in.
        /// </summary>
        internal void RaiseOnBeforeDocumentClosed(object sender, _DOfficeViewerEvents_BeforeDocumentClosedEvent e)
        {
            if ((this.BeforeDocumentClosed != null))
            {
                this.BeforeDocumentClosed(sender, e);
            }
        }

        /// <summary>
        /// Same as the before-close case: the args instance reaches every handler in subscription
        /// order.
        /// </summary>
        internal void RaiseOnBeforeDocumentSaved(object sender, _DOfficeViewerEvents_BeforeDocumentSavedEvent e)
        {
            if ((this.BeforeDocumentSaved != null))
            {
                this.BeforeDocumentSaved(sender, e);
            }
        }

        /// <summary>
        /// Plain EventArgs forwarded to OnPrintPreviewExit subscribers, if any.
        /// </summary>
        internal void RaiseOnOnPrintPreviewExit(object sender, System.EventArgs e)
        {
            if ((this.OnPrintPreviewExit != null))
            {
                this.OnPrintPreviewExit(sender, e);
            }
        }

        /// <summary>
        /// Forwards the save-completed args unchanged.
        /// </summary>
        internal void RaiseOnOnSaveCompleted(object sender, _DOfficeViewerEvents_OnSaveCompletedEvent e)
        {
            if ((this.OnSaveCompleted != null))
            {
                this.OnSaveCompleted(sender, e);
            }
        }

        /// <summary>
        /// Plain EventArgs; nothing happens while NotifyCtrlReady has no subscribers.
        /// </summary>
        internal void RaiseOnNotifyCtrlReady(object sender, System.EventArgs e)
        {
            if ((this.NotifyCtrlReady != null))
            {
                this.NotifyCtrlReady(sender, e);
            }
        }

        /// <summary>
        /// Forwards to OnBeforeDownload subscribers, if any.
        /// </summary>
        internal void RaiseOnOnBeforeDownload(object sender, System.EventArgs e)
        {
            if ((this.OnBeforeDownload != null))
            {
                this.OnBeforeDownload(sender, e);
            }
        }

        /// <summary>
        /// Forwards to OnDownloadComplete subscribers, if any.
        /// </summary>
        internal void RaiseOnOnDownloadComplete(object sender, System.EventArgs e)
        {
            if ((this.OnDownloadComplete != null))
            {
                this.OnDownloadComplete(sender, e);
            }
        }

        /// <summary>
        /// Last of the Raise methods; it forwards to OnUploadComplete subscribers in the same way
        /// as the others.
        /// </summary>
        internal void RaiseOnOnUploadComplete(object sender, System.EventArgs e)
        {
            if ((this.OnUploadComplete != null))
            {
                this.OnUploadComplete(sender, e);
            }
        }
    }
}
