/*
 * Wraps one start-up action with a priority and a label so a loader can order the steps and run
 * them.
 */
using System.Threading;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace Quest.Toad.Loading
{
	public class InitStep : IInitStep
	{
		private readonly InitPriority priority;
		private readonly ThreadStart initDelegate;
		private readonly string description;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public InitStep(InitPriority priority, ThreadStart initDelegate) {
			this.priority = priority;
			this.initDelegate = initDelegate;
			// The label falls back to the name of the type that declares the delegate's target
			// method.
			this.description = initDelegate.Method.DeclaringType.Name;
		}

		/// <summary>
		/// Constructor with description string.
		/// </summary>
		public InitStep(InitPriority priority, ThreadStart initDelegate, string description) {
			this.priority = priority;
			this.initDelegate = initDelegate;
			this.description = description;
		}

		public InitPriority Priority { get { return this.priority; } }

		/// <summary>
		/// Runs the delegate synchronously on the calling thread, and any exception it throws
		/// reaches the caller.
		/// </summary>
		public void PerformStep() {
			this.initDelegate();
		}

		public string Description { get { return this.description; } }
	}
}
