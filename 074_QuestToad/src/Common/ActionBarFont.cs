/*
 * A DevExpress bar item showing a read-only combo box, made either as a font-name picker (121
 * wide) or a font-size picker (48 wide). Its list is filled only once, the first time the item is
 * enabled. This is done by looking up a type in an assembly loaded by name and calling a static
 * fill method on it, passing this item and its combo repository.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.ActionManagement;
using System.Reflection;


namespace Quest.Toad.Common {
    public sealed class ActionBarFont : BarEditItem, IActionControl {
        UIActionEntry entry;
        RepositoryItemComboBox comboRepository;
        /// <summary>
        /// Picks the fill method: true calls PopulateFontList, false calls PopulateSizeList. Only
        /// CreateFontControl sets it to true.
        /// </summary>
        bool name = false;
        bool initialized = false;

        private ActionBarFont(UIActionEntry entry, BarManager manager) : base(manager) {
            this.entry = entry;
            this.comboRepository = new RepositoryItemComboBox();
            // With the text editor disabled, the user can only choose from the list.
            this.comboRepository.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            base.Edit = this.comboRepository;
        }

        public override bool Enabled {
            get {
                return base.Enabled;
            }
            set {
                // The list is filled only on the first change to enabled, and initialized then
                // blocks a second fill. Disabling never fills it.
                if (value && !initialized) {
                    System.Reflection.Assembly toadDatabaseAssembly = Util.Global.AssemblyLoader.GetAssembly("ToadCommon");
                    Type fontFormatting = toadDatabaseAssembly.GetType("Quest.Toad.DataReport.ActionBarFont");
                    // The method must match the two parameter types exactly, BarEditItem then
                    // RepositoryItemComboBox, and may be public or non-public.
                    MethodInfo populate = fontFormatting.GetMethod( this.name ? "PopulateFontList" : "PopulateSizeList", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy | BindingFlags.ExactBinding , null, new Type[] {typeof(DevExpress.XtraBars.BarEditItem), typeof(DevExpress.XtraEditors.Repository.RepositoryItemComboBox)},null );
                    populate.Invoke(null, new object[] { this, this.comboRepository });
                    initialized = true;
                }
                base.Enabled = value;
            }
        }

        public static BarItem CreateFontControl(UIActionEntry entry, BarManager manager) {
            return new ActionBarFont(entry, manager) { Width = 121, name = true };
        }

        public static BarItem CreateSizeControl(UIActionEntry entry, BarManager manager) {
            return new ActionBarFont(entry, manager) { Width = 48 };
        }

        #region IActionControl Members

        public UIActionEntry GetUIActionEntry() {
            return this.entry;
        }

        #endregion
    }
}
