using System;
using System.Data;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Performs a two way ANOVA on the specified data.
  /// </summary>
  [Serializable]
  public class TwoWayAnova : ISerializable, ICloneable
  {
    /// <summary>
    /// The dependent data.
    /// </summary>
    protected DoubleVector observations_;
    /// <summary>
    /// The regression matrix.
    /// </summary>
    protected DoubleMatrix regressionMatrix_;
    /// <summary>
    /// The underlying regression.
    /// </summary>
    protected LinearRegression lr_;
    /// <summary>
    /// The cells.
    /// </summary>
    protected DFNumericColumn[,] cells_;

    /// <summary>
    /// The first factor.
    /// </summary>
    protected Factor factorA_;
    /// <summary>
    /// The second factor.
    /// </summary>
    protected Factor factorB_;

    /// <summary>
    /// The <see cref="LinearRegressionAnova"/>.
    /// </summary>
    protected LinearRegressionAnova lrAnova_;

    /// <summary>
    /// The sums of squares for the parameters.
    /// </summary>
    protected DoubleVector parameterSumsOfSquares_;
    /// <summary>
    /// The factor portions of the regression parameters.
    /// </summary>
    protected AnovaRegressionFactorParam[] factorParameters_ = null;
    /// <summary>
    /// The interaction portions of the regression parameters.
    /// </summary>
    protected AnovaRegressionInteractionParam[] interactionParameters_ = null;
    /// <summary>
    /// The intercept portion of the regression parameters.
    /// </summary>
    protected AnovaRegressionParameter interceptParameter_ = null;

    /// <summary>
    /// The <see cref="AnovaTable"/>.
    /// </summary>
    protected TwoWayAnovaTable anovaTable_;

    /// <summary>
    /// Computes an analysis of variance for a two-factor fexperiment involving the specified factors.
    /// </summary>
    /// <param name="data">
    /// Data frame that contains everything.
    /// </param>
    /// <param name="factorAColIndex">
    /// Index of the column containing factor A.
    /// </param>
    /// <param name="factorBColIndex">
    /// Index of the column containing factor B.
    /// </param>
    /// <param name="dataColIndex">
    /// Index of the column containing the data to perform the anova on.
    /// </param>
    public TwoWayAnova(DataFrame data, int factorAColIndex, int factorBColIndex, int dataColIndex)
    {
      // Missing values are rejected before any cell is formed, so a NaN can never reach the
      // regression fit.
      if (StatsFunctions.NaNCheck(data[dataColIndex]))
        throw new InvalidArgumentException("Data for two-way ANOVA cannot contain missing values (NaNs).");
      try
      {
        // Runs the whole pipeline: factors, cells, design matrix, fit, sequential sums of squares,
        // and finally the table.
        ComputeAnova(data, factorAColIndex, factorBColIndex, dataColIndex);
      }
      catch (InvalidArgumentException e) when (e.Message != unbalancedDataMessage_)
      {
        throw new InvalidArgumentException("Data in column \"" + data[dataColIndex].Label + "\" could not be converted to floating-point values.");
      }
    }

    /// <summary>
    /// Returns the <see cref="AnovaTable"/> for this anova.
    /// </summary>
    /// <remarks>
    /// The table consists of the number of degrees of freedom, sums of
    /// squares, mean squares, F statistics and P values.
    /// </remarks>
    public TwoWayAnovaTable AnovaTable
    {
      get
      {
        return this.anovaTable_;
      }
    }

    /// <summary>
    /// Gets the grand mean the data.
    /// </summary>
    public double GrandMean
    {
      get
      {
        // Parameter 0 is the intercept. With effect coding in a balanced design, the intercept
        // equals the mean of the cell means.
        return this.lr_.Parameters[0];
      }
    }

    /// <summary>
    /// Gets the collection of factor parameters.
    /// </summary>
    public AnovaRegressionFactorParam[] RegressionFactorParameters
    {
      get
      {
        // The parameter arrays are built on first use and then cached. They are null again after
        // deserialization, so they are rebuilt from lr_ and parameterSumsOfSquares_.
        if (this.factorParameters_ == null)
        {
          GetRegressionFactorParameters();
        }
        return this.factorParameters_;
      }
    }

    /// <summary>
    /// Gets the indicator factor parameters that correspond to the interaction between
    /// the factors in the experiment.
    /// </summary>
    /// <value>The parameters that correspond to the interaction factor coefficients.</value>
    /// <remarks>
    /// These parameters are indicator factors that correspond to the interaction between
    /// the factors in the experiment.
    /// </remarks>
    public AnovaRegressionInteractionParam[] RegressionInteractionParameters
    {
      get
      {
        if (this.interactionParameters_ == null)
        {
          GetRegressionInteractionParameters();
        }
        return this.interactionParameters_;
      }
    }

    /// <summary>
    /// Gets regression intercept parameter object.
    /// </summary>
    public AnovaRegressionParameter RegressionInterceptParameter
    {
      get
      {
        if (this.interceptParameter_ == null)
        {
          GetRegressionInterceptParameter();
        }
        return this.interceptParameter_;
      }
    }

    /// <summary>
    /// Returns a copy of the cell's data.
    /// </summary>
    /// <param name="factorAName">
    /// Factor A's name.
    /// </param>
    /// <param name="factorALevel">
    /// Factor A's level.
    /// </param>
    /// <param name="factorBName">
    /// Factor B's name.
    /// </param>
    /// <param name="factorBLevel">
    /// Factor B's level.
    /// </param>
    /// <returns>
    /// A <see cref="DFNumericColumn"/> that contains the data
    /// for a given cell.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// Thrown when passed factor names and levels do not exist in the
    /// design.
    /// </exception>
    public DFNumericColumn GetCellData(string factorAName, object factorALevel,
      string factorBName, object factorBLevel)
    {
      Factor factor_1, factor_2;
      object factor_1Level, factor_2Level;

      // User could have these swapped, in which case we'll be kind and swap them for them!
      if (factorAName.Equals(this.factorA_.Name))
      {
        factor_1 = this.factorA_;
        factor_1Level = factorALevel;
        factor_2 = this.factorB_;
        factor_2Level = factorBLevel;
      }
      else
      {
        factor_1 = this.factorB_;
        factor_1Level = factorBLevel;
        factor_2 = this.factorA_;
        factor_2Level = factorALevel;
      }

      // Level positions index straight into cells_, whose first dimension is factor A's levels and
      // whose second is factor B's.
      int fact_1LevelIndex = Array.IndexOf(this.factorA_.Levels, factor_1Level);
      int fact_2LevelIndex = Array.IndexOf(this.factorB_.Levels, factor_2Level);

      if (fact_1LevelIndex < 0 || fact_2LevelIndex < 0)
      {
        string msg = "No cell for factor A = {0}, factor A level = {1}, factor B = {2}, factor B level = {3}";
        string err_msg = string.Format(msg, factorAName, factorALevel, factorBName,
          factorBLevel);
        throw new InvalidArgumentException(err_msg);
      }

      // A clone is returned so callers cannot change the stored cell that later mean queries read.
      return (DFNumericColumn)this.cells_[fact_1LevelIndex, fact_2LevelIndex].Clone();
    }

    /// <summary>
    /// Returns the mean of the dependent variable for a given factor combination.
    /// </summary>
    /// <param name="factorAName">
    /// Factor A's name.
    /// </param>
    /// <param name="factorALevel">
    /// Factor A's level.
    /// </param>
    /// <param name="factorBName">
    /// Factor B's name.
    /// </param>
    /// <param name="factorBLevel">
    /// Factor B's level.
    /// </param>
    /// <returns>
    /// The mean of the dependent variable for a given factor combination.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// Thrown when passed factor names and levels do not exist in the
    /// design.
    /// </exception>
    public double GetMeanForCell(string factorAName, object factorALevel,
      string factorBName, object factorBLevel)
    {
      IDFColumn cellData = GetCellData(factorAName, factorALevel, factorBName, factorBLevel);
      // Every cell holds the same number of observations, so this is never a mean over an empty
      // column.
      return StatsFunctions.Mean(cellData);
    }

    /// <summary>
    /// Computes the mean of the dependent variable for a single level of the given factor.
    /// </summary>
    /// <param name="factorName">
    /// Name of the factor for which the level's mean is computed.
    /// </param>
    /// <param name="factorLevel">
    /// The level of the factor.
    /// </param>
    /// <returns>
    /// The mean of the dependent variable for the given factor level.
    /// </returns>
    /// <exception cref="InvalidArgumentException">
    /// Thrown when passed factor names and levels do not exist in the
    /// design.
    /// </exception>
    public double GetMeanForFactorLevel(string factorName, object factorLevel)
    {
      double factorLevelMean = 0;

      if (factorName.Equals(this.factorA_.Name))
      {
        int factorLevelIndex = Array.IndexOf(this.factorA_.Levels, factorLevel);
        if (factorLevelIndex < 0)
        {
          throw new InvalidArgumentException("No level = " +
            factorLevel + " for factor " + factorName + " in two way ANOVA.");
        }

        // Averages the cell means without weights. Because every cell has equal size, this equals
        // the plain mean of all observations at this level. For example, cell means 2 and 4 give
        // 3.
        for (int j = 0; j < this.factorB_.NumberOfLevels; ++j)
        {
          factorLevelMean += StatsFunctions.Mean(this.cells_[factorLevelIndex, j]);
        }
        // Dividing by B's level count is correct because exactly one cell exists for each level of
        // B.
        factorLevelMean /= this.factorB_.NumberOfLevels;
      }
      else if (factorName.Equals(this.factorB_.Name))
      {
        int factorLevelIndex = Array.IndexOf(this.factorB_.Levels, factorLevel);
        if (factorLevelIndex < 0)
        {
          throw new InvalidArgumentException("No level = " +
            factorLevel + " for factor " + factorName + " in two way ANOVA.");
        }

        for (int i = 0; i < this.factorA_.NumberOfLevels; ++i)
        {
          factorLevelMean += StatsFunctions.Mean(this.cells_[i, factorLevelIndex]);
        }
        factorLevelMean /= this.factorA_.NumberOfLevels;
      }
      else
      {
        throw new InvalidArgumentException("No factor: " + factorName + " for two way ANOVA.");
      }

      return factorLevelMean;
    }

    /// <summary>
    /// Returns the two way ANOVA regression factor parameter corresponding to the
    /// given factor.
    /// </summary>
    /// <param name="factorName">
    /// Name of the factor from which to get the factor parameter.
    /// </param>
    /// <param name="factorLevel">
    /// The factor's level.
    /// </param>
    /// <returns>
    /// A <see cref="AnovaRegressionFactorParam"/> associated with the given factor.
    /// </returns>
    public AnovaRegressionFactorParam GetRegressionFactorParameter(string factorName,
      object factorLevel)
    {
      AnovaRegressionFactorParam[] params_ = this.RegressionFactorParameters;
      for (int i = 0; i < params_.Length; ++i)
      {
        // Returns null rather than throwing when no parameter matches. Only the first a-1 levels
        // of A and the first b-1 levels of B have parameters, so the last level of each factor
        // always yields null.
        if (params_[i].FactorName.Equals(factorName) &&
          params_[i].FactorLevel.Equals(factorLevel))
        {
          return params_[i];
        }
      }

      return null;
    }

    /// <summary>
    /// Returns the two way ANOVA regression interaction parameter corresponding to the
    /// given factor.
    /// </summary>
    /// <param name="factorAName">
    /// Name of the factor from which to get the factor parameter.
    /// </param>
    /// <param name="factorALevel">
    /// The factor's level.
    /// </param>
    /// <param name="factorBName">
    /// Name of the factor from which to get the factor parameter.
    /// </param>
    /// <param name="factorBLevel">
    /// The factor's level.
    /// </param>
    /// <returns>
    /// A <see cref="AnovaRegressionInteractionParam"/> for a given factor combination.
    /// </returns>
    public AnovaRegressionInteractionParam GetRegressionInteractionParameter(
      string factorAName, object factorALevel,
      string factorBName, object factorBLevel)
    {
      AnovaRegressionInteractionParam[] params_ = this.RegressionInteractionParameters;
      for (int i = 0; i < params_.Length; ++i)
      {
        if ((params_[i].FactorAName.Equals(factorAName) &&
          params_[i].FactorALevel.Equals(factorALevel) &&
          params_[i].FactorBName.Equals(factorBName) &&
          params_[i].FactorBLevel.Equals(factorBLevel)))
        {
          return params_[i];
        }
        else if ((params_[i].FactorAName.Equals(factorBName) &&
          params_[i].FactorALevel.Equals(factorBLevel) &&
          params_[i].FactorBName.Equals(factorAName) &&
          params_[i].FactorBLevel.Equals(factorALevel)))
        {
          return params_[i];
        }
      }
      // Null means no match, which includes any combination that involves either factor's last
      // level.
      return null;
    }

    #region Protected Implementation

    /// <summary>
    /// Used only by Clone, which fills every field itself.
    /// </summary>
    protected TwoWayAnova()
    {

    }

    /// <summary>
    /// Makes the array of model factor parameters.
    /// </summary>
    /// <param name="sumOfSquaresIndex">
    /// Index into the sums of squares that was accumulated when the
    /// anova model was built.
    /// </param>
    protected AnovaRegressionFactorParam[] MakeFactorParameters(int sumOfSquaresIndex)
    {
      // There are (a-1) + (b-1) slots, one per effect-coded main-effect column. For example, a=3
      // and b=4 gives 3 + 2 = 5 slots.
      AnovaRegressionFactorParam[] param =
        new AnovaRegressionFactorParam[this.factorA_.NumberOfLevels +
        (this.factorB_.NumberOfLevels - 2)];
      
      int paramIndex = 0;
      // Parameters follow the column order of the design matrix: A's columns first, then B's.
      // sumOfSquaresIndex must advance in that same order so that each parameter is paired with
      // its own sequential sum of squares.
      for (int i = 0; i < this.factorA_.NumberOfLevels - 1; ++i)
      {
        param[paramIndex++] = new AnovaRegressionFactorParam(this.lr_,
          sumOfSquaresIndex,
          this.parameterSumsOfSquares_[sumOfSquaresIndex],
          this.factorA_.Name,
          this.factorA_.Levels[i],
          1.0);
        ++sumOfSquaresIndex;
      }

      for (int j = 0; j < this.factorB_.Levels.Length - 1; ++j)
      {
        param[paramIndex++] = new AnovaRegressionFactorParam(this.lr_,
          sumOfSquaresIndex,
          this.parameterSumsOfSquares_[sumOfSquaresIndex],
          this.factorB_.Name,
          this.factorB_.Levels[j],
          1.0);
        ++sumOfSquaresIndex;
      }
      return param;
    }

    /// <summary>
    /// Creates <see cref="AnovaTable"/>.
    /// </summary>
    protected virtual void CreateAnovaTable()
    {
      // Element 0, the intercept's sum of squares, is dropped. This shifts every index used by the
      // table down by one compared with parameterSumsOfSquares_.
      Range range = new Range(1, Position.End);
      this.anovaTable_ = new TwoWayAnovaTable(
        this.factorA_,
        this.factorB_,
        this.parameterSumsOfSquares_[range],
        this.lrAnova_);
    }

    /// <summary>
    /// Calculates the vectors of sums of squares for each model factor.
    /// </summary>
    protected void ComputeFactorSumsOfSquares()
    {
      // Holds one extra slot: index 0 is the intercept and index k+1 is design column k. For
      // example, 5 design columns give length 6.
      this.parameterSumsOfSquares_ = new DoubleVector(this.regressionMatrix_.Cols + 1);
      LinearRegression regression = new LinearRegression();

      LinearRegressionAnova anovaTab;

      Slice slice = new Slice(1, 1);

      double regSumOfSquares = 0;

      // Compute sum of squares for Grand Mean
      regression.SetRegressionData(
        this.regressionMatrix_[Slice.All, new Slice(0, 1)],
        this.observations_,
        true
        );

      anovaTab = new LinearRegressionAnova(regression);
      regSumOfSquares = anovaTab.RegressionSumOfSquares;

      regression.SetRegressionData(
        this.regressionMatrix_[Slice.All, new Slice(0, 1)],
        this.observations_,
        false
        );

      anovaTab = new LinearRegressionAnova(regression);
      this.parameterSumsOfSquares_[0] = anovaTab.RegressionSumOfSquares - regSumOfSquares;

      // Reset so that the first pass through the loop records the full regression sum of squares
      // of column 0 with an intercept.
      regSumOfSquares = 0;

      // go through each column adding them and recording the changes in regression sums
      // of squares
      for (int xCol = 0; xCol < this.regressionMatrix_.Cols; ++xCol)
      {
        // Selects columns 0..xCol, meaning the first xCol+1 columns, starting at 0 with stride 1.
        slice.Set(0, xCol + 1, 1);

        regression.SetRegressionData(
          this.regressionMatrix_[Slice.All, slice],
          this.observations_,
          true
          );

        // A nested fit of a full-rank balanced design is expected to succeed, so a failed fit here
        // is treated as an internal error.
        if (!regression.IsGood)
        {
          throw new NMathException("Catastrophic failure. Contact CenterSpace Software " +
            "technical support (support@fenrario.net).  This error should not occur.");
        }

        anovaTab = new LinearRegressionAnova(regression);

        // For example, if the regression sum of squares goes from 10.0 to 13.5 when this column is
        // added, 3.5 is stored for it.
        this.parameterSumsOfSquares_[xCol + 1] = anovaTab.RegressionSumOfSquares - regSumOfSquares;
        regSumOfSquares = anovaTab.RegressionSumOfSquares;
      }


    }

    /// <summary>
    /// The serialization information name for the regression matrix.
    /// </summary>
    private static readonly string regressionMatrixName_ = "regressionMatrix";

    /// <summary>
    /// The serialization information name for the observations vector.
    /// </summary>
    private static readonly string observationsName_ = "observations";

    /// <summary>
    /// The serialization information name for the linear regression.
    /// </summary>
    private static readonly string lrName_ = "lr";

    /// <summary>
    /// The serialization information name for the cells.
    /// </summary>
    private static readonly string cellsName_ = "cells";

    /// <summary>
    /// The serialization information name for factor A.
    /// </summary>
    private static readonly string factorAName_ = "factorA";

    /// <summary>
    /// The serialization information name for factor B.
    /// </summary>
    private static readonly string factorBName_ = "factorB";

    /// <summary>
    /// The serialization information name for the anova regression.
    /// </summary>
    private static readonly string lrAnovaName_ = "lrAnova";

    /// <summary>
    /// The serialization information name for the sum of squares for each parameter
    /// for the anova regression.
    /// </summary>
    private static readonly string parameterSumsOfSquaresName_ = "parameterSumsOfSquares";

    /// <summary>
    /// The serialization information name for the anova table.
    /// </summary>
    private static readonly string anovaTableName_ = "anovaTable";

    /// <summary>
    /// The message used when the cells do not all hold the same number of observations.
    /// </summary>
    private static readonly string unbalancedDataMessage_ = "Data has missing elements.";

    /// <summary>
    /// Serialization constructor.
    /// </summary>
    public TwoWayAnova(SerializationInfo si, StreamingContext ctx)
    {
      // Only the computed state is restored. Nothing is refitted from the data frame.
      this.regressionMatrix_ = (DoubleMatrix)si.GetValue(regressionMatrixName_, typeof(DoubleMatrix));
      this.observations_ = (DoubleVector)si.GetValue(observationsName_, typeof(DoubleVector));
      this.lr_ = (LinearRegression)si.GetValue(lrName_, typeof(LinearRegression));
      this.cells_ = (DFNumericColumn[,])si.GetValue(cellsName_, typeof(DFNumericColumn[,]));
      this.factorA_ = (Factor)si.GetValue(factorAName_, typeof(Factor));
      this.factorB_ = (Factor)si.GetValue(factorBName_, typeof(Factor));
      this.lrAnova_ = (LinearRegressionAnova)si.GetValue(lrAnovaName_, typeof(LinearRegressionAnova));
      this.parameterSumsOfSquares_ = (DoubleVector)si.GetValue(parameterSumsOfSquaresName_, typeof(DoubleVector));
      this.anovaTable_ = (TwoWayAnovaTable)si.GetValue(anovaTableName_, typeof(TwoWayAnovaTable));

      // The caches are not serialized. Resetting them to null makes the lazy getters rebuild them.
      this.factorParameters_ = null;
      this.interactionParameters_ = null;
      this.interceptParameter_ = null;

    }

    /// <summary>
    /// Serialization info function.
    /// </summary>
    public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      // The keys must match the ones read in the serialization constructor.
      info.AddValue(regressionMatrixName_, this.regressionMatrix_, this.regressionMatrix_.GetType());
      info.AddValue(observationsName_, this.observations_, this.observations_.GetType());
      info.AddValue(lrName_, this.lr_, this.lr_.GetType());
      info.AddValue(cellsName_, this.cells_, this.cells_.GetType());
      info.AddValue(factorAName_, this.factorA_, this.factorA_.GetType());
      info.AddValue(factorBName_, this.factorB_, this.factorB_.GetType());
      info.AddValue(lrAnovaName_, this.lrAnova_, this.lrAnova_.GetType());
      info.AddValue(parameterSumsOfSquaresName_, this.parameterSumsOfSquares_, this.parameterSumsOfSquares_.GetType());
      info.AddValue(anovaTableName_, this.anovaTable_, this.anovaTable_.GetType());
    }

    /// <summary>
    /// Clones this anova.
    /// </summary>
    /// <returns>A copy of this anova.</returns>
    public virtual object Clone()
    {
      TwoWayAnova newObj = new TwoWayAnova();
      newObj.regressionMatrix_ = (DoubleMatrix)this.regressionMatrix_.Clone();
      // Shared by reference, not copied. Both instances see any change made to this vector.
      newObj.observations_ = this.observations_; // immutable
      newObj.lr_ = (LinearRegression)this.lr_.Clone();
      newObj.cells_ = new DFNumericColumn[this.cells_.GetLength(0),
        this.cells_.GetLength(1)];
      
      for (int i = 0; i < this.cells_.GetLength(0); ++i)
      {
        for (int j = 0; j < this.cells_.GetLength(1); ++j)
        {
          // Cell columns are shared rather than cloned. GetCellData hands out clones, so callers
          // never receive these shared instances.
          newObj.cells_[i, j] = this.cells_[i, j]; // immutable
        }
      }

      newObj.factorA_ = (Factor)this.factorA_.Clone();
      newObj.factorB_ = (Factor)this.factorB_.Clone();
      newObj.lrAnova_ = (LinearRegressionAnova)this.lrAnova_.Clone();
      // Shared by reference. The parameter caches are left null in the copy and are rebuilt lazily
      // from this shared vector.
      newObj.parameterSumsOfSquares_ = this.parameterSumsOfSquares_; // immutable
      newObj.anovaTable_ = (TwoWayAnovaTable)this.anovaTable_.Clone();

      return newObj;
    }

    /// <summary>
    /// String function.
    /// </summary>
    /// <returns>A description of this anova.</returns>
    /// <remarks>
    /// Returns the string form of <see cref="AnovaTable"/>.
    /// </remarks>
    public override string ToString()
    {
      return this.AnovaTable.ToString();
    }

    /// <summary>
    /// Builds the design matrix.
    /// </summary>
    /// <param name="data">
    /// Dataframe that contains the data.
    /// </param>
    /// <param name="factorAColIndex">
    /// Index of the column containing factor A.
    /// </param>
    /// <param name="factorBColIndex">
    /// Index of the column containing factor B.
    /// </param>
    /// <param name="dataColIndex">
    /// Index of the column containing the data to perform the anova on.
    /// </param>
    protected virtual void FillInRegressionMatrix(DataFrame data, int factorAColIndex,
      int factorBColIndex, int dataColIndex)
    {
      // number of columns = (number of levels of 'a' - 1) + (number of levels of 'b' - 1)
      //                   + (number of levels of a - 1) * (number of levels of b - 1)
      int regMatrixCols = (this.factorA_.NumberOfLevels - 1) + (this.factorB_.NumberOfLevels - 1)
        + (this.factorA_.NumberOfLevels - 1) * (this.factorB_.NumberOfLevels - 1);

      // One row for each observation. Rows are grouped by cell, with A as the outer loop and B as
      // the inner, so observations_ does not follow the data frame's row order.
      this.regressionMatrix_ = new DoubleMatrix(data.Rows, regMatrixCols);
      this.observations_ = new DoubleVector(data.Rows);

      DoubleVector aFactorCoeff = new DoubleVector(this.factorA_.NumberOfLevels -
        1);
      DoubleVector bFactorCoeff = new DoubleVector(this.factorB_.NumberOfLevels -
        1);

      int dataCount = 0;
      for (int a = 0; a < this.factorA_.NumberOfLevels; ++a)
      {
        for (int b = 0; b < this.factorB_.NumberOfLevels; ++b)
        {
          // This is effect coding. Level i < a-1 sets column i to 1 and the others to 0. The last
          // level sets every column to -1. For a=3: level 0 is (1,0), level 1 is (0,1), and level
          // 2 is (-1,-1). Each column therefore sums to zero over the levels, which makes the
          // intercept the grand mean.
          for (int aLev = 0; aLev < this.factorA_.NumberOfLevels - 1; ++aLev)
          {
            if (aLev == a)
            {
              aFactorCoeff[aLev] = 1.0;
            }
            else if (a == this.factorA_.NumberOfLevels - 1)
            {
              aFactorCoeff[aLev] = -1.0;
            }
            else
            {
              aFactorCoeff[aLev] = 0.0;
            }
          }

          // Factor B uses the same effect coding, with its last level encoded as all -1.
          for (int bLev = 0; bLev < this.factorB_.NumberOfLevels - 1; ++bLev)
          {
            if (bLev == b)
            {
              bFactorCoeff[bLev] = 1.0;
            }
            else if (b == this.factorB_.NumberOfLevels - 1)
            {
              bFactorCoeff[bLev] = -1.0;
            }
            else
            {
              bFactorCoeff[bLev] = 0.0;
            }
          }

          // Every observation in a cell shares one design row, because the row depends only on the
          // cell.
          DoubleVector matrixRow = MakeRegressionMatrixRow(aFactorCoeff, bFactorCoeff);

          // dataCount only stays within data.Rows because every row belongs to exactly one cell.
          for (int k = 0; k < this.cells_[a, b].Count; ++k)
          {
            this.regressionMatrix_.Row(dataCount)[Slice.All] = matrixRow;
            this.observations_[dataCount] = this.cells_[a, b][k];
            ++dataCount;
          }
        }
      }
    }

    private void GetRegressionInterceptParameter()
    {
      this.interceptParameter_ = new AnovaRegressionParameter(
        this.lr_,
        0,
        this.parameterSumsOfSquares_[0]
        );
    }

    /// <summary>
    /// Listing of regression factor parameters.
    /// </summary>
    /// <remarks>
    /// Only call this after building regression matrix and creating factors.
    /// </remarks>
    protected virtual void GetRegressionFactorParameters()
    {
      // Index 0 is the intercept, so the factor parameters start at index 1 in
      // parameterSumsOfSquares_.
      this.factorParameters_ = MakeFactorParameters(1);
    }

    /// <summary>
    /// Makes the array of model interaction factor parameters.
    /// </summary>
    /// <param name="sumOfSquaresIndex">
    /// Index into the sums of squares that was accumulated when the
    /// anova model was built.
    /// </param>
    protected AnovaRegressionInteractionParam[] MakeInteractionParameters(int sumOfSquaresIndex)
    {
      // There is one interaction parameter for each product column. For example, a=3 and b=4 gives
      // 2·3 = 6.
      int nOfLevs = (this.factorA_.Levels.Length - 1) * (this.factorB_.Levels.Length - 1);

      AnovaRegressionInteractionParam[] param =
        new AnovaRegressionInteractionParam[nOfLevs];

      int paramIndex = 0;
      for (int a = 0; a < this.factorA_.Levels.Length - 1; ++a)
      {
        for (int b = 0; b < this.factorB_.Levels.Length - 1; ++b)
        {
          param[paramIndex++] = new AnovaRegressionInteractionParam(
            this.lr_,
            sumOfSquaresIndex,
            this.parameterSumsOfSquares_[sumOfSquaresIndex],
            this.factorA_.Name,
            this.factorA_.Levels[a],
            this.factorB_.Name,
            this.factorB_.Levels[b]
            );
          ++sumOfSquaresIndex;
        }
      }

      return param;
    }

    protected virtual void GetRegressionInteractionParameters()
    {
      // Skips the intercept slot and the (a-1) + (b-1) main-effect slots: 1 + (a-1) + (b-1) =
      // a+b-1. For a=3 and b=4 this gives 6.
      int index = (this.factorA_.NumberOfLevels + this.factorB_.NumberOfLevels) - 1;
      this.interactionParameters_ = MakeInteractionParameters(
        index);
    }

    private DoubleVector MakeRegressionMatrixRow(DoubleVector factorAcoeff,
      DoubleVector factorBcoeff)
    {
      // The layout is [A codes | B codes | A×B products]. The products are ordered with A's index
      // outer and B's index inner, and this order must match MakeInteractionParameters.
      DoubleVector row = new DoubleVector(factorAcoeff.Length + factorBcoeff.Length +
        (factorAcoeff.Length * factorBcoeff.Length));
      Slice slice = new Slice(0, factorAcoeff.Length);
      row[slice] = factorAcoeff;
      slice.Set(factorAcoeff.Length, factorBcoeff.Length, 1);
      row[slice] = factorBcoeff;
      int interactInd = factorAcoeff.Length + factorBcoeff.Length;
      for (int i = 0; i < factorAcoeff.Length; ++i)
      {
        for (int j = 0; j < factorBcoeff.Length; ++j)
        {
          // For example, a row coded A=(-1,-1) and B=(1,0) gets the products (-1,0,-1,0).
          row[interactInd] = factorAcoeff[i] * factorBcoeff[j];
          ++interactInd;
        }
      }

      return row;
    }

    /// <summary>
    /// Computes anova.
    /// </summary>
    /// <param name="data">
    /// Data frame that contains everything.
    /// </param>
    /// <param name="factorAColIndex">
    /// Index of the column containing factor A.
    /// </param>
    /// <param name="factorBColIndex">
    /// Index of the column containing factor B.
    /// </param>
    /// <param name="dataColIndex">
    /// Index of the column containing the data to perform the anova on.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// Data to perform ANOVA on cannot be converted to floating-point values.
    /// </exception>
    protected virtual void ComputeAnova(DataFrame data, int factorAColIndex,
      int factorBColIndex, int dataColIndex)
    {
      // The factor levels fix both dimensions of cells_ and the meaning of each design column, so
      // they must be read before any later step runs.
      this.factorA_ = data.GetFactor(factorAColIndex);
      this.factorB_ = data.GetFactor(factorBColIndex);

      // Must run before FillInRegressionMatrix, which reads both the cell sizes and the cell
      // values.
      MakeCellData(data, factorAColIndex, factorBColIndex, dataColIndex);

      FillInRegressionMatrix(data, factorAColIndex, factorBColIndex, dataColIndex);

      // The full model includes an intercept, which matches the intercept column that
      // ComputeFactorSumsOfSquares adds to its nested fits.
      this.lr_ = new LinearRegression(this.regressionMatrix_, this.observations_, true);
      this.lrAnova_ = new LinearRegressionAnova(this.lr_);
      ComputeFactorSumsOfSquares();

      // Must come last because the table reads both parameterSumsOfSquares_ and lrAnova_.
      CreateAnovaTable();
    }

    /// <summary>
    /// Breaks up data accoding to cells.
    /// </summary>
    /// <param name="data">
    /// Data frame that contains everything.
    /// </param>
    /// <param name="factorAColIndex">
    /// Index of the column containing factor A.
    /// </param>
    /// <param name="factorBColIndex">
    /// Index of the column containing factor B.
    /// </param>
    /// <param name="dataColIndex">
    /// Index of the column containing the data to perform the anova on.
    /// </param>
    /// <exception cref="InvalidArgumentException">
    /// Thrown when factor levels unbalanced - i.e., all cells must have an
    /// equal number of observations.
    /// </exception>
    private void MakeCellData(DataFrame data, int factorAColIndex,
      int factorBColIndex, int dataColIndex)
    {
      // cellSubset[a,b] selects the data frame rows with A at level a and B at level b.
      Subset[,] cellSubset = Subset.GetGroupings(this.factorA_, this.factorB_);

      this.cells_ = new DFNumericColumn[this.factorA_.NumberOfLevels,
        this.factorB_.NumberOfLevels];
      
      for (int a = 0; a < this.factorA_.NumberOfLevels; ++a)
      {
        for (int b = 0; b < this.factorB_.NumberOfLevels; ++b)
        {
          // Balance rule: no cell may be empty, and all cells must match the size of cell [0,0].
          // For example, sizes 3,3,3,2 are rejected.
          if (cellSubset[a, b].Length == 0 ||
            (cellSubset[a, b].Length != cellSubset[0, 0].Length))
          {
            throw new InvalidArgumentException(unbalancedDataMessage_);
          }

          // Non-numeric columns are converted into a new numeric column. A conversion failure
          // throws InvalidArgumentException.
          if (data[dataColIndex, cellSubset[a, b]] is DFNumericColumn)
          {
            this.cells_[a, b] = (DFNumericColumn)(data[dataColIndex, cellSubset[a, b]]);
          }
          else
          {
            this.cells_[a, b] = new DFNumericColumn("cells",
              data[dataColIndex, cellSubset[a, b]]);
          }
        }
      }
    }

    #endregion

  }
}
