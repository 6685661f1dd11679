using System;
using System.Windows.Forms;
using System.Runtime.Serialization;
using NRLib = CenterSpace.NMath.Core;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  // TwoSampleUnpairedTTest


  /// <summary> Computes the two-sample t statistic and p-value.</summary>
  /// <remarks>
  /// <para> The unpaired two-sample t test is typically used to test the hypothesis
  /// that two independent populations have the same mean. It is assumed
  /// that the two populations are approximately normally distributed.
  /// </para>
  /// <para>
  /// The test uses the t statistic, which is the ratio of the difference
  /// between the means of the two given vectors, and an estimate of
  /// the standard deviation of the difference between the means
  /// (assuming the variances are the same).
  /// The t statistic is then given by
  /// </para>
  /// <blockquote><code>
  /// xbar1-xbar2
  /// t=------------------
  /// sp
  /// ---------------
  ///  sqrt(1/n1+1/n2)
  /// </code></blockquote>
  /// <para>
  /// where xbar1 and xbar2 are the means of each vector and sp is an estimate
  /// of the standard deviation of the population and n1 and n2 are the
  /// sample sizes of each vector.  The standard deviation is given by:
  /// </para>
  /// <blockquote><code>
  /// (n1-1)*s1^2+(n2-1)*s2^2
  /// sp=sqrt(---------------------)
  /// n1+n2-2
  /// </code></blockquote>
  /// <para>
  /// Test vs. alt hypotheses are as follows:
  /// </para>
  /// <list type="table">
  ///   <listheader>
  ///     <term>Distribution type</term>
  ///     <description>Test vs. Alt hypotheses</description>
  ///   </listheader>
  ///   <item>
  ///     <term>TwoSided</term>
  ///     <description>
  ///     Ho : d = 0<br/>
  ///     Ha : d &lt;&gt; 0
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <term>Left</term>
  ///     <description>
  ///     Ho : d = 0<br/>
  ///     Ha : d &lt; 0
  ///     </description>
  ///   </item>
  ///   <item>
  ///     <term>Right</term>
  ///     <description>
  ///     Ho : d = 0<br/>
  ///     Ha : d &gt; 0
  ///     </description>
  ///   </item>
  /// </list>
  /// <para> where </para>
  /// <list type="bullet">
  /// <item>
  ///   <description>
  ///   xbar1 - xbar2 is the difference between the sample means!
  ///   </description>
  /// </item>
  /// <item>
  ///  <description>
  ///  d0 is the difference between the two population "means"
  ///  </description>
  /// </item>
  /// <item>
  ///   <description>
  ///   d is the population mean difference used in the Ho
  ///   </description>
  /// </item>
  /// </list>
  /// <para>
  /// The statistic is computed from the t distribution with n1 + n2 - 2 degrees
  /// of freedom.
  /// </para>
  /// <para>
  /// The test type can be specified as one of the following values:
  /// <list type="bullet">
  /// <item>
  ///   <description>HypothesisType.TwoSided (default)</description>
  /// </item>
  /// <item>
  ///   <description>HypothesisType.Left</description>
  /// </item>
  /// <item>
  ///   <description>HypothesisType.Right</description>
  /// </item>
  /// </list>
  /// </para>
  /// </remarks>
  /// <example>
  /// The following example shows performing a two sample t test using
  /// vectors x1 and x2.
  /// <code lang="C#">
  /// // These vectors x1 and x2 are to be compared - unpaired
  ///
  /// DoubleVector x1 = new DoubleVector( "6.9, 5.4, 5.8, 4.6, 4.0" );
  /// DoubleVector x2 = new DoubleVector( "8.3, 6.8, 7.8, 9.2, 6.5, 8.0, 10.5, 8.1" );
  ///
  /// // two sample t-test x1 vs x2
  /// double d0 = 0.0;         // Population "difference"
  /// 
  /// // Do the test
  /// TwoSampleUnpairedTTest test4 = new TwoSampleUnpairedTTest( x1, x2, alpha, type );
  /// 
  /// // Display results to the console
  /// Console.WriteLine( test4.ToString() );
  /// </code>
  /// </example>
  [Serializable]
  public class TwoSampleUnpairedTTest : ISerializable, System.ICloneable
  {

    #region Public constructors

    /// <summary>
    /// Constructs a two sample unpaired t-test with the default
    /// averages, sample standard deviations, and sample sizes.
    /// </summary>
    /// <remarks>
    /// Assigns both the significance level (alpha) and
    /// test hypothesis type to their default values.
    /// </remarks>
    public TwoSampleUnpairedTTest()
      : this( DEFAULT_SAMPLE_MEAN, DEFAULT_SAMPLE_STANDARD_DEVIATION,
      DEFAULT_SAMPLE_SIZE, DEFAULT_SAMPLE_MEAN,
      DEFAULT_SAMPLE_STANDARD_DEVIATION, DEFAULT_SAMPLE_SIZE )
    {}

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class
    /// with the specified averages, sample standard deviations, and sample sizes.
    /// </summary>
    /// <remarks>
    /// Assigns both the significance level (alpha) and test hypothesis type to
    /// their default values.
    /// </remarks>
    /// <param name="xbar1">First sample average value.</param>
    /// <param name="s1">First Sample standarad deviation.</param>
    /// <param name="n1">First Sample size.</param>
    /// <param name="xbar2">Second sample average value.</param>
    /// <param name="s2">Second Sample standarad deviation.</param>
    /// <param name="n2">Second Sample size.</param>
    public TwoSampleUnpairedTTest( double xbar1, double s1, int n1,
      double xbar2, double s2, int n2 )
      : this( xbar1, s1, n1, xbar2, s2, n2, DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// This initializer runs before any constructor body. The serialization constructor does not
    /// run it through a chained call, so it creates its own distribution.
    /// </summary>
    private TDistribution distribution_ = new TDistribution();

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class
    /// with the specified averages, sample standard deviations, sample sizes,
    /// significance level (alpha) and test hypothesis type.
    /// </summary>
    /// <param name="xbar1">First sample average value.</param>
    /// <param name="s1">First Sample standarad deviation.</param>
    /// <param name="n1">First Sample size.</param>
    /// <param name="xbar2">Second sample average value.</param>
    /// <param name="s2">Second Sample standarad deviation.</param>
    /// <param name="n2">Second Sample size.</param>
    /// <param name="alpha">Significance level.</param>
    /// <param name="type">Test hypothesis type.</param>
    public TwoSampleUnpairedTTest( double xbar1, double s1, int n1,
      double xbar2, double s2, int n2,
      double alpha, HypothesisType type )
    {
      xbar1_ = xbar1;
      s1_ = s1;
      n1_ = n1;
      xbar2_ = xbar2;
      s2_ = s2;
      n2_ = n2;
      alpha_ = alpha;
      type_ = type;
      // ComputeValues runs last, after all inputs are assigned. Construction therefore fails with
      // an exception if either size is below two or the standard error is zero.
      ComputeValues();
    }

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class
    /// based on the sample averages, sample standard deviations, sample sizes
    /// of the supplied vectors, and assigning both the significance
    /// level (alpha) and test hypothesis type to their default values.
    /// </summary>
    /// <remarks>
    /// If either vector contains a NaN value, NaN's are skipped in computing
    /// the sample average, standard deviation, and sample size for that vector.
    /// </remarks>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public TwoSampleUnpairedTTest( DoubleVector data1, DoubleVector data2 )
      : this( NMathFunctions.NaNMean( data1 ),
      StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data1 ),
      NMathFunctions.NaNMean( data2 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ),
      DEFAULT_ALPHA, DEFAULT_TYPE )
    {}


    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class
    /// based on the sample averages, sample standard deviations, sample sizes
    /// of the supplied vectors, and significance level (alpha)
    /// and test hypothesis type.
    /// </summary>
    /// <remarks>
    /// If either vector contains a NaN value, NaN's are skipped in computing
    /// the sample average, standard deviation, and sample size for that vector.
    /// </remarks>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    /// <param name="alpha">Significance level.</param>
    /// <param name="type">Test hypothesis type.</param>
    public TwoSampleUnpairedTTest( DoubleVector data1, DoubleVector data2,
      double alpha, HypothesisType type )
      : this( NMathFunctions.NaNMean( data1 ),
      StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data1 ),
      NMathFunctions.NaNMean( data2 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ),
      alpha, type )
    {}

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class based on
    /// the sample averages, sample standard deviations, sample sizes
    /// of the supplied arrays,
    /// and assigning both the significance level (alpha) and test hypothesis type
    /// to their default values.
    /// </summary>
    /// <remarks>
    /// If either array contains a NaN value, NaN's are skipped in computing
    /// the sample average, standard deviation, and sample size for that array.
    /// </remarks>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public TwoSampleUnpairedTTest( double[] data1, double[] data2 )
      : this( StatsFunctions.NaNMean( data1 ),
      StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data1 ),
      StatsFunctions.NaNMean( data2 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ),
      DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class based on
    /// the sample averages, sample standard deviations, sample sizes
    /// of the supplied arrays, and the given alpha and hypothesis type.
    /// </summary>
    /// <remarks>
    /// If either array contains a NaN value, NaN's are skipped in computing
    /// the sample average, standard deviation, and sample size for that array.
    /// </remarks>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    /// <param name="alpha">Significance level.</param>
    /// <param name="type">Test hypothesis type.</param>
    public TwoSampleUnpairedTTest( double[] data1, double[] data2, double alpha,
      HypothesisType type )
      : this( StatsFunctions.NaNMean( data1 ),
      StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data1 ),
      StatsFunctions.NaNMean( data2 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ),
      alpha, type )
    {}

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class based on
    /// the sample averages, sample standard deviations, sample sizes
    /// of the supplied arrays, and assigning both the significance level (alpha)
    /// and test hypothesis type to their default values.
    /// </summary>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public TwoSampleUnpairedTTest( int[] data1, int[] data2 )
      : this( StatsFunctions.Mean( data1 ),
      StatsFunctions.StandardDeviation( data1, BiasType.Unbiased ),
      data1.Length,
      StatsFunctions.Mean( data2 ),
      StatsFunctions.StandardDeviation( data2, BiasType.Unbiased ),
      data2.Length,
      DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class based on
    /// the sample averages, sample standard deviations, sample sizes
    /// of the supplied arrays, and the given alpha and hypothesis type.
    /// </summary>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    /// <param name="alpha">Significance level.</param>
    /// <param name="type">Test hypothesis type.</param>
    public TwoSampleUnpairedTTest( int[] data1, int[] data2, double alpha,
      HypothesisType type )
      : this( StatsFunctions.Mean( data1 ),
      StatsFunctions.StandardDeviation( data1, BiasType.Unbiased ),
      data1.Length,
      StatsFunctions.Mean( data2 ),
      StatsFunctions.StandardDeviation( data2, BiasType.Unbiased ),
      data2.Length,
      alpha, type )
    {}

    /// <summary>
    /// Initializs a new instance of the TwoSampleUnpairedTTest class
    /// based on the sample averages, sample standard deviations, sample sizes
    /// of the supplied vectors, and significance level (alpha) and
    /// test hypothesis type to their default values.
    /// </summary>
    /// <remarks>
    /// If either vector contains a NaN value, NaN's are skipped in computing
    /// the sample average, standard deviation, and sample size for that vector.
    /// </remarks>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public TwoSampleUnpairedTTest( IDFColumn data1, IDFColumn data2 )
      : this( StatsFunctions.NaNMean( data1 ),
      StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data1 ),
      StatsFunctions.NaNMean( data2 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ),
      DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of the TwoSampleUnpairedTTest class
    /// based on the sample averages, sample standard deviations, sample sizes
    /// of the supplied vectors, and significance level (alpha)
    /// and test hypothesis type.
    /// </summary>
    /// <remarks>
    /// If either vector contains a NaN value, NaN's are skipped in computing
    /// the sample average, standard deviation, and sample size for that vector.
    /// </remarks>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    /// <param name="alpha">Significance level.</param>
    /// <param name="type">Test hypothesis type.</param>
    public TwoSampleUnpairedTTest( IDFColumn data1, IDFColumn data2,
      double alpha, HypothesisType type )
      : this( StatsFunctions.NaNMean( data1 ),
      StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data1 ),
      StatsFunctions.NaNMean( data2 ),
      StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
      StatsFunctions.NaNCount( data2 ),
      alpha, type )
    {}

    #endregion

    #region Serialization

    /// <summary>
    /// These key names must stay identical in GetObjectData and the serialization constructor. Only
    /// the inputs are stored; derived values are recomputed on load.
    /// </summary>
    private const string alphaName_ = "alpha";
    private const string typeName_ = "type";
    private const string xbar1Name_ = "xbar1";
    private const string n1Name_ = "n1";
    private const string s1Name_ = "s1";
    private const string xbar2Name_ = "xbar2";
    private const string n2Name_ = "n2";
    private const string s2Name_ = "s2";

    /// <summary>
    /// Initializes a new instance of TwoSampleUnpairedTTest using a
    /// SerializationInfo and StreamingContext.
    /// </summary>
    /// <param name="si">SerializationInfo</param>
    /// <param name="ctx">StreamingContext</param>
    public TwoSampleUnpairedTTest( SerializationInfo si,
      StreamingContext ctx )
    {
      // The serialization constructor does not chain to the main one, so the distribution must be
      // created here before ComputeValues sets its degrees of freedom.
      distribution_ = new TDistribution();
      alpha_ = si.GetDouble( alphaName_ );
      // The type_ field still holds its enum default at this point. GetType on it yields
      // HypothesisType, which is the type needed to read the stored value back.
      type_ = (NRLib.HypothesisType) si.GetValue( typeName_, type_.GetType() );
      xbar1_ = si.GetDouble( xbar1Name_ );
      n1_ = si.GetInt32( n1Name_ );
      s1_ = si.GetDouble( s1Name_ );
      xbar2_ = si.GetDouble( xbar2Name_ );
      n2_ = si.GetInt32( n2Name_ );
      s2_ = si.GetDouble( s2Name_ );
      // The pooled deviation, statistic, critical values and probability are not serialized. They
      // are rebuilt from the stored inputs, so loading invalid inputs throws here.
      ComputeValues();
    }


    #endregion

    #region Accessors

    /// <summary>Gets the Student-t distribution.</summary>
    public TDistribution Distribution
    {
      get { return distribution_; }
    }

    /// <summary>
    /// Gets the degrees of freedom for the Student-t distribution.
    /// </summary>
    public int DegreesOfFreedom
    {
      // This is n1 + n2 - 2, set on each ComputeValues call.
      get { return distribution_.DegreesOfFreedom; }
    }

    /// <summary>Gets or sets alpha, the significance level (type I error).</summary>
    public double Alpha
    {
      get { return alpha_; }
      set
      {
        alpha_ = value;
        // Critical values depend on alpha, so every change recomputes them. If recomputation
        // throws, the new alpha has already been stored.
        ComputeValues();
      }
    }

    /// <summary> Gets or sets the hypothesis type (TwoSided, Left, or Right).</summary>
    public HypothesisType Type
    {
      get { return type_; }
      set
      {
        type_ = value;
        // Changing between one-sided and two-sided changes whether alpha is split across two
        // tails, so the values are recomputed.
        ComputeValues();
      }
    }

    /// <summary> Gets the mean of the first sample.</summary>
    public double Xbar1
    {
      get { return xbar1_; }
    }

    /// <summary> Gets the standard deviation of the first sample.</summary>
    public double S1
    {
      get { return s1_; }
    }

    /// <summary> Gets the size of the first sample.</summary>
    public int N1
    {
      get { return n1_; }
    }

    /// <summary> Gets the mean of the second sample.</summary>
    public double Xbar2
    {
      get { return xbar2_; }
    }

    /// <summary> Gets the standard deviation of the second sample.</summary>
    public double S2
    {
      get { return s2_; }
    }

    /// <summary>Gets the size of the second sample.</summary>
    public int N2
    {
      get { return n2_; }
    }

    /// <summary>Gets the pooled standard deviation.</summary>
    public double SPooled
    {
      get { return sp_; }
    }

    /// <summary>Gets the computed value of the test statistic.</summary>
    public double Statistic
    {
      get { return statistic_; }
    }

    /// <summary>Gets the computed value of the standard error of the mean.</summary>
    public double SEM
    {
      get { return sem_; }
    }

    /// <summary>Gets the critical value to the left.</summary>
    public double LeftCriticalValue
    {
      get { return leftcv_; }
    }

    /// <summary>Gets the critical value to the right.</summary>
    public double RightCriticalValue
    {
      get { return rightcv_; }
    }

    /// <summary>Gets the lower confidence limit.</summary>
    public double LowerConfidenceLimit
    {
      get
      {
        // A left-sided test bounds the difference only from above. Both finite limits use
        // rightcv_, which works because the t distribution is symmetric about zero. For two-sided
        // tests rightcv_ is the 1 - alpha/2 quantile; for one-sided tests it is the 1 - alpha
        // quantile.
        if ( type_ == NRLib.HypothesisType.Left )
          return double.NegativeInfinity;
        else
          return xbar1_-xbar2_ - rightcv_ * sem_;
      }
    }

    /// <summary>Gets the upper confidence limit.</summary>
    public double UpperConfidenceLimit
    {
      get
      {
        // A right-sided test bounds the difference only from below. For example, with a difference
        // of -2.5, sem 0.97 and rightcv_ 3.1, the two-sided upper limit is about 0.51.
        if ( type_ == NRLib.HypothesisType.Right )
          return double.PositiveInfinity;
        else
          return xbar1_-xbar2_ + rightcv_ * sem_;
      }
    }

    /// <summary>Gets the cumulative probability to the left.</summary>
    public double LeftProbability
    {
      // pstat_ is the CDF of the statistic, P(T <= t), under n1 + n2 - 2 degrees of freedom.
      get { return pstat_; }
    }

    /// <summary>Gets the cumulative probability to the right.</summary>
    public double RightProbability
    {
      // This is the complementary tail P(T > t). It carries whatever precision loss 1 - CDF has
      // when the CDF is close to one.
      get { return 1 - pstat_; }
    }

    /// <summary>Gets the p-statistic.</summary>
    public double P
    {
      get
      {
        switch ( type_ )
        {
        case NRLib.HypothesisType.Left: return LeftProbability;
        case NRLib.HypothesisType.Right: return RightProbability;
        case NRLib.HypothesisType.TwoSided:
          // The two-sided p doubles the smaller tail. For example, pstat_ = 0.02 gives
          // RightProbability 0.98 and P = 0.04.
          return 2 * ( LeftProbability < RightProbability ?
            LeftProbability : RightProbability );
        default:
          throw new InvalidArgumentException( "Unknown HypothesisType enumerated value." );
        }
      }
    }

    /// <summary>Gets whether to reject the null hypothesis or not.</summary>
    public bool Reject
    {
      // The comparison is strict, so P equal to alpha retains the null hypothesis.
      get { return P < alpha_; }
    }

    /// <summary>
    /// Gets and sets the default alpha value for a new instance of TwoSampleUnpairedTTest
    /// </summary>
    public static double DefaultAlpha
    {
      get { return DEFAULT_ALPHA; }
      // This static default affects only instances constructed later without an explicit alpha.
      set { DEFAULT_ALPHA = value; }
    }

    /// <summary>
    /// Gets and sets the default hypothesis type  for a new instance of TwoSampleUnpairedTTest
    /// </summary>
    public static HypothesisType DefaultType
    {
      get { return DEFAULT_TYPE; }
      set { DEFAULT_TYPE = value; }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Updates xbar, s, n, and all computed values using the
    /// given parameter values and members' current alpha and hypothesis type values.
    /// </summary>
    /// <param name="xbar1">Mean of the first sample.</param>
    /// <param name="s1">Standard deviation of the first sample</param>
    /// <param name="n1">Size of the first sample.</param>
    /// <param name="xbar2">Mean of the second sample.</param>
    /// <param name="s2">Standard deviation of the second sample</param>
    /// <param name="n2">Size of the second sample.</param>
    public void Update( double xbar1, double s1, int n1,
      double xbar2, double s2, int n2 )
    {
      xbar1_ = xbar1;
      s1_ = s1;
      n1_ = n1;
      xbar2_ = xbar2;
      s2_ = s2;
      n2_ = n2;

      // Alpha and type are left as they are. Only the sample summaries change before everything is
      // recomputed, including the sample-size and zero-error checks.
      ComputeValues();
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given vector and the members' current alpha and hypothesis type values.
    /// </summary>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public void Update( DoubleVector data1, DoubleVector data2 )
    {
      // NaN elements are skipped per vector, as in the constructors.
      Update( NMathFunctions.NaNMean( data1 ),
        StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data1 ),
        NMathFunctions.NaNMean( data2 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ) );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given arrays and the members' current alpha and hypothesis type values.
    /// </summary>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public void Update( double[] data1, double[] data2 )
    {
      Update( StatsFunctions.NaNMean( data1 ),
        StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNMean( data2 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ) );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given int arrays and the members' current alpha and hypothesis type values
    /// </summary>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public void Update( int[] data1, int[] data2 )
    {
      // Integer arrays use their full length as the sample size.
      Update( StatsFunctions.Mean( data1 ),
        StatsFunctions.StandardDeviation( data1, BiasType.Unbiased ),
        data1.Length,
        StatsFunctions.Mean( data2 ),
        StatsFunctions.StandardDeviation( data2, BiasType.Unbiased ),
        data2.Length );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given vector and the members' current alpha and hypothesis type values.
    /// </summary>
    /// <param name="data1">First sample</param>
    /// <param name="data2">Second sample</param>
    public void Update( IDFColumn data1, IDFColumn data2 )
    {
      Update( StatsFunctions.NaNMean( data1 ),
        StatsFunctions.NaNStandardDeviation( data1, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data1 ),
        StatsFunctions.NaNMean( data2 ),
        StatsFunctions.NaNStandardDeviation( data2, BiasType.Unbiased ),
        StatsFunctions.NaNCount( data2 ) );
    }

    /// <summary>
    /// Puts serialized data in SerializationInfo.
    /// Implements ISerializable interface.
    /// </summary>
    /// <param name="si">SerializationInfo.</param>
    /// <param name="ctx">StreamingContext.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // Only the eight inputs are written. Every derived field is reproduced by ComputeValues when
      // the object is read back.
      si.AddValue( alphaName_, alpha_ );
      si.AddValue( typeName_, type_, type_.GetType() );
      si.AddValue( xbar1Name_, xbar1_ );
      si.AddValue( n1Name_, n1_ );
      si.AddValue( s1Name_, s1_ );
      si.AddValue( xbar2Name_, xbar2_ );
      si.AddValue( n2Name_, n2_ );
      si.AddValue( s2Name_, s2_ );
    }

    /// <summary>
    /// Returns a TwoSampleUnpairedTTest that is a deep copy, or clone, of this instance.
    /// </summary>
    /// <returns> A new TwoSampleUnpairedTTest that is a deep copy of this instance.</returns>
    public object Clone()
    {
      // The default instance must itself pass ComputeValues, which holds because the defaults give
      // n = 2 and standard deviation 1. Its values are then overwritten.
      TwoSampleUnpairedTTest t = new TwoSampleUnpairedTTest();
      t.alpha_ = alpha_;
      t.type_ = type_;
      t.xbar1_ = xbar1_;
      t.n1_ = n1_;
      t.s1_ = s1_;
      t.xbar2_ = xbar2_;
      t.n2_ = n2_;
      t.s2_ = s2_;
      // Recomputing gives the clone its own distribution state and derived values instead of
      // sharing them with this instance.
      t.ComputeValues();
      return t;
    }

    /// <summary>
    /// Returns the test status as a string.
    /// </summary>
    /// <returns>The test status as a string.</returns>
    public override string ToString()
    {
      string eol = Environment.NewLine;
      System.Text.StringBuilder sb = new System.Text.StringBuilder();

      sb.Append( eol );
      sb.Append( "Two Sample t Test (Unpaired)" + eol );
      sb.Append( "----------------------------" + eol );
      sb.Append( eol );

      sb.Append( "Sample means = " + xbar1_ + " and " + xbar2_ +
        eol );
      sb.Append( "Sample standard deviations = " + s1_ + " and " +
        s2_ + eol );
      sb.Append( "Sample sizes = " + n1_ + " and " + n2_ + eol );
      sb.Append( "Difference in means = " + (xbar1_-xbar2_) +
        eol );
      // The values in this report come from the last ComputeValues call, so they match the current
      // alpha and type.
      sb.Append( "Pooled standard deviation = " + sp_ + eol );
      sb.Append( "Computed t statistic: " +
        statistic_ +
        ", df = " + distribution_.DegreesOfFreedom +
        eol );

      sb.Append( eol );
      switch ( type_ )
      {
      case NRLib.HypothesisType.Left:
        sb.Append( "Hypothesis type: one-sided to the left" + eol );
        sb.Append( "Null hypothesis: true difference in means = 0" + eol );
        sb.Append( "Alt hypothesis: true difference in means < 0" + eol );
        break;
      case NRLib.HypothesisType.Right:
        sb.Append( "Hypothesis type: one-sided to the right" + eol );
        sb.Append( "Null hypothesis: true difference in means = 0" + eol );
        sb.Append( "Alt hypothesis: true difference in means > 0" + eol );
        break;
      case NRLib.HypothesisType.TwoSided:
        sb.Append( "Hypothesis type: two-sided" + eol );
        sb.Append( "Null hypothesis: true difference in means = 0" + eol );
        sb.Append( "Alt hypothesis: true difference in means != 0" + eol );
        break;
      default:
        throw new InvalidArgumentException( "Unknown HypothesisType enumerated value." );
      }

      // P and Reject are computed on demand from pstat_, so the printed decision always matches
      // the printed p-value.
      sb.Append( "P-value: " + P + eol );
      sb.Append( "Decision:" );
      sb.Append( Reject ? " REJECT " : " RETAIN " );
      sb.Append( "the null hypothesis for alpha = " + alpha_ + eol );
      sb.Append( (1 - alpha_) + " confidence interval: " +
        LowerConfidenceLimit + " " +
        UpperConfidenceLimit + eol );

      return sb.ToString();
    }


    #endregion

    #region Implementation

    private static double DEFAULT_SAMPLE_MEAN = 0.0;
    private static double DEFAULT_SAMPLE_STANDARD_DEVIATION = 1.0;
    private static int DEFAULT_SAMPLE_SIZE = 2;
    /// <summary>
    /// This is static and mutable through DefaultAlpha. The parameterless constructor and default
    /// overloads read it when they run.
    /// </summary>
    private static double DEFAULT_ALPHA = 0.01;
    private static HypothesisType DEFAULT_TYPE = HypothesisType.TwoSided;

    private double alpha_;
    private HypothesisType type_;

    private double xbar1_;
    private int n1_;
    private double s1_;

    private double xbar2_;
    private int n2_;
    private double s2_;


    private double sp_;

    private double statistic_;
    private double sem_;
    private double leftcv_;
    private double rightcv_;
    private double pstat_;

    private void ComputeValues()
    {
      // Each sample needs at least two observations. That keeps the pooled denominator n1 + n2 - 2
      // at two or more and gives each unbiased deviation a defined value.
      if ( n1_ < 2 || n2_ < 2 )
        throw new InvalidArgumentException(
          "Sample size cannot be less than two." );

      // The pooled variance weights each sample variance by its degrees of freedom. For n1 = 5, s1
      // = 1, n2 = 8, s2 = 2 this gives tmp1 = 4, tmp2 = 28 and sp = sqrt(32/11), about 1.706.
      double tmp1 = ( n1_ - 1 ) * s1_ * s1_;
      double tmp2 = ( n2_ - 1 ) * s2_ * s2_;
      sp_ = Math.Sqrt( ( tmp1 + tmp2 ) / ( n1_ + n2_ - 2 ) );
      // Continuing that example, sem = 1.706 * sqrt(1/5 + 1/8), about 0.972.
      sem_ = sp_ * Math.Sqrt( 1.0 / n1_ + 1.0 / n2_ );
      // A zero error occurs only when both samples have zero spread. It is rejected because the
      // statistic below divides by it.
      if ( sem_ == 0.0 )
        throw new InvalidArgumentException(
          "Faulty data. Standard error of the mean equals zero,"
          + " causing division by zero." );
      statistic_ = ( xbar1_ - xbar2_ ) / sem_;

      // The degrees of freedom must be set before the CDF and InverseCDF calls below, which read
      // them.
      distribution_.DegreesOfFreedom = n1_ + n2_ - 2;

      // Only the left tail is stored. Right-tail and two-sided probabilities are derived from it
      // in the accessors.
      pstat_ = distribution_.CDF( statistic_ );

      switch ( type_ )
      {
      case NRLib.HypothesisType.Left:
      case NRLib.HypothesisType.Right:
        // One-sided tests put all of alpha in one tail, so both quantiles are taken at alpha and 1
        // - alpha.
        leftcv_ = distribution_.InverseCDF( alpha_ );
        rightcv_ = distribution_.InverseCDF( 1 - alpha_ );
        break;
      case NRLib.HypothesisType.TwoSided:
        // Two-sided tests split alpha evenly between the tails. For alpha = 0.01 the quantiles are
        // at 0.005 and 0.995.
        leftcv_ = distribution_.InverseCDF( alpha_ / 2 );
        rightcv_ = distribution_.InverseCDF( 1 - alpha_ / 2 );
        break;
      default:
        throw new InvalidArgumentException( "Unknown HypothesisType enumerated value." );
      }
    }

    #endregion
  }
}
