// Stand-in for DevExpress: the settings of a text editor with buttons.
using System;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        TextEditStyles textEditStyle;

        public RepositoryItemButtonEdit()
        {
            Buttons.CollectionChanged += (s, e) => OnPropertiesChanged();
            Buttons.Add(CreateDefaultButton());
            // Buttons a designer adds while the item loads (BeginInit..EndInit) are the editor's
            // own: they take the default button's place.
            Buttons.Replacing = added => IsLoading ? DesignerButtons(added) : null;
        }

        protected virtual EditorButton CreateDefaultButton() => new EditorButton(ButtonPredefines.Ellipsis);

        /// <summary>The buttons that stand for those a designer adds: the same ones.</summary>
        protected virtual EditorButton[] DesignerButtons(EditorButton[] added) => added;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get => textEditStyle; set { textEditStyle = value; OnPropertiesChanged(); } }

        public event ButtonPressedEventHandler ButtonClick { add => Add(nameof(ButtonClick), value); remove => Remove(nameof(ButtonClick), value); }
        public event ButtonPressedEventHandler ButtonPressed { add => Add(nameof(ButtonPressed), value); remove => Remove(nameof(ButtonPressed), value); }
    }
}
