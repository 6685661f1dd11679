/*
 * Presents the fitter through a caller-facing API. The client registers itself as the fitter's
 * evaluator and forwards CalculatePoint to the evaluator held in its field, so EquationEvaluator
 * can replace that evaluator without rebuilding the fitter. It also supplies default uncertainties
 * and passes settings and results through; CoefficientCount must be set before Execute.
 */
using System;
using System.Runtime.InteropServices;

namespace LorleFen.Ppcm.NonLinearRegression
{
	public class PpcmNlrClient : IPpcmNlrEquationEvaluator
	{
		IPpcmNlrEquationEvaluator equationEvaluator;
		PpcmNlr nlr;

		public PpcmNlrClient(IPpcmNlrEquationEvaluator equationEvaluator)
		{
			this.equationEvaluator = equationEvaluator;

			nlr = new PpcmNlr(this);
		}

		public void Execute(double[] y, double[] x, double[] sig, double[] arrayOfParameterGuesses)
		{
			// Without uncertainties every point gets 0.1, which multiplies chi-square by 100 and
			// so changes how the fixed 0.1 stall threshold in the fitter applies.
			if (sig == null)
			{
				sig = new double[y.Length];
				for(int i = 0; i < sig.Length; i ++)
					sig[i] = 0.1;
			}

			nlr.Execute(y, x, sig, arrayOfParameterGuesses);
		}

		public double GetCoefficient(int index)
		{
			return nlr.Parameters[index];
		}

		public double GetCoefficientOfDetermination()
		{
			return nlr.GetCoefficientOfDetermination();
		}

        public static double GetCoefficientOfDetermination(double[] rawY, double[] modelY)
        {
            return PpcmNlr.GetCoefficientOfDetermination(rawY, modelY);
        }
    

		public IPpcmNlrEquationEvaluator EquationEvaluator
		{
			get {return equationEvaluator;}
			set{equationEvaluator = value;}
		}

		/// <summary>
		/// Returns the fitter's own array, which the next Execute overwrites and a CoefficientCount
		/// change replaces.
		/// </summary>
		public double[] GetCoefficients()
		{
			return nlr.Parameters;
		}

		public int CoefficientCount
		{
			get{return (ushort)nlr.ParameterCount;}
			set{nlr.ParameterCount = value;}
		}

		public int Iterations
		{
			get{return nlr.Iterations;}
		}

		public int IterationLimit
		{
			get{return (ushort)nlr.IterationLimit;}
			set{nlr.IterationLimit = value;}
		}

		public bool GenerateSingularMatrixErrors
		{
			get{return nlr.GenerateSingularMatrixErrors;}
			set{nlr.GenerateSingularMatrixErrors = value;}
		}

		public void CalculatePoint(double x, double[] coefficientValues, out double y, ref double[] yFirstDerivitive)
		{
			equationEvaluator.CalculatePoint(x, coefficientValues, out y, ref yFirstDerivitive);
		}
	}
}

namespace LorleFen.Ppcm.NonLinearRegression
{
	/// <summary>
	/// COM-visible IUnknown interface, so evaluators can be implemented outside .NET;
	/// CalculatePoint must set y and fill yFirstDerivitive with one partial derivative per
	/// coefficient, in coefficient order.
	/// </summary>
	[Guid("F0B1F4AD-6F5E-4eba-98E5-24F9D9C7381E")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible ( true )]
	public interface IPpcmNlrEquationEvaluator
	{
		void CalculatePoint(double x, double[] coefficientValues, out double y, ref double[] yFirstDerivitive);
	}
}
