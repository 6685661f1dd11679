/*
 * Builds the table for a design where both factors are repeated, from sums of squares the caller
 * groups per factor, per interaction and per factor-by-subject term. Each main effect gets its own
 * error term: factor A is tested against the A-by-subject mean square and factor B against the
 * B-by-subject mean square. Rows go A, B, interaction, B by subject, A by subject, error, total,
 * with NaN where no value applies.
 */
using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  [Serializable]
  public class TwoWayRanovaTwoTable
    : TwoWayAnovaTable,
    ISerializable, ICloneable
  {

    private static readonly string subjectInteractionText = ", Subject Interaction";

    /// <summary>
    /// Public constructor that supports the <see cref="ISerializable">ISerializable</see> interface.
    /// </summary>
    /// <param name="si"><see cref="SerializationInfo">SerializationInfo</see>.</param>
    /// <param name="ctx"><see cref="StreamingContext">StreamingContext</see>.</param>
    public TwoWayRanovaTwoTable(SerializationInfo si, StreamingContext ctx) : base(si, ctx) { }

    internal TwoWayRanovaTwoTable() { }

    internal TwoWayRanovaTwoTable(Factor factorA, Factor factorB,
      DoubleVector factorASumsOfSquares, DoubleVector factorBSumsOfSquares,
      DoubleVector factorInterationSumsOfSquares, DoubleVector factorAsubjSumsOfSquares,
      DoubleVector factorBsubjSumsOfSquares, LinearRegressionAnova lrAnova)
    {
      // These A-by-subject values serve first as factor A's denominator and are kept until their
      // own row is written near the end.
      int df = factorAsubjSumsOfSquares.Length;
      double ss = NMathFunctions.Sum(factorAsubjSumsOfSquares);
      double ms = ss / df;

      int df2;
      double ss2, ms2;
      ss2 = NMathFunctions.Sum(factorBsubjSumsOfSquares);
      df2 = factorBsubjSumsOfSquares.Length;
      ms2 = ss2 / df2;

      double ss1 = NMathFunctions.Sum(factorASumsOfSquares);
      int df1 = factorASumsOfSquares.Length;
      double ms1 = ss1 / df1;
      // F is MS(A) over MS(A by subject), with degrees of freedom (a-1, A-by-subject df); the
      // p-value is the upper tail.
      double statistic = ms1 / ms;
      FDistribution dist = new FDistribution(df1, df);
      double pvalue = 1.0 - dist.CDF(statistic);

      AddRow(factorA.Name, df1, ss1, ms1, statistic, pvalue);

      ss1 = NMathFunctions.Sum(factorBSumsOfSquares);
      df1 = factorBSumsOfSquares.Length;
      ms1 = ss1 / df1;
      statistic = ms1 / ms2;
      dist = new FDistribution(df1, df2);
      pvalue = 1.0 - dist.CDF(statistic);

      AddRow(factorB.Name, df1, ss1, ms1, statistic, pvalue);

      AddAnovaRowForFactor(factorInterationSumsOfSquares, lrAnova, InteractionRowKey);

      AddRow(factorB.Name + subjectInteractionText, df2, ss2, ms2, double.NaN, double.NaN);

      AddRow(factorA.Name + subjectInteractionText, df, ss, ms, double.NaN, double.NaN);

      // df, ss and ms are reused for the residual only after the A-by-subject row has been added.
      ss = lrAnova.ResidualSumOfSquares;
      df = lrAnova.ErrorDegreesOfFreedom;
      ms = ss / df;

      AddRow(ErrorRowKey, df, ss, ms, double.NaN, double.NaN);

      AddRow(TotalRowKey, lrAnova.ErrorDegreesOfFreedom + lrAnova.ModelDegreesOfFreedom,
        lrAnova.ResidualSumOfSquares + lrAnova.RegressionSumOfSquares,
        double.NaN, double.NaN, double.NaN);
    }

    /// <summary>
    /// Subject-interaction row keys are the factor name plus the fixed suffix, so factorName must
    /// equal the Name of a factor given to the constructor for the key to match a row.
    /// </summary>
    public double SubjectInteractionSumOfSquares(string factorName)
    {
      string rowKey = factorName + subjectInteractionText;
      return SumOfSquares(rowKey);
    }

    public double SubjectInteractionDegreesOfFreedom(string factorName)
    {
      string rowKey = factorName + subjectInteractionText;
      return DegreesOfFreedom(rowKey);
    }

    public double SubjectInteractionMeanSquare(string factorName)
    {
      string rowKey = factorName + subjectInteractionText;
      return MeanSquare(rowKey);
    }
  }
}
