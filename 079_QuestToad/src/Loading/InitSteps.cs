using System.Collections.Generic;

namespace Quest.Toad.Loading
{
	/// <summary>
	/// Allows use short inline initialization for steps collection in EnvironmentInitializer.
	/// You can add steps with overloaded Add method or create collection constructor passing
	/// array of steps as parameter
	/// </summary>
	public class InitSteps: List<IInitStep>
	{
		/// <summary>
		/// Creates new instance of the InitSteps class.
		/// </summary>
		public InitSteps()
		{
		}
		/// <summary>
		/// Creates new instance of the InitSteps class and initializes it by a given array of the IInitStep.
		/// </summary>
		/// <param name="steps">
		/// An array if IInitStep.
		/// </param>
		public InitSteps(params IInitStep[] steps)
		{
			// Steps keep the given order. Calling with no arguments yields an empty list; an
			// explicit null array makes AddRange throw.
			AddRange(steps);
		}
	}
}
