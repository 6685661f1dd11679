using System;
using System.Runtime.Serialization;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// A class representing the F distribution.
  /// </summary>
  /// <remarks>
  /// <para>
  /// The following example illustrates how to plot the probability
  /// density, cumulative distribution, and inverse CDF functions for
  /// the F disribution with degrees of freedom df1 = 7 and df2 = 9.
  /// </para>
  /// 
  /// <code lang="C#">
  /// 
  ///  FDistribution F = new FDistribution(7,9);
  ///
  /// // plot PDF over [0, 5]
  /// GraphForm pdfForm = new GraphForm();
  /// pdfForm.Text = "F(7,9) Distribution PDF";
  /// pdfForm.Axes[0].Min = 0;
  /// pdfForm.Axes[0].Max = 5;
  /// DataPointPlotPair pdfPair = pdfForm.AddData(  F.PDF, 0.01 );
  /// pdfPair.DataPointDescription = "PDF";
  /// pdfPair.DataPointPlot.LineColor = Color.Blue;
  /// pdfPair.DataPointPlot.LineWidth = 2;
  /// pdfForm.Legend.IsVisible = true;
  /// pdfForm.Show();
  /// 
  /// // plot CDF over [0, 5]
  /// GraphForm cdfForm = new GraphForm();
  /// cdfForm.Text = "F(7,9) Distribution CDF";
  /// cdfForm.Axes[0].Min = 0;
  /// cdfForm.Axes[0].Max = 5;
  /// DataPointPlotPair cdfPair = cdfForm.AddData(  F.CDF, 0.01 );
  /// cdfPair.DataPointDescription = "CDF";
  /// cdfPair.DataPointPlot.LineColor = Color.Blue;
  /// cdfPair.DataPointPlot.LineWidth = 2;
  /// cdfForm.Legend.IsVisible = true;
  /// cdfForm.Show();
  /// 
  /// // plot InverseCDF over [0, 1]
  /// GraphForm invCdfForm = new GraphForm();
  /// invCdfForm.Text = "F(7,9) Distribution InverseCDF";
  /// invCdfForm.Axes[0].Min = 0;
  /// invCdfForm.Axes[0].Max = 1;
  /// DataPointPlotPair invCdfPair = invCdfForm.AddData( F.InverseCDF, 0.01 );
  /// invCdfPair.DataPointDescription = "InverseCDF";
  /// invCdfPair.DataPointPlot.LineColor = Color.Blue;
  /// invCdfPair.DataPointPlot.LineWidth = 2;
  /// invCdfForm.Legend.IsVisible = true;
  /// invCdfForm.Show();  
  /// 
  /// </code>
  /// <para>
  /// To compute the 95% confidence interval for the standard F
  /// distribution with degrees of freedom df1 = 7 and df2 = 9.
  /// </para>
  /// 
  /// <code lang="C#">
  /// 
  /// FDistribution F = new FDistribution(7,9);
  /// 
  /// double lowerBound = F.InverseCDF( 0.025 );
  /// double upperBound = F.InverseCDF( 0.975 );
  /// 
  /// </code>
  /// </remarks>
  
  [Serializable]
  public class FDistribution : ProbabilityDistribution, IRandomVariableMoments
  {
    /// <summary>
    /// Constructs a standard F distribution.
    /// </summary> 
    /// <remarks>
    /// Constructs a standard instance of FDistribution with
    /// degreesOfFreedom1_ = 1 and degreesOfFreedom2_ = 1.
    /// </remarks>
    public FDistribution() : this(1, 1)
    {}

    /// <summary>
    /// Constructs a generalized F distribution.
    /// </summary>
    /// <param name="df1"> degrees of freedom for the numerator.</param>
    /// <param name="df2"> degrees of freedom for the denominator.</param>
    /// <remarks>
    /// Constructs an instance of FDistribution with
    /// degreesOfFreedom1_ = df1 and degreesOfFreedom2_ = df2.
    /// </remarks>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="df1"/> is less than or equal to 0.
    /// </exception>
    /// <exception cref="InvalidArgumentException">
    /// <paramref name="df2"/> is less than or equal to 0.
    /// </exception>
    public FDistribution(int df1, int df2)
    {
      DegreesOfFreedom1 = df1;
      DegreesOfFreedom2 = df2;
    }

    // Use to deserialize
    private const string df1Name_ = "degreesOfFreedom1";
    private const string df2Name_ = "degreesOfFreedom2";
    public FDistribution( SerializationInfo si, StreamingContext ctx )
    {
      // Going through the property setters means a stream holding a non-positive value is rejected
      // on load.
      DegreesOfFreedom1 = si.GetInt32( df1Name_ );
      DegreesOfFreedom2 = si.GetInt32( df2Name_ );
    }

    /// <summary>
    /// Gets and sets the degrees of freedom for the numerator.
    /// </summary>
    public int DegreesOfFreedom1 {
      get { return df1_; }

      set {
        if (value <= 0)
        {
          string message = string.Format("Expected positive degrees of freedom in FDistribution, found df1 = {0}.", value);
          throw new InvalidArgumentException(message);
        }
        df1_ = value;
      }
    
    }

    /// <summary>
    /// Gets and sets the degrees of freedom for the denominator.
    /// </summary>
    public int DegreesOfFreedom2 {
      get { return df2_; }

      set {
        if (value <= 0)
        {
          string message = string.Format("Expected positive degrees of freedom in FDistribution, found df2 = {0}.", value);
          throw new InvalidArgumentException(message);
        }
        df2_ = value;
      }
    
    }
  
    /// <summary>
    /// Theoretical sample mean (Excel2010 references for all moment methods):
    /// =IF(C11&lt;=2,NA(),C11/(C11-2))
    /// </summary>
    public double Mean {
      get
      {
        double df2 = df2_;
        // The mean is defined only for df2 > 2; for example df2 = 10 gives 10/8 = 1.25. Otherwise
        // NaN is returned, and InverseCDF relies on that boundary when it picks its start point.
        if (df2 > 2.0)
          return df2 / (df2 - 2.0);
        else
          return Double.NaN;
      }
    }

    /// <summary>
    /// Theoretical sample variance
    /// =IF(C11&lt;=4,NA(),2*C11^2*(C11+C10-2)/(C10*(C11-2)^2*(C11-4)))
    /// </summary>
    public double Variance {
      get
      {
        // The variance is defined only for df2 > 4. For df1 = 7 and df2 = 9: 2*81*14/(7*49*5) =
        // 2268/1715, about 1.32.
        if( df2_ > 4 )
        {
          double df2 = df2_;
          double df1 = df1_;
          double df2m2 = df2 - 2.0;
          return 2.0 * df2 * df2 * (df2 + df1 - 2.0) / (df1 * df2m2 * df2m2 * (df2 - 4.0));
        }
        else
          return Double.NaN;
      }
    }

    /// <summary>
    /// Theoretical sample skewness
    /// =IF(C11&lt;=6,NA(),2*(2*C10+C11-2)*SQRT(2*(C11-4))/(SQRT(C10)*(C11-6)*SQRT(C10+C11-2)))
    /// </summary>
    public double Skewness {
      get
      {
        // Skewness needs df2 > 6; below that the (df2 - 6) factor would be zero or negative, so
        // NaN is returned.
        if( df2_ > 6 )
        {
          double df2 = df2_;
          double df1 = df1_;
          return 2.0 * (2.0 * df1 + df2 - 2.0) * Math.Sqrt(2.0 * (df2 - 4.0)) / ( Math.Sqrt(df1) * (df2 - 6.0) * Math.Sqrt(df1 + df2 - 2.0));
        }
        else
          return Double.NaN;
      }
    }
    
    /// <summary>
    /// Theoretical sample kurtosis
    /// =IF(C11&lt;=8,NA(),12*(-16+20*C11-8*C11^2+C11^3+44*C10-32*C11*C10+5*C11^2*C10-22*C10^2+5*C11*C10^2)/(C10*(C11-6)*(C11-8)*(C10+C11-2)))
    /// </summary>
    public double Kurtosis {
      get
      {
        // Kurtosis needs df2 > 8, for the same reason with the (df2 - 8) factor.
        if( df2_ > 8 )
        {
          double df2 = df2_;
          double df1 = df1_;
          double df2_2 = df2*df2;
          double df2_3 = df2_2*df2;
          double df1_2 = df1*df1;
          double num = 12.0*(-16.0 + 20.0*df2 - 8.0*df2_2 + df2_3 + 44.0*df1 - 32.0*df2*df1 + 5.0*df2_2*df1 - 22.0*df1_2 + 5.0*df2*df1_2);
          double denom = df1*(df2 - 6.0)*(df2 - 8.0)*(df1 + df2 - 2.0);
          return num / denom;
        }
        else
          return Double.NaN;
      }

    }

    /// <summary>
    /// Probability density function (from
    /// http://mathworld.wolfram.com/F-Distribution.html)
    /// </summary>
    public override double PDF(double x) 
    {
      // The support is x > 0. Returning 0 here also keeps Math.Log(x) from seeing zero or a
      // negative value.
      if( x <= 0 )
        return 0.0;
      else
      {
        double df2 = df2_;
        double df1 = df1_;
        double halfdf2 = 0.5*df2;
        double halfdf1 = 0.5*df1;
        // Working in logs avoids overflow of df^(df/2) for large degrees of freedom. Only the
        // final result is taken out of log space with Exp.
        double num = halfdf2*Math.Log(df2) + halfdf1*Math.Log(df1) + (halfdf1-1)*Math.Log(x);
        // ln B(a,b) is taken from log-gamma directly, since B itself underflows for large
        // degrees of freedom.
        double logBeta = StatsFunctions.GammaLn(halfdf1) + StatsFunctions.GammaLn(halfdf2) - StatsFunctions.GammaLn(halfdf1+halfdf2);
        double denom = (halfdf1+halfdf2)*Math.Log(df2+df1*x) + logBeta;
        double logPDF = num - denom;
        return Math.Exp(logPDF);
      }
    }

 
    /// <summary>
    /// Cumulative density function (from DATAPLOT's f.f)
    /// </summary>
    public override double CDF(double x) 
    {
      if( x <= 0 )
        return 0.0;
      // With y = df2/(df2 + df1*x), I_y(df2/2, df1/2) is the upper tail, so 1 minus it gives P(X
      // <= x).
      double y = df2_/(df2_+df1_*x);
      double a = 0.5*df2_;
      double b = 0.5*df1_;
      return 1-StatsFunctions.IncompleteBeta(a,b,y);
    }

    //
    // The Inverse CDF for the F distribution has no closed form,
    // so we use a bracket method.
    //
    public override double InverseCDF( double p ) 
    {
      if( p < 0 || p > 1 )
        return Double.NaN;
      else if( p == 0 )
        return 0;
      else if( p == 1 )
        return Double.PositiveInfinity;

      // The mean is finite only when df2 > 2, so df2 >= 3 is needed; otherwise 3.0 is used as the
      // start point.
      double x = (df2_ >= 3) ? Mean : 3.0;

      double xl, xu;
      // If the start point already lies past p, [0, x] brackets the root, because the CDF is 0 at
      // 0.
      if( CDF(x) > p )
      {
        xu = x;
        xl = 0.0;
      }
      else
      {
        // Clamping df1 to at least 3 and df2 to at least 5 keeps the variance-style step formula
        // finite and positive for small degrees of freedom.
        double df1 = df1_ <= 2 ? 3 : df1_;
        double df2 = df2_ <= 4 ? 5 : df2_;
        double d = df2 - 2.0;
        // The first step is 16 standard deviations. It is multiplied by 10 before the first move
        // and after every 5 moves, so the search reaches far tails in few CDF calls.
        double dx = 16.0 * Math.Sqrt(2.0 * df2 * df2 * (df2 + df1 - 2.0)/(df1 * d * d * (df2 - 4.0)));

        xu = x;
        int step = 0;
        for( ; ; )
        {
          if((step % 5) == 0)
            dx *= 10.0;
          xu += dx;
          // The loop has no cap; it ends only once the CDF exceeds p. When it does, xl is the last
          // point whose CDF was at or below p.
          if( CDF(xu) > p )
          {
            xl = xu - dx;
            break ;
          }
          step++;
        }
      }

      // The two ends can only be equal when the start point is 0. In that case 0 is returned
      // without bracketing.
      if( xl == xu )
        return xl;
      else
        return InverseCdfUsingBracket( p, xl, xu );
    }
    #region Serialization Methods
    /// <summary>
    /// Serialize a <see cref="FDistribution"/> object.
    /// </summary>
    /// <param name="si">The serialization information for the object.</param>
    /// <param name="ctx">The stream context.</param>
    public override void GetObjectData( SerializationInfo si, StreamingContext ctx )
    {
      // The keys must match those that the deserializing constructor reads.
      si.AddValue( df1Name_, df1_ );
      si.AddValue( df2Name_, df2_ );
    }
    #endregion

    /// <summary>
    ///  Clone 
    /// </summary>
    /// <returns> A new distribution identical to this one </returns>
    /// <remarks>
    /// The new distribution is a <see cref="FDistribution" />. The return
    /// value is of type <c>object</c> and must be cast to a
    /// <see cref="FDistribution" />.
    /// </remarks>
    public override object Clone()
    {
      return new FDistribution( df1_, df2_ );
    }

    #region Degrees of Freedom
    private int df2_, df1_;
    #endregion

    #region Methods
    /// <summary>
    /// Returns a string representation of the instance of FDistribution.
    /// </summary>
    /// <returns>A string representing this instance of FDistribution.</returns>
    public override string ToString()
    {
      return string.Format( "F distribution, degrees of freedom = {0},{1}", df1_, df2_ );
    }

    #endregion
  }
}
