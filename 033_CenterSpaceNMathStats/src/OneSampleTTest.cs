using System;
using System.Runtime.Serialization;
using System.Text;
using System.Data;

using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{

#region OneSampleTTest Class

   /// <summary>
   /// One Sample Student's t Test.
   /// </summary>
   [Serializable]
   public class OneSampleTTest : ISerializable, ICloneable
   {
      /// <summary>
      /// These names are the keys in serialized data. Renaming one stops previously serialized
      /// objects from being read.
      /// </summary>
      private const string alphaName_ = "alpha";
      private const string typeName_ = "type";
      private const string xbarName_ = "xbar";
      private const string nName_ = "n";
      private const string sName_ = "s";
      private const string mu0Name_ = "mu0";

      /// <summary>
      /// alpha_, type_, xbar_, n_, s_ and mu0_ are inputs. The fields after them are derived and
      /// rewritten only by ComputeValues.
      /// </summary>
      private double alpha_;
      private HypothesisType type_;
      private double xbar_;
      private int n_;
      private double s_;
      private double mu0_;
      private double statistic_;
      private double sem_;
      private double leftcv_;
      private double rightcv_;
      private double pstat_;

      /// <summary>
      /// One sample test for a zero mean (mu0=0) using the default
      /// confidence level and hypothesis type.
      /// </summary>
      public OneSampleTTest()
         : this( DEFAULT_SAMPLE_MEAN, DEFAULT_SAMPLE_STANDARD_DEVIATION,
                 DEFAULT_SAMPLE_SIZE, DEFAULT_POPULATION_MEAN  )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) using the default
      /// confidence level and hypothesis type.
      /// </summary>
      /// <param name="xbar">Sample mean</param>
      /// <param name="s">Sample standard deviation</param>
      /// <param name="n">Sample size</param>
      /// <param name="mu0">Population mean</param>
      public OneSampleTTest( double xbar, double s, int n, double mu0 )
         : this( xbar, s, n, mu0, DEFAULT_ALPHA, DEFAULT_TYPE )
      {
      }

      /// <summary>
      /// The initializer runs before every constructor body, so each instance owns a separate
      /// distribution whose degrees of freedom ComputeValues changes. Distribution returns this
      /// same object, so callers holding it see the df change on every recompute.
      /// </summary>
      private TDistribution distribution_ = new TDistribution();

      /// <summary>
      /// One sample test for a specified mean (mu0) for sample mean xbar,
      /// sample standard deviation s, and sample size n.  If alpha is the
      /// level of confidence of the test, and type is the HypothesisType
      /// (e.g., one-sided, two-sided) of the test, then the
      /// <see cref="Reject" /> method will return true if the null
      /// hypothesis can be rejected otherwise false.
      /// </summary>
      /// <param name="xbar">Sample mean</param>
      /// <param name="s">Sample standard deviation</param>
      /// <param name="n">Sample size</param>
      /// <param name="mu0">Population mean</param>
      /// <param name="alpha">Confidence level</param>
      /// <param name="type">Type of hypothesis test</param>
      public OneSampleTTest( double xbar, double s, int n, double mu0,
                             double alpha, HypothesisType type )
      {
         xbar_ = xbar;
         s_ = s;
         n_ = n;
         mu0_ = mu0;
         alpha_ = alpha;
         type_ = type;
         ComputeValues();
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) using the default
      /// confidence level and hypothesis type.
      /// </summary>
      /// <param name="data">DoubleVector containing sample</param>
      public OneSampleTTest( DoubleVector data, double mu0 )
         : this( NMathFunctions.NaNMean( data ),
                 StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased ),
                 StatsFunctions.NaNCount( data ), mu0,
                 DEFAULT_ALPHA, DEFAULT_TYPE )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) for a DoubleVector
      /// containing the sample data.  If alpha is the level of confidence of the
      /// test, and type is the HypothesisType (e.g., one-sided, two-sided) of the
      /// test, then the <see cref="Reject" /> method will return true if the null
      /// hypothesis can be rejected otherwise false.
      /// </summary>
      /// <param name="data">DoubleVector containing sample</param>
      /// <param name="alpha">Confidence level</param>
      /// <param name="type">Type of hypothesis test</param>
      public OneSampleTTest( DoubleVector data, double mu0, double alpha,
                             HypothesisType type )
         : this( NMathFunctions.NaNMean( data ),
                 StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased ),
                 StatsFunctions.NaNCount( data ), mu0, alpha, type )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) using the default
      /// confidence level and hypothesis type.
      /// </summary>
      /// <param name="data">Array of double containing sample</param>
      public OneSampleTTest( double[] data, double mu0 )
         : this( StatsFunctions.NaNMean( data ),
                 StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased ),
                 StatsFunctions.NaNCount( data ), mu0,
                 DEFAULT_ALPHA, DEFAULT_TYPE )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) for an array of double
      /// containing the sample data.  If alpha is the level of confidence of the
      /// test, and type is the HypothesisType (e.g., one-sided, two-sided) of the
      /// test, then the <see cref="Reject" /> method will return true if the null
      /// hypothesis can be rejected otherwise false.
      /// </summary>
      /// <param name="data">Array of double containing sample</param>
      /// <param name="alpha">Confidence level</param>
      /// <param name="type">Type of hypothesis test</param>
      public OneSampleTTest( double[] data, double mu0, double alpha,
                             HypothesisType type )
         : this( StatsFunctions.NaNMean( data ),
                 StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased ),
                 StatsFunctions.NaNCount( data ), mu0, alpha, type )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) using the default
      /// confidence level and hypothesis type.
      /// </summary>
      /// <param name="data">Array of int containing sample</param>
      public OneSampleTTest( int[] data, double mu0 )
         : this( StatsFunctions.Mean( data ),
                 StatsFunctions.StandardDeviation( data, BiasType.Unbiased ),
                 data.Length, mu0, DEFAULT_ALPHA, DEFAULT_TYPE )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) for an array of int
      /// containing the sample data.  If alpha is the level of confidence of the
      /// test, and type is the HypothesisType (e.g., one-sided, two-sided) of the
      /// test, then the <see cref="Reject" /> method will return true if the null
      /// hypothesis can be rejected otherwise false.
      /// </summary>
      /// <param name="data">Array of int containing sample</param>
      /// <param name="alpha">Confidence level</param>
      /// <param name="type">Type of hypothesis test</param>
      public OneSampleTTest( int[] data, double mu0, double alpha,
                             HypothesisType type )
         : this( StatsFunctions.Mean( data ),
                 StatsFunctions.StandardDeviation( data, BiasType.Unbiased ),
                 data.Length, mu0, alpha, type )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) using the default
      /// confidence level and hypothesis type.
      /// </summary>
      /// <param name="data">IDataFrameColumn containing sample</param>
      public OneSampleTTest( IDFColumn data, double mu0 )
         : this( StatsFunctions.NaNMean( data ),
                 StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased ),
                 StatsFunctions.NaNCount( data ), mu0, DEFAULT_ALPHA, DEFAULT_TYPE )
      {
      }

      /// <summary>
      /// One sample test for a specified mean (mu0) for an IDataFrameColumn
      /// containing the sample data.  If alpha is the level of confidence of the
      /// test, and type is the HypothesisType (e.g., one-sided, two-sided) of the
      /// test, then the <see cref="Reject" /> method will return true if the null
      /// hypothesis can be rejected otherwise false.
      /// </summary>
      /// <param name="data">IDataFrameColumn containing sample</param>
      /// <param name="alpha">Confidence level</param>
      /// <param name="type">Type of hypothesis test</param>
      public OneSampleTTest( IDFColumn data, double mu0, double alpha,
                             HypothesisType type )
         : this( StatsFunctions.NaNMean( data ),
                 StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased ),
                 StatsFunctions.NaNCount( data ), mu0, alpha, type )
      {
      }

      /// <summary>
      /// Restores an OneSampleTTest object from a SerializationInfo object.
      /// </summary>
      /// <param name="si"> SerializationInfo filled in with data for this
      /// OneSampleTTest object.</param>
      /// <param name="ctx"> StreamingContext containing streaming information
      /// for this OneSampleTTest object.</param>
      public OneSampleTTest( SerializationInfo si, StreamingContext ctx )
      {
         distribution_ = new Stats.TDistribution();
         // These keys must match the ones written in GetObjectData. Only inputs are stored, and
         // the derived values are recomputed below. A stored n below 2 or a zero s therefore makes
         // deserialization throw.
         alpha_ = si.GetDouble( alphaName_ );
         // type_ still has its default value here, but GetType on any enum value returns
         // HypothesisType, which is all this call needs.
         type_ = (HypothesisType)si.GetValue( typeName_, type_.GetType() );
         xbar_ = si.GetDouble( xbarName_ );
         n_ = si.GetInt32( nName_ );
         s_ = si.GetDouble( sName_ );
         mu0_ = si.GetDouble( mu0Name_ );
         ComputeValues();
      }

      /// <summary>
      /// Gets the reference distribution for this hypothesis test.
      /// </summary>
      public TDistribution Distribution
      {
         get { return distribution_; }
      }

      /// <summary>
      /// Gets the degrees of freedom of the reference distribution for this hypothesis
      /// test.
      /// </summary>
      public int DegreesOfFreedom
      {
         get { return distribution_.DegreesOfFreedom; }
      }

      /// <summary>
      /// Gets or sets the alpha, or confidence level, of the test.
      /// </summary>
      public double Alpha
      {
         get { return alpha_; }
         set
         {
            // Changing alpha recomputes everything, although only the critical values and Reject
            // depend on it.
            alpha_ = value;
            ComputeValues();
         }
      }

      /// <summary>
      /// Gets or sets the hypothesis type (e.g., right sided, left sided,
      /// or two sided) of the test.
      /// </summary>
      public HypothesisType Type
      {
         get { return type_; }
         set
         {
            // The value is stored before recomputing. An undefined enum value is kept in type_
            // even though ComputeValues throws for it.
            type_ = value;
            ComputeValues();
         }
      }

      /// <summary>
      /// Returns the <I>xbar</I> or Sample Mean used to construct the test.
      /// </summary>
      public double Xbar
      {
         get { return xbar_; }
      }

      /// <summary>
      /// Returns the <I>s</I> or Sample Standard Deviation used to construct
      /// the test.
      /// </summary>
      public double S
      {
         get { return s_; }
      }

      /// <summary>
      /// Returns the <I>N</I>  or Sample Size used to construct the test.
      /// </summary>
      public int N
      {
         get { return n_; }
      }

      /// <summary>
      /// Returns <I>mu0</I> or Population Mean used to construct the test.
      /// </summary>
      public double Mu0
      {
         get { return mu0_; }
      }

      /// <summary>
      /// Returns the computed test statistic.
      /// </summary>
      public double Statistic
      {
         get { return statistic_; }
      }

      /// <summary>
      /// Returns the computed standard error of the mean for this test.
      /// </summary>
      public double SEM
      {
         get { return sem_; }
      }

      /// <summary>
      /// Returns the current left critical value for this test.  The left critical
      /// value depends on the confidence level <b>alpha</b> and the
      /// <see cref="DegreesOfFreedom" /> of the reference distribution.
      /// </summary>
      public double LeftCriticalValue
      {
         get { return leftcv_; }
      }

      /// <summary>
      /// Returns the current right critical value for this test.  The right critical
      /// value depends on the confidence level <b>alpha</b> and the
      /// <see cref="DegreesOfFreedom" /> of the reference distribution.
      /// </summary>
      public double RightCriticalValue
      {
         get { return rightcv_; }
      }

      /// <summary>
      /// Returns the lower limit of the 100(1-<b>alpha</b>) percent confidence
      /// interval of the sample mean <b>xbar</b>.
      /// </summary>
      public double LowerConfidenceLimit
      {
         get
         {
            // The checks are by equality, so any type other than Left gets a finite lower limit.
            if ( type_ == HypothesisType.Left )
               return Double.NegativeInfinity;
            else
               return ( xbar_ - rightcv_ * sem_ );
         }
      }


      /// <summary>
      /// Returns the upper limit of the 100(1-<b>alpha</b>) percent confidence
      /// interval of the sample mean <b>xbar</b>.
      /// </summary>
      public double UpperConfidenceLimit
      {
         get
         {
            if ( type_ == HypothesisType.Right )
               return Double.PositiveInfinity;
            else
               return ( xbar_ + rightcv_ * sem_ );
         }
      }

      /// <summary>
      /// Returns the probability of the left tail of the computed
      /// test statistic.
      /// </summary>
      public double LeftProbability
      {
         get { return pstat_; }
      }

      /// <summary>
      /// Returns the probability of the right tail of the computed
      /// test statistic.
      /// </summary>
      public double RightProbability
      {
         get { return 1.0 - pstat_; }
      }

      /// <summary>
      /// Returns either the left, right, or 2X smaller-of-the-two probability
      /// depending on whether <see cref="Type" /> is one-sided to the left,
      /// one-sided to the right, or two-sided.
      /// </summary>
      public double P
      {
         get
         {
            // An undefined type also throws earlier in ComputeValues, so this default is reached
            // only if type_ changed without a recompute.
            switch ( type_ )
            {
               case HypothesisType.Left:
                  return LeftProbability;
               case HypothesisType.Right:
                  return RightProbability;
               case HypothesisType.TwoSided:
                  // Two-sided p doubles the smaller tail. Example: pstat_ = 0.03 gives a right
                  // tail of 0.97 and P = 0.06.
                  return 2.0 *
                         ( LeftProbability < RightProbability ? LeftProbability : RightProbability );
               default:
                  throw new InvalidArgumentException( 
                     "Unknown HypothesisType enumerated value." );
            }
         }
      }

      /// <summary>
      /// Returns true or false depending on whether P is less than alpha
      /// (true) or not less than alpha (false).
      /// </summary>
      public bool Reject
      {
         // The comparison is strict, so a P exactly equal to alpha retains the null hypothesis.
         get { return P < alpha_; }
      }

      /// <summary>
      /// Gets or sets the default value of alpha.
      /// </summary>
      public static double DefaultAlpha
      {
         get { return DEFAULT_ALPHA; }
         // These defaults are static and shared by every instance. A change affects only objects
         // constructed afterwards without an explicit alpha or type; existing instances keep their
         // alpha_ and type_.
         set { DEFAULT_ALPHA = value; }
      }

      /// <summary>
      /// Gets or sets the default value of type.
      /// </summary>
      public static HypothesisType DefaultType
      {
         get { return DEFAULT_TYPE; }
         set { DEFAULT_TYPE = value; }
      }

      #region Public method

      /// <summary>
      /// Updates the test using the sample mean xbar, sample standard
      /// deviation s, and sample size n, and recomputes the critical values
      /// and other test statistics.
      /// </summary>
      /// <param name="xbar">Sample mean</param>
      /// <param name="s">Sample standard deviation</param>
      /// <param name="n">Sample size</param>
      public void Update( double xbar, double s, int n )
      {
         xbar_ = xbar;
         s_ = s;
         n_ = n;
         ComputeValues();
      }

      /// <summary>
      /// Updates the test using mu0 and recomputes the critical values
      /// and other test statistics.
      /// </summary>
      /// <param name="mu0">Population mean</param>
      public void Update( double mu0 )
      {
         mu0_ = mu0;
         ComputeValues();
      }

      /// <summary>
      /// Updates the test using mu0, sample mean xbar, sample standard
      /// deviation s, and sample size n, and recomputes the critical values
      /// and other test statistics.
      /// </summary>
      /// <param name="xbar">Sample mean</param>
      /// <param name="s">Sample standard deviation</param>
      /// <param name="n">Sample size</param>
      /// <param name="mu0">Population mean</param>
      public void Update( double xbar, double s, int n, double mu0 )
      {
         // mu0 is stored before delegating, so the single ComputeValues call inside Update(xbar,
         // s, n) sees the new mu0 and the new sample together.
         mu0_ = mu0;
         Update( xbar, s, n );
      }

      /// <summary>
      /// Updates the test using the Array of double <b>data</b>.  Computes sample
      /// mean xbar, sample standard deviation s, and sample size n, and recomputes the
      /// critical values and other test statistics.
      /// </summary>
      /// <param name="data">Array of double containing sample</param>
      public void Update( double[] data )
      {
         // The NaN-aware functions skip NaN entries, and n comes from NaNCount. This keeps the
         // mean, the deviation and the size based on the same values.
         xbar_ = StatsFunctions.NaNMean( data );
         s_ = StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased );
         n_ = StatsFunctions.NaNCount( data );
         ComputeValues();
      }

      /// <summary>
      /// Updates the test using the Array of double <b>data</b> and mu0.  Computes
      /// sample mean xbar, sample standard deviation s, and sample size n,
      /// and recomputes the critical values and other test statistics.
      /// </summary>
      /// <param name="data">Array of double containing sample</param>
      /// <param name="mu0">Population mean</param>
      public void Update( double[] data, double mu0 )
      {
         // mu0 is assigned first so that the recompute inside Update(data) uses it.
         mu0_ = mu0;
         Update( data );
      }

      /// <summary>
      /// Updates the test using the Array of int <b>data</b>.  Computes sample
      /// mean xbar, sample standard deviation s, and sample size n, and recomputes the
      /// critical values and other test statistics.
      /// </summary>
      /// <param name="data">Array of int containing sample</param>
      public void Update( int[] data )
      {
         xbar_ = StatsFunctions.Mean( data );
         s_ = StatsFunctions.StandardDeviation( data, BiasType.Unbiased );
         // An int array cannot hold NaN, so its full length is the sample size.
         n_ = data.Length;
         ComputeValues();
      }

      /// <summary>
      /// Updates the test using the Array of int <b>data</b> and mu0.  Computes
      /// sample mean xbar, sample standard deviation s, and sample size n,
      /// and recomputes the critical values and other test statistics.
      /// </summary>
      /// <param name="data">Array of int containing sample</param>
      /// <param name="mu0">Population mean</param>
      public void Update( int[] data, double mu0 )
      {
         mu0_ = mu0;
         Update( data );
      }

      /// <summary>
      /// Updates the test using the DoubleVector <b>data</b>.  Computes sample
      /// mean xbar, sample standard deviation s, and sample size n, and recomputes the
      /// critical values and other test statistics.
      /// </summary>
      /// <param name="data">Vector containing sample</param>
      public void Update( DoubleVector data )
      {
         xbar_ = NMathFunctions.NaNMean( data );
         s_ = StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased );
         n_ = StatsFunctions.NaNCount( data );
         ComputeValues();
      }

      /// <summary>
      /// Updates the test using the DoubleVector <b>data</b> and mu0.  Computes
      /// sample mean xbar, sample standard deviation s, and sample size n,
      /// and recomputes the critical values and other test statistics.
      /// </summary>
      /// <param name="data">Vector containing sample</param>
      /// <param name="mu0">Population mean</param>
      public void Update( DoubleVector data, double mu0 )
      {
         mu0_ = mu0;
         Update( data );
      }

      /// <summary>
      /// Updates the test using the IDataFrameColumn <b>data</b>.  Computes sample
      /// mean xbar, sample standard deviation s, and sample size n, and recomputes the
      /// critical values and other test statistics.
      /// </summary>
      /// <param name="data">IDataFrameColumn containing sample</param>
      public void Update( IDFColumn data )
      {
         xbar_ = StatsFunctions.NaNMean( data );
         s_ = StatsFunctions.NaNStandardDeviation( data, BiasType.Unbiased );
         n_ = StatsFunctions.NaNCount( data );
         ComputeValues();
      }

      /// <summary>
      /// Updates the test using the IDataFrameColumn <b>data</b> and mu0.  Computes
      /// sample mean xbar, sample standard deviation s, and sample size n,
      /// and recomputes the critical values and other test statistics.
      /// </summary>
      /// <param name="data">IDataFrameColumn containing sample</param>
      /// <param name="mu0">Population mean</param>
      public void Update( IDFColumn data, double mu0 )
      {
         mu0_ = mu0;
         Update( data );
      }
      #endregion

      /// <summary>
      /// Serializes a OneSampleTTest object into a SerializationInfo object.
      /// </summary>
      /// <param name="si"> SerializationInfo to populate with data.</param>
      /// <param name="ctx"> StreamingContext containing streaming information
      /// for this OneSampleTTest object.</param>
      public void GetObjectData( SerializationInfo si, StreamingContext ctx )
      {
         // Derived values such as the statistic, sem and critical values are not written. The
         // deserialization constructor recomputes them from these six inputs.
         si.AddValue( alphaName_, alpha_ );
         si.AddValue( typeName_, type_, type_.GetType() );
         si.AddValue( xbarName_, xbar_ );
         si.AddValue( nName_, n_ );
         si.AddValue( sName_, s_ );
         si.AddValue( mu0Name_, mu0_ );
      }

      #region ICloneable Members

      /// <summary>
      /// Returns a copy of the OneSampleTTest
      /// </summary>
      public object Clone()
      {
         // The default constructor builds a valid instance with its own TDistribution. The copied
         // inputs then overwrite its fields, and ComputeValues rebuilds the derived values and the
         // degrees of freedom.
         OneSampleTTest A = new OneSampleTTest();  // clone
         A.alpha_ = alpha_;
         A.type_ = type_;
         A.xbar_ = xbar_;
         A.n_ = n_;
         A.s_ = s_;
         A.mu0_ = mu0_;
         A.ComputeValues();
         return A;
      }

      /// <summary>
      /// Returns a string that represents the current OneSampleTTest object.
      /// </summary>
      public override string  ToString()
      {
         string NewLine = Environment.NewLine;

         StringBuilder SB = new StringBuilder();

         SB.Append( NewLine );
         SB.Append( "One Sample t Test" + NewLine );
         SB.Append( "-----------------" + NewLine );
         SB.Append( NewLine );
         SB.Append( "Sample mean = " + xbar_ + NewLine );
         SB.Append( "Sample standard deviation = " + s_ + NewLine );
         SB.Append( "Sample size = " + n_ + NewLine );
         SB.Append( "Population mean = " + mu0_ + NewLine );

         // Degrees of freedom come from the distribution, which ComputeValues set to n - 1.
         SB.Append( "Computed t statistic: " + statistic_ +
            ", df = " + DegreesOfFreedom + NewLine );

         SB.Append( NewLine );

         switch ( type_ )
         {
            case HypothesisType.Left:
               SB.Append( "Hypothesis type: one-sided to the left" + NewLine );
               SB.Append( "Null hypothesis: sample mean = population mean" + NewLine );
               SB.Append( "Alt hypothesis: sample mean < population mean" + NewLine );
               break;
            case HypothesisType.Right:
               SB.Append( "Hypothesis type: one-sided to the right" + NewLine );
               SB.Append( "Null hypothesis: sample mean = population mean" + NewLine );
               SB.Append( "Alt hypothesis: sample mean > population mean" + NewLine );
               break;
            case HypothesisType.TwoSided:
               SB.Append( "Hypothesis type: two-sided" + NewLine );
               SB.Append( "Null hypothesis: sample mean = population mean" + NewLine );
               SB.Append( "Alt hypothesis: sample mean != population mean" + NewLine );
               break;
            default:
               throw new InvalidArgumentException(
                  "Unknown HypothesisType enumerated value." );
         }


         SB.Append( "P-value: " + P + NewLine );

         SB.Append( ( Reject ? "REJECT " : "RETAIN " ) +
            "the null hypothesis for alpha = " + alpha_ + NewLine );

         // Example: alpha = 0.01 labels the interval 0.99. Numbers are turned into text by string
         // concatenation, which uses the current culture's format.
         SB.Append( ( 1.0 - alpha_ ) + " confidence interval: " +
            LowerConfidenceLimit + " " + UpperConfidenceLimit + NewLine );

         return SB.ToString();
      }
      #endregion

      #region private method

      private void ComputeValues()
      {
         // df = n - 1 must be at least 1, and the unbiased standard deviation needs two values.
         // Every constructor and Update assigns the input fields before calling this. When it
         // throws, xbar_, s_, n_ and mu0_ already hold the new inputs, while sem_, statistic_,
         // pstat_ and the critical values keep the previous results.
         if ( n_ < 2 )
            throw new InvalidArgumentException("Sample size cannot be less than two.");

         // Example: s = 2 and n = 4 give sem = 2 / 2 = 1. With xbar = 5 and mu0 = 3, the statistic
         // is (5 - 3) / 1 = 2 on df = 3.
         sem_ = s_ / Math.Sqrt( (double)n_ );
         // sem is zero when s is zero, as happens when every value is equal. A NaN s gives a NaN
         // sem, and NaN == 0.0 is false, so NaN input passes this check and yields a NaN
         // statistic.
         if ( sem_ == 0.0 )
            throw new InvalidArgumentException(
               "Faulty data. Standard error of the mean equals zero, causing division by zero." );

         statistic_ = ( xbar_ - mu0_ ) / sem_;

         // Degrees of freedom must be set before the CDF and InverseCDF calls below, because both
         // read it from the shared distribution object. Moving this line down would evaluate
         // against the previous sample's df.
         distribution_.DegreesOfFreedom = n_ - 1;

         // pstat_ is always the left-tail probability P(T <= t). RightProbability is derived from
         // it as 1 - pstat_, and P picks between the two.
         pstat_ = distribution_.CDF( statistic_ );

         switch ( type_ )
         {
            case HypothesisType.Right:
            case HypothesisType.Left:
               // Both one-sided types put all of alpha in a single tail and fill both critical
               // values, whichever side is tested. Example: alpha = 0.01 uses the 0.01 and 0.99
               // quantiles.
               leftcv_ = distribution_.InverseCDF( alpha_ );
               rightcv_ = distribution_.InverseCDF( 1.0 - alpha_ );
               break;
            case HypothesisType.TwoSided:
               // A two-sided test splits alpha across both tails. Example: alpha = 0.01 uses the
               // 0.005 and 0.995 quantiles.
               leftcv_ = distribution_.InverseCDF( alpha_ / 2 );
               rightcv_ = distribution_.InverseCDF( 1.0 - alpha_ / 2 );
               break;
            default:
               throw new InvalidArgumentException(
                  "Unknown HypothesisType enumerated value." );
         }
      }

      #endregion

      #region private data

      /// <summary>
      /// Sample size 2 and standard deviation 1 are the smallest defaults that pass ComputeValues.
      /// The parameterless constructor uses them, and so does Clone. A size below 2 or a zero
      /// deviation here would make both throw.
      /// </summary>
      private static double DEFAULT_SAMPLE_MEAN = 0.0;
      private static int DEFAULT_SAMPLE_SIZE = 2;
      private static double DEFAULT_SAMPLE_STANDARD_DEVIATION = 1.0;
      private static double DEFAULT_POPULATION_MEAN = 0.0;
      private static double DEFAULT_ALPHA = 0.01;
      private static HypothesisType DEFAULT_TYPE = HypothesisType.TwoSided;

      #endregion
   }

#endregion
}
