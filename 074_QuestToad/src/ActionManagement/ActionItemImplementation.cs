/*
 * Turns an ActionItem description into a DevExpress BarItem attached to a BarManager. Each
 * CreateItem method builds an ActionItem of one fixed type from a UIActionEntry's action caption,
 * image index and invocation-point width, then hands it to Implement, which picks the BarItem
 * class by item type. GetInvocationDelegateFromType maps a short type string to the full name of
 * one of those CreateItem methods. InvokeIdle calls a given method with the ActionItem wrapped by
 * a bar item that Implement created.
 */
using System;
using Quest.Toad.Plugin;
using DevExpress.XtraBars;
using Quest.Toad.Exceptions;
using System.Reflection;
using Quest.Toad.ActionManagement.Item;

namespace Quest.Toad.ActionManagement
{
    public static class ActionItemImplementation
    {
        /// <summary>
        /// Button and Toggle both become ActionButtonItem, and the four edit-like types share
        /// ActionEditItem. Any other type leaves barItem null and throws BaseException naming the
        /// type. When an entry is given, the ActionItem is renamed to the action's ID after the bar
        /// item has been constructed; with a null entry the existing name is kept.
        /// </summary>
        public static BarItem Implement(ActionItem item, UIActionEntry entry, BarManager manager)
        {
            BarItem barItem;
            switch (item.ItemType)
            { 
                case ActionItemTypeEnum.Button:
                    barItem = new ActionButtonItem(item, entry);
                    break;
                case ActionItemTypeEnum.Text:
                    barItem = new ActionStaticItem(item, entry);
                    break;
                case ActionItemTypeEnum.Edit:
                case ActionItemTypeEnum.Check:
                case ActionItemTypeEnum.ComboBox:
                case ActionItemTypeEnum.ComboBoxEdit:
                    barItem = new ActionEditItem(item, entry);
                    break;
                case ActionItemTypeEnum.Toggle:
                    barItem = new ActionButtonItem(item, entry);
                    break;
                default:
                        barItem = null;
                        break;
            }
            if (barItem == null)
                throw new BaseException(string.Format("Invalid item type {0}", item.ItemType));
            // The manager is assigned even when null, which is what the shorter Implement
            // overloads pass.
            barItem.Manager = manager;
            if (entry != null)
                item.Name = entry.InvocationPoint.Action.ActionID;
            return barItem;
        }

        /// <summary>
        /// Width is copied only when the invocation point gives a positive value, so zero or a
        /// negative width keeps the ActionItem's own width. The other CreateItem methods follow the
        /// same pattern with a different item type.
        /// </summary>
        public static BarItem CreateItemButton(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.Button, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        public static BarItem CreateItemCheck(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.Check, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        public static BarItem CreateItemCombo(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.ComboBox, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        public static BarItem CreateItemComboEdit(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.ComboBoxEdit, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        public static BarItem CreateItemEdit(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.Edit, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        public static BarItem CreateItemText(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.Text, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        public static BarItem CreateItemToggle(UIActionEntry entry, BarManager manager)
        {
            ActionItem item = new ActionItem(ActionItemTypeEnum.Toggle, entry.InvocationPoint.Action.ImageIndex, entry.InvocationPoint.Action.Caption);
            if (entry.InvocationPoint.Width > 0)
                item.Width = entry.InvocationPoint.Width;
            return Implement(item, entry, manager);
        }

        /// <summary>
        /// Returns the full name of the matching CreateItem method; for example "Combo" gives
        /// "Quest.Toad.ActionManagement.ActionItemImplementation.CreateItemCombo". Only the six
        /// listed strings match, so any other value returns null, including "Button".
        /// </summary>
        internal static string GetInvocationDelegateFromType(string type)
        {
            switch (type)
            { 
                case "Check":
                case "Combo":
                case "ComboEdit":
                case "Edit":
                case "Text":
                case "Toggle":
                return "Quest.Toad.ActionManagement.ActionItemImplementation.CreateItem" + type;
            }
            return null;
        }

        public static BarItem Implement(ActionItem item, BarManager manager)
        {
            return Implement(item, null,manager);
        }

        public static BarItem Implement(ActionItem item)
        {
            return Implement(item, null, null);
        }

        /// <summary>
        /// Bar items that do not implement IActionItemImplementation are ignored. Otherwise the
        /// method is invoked through the action's invoker, with the wrapped ActionItem as its
        /// single argument.
        /// </summary>
        public static void InvokeIdle(ActionInvocationPoint point, MethodInfo methodInfo, BarItem item)
        {
            IActionItemImplementation impl = item as IActionItemImplementation;
            if (impl != null)
                point.Action.Invoker.InvokeDirect(methodInfo, new object[] { impl.Item });
        }
    }
}
