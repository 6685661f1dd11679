using System;

namespace Quest.Toad.Gui.Dialogs
{
    /// <summary>
    /// Type of eventHandler that can be called when validation is needed.
    /// </summary>
    public delegate void LineInputValidateHandler(object sender, LineInputValidateArgs e);
}
