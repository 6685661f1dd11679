using System;
using System.Runtime.Serialization;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Models repeated measures analysis of variance (ANOVA).
  /// </summary>
  /// <remarks>
  /// <para>Develops a two-way Analysis of Variance in which both factors are repeated.
  /// For there to be no repeated factors, use the TwoWayAnova class. If there is only
  /// one repeated factor, use TwoWayRanova.
  /// </para>
  /// <para>
  /// For example, say that there are multiple subjects which take an IQ test both
  /// before and after a course. This is an example with two repeated factors,
  /// subject and course. The model used is Y<sub>ijk</sub> = a<sub>k</sub> + b<sub>j</sub> + (a &#x2A2F; b)<sub>kj</sub> + &#x3B5;<sub>ijk</sub>.
  /// a<sub>k</sub> are dummy variables for the subject factor. b<sub>j</sub> are dummy variables for the course factor.
  /// (a &#x2A2F; b)<sub>kj</sub> are dummy variables for the interaction effect of both the subject and the course factors.
  /// &#x3B5;<sub>ijk</sub> is a random disturbance.
  /// </para>
  /// <para>
  /// Two TwoWayRanovaTwo objects are considered equal if all their corresponding member variables
  /// are equal.
  /// </para>
  /// </remarks>
  /// <seealso cref="TwoWayRanova"/>
  /// <seealso cref="TwoWayAnova"/>
  /// <seealso cref="OneWayAnova"/>
  [Serializable]
  public class TwoWayRanovaTwo
    : TwoWayAnova,
    ISerializable, ICloneable
  {

    /// <summary>
    /// Start column of each design block. Parameter indices are these plus one, and the values are
    /// carried through serialization and Clone.
    /// </summary>
    private int numSubjectDummyVars_;
    private int subjectCol_;
    private int factorAssCol_;
    private int factorASubjSScol_;
    private int factorBssCol_;
    private int factorBSubjSScol_;
    private int factorInteractionCol_;

    private AnovaRegressionSubjectParam[] subjectParameters_ = null;

    /// <summary>
    /// Keys shared by GetObjectData and the deserializing constructor; both must use the same
    /// strings.
    /// </summary>
    private static readonly string numSubjectDummyVarsName_ = "numSubjectDummyVars";
    private static readonly string subjectColName_ = "subjectCol";
    private static readonly string factorAssColName_ = "factorAssCol";
    private static readonly string factorASubjSScolName_ = "factorASubjSScol";
    private static readonly string factorBssColName_ = "factorBssCol";
    private static readonly string factorBSubjSScolName_ = "factorBSubjSScol";
    private static readonly string factorInteractionColName_ = "factorInteractionCol";

    #region Constructors
    /// <summary>
    /// Constructs a TwoWayRanovaTwo analysis of variance given a <see cref="CenterSpace.NMath.Core.DataFrame">DataFrame</see>,
    /// the two repeated <see cref="CenterSpace.NMath.Stats.Factor">Factor</see> column indices for the data frame, and
    /// the column index for the response variable.
    /// </summary>
    /// <param name="data">The data frame containing the data.</param>
    /// <param name="factorAcolIndex">The index of the first factor's column.</param>
    /// <param name="factorBcolIndex">The index of the second factor's column.</param>
    /// <param name="dataColIndex">The index of the column containing the response data.</param>
    public TwoWayRanovaTwo(DataFrame data, int factorAcolIndex, int factorBcolIndex, int dataColIndex)
      : base(data, factorAcolIndex, factorBcolIndex, dataColIndex) { }

    /// <summary>
    /// Public constructor that supports the <see cref="ISerializable">ISerializable</see> interface.
    /// </summary>
    /// <param name="si"><see cref="SerializationInfo">SerializationInfo</see>.</param>
    /// <param name="ctx"><see cref="StreamingContext">StreamingContext</see>.</param>
    public TwoWayRanovaTwo(SerializationInfo si, StreamingContext ctx)
      : base(si, ctx)
    {
      numSubjectDummyVars_ = si.GetInt32(numSubjectDummyVarsName_);
      subjectCol_ = si.GetInt32(subjectColName_);
      factorAssCol_ = si.GetInt32(factorAssColName_);
      factorASubjSScol_ = si.GetInt32(factorASubjSScolName_);
      factorBssCol_ = si.GetInt32(factorBssColName_);
      factorBSubjSScol_ = si.GetInt32(factorBSubjSScolName_);
      factorInteractionCol_ = si.GetInt32(factorInteractionColName_);
      // Left null so the subject parameters are rebuilt from the restored fields on first access.
      subjectParameters_ = null;
    }

    /// <summary>
    /// Constructor seen by subclasses.  Used in cloning subclasses.
    /// </summary>
    protected TwoWayRanovaTwo() { }
    #endregion Constructors

    /// <summary>
    /// Gets the <see cref="CenterSpace.NMath.Stats.TwoWayRanovaTwoTable">TwoWayRanovaTwoTable</see>.
    /// </summary>
    public TwoWayRanovaTwoTable RanovaTable
    {
      get { return (TwoWayRanovaTwoTable)anovaTable_; }
    }

    /// <summary>
    /// Returns an array of parameters associated with the subjects in the analysis.
    /// </summary>
    public AnovaRegressionSubjectParam[] RegressionSubjectParameters
    {
      get
      {
        if (subjectParameters_ == null)
        {
          // One parameter per pair of subject dummy and non-last level, for both subject
          // interactions. For example, 4 subjects, 2 A levels and 3 B levels give 3 x (2 + 3 - 2)
          // = 9.
          int tempRows = numSubjectDummyVars_ * (factorA_.NumberOfLevels + factorB_.NumberOfLevels - 2);
          subjectParameters_ = new AnovaRegressionSubjectParam[tempRows];
          // Need to create a Subject for each variable in the X matrix

          object varName;
          // The parameter index is the block's start column plus one.
          int curCol = factorASubjSScol_ + 1;
          int paramIndex = 0;
          for (int i = 0; i < factorA_.NumberOfLevels - 1; i++)
          {
            varName = factorA_.Levels[i];
            for (int j = 0; j < numSubjectDummyVars_; j++)
            {
              subjectParameters_[paramIndex++] = new AnovaRegressionSubjectParam(lr_,
              curCol, parameterSumsOfSquares_[curCol], j, factorA_.Name, varName, 1);
              curCol++;
            }
          }
          curCol = factorBSubjSScol_ + 1;
          for (int i = 0; i < factorB_.NumberOfLevels - 1; i++)
          {
            varName = factorB_.Levels[i];
            for (int j = 0; j < numSubjectDummyVars_; j++)
            {
              subjectParameters_[paramIndex++] = new AnovaRegressionSubjectParam(lr_,
                curCol, parameterSumsOfSquares_[curCol], j, factorB_.Name, varName, 1);
              curCol++;
            }
          }
        }
        return subjectParameters_;
      }
    }

    #region ISerializable Members
    /// <summary>
    /// Populates a <see cref="SerializationInfo">SerializationInfo</see> with the data needed to serialize the target object
    /// </summary>
    /// <param name="info"><see cref="SerializationInfo">SerializationInfo</see> to populate with data.</param>
    /// <param name="context"><see cref="StreamingContext">StreamingContext</see> (reserved).</param>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);

      info.AddValue(numSubjectDummyVarsName_, numSubjectDummyVars_);
      info.AddValue(subjectColName_, subjectCol_);
      info.AddValue(factorAssColName_, factorAssCol_);
      info.AddValue(factorASubjSScolName_, factorASubjSScol_);
      info.AddValue(factorBssColName_, factorBssCol_);
      info.AddValue(factorBSubjSScolName_, factorBSubjSScol_);
      info.AddValue(factorInteractionColName_, factorInteractionCol_);
    }
    #endregion ISerializable Members

    #region ICloneable Members
    /// <summary>
    /// Returns a copy of the current TwoWayRanovaTwo object.
    /// </summary>
    /// <returns>A new TwoWayRanovaTwo, a clone of the current instance.</returns>

    public override Object Clone()
    {
      TwoWayRanovaTwo newObject = new TwoWayRanovaTwo();
      newObject.regressionMatrix_ = (DoubleMatrix)regressionMatrix_.Clone();
      newObject.observations_ = observations_;
      newObject.lr_ = (LinearRegression)lr_.Clone();

      newObject.cells_ = new DFNumericColumn[cells_.GetLength(0), cells_.GetLength(1)];
      for (int i = 0; i < cells_.GetLength(0); i++)
      {
        for (int j = 0; j < cells_.GetLength(1); j++)
          newObject.cells_[i, j] = cells_[i, j];
      }

      newObject.factorA_ = (Factor)factorA_.Clone();
      newObject.factorB_ = (Factor)factorB_.Clone();
      newObject.lrAnova_ = (LinearRegressionAnova)lrAnova_.Clone();
      // parameterSumsOfSquares_, observations_ and the cell columns are shared with this instance,
      // not copied.
      newObject.parameterSumsOfSquares_ = parameterSumsOfSquares_;

      newObject.numSubjectDummyVars_ = numSubjectDummyVars_;
      newObject.subjectCol_ = subjectCol_;
      newObject.factorAssCol_ = factorAssCol_;
      newObject.factorASubjSScol_ = factorASubjSScol_;
      newObject.factorBssCol_ = factorBssCol_;
      newObject.factorBSubjSScol_ = factorBSubjSScol_;
      newObject.factorInteractionCol_ = factorInteractionCol_;
      // The column start fields must be set before this call, because the slices in
      // CreateAnovaTable are built from them.
      newObject.CreateAnovaTable();
      subjectParameters_ = null;

      return newObject;
    }
    #endregion

    /// <summary>
    /// Builds the whole design without the base class. Blocks in order: subjects (s-1), A (a-1), A
    /// x subject, B (b-1), B x subject, A x B.
    /// </summary>
    protected override void FillInRegressionMatrix(DataFrame data, int factorAColIndex, int factorBColIndex, int dataColIndex)
    {
      // The subject count comes from cell (0,0). Every cell must list the same subjects in the
      // same order, since the k-th entry of each cell is coded as subject k.
      int repeatreps = cells_[0, 0].Count;
      numSubjectDummyVars_ = repeatreps - 1;
      int numRepeatedFactorCols = factorA_.Levels.Length - 1;
      int numNonRepeatedFactorCols = factorB_.Levels.Length - 1;
      // One design row per data frame row, so the cells must account for every row.
      int rows = data.Rows;
      // Example: s = 4, a = 2, b = 3 gives 3 + 1*4 + 2*4 + 1*2 = 17 columns.
      int cols = numSubjectDummyVars_ + numRepeatedFactorCols * (1 + numSubjectDummyVars_) +
      numNonRepeatedFactorCols * (1 + numSubjectDummyVars_) + numRepeatedFactorCols * numNonRepeatedFactorCols;

      regressionMatrix_ = new DoubleMatrix(rows, cols);
      observations_ = new DoubleVector(rows);
      Slice interactionRow = new Slice(0, 1);
      int rowIndex = 0;
      int dataForObservation = 0;
      int curRow = 0;

      for (int i = 0; i < factorA_.NumberOfLevels; i++)
      {
        for (int j = 0; j < factorB_.NumberOfLevels; j++)
        {
          dataForObservation = 0;
          for (int k = 0; k < cells_[i, j].Count; k++)
          {
            curRow = 0;
            // Subject Parameters
            subjectCol_ = curRow;

            for (int index = 0; index < numSubjectDummyVars_; index++)
            {
              // Effect coding: the last subject gets -1 in every subject column. This test comes
              // first so it takes precedence.
              if (dataForObservation == numSubjectDummyVars_)
                regressionMatrix_[rowIndex, curRow] = -1;
              else if (dataForObservation == index)
                regressionMatrix_[rowIndex, curRow] = 1;
              else
                regressionMatrix_[rowIndex, curRow] = 0;
              curRow++;
            }

            // FactorA Column
            factorAssCol_ = curRow;
            for (int index = 0; index < numRepeatedFactorCols; index++)
            {
              // Level i gets 1 in its own column, and the last level gets -1 across all A columns.
              if (i == index)
                regressionMatrix_[rowIndex, curRow] = 1;
              else if (i == factorA_.NumberOfLevels - 1)
                regressionMatrix_[rowIndex, curRow] = -1;
              else
                regressionMatrix_[rowIndex, curRow] = 0;
              curRow++;
            }

            // Subject X FactorA Columns
            factorASubjSScol_ = curRow;
            for (int index1 = 0; index1 < numRepeatedFactorCols; index1++)
            {
              for (int index2 = 0; index2 < numSubjectDummyVars_; index2++)
              {
                // These are products of the A and subject columns already written for this row, so
                // those blocks must be filled first.
                regressionMatrix_[rowIndex, curRow] = regressionMatrix_[rowIndex, factorAssCol_ + index1] *
                regressionMatrix_[rowIndex, index2];
                curRow++;
              }
            }

            // FactorB Columns
            factorBssCol_ = curRow;
            for (int index = 0; index < numNonRepeatedFactorCols; index++)
            {
              if (j == index)
                regressionMatrix_[rowIndex, curRow] = 1;
              else if (j == factorB_.NumberOfLevels - 1)
                regressionMatrix_[rowIndex, curRow] = -1;
              else
                regressionMatrix_[rowIndex, curRow] = 0;
              curRow = curRow + 1;
            }

            // Subject X Factor B Columns
            factorBSubjSScol_ = curRow;
            for (int index1 = 0; index1 < numNonRepeatedFactorCols; index1++)
            {
              for (int index2 = 0; index2 < numSubjectDummyVars_; index2++)
              {
                // Same products for B, built from the B columns written just above.
                regressionMatrix_[rowIndex, curRow] = regressionMatrix_[rowIndex, factorBssCol_ + index1] *
                regressionMatrix_[rowIndex, index2];
                curRow = curRow + 1;
              }
            }

            // Factor A and Factor B Interaction Columns
            factorInteractionCol_ = curRow;
            for (int index1 = 0; index1 < numRepeatedFactorCols; index1++)
            {
              for (int index2 = 0; index2 < numNonRepeatedFactorCols; index2++)
              {
                // Ordered A-major: for each A column, one product per B column.
                regressionMatrix_[rowIndex, curRow] = regressionMatrix_[rowIndex, factorBssCol_ + index2] *
                regressionMatrix_[rowIndex, factorAssCol_ + index1];
                curRow = curRow + 1;
              }
            }
            // The dependent variable for this observation
            observations_[rowIndex] = cells_[i, j][k];
            dataForObservation++;
            rowIndex++;
          }
        }
      }

    }

    protected override void GetRegressionFactorParameters()
    {
      // a - 1 A parameters followed by b - 1 B parameters.
      factorParameters_ = new AnovaRegressionFactorParam[factorA_.NumberOfLevels +
      factorB_.NumberOfLevels - 2];

      int curFactorParamIndex = 0;
      int curCol = factorAssCol_ + 1;
      for (int i = 0; i < factorA_.NumberOfLevels - 1; i++)
      {
        factorParameters_[curFactorParamIndex++] = new AnovaRegressionFactorParam(lr_,
          curCol, parameterSumsOfSquares_[curCol], factorA_.Name, factorA_.Levels[i], 1);
        curCol++;
      }

      curCol = factorBssCol_ + 1;
      for (int i = 0; i < factorB_.Levels.Length - 1; i++)
      {
        factorParameters_[curFactorParamIndex++] = new AnovaRegressionFactorParam(lr_,
          curCol, parameterSumsOfSquares_[curCol], factorB_.Name, factorB_.Levels[i], 1);
        curCol++;
      }
    }

    protected override void CreateAnovaTable()
    {
      // Slices are (start, count). Each starts one past the block's first column to match the
      // parameter indexing.
      Slice curParamSumSqssOfFactorAcols = new Slice(factorAssCol_ + 1, factorA_.NumberOfLevels - 1);

      Slice curParamSumSqssOfFactorBcols = new Slice(factorBssCol_ + 1, factorB_.NumberOfLevels - 1);

      Slice curParamSumSqssOfSubjectAFactorcols =
        new Slice(factorASubjSScol_ + 1, (factorA_.NumberOfLevels - 1) * numSubjectDummyVars_);

      Slice curParamSumSqssOfSubjectBFactorcols =
        new Slice(factorBSubjSScol_ + 1, (factorB_.NumberOfLevels - 1) * numSubjectDummyVars_);

      Slice curParamSumSqssOfInteractionsCols =
        new Slice(factorInteractionCol_ + 1, (factorA_.NumberOfLevels - 1) * (factorB_.NumberOfLevels - 1));

      anovaTable_ = new TwoWayRanovaTwoTable(factorA_, factorB_,
      parameterSumsOfSquares_[curParamSumSqssOfFactorAcols], parameterSumsOfSquares_[curParamSumSqssOfFactorBcols],
      parameterSumsOfSquares_[curParamSumSqssOfInteractionsCols],
      parameterSumsOfSquares_[curParamSumSqssOfSubjectAFactorcols],
      parameterSumsOfSquares_[curParamSumSqssOfSubjectBFactorcols],
      lrAnova_);
    }

    protected override void GetRegressionInteractionParameters()
    {
      interactionParameters_ = MakeInteractionParameters(factorInteractionCol_ + 1);
    }
  }
}
