using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// A regression calculation shapes the way a linear
  /// regression calculates the parameters that minimize the squared error
  /// of the response.
  /// </summary>
  /// <seealso cref="LinearRegression" />
  /// <seealso cref="OLSRegression" />
  /// <seealso cref="PcaRegression" />
  public interface IRegressionCalculation
    : ISerializable, ICloneable
  {
    /// <summary>
    /// <see langword="true"/> if the <see cref="Rank"/> has been calculated.
    /// </summary>
    bool RankAvailable { get; }

    /// <summary>
    /// The rank of the predictor matrix calculated when parameters were estimated.
    /// </summary>
    int Rank { get; }

    /// <summary>
    /// <see langword="true"/> if <see cref="XTXInv"/> has been calculated.
    /// </summary>
    bool XTXInvAvailable { get; }

    /// <summary>
    /// If available, the matrix (X<sup>T</sup>X)<sup>-1</sup>.
    /// </summary>
    DoubleMatrix XTXInv { get; }

    /// <summary>
    /// Calculates the vector of parameters that minimizes the squared error in the fit.
    /// </summary>
    /// <param name="predictorMatrix">The predictor matrix.</param>
    /// <param name="observations">The observation vector.</param>
    /// <returns>The parameters.</returns>
    DoubleVector CalculateParameters(DoubleMatrix predictorMatrix, DoubleVector observations);

  }; // end interface IRegressionCalculation
}
