using CenterSpace.NMath.Core;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Table of numeric results from  repeated measured one way  Analysis 
  /// of Variance (Ranova).
  /// </summary>
  /// <remarks>
  /// <para>
  /// Contains a row of results for each source of variability in the Ranova:
  /// <list type="bullet">
  /// <item><description>Subjects</description></item>
  /// <item><description>Treatment</description></item>
  /// <item><description>Error</description></item>
  /// <item><description>Total</description></item>
  /// </list>
  /// </para>
  /// <para>
  /// The columns of the table are: degrees of freedom, sum of squares, mean
  /// square, F statistic and p value.
  /// </para>
  /// </remarks>
  [Serializable]
  public class OneWayRanovaTable : DataFrame, ISerializable, ICloneable
  {
    #region String usedf as keys in the  table and names in indexers
    /// <summary>
    /// These keys are matched literally by IndexOfKey. Total and Error carry trailing spaces, so
    /// lookups must use these fields rather than the short words.
    /// </summary>
    public static readonly string TreatmentRowKey = "Treatment";
    public static readonly string WithinSubjectsRowKey = "Subjects";
    public static readonly string TotalRowKey = "Total         "; 
    public static readonly string ErrorRowKey = "Error         "; 
    public static readonly string DegressOfFreedomColName =
     "Degrees of Freedom";
    public static readonly string SumOfSquaresColName = "Sum Of Squares";
    public static readonly string MeanSquareColName = "Mean Square";
    public static readonly string FstatisticColName = "F";
    public static readonly string PvalueColName = "P";
    /// <summary>
    /// This is padded with spaces like the Total and Error keys. The OneWayRanova constructor then
    /// overwrites the header with an unpadded value.
    /// </summary>
    private static readonly string RowKeyHeaderName = "Source        ";
    #endregion

    /// <summary>
    /// Constructor that aides with de-serialization.
    /// </summary>
    /// <param name="si"></param>
    /// <param name="ctx"></param>
    public OneWayRanovaTable( SerializationInfo si, StreamingContext ctx )
      : base(si, ctx)
    {
    }
    /// <summary>
    /// Construct Anova populating the table with zeros and missing values.
    /// </summary>
    internal OneWayRanovaTable()
    {
      // The columns must be added before the rows, because every AddRow call supplies one value
      // per column, in column order.
      RowKeyHeader = RowKeyHeaderName;
      // Degrees of freedom are stored in an integer column, while the setter takes a double and
      // the getter casts the stored value back to int.
      DFIntColumn degrees_of_freedomColumn =
      new DFIntColumn( DegressOfFreedomColName );
      AddColumn( degrees_of_freedomColumn );
      AddColumn( new DFNumericColumn( SumOfSquaresColName ) );
      AddColumn( new DFNumericColumn( MeanSquareColName ) );
      AddColumn( new DFNumericColumn( FstatisticColName ) );
      AddColumn( new DFNumericColumn( PvalueColName ) );
      // The row order here is Subjects, Treatment, Error, Total. Clone copies by position and
      // relies on this order.
      AddRow(WithinSubjectsRowKey, StatsSettings.IntegerMissingValue,
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue,
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue);
      // Every cell starts as a missing value until OneWayRanova.SetData fills it. The p and F
      // cells are filled only on the Treatment row.
      AddRow(TreatmentRowKey, StatsSettings.IntegerMissingValue, 
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue, 
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue);
      AddRow(ErrorRowKey, StatsSettings.IntegerMissingValue,
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue, 
        StatsSettings.NumericMissingValue, StatsSettings.NumericMissingValue);
      AddRow(TotalRowKey, StatsSettings.IntegerMissingValue,
        StatsSettings.NumericMissingValue, 
        StatsSettings.NumericMissingValue, 
        StatsSettings.NumericMissingValue, 
        StatsSettings.NumericMissingValue);

    }
     #region Public members
     #region Properties
    /// <summary>
    /// Returns the sum of squares of the Treament.
    /// </summary>
    public double SumOfSquaresTreatment
    {
      get
      {
        return SumOfSquares(TreatmentRowKey);
      }
     }
    /// <summary>
    /// Returns the sum of squares of the within subejects.
    /// </summary>
    public double SumOfSquaresWithinSubject
    {
      get
      {
        return SumOfSquares(WithinSubjectsRowKey);
      }
    }
    /// <summary>
    /// Returns the total sum of squares .
    /// </summary>
    public double SumOfSquaresTotal
    {
      get
      {
        return SumOfSquares(TotalRowKey);
      }
    }
    /// <summary>
    /// Returns the sum of squares of the errror.
    /// </summary>
    public double SumOfSquaresError
    {
      get
      {
        return SumOfSquares(ErrorRowKey);
      }
    }
    /// <summary>
    /// Returns the degrees of freedom of the Treatment.
    /// </summary>
    public int DegreesOfFreedomTreatment
    {
      get
      {
        return DegreesOfFreedom(TreatmentRowKey);
      }
    }
    /// <summary>
    /// Returns the degrees of freedom of the within subjets.
    /// </summary>
    public int DegreesOfFreedomWithinSubject
    {
      get
      {
        return DegreesOfFreedom(WithinSubjectsRowKey);
      }
    }
    /// <summary>
    /// Returns the degrees of freedom of the errror.
    /// </summary>
    public int DegreesOfFreedomError
    {
      get
      {
        return DegreesOfFreedom(ErrorRowKey);
      }
    }
    /// <summary>
    /// Returns the degrees of freedom of the total sum of squares .
    /// </summary>
    public int DegreesOfFreedomTotal
    {
      get
      {
        return DegreesOfFreedom(TotalRowKey);
      }
    }
    /// <summary>
    /// Returns the mean square of the Treatment.
    /// </summary>
    public double MeanSquareTreatment
    {
      get
      {
        return MeanSquare(TreatmentRowKey);
      }
    }
    /// <summary>
    /// Returns the mean square of the within subejects.
    /// </summary>
    public double MeanSquareWithinSubject
    {
      get
      {
        return MeanSquare(WithinSubjectsRowKey);
      }
    }
    /// <summary>
    /// Returns the mean square of the errror.
    /// </summary>
    public double MeanSquareError
    {
      get
      {
        return MeanSquare(ErrorRowKey);
      }
    }
    /// <summary>
    /// Returns the mean square of the total sum of squares .
    /// </summary>
    public double MeanSquareTotal
    {
      get
      {
        return MeanSquare(TotalRowKey);
      }
    }
    /// <summary>
    /// Returns the F statistic of the Treatment.
    /// </summary>
    public double FStatistic
    {
      get
      {
        // Before SetData runs, this returns the numeric missing-value marker rather than a
        // computed F.
        return (double)this[IndexOfKey(TreatmentRowKey), 
          IndexOfColumn(FstatisticColName)];
      }
    }
    /// <summary>
    /// Returns the probability of the F-statistic.
    /// </summary>
    public double FStatisticPValue
    {
      get
      {
        return (double)this[IndexOfKey(TreatmentRowKey), 
          IndexOfColumn(PvalueColName)];
      }
    }
    #endregion Properties
    /// <summary>
    /// Adds object data to the serialize infofor use when serilaizing the 
    /// object. Used by serialization infrastructure.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    public new void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      base.GetObjectData( si, ctx ); 
    }

    #region ICloneable Members

    /// <summary>
    /// Clones the instance method of ICloneable.  Returns a deep copy.
    /// </summary>
    /// <remarks>
    /// If a value type is returned it is boxed.
    /// </remarks>
    /// <returns>A deep copy of this Anova Table.</returns>
    public object Clone()
    {
      OneWayRanovaTable ranova_table = new OneWayRanovaTable();
      for (int i = 0; i < ranova_table.Rows; ++i)
      {
        for (int j = 0; j < ranova_table.Cols; ++j)
        {
          ranova_table[i, j] = this[i, j];
        }
      }
      return ranova_table;
    }
    #endregion
    #endregion 
    #region Internal members
    /// <summary>
    /// Sets the degrees of freedom for for the specified sorce of variability 
    /// in the table.
    /// </summary>
    /// <param name="source">struct Key in the table.</param>
    /// <param name="val">degrees of faredom</param>
    internal void DegreesOfFreedom(string source, double val)
    {
      // Looking up a key or column that is not in the table fails inside the DataFrame lookup, so
      // callers must pass the static key fields.
      this[IndexOfKey(source), IndexOfColumn(DegressOfFreedomColName)] = val;
    }
    /// <summary>
    /// Sets the sum of squares for the specified sorce of variability 
    /// in the table.
    /// </summary>
    /// <param name="source">struct Key in the table.</param>
    /// <param name="val">sum of squares</param>
    internal void SumOfSquares(string source, double val)
    {
      this[IndexOfKey(source), IndexOfColumn(SumOfSquaresColName)] = val;
    }
    /// <summary>
    /// Sets the mean square for the specified sorce of variability 
    /// in the table.
    /// </summary>
    /// <param name="source">struct Key in the table.</param>
    /// <param name="val">mean square</param>
    internal void MeanSquare(string source, double val)
    {
      this[IndexOfKey(source), IndexOfColumn(MeanSquareColName)] = val;
    }
    #endregion Internal members

    #region Private Members

     /// <summary>
    /// Returns the degrees of freedom for for the specified sorce of variability 
    /// in the table.
    /// </summary>
    /// <param name="source">struct Key in the table.</param>
    /// <returns>degrees of freedom</returns>
    private int DegreesOfFreedom(string source)
    {
      // The cast to int truncates any fractional part held in the degrees-of-freedom column.
      return (int)this[IndexOfKey(source), 
        IndexOfColumn(DegressOfFreedomColName)];
    }
    /// <summary>
    /// Returns the sum of squares for the specified sorce of variability 
    /// in the table.
    /// </summary>
    /// <param name="source">struct Key in the table.</param>
    /// <returns>sum of squres</returns>
    private double SumOfSquares(string source)
    {
      return (double)this[IndexOfKey(source), 
        IndexOfColumn(SumOfSquaresColName)];
    }
    /// <summary>
    /// Returns the mean sum of squares for the specified sorce of variability 
    /// in the table.
    /// </summary>
    /// <param name="source">struct Key in the table.</param>
    /// <returns> mean square</returns>
    private double MeanSquare(string source)
    {
      return (double)this[IndexOfKey(source), 
        IndexOfColumn(MeanSquareColName)];
    }
    #endregion Private Members
  }
}
