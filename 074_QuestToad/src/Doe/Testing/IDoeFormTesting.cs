/*
 * Contract for a form under test: it exposes its Trl, action type and test controller, builds a
 * script through a callback, and can be closed.
 */
using Quest.Toad.Doe.Components;
using Quest.Toad.Processing.Callbacks;
using Quest.Toad.Trl;
using Quest.Toad.Gui;

namespace Quest.Toad.Doe.Testing
{
    public interface IDoeFormTesting : IConnectionControl
    {
        ITrl Trl { get; }
        EnumActionType ActionType { get; }
        bool GenerateScriptInUIThread { get; }

        ScriptInfo GenerateScript(ICallBack callback);

        IDoeTestController TestController { get; }

        ITrl GetObjectTrl();
        void Close();
    }

}
