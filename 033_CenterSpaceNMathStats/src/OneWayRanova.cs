using CenterSpace.NMath.Core;
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Performs a one-way repeated measures Analysis of Variance (RManova).
  /// </summary>
  /// <remarks>
  /// <para>
  /// To use this class first construct a <see cref="RanovaTable"/> with an 
  /// associated<see cref="DoubleMatrix"/> of data or <see cref="DataFrame"/> 
  /// or the default constructor which will then compute and populates the 
  /// ANOVA table.
  /// </para>
  /// <para>
  /// rows in the dataframe / matrix represent the levels of treatment
  /// coulumns represent the outcome of an experiment for each of the levels.
  /// </para>
  /// </remarks>
  [Serializable]
  public class OneWayRanova : ISerializable, ICloneable
  {

    /// <summary>
    /// OneWay Repeated measures anova constructor.
    /// </summary>
    public OneWayRanova()
    {
      rAnovaTable_ = new OneWayRanovaTable();
      rAnovaTable_.RowKeyHeader = "Source";
    }

    /// <summary>
    /// Construct OneWay_RepeatedMeasures Anova fromt the given matrix of data.
    /// </summary>
    /// <param name="data">
    /// Matrix of data that represent the treatment in levels, rows represent
    /// the level of treatment and columns represent observations for each
    /// treatment.
    /// </param>
    public OneWayRanova( DoubleMatrix data ) : this()
    {
      SetData(data);
    }

    /// <summary>
    /// Construct OneWay_RepeatedMeasures Anova fromt the given data frame
    /// </summary>
    /// <param name="data">
    /// Matrix of data that represent the treatment in levels, rows represent
    /// the level of treatment and columns represent observations for each
    /// treatment.
    /// </param>
    public OneWayRanova( DataFrame data ) : this()
    {
      DoubleMatrix dblMatrix = data.ToDoubleMatrix();
      SetData(dblMatrix);
    }

    /// <summary>
    /// Constructor supporting deserialization.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    public OneWayRanova( SerializationInfo si, StreamingContext ctx )
    {
      numRows_ = si.GetInt32( numRowsName_ );
      numCols_ = si.GetInt32( numColsName_ );
      rowMeans_ = (DoubleVector)si.GetValue( rowMeansName_, typeof(DoubleVector) );
      columnMeans_ = (DoubleVector)si.GetValue( columnMeansName_, typeof(DoubleVector) );
      grandMean_ = si.GetDouble( grandMeanName_ );
      rAnovaTable_ = (OneWayRanovaTable)si.GetValue( rAnovaTableName_, typeof(OneWayRanovaTable) );
    }
    /// <summary>
    /// Returns the RAnova table representing the model.
    /// </summary>
    public OneWayRanovaTable RanovaTable
    {
      get
      {
        return rAnovaTable_;
      }
    }
    /// <summary>
    /// The over all mean of data.
    /// </summary>
    public double GrandMean
    {
      get
      {
        return grandMean_;
      }
    }
    /// <summary>
    /// Gets the means of the data for each row (level of treatment)
    /// </summary>
    public DoubleVector SubjectMeans
    {
      get
      {
        return rowMeans_;
      }
    }
    /// <summary>
    /// Performs a repeated measures OneWay Anova table on the given data 
    /// frame.
    /// </summary>
    /// <param name="data">the data used in the ANOVA model.</param>
    public void SetData( DoubleMatrix data )
    {
      // Rows containing NaN are dropped before any count or mean is taken, so numRows_ and every
      // later figure reflect only the complete rows.
      data = StatsFunctions.NaNRemoveRows(data);
      numRows_ = data.Rows;
      numCols_ = data.Cols;
      //subject means
      columnMeans_ = NMathFunctions.Mean(data);
      rowMeans_ = NMathFunctions.Mean(data.Transpose());
      // This averages the row means and column means together, weighted equally. Example: a 2x3
      // matrix with column means 1, 2, 3 and row means 1.5, 2.5 gives (6 + 4) / 5 = 2.0.
      grandMean_ = 
        (NMathFunctions.Sum(columnMeans_) + NMathFunctions.Sum(rowMeans_)) /
        (data.Rows + data.Cols);

      //Compute degrees of freedom for the table
      rAnovaTable_.DegreesOfFreedom(OneWayRanovaTable.TreatmentRowKey,
        columnMeans_.Length - 1);
      rAnovaTable_.DegreesOfFreedom(OneWayRanovaTable.WithinSubjectsRowKey,
        rowMeans_.Length - 1);
      // Error degrees of freedom are read back from the two rows just written, so the treatment
      // and subjects rows must be set before this call.
      rAnovaTable_.DegreesOfFreedom(OneWayRanovaTable.ErrorRowKey,
        rAnovaTable_.DegreesOfFreedomWithinSubject *
          rAnovaTable_.DegreesOfFreedomTreatment);
      // With 4 rows and 3 columns the total is 4 * 3 - 1 = 11.
      rAnovaTable_.DegreesOfFreedom(OneWayRanovaTable.TotalRowKey,
        numRows_ * numCols_ - 1);

      // The three sums of squares read grandMean_, so they must run after it is set above.
      ComputeSSTr( data );
      ComputeSSBl( data );
      ComputeSST( data );

      //Calculation for sum of squares
      rAnovaTable_.SumOfSquares( OneWayRanovaTable.ErrorRowKey, 
        rAnovaTable_.SumOfSquaresTotal -
          rAnovaTable_.SumOfSquaresWithinSubject -
            rAnovaTable_.SumOfSquaresTreatment );


      //Calculation of mean squares
      rAnovaTable_.MeanSquare(OneWayRanovaTable.TreatmentRowKey,
        rAnovaTable_.SumOfSquaresTreatment / 
          rAnovaTable_.DegreesOfFreedomTreatment);
      rAnovaTable_.MeanSquare(OneWayRanovaTable.WithinSubjectsRowKey,
        rAnovaTable_.SumOfSquaresWithinSubject /
          rAnovaTable_.DegreesOfFreedomWithinSubject);
      // With a single row or a single column the error degrees of freedom are zero, and this
      // division gives infinity or NaN rather than throwing.
      rAnovaTable_.MeanSquare(OneWayRanovaTable.ErrorRowKey, 
        rAnovaTable_.SumOfSquaresError / 
          rAnovaTable_.DegreesOfFreedomError);
      rAnovaTable_.MeanSquare(OneWayRanovaTable.TotalRowKey,
        rAnovaTable_.SumOfSquaresTotal / 
          rAnovaTable_.DegreesOfFreedomTotal);
      //Calculation of F statistic for treatment
      rAnovaTable_[rAnovaTable_.IndexOfKey( OneWayRanovaTable.TreatmentRowKey ),
      rAnovaTable_.IndexOfColumn( OneWayRanovaTable.FstatisticColName )] = 
        ( rAnovaTable_.MeanSquareTreatment / 
         rAnovaTable_.MeanSquareError );
      //p-value calculation
      FDistribution dist = new FDistribution(
        rAnovaTable_.DegreesOfFreedomTreatment,
        rAnovaTable_.DegreesOfFreedomError );
      // The p-value is the upper tail beyond F. Example: a CDF of 0.97 at F gives 0.03.
      rAnovaTable_[rAnovaTable_.IndexOfKey(OneWayRanovaTable.TreatmentRowKey ),
      rAnovaTable_.IndexOfColumn( OneWayRanovaTable.PvalueColName )] = 
        ( 1 - dist.CDF( rAnovaTable_.FStatistic ) );
    }
    /// <summary>
    /// Performs a repeated measures OneWay Anova table on the given data frame.
    /// </summary>
    /// <param name="data">the data used in the ANOVA model.</param>
    public void SetData(DataFrame data)
    {
      SetData(data.ToDoubleMatrix());
    }

    /// <summary>
    /// The critical value at the given level of alpha. Used in determining 
    /// confidence intervals for parameters. A 95% confidence interval for a
    /// parameter uses an alpha of 0.05.
    /// </summary>
    /// <param name="alpha">confidence level</param>
    /// <returns> The critical value at the given level of alpha. </returns>
    public double FStatisticCriticalValue( double alpha )
    {
      FDistribution dist = new FDistribution(
        rAnovaTable_.DegreesOfFreedomTreatment,
        rAnovaTable_.DegreesOfFreedomError);
      // This is the upper-alpha quantile. An alpha of 0.05 asks for the 0.95 quantile of F with
      // the treatment and error degrees of freedom.
      return dist.InverseCDF( (1 - alpha) );
    }
    #region Private members 

    /// <summary>
    /// Computes the sum of squares of the between sample variability.
    /// </summary>
    /// <param name="data">
    /// Matrix of data that represent the treatment in levels, rows represent
    /// the level of treatment and columns represent observations for each
    /// treatment.
    /// </param>
    private void ComputeSSTr( DoubleMatrix data )
    {
      double columnMeanMinGrand_;
      double columnMeanMinGrandSqr_;
      //Computing the sum of squares of the between sample variability.
      double SSTr = 0;
      for ( int i = 0; i < columnMeans_.Length; i++ )
      {
        columnMeanMinGrand_ = columnMeans_[i] - grandMean_;
        columnMeanMinGrandSqr_ = columnMeanMinGrand_ * columnMeanMinGrand_;
        SSTr += columnMeanMinGrandSqr_;
      }
      // Weighting by row count: with 4 rows, a column mean 0.5 away from the grand mean adds 4 *
      // 0.25 = 1.0.
      SSTr *= numRows_;
      rAnovaTable_.SumOfSquares( OneWayRanovaTable.TreatmentRowKey, SSTr );
    }

    /// <summary>
    /// Adds object data to the serialize infofor use when serilaizing the 
    /// object. Used by serialization infrastructure.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    [SecurityPermission( SecurityAction.Demand, SerializationFormatter = true )]
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // The key names here must match the ones read back by the deserialization constructor.
      si.AddValue( rAnovaTableName_, rAnovaTable_, typeof(OneWayRanovaTable) );
      si.AddValue( numRowsName_, numRows_ );
      si.AddValue( numColsName_, numCols_ );
      si.AddValue( rowMeansName_, rowMeans_, rowMeans_.GetType() );
      si.AddValue( columnMeansName_, columnMeans_, columnMeans_.GetType() );
      si.AddValue( grandMeanName_, grandMean_ );
    }

    /// <summary>
    /// Clones the instance method of ICloneable.  Returns a deep copy.
    /// </summary>
    /// <remarks>
    /// If a value type is returned it is boxed.
    /// </remarks>
    /// <returns>A deep copy of this OneWay Repeated Measures Anova Model.</returns>
    public object Clone()
    {
      // The parameterless constructor supplies a fresh table, which is then replaced by a cloned
      // copy of this one.
      OneWayRanova ra = new OneWayRanova();
      ra.rAnovaTable_ = (OneWayRanovaTable)rAnovaTable_.Clone();
      ra.numRows_ = numRows_;
      ra.numCols_ = numCols_;
      ra.rowMeans_ = (DoubleVector)rowMeans_.Clone();
      ra.columnMeans_ = (DoubleVector)columnMeans_.Clone();
      ra.grandMean_ = grandMean_;
      return ra;
    }
    /// <summary>
    /// Computes the sum of squares within sample variability.
    /// </summary>
    /// <param name="data">
    /// Matrix of data that represent the treatment in levels, rows represent
    /// the level of treatment and columns represent observations for each
    /// treatment.
    /// </param>
    private void ComputeSSBl( DoubleMatrix data )
    {
        double rowMeanMinGrand_;
        double rowMeanMinGrandSqr_;

        //Computing the sum of squares  within sample variability
        double SSBl = 0;
        for ( int j = 0; j < rowMeans_.Length; j++ )
        {
          rowMeanMinGrand_ = rowMeans_[j] - grandMean_ ;
          rowMeanMinGrandSqr_ = rowMeanMinGrand_ * rowMeanMinGrand_;
          SSBl += rowMeanMinGrandSqr_;
        }
        SSBl *= numCols_;
        rAnovaTable_.SumOfSquares(OneWayRanovaTable.WithinSubjectsRowKey, 
          SSBl);
    }
    /// <summary>
    /// Computes the sum of squares total variability
    /// </summary>
    /// <param name="data">
    /// Matrix of data that represent the treatment in levels, rows represent
    /// the level of treatment and columns represent observations for each
    /// treatment.
    /// </param>
    private void ComputeSST( DoubleMatrix data )
    {
      // - COMPUTING SST - TOTAL SUM OF SQUARES
      double SST = 0;
      for ( int i = 0; i < data.Rows; i++ )
      {
        for ( int j = 0; j < data.Cols; j++ )
        {
          double dataMinGrand = 
            (double)data[i, j] - grandMean_;
          double dataMinGrandSqr = dataMinGrand * dataMinGrand;
          SST += dataMinGrandSqr;
        }
      }
      rAnovaTable_.SumOfSquares( OneWayRanovaTable.TotalRowKey, SST );
    }
    #endregion
    #region Private members
    private const string numRowsName_ = "numRows";
    private const string numColsName_ = "numCols";
    private const string rowMeansName_ = "rowMeans";
    private const string columnMeansName_ = "columnMeans";
    private const string grandMeanName_ = "grandMean";
    private const string rAnovaTableName_ = "rAnovaTable";
    private int numRows_;
    private int numCols_;
    private DoubleVector rowMeans_;
    private DoubleVector columnMeans_;
    private double grandMean_;
    private OneWayRanovaTable rAnovaTable_;
    #endregion
  }
}
