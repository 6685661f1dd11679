using System;
using System.Text;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Least squares linear regression model.
  /// </summary>
  [Serializable]
  public class LinearRegression : ISerializable, ICloneable
  {

    #region Constructors

    /// <summary>
    /// Construct an empty LinearRegression model.
    /// </summary>
    /// <remarks>This constructor allocates workspace for the regression
    /// calculations that grows dynamically.  By default, 
    /// <see cref="LinearRegression.RowResizeIncrement"/> and 
    /// <see cref="LinearRegression.ColumnResizeIncrement"/> are 10, 
    /// so memory is allocated for 10 observations and 10 predictors.
    /// Memory is allocated in chunks of 10, so when an 11th predictor is added,
    /// workspace for 20 predictors is allocated.
    /// </remarks>
    public LinearRegression()
    {
      regressionData_ = new DoubleMatrix( rowResizeIncrement_, colResizeIncrement_ );
      observationData_ = new DoubleVector( rowResizeIncrement_ );
      DoubleMatrix A = new DoubleMatrix( 0, 0 );
      DoubleVector obs = new DoubleVector( 0 );
      // An empty matrix sets up an empty model that is marked not good. Data is added later
      // through the Add methods.
      SetRegressionData( A, obs, false );
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data using
    /// the regression calculation <see cref="QRRegressionCalculation"/>.
    /// </summary>
    /// <param name="data">Data frame containing the observation data and predictor data.</param>
    /// <param name="observationIndex">Index of the observations column in the DataFrame.  An
    /// index of <c>-1</c> indicates the last column of the DataFrame.</param>
    public LinearRegression( DataFrame data, int observationIndex )
      : this( data, observationIndex, DEFAULT_REGRESSION_CALCULATION )
    {
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data using 
    /// the least squares regression calculation <see cref="QRRegressionCalculation"/>.  If
    /// <paramref name="addIntercept"/> is set to true, and <c>data</c> doesn't
    /// already contain a column of all ones, the data is padded out with a column of ones
    /// so an intercept can be calculated.
    /// </summary>
    /// <param name="data">Data frame containing the observation data and predictor data.</param>
    /// <param name="observationIndex">Index of the observations column in the DataFrame.  An
    /// index of <c>-1</c> indicates the last column of the DataFrame.</param>
    /// <param name="addIntercept"><c>true</c> if an intercept calculation should be performed,
    /// <c>false</c> otherwise.</param>
    public LinearRegression( DataFrame data, int observationIndex, bool addIntercept )
      : this( data, observationIndex, addIntercept, DEFAULT_REGRESSION_CALCULATION )
    {
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data using a specified
    /// regression calculation.
    /// </summary>
    /// <param name="data">Data frame containing the observation data and predictor data.</param>
    /// <param name="observationIndex">Index of the observations column in the DataFrame.  An
    /// index of <c>-1</c> indicates the last column of the DataFrame.</param>
    /// <param name="regressionCalculator">Object that implements the specified 
    /// least squares regression calculation.</param>
    public LinearRegression( DataFrame data, int observationIndex, IRegressionCalculation regressionCalculator )
      : this( data, observationIndex, false, regressionCalculator )
    {
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data and using a specified
    /// regression calculation.  If <paramref name="addIntercept"/> is <c>true</c>, and 
	/// <paramref name="data"/> doesn't already contain a column of ones, the data is padded 
    /// out with a column of ones so an intercept can be calculated.
    /// </summary>
    /// <param name="data">Data frame containing the observation data and predictor data.</param>
    /// <param name="observationIndex">Index of the observations column in the DataFrame.  An
    /// index of <c>-1</c> indicates the last column of the DataFrame.</param>
    /// <param name="addIntercept"><c>true</c> if an intercept calculation should be performed,
    /// <c>false</c> otherwise.</param>
    /// <param name="regressionCalculator">Object that implements the specified 
    /// least squares regression calculation.</param>
    public LinearRegression( DataFrame data, int observationIndex, bool addIntercept, IRegressionCalculation regressionCalculator )
      : this( data[new Subset(data.Rows), new Subset(data.Cols).Remove(observationIndex)], data[observationIndex], addIntercept, regressionCalculator )
    {
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data using the regression 
    /// calculation <see cref="QRRegressionCalculation"/>.
    /// </summary>
    /// <param name="data">Data frame containing the predictor data.</param>
    /// <param name="observations">The observation data.</param>
    public LinearRegression( DataFrame data, IDFColumn observations )
      : this( data, observations, DEFAULT_REGRESSION_CALCULATION )
    {
    }


    /// <summary>
    /// Constructs a LinearRegression model with the specified data using the regression
    /// calculation <see cref="QRRegressionCalculation"/>.  If <paramref name="addIntercept"/>
    /// is <c>true</c>, and <c>data</c> doesn't already contain a column of all ones, 
    /// the data is padded out with a column of ones so an intercept can be calculated.
    /// </summary>
    /// <param name="data">Data frame containing the predictor data.</param>
    /// <param name="observations">The observation data.</param>
    /// <param name="addIntercept"><c>true</c> if an intercept calculation should be performed,
    /// <c>false</c> otherwise.</param>
    public LinearRegression( DataFrame data, IDFColumn observations, bool addIntercept )
      : this( data, observations, addIntercept, DEFAULT_REGRESSION_CALCULATION )
    {
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data using a specified
    /// regression calculation.
    /// </summary>
    /// <param name="data">Data frame containing the predictor data.</param>
    /// <param name="observations">The observation data.</param>
    /// <param name="regressionCalculator">Object that implements the specified 
    /// least squares regression calculation.</param>
    public LinearRegression( DataFrame data, IDFColumn observations, IRegressionCalculation regressionCalculator )
      : this( data, observations, false, regressionCalculator )
    {
    }


    /// <summary>
    /// Construct a LinearRegression model with the specified data using a specified
    /// regression calculation.  If <paramref name="addIntercept"/> is <c>true</c>, and 
    /// <paramref name="data"/> doesn't already contain a column of ones, the data is padded out 
    /// with a column of ones so an intercept can be calculated.
    /// </summary>
    /// <param name="data">Data frame containing the predictor data.</param>
    /// <param name="observations">The observation data.</param>
    /// <param name="addIntercept"><c>true</c> if an intercept calculation should be performed,
    /// <c>false</c> otherwise.</param>
    /// <param name="regressionCalculator">Object that implements the specified 
    /// least squares regression calculation.</param>
    public LinearRegression( DataFrame data, IDFColumn observations, bool addIntercept, 
      IRegressionCalculation regressionCalculator ) 
      : this( data.ToDoubleMatrix(), observations.ToDoubleVector(), addIntercept, regressionCalculator )
    {
    }


    /// <summary>
    /// Constructs a LinearRegression model with specified regression matrix and
    /// observation data, using the regression calculation <see cref="QRRegressionCalculation"/>.
    /// </summary>
    /// <param name="A">The predictor matrix.  If you wish to calculate an intercept,
    /// you must make sure that <c cref="LinearRegression.HasInterceptParameter">HasIntercept</c>
    /// is <c>true</c>, or pad <c>A</c> out with a column of ones.</param>
    /// <param name="obs">The observation data.</param>
    /// <exception cref="MismatchedSizeException">If the number of rows in 
    /// <paramref name="A"/> is not the same as the length of <paramref name="obs"/>.</exception>
    public LinearRegression( DoubleMatrix A, DoubleVector obs )
      : this( A, obs, DEFAULT_REGRESSION_CALCULATION )
    {
    }


    /// <summary>
    /// Constructs a LinearRegression model with specified regression matrix and
    /// observation data and using the specified least squares regression calculation.
    /// </summary>
    /// <param name="A">The predictor matrix.  If you wish to calculate an intercept,
    /// you must make sure that <c cref="LinearRegression.HasInterceptParameter">HasIntercept</c>
    /// is <c>true</c>, or pad <c>A</c> out with a column of ones.</param>
    /// <param name="obs">The observation data.</param>
    /// <param name="regressionCalculator">Object that implements the specified 
    /// least squares regression calculation.</param>
    /// <exception cref="MismatchedSizeException">If the number of rows in 
    /// <paramref name="A"/> is not the same as the length of <paramref name="obs"/>.</exception>
    public LinearRegression( DoubleMatrix A, DoubleVector obs, 
      IRegressionCalculation regressionCalculator )
      : this( A, obs, false, regressionCalculator )
    {
    }


    /// <summary>
    /// Constructs a LinearRegression model with specified regression matrix and
    /// observation data, using the regression calculation <see cref="QRRegressionCalculation"/>.  
    /// If <paramref name="addIntercept"/> is <c>true</c>, and <paramref name="A"/> doesn't already
    /// contain a column of all ones, the data is padded out with a column of ones so an
    /// intercept can be calculated.
    /// </summary>
    /// <param name="A">The predictor matrix.</param>
    /// <param name="obs">The observation data.</param>
    /// <param name="addIntercept">Whether to attempt to calculate an intercept.</param>
    /// <exception cref="MismatchedSizeException">If the number of rows in 
    /// <paramref name="A"/> is not the same as the length of <paramref name="obs"/>.</exception>
    public LinearRegression( DoubleMatrix A, DoubleVector obs, bool addIntercept )
      : this( A, obs, addIntercept, DEFAULT_REGRESSION_CALCULATION )
    {
    }


    /// <summary>
    /// Constructs a LinearRegression model with specified regression matrix and
    /// observation data and using the specified regression calculation.  
    /// If <paramref name="addIntercept"/> is <c>true</c>, and <paramref name="A"/> doesn't already
    /// contain a column of all ones, the data is padded out with a column of ones so an
    /// intercept can be calculated.
    /// </summary>
    /// <param name="A">The predictor matrix.</param>
    /// <param name="obs">The observation data.</param>
    /// <param name="addIntercept">Whether to attempt to calculate an intercept.</param>
    /// <param name="regressionCalculator">Object that implements the specified 
    /// least squares regression calculation.</param>
    /// <exception cref="MismatchedSizeException">If the number of rows in 
    /// <paramref name="A"/> is not the same as the length of <paramref name="obs"/>.</exception>
    public LinearRegression( DoubleMatrix A, DoubleVector obs, bool addIntercept,
      IRegressionCalculation regressionCalculator )
    {
      if( A.Rows != obs.Length )
        throw new MismatchedSizeException( "Number of rows in regression matrix does not match" +
          " the length of the observation vector." );

      this.regressionCalculator_ = (IRegressionCalculation)regressionCalculator.Clone();

      // Extra columns are reserved up front, plus one more when the ones column will be added.
      int colSize = A.Cols + colResizeIncrement_;
      if( addIntercept )
      {
        colSize++;
        hasIntercept_ = true;
      }
      else
        hasIntercept_ = FirstColumnIsAllOnes( A );

      regressionData_ = new DoubleMatrix( A.Rows + rowResizeIncrement_, colSize );
      observationData_ = new DoubleVector( A.Rows + rowResizeIncrement_ );

      SetRegressionData( A, obs, addIntercept );

    }       // LinearRegression


    #endregion // Constructors


    #region Serialization

    /// <summary>
    /// Constructs a LinearRegression model from a serialization stream
    /// </summary>
    /// <param name="si">The serialized data</param>
    /// <param name="ctx">The source and destination context of the stream</param>
    /// <seealso cref="GetObjectData"/>
    public LinearRegression( SerializationInfo si, StreamingContext ctx )
    {
      // Deserialize data members, except slices, matrix, and observations

      regressionCalculator_ = (IRegressionCalculation)si.GetValue(
        LinearRegression.regressionCalcName_, typeof( IRegressionCalculation ) );

      isGood_ = si.GetBoolean( isGoodName_ );

      errorMessage_ = si.GetString( errorMsgName_ );

      regressionData_ = (DoubleMatrix)si.GetValue(
        LinearRegression.regressionDataName_, typeof( DoubleMatrix ) );

      observationData_ = (DoubleVector)si.GetValue(
        LinearRegression.observationDataName_, typeof( DoubleVector ) );

      parameters_ = (DoubleVector)si.GetValue(
        LinearRegression.parametersName_, typeof( DoubleVector ) );

      hasIntercept_ = si.GetBoolean( hasInterceptName_ );

      rowResizeIncrement_ = si.GetInt32( rowResizeIncrementName_ );

      colResizeIncrement_ = si.GetInt32( colResizeIncrementName_ );

      yHat_ = (DoubleVector)si.GetValue(
        LinearRegression.yHatName_, typeof( DoubleVector ) );

      residuals_ = (DoubleVector)si.GetValue(
        LinearRegression.residualsName_, typeof( DoubleVector ) );

      // Reslice the regression data for the regression matrix and observation vector
      int start = si.GetInt32( regMatRowSliceStartName_ );
      int num = si.GetInt32( regMatRowSliceNumName_ );
      int stride = si.GetInt32( regMatRowSliceStrideName_ );
      regMatRowSlice_ = new Slice( start, num, stride );
      start = si.GetInt32( regMatColSliceStartName_ );
      num = si.GetInt32( regMatColSliceNumName_ );
      stride = si.GetInt32( regMatColSliceStrideName_ );
      regMatColSlice_ = new Slice( start, num, stride );

      // The regression matrix and observations are views into the workspace, so they are rebuilt
      // from the stored slices and not serialized themselves.
      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];
      observations_ = observationData_[regMatRowSlice_];

      depStdDev_ = si.GetDouble( depStdDevName_ );

      indStdDev_ = (DoubleVector)si.GetValue(
        LinearRegression.indStdDevName_, typeof( DoubleVector ) );

    }       // LinearRegression


    #endregion // Serialization


    #region Methods


    /// <summary>
    /// The regression calculation object used by the LinearRegression class.
    /// </summary>
    public IRegressionCalculation RegressionCalculator
    {
      get { return regressionCalculator_; }
      set
      {
        regressionCalculator_ = value;
      }
    }


    /// <summary>
    /// The calculated parameters used in the regression model.
    /// </summary>
    public DoubleVector Parameters
    {
      get { return (DoubleVector)parameters_.Clone(); }
    }


    /// <summary>
    /// The matrix of predictors and a column of ones if 
    /// a parameter for an intercept has been added.
    /// </summary>
    public DoubleMatrix RegressionMatrix
    {
      get { return regressionMatrix_; }

    }      // RegressionMatrix 


    /// <summary>
    /// Return the predictors in this model.  Note that this does not
    /// include a column of ones corresponding to the intercept term,
    /// if present.
    /// </summary>
    public DoubleMatrix PredictorMatrix
    {
      get
      {
        if( hasIntercept_ && regressionMatrix_.Cols > 1 )
        {
          Range all = Range.All;
          Range pred = new Range( 1, Position.End );
          return regressionMatrix_[all, pred];
        }
        else
          return regressionMatrix_;

      }       // PredictorMatrix
    }


    /// <summary>
    /// The actual values of the observed variable.
    /// </summary>
    public DoubleVector Observations
    {
      get { return observations_[regMatRowSlice_]; }

    }       // Observations


    /// <summary>
    /// The covariance matrix for the parameter estimates (Ordinary Least
    /// Squares).  
    /// </summary>
    /// <remarks>
    /// Calculated as:  <img src="Formulas/OLSCovMat.png"></img>
    /// </remarks>
    public DoubleMatrix CovarianceMatrix
    {
      get
      {
        DoubleMatrix cov = null;
        if( regressionCalculator_.XTXInvAvailable )
          cov = regressionCalculator_.XTXInv;
        else
        {
          // Fallback path: forms X'X and inverts it through LU. Throws SingularMatrixException
          // when the predictors are collinear.
          DoubleLUFact lu = new DoubleLUFact(
            NMathFunctions.TransposeProduct( regressionMatrix_, regressionMatrix_ ) );
          if( lu.IsSingular )
            throw new SingularMatrixException( "XTX is singular." );
          else
            cov = lu.Inverse();
        }

        // The result is scaled in place by Variance. When the calculator supplies XTXInv, that
        // object is the one that gets scaled, unless XTXInv returns a copy.
        cov.Scale( Variance );

        return cov;

      }       // CovarianceMatrix
    }


    /// <summary>
    /// The number of predictors used in this model (regardless of whether or 
    /// not an intercept is fitted.)
    /// </summary>
    public int NumberOfPredictors
    {
      get
      {
        return hasIntercept_ ? regressionMatrix_.Cols - 1 : regressionMatrix_.Cols;

      }       // NumberOfPredictors
    }


    /// <summary>
    /// The number of parameters estimated (including the intercept, if there is one).
    /// </summary>
    public int NumberOfParameters
    {
      get { return regressionMatrix_.Cols; }

    }


    /// <summary>
    /// The number of observations used to calculate the regression parameters
    /// and <see cref="Observations"/>.
    /// </summary>
    public int NumberOfObservations
    {
      get { return observations_.Length; }

    }       // NumberOfObservations


    /// <summary>
    /// The number of observations (rows) by which the internal workspace 
    /// is incremented when needed.
    /// </summary>
    public int RowResizeIncrement
    {
      get
      {
        return rowResizeIncrement_;
      }

      set
      {
        rowResizeIncrement_ = value;
      }

    }       // RowResizeIncrement


    /// <summary>
    /// The number of predictors (columns) by which the internal workspace
    /// is incremented when needed. 
    /// </summary>
    public int ColumnResizeIncrement
    {
      get
      {
        return colResizeIncrement_;
      }

      set
      {
        colResizeIncrement_ = value;
      }

    }       // ColumnResizeIncrement


    /// <summary>
    /// Indicates whether or not there is an estimate of the intercept parameter
    /// (not counting any predictors that might be all ones).
    /// </summary>
    public bool HasInterceptParameter
    {
      get { return hasIntercept_; }

    }


    /// <summary>
    /// Whether or not all the observations and predictors are good.
    /// </summary>
    public bool IsGood
    {
      get { return isGood_; }

    }       // IsGood


    /// <summary>
    /// If the model is not good, an error message.
    /// </summary>
    public string ParameterCalculationErrorMessage
    {
      get { return errorMessage_; }

    }       // Error message


    /// <summary>
    /// Vector of residuals: the actual observations minus the fitted values.
    /// </summary>
    public DoubleVector Residuals
    {
      get { return residuals_; }

    }


    /// <summary>
    /// The variance of the model unbiased estimate of the variance for the linear 
    /// model (Ordinary Least Squares).
    /// </summary>
    public double Variance
    {
      get
      {
        DoubleVector residuals = this.Residuals;
        // Unbiased estimate: residual sum of squares divided by n - p. When n equals p the divisor
        // is zero, which gives a NaN or infinite result. Example: RSS 18, 12 observations and 3
        // parameters give 18 / 9 = 2.
        return NMathFunctions.Dot(residuals, residuals) / ( NumberOfObservations - NumberOfParameters );
      }
    }


    /// <summary>
    /// Provides access to the intercept estimate in this model, if present.
    /// </summary>
    /// <remarks>Same as:<c>new LinearRegressionParameter(this,0).Value</c>.
    /// May be 0 if <see cref="HasInterceptParameter"/> is false.
    /// </remarks>
    public double Intercept
    {
      get
      {
        if( HasInterceptParameter )
          return new LinearRegressionParameter( this, 0 ).Value;
        else
          return 0;
      }
    }


    /// <summary>
    /// Returns an array of <c>LinearRegressionParamter</c>s for the 
    /// parameter estimates in this model, whether there are predictors
    /// or not.
    /// </summary>
    public LinearRegressionParameter[] ParameterEstimates
    {
      get
      {
        LinearRegressionParameter[] lrp = new LinearRegressionParameter[NumberOfParameters];

        for( int i = 0; i < NumberOfParameters; i++ )
          lrp[i] = new LinearRegressionParameter( this, i );

        return lrp;

      }       // ParameterEstimates
    }


    /// <summary>
    /// Calculates XTXInv directly if neccessary.  This should only
    /// be used to calculate XTXInv for QR decomposition if neccessary.
    /// </summary>
    internal DoubleMatrix XTXInv
    {
      get
      {
        // Cached until RecalculateParameters clears it. AddInterceptParameter and
        // RemoveInterceptParameter do not recalculate, so they do not clear this cache.
        if( XTXInv_ == null )
        {
          if( regressionCalculator_.XTXInvAvailable )
            XTXInv_ = regressionCalculator_.XTXInv;
          else
          {
            DoubleLUFact lu = new DoubleLUFact(
              NMathFunctions.Product( regressionMatrix_.Transpose(), regressionMatrix_ ) );
            if( lu.IsSingular )
              throw new SingularMatrixException( "XTX is singular." );
            else
              XTXInv_ = lu.Inverse();
          }
        }

        return XTXInv_;
      }
    }


    /// <summary>
    /// Recalculates the parameters for the model.  Should be called 
    /// when a predictor is added or removed or an observation is added 
    /// or removed in order to update the parameters calculation and 
    /// all related estimates.
    /// </summary>
    /// <exception cref="MismatchedSizeException">If the number of rows in 
    /// the regression matrix is not the same as the length of the 
    /// observation vector.</exception>
    public void RecalculateParameters()
    {
      // An empty matrix shouldn't get to here because
      // SetRegressionData takes care of it.

      if( regressionMatrix_.Rows > 0 && regressionMatrix_.Cols > 0 )
      {

        // Rows and observation length can diverge only through the internal slice updates. The
        // parameters stay valid only while these two match.
        if( regressionMatrix_.Rows != observations_.Length )
          throw new MismatchedSizeException( "Number of rows in regression matrix does not " +
            "match the length of the observation vector." );

        isGood_ = true;
        try
        {
          parameters_ = regressionCalculator_.CalculateParameters( regressionMatrix_, observations_ );
        }

        catch( NMathException e )
        {
          isGood_ = false;
          errorMessage_ = e.Message;
        }
        
      }

      // Set to bad if input objects were empty
      else
        isGood_ = false;

      if( isGood_ )
      {
        yHat_ = NMathFunctions.Product( regressionMatrix_, parameters_ );
        residuals_ = observations_ - yHat_;
      }
      else
      {
        yHat_ = new DoubleVector( regressionMatrix_.Rows );
        // A failed fit shares one zero vector for both the fitted values and the residuals.
        residuals_ = yHat_;
      }

      // Per-column standard deviations feed CalculateBeta.
      depStdDev_ = StatsFunctions.StandardDeviation( observations_ );

      indStdDev_ = new DoubleVector( regressionMatrix_.Cols );

      for( int i = 0; i < regressionMatrix_.Cols; i++ )
        indStdDev_[i] = StatsFunctions.StandardDeviation( regressionMatrix_.Col( i ) );

      // Invalidates the cached XTXInv so that it is rebuilt from the new data.
      XTXInv_ = null;

    }       // RecalculateParameters



    /// <summary>
    /// Add a predictor variable to the regression.  Resizes the internal workspace 
    /// for predictors if neccessary, and recalculates the parameters.
    /// </summary>
    /// <param name="predictorValues">Values of the new predictor.</param>
    /// <exception cref="MismatchedSizeException">If <c>predictorValues</c> has fewer 
    /// values than there are observations in the model.</exception>
    /// <exception cref="MismatchedSizeException">If the number of rows in 
    /// the regression matrix is not the same as the length of the 
    /// observation vector.</exception>
    public void AddPredictor( DoubleVector predictorValues )
    {
      if( predictorValues.Length != regressionMatrix_.Rows )
        throw new MismatchedSizeException(
          "Number of predictor values does not match the number of rows in regresssion matrix.",
          predictorValues.Length, regressionMatrix_.Rows, regressionMatrix_.Cols );

      // Check for resize
      if( regressionMatrix_.Cols == regressionData_.Cols )
        regressionData_.Resize( regressionData_.Rows, regressionData_.Cols + colResizeIncrement_ );

      // Slice for just the current data
      Slice dataSlice = new Slice( 0, regressionMatrix_.Rows );

      // Writes only the rows in use. Workspace rows beyond them are left as they are.
      regressionData_.Col( regressionMatrix_.Cols )[dataSlice] = predictorValues;

      // Bump up the slice of the regression data matrix
      regMatColSlice_.Set( regMatColSlice_.Start, regMatColSlice_.NumElements + 1,
        regMatColSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];

      // Recalculate the regression
      RecalculateParameters();

    }       // AddPredictor


    /// <summary>
    /// Adds predictors to the regression. Resizes the internal workspace
    /// for predictors if necessary, and recalculates the parameters.
    /// </summary>
    /// <param name="predictorValues">Values of the new predictors.</param>
    /// <exception cref="MismatchedSizeException">If the number of rows
    /// in <paramref name="predictorValues"/> doesn't match the number
    /// rows in the <see cref="RegressionMatrix"/>.</exception>
    public void AddPredictors( DoubleMatrix predictorValues )
    {
      if( predictorValues.Rows != regressionMatrix_.Rows )
        throw new MismatchedSizeException(
          "Number of predictor rows does not match the number of rows in regresssion matrix.",
          predictorValues.Rows, regressionMatrix_.Rows, regressionMatrix_.Cols );

      // Check for resize
      if( regressionMatrix_.Cols + predictorValues.Cols >= regressionData_.Cols )
        regressionData_.Resize( regressionData_.Rows,
            regressionData_.Cols + predictorValues.Cols + colResizeIncrement_ );

      Slice newCols = new Slice( regressionMatrix_.Cols, predictorValues.Cols );

      // The new block starts right after the last column in use, which is where the column slice
      // will extend to.
      regressionData_[regMatRowSlice_, newCols] = predictorValues;

      // Bump up the slice of the regression data matrix
      regMatColSlice_.Set( regMatColSlice_.Start, regMatColSlice_.NumElements + predictorValues.Cols,
        regMatColSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];

      RecalculateParameters();

    }       // AddPredictor


    /// <summary>
    /// If not present, this method attempts to add an intercept parameter estimate
    /// to the model (by assuming the existence of a column of ones).
    /// The method checks to make sure there isn't a column of ones.
    /// </summary>
    public void AddInterceptParameter()
    {
      if( hasIntercept_ )
        return;

      // Check for resize
      if( regressionMatrix_.Cols == regressionData_.Cols )
        regressionData_.Resize( regressionData_.Rows, regressionData_.Cols + colResizeIncrement_ );

      Slice all = Slice.All;

      // copy to make room for the intercept ones
      for( int i = regressionMatrix_.Cols; i >= 1; i-- )
        regressionData_.Col( i )[all] = regressionData_.Col( i - 1 )[all];

      // Add the ones column
      regressionData_.Col( 0 ).Set( all, 1.0 );

      // Bump up the slice of the regression matrix
      regMatColSlice_.Set( regMatColSlice_.Start, regMatColSlice_.NumElements + 1,
        regMatColSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];

      hasIntercept_ = true;

    }       // AddHasIntercept


    /// <summary>
    /// Removes the predictor at <paramref name="i"/> from the model and
    /// recalculates the parameters.
    /// </summary>
    /// <param name="i">The index of the predictor to retrieve.</param>
    public void RemovePredictor( int i )
    {
      RemovePredictors( i, 1 );

    }       // RemovePredictor


    /// <summary>
    /// Removes <paramref name="numberToRemove"/> predictors starting at
    /// index <paramref name="startIndex"/> (not counting the intercept
    /// if applicable).
    /// </summary>
    /// <remarks>This function does not free workspace.</remarks>
    /// <param name="startIndex">The index of the first of the first
    /// predictor to retrieve.</param>
    /// <param name="numberToRemove">The number of predictors to retrieve.
    /// </param>
    /// <exception cref="IndexOutOfRangeException"> If
    /// <paramref name="startIndex"/> + <paramref name="numberToRemove"/> 
    /// is greater than the number of predictors in the model.</exception>
    public void RemovePredictors( int startIndex, int numberToRemove )
    {
      // Range is checked against the predictor count, which excludes the intercept. Example: with
      // 4 predictors, start 1 and removing 2 leaves beyondLast 1.
      int beyondLast = PredictorMatrix.Cols - ( startIndex + numberToRemove );

      if( beyondLast < 0 )
      {
        string msg = String.Format( "Invalid index range: start = {0}, number to remove = {1}, in RemovePredictors.", startIndex, numberToRemove );
        throw new IndexOutOfRangeException( msg );
      }

      Slice all = Slice.All;

      // adjust start index if there's an intercept term!
      if( hasIntercept_ )
        startIndex++;

      int j;
      for( int i = 0; i < beyondLast; i++ )
      {
        j = i + startIndex + numberToRemove;
        // since we take positive index, we know array will exist if beyond the end!
        if( j >= regressionMatrix_.Cols ) break; //vector doesn't exist
        // Compacts the columns after the removed block leftward, one column per step. Stale
        // columns past the new end are left in place.
        regressionData_.Col( i + startIndex )[all] = regressionData_.Col( j )[all];
      }
      // No need to move the last column because the values are not used

      // Bump down the slice of the regression matrix
      regMatColSlice_.Set( regMatColSlice_.Start, regMatColSlice_.NumElements - numberToRemove,
        regMatColSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];
      RecalculateParameters();

    }       // RemovePredictors


    /// <summary>
    /// If present, removes the estimate of the intercept parameter
    /// from the model.
    /// </summary>
    public void RemoveInterceptParameter()
    {
      if( hasIntercept_ )
      {
        Slice all = Slice.All;

        // Shifts every column one place left over the intercept column. The stale last column
        // stays in the workspace, outside the slice. Parameters are not recalculated here.
        for( int i = 1; i < regressionMatrix_.Cols; i++ )
          regressionData_.Col( i - 1 )[all] = regressionData_.Col( i )[all];

        // Leave the last column

        // Bump up the slice of the regression workspace
        regMatColSlice_.Set( regMatColSlice_.Start, regMatColSlice_.NumElements - 1,
          regMatColSlice_.Stride );

        regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];
        hasIntercept_ = false;
      }

    }       // RemoveHasIntercept


    /// <summary>
    /// Adds an observation to the model and recalculates the parameter 
    /// estimates.  Resizes the internal workspace if necessary.
    /// </summary>
    /// <param name="observedPredictorValues">Observed values of the predictors.
    /// </param>
    /// <param name="observation">Value of the observation.</param>
    /// <exception cref="MismatchedSizeException"> If the length of
    /// <paramref name="observedPredictorValues"/> isn't equal to the
    /// number of predictors in the model.</exception>
    public void AddObservation( DoubleVector observedPredictorValues, double observation )
    {
      if( observedPredictorValues.Length != NumberOfPredictors )
        throw new MismatchedSizeException(
          "Number of observed predictor values is not equal to number of predictors in AddObservation()." );

      // Check for memory resize
      if( regressionData_.Rows <= regressionMatrix_.Rows )
      {
        regressionData_.Resize( regressionData_.Rows + rowResizeIncrement_, regressionData_.Cols );
        observationData_.Resize( observationData_.Length + rowResizeIncrement_ );
      }

      int start;
      if( hasIntercept_ )
      {
        start = 1;
        // Fills the intercept column for the new row so the ones column stays all ones.
        regressionData_.Row( regressionMatrix_.Rows )[0] = 1.0;
      }
      else
        start = 0;

      Slice s = new Slice( start, observedPredictorValues.Length );
      regressionData_.Row( regressionMatrix_.Rows )[s] = observedPredictorValues;

      // Bump up the slice of the regression data matrix
      regMatRowSlice_.Set( regMatRowSlice_.Start, regMatRowSlice_.NumElements + 1,
        regMatRowSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];

      // The new observation goes at the same index as the new predictor row. The old length equals
      // the old row count.
      observationData_[observations_.Length] = observation;
      observations_ = observationData_[regMatRowSlice_];

      // Recalculate the parameters
      RecalculateParameters();

    }       // AddObservation


    /// <summary>
    /// Add a matrix of observations to the regression.
    /// </summary>
    /// <param name="observedPredictorValues">Observed values of the predictors.</param>
    /// <param name="observations">Values of the observations.</param>
    public void AddObservations( DoubleMatrix observedPredictorValues, DoubleVector observations )
    {
      if( observedPredictorValues.Cols != NumberOfPredictors )
        throw new MismatchedSizeException(
          "Number of observed predictor values is not equal to number of predictors in AddObservations()." );

      if( observedPredictorValues.Rows != observations.Length )
        throw new MismatchedSizeException(
          "Number of predictor rows is not equal to number of observations in AddObservations()." );

      // Check for memory resize
      if( NumberOfObservations + observedPredictorValues.Rows > regressionData_.Rows )
      {
        regressionData_.Resize( regressionData_.Rows + observedPredictorValues.Rows + rowResizeIncrement_,
          regressionData_.Cols );
        observationData_.Resize( observationData_.Length + observedPredictorValues.Rows + rowResizeIncrement_ );
      }

      Slice addedRows = new Slice( regressionMatrix_.Rows, observedPredictorValues.Rows );
      int start;
      if( hasIntercept_ )
      {
        start = 1;
        // New rows also need 1.0 in the intercept column.
        regressionData_.Col( 0 ).Set( addedRows, 1.0 );
      }
      else
        start = 0;

      Slice addedCols = new Slice( start, observedPredictorValues.Cols );

      regressionData_[addedRows, addedCols] = observedPredictorValues;

      // Adjust and store the slices
      regMatRowSlice_.Set( regMatRowSlice_.Start, regMatRowSlice_.NumElements + observedPredictorValues.Rows,
        regMatRowSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];

      observationData_[addedRows] = observations;
      this.observations_ = observationData_[regMatRowSlice_];

      // Recalculate the parameters
      RecalculateParameters();

    }       // AddObservations


    /// <summary>
    /// Deletes a single row from the model, and recalculates the parameter estimates.
    /// </summary>
    /// <param name="row">The row to be removed.</param>
    /// <exception cref="IndexOutOfRangeException"> If 
    /// <paramref name="row"/> is invalid.</exception>
    public void RemoveObservation( int row )
    {
      RemoveObservations( row, 1 );

    }       // RemoveObservation


    /// <summary>
    /// Deletes <paramref name="numberToRemove"/> rows from the model, 
    /// starting at index <paramref name="startRow"/>, and recalculates
    /// the parameter estimates.
    /// </summary>
    /// <param name="startRow">The index of the first row to remove.</param>
    /// <param name="numberToRemove">The number of rows to remove.</param>
    /// <exception cref="IndexOutOfRangeException"> If 
    /// <paramref name="startRow"/> + <paramref name="numberToRemove"/> is
    /// invalid.</exception>
    public void RemoveObservations( int startRow, int numberToRemove )
    {
      // Rows after the removed block are shifted up. Predictor rows and observations move
      // together, so the two stay aligned.
      int beyondLast = regressionMatrix_.Rows - ( startRow + numberToRemove );

      if( beyondLast < 0 )
      {
        string msg = String.Format( "Invalid index range: start = {0}, number to remove = {1}, in RemoveObservations.", startRow, numberToRemove );
        throw new IndexOutOfRangeException( msg );
      }

      Slice all = Slice.All;

      int j, k;
      for( int i = 0; i < beyondLast; i++ )
      {
        j = i + startRow + numberToRemove;
        k = i + startRow;
        // since we take positive index, we know array will exist if beyond the end!
        if( j >= regressionMatrix_.Rows ) break; //vector doesn't exist
        regressionData_.Row( k )[all] = regressionData_.Row( j )[all];
        // Observation data must move in step with the predictor row it belongs to.
        observationData_[k] = observationData_[j];
      }
      // No need to move last rows because their values are not used

      // Bump down the slice of the regression matrix
      regMatRowSlice_.Set( regMatRowSlice_.Start, regMatRowSlice_.NumElements - numberToRemove,
        regMatRowSlice_.Stride );

      regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];
      observations_ = observationData_[regMatRowSlice_];

      // Recalculate the parameters
      RecalculateParameters();

    }       // RemoveObservations


    /// <summary>
    /// Sets the entire regression model.
    /// </summary>
    /// <param name="data">Data frame containing the predictor data.</param>
    /// <param name="observations">The observation data.</param>
    /// <param name="addIntercept"><c>true</c> if an intercept calculation should be performed,
    /// <c>false</c> otherwise.</param>
    public void SetRegressionData( DataFrame data, IDFColumn observations, bool addIntercept )
    {
      SetRegressionData( data.ToDoubleMatrix(), observations.ToDoubleVector(), addIntercept );

    }       // SetRegressionData


    /// <summary>
    /// Sets the entire regression model.
    /// </summary>
    /// <param name="A">The predictor matrix.</param>
    /// <param name="obs">The observation data.</param>
    /// <param name="addIntercept">Whether to attempt to calculate an intercept.</param>
    /// <exception cref="MismatchedSizeException"> If the number of rows in 
    /// <paramref name="A"/> is not the same as the length of 
    /// <paramref name="obs"/>.</exception>
    public void SetRegressionData( DoubleMatrix A, DoubleVector obs, bool addIntercept )
    {
      if( A.Rows != obs.Length )
        throw new MismatchedSizeException( "Number of rows in regression matrix does not match" +
          " the length of the observation vector." );

      double obsVal;

      for( int i = 0; i < obs.Length; i++ )
      {
        obsVal = obs[i];
        // NaN or infinite observations leave the model's existing data untouched and only mark it
        // bad, with an error message.
        if( Double.IsNaN( obsVal ) )
        {
          isGood_ = false;
          errorMessage_ = String.Format( "NaN value not allowed in vector at index {0}.", i );
          return;
        }
        if( Double.IsInfinity( obsVal ) )
        {
          isGood_ = false;
          errorMessage_ = String.Format( "Infinity value not allowed in vector at index {0}.", i );
          return;
        }
      }

      // Number of columns in regression matrix
      int numCols = A.Cols;
      if( addIntercept )
        numCols++;

      // Resize the workspace if neccessary.
      if( regressionData_.Cols < numCols || regressionData_.Rows < A.Rows )
      {
        // Keeps the larger existing size, otherwise allocates the needed size plus an increment.
        // ResizeAndClear discards the old contents; that is harmless here because everything is
        // rewritten.
        int cols = regressionData_.Cols > numCols ? regressionData_.Cols : numCols + colResizeIncrement_;
        int rows = regressionData_.Rows > A.Rows ? regressionData_.Rows : A.Rows + rowResizeIncrement_;
        regressionData_.ResizeAndClear( rows, cols );
      }

      // The observation workspace is sized to match the rows of the regression workspace.
      if( regressionData_.Rows > observationData_.Length )
        observationData_.ResizeAndClear( regressionData_.Rows );

      isGood_ = true;
      errorMessage_ = "There is no error message.";

      // Need to have an observation or predictor
      if( A.Rows > 0 && A.Cols > 0 )
      {
        // Construct slices

        // new data for all rows
        regMatRowSlice_ = new Slice( 0, A.Rows, 1 );

        // If there's an intercept, add a column of all ones and adjust the columns
        if( addIntercept )
        {
          Slice allCols = new Slice( 1, A.Cols );
          // Ones go in column 0 and A is copied into columns 1 onward, so parameter 0 is the
          // intercept.
          regressionData_.Col( 0 ).Set( regMatRowSlice_, 1.0 );
          regressionData_[regMatRowSlice_, allCols] = A;
          regMatColSlice_ = new Slice( 0, A.Cols + 1, 1 );
        }
        // no intercept, all new data
        else
        {
          regMatColSlice_ = new Slice( 0, A.Cols, 1 );
          regressionData_[regMatRowSlice_, regMatColSlice_] = A;
        }

        // Copy the data over
        regressionMatrix_ = regressionData_[regMatRowSlice_, regMatColSlice_];
        observationData_[regMatRowSlice_] = obs;
        observations_ = observationData_[regMatRowSlice_];

        // Run the regression
        RecalculateParameters();
      }

      else
      {
        // Empty model
        regressionMatrix_ = new DoubleMatrix( 0, 0 );
        observations_ = new DoubleVector( 0 );
        parameters_ = new DoubleVector( 0 );
        regMatRowSlice_ = new Slice( 0, 0, 1 );
        regMatColSlice_ = new Slice( 0, 0, 1 );
        yHat_ = new DoubleVector( 0 );
        residuals_ = new DoubleVector( 0 );
        indStdDev_ = new DoubleVector( 0 );
        isGood_ = false;
      }

    }       // SetRegressionMatrix


    /// <summary>
    /// A vector of predicted observations using the parameter estimates
    /// for the model.
    /// </summary>
    /// <param name="A">The independent variables.</param>
    /// <exception cref="MismatchedSizeException">If the number of columns
    /// in <paramref name="A"/> isn't equal to the <see cref="NumberOfPredictors"/>.
    /// </exception>
    /// <remarks>Same as:<c>NMathFunctions.Product(A, values)</c></remarks>
    public DoubleVector PredictedObservations( DoubleMatrix A )
    {
      if( A.Cols != NumberOfPredictors )
        throw new MismatchedSizeException( "Independent variable length not equal to number of predictors", A.Cols, NumberOfPredictors );

      DoubleVector dv;
      if( hasIntercept_ )
      {
        // Skips parameter 0 and adds it back as the intercept, so A holds only the predictors,
        // without the ones column.
        dv = NMathFunctions.Product( A, parameters_[new Range( 1, Position.End )] );
        for( int i = 0; i < dv.Length; i++ )
          dv[i] += parameters_[0];
      }
      else
        dv = NMathFunctions.Product( A, parameters_ );

      return dv;

    }       // PredictedObservations


    /// <summary>
    /// Calculates the predicted observation (for given values of the predictors) 
    /// using the parameter estimates for the model. 
    /// </summary>
    /// <param name="x">The independent variables.</param>
    /// <remarks>Same as:<c>Matrix.Product(x, values)</c></remarks>
    public double PredictedObservation( DoubleVector x )
    {
      if( x.Length != NumberOfPredictors )
        throw new MismatchedSizeException( "Independent variable length not equal to number of predictors", x.Length, NumberOfPredictors );

      double val;
      if( hasIntercept_ )
      {
        // x excludes the intercept term, so its length matches NumberOfPredictors.
        val = NMathFunctions.Dot( x, parameters_[new Range( 1, Position.End )] );
        val += parameters_[0];

      }
      else
        val = NMathFunctions.Dot( x, parameters_ );

      return val;

    }       // PredictedObservations


    /// <summary>
    /// Calculates a confidence interval for predicted values based
    /// on the parameter estimates for the model. 
    /// </summary>
    /// <param name="x">The independent variables.</param>
    /// <param name="confidenceLevel">Confidence level as described
    /// in <see cref="Interval"/>.</param>
    public Interval PredictionInterval( DoubleVector x, double confidenceLevel )
    {
      DoubleVector pred = null;

      if( hasIntercept_ )
      {
        // With an intercept, the point is prefixed with 1.0 so it lines up with the ones column of
        // the regression matrix and with the rows and columns of XTXInv.
        pred = new DoubleVector( x.Length + 1 );
        pred[0] = 1.0;
        pred[new Range( 1, Position.End, 1 )] = x;
      }
      else
        pred = x;

      // Error degrees of freedom, n - p, counting the intercept as a parameter. Example: 12
      // observations and 3 parameters give 9.
      int errorDF = NumberOfObservations - NumberOfParameters;

      TDistribution td = new TDistribution( errorDF );
      // Uses the cached XTXInv, which RecalculateParameters resets to null, so it is rebuilt for
      // the current data.
      double term = Math.Sqrt( NMathFunctions.Dot( pred,
        NMathFunctions.Product( XTXInv, pred ) ) );

      // Two-sided split of the tail probability. Example: confidenceLevel 0.95 gives prob 0.025.
      double prob = ( 1.0 - confidenceLevel ) / 2.0;
      double ppf = td.InverseCDF( 1.0 - prob );

      // Half-width is sqrt(Variance) * sqrt(x' (X'X)^-1 x) * t quantile. The quantile is taken at
      // the upper tail, so ppf is positive and plusMinus comes out positive; the bounds are then
      // written as val - plusMinus and val + plusMinus, which spans the value.
      double plusMinus = Math.Sqrt( Variance ) * term * ppf;
      double val = PredictedObservation( x );

      return new Interval( val - plusMinus, val + plusMinus, Interval.Type.ClosedInterval );

    }


    #endregion // Methods


    #region ISerializable Members


    /// <summary>
    /// Populates a <c>SerializationInfo</c> with the data needed to serialize the 
    /// LinearRegression model.
    /// </summary>
    /// <param name="si">The SerializationInfo that holds the serialized object data.</param>
    /// <param name="ctx">The StreamingContext structure that contains the source and destination of the 
    /// serialized stream associated with the SerializationInfo.</param>
    /// <seealso cref="LinearRegression(SerializationInfo, StreamingContext)"/>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // Serialize only the regressionData_ matrix, since the observationData_ and the
      // regressionMatrix_ depend on the regression data.  Also, serialize the slices.

      si.AddValue( regressionCalcName_, regressionCalculator_, regressionCalculator_.GetType() );

      si.AddValue( isGoodName_, isGood_ );

      si.AddValue( errorMsgName_, errorMessage_ );

      si.AddValue( regressionDataName_, regressionData_, regressionData_.GetType() );
      si.AddValue( regMatRowSliceStartName_, regMatRowSlice_.Start );
      si.AddValue( regMatRowSliceNumName_, regMatRowSlice_.NumElements );
      si.AddValue( regMatRowSliceStrideName_, regMatRowSlice_.Stride );
      si.AddValue( regMatColSliceStartName_, regMatColSlice_.Start );
      si.AddValue( regMatColSliceNumName_, regMatColSlice_.NumElements );
      si.AddValue( regMatColSliceStrideName_, regMatColSlice_.Stride );

      si.AddValue( observationDataName_, observationData_, observationData_.GetType() );

      si.AddValue( parametersName_, parameters_, parameters_.GetType() );

      si.AddValue( hasInterceptName_, hasIntercept_ );

      si.AddValue( rowResizeIncrementName_, rowResizeIncrement_ );

      si.AddValue( colResizeIncrementName_, colResizeIncrement_ );

      si.AddValue( yHatName_, yHat_, yHat_.GetType() );
      si.AddValue( residualsName_, residuals_, residuals_.GetType() );

      si.AddValue( depStdDevName_, depStdDev_ );

      si.AddValue( indStdDevName_, indStdDev_, indStdDev_.GetType() );

    }       // GetObjectData
    #endregion //ISerializable Members


    #region ICloneable Members


    /// <summary>
    /// Creates a Deep Copy of the regression model.
    /// </summary>
    /// <returns>The copy of the model.</returns>
    public Object Clone()
    {
      LinearRegression lr = new LinearRegression();

      lr.regressionCalculator_ = (IRegressionCalculation)regressionCalculator_.Clone();

      lr.isGood_ = isGood_;

      lr.errorMessage_ = errorMessage_;

      // The matrix and observations are cloned separately from the workspace, so in the copy they
      // are not views of its workspace. Later Add or Remove calls rebuild them from the slices.
      lr.regressionData_ = (DoubleMatrix)regressionData_.Clone();
      lr.regressionMatrix_ = (DoubleMatrix)regressionMatrix_.Clone();
      lr.regMatRowSlice_ = (Slice)regMatRowSlice_.Clone();
      lr.regMatColSlice_ = (Slice)regMatColSlice_.Clone();

      lr.observationData_ = (DoubleVector)observationData_.Clone();
      lr.observations_ = (DoubleVector)observations_.Clone();

      lr.parameters_ = (DoubleVector)parameters_.Clone();

      lr.hasIntercept_ = hasIntercept_;

      lr.rowResizeIncrement_ = rowResizeIncrement_;

      lr.colResizeIncrement_ = colResizeIncrement_;

      lr.yHat_ = (DoubleVector)yHat_.Clone();
      lr.residuals_ = (DoubleVector)residuals_.Clone();

      lr.depStdDev_ = depStdDev_;

      lr.indStdDev_ = (DoubleVector)indStdDev_.Clone();

      return lr;

    }       // Clone


    #endregion // ICloneable Members


    #region Internal Methods


    internal double CalculateBeta( int index )
    {
      // Standardized (beta) coefficient: the raw parameter scaled by predictor std dev over
      // observation std dev. Example: parameter 2.0, predictor sd 3.0, observation sd 6.0 gives
      // beta 1.0. An intercept column of ones has sd 0, so its beta is 0.
      return parameters_[index] * ( indStdDev_[index] / depStdDev_ );

    }       // CalculateBeta


    #endregion // Internal Methods


    #region Private Methods

    public static bool FirstColumnIsAllOnes( DoubleMatrix A )
    {
      // Checks column 0 only. An empty column counts as all ones.
      return FirstColumnIsAllOnes( A[Slice.All, 0] );

    }       // FirstColumnIsAllOnes


    private static bool FirstColumnIsAllOnes( DoubleVector v )
    {
      for( int i = 0; i < v.Length; i++ )
        if( v[i] != 1.0 )
          return false;

      return true;
    }


    private static bool FirstColumnIsAllOnes( DFNumericColumn c )
    {
      for( int i = 0; i < c.Count; i++ )
        if( c[i] != 1.0 )
          return false;

      return true;

    }       // FirstColumnIsAllOnes


    #endregion // Private Methods


    #region Constants and Fields


    // Default least squares regression calculation object
    [NonSerialized] public static IRegressionCalculation DEFAULT_REGRESSION_CALCULATION = new QRRegressionCalculation();

    // Constants used in  serialization routines
    private const string regressionCalcName_ = "regressionCalc";
    private const string isGoodName_ = "isGood";
    private const string errorMsgName_ = "errorMessage";
    private const string regressionMatrixName_ = "regressionMatrix";
    private const string regressionDataName_ = "regressionData";
    private const string regMatRowSliceStartName_ = "regMatRowSliceStartName";
    private const string regMatRowSliceNumName_ = "regMatRowSliceNumName";
    private const string regMatRowSliceStrideName_ = "regMatRowSliceStrideName";
    private const string regMatColSliceStartName_ = "regMatColSliceStartName";
    private const string regMatColSliceNumName_ = "regMatColSliceNumName";
    private const string regMatColSliceStrideName_ = "regMatColSliceStrideName";
    private const string observationDataName_ = "observationData";
    private const string observationsName_ = "observations";
    private const string parametersName_ = "parameters";
    private const string hasInterceptName_ = "hasIntercept";
    private const string rowResizeIncrementName_ = "rowResizeIncrement";
    private const string colResizeIncrementName_ = "colResizeIncrement";
    private const string yHatName_ = "yHat";
    private const string residualsName_ = "residuals";
    private const string depStdDevName_ = "depStdDev";
    private const string indStdDevName_ = "indStdDev";

    // Results from the regression
    bool isGood_;
    string errorMessage_;

    /// <summary>
    /// Each model starts with its own calculator instance. Clone copies the calculator instead of
    /// sharing it.
    /// </summary>
    IRegressionCalculation regressionCalculator_ = new QRRegressionCalculation();

    // Is there an intercept parameter
    bool hasIntercept_ = false;

    // Memory management variables
    int rowResizeIncrement_ = 10;
    int colResizeIncrement_ = 10;

    // Regression workspace 
    DoubleMatrix regressionData_;

    // Regression matrix
    DoubleMatrix regressionMatrix_;
    Slice regMatRowSlice_;
    Slice regMatColSlice_;

    // Workspace for observations
    DoubleVector observationData_;

    // Reference to the observations subvector from the observation workspace
    DoubleVector observations_;

    // Coefficients
    DoubleVector parameters_;

    /// <remarks> region members for internal use (ie. QR Decomposition)</remarks>
    DoubleVector yHat_;
    DoubleVector residuals_;
    double depStdDev_;
    DoubleVector indStdDev_;
    /// <summary>
    /// Cache of the inverse of X'X. Null means it is stale.
    /// </summary>
    DoubleMatrix XTXInv_ = null;

    #endregion // Constants and Fields


  }   // class LinearRegression

}       // namespace
