using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using Quest.Toad.ActionManagement;

namespace Quest.Toad.WebBrowser
{
    /// <summary>
    /// Single toolbar box holding the browser's address; choosing or entering an address invokes
    /// its action (BrowserForm.Open), and the addresses opened are kept in its list. One instance
    /// is created through CreateControl and shared through the static Text.
    /// </summary>
    public sealed class ActionBarLocation : BarEditItem, IActionControl
    {
        private UIActionEntry entry;
        private readonly RepositoryItemComboBox comboRepository = new RepositoryItemComboBox();
        private static ActionBarLocation instance;
        private static string text;
        private bool showing;

        private ActionBarLocation(UIActionEntry entry, BarManager manager)
        {
            this.entry = entry;
            this.Manager = manager;
            this.Edit = comboRepository;
            Width = 300;
            EditValueChanged += delegate
            {
                text = EditValue as string;
                // Showing the address of a page already open must not open it again.
                if (!showing)
                    UIActionEntry.Invoke(this, new ItemClickEventArgs(this, null));
            };
        }

        public static BarItem CreateControl(UIActionEntry entry, BarManager manager)
        {
            if (instance == null)
            {
                instance = new ActionBarLocation(entry, manager);
            }
            return instance;
        }

        public UIActionEntry GetUIActionEntry()
        {
            return entry;
        }

        /// <summary>The address shown (set without opening it).</summary>
        internal static string Text
        {
            get { return text; }
            set
            {
                text = value;
                if (instance == null || value == null)
                    return;
                if (!instance.comboRepository.Items.Contains(value))
                    instance.comboRepository.Items.Insert(0, value);
                instance.showing = true;
                try
                {
                    instance.EditValue = value;
                }
                finally
                {
                    instance.showing = false;
                }
            }
        }
    }
}
