using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Quest.Toad.Notification;
using Quest.Toad.Plugin;

namespace Quest.Toad.Loading
{
	/// <summary>
	/// Runs the initialization of each loaded assembly: the classes named by its
	/// [assembly: ToadInit(...)] attributes give their steps, which run by priority - at once,
	/// then the SQL definitions, then the options; the OnIdle steps run on the UI thread when it
	/// is first idle.
	/// </summary>
	public static class AssemblyInit
	{
		private static readonly object sqlLock = new object();
		private static readonly List<IInitStep> idleSteps = new List<IInitStep>();
		private static int pendingSql;
		private static bool idleHooked;
		private static Thread sqlThread;

		/// <summary>
		/// Initializes the assembly; false when one of its steps failed (the failure is reported).
		/// </summary>
		public static bool AddAssembly(Assembly assembly)
		{
			List<IInitStep> steps = new List<IInitStep>();
			foreach (ToadInitAttribute attribute in assembly.GetCustomAttributes(typeof(ToadInitAttribute), false))
			{
				IAssemblyInit init = attribute.GetInitializationClass(assembly);
				InitSteps initSteps = init.GetInitializationSteps;
				if (initSteps != null)
					steps.AddRange(initSteps);
			}
			if (steps.Count == 0)
				return true;

			// A stable sort keeps the order of the steps of one priority.
			List<IInitStep> ordered = new List<IInitStep>();
			foreach (InitPriority priority in new InitPriority[] { InitPriority.Immediately, InitPriority.Sql, InitPriority.Options })
				ordered.AddRange(steps.FindAll(s => s.Priority == priority));

			bool ok = true;
			int sql = ordered.FindAll(s => s.Priority == InitPriority.Sql).Count;
			Interlocked.Add(ref pendingSql, sql);
			foreach (IInitStep step in ordered)
			{
				if (step.Priority == InitPriority.Sql)
				{
					lock (sqlLock)
					{
						sqlThread = Thread.CurrentThread;
						ok &= Perform(step);
						sqlThread = null;
						Interlocked.Decrement(ref pendingSql);
						Monitor.PulseAll(sqlLock);
					}
				}
				else
					ok &= Perform(step);
			}

			List<IInitStep> idle = steps.FindAll(s => s.Priority == InitPriority.OnIdle);
			if (idle.Count > 0)
			{
				lock (idleSteps)
				{
					idleSteps.AddRange(idle);
					if (!idleHooked)
					{
						idleHooked = true;
						Application.Idle += new EventHandler(Application_Idle);
					}
				}
			}
			return ok;
		}

		/// <summary>
		/// Waits until the SQL definitions of the assemblies being initialized are registered.
		/// </summary>
		public static void WaitForSql()
		{
			if (sqlThread == Thread.CurrentThread)
				return;
			lock (sqlLock)
			{
				while (Thread.VolatileRead(ref pendingSql) > 0 && sqlThread != Thread.CurrentThread)
					Monitor.Wait(sqlLock, 100);
			}
		}

		private static bool Perform(IInitStep step)
		{
			try
			{
				step.PerformStep();
				return true;
			}
			catch (Exception ex)
			{
				NotificationManager.Exception(null, new Exceptions.BaseException(String.Format("Initialization step {0} failed", step.Description), ex));
				return false;
			}
		}

		private static void Application_Idle(object sender, EventArgs e)
		{
			IInitStep[] steps;
			lock (idleSteps)
			{
				steps = idleSteps.ToArray();
				idleSteps.Clear();
				idleHooked = false;
				Application.Idle -= new EventHandler(Application_Idle);
			}
			foreach (IInitStep step in steps)
				Perform(step);
		}
	}
}
