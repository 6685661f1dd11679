using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

using DevExpress.XtraEditors;

namespace Quest.VersionControl.Controls
{
    /// <summary>
    /// A control that displays a panel of buttons aligned with the control's dock
    /// style.  Currently only bottom and right docking are fully supported.  This
    /// control uses the DevExpress SimpleButton, so it will update and reflect
    /// the look and feel accordingly.
    /// </summary>
    [ToolboxItem(false)]
    public class ButtonPanelControl : System.Windows.Forms.UserControl
    {
        private int margin;

        private int buttonDistance = 8;

        private SimpleButtonCollection buttons = new SimpleButtonCollection();

        private ButtonPanelType buttonType = ButtonPanelType.Custom;

        private bool drawSeparator = true;

        /// <summary>
        /// An array of SimpleButtons, each of these buttons can be modified
        /// programmatically to add unique events and options.
        /// </summary>
        [Category("Buttons")]
        [Description("An array containing the buttons in the button panel")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public SimpleButtonCollection Buttons
        {
            get
            {
                return buttons;
            }
            set
            {
                // Replacing the collection is treated like a full refresh: a null event argument
                // makes CollectionChanged re-parent every button. The handler moves to the new
                // collection.
                buttons.CollectionUpdated -= new CollectionChangeEventHandler(this.CollectionChanged);
                buttons = value;
                buttons.CollectionUpdated += new CollectionChangeEventHandler(this.CollectionChanged);
                CollectionChanged(buttons, null);
            }
        }

        /// <summary>
        /// Gets or Set the margin that will be used when positioning the buttons in the 
        /// button panel.
        /// </summary>
        [Category("Buttons"), Description("The margin from the buttons to the corner of the control")]
        public int ButtonMargin
        {
            get
            {
                return margin;
            }
            set
            {
                margin = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Gets or Set the distance between the buttons in the button panel.
        /// </summary>
        [Category("Buttons"), Description("The distance between the buttons")]
        public int ButtonDistance
        {
            get
            {
                return buttonDistance;
            }
            set
            {
                buttonDistance = value;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Gets or Set weather details are expanded or hidden
        /// </summary>
        [Description("Get or set wether details are expanded or hidden")]
        public bool Expanded
        {
            get
            {
                // The expanded state has no field of its own; it is read from the image index.
                // Indexes 2 and 4 are the expanded images for bottom and right docking, and 1 and
                // 3 the collapsed ones.
                return (expandButton != null && 
                    (expandButton.ImageIndex == 2 || expandButton.ImageIndex == 4));
            }
            set
            {
                if (expandButton != null)
                {
                    // Bottom docking uses images 1 and 2; every other dock uses 3 and 4.
                    // OnDockChanged reassigns Expanded so the image matches the new dock.
                    if (this.Dock == DockStyle.Bottom)//2 or 1
                    {
                        expandButton.ImageIndex = value ? 2 : 1;
                    }
                    else//4 or 3
                    {
                        expandButton.ImageIndex = value ? 4 : 3;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Set the flag that controlls wether the control will draw a separator
        /// at the segment where the control and its container meet.  This is normally true,
        /// but in some cases the control to which the panel is docked will draw this 
        /// itself.  
        /// </summary>
        [Description("Draw separator in the control or not"), Category("Buttons")]
        public bool DrawSeparator
        {
            get
            {
                return drawSeparator;
            }
            set
            {
                drawSeparator = value;
                // Update only paints regions that are already invalid, so this call alone may not
                // redraw the separator.
                this.Update();
            }
        }

        /// <summary>
        /// Returns the the default button result set by the button panel
        /// </summary>
        [Category("Buttons"), Description("The default button result")]
        public DialogResult DefaultResult
        {
            get
            {
                Form form = FindForm();

                if (form != null && form.AcceptButton != null)
                {
                    return form.AcceptButton.DialogResult;
                }

                return DialogResult.None;
            }
            set
            {
                Form form = FindForm();

                if (form != null)
                {
                    int tabIndex = 0;

                    // tabIndex counts the buttons before the match. The inner loop then numbers
                    // all buttons modulo Count starting from that value. Example: with 3 buttons
                    // and a match at index 1, the tab order becomes 1, 2, 0.
                    foreach (SimpleButton button in buttons)
                    {
                        if (button.DialogResult == value)
                        {
                            // When the new default button is currently the form's cancel button,
                            // the old accept button is moved into the cancel slot, so one button
                            // never holds both roles. Its tag is updated so OnParentChanged
                            // restores the same mapping later.
                            if (form.CancelButton == button)
                            {
                                form.CancelButton = form.AcceptButton;

                                if ((form.CancelButton as SimpleButton) != null)
                                {
                                    ((SimpleButton)form.CancelButton).Tag = "CANCEL";
                                }
                            }

                            form.AcceptButton = button;
                            // Tags "ACCEPT" and "CANCEL" let OnParentChanged reassign AcceptButton
                            // and CancelButton when the panel moves to another form.
                            button.Tag = "ACCEPT";

                            foreach (SimpleButton b in buttons)
                            {
                                b.TabIndex = (tabIndex++ % buttons.Count);
                            }
                            break;
                        }
                        tabIndex++;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or Set the type of buttons that will be stored in the panel.
        /// </summary>
        [Description("The type of buttons to have in the panel"), Category("Buttons")]
        public ButtonPanelType ButtonType
        {
            get
            {
                return buttonType;
            }
            set
            {
                // Setting the same type again does nothing, so the buttons are only rebuilt on a
                // real change.
                if (value != buttonType)
                {
                    // remove the old buttons
                    buttons.CollectionUpdated -= new CollectionChangeEventHandler(CollectionChanged);
                    foreach (SimpleButton b in buttons)
                    {
                        // The old buttons are disposed before Clear, so outside references to them
                        // become unusable. expandButton is reset afterwards, so only a new type
                        // with an expand button sets it again.
                        b.Dispose();
                    }
                    buttons.Clear();
                    expandButton = null;

                    SimpleButton ok = null;
                    SimpleButton cancel = null;
                    SimpleButton abort = null;
                    SimpleButton retry = null;
                    SimpleButton abortUnused = null;
                    SimpleButton no = null;
                    SimpleButton yes = null;
                    SimpleButton apply = null;
                    SimpleButton help = null;
                    Form parent = FindForm();


                    switch (value)
                    {
                        case ButtonPanelType.Cancel:
                            cancel = new SimpleButton();
                            break;
                        case ButtonPanelType.CancelHelp:
                            cancel = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.Ok:
                            ok = new SimpleButton();
                            break;
                        case ButtonPanelType.OkHelp:
                            ok = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.OkCancel:
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            break;
                        case ButtonPanelType.OkCancelApply:
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            apply = new SimpleButton();
                            break;
                        case ButtonPanelType.OkCancelHelp:
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.OkCancelApplyHelp:
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            apply = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.RetryAbort:
                            retry = new SimpleButton();
                            abort = new SimpleButton();
                            break;
                        case ButtonPanelType.RetryAbortHelp:
                            retry = new SimpleButton();
                            abort = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.YesNo:
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            break;
                        case ButtonPanelType.YesNoHelp:
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.YesNoCancel:
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            cancel = new SimpleButton();
                            break;
                        case ButtonPanelType.YesNoCancelHelp:
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            cancel = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandCancel:
                            expandButton = new SimpleButton();
                            cancel = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandCancelHelp:
                            expandButton = new SimpleButton();
                            cancel = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandOk:
                            expandButton = new SimpleButton();
                            ok = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandOkCancel:
                            expandButton = new SimpleButton();
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandOkCancelApply:
                            expandButton = new SimpleButton();
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            apply = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandOkCancelHelp:
                            expandButton = new SimpleButton();
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandOkCancelApplyHelp:
                            expandButton = new SimpleButton();
                            ok = new SimpleButton();
                            cancel = new SimpleButton();
                            apply = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandRetryAbort:
                            expandButton = new SimpleButton();
                            retry = new SimpleButton();
                            abort = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandRetryAbortHelp:
                            expandButton = new SimpleButton();
                            retry = new SimpleButton();
                            abort = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandYesNo:
                            expandButton = new SimpleButton();
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandYesNoHelp:
                            expandButton = new SimpleButton();
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandYesNoCancel:
                            expandButton = new SimpleButton();
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            cancel = new SimpleButton();
                            break;
                        case ButtonPanelType.ExpandYesNoCancelHelp:
                            expandButton = new SimpleButton();
                            yes = new SimpleButton();
                            no = new SimpleButton();
                            cancel = new SimpleButton();
                            help = new SimpleButton();
                            break;
                        case ButtonPanelType.Custom:
                            break;
                    }

                    // Button captions come from resources keyed on SimpleButtonCollection, not on
                    // this control.
                    ResourceManager resources = new ResourceManager(typeof(SimpleButtonCollection));
                    int tabStop = 0;

                    #region Expand
                    // The order of the blocks below fixes both the collection order and the tab
                    // order. Since layout follows collection order, the buttons appear as Expand,
                    // OK, Yes, Retry, No, Abort, Cancel, Apply, Help.
                    if (expandButton != null)
                    {
                        expandButton.Parent = this;
                        expandButton.Click += new EventHandler(DoExpandButtonClicked);

                        expandButton.ImageList = this.imageList;
                        expandButton.ImageIndex = 1;

                        // "LEFT" pins the expand button to the left edge in horizontal layout.
                        expandButton.Tag = "LEFT";
                        expandButton.Name = "expandButton";
                        expandButton.Size = new Size(23, 23);
                        expandButton.TabIndex = tabStop++;

                        buttons.Add(expandButton);
                    } 
                    #endregion
                    
                    #region Button Ok
                    if (ok != null)
                    {
                        _buttonOK = ok;
                        // The size is captured from a freshly created button, so the normal width
                        // is the button's default width and the extended width is half again as
                        // much. Example: 75 becomes 112 with integer division.
                        _buttonOkNormalSize = ok.Width;
                        _buttonOkExtendedSize = ok.Width * 3 / 2;

                        if (ButtonOkExtendedSizeOn)
                        {
                            ok.Width = _buttonOkExtendedSize;
                        }
                        else
                        {
                            ok.Width = _buttonOkNormalSize;
                        }

                        ok.Parent = this;

                        if (parent != null)
                        {
                            // The form's accept and cancel buttons are only set when the panel is
                            // already on a form. Otherwise OnParentChanged assigns them later from
                            // the tags.
                            parent.AcceptButton = ok;
                        }

                        ok.Click += new EventHandler(DoOkButtonClicked);

                        ok.Text = resources.GetString("OK");
                        ok.Name = "okButton";
                        ok.Tag = "ACCEPT";
                        ok.TabIndex = tabStop++;
                        ok.DialogResult = DialogResult.OK;

                        buttons.Add(ok);
                    } 
                    #endregion

                    #region Button Yes
                    if (yes != null)
                    {
                        yes.Parent = this;

                        if (parent != null)
                        {
                            parent.AcceptButton = yes;
                        }

                        yes.Click += new EventHandler(DoYesButtonClicked);

                        yes.Text = resources.GetString("Yes");
                        yes.Name = "yesButton";
                        yes.Tag = "ACCEPT";
                        yes.TabIndex = tabStop++;
                        yes.DialogResult = DialogResult.Yes;

                        buttons.Add(yes);
                    } 
                    #endregion
                    
                    #region Button Retry
                    if (retry != null)
                    {
                        retry.Parent = this;

                        if (parent != null)
                        {
                            parent.AcceptButton = retry;
                        }

                        retry.Click += new EventHandler(DoRetryButtonClicked);

                        retry.Text = resources.GetString("Retry");
                        retry.Name = "retryButton";
                        retry.Tag = "ACCEPT";
                        retry.TabIndex = tabStop++;
                        retry.DialogResult = DialogResult.Retry;

                        buttons.Add(retry);
                    } 
                    #endregion
                    
                    #region Button No
                    if (no != null)
                    {
                        no.Parent = this;

                        if (parent != null)
                        {
                            parent.CancelButton = no;
                        }

                        no.Click += new EventHandler(DoNoButtonClicked);

                        no.Text = resources.GetString("No");
                        no.Name = "noButton";
                        no.Tag = "CANCEL";
                        no.TabIndex = tabStop++;
                        no.DialogResult = DialogResult.No;

                        buttons.Add(no);
                    } 
                    #endregion
                    
                    #region Button Abort
                    if (abort != null)
                    {
                        abort.Parent = this;

                        if (parent != null)
                        {
                            parent.CancelButton = abort;
                        }

                        abort.Click += new EventHandler(DoAbortButtonClicked);

                        abort.Text = resources.GetString("Abort");
                        abort.Name = "abortButton";
                        abort.Tag = "CANCEL";
                        abort.TabIndex = tabStop++;
                        abort.DialogResult = DialogResult.Abort;

                        buttons.Add(abort);
                    } 
                    #endregion
                    
                    #region Button Cancel
                    if (cancel != null)
                    {
                        cancel.Parent = this;

                        if (parent != null)
                        {
                            // Cancel is handled after No and Abort, so in YesNoCancel types it
                            // takes the form's Escape role.
                            parent.CancelButton = cancel;
                        }

                        cancel.Click += new EventHandler(DoCancelButtonClicked);

                        cancel.Text = resources.GetString("Cancel");
                        cancel.Name = "cancelButton";
                        cancel.Tag = "CANCEL";
                        cancel.TabIndex = tabStop++;
                        cancel.DialogResult = DialogResult.Cancel;

                        buttons.Add(cancel);
                    } 
                    #endregion
                    
                    #region Button Apply
                    if (apply != null)
                    {
                        apply.Parent = this;
                        apply.Click += new EventHandler(DoApplyButtonClicked);

                        apply.Text = resources.GetString("Apply");
                        apply.Name = "applyButton";
                        apply.TabIndex = tabStop++;

                        buttons.Add(apply);
                    } 
                    #endregion
                    
                    #region Button Help
                    if (help != null)
                    {
                        help.Parent = this;
                        help.Click += new EventHandler(DoHelpButtonClicked);
                        help.Name = "helpButton";

                        help.ImageList = this.imageList;
                        help.ImageIndex = 0;
                        help.Size = new Size(23, 23);
                        help.TabIndex = tabStop++;

                        // "BOTTOM" keeps help at the bottom when docked right. In horizontal
                        // layout it is simply placed with the right-hand group.
                        help.Tag = "BOTTOM";

                        buttons.Add(help);
                    } 
                    #endregion

                    buttonType = value;

                    // register for updates to the button collection
                    buttons.CollectionUpdated += new CollectionChangeEventHandler(this.CollectionChanged);
                    // update the buttons
                    UpdateButtons();
                }
            }
        }

        /// <summary>
        /// Gets or Sets the text displayed on the status bar
        /// </summary>
        public string Text
        {
            get
            {
                return labelText.Text;
            }
            set
            {
                labelText.Text = value;
                // An empty or null text hides the label completely instead of leaving an empty
                // label behind.
                labelText.Visible = !string.IsNullOrEmpty(value);
            }
        }

        /// <summary>
        /// Each event uses its own static key object into the component's Events list, so a control
        /// without subscribers stores no delegate per event.
        /// </summary>
        private static readonly object expandButtonClickEvent = new object();

        /// <summary>
        /// We use an Attached Event to track the expand button click.  We don't have to but
        /// if the target moved from the button to something else (like a menu command) it
        /// would be nice to keep the same event location.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the ok button is clicked")]
        public event EventHandler ExpandButtonClick
        {
            add
            {
                Events.AddHandler(expandButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(expandButtonClickEvent, value);
            }
        }

        private static readonly object okButtonClickEvent = new object();

        /// <summary>
        /// We use an Attached Event to track the ok button click.  We don't have to but
        /// if the target moved from the button to something else (like a menu command) it
        /// would be nice to keep the same event location.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the ok button is clicked")]
        public event EventHandler OKButtonClick
        {
            add
            {
                Events.AddHandler(okButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(okButtonClickEvent, value);
            }
        }

        private static readonly object yesButtonClickEvent = new object();

        /// <summary>
        /// Event that triggers when the yes button is clicked.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the yes button is clicked")]
        public event EventHandler YesButtonClick
        {
            add
            {
                Events.AddHandler(yesButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(yesButtonClickEvent, value);
            }
        }

        private static readonly object retryButtonClickEvent = new object();

        /// <summary>
        /// Event that triggers when the retry button is clicked.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the retry button is clicked")]
        public event EventHandler RetryButtonClick
        {
            add
            {
                Events.AddHandler(retryButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(retryButtonClickEvent, value);
            }
        }

        private static readonly object abortButtonClickEvent = new object();

        /// <summary>
        /// Event that triggers when the abort button is clicked.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the abort button is clicked")]
        public event EventHandler AbortButtonClick
        {
            add
            {
                Events.AddHandler(abortButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(abortButtonClickEvent, value);
            }
        }

        private static readonly object noButtonClickEvent = new object();

        /// <summary>
        /// Event that triggers when the no button is clicked.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the no button is clicked")]
        public event EventHandler NoButtonClick
        {
            add
            {
                Events.AddHandler(noButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(noButtonClickEvent, value);
            }
        }

        private static readonly object cancelButtonClickEvent = new object();

        /// <summary>
        /// We use an Attached Event to track the cancel button click.  We don't have to but
        /// if the target moved from the button to something else (like a menu command) it
        /// would be nice to keep the same event location.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the cancel button is clicked")]
        public event EventHandler CancelButtonClick
        {
            add
            {
                Events.AddHandler(cancelButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(cancelButtonClickEvent, value);
            }
        }

        private static readonly object applyButtonClickEvent = new object();

        /// <summary>
        /// We use an Attached Event to track the apply button click.  We don't have to but
        /// if the target moved from the button to something else (like a menu command) it
        /// would be nice to keep the same event location.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the apply button is clicked")]
        public event EventHandler ApplyButtonClick
        {
            add
            {
                Events.AddHandler(applyButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(applyButtonClickEvent, value);
            }
        }

        private static readonly object helpButtonClickEvent = new object();

        /// <summary>
        /// We use an Attached Event to track the help button click.  We don't have to but
        /// if the target moved from the button to something else (like a menu command) it
        /// would be nice to keep the same event location.
        /// </summary>
        [Category("Buttons"), Description("Occurs when the help button is clicked")]
        public event EventHandler HelpButtonClick
        {
            add
            {
                Events.AddHandler(helpButtonClickEvent, value);
            }
            remove
            {
                Events.RemoveHandler(helpButtonClickEvent, value);
            }
        }

        /// <summary>
        /// This is the generic expand button event handler that is registered by all the
        /// expand buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoExpandButtonClicked(object sender, EventArgs args)
        {
            EventHandler handler = (EventHandler)Events[expandButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic ok button event handler that is registered by all the
        /// ok buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoOkButtonClicked(object sender, EventArgs args)
        {
            Form form = FindForm();
            SimpleButton button = sender as SimpleButton;

            if (form != null && button != null)
            {
                // For OK, the result is taken from the clicked button's DialogResult rather than a
                // fixed value, so a reused button passes its own result along. The form result is
                // set before the subscribers run, so a handler can reset it to keep the dialog
                // open.
                form.DialogResult = button.DialogResult;
            }

            EventHandler handler = (EventHandler)Events[okButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic yes button event handler that is registered by all the
        /// yes buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoYesButtonClicked(object sender, EventArgs args)
        {
            Form form = FindForm();
            if (form != null)
            {
                // The form's result is set before subscribers are called, so a handler can set it
                // back to None to keep the dialog open.
                form.DialogResult = DialogResult.Yes;
            }

            EventHandler handler = (EventHandler)Events[yesButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic no button event handler that is registered by all the
        /// no buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoNoButtonClicked(object sender, EventArgs args)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.No;
            }

            EventHandler handler = (EventHandler)Events[noButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic retry button event handler that is registered by all the
        /// retry buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoRetryButtonClicked(object sender, EventArgs args)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.Retry;
            }

            EventHandler handler = (EventHandler)Events[retryButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic abort button event handler that is registered by all the
        /// abort buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoAbortButtonClicked(object sender, EventArgs args)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.Abort;
            }

            EventHandler handler = (EventHandler)Events[abortButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic cancel button event handler that is registered by all the
        /// cancel buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoCancelButtonClicked(object sender, EventArgs args)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = DialogResult.Cancel;
            }

            EventHandler handler = (EventHandler)Events[cancelButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic apply button event handler that is registered by all the
        /// apply buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoApplyButtonClicked(object sender, EventArgs args)
        {
            // Apply and Help do not set a dialog result, so clicking them leaves the form open.
            EventHandler handler = (EventHandler)Events[applyButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        /// <summary>
        /// This is the generic help button event handler that is registered by all the
        /// help buttons you have in your buttonpanel.  The handler(sender, args)
        /// call pattern keeps all button click handling in a single location, giving you
        /// the flexibility to add cool things without reworking every dialog you have.
        /// </summary>
        /// <param name="sender">The object that is raising the event</param>
        /// <param name="args">E from the event registered for the button</param>
        protected void DoHelpButtonClicked(object sender, EventArgs args)
        {
            EventHandler handler = (EventHandler)Events[helpButtonClickEvent];
            if (handler != null)
            {
                handler(sender, args);
            }
        }

        private int _buttonOkExtendedSize;
        private int _buttonOkNormalSize;
        private SimpleButton _buttonOK;
        private bool _buttonOkExtendedSizeOn;
        /// <summary>
        /// Makes Ok button extended or normal with single property
        /// </summary>
        public bool ButtonOkExtendedSizeOn
        {
            get { return _buttonOkExtendedSizeOn; }
            set
            {
                // The flag is stored even before an OK button exists; the ButtonType setter reads
                // it when it creates the button.
                _buttonOkExtendedSizeOn = value;
                if (_buttonOK != null)
                {
                    if (value)
                    {
                        _buttonOK.Width = _buttonOkExtendedSize;
                    }
                    else
                    {
                        _buttonOK.Width = _buttonOkNormalSize;
                    }
                }
            }
        }

        /// <summary>
        /// Returns wether any help button click handlers are registered
        /// </summary>
        public bool HelpButtonClickAssigned
        {
            get
            {
                EventHandler handler = (EventHandler)Events[helpButtonClickEvent];
                return handler != null;
            }
        }

        /// <summary>
        /// Basic constructor sets some defaults
        /// </summary>
        public ButtonPanelControl()
        {
            InitializeComponent();

            // register for updates to the button collection
            buttons.CollectionUpdated += new CollectionChangeEventHandler(this.CollectionChanged);
            // set the style of the button panel
            this.Dock = DockStyle.Bottom;
            // set some defaults
            this.ButtonMargin = 4;
            // The field already holds Custom, so this call does nothing. An empty panel is filled
            // in OnLoad instead.
            this.ButtonType = ButtonPanelType.Custom;
        }

        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.Label labelText;
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton expandButton;

        /// <summary>
        /// Simple function to init the control
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtonPanelControl));
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.labelText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "");
            this.imageList.Images.SetKeyName(1, "");
            this.imageList.Images.SetKeyName(2, "");
            this.imageList.Images.SetKeyName(3, "");
            this.imageList.Images.SetKeyName(4, "");
            // 
            // labelText
            // 
            resources.ApplyResources(this.labelText, "labelText");
            this.labelText.Name = "labelText";
            this.Controls.Add(this.labelText);
            // 
            // ButtonPanelControl
            // 
            this.Name = "ButtonPanelControl";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Overridden dispose to let the button collection know we are going away.
        /// </summary>
        /// <param name="disposing">True if the dispose method has been called</param>
        protected override void Dispose(bool disposing)
        {
            // Clearing the collection makes it release the buttons and its links to this panel.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                // you must clear the collection so that it
                // does not keep our button panel alive
                buttons.Clear();
            }

            // if the buttons are still anywhere, they must let go of us
            buttons.CollectionUpdated -= new CollectionChangeEventHandler(this.CollectionChanged);

            base.Dispose(disposing);
        }

        /// <summary>
        /// Collection updated event handler responds to changes in the button collection that
        /// may require you to have to update the buttons.
        /// </summary>
        /// <param name="sender">The object firing the event</param>
        /// <param name="e">Information about the update that occured</param>
        private void CollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // A null argument (from the Buttons setter) and Refresh are both handled by
            // re-parenting every button that is not already on this panel; an Add handles only the
            // added element.
            if (e != null && e.Action == CollectionChangeAction.Add)
            {
                ((SimpleButton)e.Element).Parent = this;
                ((SimpleButton)e.Element).Visible = true;
            }
            else if (e == null || e.Action == CollectionChangeAction.Refresh)
            {
                foreach (SimpleButton b in buttons)
                {
                    if (b.Parent != this)
                    {
                        b.Parent = this;
                        b.Visible = true;
                    }
                }
            }

            UpdateButtons();
        }

        /// <summary>
        /// Handles the first layout of the buttons.  Determines whether custom buttons
        /// are present.
        /// </summary>
        /// <param name="e">The arguments for the event</param>
        protected override void OnLoad(EventArgs e)
        {
            UpdateSize();

            // A panel that is still empty when it loads defaults to OK, Cancel and Help, so a
            // panel dropped on a form without setup still shows buttons.
            if (buttons.Count == 0)
            {
                this.ButtonType = ButtonPanelType.OkCancelHelp;
            }

            base.OnLoad(e);
        }

        /// <summary>
        /// Makes sure that the buttons are laid out properly.
        /// </summary>
        /// <param name="e">The arguments for the event</param>
        protected override void OnLayout(System.Windows.Forms.LayoutEventArgs e)
        {
            // Only layouts caused by a specific control and property reposition the buttons; a
            // general layout call with no cause is passed straight to the base.
            if (e.AffectedControl != null && e.AffectedProperty != null)
            {
                this.UpdateButtons();
            }

            base.OnLayout(e);
        }

        /// <summary>
        /// Lays the buttons out again at the new size; not every runtime raises a layout with a
        /// cause when a docked panel is resized.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            this.UpdateButtons();
        }

        /// <summary>
        /// Updates the buttons positions when any properties get updated
        /// </summary>
        private void UpdateButtons()
        {
            // Changing ClientSize triggers another layout pass through OnLayout, which positions
            // the buttons at the new size. Skipping here avoids laying them out twice.
            if (UpdateSize())
            {
                // if we are updating the size we don't need to
                // worry about the button locations
                return;
            }

            // Bottom (and any dock other than Right) lays out horizontally. Pass one places "LEFT"
            // buttons from the left edge and walks v leftward by every other button's width plus
            // ButtonDistance; pass two walks v back rightward, placing those buttons in collection
            // order so the last one ends at the right margin.
            if (this.Dock != DockStyle.Right)
            {
                // we have to worry about how the buttons will be laid out.  First
                // we should lay out the cancel and help buttons, then do the okay button.
                int h = ButtonMargin;
                int v = this.ClientSize.Width - ButtonMargin;

                // start at the far left side and move to the right
                foreach (SimpleButton b in buttons)
                {
                    if ("LEFT".Equals(b.Tag))
                    {
                        // The extra 2 pixels clear the two-pixel separator drawn along the top
                        // edge in OnPaint.
                        b.Location = new Point(h, ButtonMargin + 2);
                        h += b.Width + ButtonDistance;
                    }
                    else
                    {
                        v -= (b.Width + ButtonDistance);
                    }
                }


                // start at the far right and move to the left
                foreach (SimpleButton b in buttons)
                {
                    if (!"LEFT".Equals(b.Tag))
                    {
                        // Pass one subtracted one ButtonDistance per button, so adding it back
                        // before each placement leaves exactly one gap between neighbours.
                        // Example: width 200, margin 4, two 75-wide buttons, distance 8: v = 196 -
                        // 83 - 83 = 30, giving buttons at x=38 and x=121, and the last one ends at
                        // 196.
                        v += ButtonDistance;
                        b.Location = new Point(v, ButtonMargin + 2);
                        v += b.Width;
                    }
                }
            }
            else if (this.Dock == DockStyle.Right)
            {
                // start at the top and move down
                int h = 0;
                // start at the bottom and move up
                int v = this.ClientSize.Height - ButtonMargin;
                int f = this.ClientSize.Width - ButtonMargin;

                // Dock Right stacks buttons vertically and right-aligns them against the margin.
                // Buttons tagged "BOTTOM" (the help button) are held back and stacked upward from
                // the bottom edge; every other button is placed from the top down.
                foreach (SimpleButton b in buttons)
                {
                    if ("BOTTOM".Equals(b.Tag))
                    {
                        // if the bottom tag is set, we will position later
                        v -= (b.Height + ButtonDistance);
                    }
                    else
                    {
                        b.Location = new Point(f - b.Width, h);
                        h += (b.Height + ButtonDistance);
                    }
                }

                // position the "bottom" buttons at the bottom of
                // the button panel.
                foreach (SimpleButton b in buttons)
                {
                    if ("BOTTOM".Equals(b.Tag))
                    {
                        // As in the horizontal case, the distance taken off per button in the
                        // first pass is given back before each placement, so the last "BOTTOM"
                        // button ends at the bottom margin.
                        v += ButtonDistance;
                        b.Location = new Point(f - b.Width, v);
                        v += b.Height;
                    }
                }
            }
        }

        /// <summary>
        /// Updates the size of the control based on the locations of the buttons.
        /// </summary>
        /// <returns>True if the size needed to be updated</returns>
        private bool UpdateSize()
        {
            // The panel's thickness comes from the largest button. With no buttons both stay 0,
            // and the panel shrinks to margins only.
            int bw = 0;
            int bh = 0;

            foreach (SimpleButton b in buttons)
            {
                if (b.Width > bw)
                {
                    bw = b.Width;
                }

                if (b.Height > bh)
                {
                    bh = b.Height;
                }
            }

            // calculate the new client size of the control that will make sure
            // the buttons will be displayed with the proper button margins.
            Size newSize;
            if (this.Dock == DockStyle.Bottom)
            {
                // Bottom: full width kept; height is the tallest button plus a margin above and
                // below plus 2 for the separator. Example: a 23-high button with margin 4 gives 23
                // + 8 + 2 = 33.
                newSize = new Size(this.ClientSize.Width, bh + ButtonMargin * 2 + 2);
            }
            else
            {
                newSize = new Size(bw + ButtonMargin * 2 + 2, this.ClientSize.Height);
            }

            // compare the two and update if necessary
            if (newSize != this.ClientSize)
            {
                this.ClientSize = newSize;
                // the size was changed so we need to reset the control
                return true;
            }

            return false;
        }

        /// <summary />
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // The separator uses the margin value, so it is inset from the ends by ButtonMargin.
            // It is a dark line with a light line beside it, giving an etched look.
            if (drawSeparator)
            {
                // we are going to do some local drawing that will look a little 
                // odd if the control is borderless.  
                if (this.Dock == DockStyle.Bottom)
                {
                    // draw a line at the top of the button panel
                    e.Graphics.DrawLine(SystemPens.ControlDark, margin, 0, this.Width - margin, 0);
                    e.Graphics.DrawLine(SystemPens.ControlLightLight, margin, 1, this.Width - margin, 1);
                }
                else
                {
                    // draw a line on the left side of the button panel to create a boundary
                    e.Graphics.DrawLine(SystemPens.ControlDark, 0, margin, 0, this.Height - margin);
                    e.Graphics.DrawLine(SystemPens.ControlLightLight, 1, margin, 1, this.Height - margin);
                }
            }
        }

        /// <summary />
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);

            // Accept and cancel are reassigned from the tags whenever the panel is reparented. If
            // several buttons share a tag, the last one in collection order wins.
            Form form = FindForm();
            if (form == null)
            {
                return;
            }

            foreach (SimpleButton b in buttons)
            {
                if ("ACCEPT".Equals(b.Tag))
                {
                    form.AcceptButton = b;
                }
                else if ("CANCEL".Equals(b.Tag))
                {
                    form.CancelButton = b;
                }
            }
        }

        /// <summary />
        protected override void OnDockChanged(EventArgs e)
        {
            base.OnDockChanged(e);
            // reset to bottom or right to make sure
            // top and left are cut out.
            if (this.Dock == DockStyle.Top)
            {
                this.Dock = DockStyle.Bottom;
            }
            else if (this.Dock == DockStyle.Left)
            {
                this.Dock = DockStyle.Right;
            }
            else if (this.Dock == DockStyle.Fill)
            {
                this.Dock = DockStyle.Bottom;
            }
            else
            {
                // we are changing from bottom to right
                // which means we need to adjust all the
                // buttons
                this.Expanded = this.Expanded;
                UpdateButtons();
            }
        }
    }
}
