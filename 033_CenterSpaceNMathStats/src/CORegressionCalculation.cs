using System;
using System.Runtime.Serialization;

using Math = System.Math;

using CenterSpace.NMath.Core;
using CenterSpace.NMath.Kernel;

namespace CenterSpace.NMath.Stats
{

/// <summary>
/// An algorithm for multiple linear regression that first computes the
/// the complete-orthogonal factorization of the regression matrix X.
/// </summary>
[Serializable]
public class CORegressionCalculation : IRegressionCalculation, ISerializable, 
    ICloneable
{
    #region Constructors

    /// <summary>
    /// Raggedness tolerance for determining rank.
    /// </summary>
    /// <param name="tolerance">Raggedness tolerance.</param>
    public CORegressionCalculation( double tolerance )
    {
        // A negative tolerance is clamped to 0 here. The Tolerance setter does not clamp it.
        tolerance_ = (tolerance >= 0)? tolerance : 0;
    }

    /// <summary>
    /// Default constructor.
    /// </summary>
    public CORegressionCalculation() : this( 0.0 ) {}

    /// <summary>
    /// Copy constructor for internal use only.
    /// </summary>
    /// <param name="si">An object holding serialized data.</param>
    /// <param name="ctx">The serialization context.</param>
    public CORegressionCalculation( SerializationInfo si, StreamingContext ctx )
    {
        tolerance_ = si.GetDouble( toleranceName_ );
        rank_ = si.GetInt32( rankName_ );
        pivots_ = (int[])si.GetValue( pivotsName_, typeof(int[]) );
        decomp_ = (DoubleMatrix)si.GetValue( decompName_, typeof(DoubleMatrix) );
    }

    #endregion

   /// <summary>
   /// Returns the available of the rank.  
   /// </summary>
   /// <remarks>
   /// <code>CORegressionCalculation</code> always has the rank available.
   /// </remarks>
   /// <returns><code>True</code> always.</returns>
   public bool RankAvailable
   {
        get
        {
            return true;
        }
   }

   /// <summary>
   /// The rank of the regression matrix
   /// </summary>
   /// <returns> The rank of the regression matrix.</returns>
    public int Rank
    {
        get
        {
            return rank_;
        }
    }

    /// <summary>
    /// Sets or gets the tolerance member.
    /// </summary>
    public double Tolerance
    {
        get
        {
            return tolerance_;
        }
            
        set
        {
            tolerance_ = value;
        }
    }


   /// <summary>
   /// Returns the availability of the XTX.  
   /// </summary>
   /// <remarks>
   /// <code>CORegressionCalculation</code> cannot efficiently return the
   /// XTX matrix. 
   /// </remarks>
   /// <returns><code>False</code> always.</returns>
   public bool XTXInvAvailable
   {
        get
        {
            return false;
        }
   }

   /// <summary>
   /// Attempting to access the XTX property throws an exception.
   /// </summary>
   /// <remarks>CO regression at present does not compute XTX.</remarks>
   public DoubleMatrix XTXInv
   {
       get
       {
           throw new NMathException( "XTXInv is not available." );
       }
   }

   /// <summary>
   /// Calculates the vector of parameters that gives the minimal SSE, given the
   /// regression matrix and vector of observations.
   /// </summary>
   /// <remarks>
   /// <para>The vector of parameters that minimizes the sum of squared errors
   /// is given by</para>
   /// <para>B = (X'X)^(-1)X'Y,</para>
   /// <para>where X is the regression matrix and Y the observations vector.</para>
   /// </remarks>
   /// <param name="regressionMatrix">The matrix of predictors.</param>
   /// <param name="observations">The vector of observations.</param>
   /// <returns>The vector of betas that minimize the sum of squared errors.</returns>
   public DoubleVector CalculateParameters( DoubleMatrix regressionMatrix, 
                                            DoubleVector observations )
   {
      if ( regressionMatrix.Rows != observations.Length )
      {
         throw new MismatchedSizeException( 
            "CO regression calculation. Number of matrix rows " +
            "not equal to vector length." );
      }

      
      // The factorization overwrites its input, so it runs on a copy. The caller's matrix is left
      // unchanged.
      decomp_ = StatsFunctions.CopyOnlyReal( regressionMatrix );
      pivots_ = new int[decomp_.Cols];
	   // The observations are cloned for the same reason. The solver overwrites obs in place with
	   // the solution.
	   var obs = (DoubleVector)observations.Clone();
	   rank_ = DotNetBlas.LeastSquareCO( decomp_.Rows, decomp_.Cols, 
                                               1, decomp_.DataBlock, decomp_.Rows, 
                                               obs.DataBlock, obs.Length, 
                                               pivots_, tolerance_ );
      // A negative return value reports the position of the bad argument.
      if ( rank_ < 0 )
      {
         string msg = string.Format( "Please notify CenterSpace technical " +
            "support with the following message:\n" + 
            "Illegal argument {0} in DotNetBlas.LeastSquareCO.", -rank_ );
         throw new NMathException(msg);
      }

      // Only the first Cols entries of obs hold the parameters.
      var slice = new Slice( 0, regressionMatrix.Cols );

      // return solution (first part of obs vector is residual vector!)
      return obs[slice];
   }

      /// <summary>
    /// Provides an object that holds CO regression calculation data.
    /// </summary>
    /// <remarks>
    /// Use in conjunction with a constructor that accepts a 
    /// <see cref="SerializationInfo">SerializationInfo</see> and a 
    /// <see cref="StreamingContext">StreamingContext</see>.
    /// </remarks>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
        si.AddValue( toleranceName_, tolerance_ );
        si.AddValue( rankName_, rank_ );
        si.AddValue( pivotsName_, pivots_ );
        // decomp_ is null until CalculateParameters has run. Before that, the declared type is
        // recorded.
        si.AddValue( decompName_, decomp_, decomp_ == null ? typeof(DoubleMatrix) : decomp_.GetType() );
    }

   public object Clone()
   {
      // Only the tolerance is carried over. The copy has no rank, pivots or decomposition until it
      // is solved again.
      var newObject = new CORegressionCalculation( tolerance_ );
      return newObject;
   }

    #region Private/Protected Fields

    // holder for column major pivot information
    private int[] pivots_;

    // decomposition data
    private DoubleMatrix decomp_;

    private int rank_;

    // serialization identifiers

    private const string toleranceName_ = "tolerance";
    private const string decompName_ = "decomp";
    private const string rankName_ = "rank";
    private const string pivotsName_ = "pivots";

    #endregion

    // raggedness tolerance
    private double tolerance_ = 0.0;
}
} // namespace CenterSpace.NMath.Stats
