/*
 * Lays out a row of dialog buttons docked at the bottom of a form, or a column docked at the
 * right, and ties them to the form's accept button and dialog result. Buttons come either from a
 * ButtonType preset, which disposes the old set and builds new ones, or from a
 * SimpleButtonCollection supplied through Buttons. In both cases CollectionChanged or the preset
 * code makes every member a child of the panel. Changes to the collection, margin, gap or dock,
 * and layout passes that name a property, all lead to UpdateButtons. UpdateButtons first calls
 * UpdateSize to fit the panel to its largest button, then places each button by its Tag (LEFT,
 * BOTTOM or neither). Clicks go through the Do...Clicked methods, which may set the form's
 * DialogResult before raising the matching public event kept in the inherited Events list;
 * OnParentChanged and OnLoad finish setup once the panel sits on a form.
 */
namespace Quest.Toad.Controls {
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    /// <summary>
    /// Panel that lays out a standard set of dialog buttons.
    /// </summary>
    [ToolboxBitmap(typeof(ButtonPanelControl), "ButtonPanelControl.bmp")]
    public class ButtonPanelControl : Quest.Toad.Controls.BaseUserControl {
        /// <summary>
        /// Replacing this collection through the Buttons setter moves the CollectionUpdated
        /// subscription made in the constructor to the new collection. A collection assigned that
        /// way raises its events into this panel.
        /// </summary>
        private SimpleButtonCollection buttons = new SimpleButtonCollection();
        /// <summary>
        /// Gap in pixels between neighbouring buttons. UpdateButtons adds it after each button's
        /// width in horizontal layout or after its height in vertical layout.
        /// </summary>
        private int buttonDistance = 8;
        /// <summary>
        /// Preset last built by the ButtonType setter. Because it starts at Custom, the
        /// constructor's ButtonType = Custom assignment matches it and builds nothing, so the panel
        /// begins with no buttons.
        /// </summary>
        private ButtonPanelType buttonType = ButtonPanelType.Custom;
        private bool drawSeparator = true;
        /// <summary>
        /// Set only when a preset creates an OK button. ButtonOkExtendedSizeOn resizes whatever
        /// button this holds.
        /// </summary>
        private SimpleButton _buttonOK;
        /// <summary>
        /// Also read by the ButtonType setter when it creates an OK button, so a flag set
        /// beforehand applies to presets built later.
        /// </summary>
        private bool _buttonOkExtendedSizeOn = false;
        /// <summary>
        /// Both widths come from the new OK button's starting width. The extended one is half as
        /// wide again, with the multiplication done before the integer division: a width of 75
        /// gives 75 * 3 / 2 = 112.
        /// </summary>
        private int _buttonOkExtendedSize;
        private int _buttonOkNormalSize;

        /// <summary>
        /// Keys into the inherited Events list, one per public click event. The add/remove
        /// accessors store handlers under these objects and the Do...Clicked raisers look them up
        /// by the same objects, so each event and its raiser must use the same key.
        /// </summary>
        private static readonly object expandButtonClickEvent = new object();
        private static readonly object okButtonClickEvent = new object();
        private static readonly object yesButtonClickEvent = new object();
        private static readonly object retryButtonClickEvent = new object();
        private static readonly object abortButtonClickEvent = new object();
        private static readonly object noButtonClickEvent = new object();
        private static readonly object cancelButtonClickEvent = new object();
        private static readonly object applyButtonClickEvent = new object();
        private static readonly object helpButtonClickEvent = new object();
        private static readonly object sendToEditorButtonClickEvent = new object();
        private static readonly object clearButtonClickEvent = new object();

        /// <summary>
        /// Holds a button only while the current preset includes one. Expanded reads and writes its
        /// ImageIndex; for other presets it is null and Expanded reports false.
        /// </summary>
        private SimpleButton expandButton;
        /// <summary>
        /// Backing value for ButtonMargin. It stays 0 until the constructor assigns 4.
        /// </summary>
        private int margin;
        /// <summary>
        /// Owns the image list, so disposing this container in Dispose frees it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Image strip for the preset buttons: index 0 is used by the help button, 1 to 4 by the
        /// expand button's states and 5 by the send-to-editor button.
        /// </summary>
        private System.Windows.Forms.ImageList imageList;
        /// <summary>
        /// Displays the panel's Text. The Text setter hides it when the text is null or empty.
        /// </summary>
        private System.Windows.Forms.Label labelText;

        public ButtonPanelControl() {
            InitializeComponent();
            // Subscribed before anything can add buttons, so each later Add makes the button a
            // visible child through CollectionChanged.
            buttons.CollectionUpdated += new CollectionChangeEventHandler(CollectionChanged);
            // Raises OnDockChanged, which refreshes Expanded and lays out the still empty panel.
            // With the margin still 0 and no buttons, UpdateSize makes the client height 0 * 2 + 2
            // = 2.
            this.Dock = DockStyle.Bottom;
            // Stored, then UpdateButtons resizes the empty panel to 4 * 2 + 2 = 10 pixels high.
            ButtonMargin = 4;
            // Equal to the field's initial Custom, so the setter returns at once. An empty panel
            // receives OkCancelHelp in OnLoad instead.
            ButtonType = ButtonPanelType.Custom;
        }

        /// <summary>
        /// Loads the image strip and the label's layout and text from this type's resource file.
        /// helpTopicProvider is an inherited member; it gets empty help file and topic entries for
        /// the label and for the panel.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonPanelControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            this.imageList.Images.SetKeyName(5, "0278-OpenInEditor.png");
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.helpTopicProvider.SetHelpFile(this.labelText, "");
            this.helpTopicProvider.SetHelpTopic(this.labelText, "");
            this.labelText.Name = "labelText";
            this.Controls.Add(this.labelText);
            this.helpTopicProvider.SetHelpFile(this, "");
            this.helpTopicProvider.SetHelpTopic(this, "");
            this.Name = "ButtonPanelControl";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// With disposing true, the container frees the image list and the collection is emptied.
        /// The buttons are child controls of the panel, so base.Dispose disposes them with the
        /// other children. The collection handler is detached in both modes.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
                buttons.Clear();
            }
            buttons.CollectionUpdated -= new CollectionChangeEventHandler(CollectionChanged);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Keeps every collection member a visible child of the panel, then lays out again for any
        /// action. Removals get only the relayout.
        /// </summary>
        private void CollectionChanged(object sender, CollectionChangeEventArgs e) {
            if (e.Action == CollectionChangeAction.Add) {
                ((SimpleButton)e.Element).Parent = this;
                ((SimpleButton)e.Element).Visible = true;
            } else if (e.Action == CollectionChangeAction.Refresh) {
                // Refresh carries no element, so the whole collection is walked. Buttons already
                // parented here are skipped, and their Visible state is left as it is.
                foreach (SimpleButton b in buttons) {
                    if (b.Parent != this) {
                        b.Parent = this;
                        b.Visible = true;
                    }
                }
            }
            UpdateButtons();
        }
        /// <summary>
        /// Sizes the panel first. If no buttons came from the designer, a caller or a preset, the
        /// OkCancelHelp preset is built, so the panel shows at least OK, Cancel and Help when it
        /// loads. base.OnLoad runs last, after those buttons exist.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            UpdateSize();
            if (buttons.Count == 0) {
                ButtonType = ButtonPanelType.OkCancelHelp;
            }
            base.OnLoad(e);
        }
        /// <summary>
        /// Only layout passes that name a property reposition the buttons. A bare PerformLayout
        /// with no arguments leaves them where they are. (Mono names no control for the layout
        /// of a size change, where .NET names the panel itself.)
        /// </summary>
        protected override void OnLayout(LayoutEventArgs e) {
            if (e.AffectedProperty != null) {
                UpdateButtons();
            }
            base.OnLayout(e);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("Buttons"), Description("An array containing the buttons in the button panel")]
        public SimpleButtonCollection Buttons {
            get {
                return buttons;
            }
            set {
                // Detached from the old collection first, so later changes to that collection no
                // longer reach this panel.
                buttons.CollectionUpdated -= new CollectionChangeEventHandler(CollectionChanged);
                // A null value is stored as it is, and the next line then throws
                // NullReferenceException.
                buttons = value;
                buttons.CollectionUpdated += new CollectionChangeEventHandler(CollectionChanged);
                // A Refresh with no element makes CollectionChanged parent and show every member
                // of the new collection and then lay out the panel.
                CollectionChanged(buttons, new CollectionChangeEventArgs(CollectionChangeAction.Refresh, null));
            }
        }

        [Category("Buttons"), Description("The margin from the buttons to the corner of the control")]
        public int ButtonMargin {
            get {
                return margin;
            }
            set {
                // No range check: any int is stored and laid out at once. A negative margin moves
                // the first and last buttons past the panel's edges.
                margin = value;
                UpdateButtons();
            }
        }

        [Description("The distance between the buttons"),
        Category("Buttons")]
        public int ButtonDistance {
            get {
                return buttonDistance;
            }
            set {
                // Stored without a range check and applied at once. With 0 the buttons touch; with
                // a negative value they overlap.
                buttonDistance = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// The buttons are placed in the size UpdateSize gives the panel. (Under .NET the resize
        /// also raises a layout pass of its own that places them; Mono raises none while a layout
        /// pass is running, so they are placed here.)
        /// </summary>
        private void UpdateButtons() {
            UpdateSize();

            int nextLeft, nextRight;

            // Horizontal layout for every dock except Right. Buttons tagged LEFT are packed from
            // the left margin; all others form one group whose last button ends at the right
            // margin.
            if (Dock != DockStyle.Right) {
                nextLeft = ButtonMargin;
                nextRight = ClientSize.Width - ButtonMargin;

                foreach (SimpleButton b in buttons) {
                    if ("LEFT".Equals(b.Tag)) {
                        // The top is ButtonMargin + 2, which matches the 2 extra pixels UpdateSize
                        // adds to the panel height.
                        b.Location = new Point(nextLeft, ButtonMargin + 2);
                        nextLeft += b.Width + ButtonDistance;
                    } else {
                        // Buttons in the right group are only measured in this pass. nextRight
                        // ends at the right margin minus each such button's width plus one gap.
                        nextRight -= b.Width + ButtonDistance;
                    }
                }
                // Example with width 300, margin 4, gap 8 and buttons OK 75, Cancel 75, Help 23.
                // The first pass leaves nextRight = 296 - 83 - 83 - 31 = 99. This pass puts OK at
                // 107, Cancel at 190 and Help at 273; Help's right edge is 296, the right margin.
                // Collection order is therefore left-to-right order.
                foreach (SimpleButton b in buttons) {
                    if (!"LEFT".Equals(b.Tag)) {
                        nextRight += ButtonDistance;
                        b.Location = new Point(nextRight, ButtonMargin + 2);
                        nextRight += b.Width;
                    }
                }
            }
            else if (Dock == DockStyle.Right) {
                int nextTop, nextBottom, nextX;

                // Vertical layout. Buttons not tagged BOTTOM stack downward from the very top,
                // because nextTop starts at 0 rather than at the margin. BOTTOM buttons stack
                // upward so the last one ends at the bottom margin. Every button is right-aligned
                // at nextX.
                nextTop = 0;
                nextBottom = ClientSize.Height - ButtonMargin;
                nextX = ClientSize.Width - ButtonMargin;


                foreach (SimpleButton b in buttons) {
                    if ("BOTTOM".Equals(b.Tag)) {
                        // BOTTOM buttons are only measured here, so nextBottom ends at the bottom
                        // margin minus each such button's height plus one gap.
                        nextBottom -= b.Height + ButtonDistance;
                    }
                    else {
                        b.Location = new Point(nextX - b.Width, nextTop);
                        nextTop += b.Height + ButtonDistance;
                    }
                }

                // Example with height 200, margin 4, gap 8 and one 23-pixel Help button:
                // nextBottom becomes 196 - 31 = 165. Help is then placed at 173 and ends at 196.
                foreach (SimpleButton b in buttons) {
                    if ("BOTTOM".Equals(b.Tag)) {
                        nextBottom += ButtonDistance;
                        b.Location = new Point(nextX - b.Width, nextBottom);
                        nextBottom += b.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Fits the panel to its largest button across the docked direction. Bottom docking sets
        /// the height to the tallest button + 2 * margin + 2 and keeps the width. Every other dock
        /// sets the width to the widest button + 2 * margin + 2 and keeps the height. For example,
        /// 23-pixel buttons with margin 4 give 23 + 8 + 2 = 33. Returns whether a new size was
        /// assigned.
        /// </summary>
        private bool UpdateSize() {
            int w = 0, h = 0;
            foreach (SimpleButton b in buttons) {
                if (b.Width > w)
                    w = b.Width;
                if (b.Height > h)
                    h = b.Height;
            }

            Size z;
            if (Dock == DockStyle.Bottom) {
                z = new Size(ClientSize.Width, h + ButtonMargin * 2 + 2);
            } else {
                z = new Size(w + ButtonMargin * 2 + 2, ClientSize.Height);
            }

            // The target is compared with Size, but ClientSize is what gets assigned. Nothing is
            // set when the two already match.
            if (z != Size) {
                ClientSize = z;
                return true;
            }

            return false;
        }


        [Category("Buttons"),
        Description("Draw separator in the control or not")]
        public bool DrawSeparator {
            get {
                return drawSeparator;
            }
            set {
                drawSeparator = value;
                // OnPaint reads the flag on each paint. Update() only paints areas that are
                // already invalidated.
                Update();
            }
        }

        /// <summary>
        /// The separator is two pixels wide, dark then light, along the edge that faces the
        /// dialog's content. That is the top edge when the panel is docked at the bottom and the
        /// left edge for any other dock.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            if (drawSeparator) {
                if (Dock == DockStyle.Bottom) {
                    e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
                    e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
                } else {
                    e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, 0, Height);
                    e.Graphics.DrawLine(SystemPens.ControlLightLight, 1, 0, 1, Height);
                }
            }
        }

        /// <summary>
        /// Runs when the panel gains or loses a parent. Once a form is reachable, each button
        /// tagged ACCEPT in turn becomes its AcceptButton, so the last such button in collection
        /// order wins. Presets built before the panel had a form get their accept button here.
        /// </summary>
        protected override void OnParentChanged(EventArgs e) {
            base.OnParentChanged(e);
            Form form = FindForm();
            if (form == null) {
                return;
            }

            foreach (SimpleButton b in buttons) {
                if ("ACCEPT".Equals(b.Tag)) {
                    form.AcceptButton = b;
                }
            }
        }

        /// <summary>
        /// Default button result
        /// </summary>
        [Category("Buttons"),
        Description("The default button result")]
        public DialogResult DefaultResult {
            get {
                // Reads the form's current AcceptButton, whichever control that is, and reports
                // None when there is no form or no accept button.
                Form form = FindForm();
                if (form != null && form.AcceptButton != null) {
                    return form.AcceptButton.DialogResult;
                }
                return DialogResult.None;
            }
            set {
                // Needs a form. Without one, or when no button carries the requested result,
                // nothing changes. The first matching button becomes AcceptButton and is tagged
                // ACCEPT. Earlier ACCEPT tags stay in place, and OnParentChanged later picks the
                // last tagged button.
                Form form = FindForm();
                if (form != null) {
                    int j = 0;
                    foreach (SimpleButton b in buttons) {
                        if (b.DialogResult == value) {
                            form.AcceptButton = b;
                            b.Tag = "ACCEPT";

                            foreach (SimpleButton c in buttons) {
                                // Tab indexes are rotated by the match position m: the button at
                                // index k gets (k + m) % count. With three buttons and a match at
                                // index 1, they get 1, 2 and 0.
                                c.TabIndex = (j++) % buttons.Count;
                            }
                            break;
                        }
                        j++;
                    }
                }
            }
        }

        /// <summary>
        /// Type of buttons to have in panel
        /// </summary>
        [Category("Buttons"),
        Description("The type of buttons to have in the panel")]
        public ButtonPanelType ButtonType {
            get {
                return buttonType;
            }
            set {
                // Assigning the current preset does nothing, so reapplying the same value neither
                // rebuilds nor resets the buttons.
                if (value != buttonType) {
                    // Detached while rebuilding, so the Add calls below do not each run
                    // CollectionChanged and a relayout. The buttons are parented directly below,
                    // and one UpdateButtons call runs at the end.
                    buttons.CollectionUpdated -= new CollectionChangeEventHandler(CollectionChanged);
                    // Every current button is disposed before the collection is emptied, including
                    // buttons added through Buttons.
                    foreach (SimpleButton b in buttons) {
                        b.Dispose();
                    }
                    buttons.Clear();
                    expandButton = null;

                    SimpleButton okButton = null;
                    SimpleButton cancelButton = null;
                    SimpleButton applyButton = null;
                    SimpleButton helpButton = null;
                    SimpleButton retryButton = null;
                    SimpleButton abortButton = null;
                    SimpleButton yesButton = null;
                    SimpleButton noButton = null;
                    SimpleButton clearButton = null;
                    SimpleButton sendToEditorButton = null;

                    // Captured once. It is null while the panel has no form; AcceptButton is then
                    // left for OnParentChanged to set from the ACCEPT tag.
                    Form form = FindForm();
                    // Only chooses which buttons exist. Custom creates none, so switching to
                    // Custom leaves an empty panel.
                    switch (value) {
                    case ButtonPanelType.Cancel:
                        cancelButton = new SimpleButton();
                        break;
                    case ButtonPanelType.CancelHelp:
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.Ok:
                        okButton = new SimpleButton();
                        break;
                    case ButtonPanelType.OkHelp:
                        okButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.OkCancel:
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        break;
                    case ButtonPanelType.OkCancelApply:
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        applyButton = new SimpleButton();
                        break;
                    case ButtonPanelType.OkCancelHelp:
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.SendToEditorOkCancelHelp:
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        sendToEditorButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ClearOkCancelHelp:
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        clearButton = new SimpleButton();
                        break;
                    case ButtonPanelType.OkCancelApplyHelp:
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        applyButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.RetryAbort:
                        retryButton = new SimpleButton();
                        abortButton = new SimpleButton();
                        break;
                    case ButtonPanelType.RetryAbortHelp:
                        retryButton = new SimpleButton();
                        abortButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.YesNo:
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        break;
                    case ButtonPanelType.YesNoHelp:
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.YesNoCancel:
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        break;
                    case ButtonPanelType.YesNoCancelHelp:
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandCancel:
                        // expandButton is a field, unlike the other buttons. It is cleared above,
                        // so presets without an expand button leave it null.
                        expandButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandCancelHelp:
                        expandButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandOk:
                        expandButton = new SimpleButton();
                        okButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandOkCancel:
                        expandButton = new SimpleButton();
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandOkCancelApply:
                        expandButton = new SimpleButton();
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        applyButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandOkCancelHelp:
                        expandButton = new SimpleButton();
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandOkCancelApplyHelp:
                        expandButton = new SimpleButton();
                        okButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        applyButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandRetryAbort:
                        expandButton = new SimpleButton();
                        retryButton = new SimpleButton();
                        abortButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandRetryAbortHelp:
                        expandButton = new SimpleButton();
                        retryButton = new SimpleButton();
                        abortButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandYesNo:
                        expandButton = new SimpleButton();
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandYesNoHelp:
                        expandButton = new SimpleButton();
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandYesNoCancel:
                        expandButton = new SimpleButton();
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        break;
                    case ButtonPanelType.ExpandYesNoCancelHelp:
                        expandButton = new SimpleButton();
                        yesButton = new SimpleButton();
                        noButton = new SimpleButton();
                        cancelButton = new SimpleButton();
                        helpButton = new SimpleButton();
                        break;
                    case ButtonPanelType.Custom:
                        // Do nothing.
                        break;
                    }

                    // Captions are looked up by name in the resources belonging to
                    // SimpleButtonCollection.
                    System.Resources.ResourceManager r = new System.Resources.ResourceManager(typeof(SimpleButtonCollection));
                    // j numbers the tab order. The blocks below run in a fixed sequence, so tab
                    // order, collection order and on-screen order all follow it: expand, send to
                    // editor, clear, OK, yes, retry, no, abort, cancel, apply, help.
                    int j = 0;

                    if (expandButton != null) {
                        expandButton.Parent = this;
                        expandButton.Click += new EventHandler(DoExpandButtonClicked);
                        expandButton.ImageList = this.imageList;
                        expandButton.ImageIndex = 1;
                        // Tagged LEFT, so horizontal layout puts it at the left edge, apart from
                        // the other buttons. Image 1 is a state that Expanded reports as false.
                        expandButton.Tag = "LEFT";
                        expandButton.Name = "expandButton";
                        expandButton.Size = new System.Drawing.Size(23, 23);
                        expandButton.TabIndex = j++;
                        buttons.Add(expandButton);
                    }
                    if (sendToEditorButton != null) {
                        sendToEditorButton.Parent = this;
                        sendToEditorButton.ImageList = this.imageList;
                        sendToEditorButton.ImageIndex = 5;
                        sendToEditorButton.Size = new System.Drawing.Size(23, 23);
                        sendToEditorButton.Click += new EventHandler(DoSendToEditorButtonClicked);
                        sendToEditorButton.Name = "sendToEditorButton";
                        // The tag is neither LEFT nor BOTTOM, so this button joins the main group
                        // in front of OK.
                        sendToEditorButton.Tag = "SENDTOEDITOR";
                        sendToEditorButton.ToolTip = "Open in SQL Editor";
                        sendToEditorButton.TabIndex = j++;
                        buttons.Add(sendToEditorButton);
                    }
                    if (clearButton != null) {
                        clearButton.Parent = this;
                        clearButton.Click += new EventHandler(ClearButtonClicked);
                        clearButton.Text = r.GetString("Clear");
                        clearButton.Name = "clearButton";
                        clearButton.Tag = "CLEAR";
                        clearButton.ToolTip = "Clear text";
                        clearButton.TabIndex = j++;
                        buttons.Add(clearButton);
                    }
                    if (okButton != null) {
                        _buttonOK = okButton;
                        // The widths are taken from the new button before anything resizes it, so
                        // the normal size is its starting width. The current
                        // ButtonOkExtendedSizeOn value then picks which width applies.
                        _buttonOkNormalSize = okButton.Width;
                        _buttonOkExtendedSize = okButton.Width * 3/2;
                        if (ButtonOkExtendedSizeOn) {
                            okButton.Width = _buttonOkExtendedSize;
                        }
                        else {
                            okButton.Width = _buttonOkNormalSize;
                        }
                        okButton.Parent = this;
                        if (form != null) {
                            // Only the OK, Yes and Retry blocks set AcceptButton, and no preset
                            // creates more than one of those three.
                            form.AcceptButton = okButton;
                        }
                        okButton.Click += new EventHandler(DoOkButtonClicked);
                        okButton.Text = r.GetString("OK");
                        okButton.Name = "okButton";
                        okButton.Tag = "ACCEPT";
                        okButton.TabIndex = j++;
                        // DoOkButtonClicked copies this DialogResult to the form when the button
                        // is clicked.
                        okButton.DialogResult = DialogResult.OK;
                        buttons.Add(okButton);
                    }
                    if (yesButton != null) {
                        yesButton.Parent = this;
                        if (form != null) {
                            form.AcceptButton = yesButton;
                        }
                        yesButton.Click += new EventHandler(DoYesButtonClicked);
                        yesButton.Text = r.GetString("Yes");
                        yesButton.Name = "yesButton";
                        yesButton.Tag = "ACCEPT";
                        yesButton.TabIndex = j++;
                        yesButton.DialogResult = DialogResult.Yes;
                        buttons.Add(yesButton);
                    }
                    if (retryButton != null) {
                        retryButton.Parent = this;
                        if (form != null) {
                            form.AcceptButton = retryButton;
                        }
                        retryButton.Click += new EventHandler(DoRetryButtonClicked);
                        retryButton.Text = r.GetString("Retry");
                        retryButton.Name = "retryButton";
                        retryButton.Tag = "ACCEPT";
                        retryButton.TabIndex = j++;
                        retryButton.DialogResult = DialogResult.Retry;
                        buttons.Add(retryButton);
                    }
                    if (noButton != null) {
                        noButton.Parent = this;
                        noButton.Click += new EventHandler(DoNoButtonClicked);
                        noButton.Text = r.GetString("No");
                        noButton.Name = "noButton";
                        noButton.Tag = "CANCEL";
                        noButton.TabIndex = j++;
                        noButton.DialogResult = DialogResult.No;
                        buttons.Add(noButton);
                    }
                    if (abortButton != null) {
                        abortButton.Parent = this;
                        abortButton.Click += new EventHandler(DoAbortButtonClicked);
                        abortButton.Text = r.GetString("Abort");
                        abortButton.Name = "abortButton";
                        abortButton.Tag = "CANCEL";
                        abortButton.TabIndex = j++;
                        abortButton.DialogResult = DialogResult.Abort;
                        buttons.Add(abortButton);
                    }
                    if (cancelButton != null) {
                        cancelButton.Parent = this;
                        cancelButton.Click += new EventHandler(DoCancelButtonClicked);
                        cancelButton.Text = r.GetString("Cancel");
                        cancelButton.Name = "cancelButton";
                        cancelButton.Tag = "CANCEL";
                        cancelButton.TabIndex = j++;
                        cancelButton.DialogResult = DialogResult.Cancel;
                        buttons.Add(cancelButton);
                    }
                    if (applyButton != null) {
                        applyButton.Parent = this;
                        // Apply gets no DialogResult and no tag, and its click handler leaves the
                        // form's result unchanged, so clicking it only raises ApplyButtonClick.
                        applyButton.Click += new EventHandler(DoApplyButtonClicked);
                        applyButton.Text = r.GetString("Apply");
                        applyButton.Name = "applyButton";
                        applyButton.TabIndex = j++;
                        buttons.Add(applyButton);
                    }
                    if (helpButton != null) {
                        helpButton.Parent = this;
                        helpButton.Click += new EventHandler(DoHelpButtonClicked);
                        helpButton.Name = "helpButton";
                        helpButton.ImageList = this.imageList;
                        helpButton.ImageIndex = 0;
                        helpButton.Size = new System.Drawing.Size(23, 23);
                        helpButton.TabIndex = j++;
                        // Tagged BOTTOM. In horizontal layout it is simply the last and rightmost
                        // button; with Dock Right it sits at the bottom instead of the top.
                        helpButton.Tag = "BOTTOM";
                        buttons.Add(helpButton);
                    }

                    // The preset is recorded only after the buttons are built. The subscription is
                    // then restored, and a single layout pass sizes the panel to the new buttons.
                    buttonType = value;
                    buttons.CollectionUpdated += new CollectionChangeEventHandler(CollectionChanged);
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Text that is associated with the button panel 
        /// </summary>
        public string Text {
            get {
                return labelText.Text;
            }
            set {
                // Hides the control's own Text member and stores the text in labelText instead.
                // The label is hidden for null or empty text and shown otherwise.
                labelText.Text = value;
                labelText.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Tells if help button click is assigned to event
        /// </summary>
        public bool HelpButtonClickAssigned {
            get {
                // True while at least one handler is attached. Removing the last handler makes the
                // stored entry null again.
                EventHandler eventHandler = (EventHandler)Events[helpButtonClickEvent];
                return (eventHandler != null);
            }
        }

        /// <summary>
        /// Tells if Send to Editor button click is assigned to event
        /// </summary>
        public bool SendToEditorButtonClickAssigned
        {
            get {
                EventHandler eventHandler = (EventHandler)Events[sendToEditorButtonClickEvent];
                return (eventHandler != null);
            }
        }

        /// <summary>
        /// Tells if Clear button click is assigned to event
        /// </summary>
        public bool ClearButtonClickAssigned
        {
            get {
                EventHandler eventHandler = (EventHandler)Events[clearButtonClickEvent];
                return (eventHandler != null);
            }
        }

        /// <summary>
        /// Controls how wide OK button is in search dialogs...(for translations that have longer labels)
        /// </summary>
        public bool ButtonOkExtendedSizeOn
        {
            get
            {
                return _buttonOkExtendedSizeOn;
            }
            set {
                // The flag is kept even when there is no OK button, and the next preset that
                // creates one applies it.
                _buttonOkExtendedSizeOn = value;
                // Resizes the current OK button at once, using the widths captured when the preset
                // built it.
                if (_buttonOK != null) {
                    if (value) {
                        _buttonOK.Width = _buttonOkExtendedSize;
                    }
                    else {
                        _buttonOK.Width = _buttonOkNormalSize;
                    }
                }
            }
        }

        /// <summary>
        /// Occurs when the expand button is clicked
        /// </summary>
        [
        Description("Occurs when the ok button is clicked"),
        Category("Buttons")]
        public event EventHandler ExpandButtonClick {
            add {
                // As with every click event here, the handler is stored in the Events list under
                // this event's key. The matching Do...Clicked method invokes it when the button is
                // clicked.
                Events.AddHandler(expandButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(expandButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the ok button is clicked
        /// </summary>
        [
        Description("Occurs when the ok button is clicked"),
        Category("Buttons")]
        public event EventHandler OKButtonClick {
            add {
                Events.AddHandler(okButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(okButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the Yes button is clicked
        /// </summary>
        [
        Description("Occurs when the yes button is clicked"),
        Category("Buttons")]
        public event EventHandler YesButtonClick {
            add {
                Events.AddHandler(yesButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(yesButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the Retry button is clicked
        /// </summary>
        [
        Description("Occurs when the retry button is clicked"),
        Category("Buttons")]
        public event EventHandler RetryButtonClick {
            add {
                Events.AddHandler(retryButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(retryButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the Abort button is clicked
        /// </summary>
        [
        Description("Occurs when the abort button is clicked"),
        Category("Buttons")]
        public event EventHandler AbortButtonClick {
            add {
                Events.AddHandler(abortButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(abortButtonClickEvent, value);
            }
        }
        /// <summary>
        /// Occurs when the No button is clicked
        /// </summary>
        [
        Description("Occurs when the no button is clicked"),
        Category("Buttons")]
        public event EventHandler NoButtonClick {
            add {
                Events.AddHandler(noButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(noButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the cancel button is clicked
        /// </summary>
        [Description("Occurs when the cancel button is clicked"),
        Category("Buttons")]
        public event EventHandler CancelButtonClick {
            add {
                Events.AddHandler(cancelButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(cancelButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the apply button is clicked
        /// </summary>
        [
        Description("Occurs when the apply button is clicked"),
        Category("Buttons")]
        public event EventHandler ApplyButtonClick {
            add {
                Events.AddHandler(applyButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(applyButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the help button is clicked
        /// </summary>
        [
        Description("Occurs when the help button is clicked"),
            Category("Buttons")]
        public event EventHandler HelpButtonClick {
            add {
                Events.AddHandler(helpButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(helpButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the Send to Editor button is clicked
        /// </summary>
        [Category("Buttons"), Description("Occurs when the Send to Editor button is clicked")]
        public event EventHandler SendToEditorButtonClick
        {
            add {
                Events.AddHandler(sendToEditorButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(sendToEditorButtonClickEvent, value);
            }
        }

        /// <summary>
        /// Occurs when the Clear button is clicked
        /// </summary>
        [Category("Buttons"), Description("Occurs when the Clear button is clicked")]
        public event EventHandler ClearButtonClick
        {
            add {
                Events.AddHandler(clearButtonClickEvent, value);
            }
            remove {
                Events.RemoveHandler(clearButtonClickEvent, value);
            }
        }
        
        /// <summary>
        /// Raises the ExpandButtonClick event
        /// </summary>
        protected void DoExpandButtonClicked(Object sender, EventArgs args) {
            // Only raises the event. Clicking the expand button does not change Expanded by
            // itself.
            EventHandler handler = (EventHandler)Events[expandButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the OKButtonClick event
        /// </summary>
        protected void DoOkButtonClicked(Object sender, EventArgs args) {
            // The result is copied from the clicked button's DialogResult, so a sender that is not
            // a SimpleButton leaves the form's result unchanged. It is set before the handlers
            // run, so they see it and may assign another.
            Form form = FindForm();
            SimpleButton b = sender as SimpleButton;
            if (form != null && b != null) {
                form.DialogResult = b.DialogResult;
            }

            EventHandler handler = (EventHandler)Events[okButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the YesButtonClick event
        /// </summary>
        protected void DoYesButtonClicked(Object sender, EventArgs args) {
            Form form = FindForm();
            // Yes, No, Retry, Abort and Cancel each set a fixed form result before raising their
            // event, whether or not a handler is attached.
            if (form != null) {
                form.DialogResult = DialogResult.Yes;
            }

            EventHandler handler = (EventHandler)Events[yesButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the NoButtonClick event
        /// </summary>
        protected void DoNoButtonClicked(Object sender, EventArgs args) {
            Form form = FindForm();
            if (form != null) {
                form.DialogResult = DialogResult.No;
            }

            EventHandler handler = (EventHandler)Events[noButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the RetryButtonClick event
        /// </summary>
        protected void DoRetryButtonClicked(Object sender, EventArgs args) {
            Form form = FindForm();
            if (form != null) {
                form.DialogResult = DialogResult.Retry;
            }

            EventHandler handler = (EventHandler)Events[retryButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the AbortButtonClick event
        /// </summary>
        protected void DoAbortButtonClicked(Object sender, EventArgs args) {
            Form form = FindForm();
            if (form != null) {
                form.DialogResult = DialogResult.Abort;
            }

            EventHandler handler = (EventHandler)Events[abortButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the CancelButtonClick event
        /// </summary>
        protected void DoCancelButtonClicked(Object sender, EventArgs args) {
            Form form = FindForm();
            if (form != null) {
                form.DialogResult = DialogResult.Cancel;
            }

            EventHandler handler = (EventHandler)Events[cancelButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the ApplyButtonClick event
        /// </summary>
        protected void DoApplyButtonClicked(Object sender, EventArgs args) {
            // Apply, Help, Send to Editor and Clear only raise their events and never touch the
            // form's result.
            EventHandler handler = (EventHandler)Events[applyButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the HelpButtonClick event
        /// </summary>
        protected void DoHelpButtonClicked(Object sender, EventArgs args) {
            EventHandler handler = (EventHandler)Events[helpButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the SendToEditorButtonClick event
        /// </summary>
        protected void DoSendToEditorButtonClicked(Object sender, EventArgs args) {
            EventHandler handler = (EventHandler)Events[sendToEditorButtonClickEvent];
            if (handler != null) handler(sender, args);
        }
        /// <summary>
        /// Raises the ClearButtonClick event
        /// </summary>
        protected void ClearButtonClicked(Object sender, EventArgs args) {
            EventHandler handler = (EventHandler)Events[clearButtonClickEvent];
            if (handler != null) handler(sender, args);
        }

        protected override void OnDockChanged(EventArgs e) {
            base.OnDockChanged(e);
            // Only Bottom, Right and None are kept: Top and Fill become Bottom, and Left becomes
            // Right. Each reassignment raises DockChanged again, and the nested call takes the
            // else branch, which does the refresh.
            if (Dock == DockStyle.Top) {
                Dock = DockStyle.Bottom;
            }
            else if (Dock == DockStyle.Left) {
                Dock = DockStyle.Right;
            }
            else if (Dock == DockStyle.Fill) {
                Dock = DockStyle.Bottom;
            }
            else {
                // Update Expanded.
                Expanded = Expanded;
                UpdateButtons();
            }
        }


        /// <summary>
        /// Get or set wether details are expanded or hidden
        /// </summary>
        [
        Description("Get or set wether details are expanded or hidden")]
        public bool Expanded {
            get {
                // Only images 2 and 4 count as expanded. Without an expand button the result is
                // always false.
                return (expandButton != null &&
                    (expandButton.ImageIndex == 2 ||
                     expandButton.ImageIndex == 4));
            }
            set {
                // Ignored when there is no expand button. Bottom docking uses images 1 and 2,
                // every other dock uses 3 and 4, and no event is raised.
                if (expandButton != null) {
                    if (Dock == DockStyle.Bottom) {
                        // Arrows.
                        expandButton.ImageIndex = value ? 2 : 1;
                    }
                    else {
                        // Arrows.
                        expandButton.ImageIndex = value ? 4 : 3;
                    }
                }
            }
        }

    }

}
