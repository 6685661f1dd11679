/*
 * Toggles the main form between normal and full-screen mode, keeping the saved state in static
 * fields from one call to the next. Entering full screen records and hides every action toolbar
 * and every bar except the status and menu bars, copies the items of bars that were visible into a
 * sub-item shown only while customizing, and makes the window borderless and maximized. Leaving
 * restores the recorded visibility, clears the records, removes the extra toggle-button links and
 * brings back the border and the saved window state. Leaving only restores what an earlier
 * entering call recorded. The event-handler overload stores the clicked button before toggling.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraBars;
using Quest.Toad.ActionManagement;
using Quest.Toad.Util;
using Quest.Toad.Util.Iterators;


namespace Quest.Toad.Gui
{
    public static class ToadBarDockControlHelper
    {
        private static readonly Dictionary<ActionToolbar, ActionToolbar.Visibility> originalActionVisibility =
             new Dictionary<ActionToolbar, ActionToolbar.Visibility>();
        private static readonly Dictionary<Bar, bool> originalVisibility = new Dictionary<Bar, bool>();
        /// <summary>
        /// Set only when entering full screen. The exit branch and the later Maximized check both
        /// read it.
        /// </summary>
        private static FormWindowState originalState;

        private static BarButtonItem toggleButton;
        private static BarSubItem toggleSubButton;

        public static void ToggleBars(bool suspendLayout)
        {
            if (suspendLayout)
            {
                Global.SuspendLayout(Global.MainForm);
            }
            // The flag is flipped first, so every later branch sees the mode being switched to.
            Global.FullScreen = !Global.FullScreen;
            Global.MainForm.BarManager.BeginUpdate();
            if (Global.FullScreen)
            {
                foreach (ActionToolbar actionToolbar in ActionManager.Toolbars)
                {
                    originalActionVisibility[actionToolbar] = actionToolbar.Visible;
                    actionToolbar.Visible = ActionToolbar.Visibility.Hide;
                }
                // With no stored toggle button (for example, the flag overload called directly),
                // the menu bar is not changed.
                if (toggleButton != null)
                {
                    toggleButton.ButtonStyle = BarButtonStyle.DropDown;
                    toggleButton.Down = true;
                    foreach (BarItemLink item in toggleButton.Links)
                    {
                        item.ImageIndex = -1;
                    }
                    BarItemLink previousLink = null;
                    // Here previousLink is the link visited just before the current one. The
                    // button is inserted ahead of it at the first link that is not right-aligned.
                    // If that is the first link visited, the button is appended instead.
                    foreach (BarItemLink barItemLink in new IterReverse(Global.MainForm.MenuBar.ItemLinks))
                    {
                        if (barItemLink.Alignment != BarItemLinkAlignment.Right)
                        {
                            BarItemLink addedLink;
                            if (previousLink != null)
                            {
                                addedLink = Global.MainForm.MenuBar.InsertItem(previousLink, toggleButton);
                            }
                            else
                            {
                                addedLink = Global.MainForm.MenuBar.AddItem(toggleButton);
                            }
                            // This CaptionGlyph style is what lets the exit branch tell the added
                            // link apart from the button's other links.
                            addedLink.UserPaintStyle = BarItemPaintStyle.CaptionGlyph;
                            if (toggleSubButton != null)
                            {
                                // Any sub-item left from an earlier entry is disposed, so only one
                                // exists.
                                toggleSubButton.Dispose();
                                toggleSubButton = null;
                            }
                            toggleSubButton = new BarSubItem(toggleButton.Manager, Global.GetString(typeof(ToadBarDockControlHelper), "Fullscreen Items"));
                            toggleSubButton.Visibility = BarItemVisibility.OnlyInCustomizing;
                            Global.MainForm.MenuBar.InsertItem(addedLink, toggleSubButton);
                            break;
                        }
                        previousLink = barItemLink;
                    }
                }
            }
            else
            {
                if (toggleButton != null)
                {
                    toggleButton.Down = false;
                    if (toggleSubButton != null)
                    {
                        toggleSubButton.Dispose();
                        toggleSubButton = null;
                    }
                }
            }

            foreach (Bar bar in Global.MainForm.BarManager.Bars)
            {
                if (Global.FullScreen)
                {
                    if ((bar != Global.MainForm.StatusBar) && (bar != Global.MainForm.MenuBar))
                    {
                        originalVisibility[bar] = bar.Visible;
                        // Items are collected only from bars that were visible when full screen
                        // began.
                        if (bar.Visible && toggleSubButton != null)
                        {
                            foreach (BarItemLink barItemLink in bar.ItemLinks)
                            {
                                toggleSubButton.ItemLinks.Add(barItemLink.Item);
                            }
                        }
                        bar.Visible = false;
                    }
                }
                else
                {
                    // Bars that were not recorded on entry keep their current visibility.
                    if (originalVisibility.ContainsKey(bar))
                    {
                        bar.Visible = originalVisibility[bar];
                    }
                }
            }
            if (!Global.FullScreen)
            {
                foreach (ActionToolbar actionToolbar in ActionManager.Toolbars)
                {
                    if (originalActionVisibility.ContainsKey(actionToolbar))
                    {
                        actionToolbar.Visible = originalActionVisibility[actionToolbar];
                        // Each restored toolbar's visibility is then updated for the active
                        // document.
                        actionToolbar.UpdateToolbarVisibility(Global.MainForm.ActiveDocument);
                    }
                }
                // Clearing the records means the next entry starts from fresh state.
                originalVisibility.Clear();
                originalActionVisibility.Clear();
                if (toggleButton != null)
                {
                    foreach (BarItemLink barItemLink in new IterIsolate(toggleButton.Links))
                    {
                        // Links painted CaptionGlyph are removed. Every other link gets ImageIndex
                        // 657 again in place of the -1 set on entry.
                        if (barItemLink.UserPaintStyle == BarItemPaintStyle.CaptionGlyph)
                        {
                            toggleButton.Links.Remove(barItemLink);
                        }
                        else
                        {
                            barItemLink.ImageIndex = 657;
                        }
                    }
                }
            }
            Global.MainForm.FormBorderStyle = Global.FullScreen ? FormBorderStyle.None : FormBorderStyle.Sizable;
            if (Global.FullScreen)
            {
                originalState = Global.MainForm.WindowState;
                Global.MainForm.WindowState = FormWindowState.Maximized;
            }
            else
            {
                Global.MainForm.WindowState = originalState;
            }
            Global.MainForm.BarManager.EndUpdate();
            // Whenever the saved state is Maximized, the window goes through Minimized and back to
            // Maximized after the bar update ends. This happens on both entering and leaving.
            if(originalState == FormWindowState.Maximized)
            {
                Global.MainForm.WindowState = FormWindowState.Minimized;
                Global.MainForm.WindowState = FormWindowState.Maximized;
            }
            if (suspendLayout)
            {
                Global.ResumeLayout(Global.MainForm);
            }
        }


        public static void ToggleBars(object sender, ItemClickEventArgs args)
        {
            if (args != null)
            {
                // If args is null, the button stored by an earlier call is kept.
                toggleButton = args.Item as BarButtonItem;
            }
            ToggleBars(true);
        }
    }
}
