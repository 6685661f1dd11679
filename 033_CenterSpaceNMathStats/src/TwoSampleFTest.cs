/*
 * Runs a two-sample F test on the ratio of two sample variances. Every constructor and Update
 * overload first reduces its data to a standard deviation and a count per sample. It then funnels
 * into the six-argument constructor or the four-argument Update, which store the inputs and call
 * ComputeValues. ComputeValues derives the F statistic, sets the degrees of freedom on the shared
 * FDistribution, and caches its CDF at the statistic along with the left and right critical values
 * for the current alpha and hypothesis type. P, Reject and the confidence limits are worked out on
 * demand from those cached values. Serialization and Clone carry only the inputs and rebuild
 * everything else through ComputeValues.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
#region class 'TwoSampleFTest' definition

  /// <summary>
  /// Performs the two sample F test, which computes the F-value of the sample
  /// variances, and sets corresponding test parameters.
  /// </summary>
  /// <remarks>
  /// <para>
  /// For two vectors, x1 and x2, the respective variances, s1^2 and
  /// s2^2, are assumed to be distributed as chi-square random
  /// variables with d1 = N(x1)-1, and d2 = N(x2)-1 degreees of
  /// freedom, respectively.  The corresponding F-statistic is then:
  /// <para align="center">F = s1^2/s2^2</para>
  /// and is distributed as an F distribution with (d1,d2)
  /// degrees of freedom.
  /// </para>
  /// <para>
  /// For further details about the properties of the F distribution, see
  /// the <see cref="Distribution"/> property below.
  /// </para>
  /// </remarks>
  [Serializable]
  public class TwoSampleFTest
    : ISerializable, ICloneable
  {
    // Default constructor initializes properties to arbitray default values.
    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/DefaultConstructor/*" />
    public TwoSampleFTest()
      : this(DEFAULT_STANDARD_DEVIATION, DEFAULT_SAMPLE_SIZE,
        DEFAULT_STANDARD_DEVIATION, DEFAULT_SAMPLE_SIZE)
    {
    }

    // Constructs a TwoSampleFTest object from the statistical measures of
    // the data.
    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromSampleStats/*" />
    public TwoSampleFTest( double s1, int n1, double s2, int n2 )
      : this( s1, n1, s2, n2, DEFAULT_ALPHA, DEFAULT_TYPE )
    {
    }


    // Returns the F distribution to which the test statistic belongs.
    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/Distribution/*" />
    public FDistribution Distribution
    {
      // Returns the same instance whose degrees of freedom ComputeValues overwrites on every
      // recomputation, so its state follows the latest inputs.
      get { return distribution_; }
    }

    // F distribution with (n1-1, n2-1) degrees of freedom.
    FDistribution distribution_ = new FDistribution( 2, 2 );

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/Constructor/*" />
    public TwoSampleFTest( double s1, int n1, double s2, int n2,
      double alpha, HypothesisType type )
    {
      // Store the standard deviations and respective sample sizes.
      s1_ = s1;
      n1_= n1;
      s2_ = s2;
      n2_ = n2;
      // Set the value of alpha and hypothesis type:
      alpha_ = alpha;
      type_ = type;
      // Must run after all six fields are assigned, since it reads every one of them; it throws
      // for a sample size below two or a zero second deviation, so such input fails construction.
      ComputeValues();
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromDataVectors/*" />
    public TwoSampleFTest( DoubleVector data1, DoubleVector data2 )
      : this( StatsFunctions.NaNStandardDeviation( data1,
        BiasType.Unbiased ), StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ), DEFAULT_ALPHA, DEFAULT_TYPE )
    {
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromDataVectors/*" />
    public TwoSampleFTest( DoubleVector data1, DoubleVector data2,
      double alpha, HypothesisType type )
      : this( StatsFunctions.NaNStandardDeviation( data1,
        BiasType.Unbiased ), StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ), alpha, type )
    {
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromRawData/*" />
    public TwoSampleFTest( double[] data1, double[] data2 )
      : this( StatsFunctions.NaNStandardDeviation( data1,
      BiasType.Unbiased ), StatsFunctions.NaNCount( data1 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ), DEFAULT_ALPHA, DEFAULT_TYPE )
    {
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromRawData/*" />
    public TwoSampleFTest( int[] data1, int[] data2,
      double alpha, HypothesisType type )
      : this( StatsFunctions.StandardDeviation( data1,
      BiasType.Unbiased ), data1.Length,
      StatsFunctions.StandardDeviation( data2, BiasType.Unbiased ),
      data2.Length, alpha, type )
    {
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromRawData/*" />
    public TwoSampleFTest( int[] data1, int[] data2 )
      : this( StatsFunctions.StandardDeviation( data1,
      BiasType.Unbiased ), data1.Length,
      StatsFunctions.StandardDeviation( data2, BiasType.Unbiased ),
      data2.Length, DEFAULT_ALPHA, DEFAULT_TYPE )
    {
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromRawData/*" />
    public TwoSampleFTest( double[] data1, double[] data2, double alpha,
      HypothesisType type )
      : this( StatsFunctions.NaNStandardDeviation( data1,
      BiasType.Unbiased ), StatsFunctions.NaNCount( data1 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ), alpha, type )
    {
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromArrayObjectsOfRawData/*" />
    public TwoSampleFTest( IDFColumn data1, IDFColumn data2 )
      : this( StatsFunctions.NaNStandardDeviation( data1,
        BiasType.Unbiased ), StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ), DEFAULT_ALPHA, DEFAULT_TYPE )
    {
    }


    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ConstructorFromArrayObjectsOfRawData/*" />
    public TwoSampleFTest( IDFColumn data1, IDFColumn data2,
      double alpha, HypothesisType type )
      : this( StatsFunctions.NaNStandardDeviation( data1,
        BiasType.Unbiased ), StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ), alpha, type )
    {
    }

    #region Protected/Private methods and properties to support serialization

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/DeserializationConstructor/*" />
    public TwoSampleFTest( SerializationInfo si, StreamingContext ctx )
    {
      // ComputeValues below replaces these placeholder degrees of freedom with n1-1 and n2-1.
      distribution_ = new FDistribution( 2, 2 );
      alpha_ = si.GetDouble( alphaName_ );
      // type_ still holds its default enum value here, but GetType() on it yields HypothesisType,
      // which is all GetValue needs to convert the stored value.
      type_ =
        (HypothesisType)si.GetValue( typeName_, type_.GetType() );
      n1_ = si.GetInt32( n1Name_ );
      s1_ = si.GetDouble( s1Name_ );
      n2_ = si.GetInt32( n2Name_ );
      s2_ = si.GetDouble( s2Name_ );
      // Only the six inputs are serialized; the statistic, the CDF value and the critical values
      // are rebuilt here, so they always match the restored inputs.
      ComputeValues();
    }

    // Names for values to be serialized.

    private const string alphaName_ = "alpha";
    /// <summary>
    /// These keys must match the ones written in GetObjectData, or deserialization will not find
    /// its values.
    /// </summary>
    private const string typeName_  = "type";
    private const string n1Name_ = "n1";
    private const string s1Name_ = "s1";
    private const string n2Name_ = "n2";
    private const string s2Name_ = "s2";

    #endregion

    // First constructor needs arbitrary default values
    private static double DEFAULT_STANDARD_DEVIATION = 1.0;
    /// <summary>
    /// Two is the smallest sample size ComputeValues accepts, and a deviation of 1.0 for both
    /// samples gives a valid statistic of 1 with (1,1) degrees of freedom.
    /// </summary>
    private static int DEFAULT_SAMPLE_SIZE = 2;
    /// <summary>
    /// These statics can be changed through DefaultAlpha and DefaultType; a change affects only
    /// objects built afterwards through the overloads that use defaults.
    /// </summary>
    private static double DEFAULT_ALPHA = 0.01;
    private static HypothesisType DEFAULT_TYPE = HypothesisType.TwoSided;

    //---------------------------------
    // Test parameters and statistics
    //---------------------------------


    #region Test parameters

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/DegreesOfFreedom1/*" />
    public int DegreesOfFreedom1
    {
      // Equals N1 minus one after ComputeValues, e.g. 9 for a sample of 10.
      get { return distribution_.DegreesOfFreedom1; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/DegreesOfFreedom2/*" />
    public int DegreesOfFreedom2
    {
      get { return distribution_.DegreesOfFreedom2; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/Alpha/*" />
    public double Alpha
    {
      get { return alpha_; }
      // Recomputes the critical values for the new alpha; no range check on alpha is made in this
      // class.
      set { alpha_ = value; ComputeValues(); }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/Type/*" />
    public HypothesisType Type
    {
      get { return type_; }
      // Recomputing matters because each hypothesis type splits alpha differently when
      // ComputeValues picks critical values.
      set { type_ = value; ComputeValues(); }
    }

    #endregion

    #region Statistics

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/S1/*" />
    public double S1
    {
      get { return s1_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/N1/*" />
    public int N1
    {
      get { return n1_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/S2/*" />
    public double S2
    {
      get { return s2_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/N2/*" />
    public int N2
    {
      get { return n2_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/Statistic/*" />
    public double Statistic
    {
      get { return statistic_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/LeftCriticalValue/*" />
    public double LeftCriticalValue
    {
      get { return leftcv_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/RightCriticalValue/*" />
    public double RightCriticalValue
    {
      get { return rightcv_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/LowerConfidenceLimit/*" />
    public double LowerConfidenceLimit
    {
      get
      {
        // The interval bounds the ratio of true variances by dividing the statistic by a critical
        // value, e.g. statistic 2 and right critical value 4 give 0.5; a left-sided test has no
        // lower bound above zero.
        if ( type_ == HypothesisType.Left )
          return 0.0;
        else
          return statistic_/rightcv_;
      }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/UpperConfidenceLimit/*" />
    public double UpperConfidenceLimit
    {
      get
      {
        // Mirrors the lower limit: statistic over left critical value, e.g. 2/0.5 = 4, and
        // unbounded above for a right-sided test.
        if ( type_ == HypothesisType.Right )
          return Double.PositiveInfinity;
        else
          return statistic_/leftcv_;
      }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/LeftProbability/*" />
    public double LeftProbability
    {
      // CDF of the F distribution at the observed statistic, i.e. the chance of a variance ratio
      // at or below the one seen.
      get { return pstat_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/RightProbability/*" />
    public double RightProbability
    {
      get { return 1 - pstat_; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/P/*" />
    public double P
    {
      get
      {
        switch ( type_ )
        {
        case HypothesisType.Left:
          return LeftProbability;
        case HypothesisType.Right:
          return RightProbability;
        case HypothesisType.TwoSided:
          // Doubles the smaller tail, e.g. left 0.03 and right 0.97 give P = 0.06.
          return 2*( LeftProbability < RightProbability ? LeftProbability :
            RightProbability );
        default:
          // Reachable only when an integer outside the named members has been cast into
          // HypothesisType.
          throw new InvalidArgumentException(
            "Unknown HypothesisType enumerated value." );
        }
      }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/DefaultAlpha/*" />
    public static double DefaultAlpha
    {
      get { return DEFAULT_ALPHA; }
      // Does not touch existing objects, which keep the alpha they were built or last set with.
      set { DEFAULT_ALPHA = value; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/DefaultType/*" />
    public static HypothesisType DefaultType
    {
      get { return DEFAULT_TYPE; }
      set { DEFAULT_TYPE = value; }
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/Reject/*" />
    public bool Reject
    {
      // Strict comparison, so a P exactly equal to alpha retains the null hypothesis.
      get { return P < alpha_; }
    }

    #endregion

    #region Methods

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/UpdateMethod1/*" />
    public void Update( double s1, int n1, double s2, int n2 )
    {
      // Alpha and hypothesis type keep their current values; only the sample measures change
      // before recomputing.
      s1_ = s1;
      n1_ = n1;
      s2_ = s2;
      n2_ = n2;
      ComputeValues();
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/UpdateMethod2/*" />
    public void Update( DoubleVector data1, DoubleVector data2 )
    {
      // NaN entries are dropped from both the deviation and the count, so n reflects only the
      // valid values.
      Update(
        StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 )
      );
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/UpdateMethod2/*" />
    public void Update( double[] data1, double[] data2 )
    {
      Update(
        StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 )
      );
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/UpdateMethod2/*" />
    public void Update( int[] data1, int[] data2 )
    {
      // Integers have no NaN, so the raw length serves as the sample size.
      Update(
        StatsFunctions.StandardDeviation( data1, BiasType.Unbiased), data1.Length,
        StatsFunctions.StandardDeviation( data2, BiasType.Unbiased ), data2.Length
      );
    }

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/UpdateMethod3/*" />
    public void Update( IDFColumn data1, IDFColumn data2 )
    {
      Update(
        StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 )
      );
    }

    #endregion

    #region ISerializable Members

    /// <summary>
    /// Implements the ISerializable interface and returns the data needed to
    /// serialize the object.
    /// </summary>
    ///<include file="Docs/CommonDocs.xml" path="CommonDocs/SerializationIO/*" />
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( alphaName_, alpha_);
      // Stored with its runtime type so the deserialization constructor can read it back as
      // HypothesisType.
      si.AddValue( typeName_, type_, type_.GetType() );
      si.AddValue( n1Name_, n1_);
      si.AddValue( s1Name_, s1_);
      si.AddValue( n2Name_, n2_);
      si.AddValue( s2Name_, s2_);
    }

    #endregion

    #region ICloneable Members

    /// <summary>
    /// Implements the ICloneable interface and returns a deep copy of
    /// the object.
    /// </summary>
    ///<include file="Docs/CommonDocs.xml" path="CommonDocs/ICloneableClone/*" />
    public object Clone()
    {
      // The default constructor already passes ComputeValues with the defaults, so it cannot
      // throw; the copy gets its own FDistribution, and the final ComputeValues sets that
      // distribution's degrees of freedom from the copied inputs.
      TwoSampleFTest twosampleftest = new TwoSampleFTest();
        twosampleftest.alpha_ = alpha_;
        twosampleftest.type_ = type_;
        twosampleftest.n1_ = n1_;
        twosampleftest.s1_ = s1_;
        twosampleftest.n2_ = n2_;
        twosampleftest.s2_ = s2_;
        twosampleftest.ComputeValues();
      return twosampleftest;
    }

    #endregion

    ///<include file="Docs/TwoSampleFTestDocs.xml" path="TwoSampleFTestDocs/ToString/*" />
    public override string ToString()
    {
      // The text reads P, Reject and the confidence limits, each computed from the cached values
      // at call time.
      string lb = Environment.NewLine;
      StringBuilder sb = new StringBuilder();

      sb.Append( lb );
      sb.Append( "Two Sample F Test" + lb );
      sb.Append( "-----------------" + lb );
      sb.Append( lb );

      sb.Append( "Sample Sizes = " + n1_ + " and " + 
        n2_ + lb );
      sb.Append( "Standard Deviations = " + s1_ +
        " and " + s2_ + lb );
      // Variances are printed as squares of the stored deviations, e.g. 3 gives 9.
      sb.Append( "Variances = " + s1_ * s1_ +
        " and " + s2_ * s2_ + lb );

      sb.Append( "Computed F statistic: " + statistic_ + 
        ", num df = " + 
        distribution_.DegreesOfFreedom1 +
        ", denom df = " + 
        distribution_.DegreesOfFreedom2 + lb );
      sb.Append( lb );

      // An unknown type throws here before anything is returned, even though the earlier lines
      // have already been appended.
      switch ( type_ )
      {
        case HypothesisType.Left:
          sb.Append( "Hypothesis type: one-sided to the left" + lb );
          sb.Append( "Null hypothesis: true ratio of variances = 1" + lb );
          sb.Append( "Alt hypothesis: true ratio of variances < 1" + lb );
          break;
        case HypothesisType.Right:
          sb.Append( "Hypothesis type: one-sided to the right" + lb );
          sb.Append( "Null hypothesis: true ratio of variances = 1" + lb );
          sb.Append( "Alt hypothesis: true ratio of variances > 1" + lb );
          break;
        case HypothesisType.TwoSided:
          sb.Append( "Hypothesis type: two-sided" + lb );
          sb.Append( "Null hypothesis: true ratio of variances = 1" + lb );
          sb.Append( "Alt hypothesis: true ratio of variances != 1" + lb );
          break;
        default:
          throw new InvalidArgumentException(
            "Unknown HypothesisType enumerated value." );
      }

      sb.Append( "P-value: " + P + lb );

      sb.Append( ( Reject ? "REJECT " :
        "RETAIN " ) + "the null hypothesis for alpha = " +
        alpha_ + lb );

      // The level is printed as 1 - alpha, e.g. 0.99 for alpha 0.01.
      sb.Append( ( 1 - alpha_ ) + " confidence interval: " +
        LowerConfidenceLimit + " " + UpperConfidenceLimit + lb );

      return sb.ToString();
    }

    #region Private methods and data
    /// <summary>
    /// Validates the inputs and rebuilds all derived state; every constructor, setter, Update and
    /// Clone ends here.
    /// </summary>
    private void ComputeValues()
    {
      // A sample of one would give zero degrees of freedom, for which the F distribution is
      // undefined.
      if ( n1_ < 2 || n2_ < 2 )
        throw new InvalidArgumentException(
          "Sample size cannot be less than two." );

      // Only the denominator deviation is checked; a zero first deviation yields a statistic of 0,
      // which is still a valid F value.
      if ( s2_ == 0 )
        throw new InvalidArgumentException(
          "Faulty data. Sample standard deviation of zero causes division by zero." );

      // Example: s1 = 3, s2 = 2, n1 = 10, n2 = 8 give F = 9/4 = 2.25 with (9, 7) degrees of
      // freedom.
      statistic_ = (s1_*s1_)/(s2_*s2_);
      distribution_.DegreesOfFreedom1 = n1_-1;
      distribution_.DegreesOfFreedom2 = n2_-1;
      // Must follow the degree-of-freedom assignments above, otherwise the CDF would be taken on
      // the previous distribution.
      pstat_ = distribution_.CDF( statistic_ );

      switch ( type_ )
      {
      // The right and left branches are identical: both tails use the full alpha, e.g. the 0.05
      // and 0.95 quantiles for alpha 0.05.
      case HypothesisType.Right:
        leftcv_ = distribution_.InverseCDF( alpha_ );
        rightcv_ = distribution_.InverseCDF( 1-alpha_ );
        break;
      case HypothesisType.Left:
        leftcv_ = distribution_.InverseCDF( alpha_ );
        rightcv_ = distribution_.InverseCDF( 1-alpha_ );
        break;
      case HypothesisType.TwoSided:
        leftcv_ = distribution_.InverseCDF( alpha_ / 2 );
        // The two-sided case splits alpha, e.g. 0.01 gives the 0.005 and 0.995 quantiles.
        rightcv_ = distribution_.InverseCDF( 1 - alpha_ / 2 );
        break;
      default:
        throw new InvalidArgumentException(
          "Unknown HypothesisType enumerated value." );
      }
    }

    /// <summary>
    /// The six input fields; they are the only state that is serialized and cloned.
    /// </summary>
    private double alpha_;
    private HypothesisType type_;
    private double s1_;
    private int n1_;
    private double s2_;
    private int n2_;
    /// <summary>
    /// Derived fields, valid only after ComputeValues has run on the current inputs.
    /// </summary>
    private double statistic_;
    private double leftcv_;
    private double rightcv_;
    /// <summary>
    /// Holds the lower-tail probability; RightProbability is its complement and P picks between or
    /// combines them.
    /// </summary>
    private double pstat_;
    #endregion
  }
#endregion // TwoSampleFTest
}
