using System;

namespace Quest.Elevation
{
	/// <summary>
	/// Runs the operations that need administrator rights (registering file associations and
	/// link schemes). The process itself carries them out: no separate elevated process is
	/// started, so they run with the rights the user has.
	/// </summary>
	public static class Elevation
	{
		private static int idleTimeout;

		/// <summary>Seconds an elevated helper would stay alive between operations.</summary>
		public static int IdleTimeout
		{
			get { return idleTimeout; }
			set { idleTimeout = value; }
		}

		/// <summary>Runs the operation with the given arguments; its exceptions pass through.</summary>
		public static object Elevate(Delegate operation, object[] args)
		{
			try
			{
				return operation.DynamicInvoke(args);
			}
			catch (System.Reflection.TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}
}
