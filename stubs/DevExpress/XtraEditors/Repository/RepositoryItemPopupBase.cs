// Stand-in for DevExpress: the settings of an editor with a drop-down window.
using System.ComponentModel;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        protected override EditorButton CreateDefaultButton() => new EditorButton(ButtonPredefines.Combo);

        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
        public bool PopupSizeable { get; set; } = true;
        public bool ShowPopupCloseButton { get; set; } = true;
        public bool CloseOnOuterMouseClick { get; set; } = true;
        public bool CloseOnLostFocus { get; set; } = true;
        public bool ImmediatePopup { get; set; }
        public ShowDropDown ShowDropDown { get; set; }
        public PopupBorderStyles PopupBorderStyle { get; set; }
        public Size PopupFormSize { get; set; }
        public int ActionButtonIndex { get; set; }
        public KeyShortcut CloseUpKey { get; set; } = KeyShortcut.Empty;

        public event CancelEventHandler QueryPopUp { add => Add(nameof(QueryPopUp), value); remove => Remove(nameof(QueryPopUp), value); }
        public event System.EventHandler Popup { add => Add(nameof(Popup), value); remove => Remove(nameof(Popup), value); }
        public event CancelEventHandler QueryCloseUp { add => Add(nameof(QueryCloseUp), value); remove => Remove(nameof(QueryCloseUp), value); }
        public event CloseUpEventHandler CloseUp { add => Add(nameof(CloseUp), value); remove => Remove(nameof(CloseUp), value); }
        public event ClosedEventHandler Closed { add => Add(nameof(Closed), value); remove => Remove(nameof(Closed), value); }
    }
}
