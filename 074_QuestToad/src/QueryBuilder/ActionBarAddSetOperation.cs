/*
 * A drop-down toolbar button in the query builder that lets the user pick a set operator, such as
 * union, intersect, except or minus, and then runs the action of the entry it was built with. The
 * static factory creates one instance and caches it. Later calls, the Instance property and
 * GetBarItem all reach that same object. The constructor builds eight operator buttons once and
 * adds them to a sub-item straight away. It adds them to the popup menu only when the menu first
 * opens. Picking an operator stores it in setOperator, swaps the main button's glyph to that
 * operator's image and invokes the action. Clicking the main part of the button repeats the last
 * stored operator.
 */
namespace Quest.Toad.QueryBuilder
{
    using DevExpress.XtraBars;
    using System;
    using System.ComponentModel;
    using Quest.Toad.ActionManagement;
    using Quest.Toad.Util;
    /// <summary>
    /// A toolbar button that keeps one shared instance and reports its UI action entry through
    /// IActionControl.
    /// </summary>
    public sealed class ActionBarAddSetOperation : BarButtonItem, IActionControl
    {
        /// <summary>
        /// Entry whose action is invoked on every click. It is also returned by GetUIActionEntry.
        /// </summary>
        private UIActionEntry entry;
        /// <summary>
        /// Drop-down menu shown by the arrow part of the button. It stays empty until its first
        /// BeforePopup.
        /// </summary>
        private PopupMenu menu;
        /// <summary>
        /// Set once by CreateActionBarAddSetOperation. SetOperator and SubMenu read and write
        /// through this field rather than through this.
        /// </summary>
        private static ActionBarAddSetOperation instance;
        /// <summary>
        /// Last operator chosen from a menu or assigned through SetOperator. Until then it holds
        /// the enum's default value.
        /// </summary>
        private SetOperatorEnum setOperator;
        /// <summary>
        /// Holds the same eight buttons as the popup menu and is exposed through SubMenu.
        /// </summary>
        private BarSubItem barSubItem;
        /// <summary>
        /// Each operator button carries its SetOperatorEnum in Tag, so one shared click handler can
        /// tell them apart.
        /// </summary>
        private BarButtonItem barButtonItemAddUnion;
        private BarButtonItem barButtonItemAddUnionAll;
        private BarButtonItem barButtonItemAddUnionDistinct;
        private BarButtonItem barButtonItemAddIntersect;
        private BarButtonItem barButtonItemAddIntersectAll;
        private BarButtonItem barButtonItemAddExcept;
        private BarButtonItem barButtonItemAddExceptAll;
        private BarButtonItem barButtonItemAddMinus;
        private ActionBarAddSetOperation(UIActionEntry entry, BarManager manager)
            : base(manager, (string) null)
        {
            // BeforePopup fills the menu lazily, so the buttons are linked into it only when it is
            // first shown.
            this.menu = new PopupMenu();
            this.menu.BeforePopup += new CancelEventHandler(this.menu_BeforePopup);
            // Must run before PopulateSubItemData, which adds these button fields to the sub-item
            // and would find them unset otherwise.
            this.CreateButtons();
            this.barSubItem = new BarSubItem(base.Manager, Global.GetString(typeof(ActionBarAddSetOperation), "Set Operator", new object[0]), -1);
            this.PopulateSubItemData();
            this.entry = entry;
            // Image 610 and the caption both match Union, the same image SetGlyph uses for that
            // operator. setOperator itself is not assigned here.
            this.ImageIndex = 610;
            this.Glyph = Global.ImageList.Images[this.ImageIndex];
            this.Caption = string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.Union));
            base.PaintStyle = BarItemPaintStyle.Standard;
            // With a drop-down style and ActAsDropDown off, the main part raises ItemClick and the
            // arrow opens DropDownControl.
            this.ButtonStyle = BarButtonStyle.DropDown;
            base.ActAsDropDown = false;
            base.DropDownControl = this.menu;
            base.ItemClick += new ItemClickEventHandler(this.ActionOptionsItem_ItemClick);
        }

        /// <summary>
        /// The count check keeps later openings from adding a second set of links for the same
        /// eight buttons.
        /// </summary>
        private void menu_BeforePopup(object sender, CancelEventArgs e)
        {
            if (this.menu.ItemLinks.Count <= 0)
            {
                this.PopulateData();
            }
        }

        /// <summary>
        /// Reuses the stored operator instead of asking again, so the main button repeats the last
        /// choice.
        /// </summary>
        private void ActionOptionsItem_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.DoAction(this.setOperator);
        }

        /// <summary>
        /// Union and UnionAll get Visibility Never, so they exist and can be fetched by GetBarItem
        /// but do not show in either menu. The other six are always visible.
        /// </summary>
        private void CreateButtons()
        {
            this.barButtonItemAddUnion = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.Union)), -1);
            this.barButtonItemAddUnion.ImageIndex = 610;
            this.barButtonItemAddUnion.Tag = SetOperatorEnum.Union;
            this.barButtonItemAddUnion.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddUnion.Visibility = BarItemVisibility.Never;
            this.barButtonItemAddUnionAll = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.UnionAll)), -1);
            this.barButtonItemAddUnionAll.ImageIndex = 611;
            this.barButtonItemAddUnionAll.Tag = SetOperatorEnum.UnionAll;
            this.barButtonItemAddUnionAll.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddUnionAll.Visibility = BarItemVisibility.Never;
            this.barButtonItemAddUnionDistinct = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.UnionDistinct)), -1);
            this.barButtonItemAddUnionDistinct.ImageIndex = 612;
            this.barButtonItemAddUnionDistinct.Tag = SetOperatorEnum.UnionDistinct;
            this.barButtonItemAddUnionDistinct.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddUnionDistinct.Visibility = BarItemVisibility.Always;
            this.barButtonItemAddIntersect = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.Intersect)), -1);
            this.barButtonItemAddIntersect.ImageIndex = 613;
            this.barButtonItemAddIntersect.Tag = SetOperatorEnum.Intersect;
            this.barButtonItemAddIntersect.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddIntersect.Visibility = BarItemVisibility.Always;
            this.barButtonItemAddIntersectAll = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.IntersectAll)), -1);
            this.barButtonItemAddIntersectAll.ImageIndex = 614;
            this.barButtonItemAddIntersectAll.Tag = SetOperatorEnum.IntersectAll;
            this.barButtonItemAddIntersectAll.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddIntersectAll.Visibility = BarItemVisibility.Always;
            this.barButtonItemAddExcept = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.Except)), -1);
            this.barButtonItemAddExcept.ImageIndex = 615;
            this.barButtonItemAddExcept.Tag = SetOperatorEnum.Except;
            this.barButtonItemAddExcept.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddExcept.Visibility = BarItemVisibility.Always;
            this.barButtonItemAddExceptAll = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.ExceptAll)), -1);
            this.barButtonItemAddExceptAll.ImageIndex = 616;
            this.barButtonItemAddExceptAll.Tag = SetOperatorEnum.ExceptAll;
            this.barButtonItemAddExceptAll.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddExceptAll.Visibility = BarItemVisibility.Always;
            this.barButtonItemAddMinus = new BarButtonItem(base.Manager, string.Format("Add {0}", QueryBuilder.UnionOperatorName(SetOperatorEnum.Minus)), -1);
            // Minus shares image 615 with Except, the same pairing SetGlyph makes.
            this.barButtonItemAddMinus.ImageIndex = 615;
            this.barButtonItemAddMinus.Tag = SetOperatorEnum.Minus;
            this.barButtonItemAddMinus.ItemClick += new ItemClickEventHandler(this.ClickedItem);
            this.barButtonItemAddMinus.Visibility = BarItemVisibility.Always;
        }

        private void PopulateData()
        {
            this.menu.AddItem(this.barButtonItemAddUnion);
            this.menu.AddItem(this.barButtonItemAddUnionAll);
            this.menu.AddItem(this.barButtonItemAddUnionDistinct);
            this.menu.AddItem(this.barButtonItemAddIntersect);
            this.menu.AddItem(this.barButtonItemAddIntersectAll);
            this.menu.AddItem(this.barButtonItemAddExcept);
            this.menu.AddItem(this.barButtonItemAddExceptAll);
            this.menu.AddItem(this.barButtonItemAddMinus);
        }

        private void PopulateSubItemData()
        {
            this.barSubItem.AddItem(this.barButtonItemAddUnion);
            this.barSubItem.AddItem(this.barButtonItemAddUnionAll);
            this.barSubItem.AddItem(this.barButtonItemAddUnionDistinct);
            this.barSubItem.AddItem(this.barButtonItemAddIntersect);
            this.barSubItem.AddItem(this.barButtonItemAddIntersectAll);
            this.barSubItem.AddItem(this.barButtonItemAddExcept);
            this.barSubItem.AddItem(this.barButtonItemAddExceptAll);
            this.barSubItem.AddItem(this.barButtonItemAddMinus);
        }

        /// <summary>
        /// The cast holds because CreateButtons gives each button that uses this handler a
        /// SetOperatorEnum Tag. Storing the value first lets a later main-button click reuse it.
        /// </summary>
        private void ClickedItem(object sender, ItemClickEventArgs e)
        {
            this.setOperator = (SetOperatorEnum) e.Item.Tag;
            this.DoAction(this.setOperator);
        }

        /// <summary>
        /// Maps the operator to its image index and then loads the glyph from the shared image
        /// list. An operator with no case leaves ImageIndex unchanged and reloads the current
        /// glyph.
        /// </summary>
        private void SetGlyph(SetOperatorEnum setOperator)
        {
            switch (setOperator)
            {
                case SetOperatorEnum.Union:
                    this.ImageIndex = 610;
                    break;

                case SetOperatorEnum.UnionAll:
                    this.ImageIndex = 611;
                    break;

                case SetOperatorEnum.UnionDistinct:
                    this.ImageIndex = 612;
                    break;

                case SetOperatorEnum.Intersect:
                    this.ImageIndex = 613;
                    break;

                case SetOperatorEnum.IntersectAll:
                    this.ImageIndex = 614;
                    break;

                case SetOperatorEnum.Minus:
                case SetOperatorEnum.Except:
                    this.ImageIndex = 615;
                    break;

                case SetOperatorEnum.ExceptAll:
                    this.ImageIndex = 616;
                    break;

            }
            this.Glyph = Global.ImageList.Images[this.ImageIndex];
        }

        /// <summary>
        /// The glyph is switched before the action runs, so the button already shows the chosen
        /// operator while the action executes.
        /// </summary>
        private void DoAction(SetOperatorEnum setOperator)
        {
            this.SetGlyph(setOperator);
            this.entry.InvocationPoint.Action.Invoker.Invoke();
        }

        /// <summary>
        /// Only the first call uses its arguments. Later calls return the cached button and ignore
        /// the entry and manager passed in.
        /// </summary>
        public static BarItem CreateActionBarAddSetOperation(UIActionEntry entry, BarManager manager)
        {
            if (instance == null)
            {
                instance = new ActionBarAddSetOperation(entry, manager);
            }
            return instance;
        }

        /// <summary>
        /// Returns null when no instance exists yet or when the id matches none of the eight exact,
        /// case-sensitive strings. For example, "SetOperatorMinus" yields the Minus button, while
        /// "setoperatorminus" yields null.
        /// </summary>
        public static BarButtonItem GetBarItem(string setOperatorId)
        {
            BarButtonItem barItem = null;
            if (Instance != null)
            {
                switch (setOperatorId)
                {
                    case "SetOperatorUnion":
                        barItem = Instance.barButtonItemAddUnion;
                        break;
                    case "SetOperatorUnionAll":
                        barItem = Instance.barButtonItemAddUnionAll;
                        break;
                    case "SetOperatorUnionDistinct":
                        barItem = Instance.barButtonItemAddUnionDistinct;
                        break;
                    case "SetOperatorExcept":
                        barItem = Instance.barButtonItemAddExcept;
                        break;
                    case "SetOperatorExceptAll":
                        barItem = Instance.barButtonItemAddExceptAll;
                        break;
                    case "SetOperatorIntersect":
                        barItem = Instance.barButtonItemAddIntersect;
                        break;
                    case "SetOperatorIntersectAll":
                        barItem = Instance.barButtonItemAddIntersectAll;
                        break;

                    case "SetOperatorMinus":
                        barItem = Instance.barButtonItemAddMinus;
                        break;
                }
            }
            return barItem;
        }

        public static ActionBarAddSetOperation Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// Goes through the static instance. Because the constructor is private and the factory
        /// builds one object, this and instance are the same. Setting the value also refreshes the
        /// glyph, for example ExceptAll switches to image 616.
        /// </summary>
        public SetOperatorEnum SetOperator
        {
            get
            {
                return instance.setOperator;
            }
            set
            {
                instance.setOperator = value;
                SetGlyph(instance.setOperator);

            }
        }

        /// <summary>
        /// A sub-item listing the same operator buttons, for use where a nested menu fits better
        /// than the drop-down.
        /// </summary>
        public BarItem SubMenu
        {
            get
            {
                return instance.barSubItem;
            }
        }



        #region IActionControl Members

        /// <summary>
        /// Returns the entry given to the constructor, which is the one from the first factory
        /// call.
        /// </summary>
        public UIActionEntry GetUIActionEntry() 
        {
            return entry;
        }

        #endregion
   
    }
}
