/*
 * Event-argument types that carry analysis data outward: the created equations, one equation with
 * its X range before non-linear regression, and correlation results.
 */
using System;

namespace LorleFen.Ppcm
{
	#region EventArgs

	internal class AnalyzeDataEquationsCreatedEventArgs : EventArgs
	{
		public IPpcmEquation [ ] EquationArray;
	}

	internal class AnalyzeDataBeforeNlrExecuteEventArgs : EventArgs
	{
		public IPpcmEquation PpcmEquation;
		public double MinX;
		public double MaxX;
	}

	internal class AnalyzeDataCorrelationCalculatedEventArgs : EventArgs
	{
		public double CorrelationCoefficient;
		public double ProbabilityOfCorrelation;
	}
	#endregion
}
