using Quest.Toad.Controls;

namespace Quest.Toad.Doe.Testing
{
	public class DoeTestOptionsEditor : BaseUserControl
	{
	}
}
