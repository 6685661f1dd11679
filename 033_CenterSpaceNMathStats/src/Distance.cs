using System;
using System.Runtime.Serialization;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Class for computing the distance metrics between data vectors.
  /// </summary>
  public class Distance
  {
    /// <summary>
    /// Delegate for functions that compute the distance between two data vectors.
    /// </summary>
    public delegate double Function( DoubleVector data1, DoubleVector data2 );

    #region Static Distance Methods

    /// <summary>
    /// Vector metric using the power distance, <c>(sum_over_i( |data1[i] -
    ///  data2[i]|^p ) )^(1/r)</c>.
    /// </summary>
    public static Function PowerFunction( double p, double r )
    {
      // The functor holds p and r, and the delegate returned is bound to it, so the values are
      // fixed for that delegate.
      PowerDistance pd = new PowerDistance( p, r );
      return pd.Function;
    }




    /// <summary>
    /// Vector metric using the Euclidean distance, <c>sqrt( sum_over_i( data1[i] -
    /// data2[i] )^2 ) )</c>.
    /// </summary>
    /// <remarks> 
    /// Throws a <c>MismatchedSizeException</c> if dimensions don't agree; returns NaN
    /// if no element pair gives a defined difference.
    /// </remarks>
    public static double EuclideanDistance( DoubleVector data1, DoubleVector data2 )
    {
      if( data1.Length != data2.Length )
        throw new MismatchedSizeException( "EuclideanDistance", data1.Length, data2.Length );

      double delta;  // temporary cache value
      double squaredDistance = 0.0;
      int count = 0;    // number of valid (non-NaN) values

      for( int i = 0; i < data1.Length; i++ )
      {
        // A NaN in either vector makes delta NaN, so that pair is skipped rather than spoiling the
        // sum.
        delta = (data1[i] - data2[i]) * (data1[i] - data2[i]);
        if( !Double.IsNaN( delta ) )
        {
          squaredDistance += delta;
          // The count only tells whether any pair was defined; the sum is not rescaled for skipped
          // pairs.
          count++;
        }
      }

      // With no defined pair, including empty vectors, the result is NaN rather than zero. For
      // example, (1,NaN) and (4,2) give 3.
      if( count == 0 )
        return Double.NaN;
      else
        return System.Math.Sqrt( squaredDistance );
    }


    /// <summary>
    /// Vector metric using the squared Euclidean distance, <c>sum_over_i( data1[i] -
    /// data2[i] )^2 )</c>.
    /// </summary>
    /// <remarks> 
    /// Throws a <c>MismatchedSizeException</c> if dimensions don't agree; returns NaN
    /// if no element pair gives a defined difference.
    /// </remarks>
    public static double SquaredEuclideanDistance( DoubleVector data1, DoubleVector data2 )
    {

      if( data1.Length != data2.Length )
        throw new MismatchedSizeException( "SquaredEuclideanDistance", data1.Length, data2.Length );

      double delta;  // temporary cache value
      double squaredDistance = 0.0;
      int count = 0;    // number of valid (non-NaN) values

      for( int i = 0; i < data1.Length; i++ )
      {
        // Pairs where either value is NaN are skipped.
        delta = (data1[i] - data2[i]) * (data1[i] - data2[i]);
        if( !Double.IsNaN( delta ) )
        {
          squaredDistance += delta;
          count++;
        }
      }

      // NaN here tells apart "no usable pairs" from a real distance of zero.
      if( count == 0 )
        return Double.NaN;
      else
        return squaredDistance;
    }


    /// <summary>
    /// Vector metric using the 'city block' distance, <c>sum_over_i( |data1[i] -
    /// data2[i]|) )</c>.  Also known as the Manhattan distance.
    /// </summary>
    /// <remarks> 
    /// Throws a <c>MismatchedSizeException</c> if dimensions don't agree; returns NaN
    /// if no element pair gives a defined difference.
    /// </remarks>
    public static double CityBlockDistance( DoubleVector data1, DoubleVector data2 )
    {
      if( data1.Length != data2.Length )
        throw new MismatchedSizeException( "CityBlockDistance", data1.Length, data2.Length );

      double delta;  // temporary cache value
      double distance = 0.0;
      int count = 0;    // number of valid (non-NaN) values

      for( int i = 0; i < data1.Length; i++ )
      {
        // A NaN on either side gives a NaN difference and the pair is dropped; for example, (1,5)
        // and (4,1) give 3+4=7.
        delta = Math.Abs( data1[i] - data2[i] );
        if( !Double.IsNaN( delta ) )
        {
          distance += delta;
          count++;
        }
      }

      // Empty or all-NaN input returns NaN instead of zero.
      if( count == 0 )
        return Double.NaN;
      else
        return distance;
    }


    /// <summary>
    /// Vector metric using the greatest coordinate difference distance,
    /// <c>max_i(|data1[i] - data2[i]|) )</c>.
    /// </summary>
    /// <remarks> 
    /// Throws a <c>MismatchedSizeException</c> if dimensions don't agree; returns NaN
    /// if no element pair gives a defined difference.
    /// </remarks>
    public static double MaximumDistance( DoubleVector data1, DoubleVector data2 )
    {
      if( data1.Length != data2.Length )
        throw new MismatchedSizeException( "MaximumDistance", data1.Length, data2.Length );

      double delta;  // temporary cache value
      // MinValue only seeds the comparison; a defined delta is never negative, so the first
      // defined pair always replaces it.
      double distance = double.MinValue;
      int count = 0;    // number of valid (non-NaN) values

      for( int i = 0; i < data1.Length; i++ )
      {
        delta = Math.Abs( data1[i] - data2[i] );
        if( !Double.IsNaN( delta ) )
        {
          if( delta > distance )
            distance = delta;
          count++;
        }
      }

      // The count test keeps the MinValue seed from being returned when no pair was defined.
      if( count == 0 )
        return Double.NaN;
      else
        return distance;
    }


    
    #endregion //Static Distance Methods

    #region Static Members

    /// <summary>
    /// Distance function for use with NMath clustering or for simple math.
    /// </summary>
    public static Function EuclideanFunction = new Function( EuclideanDistance );

    /// <summary>
    /// Distance function for use with NMath clustering or for simple math.
    /// </summary>
    public static Function SquaredEuclideanFunction = new Function( SquaredEuclideanDistance );

    /// <summary>
    /// Distance function for use with NMath clustering or for simple math.
    /// </summary>
    public static Function CityBlockFunction = new Function( CityBlockDistance );

    /// <summary>
    /// Distance function for use with NMath clustering or for simple math.
    /// </summary>
    public static Function MaximumFunction = new Function( MaximumDistance );

    #endregion //Static Members

    #region PowerDistance class
    /// <summary>
    /// Stores parameters for a power metric on a pair of vectors.
    /// </summary>
    /// <remarks>
    /// The resulting distance between two vectors is determined by
    ///   <c>d(data1[i], data2[i]) = (sum_over_i(| data1[i] - data2[i] |^p
    ///   )^(1/r)</c>. 
    /// </remarks>
    [Serializable]
    public class PowerDistance : ISerializable, ICloneable
    {
      #region Constructors

      /// <summary>
      /// Default constructor; Defaults to Euclidean distance metric - p=2, r=2.
      /// </summary>
      public PowerDistance()
      {
        // With p = 2 and r = 2 the result is the square root of the sum of squares, the same as
        // EuclideanDistance.
        p_ = 2;
        r_ = 2;
      }

      /// <summary>
      /// Construct a power distance functor with the given parameters.
      /// </summary>
      public PowerDistance( double p, double r )
      {
        p_ = p;
        r_ = r;
      }

      #endregion // Constructors

      #region Serialization Constructor

      /// <summary>
      /// Deserialization constructor.
      /// </summary>
      /// <param name="si">THe serialization info object.</param>
      /// <param name="ctx">The streaming context.</param>
      public PowerDistance( SerializationInfo si, StreamingContext ctx )
      {
        p_ = si.GetDouble( pName_ );
        r_ = si.GetDouble( rName_ );
      }
      #endregion // Serialization Constructor

      #region Public Instance Properties

      /// <summary>
      /// Gets or sets the 'p' parameter of the distance metric. 2 by default (Euclidean).
      /// </summary>
      public double P
      {
        get
        {
          return p_;
        }
        set
        {
          p_ = value;
        }
      }

      /// <summary>
      /// Gets or sets the 'r' parameter of the distance metric. 2 by default (Euclidean).
      /// </summary>
      public double R
      {
        get
        {
          return r_;
        }
        set
        {
          r_ = value;
        }
      }


      /// <summary>
      /// This power distance as a <c>Distance.Function</c> delegate. Useful for
      /// passing to functions accepting a <c>Distance.Function</c> delegate.
      /// </summary>
      public Distance.Function Function
      {
        get
        {
          // A new delegate is made on each call, each bound to this instance, so later changes to
          // P or R show up through it.
          return new Distance.Function( GetDistance );
        }
      }

      #endregion //Public Instance Properties

      #region ICloneable interface implementation

      /// <summary>
      /// Create a deep copy of this power distance functor.
      /// </summary>
      public object Clone()
      {
        return new PowerDistance( p_, r_ );
      }
      #endregion

      #region Distance Methods
      /// <summary>
      /// Vector metric using the power distance with the parameters of this functor,
      /// <c>(sum_over_i( |data1[i] - data2[i]|^p ) )^(1/r)</c>.
      /// </summary>
      /// <remarks> 
      /// Throws a <c>MismatchedSizeException</c> if dimensions don't agree; returns NaN
      /// if no element pair gives a defined difference.
      /// </remarks>
      public double GetDistance( DoubleVector data1, DoubleVector data2 )
      {
        if( data1.Length != data2.Length )
          throw new MismatchedSizeException( "PowerDistance", data1.Length, data2.Length );

        double delta;  // temporary cache value
        double powerDistance = 0.0;
        int count = 0;    // number of valid (non-NaN) values

        for( int i = 0; i < data1.Length; i++ )
        {
          // Math.Pow of a NaN difference is NaN and the pair is skipped. With p = 0, Math.Pow of 0
          // gives 1, so every defined pair adds 1.
          delta = Math.Pow( Math.Abs( data1[i] - data2[i] ), p_ );
          if( !Double.IsNaN( delta ) )
          {
            powerDistance += delta;
            count++;
          }
        }

        // For example, with p = 1 and r = 1 and differences 3 and 4, the result is 7.
        if( count == 0 )
          return Double.NaN;
        else
          return Math.Pow( powerDistance, 1.0 / r_ );
      }
      #endregion //Distance Methods

      #region ISerializable interface implementation
      /// <summary>
      /// Serialization support.
      /// </summary>
      public void GetObjectData( SerializationInfo si, StreamingContext ctx )
      {
        // The keys "p" and "r" must match those read by the deserialization constructor.
        si.AddValue( pName_, p_ );
        si.AddValue( rName_, r_ );
      }

      #endregion //ISerializable interface implementation

      #region Names for serialization
      private const string pName_ = "p";
      private const string rName_ = "r";
      #endregion

      #region Fields
      private double p_;
      private double r_;
      #endregion //Fields
    }

    #endregion //PowerDistance class


  }
}
