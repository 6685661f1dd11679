using System.Collections.Generic;
using LorleFen.Shared.Common;

namespace LorleFen.Ppcm
{
	/// <summary>
	/// Shared base for all equation forms. The coefficient list is fixed in length at construction,
	/// and derived classes reach each coefficient by a fixed index.
	/// </summary>
	internal abstract class PpcmEquationBase : IPpcmEquation
	{
		#region Class Fields

		List <PpcmEquationCoefficient> coefficients = null;
		bool canModelData = false;
		double goodnessOfFit = 0;
		string dataFitError = null;

		#endregion

		#region Constructors and Destructor

		/// <summary>
		/// Creates coefficientCount coefficients, each starting at value 0 and std error 0. A count
		/// of 0 leaves the list empty, so any GetCoefficient call would then throw.
		/// </summary>
		public PpcmEquationBase (int coefficientCount)
		{
			this.coefficients = new List<PpcmEquationCoefficient>();
			for (int index = 0 ; index < coefficientCount ; index++)
			{
				this.coefficients.Add (new PpcmEquationCoefficient());
			}
		}

		#endregion

		#region Public Methods

		// Overridden. See interface.
		public override string ToString()
		{
			// Gives the formula at five decimal places, then on a new line the object's property
			// values as read through QReflector.
			return ((IPpcmEquation)this).ToString(5) + "\r\n" + QReflector.GetPropertyValuesOfObject (this, true);
		}

		// Overridden. See interface.
		public abstract double CalculateY ( double x );

		// Overridden. See interface.
		public abstract double [] CalculateY ( double [] x );

		// Overridden. See interface.
		public abstract double[] CalculateX ( double y );

		// Overridden. See interface.
		public abstract string ToString ( int decimalPrecision );

		// Overridden. See interface.
		public bool IsLinear()
		{
			// Classification is by implemented interface, so these checks stay correct without any
			// override.
			return this is IPpcmLinearEquation;
		}

		// Overridden. See interface.
		public bool IsExponential()
		{
			return this is IPpcmExponentialEquation;
		}

		// Overridden. See interface.
		public bool IsLogarithmic()
		{
			return this is IPpcmLogarithmicEquation;
		}

		#endregion

		#region Public Properties

		// Overridden. See interface.
		public bool CanModelData
		{
			get { return this.canModelData; }
			set { this.canModelData = value; }
		}

		// Overridden. See interface.
		public double GoodnessOfFit
		{
			get { return this.goodnessOfFit; }
			set { this.goodnessOfFit = value; }
		}

		// Overridden. See interface.
		public int CoefficientCount
		{
			get { return this.coefficients.Count; }
		}

		// Overridden. See interface.
		public string DataFitError
		{
			get { return this.dataFitError; }
			set { this.dataFitError = value; }
		}

		// Overridden. See interface.
		public IPpcmEquationCoefficient GetCoefficient ( int index )
		{
			// No range check here; an index outside 0..CoefficientCount-1 throws from the list.
			return this.coefficients [index];
		}

		// Overridden. See interface.
		public abstract string InternalName { get; }

		#endregion

		// Overridden. See interface.
		public abstract PpcmAnalysisEquationShape GetEquationShape();

	}
}
