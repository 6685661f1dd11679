using System;

namespace CenterSpace.NMath.Stats
{
    /// <summary>
	/// Provides linkage functions for hierarchical clustering.
	/// </summary>
	/// <remarks>
	///  This class is a collection of
	///  functions for computing the distance between two clusters.
	/// </remarks>
	public class Linkage
	{

		#region Linkage function delegate

		/// <summary>
		/// A delegate for computing linkage.
		/// </summary>
		/// <remarks>
		/// This delegate describes a linkage function. There are seven such functions
		/// provided.
		/// </remarks>
		public delegate double Function(double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq);

		#endregion Delegates

		#region Distance

		#region Public Linkage Function
		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// <para>
		/// Using the Lance-Williams algorithm, the distance between the combination
		/// of clusters p and q and any other cluster r can be computed by:
		/// </para>
		/// <code>
		/// d(r,pq) = ap * d(rp) + aq * d(rq) + b * d(pq) + c * | d(rp) - d(rq) |
		/// </code>
		/// <para>
		/// In the function, <c>Drp = d(rp), Drq = d(rq), Dpq = d(pq), Nr = number of observations
		/// in cluser r, Np = number of observations in cluster p, Nq = number of observations
		/// in cluster q.</c>
		/// </para>
		/// </remarks>
		public static double SingleLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			// With these coefficients the result equals min(Drp, Drq). For example, Drp 2 and Drq
			// 6 give 1 + 3 - 2 = 2. Dpq and the three counts do not affect the result.
			double ap	= 0.5;
			double aq	= 0.5;
			double b	= 0.0;
			double c	= -0.5;
			// Every rule keeps the same Lance-Williams shape, even when a coefficient is 0, so all
			// of them fit the Function delegate signature.
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}


		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// For a description of the parameters, see the 
		/// <see cref="SingleLinkage"/> function.
		/// </remarks>
		public static double CompleteLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			// The sign of c flips relative to single linkage, so the result equals max(Drp, Drq).
			// For example, 2 and 6 give 1 + 3 + 2 = 6.
			double ap	= 0.5;
			double aq	= 0.5;
			double b	= 0.0;
			double c	= 0.5;
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}


		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// For a description of the parameters, see the 
		/// <see cref="SingleLinkage"/> function.
		/// </remarks>
		public static double UnweightedAverageLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			// Weights come from the sizes of p and q. For example, Np 3 and Nq 1 give 0.75 * 2 +
			// 0.25 * 6 = 3. When Np + Nq is 0 the weights are NaN.
			double ap	= Np / (Np + Nq);
			double aq	= Nq / (Np + Nq);
			double b	= 0.0;
			double c	= 0.0;
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}

		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// For a description of the parameters, see the 
		/// <see cref="SingleLinkage"/> function.
		/// </remarks>
		public static double WeightedAverageLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			// This is a plain mean of the two distances, whatever the cluster sizes. For example,
			// 2 and 6 give 4.
			double ap	= 0.5;
			double aq	= 0.5;
			double b	= 0.0;
			double c	= 0.0;
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}


		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// For a description of the parameters, see the 
		/// <see cref="SingleLinkage"/> function.
		/// </remarks>
		public static double CentroidLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			// Same size weights as the unweighted average, minus Np * Nq / (Np + Nq)^2 times Dpq.
			// For example, Np 3 and Nq 1 give b = -3/16. With Drp 2, Drq 6 and Dpq 4 the result is
			// 3 - 0.75 = 2.25.
			double ap	= Np / (Np + Nq);
			double aq	= Nq / (Np + Nq);
            double b = -((Np * Nq) / Math.Pow(Np + Nq, 2.0));
            double c = 0.0;
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}


		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// For a description of the parameters, see the 
		/// <see cref="SingleLinkage"/> function.
		/// </remarks>
		public static double MedianLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			double ap	= 0.5;
			double aq	= 0.5;
			// -0.25 is the centroid value of b when Np equals Nq, because Np^2 / (2 Np)^2 = 0.25.
			double b	= -0.25;
			double c	= 0.0;
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}
		
		/// <summary>
		/// Computes the distance between the combination of clusters p and q and
		/// the other cluster r.
		/// </summary>
		/// <param name="Drp">Distance between cluster r and cluster p.</param>
		/// <param name="Drq">Distance between cluster r and cluster q.</param>
		/// <param name="Dpq">Distance between cluster p and cluster q.</param>
		/// <param name="Nr">The number of observations in cluster r.</param>
		/// <param name="Np">The number of observations in cluster p.</param>
		/// <param name="Nq">The number of observations in cluster q.</param>
		/// <remarks>
		/// For a description of the parameters, see the 
		/// <see cref="SingleLinkage"/> function.
		/// </remarks>
		public static double WardLinkage( double Drp, double Drq, double Dpq, 
			double Nr, double Np, double Nq )
		{
			// This is the only rule that uses Nr. For example, Nr 2, Np 1 and Nq 1 give ap = aq =
			// 0.75 and b = -0.5. With Drp 2, Drq 6 and Dpq 4 the result is 1.5 + 4.5 - 2 = 4.
			double tmp	= Nr + Np + Nq;
			double ap	= (Nr + Np) / tmp;
			double aq	= (Nr + Nq) / tmp;
			double b	= -Nr / tmp;
			double c	= 0.0;
			return ap*Drp + aq*Drq + b*Dpq + c*Math.Abs( Drp - Drq );
		}
		#endregion Public Distance Functions

		#region Linkage Function Instances

		/// <summary>
		/// An instance of Single Linkage function delegate.
		/// </summary>
		public static Function SingleFunction = new Function(
			new Function(SingleLinkage));
		/// <summary>
		/// An instance of Complete Linkage function delegate.
		/// </summary>
		public static Function CompleteFunction = new Function(
			new Function(CompleteLinkage));
		/// <summary>
		/// An instance of Unweighte Average Linkage function delegate.
		/// </summary>
		public static Function UnweightedAverageFunction = new Function(
			new Function(UnweightedAverageLinkage));
		/// <summary>
		/// An instance of Weighted Average Linkage function delegate.
		/// </summary>
		public static Function WeightedAverageFunction = new Function(
			new Function(WeightedAverageLinkage));
		/// <summary>
		/// An instance of Median Linkage function delegate.
		/// </summary>
		public static Function MedianFunction = new Function(
			new Function(MedianLinkage));
		/// <summary>
		/// An instance of Centriod function delegate.
		/// </summary>
		public static Function CentroidFunction = new Function(
			new Function(CentroidLinkage));
		/// <summary>
		/// An instance of Ward's Linkage function delegate.
		/// </summary>
		public static Function WardFunction = new Function(
			new Function(WardLinkage));

		#endregion Linkage Function Instances

		#endregion Distance
	}
}
