using CenterSpace.NMath.Core;
using System;
using System.Runtime.Serialization;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Calculates regression parameters using a QR factorization.
  /// </summary>
  [Serializable]
  public class QRRegressionCalculation : IRegressionCalculation,
    ISerializable, ICloneable
  {
    private const string SolutionName = "Solution";
    private const string QRDecompName = "QRDecomp";
    private const string RankName = "Rank";
    private const string ToleranceName = "Tolerance";

    private QRDecomp decomp_;
    private int rank_;
    /// <summary>
    /// This starts as an empty vector so that Clone and GetObjectData work before Solve has been
    /// called.
    /// </summary>
    private DoubleVector soln_ = new DoubleVector( 0 );
    private double tolerance_ = 0;

    /// <summary>
    /// Creates an unfactored QRRegressionCalculation. If no tolerance is supplied
    /// zero is used.
    /// </summary>
    public QRRegressionCalculation()
    {
      decomp_ = new QRDecomp();
    }
    /// <summary>
    /// Create a QRRegressionCalculation from the regression matrix
    /// <paramref name="A"/>. Zero is used as the tolerance.
    /// </summary>
    /// <param name="A"></param>
    /// <remarks>
    /// <para>
    /// Create a QRRegressionCalculation given the "theoretical" regression
    /// matrix, <paramref name="A"/>. Zero is used as the tolerances.
    /// </para>
    /// </remarks>
    public QRRegressionCalculation(DoubleMatrix A)
    {
      Factor(A, 0);
    }
    /// <summary>
    /// Create a QRRegressionCalculation from the regression matrix
    /// <paramref name="A"/>.
    /// </summary>
    /// <param name="A">The regression matrix.</param>
    /// <param name="tolerance">The factorization tolerance.</param>
    /// <remarks>
    /// <para>
    /// Create a QRRegressionCalculation given the "theoretical" regression
    /// matrix, <paramref name="A"/>. The <paramref name="tolerance"/> is
    /// used in the calculation of matrix rank.
    /// </para>
    /// </remarks>
    public QRRegressionCalculation(DoubleMatrix A, double tolerance)
    {
      Factor(A, tolerance);
    }

    /// <summary>
    /// Construct a QRRegressionCalculation from the serialization stream.
    /// </summary>
    public QRRegressionCalculation(SerializationInfo si, StreamingContext ctx)
    {
      soln_ = (DoubleVector)si.GetValue(SolutionName, typeof(DoubleVector));
      decomp_ = (QRDecomp)si.GetValue(QRDecompName, typeof(QRDecomp));
      rank_ = si.GetInt32(RankName);
      tolerance_ = si.GetDouble(ToleranceName);
    }

    /// <summary>
    /// Gets the number of data points 
    /// </summary>
    public int Rows
    {
      get { return decomp_.Rows; }
    }
    /// <summary>
    /// Gets the number of parameters in the regression model.
    /// </summary>
    public int Cols
    {
      get { return decomp_.Cols; }
    }

    /// <summary>
    /// Gets the rank of the regression matrix. Always available.
    /// </summary>
    public bool RankAvailable
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the rank of the regression matrix. This value depends on the
    /// tolerance used in the factorization.
    /// </summary>
    public int Rank
    {
      get { return rank_; }
    }
    /// <summary>
    /// Returns true if there are more rows than columns and the 
    /// <see cref="Rank"/> is equal to the number of columns. If 
    /// <see cref="IsGood"/> is true the class can produce valid regression
    /// parameter calculations .
    /// </summary>
    public bool IsGood
    {
      get 
      {
        if ( ( Rows < Cols ) || ( rank_ < Cols ) )
          return false;
        return true;
      }
    }
    /// <summary>
    /// The tolerance used in computing matrix rank (default zero).
    /// </summary>
    /// <remarks>
    /// <para>
    /// Negative values are disallowed. The tolerance setting is used with the
    /// next factorization only. To use a new tolerance in an already factored matrix,
    /// use one of the <see cref="IRegressionCalculation.Factor(DoubleMatrix)"/>
    /// methods, specifying the new tolerance.
    /// </para>
    /// </remarks>
    public double Tolerance
    {
      get { return tolerance_; }
      // Negative values are stored as zero rather than rejected.
      set { tolerance_ = ( value >= 0 ) ? value : 0; }
    }
    /// <summary>
    /// Returns true if the weight matrix is good, that is invertible.
    /// </summary>
    /// <remarks>
    /// <para>
    /// In some implementations, the computation of the "XtXInv" weight matrix
    /// (<a href="http://en.wikipedia.org/wiki/Ordinary_least_squares#Properties">(X<sup>T</sup>X)<sup>-1</sup></a>)
    /// is much more efficient. If such an implementation is available
    /// <see cref="XTXInvAvailable"/> indicates this.
    /// </para>
    /// </remarks>
    public bool XTXInvAvailable
    {
      get
      {
        if ( decomp_.Pivoting )
          return false;
        return true;
      }
    }
    /// <summary>
    /// Get "weight" matrix from the factorization. Part of result of linear
    /// regression and used to compute parameter standard errors and the like.
    /// </summary>
    public DoubleMatrix XTXInv
    {
      get
      {
        if ( decomp_.Pivoting )
          throw new NMathException( "XTXInv not supported." );
        // Without pivoting, (X^T X)^-1 = R^-1 R^-T, which avoids forming X^T X.
        DoubleMatrix rInv = decomp_.RInv();
        return NMathFunctions.Product( rInv, rInv.Transpose() );
      }
    }
    /// <summary>
    /// Factor the regression matrix.
    /// </summary>
    /// <param name="A">The regression matrix.</param>
    /// <param name="tolerance">Tolerance used in computing matrix rank.</param>
    public void Factor( DoubleMatrix A, double tolerance )
    {
      tolerance_ = tolerance;

      // Factoring replaces the earlier decomposition but leaves soln_ in place, so ResidualVector
      // would use a stale solution until Solve is called again.
      decomp_ = new QRDecomp( A );
      DoubleMatrix r = decomp_.R;

      // calculate rank; count non-zeros on diagonal of R
      int minSize = Rows < Cols ? Rows : Cols;
      for ( rank_ = 0; rank_ < minSize; ++rank_ )
        if ( Math.Abs( r[rank_, rank_] ) <= tolerance )
          break;
    }
    /// <summary>
    /// Factor a regression matrix. Zero is used as the tolerance.
    /// </summary>
    /// <param name="A">The regression matrix.</param>
    public void Factor( DoubleMatrix A )
    {
      Factor( A, 0 );
    }
    /// <summary>
    /// Solve the regression model.
    /// </summary>
    /// <remarks>
    /// Solve the linear regression problem for the linear model assumptons:
    /// <i>b = Ax</i>
    /// </remarks>
    public DoubleVector Solve( DoubleVector b )
    {
      if ( b.Length != Rows )
        throw new MismatchedSizeException( "Solve QR Least Squares.",
          Rows, Cols, b.Length );

      // This computes x = P R^-1 Q^T b. The pivoting permutation is applied last to restore the
      // original parameter order.
      DoubleVector qtb = decomp_.QTx( b );

      soln_ = decomp_.Px( decomp_.RInvx( qtb ) );
      return soln_;
    }
    /// <summary>
    /// Vector or residual errors for the solution. The errors for the solution
    /// of the regression model 
    /// </summary>
    /// <remarks>
    /// <para>
    /// Result is the vector r = Ax-b where "A" is the factored matrix, x is
    /// the solution vector from <see cref="Solve"/> and b is the model outcome.
    /// </para>
    /// <para>
    /// Very good to use this to test the values returned by the regression
    /// model.
    /// </para>
    /// </remarks>
    public DoubleVector ResidualVector( DoubleVector b )
    {
      // A is rebuilt as Q R P^T applied to the last solution, so Solve must have run on this same
      // factorization first.
      return decomp_.Qx( decomp_.Rx( decomp_.PTx( soln_ ) ) ) - b;
    }
    /// <summary>
    /// Error vector (Euclidean) norm squared. Used for calculating variance.
    /// </summary>
    /// <param name="b"></param>
    /// <returns>The error norm squared.</returns>
    /// <remarks>
    /// <para>
    /// Result is ||Ax-b||<sup>2</sup> where "A" is the factored matrix, x is
    /// the solution vector from <see cref="Solve"/> and b is the model outcome.
    /// </para>
    /// </remarks>
    public double ResidualNormSqr( DoubleVector b )
    {
      DoubleVector r = ResidualVector( b );
      double norm = 0;
      for ( int i = 0; i < r.Length; ++i )
        norm += r[i] * r[i];

      return norm;
    }

    /// <summary>
    /// Returns a deep copy of this <c>QRRegressionCalculation</c>
    /// </summary>
    public object Clone()
    {
      QRRegressionCalculation qr = new QRRegressionCalculation();
      qr.decomp_ = (QRDecomp)decomp_.Clone();
      qr.rank_ = rank_;
      qr.tolerance_ = tolerance_;
      if ( soln_.Length > 0 )
        qr.soln_ = (DoubleVector)soln_.Clone();
      else
        qr.soln_ = new DoubleVector( 0 );

      return qr;
    }
    /// <summary>
    /// Used when serializing the
    /// object for use by serialization infrastructure.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( QRDecompName, decomp_, decomp_.GetType() );
      if ( soln_ == null )
        soln_ = new DoubleVector( 0 );

      si.AddValue( SolutionName, soln_, soln_.GetType() );
      si.AddValue( RankName, rank_ );
      si.AddValue( ToleranceName, tolerance_ );
    }
    #region IRegressionCalculation Members

    /// <summary>
    /// Factor regressionMatrix and then solve the problem for observations.
    /// </summary>
    /// <param name="regressionMatrix">The regression matrix that was
    /// factored for this regression model.</param>
    /// <param name="observations">The observations.</param>
    /// <returns>Regression model parameters.</returns>
    public DoubleVector CalculateParameters( DoubleMatrix regressionMatrix,
      DoubleVector observations )
    {
      Factor( regressionMatrix, tolerance_ );
      // The check requires at least as many rows as columns and full column rank at the current
      // tolerance before solving.
      if ( !IsGood )
        throw new SingularMatrixException(
          "Solve QR Least squares: Matrix does not have full rank." );
      return Solve( observations );
    }
    #endregion
  }
}
