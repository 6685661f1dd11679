// Stand-in for DevExpress: the base of the editors: a control with an edit value, shown by an inner
// WinForms control, whose settings and events live in its repository item (Properties).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class BaseEdit : BaseControl
    {
        RepositoryItem properties;
        object editValue;
        bool updating;
        string errorText;
        static ErrorProvider errors;
        bool disabledByProperties;

        public BaseEdit()
        {
            properties = CreateRepositoryItem();
            properties.SetOwner(this);
            properties.PropertiesChanged += OnPropertiesChanged;
            Size = new Size(100, 20);
        }

        protected virtual RepositoryItem CreateRepositoryItem() => new RepositoryItem();

        /// <summary>Makes this editor show and raise the events of the given (shared) repository item.</summary>
        protected internal virtual void SetProperties(RepositoryItem item)
        {
            properties.PropertiesChanged -= OnPropertiesChanged;
            properties = item;
            properties.PropertiesChanged += OnPropertiesChanged;
            OnPropertiesChanged(item, EventArgs.Empty);
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public RepositoryItem Properties => properties;
        public virtual string EditorTypeName => GetType().Name;
        /// <summary>The WinForms control that shows the value and takes the user's input.</summary>
        protected Control InnerControl { get; set; }
        protected bool UpdatingDisplay => updating;
        public bool IsModified { get; set; }
        public object OldEditValue { get; private set; }
        public bool EnterMoveNextControl { get; set; }
        /// <summary>
        /// Only stored in this stub; in DevExpress the menu manager gives the editor's context menu
        /// its look.
        /// </summary>
        public DevExpress.Utils.Menu.IDXMenuManager MenuManager { get; set; }
        /// <summary>Whether the editor (its inner control) has the focus.</summary>
        public bool IsEditorActive => ContainsFocus;
        public bool EditorContainsFocus => ContainsFocus;

        /// <summary>Takes the controller's border and appearances.</summary>
        public IStyleController StyleController
        {
            get => styleController;
            set
            {
                styleController = value;
                if (value == null) return;
                Properties.BorderStyle = value.BorderStyle;
                if (value.Appearance.Options.UseBackColor || value.Appearance.Options.UseForeColor || value.Appearance.Options.UseFont) Properties.Appearance.Assign(value.Appearance);
                Properties.AppearanceDisabled.Assign(value.AppearanceDisabled);
                Properties.AppearanceFocused.Assign(value.AppearanceFocused);
                Properties.LookAndFeel.Assign(value.LookAndFeel);
            }
        }
        IStyleController styleController;

        public virtual object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value)) return;
                OldEditValue = editValue;
                editValue = value;
                RefreshDisplay();
                OnEditValueChanged();
            }
        }

        public override string Text
        {
            get => properties?.GetDisplayText(EditValue) ?? "";
            set => EditValue = value;
        }

        public string ErrorText
        {
            get => errorText;
            set
            {
                errorText = value;
                // All editors share one WinForms ErrorProvider, created on first use, whose icon
                // sits beside the control; DevExpress shows the error icon inside the editor's own
                // bounds.
                if (errors == null) errors = new ErrorProvider { BlinkStyle = ErrorBlinkStyle.NeverBlink };
                errors.SetError(this, value ?? "");
            }
        }

        public event EventHandler EditValueChanged { add => Properties.EditValueChanged += value; remove => Properties.EditValueChanged -= value; }
        public event ChangingEventHandler EditValueChanging { add => Properties.EditValueChanging += value; remove => Properties.EditValueChanging -= value; }
        public event CustomDisplayTextEventHandler CustomDisplayText { add => Properties.CustomDisplayText += value; remove => Properties.CustomDisplayText -= value; }
        public event ConvertEditValueEventHandler FormatEditValue { add => Properties.FormatEditValue += value; remove => Properties.FormatEditValue -= value; }
        public event ConvertEditValueEventHandler ParseEditValue { add => Properties.ParseEditValue += value; remove => Properties.ParseEditValue -= value; }
        public event EventHandler Modified { add => Properties.Modified += value; remove => Properties.Modified -= value; }
        public event InvalidValueExceptionEventHandler InvalidValue;

        protected virtual void OnEditValueChanged()
        {
            Properties.Raise(nameof(EditValueChanged), this, EventArgs.Empty);
            OnTextChanged(EventArgs.Empty);
        }

        /// <summary>Takes a value the user entered: EditValueChanging may cancel or change it. A value
        /// chosen outside the text box (a list, a key) is shown before EditValueChanged is raised.</summary>
        protected bool SetEditValueFromUser(object value, bool chosen = false)
        {
            var e = new ChangingEventArgs(editValue, value);
            Properties.Raise(nameof(EditValueChanging), this, e);
            if (e.Cancel) { RefreshDisplay(); return false; }
            bool wasModified = IsModified;
            IsModified = true;
            if (!wasModified) Properties.Raise(nameof(Modified), this, EventArgs.Empty);
            if (Equals(editValue, e.NewValue)) return true;
            OldEditValue = editValue;
            editValue = e.NewValue;
            if (chosen || !Equals(e.NewValue, value)) RefreshDisplay();
            OnEditValueChanged();
            return true;
        }

        /// <summary>Shows the edit value in the inner control.</summary>
        public void RefreshDisplay()
        {
            if (updating || updateLock > 0) return;
            updating = true;
            try { UpdateDisplay(); } finally { updating = false; }
        }

        protected virtual void UpdateDisplay() { Invalidate(); }

        int updateLock;
        /// <summary>Holds the display until the matching EndUpdate, which shows the value once.</summary>
        public void BeginUpdate() => updateLock++;
        public void EndUpdate() { if (updateLock > 0 && --updateLock == 0) RefreshDisplay(); }

        void OnPropertiesChanged(object sender, EventArgs e)
        {
            ApplyProperties();
            RefreshDisplay();
        }

        /// <summary>Carries the repository item's settings to the inner control.</summary>
        protected virtual void ApplyProperties()
        {
            var a = Properties.Appearance;
            var target = InnerControl ?? this;
            if (a.Options.UseFont) Font = a.Font;
            // A text box takes no transparent back colour: it keeps its own.
            if (a.Options.UseBackColor && !(a.BackColor.A < 255 && target is TextBoxBase)) target.BackColor = a.BackColor;
            if (a.Options.UseForeColor) target.ForeColor = a.ForeColor;
            if (!Properties.Enabled) { disabledByProperties |= base.Enabled; base.Enabled = false; }
            else if (disabledByProperties) { disabledByProperties = false; base.Enabled = true; }
        }

        /// <summary>Adds the inner control that fills the editor and forwards its input events.</summary>
        protected void AddInnerControl(Control c)
        {
            InnerControl = c;
            c.Dock = DockStyle.Fill;
            Controls.Add(c);
            c.KeyDown += (s, e) => { OnKeyDown(e); if (!e.Handled) Properties.Raise(nameof(KeyDown), this, e); };
            c.KeyUp += (s, e) => { OnKeyUp(e); if (!e.Handled) Properties.Raise(nameof(KeyUp), this, e); };
            c.KeyPress += (s, e) => { OnKeyPress(e); if (!e.Handled) Properties.Raise(nameof(KeyPress), this, e); };
            c.Click += (s, e) => { OnClick(e); Properties.Raise(nameof(Click), this, e); };
            c.DoubleClick += (s, e) => { OnDoubleClick(e); Properties.Raise(nameof(DoubleClick), this, e); };
            c.MouseDown += (s, e) => { OnMouseDown(e); Properties.Raise(nameof(MouseDown), this, e); };
            c.MouseUp += (s, e) => { OnMouseUp(e); Properties.Raise(nameof(MouseUp), this, e); };
            c.MouseMove += (s, e) => OnMouseMove(e);
            c.MouseEnter += (s, e) => OnMouseEnter(e);
            c.MouseLeave += (s, e) => OnMouseLeave(e);
            c.MouseWheel += (s, e) => OnMouseWheel(e);
            c.GotFocus += (s, e) => OnGotFocus(e);
            c.LostFocus += (s, e) => OnLostFocus(e);
        }

        protected override void OnEnter(EventArgs e) { base.OnEnter(e); Properties.Raise(nameof(Enter), this, e); }
        protected override void OnLeave(EventArgs e) { base.OnLeave(e); Properties.Raise(nameof(Leave), this, e); }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            if (InnerControl != null && !InnerControl.Focused && InnerControl.CanFocus) InnerControl.Focus();
        }
        protected override void OnEnabledChanged(EventArgs e) { base.OnEnabledChanged(e); Invalidate(); }
        protected override void OnFontChanged(EventArgs e) { base.OnFontChanged(e); if (InnerControl != null) InnerControl.Font = Font; }
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (!e.Handled && EnterMoveNextControl && e.KeyCode == Keys.Enter) { e.Handled = true; Parent?.SelectNextControl(this, true, true, true, true); }
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            base.OnValidating(e);
            if (!e.Cancel) Properties.Raise(nameof(Validating), this, e);
        }

        /// <summary>Runs the Validating handlers; false when one of them refuses the value.</summary>
        public virtual bool DoValidate()
        {
            var e = new CancelEventArgs();
            OnValidating(e);
            // A refused value returns false here without raising InvalidValue, which DevExpress
            // raises when validation fails.
            if (e.Cancel) return false;
            OnValidated(EventArgs.Empty);
            IsModified = false;
            return true;
        }

        protected void RaiseInvalidValue(InvalidValueExceptionEventArgs e) => InvalidValue?.Invoke(this, e);

        public virtual void SelectAll() { }
        public virtual void Reset() { EditValue = null; IsModified = false; }
    }
}
