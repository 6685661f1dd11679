using System;

namespace Quest.Toad.DatabaseBrowser.Tabs.ObjectList
{
	public class ObjectListDefinition
	{
	}
}
