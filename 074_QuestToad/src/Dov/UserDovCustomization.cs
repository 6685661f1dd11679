using System;

namespace Quest.Toad.Dov
{
	public class UserDovCustomization
	{
	}
}
