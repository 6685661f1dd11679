/*
 * Provides one hidden menu of diagnostic tools, shown only when a per-user registry flag is on.
 * The static constructor reads that flag once. RegisterAction keeps tools in a static list sorted
 * by caption, and only does so while the flag is on. CreateControl returns the one shared menu
 * item. Each time the menu asks for its data, the old buttons are removed and rebuilt from the
 * list. InitCoreItems adds the built-in garbage collection and explorer test entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraBars;
using Microsoft.Win32;
using Quest.Toad.ActionManagement;
using Quest.Toad.Tests.ExplorerDoe;

namespace Quest.Toad.Util.Internal
{
    /// <summary>
    /// Test tool can be used to add some hidden tools to Toad's menu,
    /// that helps to test Toad features or to do some automation on it.
    /// 
    /// To enable tests, please run REG file with needed values
    /// </summary>
    public sealed class InternalToolsSubItem : BarSubItem, IActionControl
    {
        /// <summary>
        /// Read once per process, so a change in the registry only takes effect after a restart.
        /// </summary>
        private static readonly bool InternalToolsEnabled;

        private static InternalToolsSubItem _instance = null;

        private static readonly List<InternalTool> IternalTools = new List<InternalTool>();

        private readonly UIActionEntry _entry;

        #region Registration
        static InternalToolsSubItem()
        {
            try
            {
                var rk = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\LorleFen\Toad\IntenalActions");
                // A missing key gives false, and any exception, such as a value that cannot be
                // converted, is caught and also gives false.
                InternalToolsEnabled = rk != null && Convert.ToBoolean(rk.GetValue("Enabled"));
            }
            catch
            {
                InternalToolsEnabled = false;
            }
        }

        public static DevExpress.XtraBars.BarSubItem CreateControl(UIActionEntry entry, BarManager manager)
        {
            // Later calls return the first instance and ignore their entry and manager arguments,
            // so every caller shares one menu item.
            if (_instance == null)
            {
                _instance = new InternalToolsSubItem(entry, manager);
                if (!InternalToolsEnabled)
                {
                    _instance.Visibility = BarItemVisibility.Never;
                }
            }
            return _instance;
        }
        #endregion

        #region Core tools

        internal static void InitCoreItems()
        {
            RegisterAction(GarbageCollector.Collect, "Collect garbage", 792);
            RegisterAction(AutoTester.RunTests, "Run explorer auto tests", 249);
        }
        #endregion

        /// <summary>
        /// Registers a tool
        /// </summary>
        public static void RegisterAction(Action action, string caption, int? imageIndex)
        {
            // When the flag is off, registrations are dropped rather than deferred, so the list
            // stays empty.
            if (InternalToolsEnabled)
            {
                IternalTools.Add(new InternalTool { Action = action, Caption = caption, ImageIndex = imageIndex });

                // Re-sorting after each add keeps captions in ordinal order; duplicate captions
                // are both kept and appear next to each other.
                IternalTools.Sort((t1, t2) => String.CompareOrdinal(t1.Caption, t2.Caption));
            }
        }

        internal InternalToolsSubItem(UIActionEntry entry, BarManager manager)
            : base(manager, entry.InvocationPoint.Action.Caption)
        {
            this._entry = entry;
            PaintStyle = BarItemPaintStyle.CaptionInMenu;
        }

        protected override void OnGetItemData()
        {
            Populate();
        }

        private void Populate()
        {
            // ToArray copies the links first, so the collection is not enumerated while items are
            // being removed; this clearing keeps buttons from piling up on each opening.
            foreach (var linkToRemove in this.ItemLinks.Cast<BarItemLink>().ToArray())
            {
                Manager.Items.Remove(linkToRemove.Item);
                linkToRemove.Dispose();
            }

            //Populate
            for (int i = 0; i < IternalTools.Count; ++i)
            {
                // Copying to a local gives each click handler its own tool rather than the shared
                // loop index.
                InternalTool tool = IternalTools[i];
                BarButtonItem item = new BarButtonItem(Manager, tool.Caption);
                // A new GUID each time keeps item names unique across repeated rebuilds.
                item.Name = String.Format("internalTool_{0}", Guid.NewGuid());
                item.Tag = tool.Action;
                item.ImageIndex = tool.ImageIndex ?? -1;
                item.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                item.ItemClick += (s, e) => tool.Action();
                item.Visibility = BarItemVisibility.OnlyInRuntime;
                AddItem(item);
            }
        }

        public override BarItemVisibility Visibility
        {
            get
            {
                // Overriding the getter keeps the menu hidden when the flag is off, whatever value
                // a caller sets.
                if (!InternalToolsEnabled)
                {
                    return BarItemVisibility.Never;
                }

                return base.Visibility;
            }
            set
            {
                base.Visibility = value;
            }
        }

        public UIActionEntry GetUIActionEntry()
        {
            return _entry;
        }

        class InternalTool
        {
            public Action Action;
            public string Caption;
            public int? ImageIndex;
        }
    }
}
