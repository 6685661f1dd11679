using System;

namespace Quest.Toad.ServiceManager
{
	public class Service
	{
	}
}
