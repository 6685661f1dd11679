using ActiproSoftware.SyntaxEditor.Addons.Dynamic;
using ActiproSoftware.SyntaxEditor;

namespace Quest.Compare.General.UI
{
    /// <summary>
    /// Base outlining parsing class used by synbase and seqbase.
    /// Creation date: Nov'23'2010.
    /// </summary>
    public class BaseSemanticDefaultParser : DynamicOutliningSyntaxLanguage
    {
        public BaseSemanticDefaultParser()
            : base()
        {
        }

        /// <summary>
        /// Performs no outlining action for any token, so documents using this language get no
        /// outlining nodes.
        /// </summary>
        public override void GetTokenOutliningAction(
            TokenStream tokenStream,
            ref string outliningKey,
            ref OutliningNodeAction tokenAction)
        {
        }
    }
}
