// Stand-in for DevExpress: the painting style of a control; unless it has its own, it takes Default's.
using System;

namespace DevExpress.LookAndFeel
{
    public class UserLookAndFeel : IDisposable, DevExpress.Skins.ISkinProvider
    {
        static UserLookAndFeel defaultLookAndFeel;
        LookAndFeelStyle style = LookAndFeelStyle.Skin;
        string skinName = "DevExpress Style";
        bool useWindowsXPTheme, useDefault = true;

        public UserLookAndFeel(object owner) { Owner = owner; }

        public static UserLookAndFeel Default => defaultLookAndFeel ?? (defaultLookAndFeel = new UserLookAndFeel(null) { useDefault = false });

        public object Owner { get; }
        /// <summary>
        /// Setting a parent only changes what ActiveLookAndFeel reads. Unlike DevExpress, a change
        /// to the parent or to Default raises no StyleChanged on this instance.
        /// </summary>
        public UserLookAndFeel ParentLookAndFeel { get; set; }
        public UserLookAndFeel ActiveLookAndFeel => UseDefaultLookAndFeel && this != Default ? (ParentLookAndFeel ?? Default).ActiveLookAndFeel : this;
        public LookAndFeelStyle Style { get => style; set { style = value; OnChanged(); } }
        public string SkinName { get => skinName; set { skinName = value; OnChanged(); } }
        public bool UseWindowsXPTheme { get => useWindowsXPTheme; set { useWindowsXPTheme = value; OnChanged(); } }
        public bool UseDefaultLookAndFeel { get => useDefault; set { useDefault = value; OnChanged(); } }
        public ActiveLookAndFeelStyle ActiveStyle
        {
            get
            {
                var a = ActiveLookAndFeel;
                return a.UseWindowsXPTheme ? ActiveLookAndFeelStyle.WindowsXP : (ActiveLookAndFeelStyle)Enum.Parse(typeof(ActiveLookAndFeelStyle), a.Style.ToString());
            }
        }
        public string ActiveSkinName => ActiveLookAndFeel.SkinName;

        public event EventHandler StyleChanged;

        public void SetStyle(LookAndFeelStyle style, bool useWindowsXPTheme, bool useDefaultLookAndFeel)
        {
            this.style = style; this.useWindowsXPTheme = useWindowsXPTheme; useDefault = useDefaultLookAndFeel; OnChanged();
        }
        public void SetStyle(LookAndFeelStyle style, bool useWindowsXPTheme, bool useDefaultLookAndFeel, string skinName)
        {
            this.skinName = skinName; SetStyle(style, useWindowsXPTheme, useDefaultLookAndFeel);
        }
        public void Assign(UserLookAndFeel source)
        {
            style = source.style; skinName = source.skinName; useWindowsXPTheme = source.useWindowsXPTheme; useDefault = source.useDefault; OnChanged();
        }

        protected virtual void OnChanged() => StyleChanged?.Invoke(this, EventArgs.Empty);
        public void Dispose() { }
    }
}
