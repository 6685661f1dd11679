using System.Collections.Generic;

namespace Quest.Toad.Doe
{
	/// <summary>
	/// The statements of a script, one per object change to announce once it ran.
	/// </summary>
	public class NotificationInfoCollection : List<NotificationInfo>
	{
	}
}
