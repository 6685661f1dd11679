using System;
using System.Data;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Models repeated measures analysis of variance (ANOVA).
  /// </summary>
  /// <remarks>
  /// <para>Develops a two-way Analysis of Variance in which one factor is repeated.
  /// For there to be no repeated factors, use the TwoWayAnova class. If there are
  /// two repeated factors, use TwoWayRanovaTwo.
  /// </para>
  /// <para>
  /// For example, say there are measurements
  /// made on each subject at various times, and there are multiple subjects in both
  /// a control group and a treatment group. This example would have a repeated factor
  /// "time" and a factor, without repetitions, "group". The model used is Y<sub>ijk</sub> = b<sub>j</sub>+P<sub>i(j)</sub>+d<sub>k</sub>+(b &#x2A2F; d)<sub>ij</sub>+&#x3B5;<sub>ijk</sub>.
  /// b<sub>j</sub> are dummy variables for the group factor. P<sub>i(j)</sub> are dummy variables for the random
  /// effect of subjects in groups. d<sub>k</sub> are dummy variables for time, the repeated factor. (b &#x2A2F; d)<sub>ij</sub> are
  /// the dummy variables for the interaction effect of both the group and the time factors.
  /// &#x3B5;<sub>ijk</sub> is a random disturbance.
  /// </para>
  /// <para>
  /// Two TwoWayRanova objects are considered equal if all their corresponding member variables
  /// are equal.
  /// </para>
  /// </remarks>
  /// <seealso cref="TwoWayRanovaTwo"/>
  /// <seealso cref="TwoWayAnova"/>
  /// <seealso cref="OneWayAnova"/>
  [Serializable]
  public class TwoWayRanova
    : TwoWayAnova,
    ISerializable, ICloneable
  {

    /// <summary>
    /// Serialization keys. GetObjectData and the deserializing constructor must use identical
    /// strings, or a stored object cannot be read back.
    /// </summary>
    private const string nonRepeatedSubjectCountsName_ = "nonRepeatedSubjectCounts";
    private const string numSubjectDummyVarsName_ = "numSubjectDummyVars";
    /// <summary>
    /// Subject count for each level of the non-repeated factor, in factorB_ level order, taken from
    /// the first repeated level.
    /// </summary>
    private int[] nonRepeatedSubjectCounts_;
    /// <summary>
    /// Sum over groups of (subjects - 1). For example, groups of 3 and 4 subjects give 2 + 3 = 5.
    /// </summary>
    private int numSubjectDummyVars_;

    private AnovaRegressionSubjectParam[] subjectParameters_ = null;

    #region Constructors
    /// <summary>
    /// Constructs a TwoWayRanova analysis of variance given a <see cref="CenterSpace.NMath.Core.DataFrame">DataFrame</see>,
    /// the repeated and non-repeated <see cref="CenterSpace.NMath.Stats.Factor">Factor</see> column indices for the data frame, and
    /// the column index for the response variable.
    /// </summary>
    /// <param name="data">The data frame containing the data.</param>
    /// <param name="repeatedFactorColIndex">The index of the column of the repeated factor.</param>
    /// <param name="nonRepeatedFactorColIndex">The index of the column of the non-repeated factor.</param>
    /// <param name="dataColIndex">The index of the column containing the response data.</param>
    public TwoWayRanova(DataFrame data, int repeatedFactorColIndex, int nonRepeatedFactorColIndex, int dataColIndex)
      : base(data, repeatedFactorColIndex, nonRepeatedFactorColIndex, dataColIndex) { }

    /// <summary>
    /// Public constructor that supports the <see cref="ISerializable">ISerializable</see> interface.
    /// </summary>
    /// <param name="si"><see cref="SerializationInfo">SerializationInfo</see>.</param>
    /// <param name="ctx"><see cref="StreamingContext">StreamingContext</see>.</param>
    public TwoWayRanova(SerializationInfo si, StreamingContext ctx)
      : base(si, ctx)
    {
      numSubjectDummyVars_ = si.GetInt32(numSubjectDummyVarsName_);
      nonRepeatedSubjectCounts_ = (int[])si.GetValue(nonRepeatedSubjectCountsName_, typeof(int[]));
      // Left null so the subject parameters are rebuilt from the restored fields on first access.
      subjectParameters_ = null;
    }

    /// <summary>
    /// Constructor seen by subclasses.  Used in cloning subclasses.
    /// </summary>
    protected TwoWayRanova() { }
    #endregion Constructors

    /// <summary>
    /// Gets the <see cref="CenterSpace.NMath.Stats.TwoWayRanovaTable">TwoWayRanovaTable</see>.
    /// </summary>
    public TwoWayRanovaTable RanovaTable
    {
      get { return (TwoWayRanovaTable)anovaTable_; }
    }

    /// <summary>
    /// Returns an array of parameters associated with the subjects in the analysis.
    /// </summary>
    public AnovaRegressionSubjectParam[] RegressionSubjectParameters
    {
      get
      {
        // Built once and cached. A group with n subjects yields n - 1 parameters, so the array
        // length equals numSubjectDummyVars_.
        if (subjectParameters_ == null)
        {
          // Need to create a Subject for each variable in the X matrix
          subjectParameters_ = new AnovaRegressionSubjectParam[numSubjectDummyVars_];

          object varName;
          // Subject parameters start at index 1, the same range CreateAnovaTable sums for the
          // Subjects row.
          int curCol = 1;
          int paramIndex = 0;
          for (int i = 0; i < factorB_.NumberOfLevels; i++)
          {
            varName = factorB_.Levels[i];
            for (int j = 0; j < (nonRepeatedSubjectCounts_[i] - 1); j++)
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

      info.AddValue(nonRepeatedSubjectCountsName_, nonRepeatedSubjectCounts_,
      nonRepeatedSubjectCounts_.GetType());
      info.AddValue(numSubjectDummyVarsName_, numSubjectDummyVars_);
    }
    #endregion ISerializable Members

    #region ICloneable Members
    /// <summary>
    /// Returns a copy of the current TwoWayRanova object.
    /// </summary>
    /// <returns>A new TwoWayRanova, a clone of the current instance.</returns>
    public override Object Clone()
    {
      TwoWayRanova newObject = new TwoWayRanova();
      newObject.regressionMatrix_ = (DoubleMatrix)regressionMatrix_.Clone();
      // observations_, the cell columns and parameterSumsOfSquares_ are assigned by reference, so
      // the clone shares them with this instance.
      newObject.observations_ = observations_;
      newObject.lr_ = (LinearRegression)lr_.Clone();

      // The array is new, but each element is the same column object held by this instance.
      newObject.cells_ = new DFNumericColumn[cells_.GetLength(0), cells_.GetLength(1)];
      for (int i = 0; i < cells_.GetLength(0); i++)
      {
        for (int j = 0; j < cells_.GetLength(1); j++)
          newObject.cells_[i, j] = cells_[i, j];
      }

      newObject.factorA_ = (Factor)factorA_.Clone();
      newObject.factorB_ = (Factor)factorB_.Clone();
      newObject.lrAnova_ = (LinearRegressionAnova)lrAnova_.Clone();
      newObject.parameterSumsOfSquares_ = parameterSumsOfSquares_;
      newObject.nonRepeatedSubjectCounts_ = (int[])nonRepeatedSubjectCounts_.Clone();
      newObject.numSubjectDummyVars_ = numSubjectDummyVars_;
      // The table is rebuilt rather than copied, so every field it reads (factors, lrAnova_, sums
      // of squares, subject dummy count) must be assigned before this call.
      newObject.CreateAnovaTable();
      subjectParameters_ = null;

      return newObject;
    }
    #endregion

    /// <summary>
    /// Adds subject-within-group dummy columns in front of the base design. Rows are consumed in
    /// blocks: repeated level outermost, then group, then that group's subjects.
    /// </summary>
    protected override void FillInRegressionMatrix(DataFrame data, int repeatedFactorColIndex, int nonRepeatedFactorColIndex, int dataColIndex)
    {
      base.FillInRegressionMatrix(data, repeatedFactorColIndex, nonRepeatedFactorColIndex, dataColIndex);

      int numNonRepeated = factorB_.NumberOfLevels;
      int numRepeated = factorA_.NumberOfLevels;

      // Treat repeated subjects as subjects nested in Factor B
      nonRepeatedSubjectCounts_ = new int[numNonRepeated];
      numSubjectDummyVars_ = 0;

      for (int i = 0; i < factorB_.NumberOfLevels; i++)
      {
        // Counts come from the first repeated level only, so every repeated level must hold the
        // same number of subjects per group.
        nonRepeatedSubjectCounts_[i] = cells_[0, i].Count;
        numSubjectDummyVars_ += (cells_[0, i].Count - 1);
      }
      DoubleMatrix expandedMatrix = new DoubleMatrix(regressionMatrix_.Rows, regressionMatrix_.Cols + numSubjectDummyVars_);
      // Base columns move to the right-hand end. Columns 0 to numSubjectDummyVars_ - 1 hold the
      // subject dummies.
      Slice endingColumns = new Slice(expandedMatrix.Cols - regressionMatrix_.Cols, regressionMatrix_.Cols);
      Slice all = Slice.All;
      expandedMatrix[all, endingColumns] = regressionMatrix_;

      // all and endingColumns are reused as moving windows only after the full copy above. Copying
      // after they are narrowed would place the base design wrongly.
      int curRow = 0;
      int curCol = 0;

      // curCol resets for each repeated level, so a subject keeps the same dummy columns at every
      // level of the repeated factor.
      for (int i = 0; i < numRepeated; i++)
      {
        for (int j = 0; j < numNonRepeated; j++)
        {
          all.Set(curRow, nonRepeatedSubjectCounts_[j], 1);
          endingColumns.Set(curCol, (nonRepeatedSubjectCounts_[j] - 1), 1);
          // Example: a group of 3 subjects gets the 3 x 2 block [1 0; 0 1; -1 -1].
          FillInSubjectMatrix(expandedMatrix[all, endingColumns]);
          curRow += nonRepeatedSubjectCounts_[j];
          curCol += nonRepeatedSubjectCounts_[j] - 1;
        }
        curCol = 0;
      }

      regressionMatrix_ = expandedMatrix;
    }

    protected override void GetRegressionFactorParameters()
    {
      // Factor parameters begin right after the subject parameters at indices 1 to
      // numSubjectDummyVars_.
      factorParameters_ = MakeFactorParameters(numSubjectDummyVars_ + 1);
    }

    /// <summary>
    /// Effect coding for one group. The first Rows - 1 subjects each get 1 in their own column, and
    /// the last subject gets -1 in every column.
    /// </summary>
    protected void FillInSubjectMatrix(DoubleMatrix subjectMatrix)
    {
      subjectMatrix.Set(Slice.All, Slice.All, 0.0);
      Slice firstRowToSecondToTheLast = new Slice(0, (subjectMatrix.Rows - 1));
      subjectMatrix.Diagonal().Set(firstRowToSecondToTheLast, 1.0);
      subjectMatrix.Row(subjectMatrix.Rows - 1).Set(Slice.All, -1.0);
    }

    protected override void CreateAnovaTable()
    {
      // Range ends are inclusive, so 1 to n covers the n subject parameters. The rest goes to the
      // table, which splits it by level counts.
      Range subjectDummyVarCols = new Range(1, numSubjectDummyVars_);
      Range factorCols = new Range(numSubjectDummyVars_ + 1, parameterSumsOfSquares_.Length - 1);

      anovaTable_ = new TwoWayRanovaTable(factorA_, factorB_,
        parameterSumsOfSquares_[subjectDummyVarCols],
        parameterSumsOfSquares_[factorCols], lrAnova_);
    }

    protected override void GetRegressionInteractionParameters()
    {
      // The first num_Subjects_ + numRepeatedLevels_ + numNonRepeatedLevels_ - 1
      // factors are not part of the interaction effect. 
      int firstInteractionCol = numSubjectDummyVars_ + factorA_.NumberOfLevels +
      factorB_.NumberOfLevels - 1;
      interactionParameters_ = MakeInteractionParameters(firstInteractionCol);
    }
  }
}
