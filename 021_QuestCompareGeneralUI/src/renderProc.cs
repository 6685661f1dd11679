using ActiproSoftware.SyntaxEditor;
using Quest.Compare.General.UI;
using Quest.Compare.Schema.Common.PlInterfaces;

namespace Quest.Compare.General.UI
{
}
