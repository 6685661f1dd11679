/*
 * Maps between equation types, internal names and equation objects, and samples an equation over a
 * range. EquationTypeToInternalName is the single type-to-name map: the equation classes return it
 * as InternalName, and CreatePpcmEquationFromInternalName matches against it to rebuild an
 * equation from a name and a coefficient list. CreateEquations builds one fresh, unfitted equation
 * for each flag set in a type mask.
 */
using System;
using System.Collections.Generic;

namespace LorleFen.Ppcm
{
	internal class PpcmEquationHelper : IPpcmEquationHelper
	{
		/// <summary>
		/// See interface.
		/// </summary>
		public void CalculateValues ( IPpcmEquation equation, double minX, double maxX, int count, out double[] xValues, out double[] yValues)
		{
			if (count <= 0)
			{
				throw new ArgumentOutOfRangeException ("The count argument must be greater than 0");
			}

			if (maxX - minX <= 0)
			{
				throw new ArgumentOutOfRangeException ("maxX must be larger than minX");
			}

			xValues = new double [ count ];
			yValues = new double [ count ];
			// Samples count points starting at minX, stepping by (maxX−minX)/count, so maxX itself
			// is never sampled. For example, minX 0, maxX 10 and count 5 give X = 0, 2, 4, 6, 8.
			double interval = (maxX - minX) / count;

			double currentX = minX;
			for (int index = 0 ; index < count; index++)
			{
				xValues [ index ] = currentX;
				yValues [ index ] = equation.CalculateY (currentX);
				currentX += interval;
			}
		}

		/// <summary>
		/// See interface.
		/// </summary>
		public string HelperEquationInternalName(PpcmAnalyzeEquationTypes ppcmAnalyzeEquationType)
		{
			return EquationTypeToInternalName (ppcmAnalyzeEquationType);
		}

		/// <summary>
		/// Any value that is not exactly one of the three types, including combined flags, throws
		/// NotSupportedException.
		/// </summary>
		internal static string EquationTypeToInternalName(PpcmAnalyzeEquationTypes ppcmAnalyzeEquationType)
		{
			switch(ppcmAnalyzeEquationType)
			{
				case PpcmAnalyzeEquationTypes.Exponential : 
					return "PpcmHelper.Exponential";
				case PpcmAnalyzeEquationTypes.Linear : 
					return "PpcmHelper.Linear";
				case PpcmAnalyzeEquationTypes.Logarithmic : 
					return "PpcmHelper.Logarithmic";
				default :
					throw new NotSupportedException ("The PpcmAnalyzeEquationTypes passed is not supported.");
			}
		}

		/// <summary>
		/// See interface.
		/// </summary>
		public IPpcmEquation CreatePpcmEquationFromInternalName(string ppcmEquationInternalName, double[] coefficientValues)
		{
			PpcmEquationBase ppcmEquationBase = null;

			// Names are matched case-insensitively. An unmatched name leaves ppcmEquationBase
			// null, which throws below.
			if(string.Compare (ppcmEquationInternalName, EquationTypeToInternalName (PpcmAnalyzeEquationTypes.Exponential), true) == 0)
			{
				ppcmEquationBase = new PpcmEquationExponential();
			}
			else if(string.Compare (ppcmEquationInternalName, EquationTypeToInternalName (PpcmAnalyzeEquationTypes.Linear), true) == 0)
			{
				ppcmEquationBase = new PpcmEquationLinear();
			}
			else if(string.Compare (ppcmEquationInternalName, EquationTypeToInternalName (PpcmAnalyzeEquationTypes.Logarithmic), true) == 0)
			{
				ppcmEquationBase = new PpcmEquationLogarithmic();
			}

			if ( ppcmEquationBase == null )
			{
				throw new ApplicationException ( string.Format ( "The internal equation name \"{0}\" is not supported." , ppcmEquationInternalName ) );
			}

			if ( coefficientValues == null )
			{
				throw new ApplicationException ( "No coefficient values have been supplied." );
			}

			// The length must equal the full coefficient count: 2 for linear, 4 for exponential
			// and 3 for logarithmic.
			if ( ppcmEquationBase.CoefficientCount != coefficientValues.Length )
			{
				throw new ApplicationException (
					string.Format (
					"The equation with the internal name \"{0}\" requires {1} coefficient values, however {2} coefficient values were supplied."
					, ppcmEquationInternalName
					, ppcmEquationBase.CoefficientCount
					, coefficientValues.Length ) );
			}

			// Values are copied by position into each class's order, so exponential takes A, B, C,
			// D and linear takes intercept then gradient.
			for (int index = 0 ; index < ppcmEquationBase.CoefficientCount ; index++)
			{
				ppcmEquationBase.GetCoefficient (index).Value = coefficientValues [index];
			}

			return ppcmEquationBase;
		}

		protected virtual PpcmAnalysisEquationShape GetEquationShape ( )
		{
			return PpcmAnalysisEquationShape.Unknown;
		}

		/// <summary>
		/// See interface.
		/// </summary>
		IPpcmEquation [ ] IPpcmEquationHelper.CreateEquations(PpcmAnalyzeEquationTypes equationTypes)
		{
			// Each flag is tested separately, so a combined mask yields several equations, always
			// in the order linear, exponential, logarithmic. A mask with none of these flags
			// yields an empty array.
			List<IPpcmEquation> equations = new List<IPpcmEquation>();

			// Add linear if desired
			if ( ( equationTypes & PpcmAnalyzeEquationTypes.Linear ) == PpcmAnalyzeEquationTypes.Linear )
			{
				PpcmEquationLinear equationLinear = new PpcmEquationLinear();
				equations.Add ( equationLinear );
			}

			// Add exponential if desired
			if ( ( equationTypes & PpcmAnalyzeEquationTypes.Exponential ) == PpcmAnalyzeEquationTypes.Exponential )
			{
				PpcmEquationExponential equationExponential = new PpcmEquationExponential();
				equations.Add ( equationExponential );
			}

			// Add logarithmic if desired
			if ( ( equationTypes & PpcmAnalyzeEquationTypes.Logarithmic ) == PpcmAnalyzeEquationTypes.Logarithmic )
			{
				PpcmEquationLogarithmic equationLogarithmic = new PpcmEquationLogarithmic();
				equations.Add ( equationLogarithmic );
			}

			return equations.ToArray();
		}
	}

}
