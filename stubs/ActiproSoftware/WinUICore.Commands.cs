// Stand-in for Actipro WinUICore: key bindings of commands.
using System.Collections.Generic;
using System.Windows.Forms;

namespace ActiproSoftware.WinUICore.Input
{
    public enum ModifierKeys
    {
        None,
        Control,
        Shift,
        ControlShift,
        Alt,
        AltShift,
        ControlAlt,
        ControlAltShift
    }

    public class KeyBinding
    {
        public KeyBinding(Keys modifiers, Keys key)
        {
            Modifiers = modifiers;
            Key = key;
        }

        public KeyBinding(ModifierKeys modifiers, Keys key)
            : this((modifiers == ModifierKeys.Control || modifiers == ModifierKeys.ControlShift || modifiers == ModifierKeys.ControlAlt || modifiers == ModifierKeys.ControlAltShift ? Keys.Control : Keys.None)
                | (modifiers == ModifierKeys.Shift || modifiers == ModifierKeys.ControlShift || modifiers == ModifierKeys.AltShift || modifiers == ModifierKeys.ControlAltShift ? Keys.Shift : Keys.None)
                | (modifiers == ModifierKeys.Alt || modifiers == ModifierKeys.AltShift || modifiers == ModifierKeys.ControlAlt || modifiers == ModifierKeys.ControlAltShift ? Keys.Alt : Keys.None), key)
        {
        }

        public Keys Modifiers { get; private set; }
        public Keys Key { get; private set; }
    }
}

namespace ActiproSoftware.WinUICore.Commands
{
    public class CommandLink
    {
        public CommandLink(object command, ActiproSoftware.WinUICore.Input.KeyBinding keyBinding)
        {
            Command = command;
            KeyBinding = keyBinding;
        }

        public object Command { get; set; }
        public ActiproSoftware.WinUICore.Input.KeyBinding KeyBinding { get; set; }
    }

    public class CommandLinkCollection : List<CommandLink>
    {
    }
}
