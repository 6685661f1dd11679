/*
 * Builds and reads the ANOVA table of a two-factor analysis as a data frame with one row per
 * source (factor A, factor B, interaction, error, total) and five statistic columns. The full
 * constructor takes per-regression-column sums of squares ordered as the factor A block, then the
 * factor B block, then the interaction block. It folds each contiguous block into one row through
 * AddAnovaRowForFactor, scaled against the residual mean square of the regression ANOVA. The error
 * and total rows come straight from that regression ANOVA. The accessors read single cells by row
 * key and column name.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Encapsulates an ANOVA table.
  /// </summary>
  /// <remarks>
  /// An ANOVA table contains the sums of squares, number of degrees of freedom,
  /// F and P statistics for the different sources computed in an ANOVA.
  /// </remarks>
  [Serializable]
  public class TwoWayAnovaTable : DataFrame, ISerializable, ICloneable
  {
    /// <summary>
    /// Serialization constructor.
    /// </summary>
    /// <param name="si">serialization object that contains all the object data.</param>
    /// <param name="ctx">streaming context.</param>
    public TwoWayAnovaTable(SerializationInfo si, StreamingContext ctx)
      : base(si, ctx)
    {
    }

    /// <summary>
    /// Private constructor for cloning.
    /// </summary>
    /// <param name="clone">dummy arg.</param>
    private TwoWayAnovaTable(bool clone)
    {
    }

    /// <summary>
    /// Sets up an empty table whose columns are added in the order AddRow expects its values:
    /// degrees of freedom, sum of squares, mean square, F, P.
    /// </summary>
    internal TwoWayAnovaTable()
    {
      this.RowKeyHeader = RowKeyHeaderName;
      DFIntColumn degFree = new DFIntColumn(DegressOfFreedomColName);
      this.AddColumn(degFree);

      DFNumericColumn sumOfSquares = new DFNumericColumn(SumOfSquaresColName);
      this.AddColumn(sumOfSquares);

      DFNumericColumn meanSqr = new DFNumericColumn(MeanSquareColName);
      this.AddColumn(meanSqr);

      DFNumericColumn fstat = new DFNumericColumn(FstatisticColName);
      AddColumn(fstat);

      DFNumericColumn pvalue = new DFNumericColumn(PvalueColName);
      AddColumn(pvalue);
    }

    /// <summary>
    /// The vector must hold (a-1)+(b-1)+(a-1)(b-1) entries in block order. For 3 levels of A and 2
    /// of B, A takes entries 0–1, B entry 2, and the interaction entries 3–4, giving 2, 1 and 2
    /// degrees of freedom.
    /// </summary>
    internal TwoWayAnovaTable(Factor factorA, Factor factorB,
      DoubleVector parameterSumsOfSquares, LinearRegressionAnova lrAnova)
      : this()
    {
      Slice slice = new Slice(0, factorA.NumberOfLevels - 1);
      DoubleVector factorSumOfSquares = parameterSumsOfSquares[slice];
      AddAnovaRowForFactor(factorSumOfSquares, lrAnova, factorA.Name);

      // Set reuses the slice as start, length and stride, so the B block begins right after the
      // a-1 entries of A.
      slice.Set(factorA.NumberOfLevels - 1, factorB.NumberOfLevels - 1, 1);
      factorSumOfSquares = parameterSumsOfSquares[slice];
      AddAnovaRowForFactor(factorSumOfSquares, lrAnova, factorB.Name);

      slice.Set((factorA.NumberOfLevels + factorB.NumberOfLevels) - 2,
        (factorA.NumberOfLevels - 1) * (factorB.NumberOfLevels - 1), 1);
      factorSumOfSquares = parameterSumsOfSquares[slice];
      AddAnovaRowForFactor(factorSumOfSquares, lrAnova, InteractionRowKey);

      // The error row uses the residual sum of squares and error degrees of freedom of the full
      // regression; its F and P are the missing value, since nothing is tested against it.
      double sumOfSquares = lrAnova.ResidualSumOfSquares;
      int degFreedom = lrAnova.ErrorDegreesOfFreedom;

      double mnSqr = sumOfSquares / degFreedom;

      AddRow(ErrorRowKey, degFreedom,
        sumOfSquares,
        mnSqr,
        StatsSettings.NumericMissingValue,
        StatsSettings.NumericMissingValue);

      // Total adds the error and model parts, so its degrees of freedom and sum of squares are
      // those sums; no mean square is filled in.
      AddRow(TotalRowKey, lrAnova.ErrorDegreesOfFreedom + lrAnova.ModelDegreesOfFreedom,
        (lrAnova.ResidualSumOfSquares + lrAnova.RegressionSumOfSquares),
        StatsSettings.NumericMissingValue,
        StatsSettings.NumericMissingValue,
        StatsSettings.NumericMissingValue);
    }

    public double InteractionSumOfSquares
    {
      get
      {
        return this.SumOfSquares(InteractionRowKey);
      }
    }

    public double ErrorSumOfSquares
    {
      get
      {
        return this.SumOfSquares(ErrorRowKey);
      }
    }

    public double TotalSumOfSquares
    {
      get
      {
        return this.SumOfSquares(TotalRowKey);
      }
    }

    public int InteractionDegreesOfFreedom
    {
      get
      {
        return this.DegreesOfFreedom(InteractionRowKey);
      }
    }

    public int ErrorDegreesOfFreedom
    {
      get
      {
        return this.DegreesOfFreedom(ErrorRowKey);
      }
    }

    public int TotalDegreesOfFreedom
    {
      get
      {
        return this.DegreesOfFreedom(TotalRowKey);
      }
    }

    public double InteractionMeanSquare
    {
      get
      {
        return this.MeanSquare(InteractionRowKey);
      }
    }

    public double ErrorMeanSquare
    {
      get
      {
        return this.MeanSquare(ErrorRowKey);
      }
    }

    public double InteractionFstatistic
    {
      get
      {
        return this.Fstatistic(InteractionRowKey);
      }
    }

    public double InteractionFstatisticPvalue
    {
      get
      {
        return this.FstatisticPvalue(InteractionRowKey);
      }
    }

    /// <summary>
    /// Each lookup finds the row whose key matches the name and reads the named column, unboxing to
    /// the stored type. Factor rows are keyed by the factor's Name, the other rows by the static
    /// keys below.
    /// </summary>
    public double SumOfSquares(string factorName)
    {
      return (double)this[IndexOfKey(factorName), IndexOfColumn(SumOfSquaresColName)];
    }

    public int DegreesOfFreedom(string factorName)
    {
      return (int)this[IndexOfKey(factorName), IndexOfColumn(DegressOfFreedomColName)];
    }

    public double MeanSquare(string factorName)
    {
      return (double)this[IndexOfKey(factorName), IndexOfColumn(MeanSquareColName)];
    }

    public double Fstatistic(string factorName)
    {
      return (double)this[IndexOfKey(factorName), IndexOfColumn(FstatisticColName)];
    }

    public double FstatisticPvalue(string factorName)
    {
      return (double)this[IndexOfKey(factorName), IndexOfColumn(PvalueColName)];
    }

    /// <summary>
    /// Clone anova table
    /// </summary>
    /// <returns>A copy of this anova table.</returns>
    public object Clone()
    {
      // The flag constructor adds no columns, so the loop can add cloned copies of every column
      // without doubling the default five. The row keys get a shallow ArrayList copy, and the
      // creation date is set to now rather than copied.
      TwoWayAnovaTable retv = new TwoWayAnovaTable(true);

      for (int i = 0; i < this.Cols; ++i)
      {
        retv.columns_.Add(columns_[i].Clone() as DFColumn);
      }

      retv.rowKeys_ = this.rowKeys_.Clone() as ArrayList;
      retv.creationDate_ = System.DateTime.Now;
      retv.rowKeyHeader_ = this.rowKeyHeader_;

      return retv;
    }

    public new void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      base.GetObjectData(si, ctx);
    }

    protected virtual void AddAnovaRowForFactor(DoubleVector factorSumOfSquares, LinearRegressionAnova lrAnova,
      string factorName)
    {
      // Each column of the block adds one degree of freedom, so df is the block length and the sum
      // of squares the block total. For example, entries 4.0 and 2.0 give df 2, SS 6.0 and mean
      // square 3.0; with a residual mean square of 1.5 the F is 2.0.
      int degFreed = factorSumOfSquares.Length;

      double sumOfSquares = 0.0;
      for (int i = 0; i < factorSumOfSquares.Length; ++i)
      {
        sumOfSquares += factorSumOfSquares[i];
      }

      double msqr = sumOfSquares / degFreed;
      double fstat = msqr / lrAnova.MeanSquaredResidual;

      double pvalue = 0.0;

      // With zero error degrees of freedom no F distribution can be formed, so P is the missing
      // value. Otherwise P is the upper tail of F with the block's and the error's degrees of
      // freedom.
      if (lrAnova.ErrorDegreesOfFreedom == 0)
      {
        pvalue = StatsSettings.NumericMissingValue;
      }
      else
      {
        FDistribution FDist = new FDistribution(degFreed,
          lrAnova.ErrorDegreesOfFreedom);
        pvalue = 1.0 - FDist.CDF(fstat);
      }

      AddRow(factorName, degFreed, sumOfSquares, msqr, fstat, pvalue);
    }

    /// <summary>
    /// The accessors look rows and columns up by these strings, so they must match the names used
    /// when the rows are built.
    /// </summary>
    public static readonly string InteractionRowKey = "Interaction";
    public static readonly string ErrorRowKey = "Error";
    public static readonly string TotalRowKey = "Total";
    public static readonly string DegressOfFreedomColName = "Degrees of Freedom";
    public static readonly string SumOfSquaresColName = "SumOfSquares";
    public static readonly string MeanSquareColName = "Mean Square";
    public static readonly string FstatisticColName = "F";
    public static readonly string PvalueColName = "P";
    protected static readonly string RowKeyHeaderName = "Source";


  }
}
