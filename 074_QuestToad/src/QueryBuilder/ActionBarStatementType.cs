/*
 * Supplies one drop-down toolbar button for choosing the statement type, plus a submenu holding
 * the same entries, which the query builder's editor menu reuses through SubMenu. Each entry
 * stores its enum name in Tag. A click parses the tag back, stores the choice, updates the button
 * caption and then runs the action the button was created with. The first call to
 * CreateActionBarStatementType builds the single instance, which Instance then returns.
 */
namespace Quest.Toad.QueryBuilder
{
    using System;
    using DevExpress.XtraBars;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Util;

    /// <summary>
    /// The toolbar item that picks the kind of statement the query builder writes (SELECT,
    /// INSERT, UPDATE, DELETE, CREATE TABLE AS, CREATE VIEW). Each entry's Tag is the name of its
    /// StatementTypeEnum value; choosing one runs the item's action, which applies the choice to
    /// the active query builder.
    /// </summary>
    public sealed class ActionBarStatementType : BarButtonItem, IActionControl
    {
        /// <summary>
        /// Null until CreateActionBarStatementType first runs; later calls return this object and
        /// ignore their arguments.
        /// </summary>
        private static ActionBarStatementType instance;
        private readonly UIActionEntry entry;
        private readonly BarSubItem barSubItem;
        private readonly PopupMenu menu;
        private StatementTypeEnum statementType;

        private ActionBarStatementType(UIActionEntry entry, BarManager manager)
            : base(manager, (string) null)
        {
            this.entry = entry;
            this.menu = new PopupMenu();
            this.barSubItem = new BarSubItem(manager, Global.GetString(typeof(ActionBarStatementType), "Statement Type"), -1);
            AddType(StatementTypeEnum.Select, "Select");
            AddType(StatementTypeEnum.Insert, "Insert");
            AddType(StatementTypeEnum.Update, "Update");
            AddType(StatementTypeEnum.Delete, "Delete");
            AddType(StatementTypeEnum.CreateAsSelect, "Create Table As Select");
            AddType(StatementTypeEnum.CreateView, "Create View");
            this.ButtonStyle = BarButtonStyle.DropDown;
            base.ActAsDropDown = true;
            base.DropDownControl = this.menu;
            // Set only after the entries exist, because the setter finds the caption by searching
            // the submenu's links; earlier, no match would be found and the caption would stay
            // empty.
            this.StatementType = StatementTypeEnum.Select;
        }

        private void AddType(StatementTypeEnum type, string caption)
        {
            BarButtonItem item = new BarButtonItem(base.Manager, Global.GetString(typeof(ActionBarStatementType), caption));
            item.Tag = type.ToString();
            item.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            // The submenu and the drop-down menu each get a link to the same item, so one click
            // handler serves both places.
            this.barSubItem.AddItem(item);
            this.menu.AddItem(item);
        }

        private void ClickedItem(object sender, ItemClickEventArgs e)
        {
            // Tags hold names written by AddType, so "Insert" parses back to
            // StatementTypeEnum.Insert. The value is stored before the action runs, so the action
            // already reads the new choice from StatementType.
            this.StatementType = (StatementTypeEnum) Enum.Parse(typeof(StatementTypeEnum), e.Item.Tag.ToString());
            this.entry.InvocationPoint.Action.Invoker.Invoke();
        }

        public static BarItem CreateActionBarStatementType(UIActionEntry entry, BarManager manager)
        {
            if (instance == null)
            {
                instance = new ActionBarStatementType(entry, manager);
            }
            return instance;
        }

        public static ActionBarStatementType Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The chosen kind of statement; the item shows its name.
        /// </summary>
        public StatementTypeEnum StatementType
        {
            get { return statementType; }
            set
            {
                statementType = value;
                foreach (BarItemLink link in this.barSubItem.ItemLinks)
                {
                    // Compares the tag with the enum name; if no entry matches, the caption keeps
                    // its old text.
                    if (link.Item.Tag.ToString() == value.ToString())
                        this.Caption = link.Item.Caption;
                }
            }
        }

        public BarItem SubMenu
        {
            get { return barSubItem; }
        }

        public UIActionEntry GetUIActionEntry()
        {
            return entry;
        }
    }
}
