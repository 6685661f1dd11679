// Stand-in for Actipro WinUICore: key bindings of commands.
using System.Collections.Generic;
using System.Windows.Forms;

namespace ActiproSoftware.WinUICore.Input
{
    public class KeyBinding
    {
        public KeyBinding(Keys modifiers, Keys key)
        {
            Modifiers = modifiers;
            Key = key;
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
