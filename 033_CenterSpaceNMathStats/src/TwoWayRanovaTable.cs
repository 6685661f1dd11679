/*
 * Builds the repeated-measures table for one repeated and one non-repeated factor from sums of
 * squares the caller has already split into subject and factor groups. Rows are added in a fixed
 * order: repeated factor, subjects, non-repeated factor, interaction, error, total.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  [Serializable]
  public class TwoWayRanovaTable
    : TwoWayAnovaTable,
    ISerializable, ICloneable
  {

    /// <summary>
    /// Public constructor that supports the <see cref="ISerializable">ISerializable</see> interface.
    /// </summary>
    /// <param name="si"><see cref="SerializationInfo">SerializationInfo</see>.</param>
    /// <param name="ctx"><see cref="StreamingContext">StreamingContext</see>.</param>
    public TwoWayRanovaTable(SerializationInfo si, StreamingContext ctx) : base(si, ctx) { }

    internal TwoWayRanovaTable() { }

    internal TwoWayRanovaTable(Factor repeatedFactor, Factor nonRepeatedFactor,
      DoubleVector subjectParamSumsOfSquares, DoubleVector factorParamSumsOfSquares, LinearRegressionAnova lrAnova)
    {
      // One slice over factorParamSumsOfSquares is moved three times; the repeated factor's a-1
      // entries come first, starting at index 0.
      Slice factorCols = new Slice(0, repeatedFactor.NumberOfLevels - 1);
      DoubleVector curParamSumSqssOfFactors = factorParamSumsOfSquares[factorCols];
      AddAnovaRowForFactor(curParamSumSqssOfFactors, lrAnova, repeatedFactor.Name);

      // Subjects degrees of freedom is the count of subject dummy variables, and this mean square
      // becomes the denominator of the non-repeated factor's F test.
      int df = subjectParamSumsOfSquares.Length;
      double ss = NMathFunctions.Sum(subjectParamSumsOfSquares);
      double ms = ss / df;

      AddRow(SubjectsRowKey, df, ss, ms, StatsSettings.NumericMissingValue,
        StatsSettings.NumericMissingValue);

      // Move to the b-1 entries after the repeated factor; with a=3 and b=2 that is the single
      // entry at index 2.
      factorCols.Set(repeatedFactor.NumberOfLevels - 1,
        nonRepeatedFactor.NumberOfLevels - 1, 1);

      curParamSumSqssOfFactors = factorParamSumsOfSquares[factorCols];
      int factorDf = curParamSumSqssOfFactors.Length;
      ss = NMathFunctions.Sum(curParamSumSqssOfFactors);
      double factorMs = ss / factorDf;
      // The between-subject factor is tested against subjects rather than residual error, so the F
      // distribution uses (factorDf, subjects df), and the p-value is its upper tail.
      double statistic = factorMs / ms;
      FDistribution dist = new FDistribution(factorDf, df);
      double pvalue = 1.0 - dist.CDF(statistic);
      AddRow(nonRepeatedFactor.Name, factorDf, ss, factorMs, statistic, pvalue);

      // The interaction block starts at a+b-2 and holds (a-1)(b-1) entries; with a=3 and b=2 it
      // covers indices 3 and 4.
      factorCols.Set(repeatedFactor.NumberOfLevels + nonRepeatedFactor.NumberOfLevels - 2,
        (repeatedFactor.NumberOfLevels - 1) * (nonRepeatedFactor.NumberOfLevels - 1), 1);
      curParamSumSqssOfFactors = factorParamSumsOfSquares[factorCols];
      AddAnovaRowForFactor(curParamSumSqssOfFactors, lrAnova, InteractionRowKey);

      ss = lrAnova.ResidualSumOfSquares;
      df = lrAnova.ErrorDegreesOfFreedom;
      ms = ss / df;

      AddRow(ErrorRowKey, df, ss, ms, StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue);

      AddRow(TotalRowKey, lrAnova.ErrorDegreesOfFreedom + lrAnova.ModelDegreesOfFreedom,
        lrAnova.ResidualSumOfSquares + lrAnova.RegressionSumOfSquares, StatsSettings.NumericMissingValue,
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue);
    }

    public static readonly string SubjectsRowKey = "Subjects";

    /// <summary>
    /// These accessors read back the row stored under SubjectsRowKey.
    /// </summary>
    public double SubjectsSumOfSquares
    {
      get { return SumOfSquares(SubjectsRowKey); }
    }

    public int SubjectsDegreesOfFreedom
    {
      get { return DegreesOfFreedom(SubjectsRowKey); }
    }

    public double SubjectsMeanSquare
    {
      get { return MeanSquare(SubjectsRowKey); }
    }
  }
}
