using System.Collections.Generic;

namespace Quest.Toad.Communication
{
	/// <summary>The services the hosted communication services hand their work to, one of each kind.</summary>
	public static class ToadServiceManager
	{
		private static readonly Dictionary<System.Type, object> services = new Dictionary<System.Type, object>();

		public static T GetService<T>() where T : class, new()
		{
			lock (services)
			{
				object service;
				if (!services.TryGetValue(typeof(T), out service))
					services[typeof(T)] = service = new T();
				return (T)service;
			}
		}
	}
}
