using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Performs a two-sample Kolmogorov-Smirnov test. 
  /// </summary>
  [Serializable]
  public class TwoSampleKSTest
    : ISerializable, ICloneable
  {
    private int N1_;
    private int N2_;
    private double ksConst_;
    private double p_;
    private double statistic_;
    /// <summary>
    /// The initializer reads the static default at construction time, so later changes to
    /// DefaultAlpha do not affect existing instances.
    /// </summary>
    private double alpha_ = DEFAULT_ALPHA;

    #region Serialization annotation strings

    private const string N1Name_ = "N1";
    private const string N2Name_ = "N2";
    private const string ksConstName_ = "ksConst";
    private const string pName_ = "p";
    private const string statisticName_ = "statistic";
    private const string alphaName_ = "alpha";

    #endregion

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/DefaultConstructor/*" />
    public TwoSampleKSTest()
    {
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(DoubleVector data1, DoubleVector data2)
      : this(data1, data2, DEFAULT_ALPHA)
    {

    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(DoubleVector data1, DoubleVector data2, 
      double alpha)
    {
      alpha_ = alpha;
      Update(data1, data2);
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(int[] data1, int[] data2)
      : this(data1, data2, DEFAULT_ALPHA)
    {
    }


    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(int[] data1, int[] data2,
      double alpha)
    {
      alpha_ = alpha;
      Update(data1, data2);
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(double[] data1, double[] data2)
      : this(data1, data2, DEFAULT_ALPHA)
    {
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(double[] data1, double[] data2,
      double alpha)
    {
      alpha_ = alpha;
      Update(data1, data2);
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(IDFColumn data1, IDFColumn data2)
      : this(data1, data2, DEFAULT_ALPHA)
    {
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Constructor/*" />
    public TwoSampleKSTest(IDFColumn data1, IDFColumn data2,
      double alpha)
    {
      alpha_ = alpha;
      Update(data1, data2);
    }

    #region Protected method and properties to support serialization

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/DeserializationConstructor/*" />
    public TwoSampleKSTest(SerializationInfo si, StreamingContext ctx)
    {
      N1_ = si.GetInt32(N1Name_);
      N2_ = si.GetInt32(N2Name_);
      ksConst_ = si.GetDouble(ksConstName_);
      p_ = si.GetDouble(pName_);
      statistic_ = si.GetDouble(statisticName_);
      // The derived values are restored as stored rather than recomputed, since the sample data
      // itself is not serialized.
      alpha_ = si.GetDouble(alphaName_);
    }


    #endregion

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Statistic/*" />
    public double Statistic
    {
      get { return statistic_; }
    }
    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/P/*" />
    public double P
    {
      get { return p_; }
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/N1/*" />
    public int N1
    {
      get { return N1_; }
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/N2/*" />
    public int N2
    {
      get { return N2_; }
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Alpha/*" />
    public double Alpha
    {
      get { return alpha_; }
      // Changing alpha only moves the rejection threshold and critical value; p and the statistic
      // do not depend on it.
      set { alpha_ = value; }
    }

    static double DEFAULT_ALPHA = 0.01;
    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/DefaultAlpha/*" />
    public static double DefaultAlpha
    {
      get { return DEFAULT_ALPHA; }
      set { DEFAULT_ALPHA = value; }
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/Reject/*" />
    public bool Reject
    {
      get { return p_ < alpha_; }
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/CriticalValue/*" />
    public double CriticalValue
    {
      get { return GetCriticalValue(alpha_); }
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/UpdateMethod1/*" />
    public void Update(DoubleVector data1, DoubleVector data2)
    {
      // NaN values are removed before sorting, so N1 and N2 count only valid values, and the merge
      // walk relies on ascending order.
      Compute(NMathFunctions.Sort(StatsFunctions.NaNRemove(data1)),
              NMathFunctions.Sort(StatsFunctions.NaNRemove(data2)));
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/UpdateMethod2/*" />
    public void Update(int[] data1, int[] data2)
    {
      // Integer input has no NaN, so it is only sorted.
      Compute(StatsFunctions.Sort(data1), StatsFunctions.Sort(data2));
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/UpdateMethod2/*" />
    public void Update(double[] data1, double[] data2)
    {
      Compute(StatsFunctions.Sort(StatsFunctions.NaNRemove(data1)), 
              StatsFunctions.Sort(StatsFunctions.NaNRemove(data2)));
    }

    ///<include file="Docs/TwoSampleKSTestDocs.xml" path="TwoSampleKSTestDocs/UpdateMethod3/*" />
    public void Update(IDFColumn data1, IDFColumn data2)
    {
      // Each column is copied into a numeric column before filtering and sorting, so the caller's
      // column is left unchanged.
      Compute(((DFNumericColumn)StatsFunctions.Sort(StatsFunctions.NaNRemove(new DFNumericColumn(data1.Name, data1)))),
              ((DFNumericColumn)StatsFunctions.Sort(StatsFunctions.NaNRemove(new DFNumericColumn(data2.Name, data2)))));
    }

    #region ICloneable Members

    /// <summary>
    /// Implements the ICloneable interface and returns a deep copy of
    /// the object.
    /// </summary>
    ///<include file="Docs/CommonDocs.xml" path="CommonDocs/ICloneableClone/*" />
    public Object Clone()
    {
      TwoSampleKSTest twosampleks = new TwoSampleKSTest();
        twosampleks.N1_ = N1_;
        twosampleks.N2_ = N2_;
        twosampleks.ksConst_ = ksConst_;
        twosampleks.p_ = p_;
        twosampleks.statistic_ = statistic_;
        twosampleks.alpha_ = alpha_;
      return twosampleks;
    }

    #endregion

    #region ISerializable Members

    /// <summary>
    /// Implements the ISerializable interface and returns the data needed to
    /// serialize the object.
    /// </summary>
    ///<include file="Docs/CommonDocs.xml" path="CommonDocs/SerializationIO/*" />
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      si.AddValue(N1Name_, N1_);
      si.AddValue(N2Name_, N2_);
      si.AddValue(ksConstName_, ksConst_);
      si.AddValue(pName_, p_);
      si.AddValue(statisticName_, statistic_);
      si.AddValue(alphaName_, alpha_);
    }

    #endregion


    private double GetCriticalValue(double alpha)
    {
      NMathFunctions.DoubleUnaryFunction f =
        new NMathFunctions.DoubleUnaryFunction(KSCDF);
      // The critical value is the statistic D whose scaled CDF equals 1-alpha, searched in the
      // bracket from 0 to 1.05 since D never exceeds 1.
      double result = ProbabilityDistribution.InverseCdfUsingBracket(f,
        (1 - alpha), 0.0, 1.05);
      return Math.Abs(result);
    }

    /// <summary>
    /// Computes the KS statistic from two sorted data vectors.
    /// </summary> 
    /// <remarks>
    /// This method is more efficient than computing the statistic from
    /// two unsorted vectors since this method does not have to sort the
    /// data to compute the KS statistic.
    /// </remarks>
    private void Compute(double[] sorted1, double[] sorted2)
    {
      N1_ = sorted1.Length;
      N2_ = sorted2.Length;
      statistic_ = ComputeKSStatistic(sorted1, sorted2);
      // This is the effective size n1*n2/(n1+n2); for example 10 and 40 points give sqrt(8), about
      // 2.83.
      double sqrt_N_eff = Math.Sqrt( (double)N1_ * N2_ /(double)( N1_ + N2_ ));
      // The small additive terms correct the asymptotic distribution for finite samples; with
      // sqrt_N_eff 2.83 the constant is about 2.99.
      ksConst_ = sqrt_N_eff + 0.12 + 0.11/sqrt_N_eff;
      // p comes from scaling D by the constant and evaluating the upper tail of the Kolmogorov
      // distribution.
      p_ = ProbKS( ksConst_*statistic_ );
    }


    /// <summary>
    /// Computes the KS statistic for the data sets.
    /// </summary>
    /// The data sets must be sorted before computing the statistic. 
    private double ComputeKSStatistic(double[] sorted1, double[] sorted2)
    {
      bool wasDone1 = false;
      int N1Pts = 0, N2Pts = 0;
      double d1 = 0, d2 = 0;
      double dt;
      double fn1 = 0, fn2 = 0;
      double D = 0;
      bool done1 = false, done2 = false;
      int i1 = 0, i2 = 0;

      // Crash if a data set is empty.
      if ( sorted1.Length == 0 || sorted2.Length == 0 )
        throw new InvalidArgumentException(
          "Both data sets must contain one or more valid values in TwoSampleKSTest." );

      // This merge walks both sorted samples once, stepping each empirical CDF and tracking the
      // largest gap between them.
      while ( true )
      {
        // Walk forward until a data vector is exhausted.
        if ( !done1 )
          d1 = sorted1[i1];
        if ( !done2 )
          d2 = sorted2[i2];

        // On ties both branches fire in the same pass, so equal values in both samples step both
        // CDFs together before the gap is measured.
        if ( ( !done1 && d1 <= d2 ) || done2 )
        {
          N1Pts++;
          fn1 = (double)N1Pts/(double)N1_;
          // The index stops on the last element instead of running past it; done1 marks the sample
          // as exhausted, and after that the other sample alone advances.
          if ( i1 < sorted1.Length - 1 )
            i1++;
          else
            done1 = true;
        }

        if ( ( !done2 && d2 <= d1 ) || wasDone1 )
        {
          N2Pts++;
          fn2 = (double)N2Pts/(double)N2_;
          if ( i2 < sorted2.Length - 1 )
            i2++;
          else
            done2 = true;
        }

        // The gap is checked after each step, so D is the largest absolute difference over all
        // positions; for example fn1 0.5 and fn2 0.2 give 0.3.
        dt = Math.Abs(fn2 - fn1);
        if ( dt > D )
          D = dt;
        if ( done1 && done2 )
          break;
        wasDone1 = done1;
      }
      return D;
    }

    /// <summary>
    /// Computes the KS statistic from two sorted data vectors of ints.
    /// </summary> 
    /// <remarks>
    /// This method is more efficient than computing the statistic from
    /// two unsorted vectors since this method does not have to sort the
    /// data to compute the KS statistic.
    /// </remarks>
    private void Compute(int[] sorted1, int[] sorted2)
    {
      N1_ = sorted1.Length;
      N2_ = sorted2.Length;
      statistic_ = ComputeKSStatistic(sorted1, sorted2);
      double sqrt_N_eff = Math.Sqrt((double)N1_ * N2_ / (double)(N1_ + N2_));
      ksConst_ = sqrt_N_eff + 0.12 + 0.11 / sqrt_N_eff;
      p_ = ProbKS(ksConst_ * statistic_);
    }


    /// <summary>
    /// Computes the KS statistic for the data sets.
    /// </summary>
    /// The data sets must be sorted before computing the statistic. 
    private double ComputeKSStatistic(int[] sorted1, int[] sorted2)
    {
      bool wasDone1 = false;
      int N1Pts = 0, N2Pts = 0;
      double d1 = 0, d2 = 0;
      double dt;
      double fn1 = 0, fn2 = 0;
      double D = 0;
      bool done1 = false, done2 = false;
      int i1 = 0, i2 = 0;

      // Crash if a data set is empty.
      if (sorted1.Length == 0 || sorted2.Length == 0)
        throw new InvalidArgumentException(
          "Both data sets must contain one or more valid values in TwoSampleKSTest.");

      while (true)
      {
        // Walk forward until a data vector is exhausted.
        if (!done1)
          d1 = sorted1[i1];
        if (!done2)
          d2 = sorted2[i2];

        if ((!done1 && d1 <= d2) || done2)
        {
          N1Pts++;
          fn1 = (double)N1Pts / (double)N1_;
          if (i1 < sorted1.Length - 1)
            i1++;
          else
            done1 = true;
        }

        if ((!done2 && d2 <= d1) || wasDone1)
        {
          N2Pts++;
          fn2 = (double)N2Pts / (double)N2_;
          if (i2 < sorted2.Length - 1)
            i2++;
          else
            done2 = true;
        }

        dt = Math.Abs(fn2 - fn1);
        if (dt > D)
          D = dt;
        if (done1 && done2)
          break;
        wasDone1 = done1;
      }
      return D;
    }

    private void Compute(DoubleVector sorted1, DoubleVector sorted2)
    {
      N1_ = sorted1.Length;
      N2_ = sorted2.Length;
      statistic_ = ComputeKSStatistic(sorted1, sorted2);
      double sqrt_N_eff = Math.Sqrt((double)N1_ * N2_ / (double)(N1_ + N2_));
      ksConst_ = sqrt_N_eff + 0.12 + 0.11 / sqrt_N_eff;
      p_ = ProbKS(ksConst_ * statistic_);
    }
    private double ComputeKSStatistic(DoubleVector sorted1, DoubleVector sorted2)
    {
      bool wasDone1 = false;
      int N1Pts = 0, N2Pts = 0;
      double d1 = 0, d2 = 0;
      double dt;
      double fn1 = 0, fn2 = 0;
      double D = 0;
      bool done1 = false, done2 = false;
      int i1 = 0, i2 = 0;

      // Crash if a data set is empty.
      if (sorted1.Length == 0 || sorted2.Length == 0)
        throw new InvalidArgumentException(
          "Both data sets must contain one or more valid values in TwoSampleKSTest.");

      while (true)
      {
        // Walk forward until a data vector is exhausted.
        if (!done1)
          d1 = sorted1[i1];
        if (!done2)
          d2 = sorted2[i2];

        if ((!done1 && d1 <= d2) || done2)
        {
          N1Pts++;
          fn1 = (double)N1Pts / (double)N1_;
          if (i1 < sorted1.Length - 1)
            i1++;
          else
            done1 = true;
        }

        if ((!done2 && d2 <= d1) || wasDone1)
        {
          N2Pts++;
          fn2 = (double)N2Pts / (double)N2_;
          if (i2 < sorted2.Length - 1)
            i2++;
          else
            done2 = true;
        }

        dt = Math.Abs(fn2 - fn1);
        if (dt > D)
          D = dt;
        if (done1 && done2)
          break;
        wasDone1 = done1;
      }
      return D;
    }

    void Compute(DFNumericColumn sorted1, DFNumericColumn sorted2)
    {
      N1_ = sorted1.Count;
      N2_ = sorted2.Count;
      statistic_ = ComputeKSStatistic(sorted1, sorted2);
      double sqrt_N_eff = Math.Sqrt((double)N1_ * N2_ / (double)(N1_ + N2_));
      ksConst_ = sqrt_N_eff + 0.12 + 0.11 / sqrt_N_eff;
      p_ = ProbKS(ksConst_ * statistic_);
    }

    double ComputeKSStatistic(DFNumericColumn sorted1, DFNumericColumn sorted2)
    {
      bool wasDone1 = false;
      int N1Pts = 0, N2Pts = 0;
      double d1 = 0, d2 = 0;
      double dt;
      double fn1 = 0, fn2 = 0;
      double D = 0;
      bool done1 = false, done2 = false;
      int i1 = 0, i2 = 0;

      // Crash if a data set is empty.
      if (sorted1.Count == 0 || sorted2.Count == 0)
        throw new InvalidArgumentException(
          "Both data sets must contain one or more valid values in TwoSampleKSTest.");

      while (true)
      {
        // Walk forward until a data vector is exhausted.
        if (!done1)
          d1 = sorted1[i1];
        if (!done2)
          d2 = sorted2[i2];

        if ((!done1 && d1 <= d2) || done2)
        {
          N1Pts++;
          fn1 = (double)N1Pts / (double)N1_;
          if (i1 < sorted1.Count - 1)
            i1++;
          else
            done1 = true;
        }

        if ((!done2 && d2 <= d1) || wasDone1)
        {
          N2Pts++;
          fn2 = (double)N2Pts / (double)N2_;
          if (i2 < sorted2.Count - 1)
            i2++;
          else
            done2 = true;
        }

        dt = Math.Abs(fn2 - fn1);
        if (dt > D)
          D = dt;
        if (done1 && done2)
          break;
        wasDone1 = done1;
      }
      return D;
    }

    /// <summary>
    /// Computes the probability that the test statistic exceeds
    /// lambda.
    /// </summary>
    private static double ProbKS(double alam)
    {
      int j;
      double sign = 2;
      double sum = 0.0;
      double term;
      double termbf = 0.0;

      // This precomputes -2λ² for the series 2Σ(-1)^(j-1) exp(-2j²λ²).
      double a2 = -2.0 * alam * alam;

      for (j = 1; j <= 100; j++)
      {
        term = sign*Math.Exp(a2*j*j);
        sum += term;
        // The series stops when a term is tiny compared with the previous term or the running sum,
        // which usually happens within a few terms for moderate λ.
        if ( Math.Abs(term) <= 0.001*termbf || Math.Abs(term) <= 1.0e-8*sum )
          return sum;
        sign = -sign;
        termbf = Math.Abs(term);
      }

      // If the series has not converged in 100 terms, which happens when λ is near zero, the tail
      // probability is taken as 1.
      return 1.0;
    }

    /// <summary>
    /// Returns the probability for the KS statistic being x.
    /// </summary>
    private double KSCDF(double x)
    {
      // This uses the ksConst_ from the last computation, so the critical value depends on the
      // current sample sizes.
      return 1 - ProbKS(ksConst_ * x);
    }
  }
}
