using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using NRLib = CenterSpace.NMath.Core;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  // TwoSamplePairedTTest

  /// <summary> Computes the paired two-sample t statistic and p-value.</summary>
  /// <remarks>
  /// <para>
  /// The paired two-sample t test is typically used to test the hypothesis
  /// that two populations that are paired in some way have the same mean.
  /// Pairs of data are assumed to be normally distributed.
  /// The paired two-sample t test procedures construct a new distribution
  /// that is the difference of two given distributions, and then
  /// performs the one-sample t test on this new distribution.
  /// </para>
  /// <para>
  /// The test uses the t statistic, which is the ratio of the mean of the
  /// difference (Xbar) minus an assumed population mean (in this case zero),
  /// divided by an estimate of the standard error of the mean, s/sqrt(n),
  /// where s is an estimate of the population standard deviation and n is
  /// the number of observations.  The t statistic is then given by
  /// <blockquote><code>
  /// t = (Xbar - 0) / (s/sqrt(n))
  /// </code></blockquote>
  /// Test vs. alt hypotheses are as follows:
  ///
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
  /// </para>
  /// <para> where </para>
  /// <list type="bullet">
  /// <item>
  ///   <description>
  ///   Xbar is the sample mean of the data
  ///   </description>
  /// </item>
  /// <item>
  ///   <description>
  ///   d is the population mean used in the Ho
  ///   </description>
  /// </item>
  /// </list>
  /// <para>
  /// The p-value is computed from the t distribution with n - 1 degrees of freedom.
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
  /// The following example shows performing a paired two-sample t test using
  /// the two vectors x1 an x2.
  /// <code lang="C#">
  /// // These are matched pairs of data.
  ///
  /// DoubleVector x1 = new DoubleVector( "17.1, 28.0, 31.8, 32.5, 24.0, 27.9, 21.8, 24.0, 28.7, 24.8, 28.1, 26.9");
  /// DoubleVector x2 = new DoubleVector( "15.9, 18.8, 19.2, 19.7, 15.1, 21.8, 18.0, 19.3, 20.4,  9.7, 20.9, 17.5");
  ///
  /// TwoSamplePairedTTest TTest = new TwoSamplePairedTTest( x1, x2, 0.01, HypothesisType.TwoSided );
  ///
  /// Console.WriteLine( TTest.ToString() );
  /// </code>
  /// </example>
  [Serializable]
  public class TwoSamplePairedTTest : ISerializable, System.ICloneable
  {

    #region Public constructors

    /// <summary>
    ///  Initializes a new instance of TwoSamplePairedTTest with
    ///  default attribute values.
    /// </summary>
    public TwoSamplePairedTTest()
      : this( DEFAULT_MEAN, DEFAULT_STANDARD_DEVIATION, DEFAULT_SAMPLE_SIZE )
    {}

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest.
    /// </summary>
    /// <param name="xbar"> average of two unpaired vectors.</param>
    /// <param name="s"> standard deviation.</param>
    /// <param name="n"> sample size.</param>
    public TwoSamplePairedTTest( double xbar, double s, int n )
      : this( xbar, s, n, DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest.
    /// </summary>
    /// <param name="xbar"> average of two unpaired vectors.</param>
    /// <param name="s"> standard deviation.</param>
    /// <param name="n"> sample size.</param>
    /// <param name="alpha"> significance level.</param>
    /// <param name="type"> type of hypothesis.</param>
    public TwoSamplePairedTTest( double xbar,
      double s,
      int n,
      double alpha,
      HypothesisType type )
    {
      // The paired test is a one-sample t test on the pair differences against a hypothesized mean
      // of zero, so every computed value and the alpha and type settings live in the wrapped
      // OneSampleTTest.
      test_ = new OneSampleTTest( xbar, s, n, POPULATION_MEAN, alpha, type );
    }

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two vectors.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    /// <exception cref="System.ArgumentException">
    /// Thrown when either of the vectors has zero non-NaN elements.
    /// </exception>
    public TwoSamplePairedTTest( DoubleVector data1, DoubleVector data2 )
      : this( data1, data2, DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two vectors.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    /// <param name="alpha"> significance level.</param>
    /// <param name="type"> type of hypothesis.</param>
    /// <exception cref="System.ArgumentException">
    /// Thrown when either of the vectors has zero non-NaN elements.
    /// </exception>
    public TwoSamplePairedTTest( DoubleVector data1, DoubleVector data2,
      double alpha, HypothesisType type )
    {
      // Differences are formed first, so the wrapped test sees one sample of n pairs and its
      // degrees of freedom are n - 1, not n1 + n2 - 2 as in the unpaired test.
      test_ = new OneSampleTTest( GetDifferences( data1, data2 ),
        POPULATION_MEAN, alpha, type );
    }

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two double arrays.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    /// <exception cref="System.ArgumentException">
    /// Thrown when either of the arrays has zero non-NaN elements.
    /// </exception>
    public TwoSamplePairedTTest( double[] data1, double[] data2 )
      : this( data1, data2, DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two double arrays.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    /// <param name="alpha"> significance level.</param>
    /// <param name="type"> type of hypothesis.</param>
    /// <exception cref="System.ArgumentException">
    /// Thrown when either of the vectors has zero non-NaN elements.
    /// </exception>
    public TwoSamplePairedTTest( double[] data1, double[] data2,
      double alpha, HypothesisType type )
    {
      // Same reduction as the vector overload: NaN pairs are dropped before the one-sample test is
      // built.
      test_ = new OneSampleTTest( GetDifferences( data1, data2 ),
        POPULATION_MEAN, alpha, type );
    }

    /// <summary>
    /// Initializes a new instance of  TwoSamplePairedTTest using two int arrays.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    public TwoSamplePairedTTest( int[] data1, int[] data2 )
      : this( data1, data2, DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two int arrays.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    /// <param name="alpha"> significance level.</param>
    /// <param name="type"> type of hypothesis.</param>
    public TwoSamplePairedTTest( int[] data1, int[] data2,
      double alpha, HypothesisType type )
    {
      // Integer inputs hold no NaN, so every pair up to the shorter length is used.
      test_ = new OneSampleTTest( GetDifferences( data1, data2 ),
        POPULATION_MEAN, alpha, type );
    }

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two vectors.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    public TwoSamplePairedTTest( IDFColumn data1, IDFColumn data2 )
      : this( data1, data2, DEFAULT_ALPHA, DEFAULT_TYPE )
    {}

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using two vectors.
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    /// <param name="alpha"> significance level.</param>
    /// <param name="type"> type of hypothesis.</param>
    public TwoSamplePairedTTest( IDFColumn data1, IDFColumn data2,
      double alpha, HypothesisType type )
    {
      // Pairs with a missing entry in either column are dropped before the one-sample test is
      // built.
      test_ = new OneSampleTTest( GetDifferences( data1, data2 ),
        POPULATION_MEAN, alpha, type );
    }

    #endregion

    #region Serialization

    /// <summary>
    /// This key must match in GetObjectData and the serialization constructor, or a stored instance
    /// cannot be read back.
    /// </summary>
    private const string testName_ = "Test";

    /// <summary>
    /// Initializes a new instance of TwoSamplePairedTTest using a
    /// SerializationInfo and StreamingContext.
    /// </summary>
    /// <param name="si">SerializationInfo</param>
    /// <param name="ctx">StreamingContext</param>
    public TwoSamplePairedTTest( SerializationInfo si, StreamingContext ctx )
    {
      // Only the wrapped one-sample test is stored, so restoring it restores the inputs, the
      // settings and the results.
      test_ = (OneSampleTTest) si.GetValue( testName_, typeof (OneSampleTTest) );
    }

    #endregion

    #region Accessors

    /// <summary>
    /// Gets the Student-t distribution.
    /// </summary>
    public TDistribution Distribution
    {
      get { return test_.Distribution; }
    }

    /// <summary>
    /// Gets the degrees of freedom for the Student-t distribution.
    /// </summary>
    public int DegreesOfFreedom
    {
      get { return test_.DegreesOfFreedom; }
    }

    /// <summary>Gets or sets alpha, the significance level (type I error).</summary>
    public double Alpha
    {
      get { return test_.Alpha; }
      // The setter changes the wrapped test itself; any recomputation of P, Reject and the
      // critical values is left to OneSampleTTest.
      set { test_.Alpha = value; }
    }

    /// <summary> Gets or sets the hypothesis type (TwoSided, Left, or Right).</summary>
    public HypothesisType Type
    {
      get { return test_.Type; }
      // As with Alpha, the change goes to the wrapped test and affects every forwarded result.
      set { test_.Type = value; }
    }

    /// <summary>
    /// Gets Xbar, the mean of the differences between the dataIn and
    /// dataIn2 in the paired t test.
    /// </summary>
    public double Xbar
    {
      get { return test_.Xbar; }
    }

    /// <summary>
    /// Gets s, the standard deviation of the differences between the dataIn
    /// and dataIn2 in the paired t test.
    /// </summary>
    public double S
    {
      get { return test_.S; }
    }

    /// <summary>
    /// Gets n, the sample size of dataIn and dataIn2 in the paired t test.
    /// </summary>
    public int N
    {
      get { return test_.N; }
    }

    /// <summary>Gets the computed value of the test statistic.</summary>
    public double Statistic
    {
      get { return test_.Statistic; }
    }
    /// <summary>Gets the computed value of the standard error of the mean.</summary>
    public double SEM
    {
      get { return test_.SEM; }
    }
    /// <summary>Gets the critical value to the left.</summary>
    public double LeftCriticalValue
    {
      get { return test_.LeftCriticalValue; }
    }
    /// <summary>Gets the critical value to the right.</summary>
    public double RightCriticalValue
    {
      get { return test_.RightCriticalValue; }
    }
    /// <summary>Gets the lower confidence limit.</summary>
    public double LowerConfidenceLimit
    {
      get { return test_.LowerConfidenceLimit; }
    }
    /// <summary>Gets the upper confidence limit.</summary>
    public double UpperConfidenceLimit
    {
      get { return test_.UpperConfidenceLimit; }
    }
    /// <summary>Gets the cumulative probability to the left.</summary>
    public double LeftProbability
    {
      get { return test_.LeftProbability; }
    }
    /// <summary>Gets the cumulative probability to the right.</summary>
    public double RightProbability
    {
      get { return test_.RightProbability; }
    }
    /// <summary>Gets the p-statistic.</summary>
    public double P
    {
      get { return test_.P; }
    }
    /// <summary>Gets whether to reject the null hypothesis or not.</summary>
    public bool Reject
    {
      get { return test_.Reject; }
    }

    /// <summary>
    /// Gets and sets the default alpha value for a new instance of TwoSamplePairedTTest
    /// </summary>
    public static double DefaultAlpha
    {
      get { return DEFAULT_ALPHA; }
      // This static field is shared by all instances. A change affects only instances built later
      // through the overloads without an alpha argument; existing instances keep their own alpha.
      set { DEFAULT_ALPHA = value; }
    }

    /// <summary>
    /// Gets and sets the default hypothesis type  for a new instance of TwoSamplePairedTTest
    /// </summary>
    public static HypothesisType DefaultType
    {
      get { return DEFAULT_TYPE; }
      // Shared and static like DefaultAlpha; existing instances keep their own type.
      set { DEFAULT_TYPE = value; }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Updates xbar, s, n, and all computed values using the
    /// given parameter values and members' current alpha and hypothesis type values.
    /// </summary>
    /// <param name="xbar">average of unpaired data.</param>
    /// <param name="s">standard deviation.</param>
    /// <param name="n">sample size.</param>
    public void Update( double xbar, double s, int n )
    {
      // The summary values go straight to the wrapped test. The current alpha and hypothesis type
      // are kept.
      test_.Update( xbar, s, n );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given vector and the members' current alpha and hypothesis type values
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    public void Update( DoubleVector data1, DoubleVector data2 )
    {
      // The differences are rebuilt with the same NaN-pair filtering as the constructors, so an
      // all-NaN input throws here as well.
      test_.Update( GetDifferences( data1, data2 ) );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given array and the members' current alpha and hypothesis type values
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    public void Update( double[] data1, double[] data2 )
    {
      test_.Update( GetDifferences( data1, data2 ) );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given array and the members' current alpha and hypothesis type values
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    public void Update( int[] data1, int[] data2 )
    {
      test_.Update( GetDifferences( data1, data2 ) );
    }

    /// <summary>
    /// Updates xbar, s, n, and all computed values using
    /// the given vector and the members' current alpha and hypothesis type values
    /// </summary>
    /// <param name="data1">first sample.</param>
    /// <param name="data2">second sample.</param>
    public void Update( IDFColumn data1, IDFColumn data2 )
    {
      test_.Update( GetDifferences( data1, data2 ) );
    }

    /// <summary>
    /// Puts serialized data in SerializationInfo.
    /// Implements ISerializable interface.
    /// </summary>
    /// <param name="si">SerializationInfo.</param>
    /// <param name="ctx">StreamingContext.</param>
    public void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // The runtime type of the wrapped test is recorded, so the serialization constructor casts
      // it back to OneSampleTTest.
      si.AddValue( testName_, test_, test_.GetType() );
    }

    /// <summary>
    /// Returns a TwoSamplePairedTTest that is a deep copy, or clone, of
    /// this instance.
    /// </summary>
    /// <returns> A new TwoSamplePairedTTest that is a deep copy of this instance.</returns>
    public object Clone()
    {
      // The default constructor builds a throwaway test from the default summary values; it is
      // replaced on the next line, so later changes to DefaultAlpha or DefaultType do not reach
      // the clone.
      TwoSamplePairedTTest t = new TwoSamplePairedTTest();
      // The clone gets its own copy of the wrapped test, so changing Alpha or Type on one instance
      // does not alter the other.
      t.test_ = (OneSampleTTest) test_.Clone();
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
      sb.Append( "Two Sample t Test (Paired)" + eol );
      sb.Append( "--------------------------" + eol );
      sb.Append( eol );

      sb.Append( "Mean of differences between pairs = " +
        test_.Xbar + eol );
      sb.Append( "Standard deviation of differences between pairs = " +
        test_.S + eol );
      sb.Append( "Sample size (number of pairs) = " +
        test_.N + eol );
      sb.Append( "Computed t statistic: " +
        test_.Statistic +
        ", df = " + test_.DegreesOfFreedom +
        eol );

      sb.Append( eol );
      // The hypothesis wording follows the wrapped test's type. A value outside the three known
      // types throws instead of printing a partial report.
      switch ( test_.Type )
      {
      case HypothesisType.Left:
        sb.Append( "Hypothesis type: one-sided to the left" + eol );
        sb.Append( "Null hypothesis: true mean of differences between pairs = 0" + eol );
        sb.Append( "Alt hypothesis: true mean of differences between pairs < 0" + eol );
        break;
      case HypothesisType.Right:
        sb.Append( "Hypothesis type: one-sided to the right" + eol );
        sb.Append( "Null hypothesis: true mean of differences between pairs = 0" + eol );
        sb.Append( "Alt hypothesis: true mean of differences between pairs > 0" + eol );
        break;
      case HypothesisType.TwoSided:
        sb.Append( "Hypothesis type: two-sided" + eol );
        sb.Append( "Null hypothesis: true mean of differences between pairs = 0" + eol );
        sb.Append( "Alt hypothesis: true mean of differences between pairs != 0" + eol );
        break;
      default:
        throw new InvalidArgumentException( "Unknown HypothesisType enumerated value." );
      }

      sb.Append( "P-value: " + test_.P + eol );
      // Reject is forwarded to the wrapped test, so the decision uses the same P and alpha printed
      // around it.
      sb.Append( Reject ? "REJECT " : "RETAIN " );
      sb.Append( "the null hypothesis for alpha = " + test_.Alpha + eol );
      // For alpha = 0.01 this label reads 0.99. Whether a limit is infinite for one-sided types is
      // decided by the wrapped test.
      sb.Append( (1 - test_.Alpha) + " confidence interval: " +
        test_.LowerConfidenceLimit + " " +
        test_.UpperConfidenceLimit + eol );

      return sb.ToString();
    }

    #endregion

    #region Implementation


    /// <summary>
    /// These defaults are static and not readonly. The parameterless constructor reads them at
    /// construction time with n = 2, the smallest size used by default.
    /// </summary>
    private static double DEFAULT_MEAN = 0.0;
    private static double DEFAULT_STANDARD_DEVIATION = 1.0;
    private static int DEFAULT_SAMPLE_SIZE = 2;
    private static double DEFAULT_ALPHA = 0.01;
    /// <summary>
    /// This is the hypothesized mean of the differences. Every constructor passes it, so the null
    /// hypothesis is always "mean difference = 0", matching the ToString text.
    /// </summary>
    private static double POPULATION_MEAN = 0.0;
    private static HypothesisType DEFAULT_TYPE = HypothesisType.TwoSided;

    /// <summary>
    /// Every accessor and Update call goes through this field, so it must be set by every
    /// constructor, including the serialization one.
    /// </summary>
    private OneSampleTTest test_;

    /// <summary>
    /// Pairs are matched by index, and elements past the shorter array's length are ignored. A pair
    /// is dropped if either side is NaN. For example, {1, NaN, 3, 9} and {0, 2, 1} give minSize 3,
    /// kept indices 0 and 2, and differences {1, 2}.
    /// </summary>
    private DoubleVector GetDifferences( double[] data1, double[] data2 )
    {
      int minSize = data1.Length < data2.Length ?
        data1.Length : data2.Length;

      ArrayList ind = new ArrayList();
      int i;
      for ( i = 0; i < minSize; i++ )
        if ( !(Double.IsNaN( data1[i] ) || Double.IsNaN( data2[i] )) )
          ind.Add( i );

      // Without at least one complete pair there is nothing to test, so this throws before an
      // empty vector reaches the one-sample test.
      if ( ind.Count == 0 )
        throw new InvalidArgumentException( "Data in TwoSamplePairedTTest has zero non-NaN pairs." );

      // The length is the count of kept pairs, so the wrapped test's N is the number of complete
      // pairs, not the input length.
      DoubleVector diff = new DoubleVector( ind.Count );

      for ( int j = 0; j < ind.Count; j++ )
        diff[j] = data1[(int) ind[j]] - data2[(int) ind[j]];
      return diff;
    }

    /// <summary>
    /// Integer elements cannot be NaN, so no pair is filtered; only an empty shorter array is
    /// rejected.
    /// </summary>
    private DoubleVector GetDifferences( int[] data1, int[] data2 )
    {
      int minSize = data1.Length < data2.Length ?
        data1.Length : data2.Length;

      if ( minSize == 0 )
        throw new InvalidArgumentException( "Data in TwoSamplePairedTTest has zero pairs." );

      DoubleVector diff = new DoubleVector( minSize );

      for ( int j = 0; j < minSize; j++ )
        diff[j] = data1[j] - data2[j];
      return diff;
    }

    /// <summary>
    /// This follows the same rules as the double[] overload: pairs are matched by index, the longer
    /// tail is ignored, and a pair is dropped if either side is NaN.
    /// </summary>
    private DoubleVector GetDifferences( DoubleVector data1, DoubleVector data2 )
    {
      int minSize = data1.Length < data2.Length ?
        data1.Length : data2.Length;

      ArrayList ind = new ArrayList();
      int i;
      for ( i = 0; i < minSize; i++ )
        if ( !(Double.IsNaN( data1[i] ) || Double.IsNaN( data2[i] )) )
          ind.Add( i );

      if ( ind.Count == 0 )
        throw new InvalidArgumentException( "Data in TwoSamplePairedTTest has zero non-NaN pairs." );

      DoubleVector diff = new DoubleVector( ind.Count );

      for ( int j = 0; j < ind.Count; j++ )
        diff[j] = data1[(int) ind[j]] - data2[(int) ind[j]];
      return diff;
    }

    /// <summary>
    /// Missing entries are detected with IsMissing rather than NaN, so a column's own missing-value
    /// marker decides which pairs are dropped.
    /// </summary>
    private DoubleVector GetDifferences( IDFColumn data1, IDFColumn data2 )
    {
      int minSize = data1.Count < data2.Count ?
        data1.Count : data2.Count;

      ArrayList ind = new ArrayList();
      int i;
      for ( i = 0; i < minSize; i++ )
        if ( !(data1.IsMissing( i ) || data2.IsMissing( i )) )
          ind.Add( i );

      if ( ind.Count == 0 )
        throw new InvalidArgumentException( "Data in TwoSamplePairedTTest has zero non-NaN pairs." );

      DoubleVector diff = new DoubleVector( ind.Count );
      // Kept entries are converted to double only here. A non-numeric entry raises
      // FormatException, which is rethrown as the library's argument exception with a clearer
      // message.
      try
      {
        for ( int j = 0; j < ind.Count; j++ )
          diff[j] = StatsFunctions.ConvertToDouble( data1[(int) ind[j]] ) -
            StatsFunctions.ConvertToDouble( data2[(int) ind[j]] );
      }
      catch ( System.FormatException )
      {
        throw new InvalidArgumentException( "Data in TwoSamplePairedTTest is not numeric." );
      }
      return diff;
    }

    #endregion
  }
}
