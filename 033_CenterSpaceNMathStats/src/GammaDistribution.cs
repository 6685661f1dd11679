using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// A class representing the Gamma distribution.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The following example illustrates how to plot the probability
  /// density, cumulative distribution, and inverse CDF functions for
  /// the gamma disribution with shape parameter alpha = 2 and scale
  /// parameter beta = 30.
  /// </para>
  /// 
  /// <code lang="C#">
  /// 
  /// // create the gamma distribution
  /// GammaDistribution gamma = new GammaDistribution( 2, 30 );
  ///
  /// // plot PDF over [0, 200]
  /// GraphForm pdfForm = new GraphForm();
  /// pdfForm.Axes[0].Min = 0;
  /// pdfForm.Axes[0].Max = 200;
  /// DataPointPlotPair pdfPair = pdfForm.AddData(  gamma.PDF, 0.01 );
  /// pdfPair.DataPointDescription = "PDF";
  /// pdfPair.DataPointPlot.LineColor = Color.Blue;
  /// pdfPair.DataPointPlot.LineWidth = 2;
  /// pdfForm.Legend.IsVisible = true;
  /// pdfForm.Show();
  /// 
  /// // plot CDF over [0, 200]
  /// GraphForm cdfForm = new GraphForm();
  /// cdfForm.Axes[0].Min = 0;
  /// cdfForm.Axes[0].Max = 200;
  /// DataPointPlotPair cdfPair = cdfForm.AddData( gamma.CDF, 0.01 );
  /// cdfPair.DataPointDescription = "CDF";
  /// cdfPair.DataPointPlot.LineColor = Color.Blue;
  /// cdfPair.DataPointPlot.LineWidth = 2;
  /// cdfForm.Legend.IsVisible = true;
  /// cdfForm.Show();
  /// 
  /// // plot InverseCDF over [0, 1]
  /// GraphForm invCdfForm = new GraphForm();
  /// invCdfForm.Axes[0].Min = 0;
  /// invCdfForm.Axes[0].Max = 1;
  /// DataPointPlotPair invCdfPair = invCdfForm.AddData( gamma.InverseCDF, 0.01 );
  /// invCdfPair.DataPointDescription = "InverseCDF";
  /// invCdfPair.DataPointPlot.LineColor = Color.Blue;
  /// invCdfPair.DataPointPlot.LineWidth = 2;
  /// invCdfForm.Legend.IsVisible = true;
  /// invCdfForm.Show();  
  /// 
  /// </code>
  /// <para>
  /// To compute the 95% confidence interval for the chi squared
  /// distribution with 3 degrees of freedom.
  /// </para>
  /// 
  /// <code lang="C#">
  /// 
  /// // create the a chi squared distribution with 3 degrees of freedom
  /// GammaDistribution gamma = new GammaDistribution( 1.5, 2 );
  /// 
  /// double lowerBound = gamma.InverseCDF( 0.025 );
  /// double upperBound = gamma.InverseCDF( 0.975 );
  /// 
  /// </code>
  /// </remarks>
  
  [Serializable]
  public class GammaDistribution : ProbabilityDistribution, IRandomVariableMoments
  {
    /// <summary> Default Constructor </summary>
    /// <remarks>Returns a standard gamma distribution with alpha = 1 and beta = 1.</remarks>
    public GammaDistribution() : this(1.0, 1.0)
    {}

    /// <summary>  Constructor </summary>
    /// <param name="alpha"> Shape parameter. </param>
    /// <param name="beta"> Scale parameter. </param>
    /// <remarks>Constructs an instance of GammaDistribution with
    /// shape parameter <paramref name="alpha"/> and scale parameter
    /// <paramref name="beta"/>.</remarks>
    /// <exception cref="InvalidArgumentException">
    /// Thrown if <paramref name="alpha"/> or <paramref name="beta"/>
    /// is less than or equal to zero.
    /// </exception>
    public GammaDistribution(double alpha, double beta) 
    {
      Alpha = alpha;
      Beta = beta;
    }

    // Use to deserialize
    private const string alphaName_ = "alpha";
    private const string betaName_ = "beta";
    public GammaDistribution( SerializationInfo si, StreamingContext ctx )
    {
      // These fields are assigned directly, skipping the Alpha and Beta checks, so a stream with
      // non-positive values is accepted as is.
      alpha_ = si.GetDouble( alphaName_ );
      beta_ = si.GetDouble( betaName_ );
    }

    /// <summary>
    /// Shape parameter. Value: &gt; 0
    /// </summary>
    public double Alpha {
      get { return alpha_; }

      set {
        if (value <= 0)
        {
          string message = string.Format("Expected alpha > 0, found alpha = {0}", value);
          throw new InvalidArgumentException(message);
        }
        alpha_ = value;
      }
    }

    /// <summary>
    /// Scale parameter. Value: &gt; 0
    /// </summary>
    public double Beta {
      get { return beta_; }

      set {
        if (value <= 0)
        {
          string message = string.Format("Expected beta > 0, found beta = {0}", value);
          throw new InvalidArgumentException(message);
        }
        beta_ = value;
      }
    
    }
  
    /// <summary>
    /// Mean = alpha * beta.
    /// </summary>
    public double Mean {
      // For alpha = 2 and beta = 30, the mean is 60 and the variance is 2*900 = 1800.
      get { return alpha_*beta_; }
    }

    /// <summary>
    /// Variance = alpha * beta^2.
    /// </summary>
    public double Variance {
      get { return alpha_*beta_*beta_; }
    }

    /// <summary>
    /// Skewness = 2 / Sqrt( alpha )
    /// </summary>
    public double Skewness {
      // Skewness and kurtosis depend only on shape; the scale beta cancels out.
      get { return 2.0/Math.Sqrt(alpha_); }
    }

    /// <summary>
    /// Kurtosis = 6 / alpha
    /// </summary>
    public double Kurtosis {
      get { return 6.0/alpha_; }
    }

    /// <summary>
    /// Probability density function.
    /// </summary>
    public override double PDF(double x) 
    {
      // The support is x > 0. This also keeps Math.Log away from zero and negative values.
      if (x <= 0.0)
        return 0.0;
      else
      {
        double z = x/beta_;
        // This is the log of z^alpha * e^-z / (x * Gamma(alpha)), with z = x/beta. It equals
        // x^(alpha-1) e^(-x/beta) / (beta^alpha Gamma(alpha)), and the log form avoids overflow
        // for large alpha.
        double logPDF = alpha_ * Math.Log(z) - Math.Log(x) - z - StatsFunctions.GammaLn(alpha_);
        return Math.Exp(logPDF);
      }


    }
 
    /// <summary>
    /// Cumulative density function.
    /// </summary>
    public override double CDF(double x) 
    {
      if (x <= 0.0)
        return 0.0;
      else
        return StatsFunctions.IncompleteGamma(alpha_,x/beta_);
    }

    //
    // The Inverse CDF for the gamma distribution has no closed form,
    // so we use a bracket method.
    //
    public override double InverseCDF( double p ) 
    {
      if( p < 0 || p > 1 )
        return Double.NaN;
      else if(p == 0)
        return 0.0;
      else if(p == 1)
        return Double.PositiveInfinity;
 
      // The search starts at the mean, which is always finite here because alpha and beta are
      // positive.
      double x = Mean;

      double xl, xu;
      // If the mean is already above the p quantile, [0, mean] brackets it, since the CDF is 0 at
      // 0.
      if (CDF(x) > p)
      {
        xu = x;
        xl = 0.0;
      }
      else
      {
        // The first step is 16 standard deviations, grown tenfold before the first move and after
        // every 5 moves. For alpha = 2 and beta = 30 the first move is about 16*42.4*10, roughly
        // 6790.
        double dx = 16.0*Math.Sqrt(Variance); 
        xu = x;
        int step = 0;
        for( ; ; )
        {
          if((step % 5) == 0)
            dx *= 10.0;
          xu += dx;
          // The loop has no cap; it ends only once the CDF exceeds p, and then xl is the previous
          // probe point.
          if( CDF(xu) > p )
          {
            xl = xu - dx;
            break;
          }
          step++;
        }
      }

      // Equal ends can occur only with a zero start point, and then that point is returned without
      // bracketing.
      if( xl == xu )
        return xl;
      else
        return InverseCdfUsingBracket( p, xl, xu );
    }

    #region Serialization Methods
    /// <summary>
    /// Serialize a <see cref="GammaDistribution"/> object.
    /// </summary>
    /// <param name="si">The serialization information for the object.</param>
    /// <param name="ctx">The stream context.</param>
    public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      si.AddValue( alphaName_, alpha_ );
      si.AddValue( betaName_, beta_ );
    }
    #endregion

    /// <summary>
    ///  Clone 
    /// </summary>
    /// <returns> A new distribution identical to this one </returns>
    /// <remarks>
    /// The new distribution is a <see cref="GammaDistribution" />. The return
    /// value is of type <c>object</c> and must be cast to a
    /// <see cref="GammaDistribution" />.
    /// </remarks>
    public override object Clone()
    {
      // Going through the constructor re-runs the parameter checks, so non-positive values loaded
      // through deserialization make Clone throw.
      return new GammaDistribution( alpha_, beta_ );
    }


    #region Alpha & Beta
    private double alpha_, beta_;
    #endregion

    #region Methods
    /// <summary>
    /// Returns a string representation of the instance of GammaDistribution.
    /// </summary>
    /// <returns>A string representing this instance of GammaDistribution.</returns>
    public override string ToString()
    {
      return string.Format( "Gamma distribution, alpha = {0}, beta = {1}", alpha_, beta_ );
    }

    #endregion
  }
}
