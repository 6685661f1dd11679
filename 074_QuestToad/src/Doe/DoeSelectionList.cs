using System;

namespace Quest.Toad.Doe
{
	public class DoeSelectionList
	{
	}
}
