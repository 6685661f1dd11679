// Stand-in for DevExpress: the settings and events of an editor. An editor keeps its own; a grid or tree
// cell keeps one and makes an editor from it with CreateEditor (the editor then shares these settings and
// raises these events).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public enum ExportMode { Default, Value, DisplayText, Text }

    public class RepositoryItem : Component, ISupportInitialize
    {
        readonly Dictionary<string, Delegate> handlers = new Dictionary<string, Delegate>();
        bool readOnly, enabled = true;
        int lockUpdate;

        public RepositoryItem()
        {
            Appearance.Changed += (s, e) => OnPropertiesChanged();
            LookAndFeel = new UserLookAndFeel(this);
        }

        public BaseEdit OwnerEdit { get; private set; }
        /// <summary>Settings kept by name that have no property (the combo box's popup size, "ComboPopupSize").</summary>
        internal IDictionary PropertyStore { get; } = new Hashtable();
        public virtual string EditorTypeName => GetType().Name.Replace("RepositoryItem", "");
        public string Name { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public AppearanceObject AppearanceDisabled { get; } = new AppearanceObject();
        public AppearanceObject AppearanceFocused { get; } = new AppearanceObject();
        public AppearanceObject AppearanceReadOnly { get; } = new AppearanceObject();
        public UserLookAndFeel LookAndFeel { get; }
        /// <summary>
        /// Of this class's own settings, only ReadOnly, Enabled and Appearance raise
        /// PropertiesChanged when set; in DevExpress, NullText, BorderStyle, AutoHeight and the
        /// like raise it too.
        /// </summary>
        public bool ReadOnly { get => readOnly; set { readOnly = value; OnPropertiesChanged(); } }
        public bool Enabled { get => enabled; set { enabled = value; OnPropertiesChanged(); } }
        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;
        public bool AutoHeight { get; set; } = true;
        public bool AllowFocused { get; set; } = true;
        public DefaultBoolean AllowNullInput { get; set; } = DefaultBoolean.Default;
        public string NullText { get; set; } = "";
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public int EditValueChangedDelay { get; set; }
        public EditValueChangedFiringMode EditValueChangedFiringMode { get; set; }
        public ExportMode ExportMode { get; set; }
        public bool IsLoading { get; private set; }

        /// <summary>Raised when a setting changes, so the editors that show it update.</summary>
        public event EventHandler PropertiesChanged;

        public event EventHandler EditValueChanged { add => Add(nameof(EditValueChanged), value); remove => Remove(nameof(EditValueChanged), value); }
        public event ChangingEventHandler EditValueChanging { add => Add(nameof(EditValueChanging), value); remove => Remove(nameof(EditValueChanging), value); }
        public event CustomDisplayTextEventHandler CustomDisplayText { add => Add(nameof(CustomDisplayText), value); remove => Remove(nameof(CustomDisplayText), value); }
        public event ConvertEditValueEventHandler FormatEditValue { add => Add(nameof(FormatEditValue), value); remove => Remove(nameof(FormatEditValue), value); }
        public event ConvertEditValueEventHandler ParseEditValue { add => Add(nameof(ParseEditValue), value); remove => Remove(nameof(ParseEditValue), value); }
        public event CancelEventHandler Validating { add => Add(nameof(Validating), value); remove => Remove(nameof(Validating), value); }
        public event EventHandler Modified { add => Add(nameof(Modified), value); remove => Remove(nameof(Modified), value); }
        public event KeyEventHandler KeyDown { add => Add(nameof(KeyDown), value); remove => Remove(nameof(KeyDown), value); }
        public event KeyEventHandler KeyUp { add => Add(nameof(KeyUp), value); remove => Remove(nameof(KeyUp), value); }
        public event KeyPressEventHandler KeyPress { add => Add(nameof(KeyPress), value); remove => Remove(nameof(KeyPress), value); }
        public event EventHandler Click { add => Add(nameof(Click), value); remove => Remove(nameof(Click), value); }
        public event EventHandler DoubleClick { add => Add(nameof(DoubleClick), value); remove => Remove(nameof(DoubleClick), value); }
        public event MouseEventHandler MouseDown { add => Add(nameof(MouseDown), value); remove => Remove(nameof(MouseDown), value); }
        public event MouseEventHandler MouseUp { add => Add(nameof(MouseUp), value); remove => Remove(nameof(MouseUp), value); }
        public event EventHandler Enter { add => Add(nameof(Enter), value); remove => Remove(nameof(Enter), value); }
        public event EventHandler Leave { add => Add(nameof(Leave), value); remove => Remove(nameof(Leave), value); }

        protected void Add(string name, Delegate d) { handlers.TryGetValue(name, out var old); handlers[name] = Delegate.Combine(old, d); }
        protected void Remove(string name, Delegate d) { if (handlers.TryGetValue(name, out var old)) handlers[name] = Delegate.Remove(old, d); }
        /// <summary>While above zero, the item's events are not raised (a bar item's value set from code).</summary>
        internal int EventLock;
        /// <summary>
        /// DynamicInvoke wraps an exception thrown by a handler in TargetInvocationException, so
        /// callers see that type here; DevExpress calls the typed delegate, and the handler's own
        /// exception comes through as it is.
        /// </summary>
        protected internal void Raise(string name, object sender, EventArgs e)
        {
            if (EventLock > 0) return;
            if (handlers.TryGetValue(name, out var d) && d != null) d.DynamicInvoke(sender, e);
        }
        protected internal bool HasHandler(string name) => handlers.TryGetValue(name, out var d) && d != null;

        /// <summary>Makes an editor of this item's kind that shows these settings and raises these events.</summary>
        public virtual BaseEdit CreateEditor()
        {
            var type = Registrator.EditorRegistrationInfo.Default.Editors[EditorTypeName]?.EditorType;
            foreach (var suffix in new[] { "", "Edit", "Control" })
                type = type ?? typeof(BaseEdit).Assembly.GetType("DevExpress.XtraEditors." + EditorTypeName + suffix);
            if (type == null || !typeof(BaseEdit).IsAssignableFrom(type)) type = typeof(TextEdit);
            var edit = (BaseEdit)Activator.CreateInstance(type);
            edit.SetProperties(this);
            return edit;
        }

        internal void SetOwner(BaseEdit edit) => OwnerEdit = edit;

        /// <summary>The text shown for a value: formatted with DisplayFormat, then CustomDisplayText.</summary>
        public virtual string GetDisplayText(object editValue) => GetDisplayText(DisplayFormat, editValue);
        public virtual string GetDisplayText(FormatInfo format, object editValue)
        {
            var text = editValue == null || editValue is DBNull ? NullText : (format ?? DisplayFormat).GetDisplayText(FormatValue(editValue));
            if (HasHandler(nameof(CustomDisplayText)))
            {
                var e = new CustomDisplayTextEventArgs(editValue, text);
                Raise(nameof(CustomDisplayText), (object)OwnerEdit ?? this, e);
                text = e.DisplayText;
            }
            return text;
        }

        protected internal object FormatValue(object value)
        {
            if (!HasHandler(nameof(FormatEditValue))) return value;
            var e = new ConvertEditValueEventArgs(value);
            Raise(nameof(FormatEditValue), (object)OwnerEdit ?? this, e);
            return e.Value;
        }

        protected internal object ParseValue(object value, out bool handled)
        {
            handled = false;
            if (!HasHandler(nameof(ParseEditValue))) return value;
            var e = new ConvertEditValueEventArgs(value);
            Raise(nameof(ParseEditValue), (object)OwnerEdit ?? this, e);
            handled = e.Handled;
            return e.Value;
        }

        /// <summary>Copies another item's settings and handlers into this one.</summary>
        public virtual void Assign(RepositoryItem item)
        {
            BeginUpdate();
            foreach (var p in item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.GetIndexParameters().Length > 0 || !p.DeclaringType.IsInstanceOfType(this) || p.Name == nameof(OwnerEdit) || p.Name == nameof(Site)) continue;
                var value = p.GetValue(item);
                if (p.CanWrite && p.GetSetMethod() != null) { p.SetValue(this, value); continue; }
                var mine = p.GetValue(this);
                if (mine == null || value == null || ReferenceEquals(mine, value)) continue;
                var assign = mine.GetType().GetMethod("Assign", new[] { value.GetType() });
                if (assign != null) assign.Invoke(mine, new[] { value });
                else if (mine is IList list && value is IEnumerable source && !list.IsReadOnly)
                {
                    list.Clear();
                    foreach (var o in source) list.Add(o);
                }
            }
            foreach (var h in item.handlers) handlers[h.Key] = h.Value;
            EndUpdate();
        }

        public virtual void BeginInit() { IsLoading = true; }
        public virtual void EndInit() { IsLoading = false; OnPropertiesChanged(); }
        public virtual void BeginUpdate() { lockUpdate++; }
        public virtual void EndUpdate() { if (--lockUpdate <= 0) { lockUpdate = 0; OnPropertiesChanged(); } }
        public virtual void CancelUpdate() { if (lockUpdate > 0) lockUpdate--; }

        protected internal virtual void OnPropertiesChanged()
        {
            if (lockUpdate == 0 && !IsLoading) PropertiesChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
