/*
 * Holds the layout and visibility settings of one toolbar action container and applies them to a
 * DevExpress Bar once a bar is attached through the Bar property. Visibility combines a stored
 * mode with two tests. ValidDocument matches the active document's Guid against the container's
 * DocumentGuid list, and ValidConnection matches the current connection's type and version against
 * its Databases list. CheckDocument shows or hides the bar from these tests. When the user toggles
 * the bar, VisibilityChanged turns that toggle into a new mode, and each programmatic change
 * unhooks that handler first so it is not read back as a user toggle.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;
using Quest.Toad.Db;
using Quest.Toad.Gui;
using Quest.Toad.Notification;
using Quest.Toad.Util;
using Quest.Toad.Util.Internal;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;

namespace Quest.Toad.ActionManagement {
    public sealed class ActionToolbar: ActionContainer {
         /// <summary>
         /// Show and Hide force the bar on or off, while ValidDocument lets CheckDocument decide
         /// from the document and connection tests.
         /// </summary>
         public enum Visibility {
             Show,
             Hide,
             ValidDocument
         }

        /// <summary>
        /// Starts as ValidDocument, set in the constructor, and is rewritten by VisibilityChanged
        /// whenever the user shows or hides the bar.
        /// </summary>
        private Visibility visible;

        public Visibility Visible {
            get { return visible; }

            set { visible = value; }
        }

        private ActionDockLocation dockLocation = ActionDockLocation.Top;
        private bool allowQuickCustomization = true;
        private bool drawDragBorder = true;

        private DevExpress.XtraBars.Bar bar;

        private bool disableCustomization = false;
        private bool multiLine = false;
        private bool useWholeRow = false;
        private bool customizeButtons = false;

        /// <summary>
        /// These flags are set only by the matching setters when the new value differs from the
        /// current one, so bar_LinkAdded overrides an item's paint style, border or alignment only
        /// after the property has been assigned a different value.
        /// </summary>
        private bool barItemPaintStyleChanged = false;
        private bool barItemBorderChanged = false;
        private bool barItemAlignmentChanged = false;

        private DevExpress.XtraBars.BarItemPaintStyle barItemPaintStyle;
        private BorderStyles barItemBorder;
        /// <summary>
        /// Both indents start at -1, and ApplyBarSettings passes them to the bar unchanged.
        /// </summary>
        private int barItemHorzIndent = -1;
        private int barItemVertIndent = -1;
        private System.Drawing.Font font = null;

        private BarItemLinkAlignment barItemAlignment;

        public DevExpress.XtraBars.Bar Bar {
            get { return bar; }

            // The old bar loses the VisibleChanged handler, and the new bar gets its settings
            // before the handler is attached, so only the current bar reports user toggles.
            set { 
                if (bar != value) {
                    if (bar != null) {
                        bar.VisibleChanged -= new EventHandler(VisibilityChanged);
                    }

                    bar = value;

                    if (bar != null) {
                        ApplyBarSettings(bar);
                    }

                    if (bar != null) {
                        bar.VisibleChanged += new EventHandler(VisibilityChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the stored options onto the bar, so later changes to them reach a bar only if
        /// this runs again. Floating has no matching bar dock style here and is docked at the
        /// bottom. The font is passed as a new Font built from the stored one rather than the
        /// stored instance itself.
        /// </summary>
        public void ApplyBarSettings(DevExpress.XtraBars.Bar bar) {
            switch (dockLocation) {
                case ActionDockLocation.Bottom:
                case ActionDockLocation.Floating:
                    bar.DockStyle = BarDockStyle.Bottom;
                    break;
                case ActionDockLocation.Left:
                    bar.DockStyle = BarDockStyle.Left;
                    break;
                case ActionDockLocation.Right:
                    bar.DockStyle = BarDockStyle.Right;
                    break;
                case ActionDockLocation.Top:
                    bar.DockStyle = BarDockStyle.Top;
                    break;
            }
            
            bar.OptionsBar.DisableCustomization = disableCustomization;
            bar.OptionsBar.DrawDragBorder = drawDragBorder;
            bar.OptionsBar.MultiLine = multiLine;
            bar.OptionsBar.UseWholeRow = useWholeRow;

            bar.BarItemHorzIndent = barItemHorzIndent;
            bar.BarItemVertIndent = barItemVertIndent;

            if (font != null) {
                bar.Appearance.Options.UseFont = true;
                bar.BarAppearance.SetFont(new System.Drawing.Font(font, font.Style));
            }

            // Items linked to the bar from now on get the changed per-item settings through
            // bar_LinkAdded.
            bar.LinkAdded += new LinkEventHandler(bar_LinkAdded);
        }

        private void bar_LinkAdded(object sender, LinkEventArgs e) {
            if (barItemAlignmentChanged) {
                e.Link.Item.Alignment = barItemAlignment;
            }

            if (barItemPaintStyleChanged) {
                e.Link.Item.PaintStyle = barItemPaintStyle;
            }

            if (barItemBorderChanged) {
                e.Link.Item.Border = barItemBorder;
            }
        }

        internal void UpdateToolbarVisibility(DocumentForm form) {
            if (bar == null) {
                return;
            }

            // Removing and re-adding the handler around each assignment keeps these forced changes
            // from being recorded as a user toggle; Show and Hide do not run the document or
            // connection tests.
            switch (visible) {
                case Visibility.Hide:
                    bar.VisibleChanged -= new EventHandler(VisibilityChanged);

                    Bar.Visible = false;

                    bar.VisibleChanged += new EventHandler(VisibilityChanged);
                    break;
                case Visibility.Show:
                    bar.VisibleChanged -= new EventHandler(VisibilityChanged);

                    Bar.Visible = true;

                    bar.VisibleChanged += new EventHandler(VisibilityChanged);
                    break;
                case Visibility.ValidDocument:
                    CheckDocument(form);
                    break;
            }
        }

        /// <summary>
        /// Turns a user toggle into a mode relative to what the tests allow. Example: with a valid
        /// document and connection, hiding the bar gives Hide and showing it gives ValidDocument;
        /// with an invalid one, showing gives Show and hiding restores ValidDocument. A null
        /// DocumentGuid list or an empty Databases list counts as passing.
        /// </summary>
        private void VisibilityChanged(object sender, EventArgs e) {
            bool validForm;

            if (DocumentGuid != null) {
                validForm = ValidDocument(this, Toad.Util.Global.MainForm.ActiveDocument);
            } else {
                validForm = true;
            }

            if (Databases.Count > 0) {
                validForm &= ValidConnection(this, Toad.Util.Global.CurrentConnection);
            }

            if (bar.Visible) {
                if (validForm) {
                    Visible = Visibility.ValidDocument;
                } else {
                    Visible = Visibility.Show;
                }
            } else {
                if (validForm) {
                    Visible = Visibility.Hide;
                } else {
                    Visible = Visibility.ValidDocument;
                }                
            }
        }

        /// <summary>
        /// Rechecks the active document whenever the connection changes, so connection-dependent
        /// toolbars follow the new connection.
        /// </summary>
        private void ConnectionChanged(Object sender, ConnectionEventArgs args) {
            CheckDocument(Toad.Util.Global.MainForm.ActiveDocument);
        }

        internal ActionToolbar(string name, ActionLocation location, string caption)
            : base(name, location, caption) {

            visible = Visibility.ValidDocument;

            // Only toolbars restricted to database types subscribe to connection changes.
            if (Databases.Count > 0) {
                NotificationManager.ConnectionChangedEvent += new ConnectionChangedEventHandler(ConnectionChanged);
            }
        }

        /// <summary>
        /// Shows the bar without changing the stored mode and without VisibilityChanged seeing the
        /// change.
        /// </summary>
        internal void ForceVisible()
        {
            if (bar != null)
            {
                bar.VisibleChanged -= new EventHandler(VisibilityChanged);

                bar.Visible = true;

                bar.VisibleChanged += new EventHandler(VisibilityChanged);
            }
        }

        internal void CheckDocument(DocumentForm form) {
            if (bar == null) {
                return;
            }

            // Example: mode ValidDocument shows the bar only when both tests pass, Hide keeps it
            // hidden even on a valid document, and Show keeps it visible even on an invalid one.
            bool validForm = ValidDocument(this, form) && ValidConnection(this, Toad.Util.Global.CurrentConnection);

            bar.VisibleChanged -= new EventHandler(VisibilityChanged);

            if (validForm) {
                bar.Visible = Visible != Visibility.Hide;
            } else {
                bar.Visible = Visible == Visibility.Show;
            }

            bar.VisibleChanged += new EventHandler(VisibilityChanged);
        }

        public ActionDockLocation DockLocation {
            get { return dockLocation; }
            set { dockLocation = value; }
        }

        public bool AllowQuickCustomization {
            get { return allowQuickCustomization; }
            set { allowQuickCustomization = value; }
        }

        public bool DisableCustomization {
            get { return disableCustomization; }
            set { disableCustomization = value; }
        }

        public bool DrawDragBorder {
            get { return drawDragBorder; }
            set { drawDragBorder = value; }
        }

        public bool MultiLine {
            get { return multiLine; }
            set { multiLine = value; }
        }

        public bool UseWholeRow {
            get { return useWholeRow; }
            set { useWholeRow = value; }
        }

        public bool CustomizeButtons {
            get { return customizeButtons; }
            set { customizeButtons = value; }
        }

        public BarItemPaintStyle BarItemPaintStyle {
            get { return barItemPaintStyle; }

            set { if (barItemPaintStyle != value) { barItemPaintStyle = value; barItemPaintStyleChanged = true; } }
        }

        public BorderStyles BarItemBorder {
            get { return barItemBorder; }

            set { if (barItemBorder != value) { barItemBorder = value; barItemBorderChanged = true; } }
        }

        public int BarItemHorzIndent {
            get { return barItemHorzIndent; }

            set { barItemHorzIndent = value; }
        }

        public int BarItemVertIndent {
            get { return barItemVertIndent; }

            set { barItemVertIndent = value; }
        }

        public System.Drawing.Font Font {
            get { return font; }

            set { font = value; }
        }

        public BarItemLinkAlignment BarItemAlignment {
            get { return barItemAlignment; }
            set { if (barItemAlignment != value) { barItemAlignment = value; barItemAlignmentChanged = true; } }
        }

        /// <summary>
        /// Returns true when the container lists no databases. Otherwise a null connection fails,
        /// and a connection passes if any entry names its type or "Any" and its version lies within
        /// that entry's bounds. Both bounds are inclusive, and a null bound is not checked.
        /// Example: an entry with only a minimum equal to the connection's version accepts it.
        /// </summary>
        public static bool ValidConnection(ActionContainer container, IConnection connection) {
            if ((container.Databases == null) || (container.Databases.Count == 0)) {
                return true;
            }

            bool result = false;

            
            if (connection != null) {
                foreach (DatabaseInfo dbInfo in container.Databases) {

                    if ((dbInfo.DatabaseName == connection.Type) || (dbInfo.DatabaseName == "Any")) {
                        if (((object)dbInfo.MaxSupportedVersion == null) || (dbInfo.MaxSupportedVersion >= connection.Version)) {
                            if (((object)dbInfo.MinSupportedVersion == null) || (dbInfo.MinSupportedVersion <= connection.Version)) {
                                result = true;
                                break;
                            }
                        }
                    }
                }
            }

            return (result);
        }

        /// <summary>
        /// A null DocumentGuid list accepts any form, even a null one. Otherwise the form must be
        /// non-null, have a non-empty Guid, and match one of the listed Guids.
        /// </summary>
        public static bool ValidDocument(ActionContainer container, DocumentForm form) {
            if (container.DocumentGuid != null) {
                bool result = false;

                if (form != null) {
                    Guid empty = Guid.Empty;

                    if (!empty.Equals(form.Guid)) {
                        foreach (Guid guid in container.DocumentGuid) {
                            if (form.Guid == guid) {
                                result = true;
                                break;
                            }
                        }
                    }
                }

                return (result);
            } else {
                return (true);
            }
        }

        /// <summary>
        /// The caption stands for the toolbar wherever it is listed as text.
        /// </summary>
        public override string ToString() {
            return (Caption);
        }
    }
}
