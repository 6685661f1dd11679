using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using Quest.Toad.Gui;
using Quest.Toad.Util;

namespace Quest.Toad.ActionManagement
{
    /// <summary>
    /// The actions of all modules, read from the *.actions.xml manifests under the plug-in
    /// folder the first time they are needed (or by Init).
    /// </summary>
    public static class ActionManager
    {
        private static ActionHolder holder;
        private static readonly object initLock = new object();

        /// <summary>
        /// (Re)reads the manifests.
        /// </summary>
        public static void Init()
        {
            lock (initLock)
            {
                ActionHolder newHolder = holder ?? new ActionHolder();
                newHolder.Refresh(Global.LazyLoadedPluginDirectory);
                holder = newHolder;
            }
        }

        private static ActionHolder Holder
        {
            get
            {
                if (holder == null)
                    Init();
                return holder;
            }
        }

        /// <summary>The modules, by name.</summary>
        public static Dictionary<string, ActionModule> Modules
        {
            get { return Holder.Modules; }
        }

        public static List<ActionToolbar> Toolbars
        {
            get { return Holder.Toolbars; }
        }

        /// <summary>
        /// The action named "Module.Action"; null when the module or the action is not there.
        /// </summary>
        public static ActionEntry GetActionByName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            int dot = name.IndexOf('.');
            if (dot <= 0)
                return null;
            ActionModule module = Holder.GetModuleByName(name.Substring(0, dot));
            if (module == null)
                return null;
            string actionId = name.Substring(dot + 1);
            foreach (ActionEntry entry in module.GetActions())
            {
                if (entry.ActionID == actionId)
                    return entry;
            }
            return null;
        }

        public static ActionEntry GetActionByGuid(Guid guid)
        {
            return Holder.GetActionByGuid(guid);
        }

        /// <summary>The action that creates the given class (its document or tool window).</summary>
        public static ActionEntry GetActionByType(string typeName)
        {
            return Holder.GetActionByType(typeName);
        }

        public static ActionEntry GetActionByType(Type type)
        {
            return type == null ? null : Holder.GetActionByType(type.FullName);
        }

        public static Bar GetToolbar(ActionLocation location, out int order)
        {
            return Holder.GetToolbar(location, out order);
        }

        /// <summary>The invocation points other modules add to the module; null for an unknown module.</summary>
        public static List<ActionInvocationPoint> GetInvocationPoints(string moduleName)
        {
            ActionModule module = Holder.GetModuleByName(moduleName);
            return module == null ? null : module.GetInvocationPoints();
        }

        public static List<ActionMenu> GetSubMenues(string moduleName)
        {
            ActionModule module = Holder.GetModuleByName(moduleName);
            return module == null ? new List<ActionMenu>() : module.GetSubMenues();
        }

        /// <summary>
        /// Shows or hides the toolbars for the active document.
        /// </summary>
        public static void UpdateToolbarVisibility()
        {
            DocumentForm doc = Global.MainForm != null ? Global.MainForm.ActiveDocument : null;
            foreach (ActionToolbar toolbar in Toolbars)
                toolbar.UpdateToolbarVisibility(doc);
        }
    }
}
