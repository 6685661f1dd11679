using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Computes a principal component analysis of a <see cref="DoubleMatrix"/> or a
  /// <see cref="DataFrame"/>.
  /// </summary>
  /// <remarks>
  /// <para>
  /// Principal component analysis computes the eigenvectors (also called the 
  /// principal components ) of the covariance (or correlation) matrix of the observation
  /// matrix. The principal components represent are new set of un-correlated
  /// "features": a linear combination (weighted sum) of the original features.
  /// They provide a succinct summary of the original features. Also, in the
  /// new, un-correlated feature space, each variable (eigenvector) can be
  /// analyzed univariately without concern for colinearity.
  /// </para>
  /// <para>
  /// Consider an a set of original "p" features, x<sub>1</sub>,
  /// x<sub>2</sub>, ..., x<sub>p</sub>. The principal components, PC<sub>i</sub>,
  /// are defined as the following linear combination of the original
  /// features:
  /// </para>
  /// <para>
  /// PC<sub>i</sub> = a<sub>i,1</sub>x<sub>1</sub> + ... + a<sub>i,p</sub>x<sub>p</sub>
  /// </para>
  /// <para>
  /// In effect, the principal components represent a new coordinate system to
  /// view the data, and the principal component transformation rotates the
  /// data into that coordinate system. In the new coordinate system, the
  /// variables are uncorrelated.
  /// </para>
  /// <para>
  /// By default, this class support factoring "normalized" or centered
  /// matrices, so that the eigenvectors represent a the eigenvalue
  /// decomposition of the correlation matrix. If desired, the
  /// <see cref="PrincipalComponentAnalysis.PrincipalComponentAnalysis(DoubleMatrix, bool, bool)"/>
  /// constructor can be used to also scale the columns.
  /// </para>
  /// <para>
  /// To see how much of the variation in the original observation matrix
  /// is represented by each of the principal component vectors, see
  /// <see cref="PrincipalComponentAnalysis.Eigenvalues"/> and 
  /// <see cref="PrincipalComponentAnalysis.CumulativeVarianceProportions"/>.
  /// </para>
  /// <para>
  /// <see cref="PrincipalComponentAnalysis.Threshold"/> uses the variance 
  /// proportions of the principal components values to determine the minimum
  /// number of principle components required to represent a certain
  /// portion of the original observation matrix.
  /// </para>
  /// <para>
  /// To see the linear relationship between the principal components and the
  /// original features see PrincipalComponentAnalysis.Loadings. These
  /// factors provide a new set of features - a transformation of the original
  /// features that are not linearly correlated.
  /// </para>
  /// </remarks>
  [Serializable]
  public class PrincipalComponentAnalysis : ICloneable, ISerializable
  {
    /// <summary>
    /// These names are serialization keys. Changing them breaks reading of previously serialized
    /// streams.
    /// </summary>
    private static string
      xName_ = "x",
      vName_ = "v",
      dName_ = "d",
      centerName_ = "center",
      scaleName_ = "scale",
      meansName_ = "means",
      normsName_ = "norms";
    private static bool
      DEFAULT_CENTER = true,
      DEFAULT_SCALE = false;

    #region Construction

    private PrincipalComponentAnalysis()
    {
    }

    /// <summary>
    /// Constructs a <c>PrincipalComponentAnalysis</c> from a
    /// <c>DoubleMatrix</c> of observations.
    /// </summary>
    /// <param name="data">The multivariate observation matrix.</param>
    /// <remarks>
    /// <para>
    /// The data <code>Matrix</code> is copied into the
    /// <c>PrincipalComponentAnalysis</c> object.
    /// </para>
    /// </remarks>
    public PrincipalComponentAnalysis( DoubleMatrix data )
      : this( data, DEFAULT_CENTER, DEFAULT_SCALE, true )
    {
    }

    /// <summary>
    /// Constructs a <c>PrincipalComponentAnalysis</c> from a
    /// <c>DoubleMatrix</c> of observations with optional centering and
    /// scaling.
    /// </summary>
    /// <param name="data">The multivariate observation matrix.</param>
    /// <param name="center">
    /// Whether to center the observation vectors.
    /// </param>
    /// <param name="scale">
    /// Whether to scale the observation vectors.
    /// </param>
    /// <remarks>
    /// <para>
    /// By default, the observation vectors are centered, but not scaled.
    /// </para>
    /// <para>
    /// If the columns are scaled, then the correlation matrix is
    /// factored. This guarantees that all variables have the same influence
    /// in the PCA.
    /// </para>
    /// <para>
    /// The data <code>Matrix</code> given here is copied into the
    /// <c>PrincipalComponentAnalysis</c> object.
    /// </para>
    /// </remarks>
    public PrincipalComponentAnalysis( DoubleMatrix data, bool center, bool scale )
      : this( data, center, scale, true )
    {
    }

    /// <summary>
    /// Constructs a <c>PrincipalComponentAnalysis</c> from a
    /// <c>DataFrame</c> of observations.
    /// </summary>
    /// <param name="data">The multivariate observation matrix.</param>
    public PrincipalComponentAnalysis( DataFrame data )
      : this( data.ToDoubleMatrix(), DEFAULT_CENTER, DEFAULT_SCALE, false )
    {
    }

    /// <summary>
    /// Constructs a <c>PrincipalComponentAnalysis</c> from a
    /// <c>DataFrame</c> of observations with optional centering and
    /// scaling.
    /// </summary>
    /// <param name="data">The multivariate observation matrix.</param>
    /// <param name="center">
    /// Whether to center the observation vectors.
    /// </param>
    /// <param name="scale">
    /// Whether to scale the observation vectors.
    /// </param>
    public PrincipalComponentAnalysis( DataFrame data, bool center, bool scale )
      : this( data.ToDoubleMatrix(), center, scale, false )
    {
    }

    /// <summary>
    /// Constructor supporting deserialization.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    public PrincipalComponentAnalysis( SerializationInfo si, StreamingContext ctx )
    {
      x_ = (DoubleMatrix)si.GetValue( xName_, typeof(DoubleMatrix) );
      v_ = (DoubleMatrix)si.GetValue( vName_, typeof(DoubleMatrix) );
      d_ = (DoubleVector)si.GetValue( dName_, typeof(DoubleVector) );
      center_ = si.GetBoolean( centerName_ );
      scale_ = si.GetBoolean( scaleName_ );
      means_ = (DoubleVector)si.GetValue( meansName_, typeof(DoubleVector) );
      norms_ = (DoubleVector)si.GetValue( normsName_, typeof(DoubleVector) );
    }

    private PrincipalComponentAnalysis( DoubleMatrix data, 
      bool center, bool scale, bool clone )
    {
      if ( clone )
      {
        x_ = (DoubleMatrix)data.Clone();
      }
      else
      {
        x_ = data;
      }
      center_ = center;
      // Means are taken before centering and kept, so Means reports the original column means even
      // though x_ is shifted.
      means_ = NMathFunctions.Mean( x_ );
      if ( center_ )
      {
        CenterColumns();
      }

      scale_ = scale;
      // Norms are the column Euclidean norms of x_ after any centering, and they are computed even
      // when scaling is off. A zero column gives a zero norm, and scaling then divides by zero.
      norms_ = NMathFunctions.Sqrt( NMathFunctions.Sum( x_ * x_ ) );
      if ( scale_ )
      {
        ScaleColumns();
      }

      //  Compute the SVD.  Only v and d are saved.
      SVDecomp svd = new SVDecomp( x_ );

      // Save pca results.
      v_ = svd.RightVectors;
      d_ = svd.SingularValues;
    }
    #endregion Construction
    #region Properties
    /// <summary>
    /// Returns the matrix of observations from which the
    /// <c>PrincipalComponentAnalysis</c> was computed.  If the data were
    /// scaled to enforce equal weighting in the PCA, then the scaled
    /// matrix is returned.
    /// </summary>
    public DoubleMatrix Data
    {
      get
      {
        return x_;
      }
    }

    /// <summary>
    /// Returns the number of observations used to compute the
    /// <c>PrincipalComponentAnalysis</c>.
    /// </summary>
    public int NumberOfObservations
    {
      get
      {
        return x_.Rows;
      }
    }

    /// <summary>
    /// Returns the number of variables or components used to compute the
    /// <c>PrincipalComponentAnalysis</c>.
    /// </summary>
    public int NumberOfVariables
    {
      get
      {
        return x_.Cols;
      }
    }

    /// <summary>
    /// Returns true if the data were shifted to have zero mean in each
    /// variable.  This is usually desired - the observation vectors are
    /// centered.
    /// </summary>
    public bool IsCentered
    {
      get
      {
        return center_;
      }
    }

    /// <summary>
    /// Returns true if the data were scaled to have equal variance in each
    /// variable.  This is usually appropriate in situations where each
    /// variable is measured in different units.  This is equivalent to
    /// performing the PCA on the correlation matrix.
    /// </summary>
    public bool IsScaled
    {
      get
      {
        return scale_;
      }
    }

    /// <summary>
    /// Returns the means of the observation variables.
    /// </summary>
    public DoubleVector Means
    {
      get
      {
        return means_;
      }
    }

    /// <summary>
    /// Returns the normalizing factors (norms) used to enforce equal
    /// variances.
    /// </summary>
    public DoubleVector Norms
    {
      get
      {
        return norms_;
      }
    }

    /// <summary>
    /// Returns the right singular vectors of the centered and possibly
    /// scaled data Matrix.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The loadings matrix, <i>V</i>, is orthonormal in the columns.
    /// </para>
    /// </remarks>    
    public DoubleMatrix Loadings
    {
      get
      {
        return v_;
      }
    }

    /// <summary>
    /// The principle component scores of the observation vectors.
    /// </summary>
    /// <returns>
    /// <para>
    /// A copy of data matrix transformed into the principle component
    /// space.
    /// </para>
    /// </returns>
    /// <remarks>
    /// <para>
    /// The principal components of the observation matrix, <i>X</i>, are the
    /// columns of
    /// </para>
    /// <para>  
    /// <i>XV</i>
    /// </para>
    /// <para>  
    /// where <i>V</i> is the matrix of
    /// normalized eigenvectors (singular vectors of <i>X</i>,
    /// <see cref="PrincipalComponentAnalysis.Loadings"/>).
    /// </para>
    /// </remarks>
    public DoubleMatrix Scores
    {
      get
      {
        // For scaled data each column has unit norm rather than unit variance, so the scores are
        // multiplied by sqrt(n - 1) to put them on a standard-deviation scale.
        if ( scale_ )
          return ( NMathFunctions.Product( x_, v_ ) *
            Math.Sqrt( x_.Rows - 1 ) );
        return NMathFunctions.Product( x_, v_ );
      }
    }

    /// <summary>
    /// The eigenvalues of the covariance matrix of the features.
    /// </summary>
    /// <returns> A vector equal to the square of the
    /// <see cref="PrincipalComponentAnalysis.StandardDeviations"/>.</returns>
    public DoubleVector Eigenvalues
    {
      get
      {
        return NMathFunctions.Pow( StandardDeviations, 2 );
      }
    }

    /// <summary>
    /// The standard deviations of the principal components.  This
    /// corresponds to the eigenvalues of the correlation (or covariance)
    /// matrix.
    /// </summary>
    public DoubleVector StandardDeviations
    {
      get
      {
        // For scaled data the singular values are returned unchanged. Otherwise d / sqrt(n - 1)
        // converts them to standard deviations. Example: d = 6 with 10 rows gives 2.
        if ( scale_ )
          return d_;
        return ( d_ / Math.Sqrt( x_.Rows - 1 ) );
      }
    }

    /// <summary>
    /// The proportion of the variation in the original data represented
    /// each principal component.
    /// </summary>
    /// <returns>
    /// <para>
    /// A vector of variance proportions where the length equals the number
    /// of features in the observation data.
    /// </para>
    /// </returns>
    public DoubleVector VarianceProportions
    {
      get
      {
        // Each proportion is d squared over the sum of all d squared, so the result is independent
        // of the n - 1 factor. Example: d values of 3 and 4 give 0.36 and 0.64.
        DoubleVector variance = NMathFunctions.Pow( d_, 2 );
        return ( variance / NMathFunctions.Sum( variance ) );
      }
    }

    /// <summary>
    /// The cumulative proportion of the variation in the original data represented
    /// each principal component.
    /// </summary>
    /// <returns>
    /// A vector of cumulative variance proportions where the length equals the number
    /// of features in the observation data.
    /// </returns>
    public DoubleVector CumulativeVarianceProportions
    {
      get
      {
        return NMathFunctions.CumulativeSum( VarianceProportions );
      }
    }

    #endregion Properties
    #region Methods
    /// <summary>
    /// Indexer - Returns the loadings vector for the specified principle
    /// component.
    /// </summary>
    /// <remarks>
    /// This is the index-th column of <c>this.Loadings</c>.  The loadings
    /// represent the transformation from the original space into the
    /// principal component space.
    /// Principal component zero is the vector with loadings corresponding to the
    /// largest variance.
    /// </remarks>
    public DoubleVector this[int index]
    {
      get
      {
        if ( index < 0 || index >= NumberOfVariables )
          throw new InvalidArgumentException("Principal component number out of range.");
        return v_.Col( index );
      }
    }

    /// <summary>
    /// Returns a deep copy of the PrincipalComponentAnalysis
    /// </summary>
    public object Clone()
    {
      PrincipalComponentAnalysis pca =  new PrincipalComponentAnalysis();
      pca.x_ = (DoubleMatrix)x_.Clone();
      pca.v_ = (DoubleMatrix)v_.Clone();
      pca.d_ = (DoubleVector)d_.Clone();
      pca.center_ = center_;
      pca.scale_ = scale_;
      pca.means_ = (DoubleVector)means_.Clone();
      pca.norms_ = (DoubleVector)norms_.Clone();
      return pca;
    }
           
    /// <summary>
    /// Adds object data to the serialize info for use when serializing the
    /// object. Used by serialization infrastructure.
    /// </summary>
    /// <param name="si">Serialization Info.</param>
    /// <param name="ctx">Streaming Context.</param>
    [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
    public void GetObjectData(SerializationInfo si, StreamingContext ctx)
    {
      si.AddValue(xName_, x_);
      si.AddValue(vName_, v_);
      si.AddValue(dName_, d_);
      si.AddValue(centerName_, center_);
      si.AddValue(scaleName_, scale_);
      si.AddValue(meansName_, means_);
      si.AddValue(normsName_, norms_);
    }
    /// <summary>
    /// Determines how many principal components are required to
    /// represent a <paramref name="varianceProportion"/> of the data in a 
    /// principal component analysis.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Returns the number of principal components required to represent
    /// a proportion of the variance in the original data (feature) Matrix
    /// equal to <c>varianceProportion</c>.
    /// </para>
    /// </remarks>
    public int Threshold( double varianceProportion )
    {
      if ( varianceProportion < 0 || varianceProportion > 1 )
        throw new InvalidArgumentException("Variance proportion in PCA must be between 0 and 1.");

      int i = 0;
      // This counts the components whose cumulative proportion stays below the target. The + 1
      // then includes the first component that reaches it.
      while ( i < d_.Length - 1 && CumulativeVarianceProportions[i] <
        varianceProportion )
        ++i;

      // A target of 0 returns 1. If rounding keeps the final cumulative value below the target,
      // the result is capped at the number of singular values.
      return i + 1;
    }

    #endregion Methods
    #region Helpers
    private void CenterColumns()
    {
      for ( int i = 0; i < x_.Rows; ++i )
      {
        for ( int j = 0; j < x_.Cols; ++j )
        {
          // Means[j] is indexed by column, so the vector must have one entry per column of x_.
          x_[i, j] = x_[i, j] - Means[j];
        }
      }
    }
    private void ScaleColumns()
    {
      for ( int i = 0; i < x_.Rows; ++i )
      {
        for ( int j = 0; j < x_.Cols; ++j )
        {
          x_[i, j] = x_[i, j] / Norms[j];
        }
      }
    }

    #endregion Helpers
    #region Private members
    private DoubleMatrix x_;
    private DoubleMatrix v_;
    private DoubleVector d_;
    private bool center_;
    private bool scale_;
    private DoubleVector means_;
    private DoubleVector norms_;
    #endregion Private members
  }
}
