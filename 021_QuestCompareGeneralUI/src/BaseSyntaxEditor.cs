/*
 * Subclasses the Actipro SyntaxEditor without adding any behaviour of its own.
 */
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
    public class BaseSyntaxEditor : SyntaxEditor
    {
        public BaseSyntaxEditor()
            : base()
        {

        }
    }
}
