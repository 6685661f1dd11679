using System;
using System.Collections.Generic;

namespace Quest.Toad.Security
{
	/// <summary>
	/// The security classes a provider offers.
	/// </summary>
	public class SecurityClassCollection : List<SecurityClass>
	{
	}
}
