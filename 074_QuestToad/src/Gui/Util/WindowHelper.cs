/*
 * Changes native features of WPF windows through Win32 calls: it sets the owner through a
 * non-public property, edits the style bits and removes entries from the system menu. Each helper
 * gets the native handle from WindowInteropHelper, and a failed Win32 call becomes a
 * Win32Exception carrying the last error code. The menu helpers share WithSystemMenu, which
 * fetches the menu handle and passes it to the given action.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Quest.Toad.Util;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Reflection;

namespace Quest.Toad.Gui.Util
{
    public static class WindowHelper
    {
        // NOTE: Window.Owner does not work for first run.
        public static void SetOwnerHandle(Window win, IntPtr intPtrOwner)
        {
            // Reflection finds the non-public OwnerHandle property declared on Window itself,
            // typed IntPtr and taking no index parameters, and writes the raw owner handle into
            // it.
            PropertyInfo propInfo = typeof(Window).GetProperty(
                    "OwnerHandle",
                    BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.NonPublic,
                    null,
                    typeof(IntPtr),
                    new Type[] { },
                    null);

            propInfo.SetValue(win, intPtrOwner, null);
        }

        public static int AlterWindowStyle(Window win, ShellApi.WindowStyle orFlags, ShellApi.WindowStyle andNotFlags)
        {
            WindowInteropHelper helper = new WindowInteropHelper(win);

            // Reads the GWL_STYLE value; a result of zero is taken as a failed read.
            int extendedStyle = (int)ShellApi.GetWindowLong(helper.Handle, ShellApi.GWL_STYLE);

            if (extendedStyle == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to get window style");
            }

            // The new style is the old one with orFlags set and then andNotFlags cleared, so a
            // flag passed in both ends up cleared. SetWindowLong returns the previous style, and
            // zero is taken as failure. The style read before the change is what this method
            // returns.
            int ret = (int)ShellApi.SetWindowLong(helper.Handle, ShellApi.GWL_STYLE, (extendedStyle | (int)orFlags) & ~((int)andNotFlags));
            if (ret == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to set window style");
            }

            return extendedStyle;
        }

        public static int DisableMaximizeButton(Window win)
        {
            return AlterWindowStyle(win, 0, ShellApi.WindowStyle.WS_MAXIMIZEBOX);
        }

        public static int DisableMinimizeButton(Window win)
        {
            return AlterWindowStyle(win, 0, ShellApi.WindowStyle.WS_MINIMIZEBOX);
        }

        public static void WithSystemMenu(Window win, Action<IntPtr> action)
        {
            WindowInteropHelper helper = new WindowInteropHelper(win);
            
            // Passing false asks for the current system menu handle rather than resetting the menu
            // to its default.
            IntPtr hMenu = ShellApi.GetSystemMenu(helper.Handle, false);
            if (hMenu == IntPtr.Zero)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to get system menu");
            }

            action(hMenu);
        }

        public static void RemoveMenuItem(Window win, ShellApi.MenuCommand command)
        {
            WithSystemMenu(win, 
                (hMenu) => 
                    {
                        // The command value is read as a menu command ID, not as a position.
                        if (ShellApi.RemoveMenu(hMenu, (uint)command, (uint)ShellApi.MenuItemFlags.MF_BYCOMMAND) == 0)
                        {
                            throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to remove menu item");
                        }
                    }
                );
        }

        public static bool RemoveTrailingSeparator(Window win)
        {
            bool removed = false;
            // The lambda stores the result in a captured local, because WithSystemMenu returns
            // nothing.
            WithSystemMenu(win, (hMenu) => removed = RemoveTrailingSeparator(hMenu));
            
            return removed;
        }

        public static bool RemoveTrailingSeparator(IntPtr hMenu)
        {
            int itemCount = ShellApi.GetMenuItemCount(hMenu);
            if (itemCount < 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to get menu item count");
            }

            if (itemCount == 0)
            {
                // Empty menu, nothing to remove
                return false;
            }

            uint lastItemPos = (uint)(itemCount - 1);

            ShellApi.MenuItemInfo lastMenuItemInfo = new ShellApi.MenuItemInfo();
            // cbSize must hold the struct size, and the mask asks only for the item type, so only
            // fType is filled in.
            lastMenuItemInfo.cbSize = (uint)Marshal.SizeOf(typeof(ShellApi.MenuItemInfo));
            lastMenuItemInfo.fMask = (uint)ShellApi.MenuItemInfoMask.MIIM_FTYPE;
            // The true argument makes lastItemPos a position, which matches the MF_BYPOSITION
            // removal below.
            if (ShellApi.GetMenuItemInfo(hMenu, lastItemPos, true, ref lastMenuItemInfo) == 0)
            {
                throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to get menu item info");
            }

            // Only the last item is checked, so a separator that sits before other items is left
            // in place; e.g. with five items, position 4 is examined.
            if (lastMenuItemInfo.fType == (uint)ShellApi.MenuItemType.MFT_SEPARATOR)
            {
                if (ShellApi.RemoveMenu(hMenu, lastItemPos, (uint)ShellApi.MenuItemFlags.MF_BYPOSITION) == 0)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error(), "Failed to remove menu item");
                }

                return true;
            }
            else
            {
                // No separator
                return false;
            }
        }
    }

}
