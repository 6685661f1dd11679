using System;

namespace Quest.Toad.Util
{
	/// <summary>
	/// Marker only: the member may be called from any thread.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
	public sealed class ThreadSafeAttribute : Attribute
	{
	}
}
