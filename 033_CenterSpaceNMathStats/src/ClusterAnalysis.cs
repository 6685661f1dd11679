using System;
using System.Runtime.Serialization;

#region Using directives

using CenterSpace.NMath.Core;

using Math = System.Math;
using System.Text;

#endregion

namespace CenterSpace.NMath.Stats
{

/// <summary>
/// A vector of integers representing clusters of data points.
/// </summary>
[Serializable]
public class ClusterSet : System.Collections.IEnumerable, 
                          ISerializable, ICloneable
{
   #region Constructors

   /// <summary>
   /// Internal constructor for creating a cluster set by cutting
   /// the cluster tree.
   /// </summary>
   /// <param name="clusters">The cluster set.</param>
   internal ClusterSet( int[] clusters )
   {
      // The array is stored without copying. Changes made through the Clusters property or the
      // implicit int[] conversion are therefore visible in this object, and numClusters_ will not
      // reflect them.
      clusters_ = clusters;
      // This must run after clusters_ is set, because it derives the cluster count from the stored
      // labels.
      Update();
   }

   /// <summary>
   /// Copy constructor for internal use only.
   /// </summary>
   /// <param name="si">An object holding serialized data.</param>
   /// <param name="ctx">The serialization context.</param>
   public ClusterSet( SerializationInfo si, StreamingContext ctx )
   {
      clusters_ = (int[])si.GetValue( clustersName_, typeof(int[]) );
      Update();
   }

   /// <summary>
   /// Private default constructor.
   /// </summary>
   private ClusterSet()
   {
   }

#endregion

   #region Properties

   /// <summary>
   /// Accesses the cluster indices.  
   /// </summary>
   public int[] Clusters
   {
      get
      {
         return clusters_;
      }
   }

   /// <summary>
   /// The number of data points.
   /// </summary>
   public int N
   {
      get
      {
         return clusters_.Length;
      }
   }

   /// <summary>
   /// The number of clusters.
   /// </summary>
   public int NumberOfClusters
   {
      get
      {
         return numClusters_;
      }
   }

   /// <summary>
   /// Provides access to <paramref name="index"/>-th element of the cluster set.
   /// </summary>
   public int this[int index]
   {
      get
      {
         if ( index < 0 || index >= clusters_.Length )
         {
            string msg = string.Format( "index {0} is out of bounds.", index );
            throw new IndexOutOfRangeException( msg );
         }
         return clusters_[index];
      }
   }

#endregion

   #region Public Methods

   /// <summary>
   /// Cluster set copy.
   /// </summary>
   /// <returns>A copy of the cluster set.</returns>
   public object Clone()
   {
      ClusterSet newObject = new ClusterSet();
      if ( clusters_ != null )
      {
         newObject.clusters_ = new int[clusters_.Length];
         Array.Copy( clusters_, newObject.clusters_, clusters_.Length );
         newObject.numClusters_ = numClusters_;
      }
      return newObject;
   }

   /// <summary>
   /// Determines whether two ClusterSet objects are identical.
   /// </summary>
   public override bool Equals( object o )
   {
      if ( o == null || o.GetType() != GetType() ) return false;
      ClusterSet rhs = o as ClusterSet;
      // Only the labels are compared, position by position. Two partitions that are the same but
      // numbered differently are not equal.
      if( rhs.N != clusters_.Length ) return false;

      for( int i = 0; i < rhs.N; i++ )
      {
         if( this[i] != rhs[i] )
         {
            return false;
         }
      }
      return true;
   }

   /// <summary>
   /// Obtains an enumerator for the cluster set collection.
   /// </summary>
   public System.Collections.IEnumerator GetEnumerator()
   {
      return clusters_.GetEnumerator();
   }

   /// <summary>
   /// Returns a hash code for this ClusterSet.
   /// </summary>
   public override int GetHashCode()
   {
      int hc = 1;
      for( int i = 0; i < clusters_.Length; i++ )
      {
         // XOR ignores the order of the labels, so equal sets produce equal hashes. Because XOR
         // cancels, labels that occur an even number of times contribute nothing.
         hc = hc ^ this[i].GetHashCode();
      }
      return hc;
   }

   /// <summary>
   /// Provides an object that holds cluster set data.
   /// </summary>
   /// <remarks>
   /// Use in conjunction with a constructor that accepts a 
   /// <see cref="SerializationInfo">SerializationInfo</see> and a 
   /// <see cref="StreamingContext">StreamingContext</see>.
   /// </remarks>
   public void GetObjectData( SerializationInfo si, StreamingContext ctx )
   {
      si.AddValue( clustersName_, clusters_ );
   }

   /// <summary>
   /// Returns the indexes of the data points that belong to cluster
   /// <paramref name="clusterNum"/>.
   /// </summary>
   /// <param name="clusterNum">The number of the cluster for which to return
   /// indices of data points.</param>
   /// <returns>The indices of the data points that belong to cluster number
   /// <paramref name="clusterNum"/>.</returns>
   public int[] Cluster( int clusterNum )
   {
       var li = new System.Collections.ArrayList();
      for( int i = 0; i < clusters_.Length; i++)
      {
         // A cluster number that does not occur gives an empty array rather than an error.
         if ( clusters_[i] == clusterNum ) li.Add( i );
      }

      var result = new int[li.Count];
      for( int i = 0; i < result.Length; i++ )
      {
         result[i] = (int)li[i];
      }
      return result;
   }

   /// <summary>
   /// A string representation of the array of data point cluster memberships.
   /// </summary>
   public override string ToString()
   {
      var sb = new StringBuilder();
      for (int index = 0; index < clusters_.Length; index++)
      {
         sb.Append( clusters_[index] );
         if( index != clusters_.Length - 1 )
         {
            sb.Append( "," );
         }
      }
      return sb.ToString();
   }

   #endregion

   #region Private/Protected  Methods

   /// <summary>
   /// A helper function to set the number of clusters.
   /// </summary>
   private void Update()
   {
      int max = 0;
      for( int i = 0; i < clusters_.Length; i++ )
      {
         if ( clusters_[i] > max ) max = clusters_[i];
      }
      // This assumes the labels are 0..max with no gaps. For example, labels {0,2,2} report 3
      // clusters.
      numClusters_ = max + 1;
   }

   #endregion

   #region Operators

   /// <summary>
   /// Provides an implicit conversion from <see cref="ClusterSet"/> to a
   /// <see cref="System.Int32">int</see> array.
   /// </summary>
   public static implicit operator int[]( ClusterSet clusters )
   {
      return clusters.Clusters;
   }

   /// <summary>
   /// Tests whether two arrays are identical.
   /// </summary>
   public static bool operator==( ClusterSet x, ClusterSet y )
   {
      // This checks for null first, so that x.Equals is never called on a null reference.
      if ( ReferenceEquals( null, x ) ) return ReferenceEquals( null, y );
      return x.Equals(y);
   }
   
   /// <summary>
   /// Tests whether two arrays are not identical.
   /// </summary>
   public static bool operator!=( ClusterSet x, ClusterSet y )
   {
      return !(x == y);
   }

   #endregion

   #region Private/Protected Fields

   private static string clustersName_ = "clusters";

   /// <summary>
   /// A vector of integers that represent the cluster (class) assigned to the
   /// data points of the clustering problem.
   /// </summary>
   private int[] clusters_ = null;

   private int numClusters_ = 0;

   #endregion
}

/// <summary>
/// Cluster analysis.
/// </summary>
/// <remarks>
/// <para>Given a set of data points the clustering analysis problem is to
/// assign a cluster (class) to each data point in such a way that any similar
/// points are in the same cluster and no 'distinct' points are in the same
/// cluster.</para> <para>In order to accomplish this, a distance function must
/// be chosen as the measure of the degree of similarity or distinction.  Also,
/// because the clustering problem is often done as a sequence of binary
/// merging steps, a linkage function must be chosen for determining the
/// distance between a data point and a data cluster.</para> <para>According to
/// the distance and linkage functions chosen, various clustering problems can
/// have different effective solutions.  This class describes how to setup a
/// clustering problem, solve the problem, and obtain information about the
/// solution.</para>
/// </remarks>
[Serializable]
public class ClusterAnalysis
   : System.ICloneable, ISerializable
{
   #region Constructors

   /// <summary>
   /// Creates an empty cluster analysis.
   /// </summary>
   public ClusterAnalysis()
   {
      distanceFunction_ = defaultDistanceFunction_;
      linkageFunction_ = defaultLinkageFunction_;
   }

   /// <summary>
   /// Creates a cluster analysis given the data matrix.
   /// </summary>
   /// <seealso cref="DefaultDistanceFunction"/>
   /// <seealso cref="DefaultLinkageFunction"/>
   public ClusterAnalysis( DoubleMatrix data )
      : this( data, defaultDistanceFunction_, defaultLinkageFunction_ ) {}

   /// <summary>
   /// Creates a cluster analysis given <paramref name="data"/> and a distance 
   /// function.
   /// </summary>
   /// <seealso cref="DefaultLinkageFunction"/>
   public ClusterAnalysis( DoubleMatrix data, Distance.Function distanceFunction )
      : this( data, distanceFunction, defaultLinkageFunction_ ) {}

   /// <summary>
   /// Creates a cluster analysis given <paramref name="data"/> and a linkage 
   /// function.
   /// </summary>
   /// <seealso cref="DefaultDistanceFunction"/>
   public ClusterAnalysis( DoubleMatrix data, Linkage.Function linkageFunction )
      : this( data, defaultDistanceFunction_, linkageFunction ) {}

   /// <summary>
   /// Creates a cluster analysis given <paramref name="data"/> and the
   /// distance and linkage functions.
   /// </summary>
   public ClusterAnalysis( DoubleMatrix data, Distance.Function distanceFunction,
                              Linkage.Function linkageFunction )
   {
      distanceFunction_ = distanceFunction;
      linkageFunction_ = linkageFunction;
      // A null data matrix leaves the object unsolved. In that state N is 0 and Linkages is null.
      if ( data != null ) ComputeValues(data);
   }

   /// <summary>
   /// Create a cluster analysis given a <see cref="DataFrame"/> containing the
   /// data for the cluster.
   /// </summary>
   /// <param name="data">A data frame containing the data for the cluster.</param>
   public ClusterAnalysis( DataFrame data ) :
      this ( data.ToDoubleMatrix(), defaultDistanceFunction_, 
         defaultLinkageFunction_ )
   {
   }

   /// <summary>
   /// Create a cluster analysis given a <see cref="DataFrame"/> containing the
   /// data for the cluster and a distance function to use to measure inter-point
   /// distance.
   /// </summary>
   /// <param name="data">A data frame containing the data for the cluster.</param>
   /// <param name="distanceFunction">The distance function to use.</param>
   public ClusterAnalysis( DataFrame data, Distance.Function distanceFunction )
      : this ( data.ToDoubleMatrix(), distanceFunction, defaultLinkageFunction_ )
   {
   }

   /// <summary>
   /// Create a cluster analysis given a <see cref="DataFrame"/> containing the
   /// data for the cluster and a linkage function to use to measure inter-cluster
   /// distance.
   /// </summary>
   /// <param name="data">A data frame containing the data for the cluster.</param>
   /// <param name="linkageFunction">The linkage function to use.</param>
   public ClusterAnalysis( DataFrame data, Linkage.Function linkageFunction )
      : this ( data.ToDoubleMatrix(), defaultDistanceFunction_, linkageFunction )
   {
   }

   /// <summary>
   /// Create a cluster analysis given a <see cref="DataFrame"/> containing the
   /// data for the cluster and a distance and linkage functions to use to measure
   /// inter-point and inter-cluster distances, respectively.
   /// </summary>
   /// <param name="data">A data frame containing the data for the cluster.</param>
   /// <param name="distanceFunction">The distance function to use.</param>
   /// <param name="linkageFunction">The linkage function to use.</param>
   public ClusterAnalysis( DataFrame data, Distance.Function distanceFunction, 
      Linkage.Function linkageFunction )
      : this ( data.ToDoubleMatrix(), distanceFunction, linkageFunction )
   {
   }

   /// <summary>
   /// Copy constructor for internal use only.
   /// </summary>
   /// <param name="si">An object holding serialized data.</param>
   /// <param name="ctx">The serialization context.</param>
   public ClusterAnalysis( SerializationInfo si, StreamingContext ctx )
   {
      // The serialized distance and linkage delegates are restored as stored. Serializing a
      // delegate requires its target method to be serializable.
      n_ = si.GetInt32( nName_ );
      distances_ = (DoubleVector)si.GetValue( distancesName_, typeof(DoubleVector) );
      linkages_ = (DoubleMatrix)si.GetValue( linkagesName_, typeof(DoubleMatrix) );
      cophenetic_ = (DoubleVector)si.GetValue( copheneticName_, typeof(DoubleVector) );
      distanceFunction_ =
         (Distance.Function)si.GetValue( distanceFunctionName_, typeof(Distance.Function) );
      linkageFunction_ =
         (Linkage.Function)si.GetValue( linkageFunctionName_, typeof(Linkage.Function) );
   }

   #endregion

   #region Properties

   /// <summary>
   /// Accesses the default <see cref="Distance.Function">distance function</see>
   /// for use by newly created ClusterAnalysis problems.
   /// </summary>
   public static Distance.Function DefaultDistanceFunction
   {
      get
      {
         return defaultDistanceFunction_;
      }
      set
      {
         defaultDistanceFunction_ = value;
      }
   }

   /// <summary>
   /// Accesses the default <see cref="Linkage.Function">linkage function</see>
   /// for use by newly created ClusterAnalysis problems.
   /// </summary>
   public static Linkage.Function DefaultLinkageFunction
   {
      get
      {
         return defaultLinkageFunction_;
      }
      set
      {
         defaultLinkageFunction_ = value;
      }
   }

   /// <summary>
   /// The number of data points.
   /// </summary>
   public int N
   {
      get
      {
         return n_;
      }
   }

   /// <summary>
   /// The distances between the data points.
   /// </summary>
   public DoubleVector Distances
   {
      get
      {
         return distances_;
      }
   }

   /// <summary>
   /// The linkage so far.
   /// </summary>
   public DoubleMatrix Linkages
   {
      get
      {
         return linkages_;    
      }
   }

    /// <summary>
   /// The cophenetic distances between the data points.
   /// </summary>
   public DoubleVector CopheneticDistances
   {
      get
      {
         if ( linkages_ == null ) return null;
         if ( cophenetic_ == null )
         {
            // Pairs are visited in the same i<j order that GetDistances uses, so each entry lines
            // up with the matching entry of Distances.
            cophenetic_ = new DoubleVector( distances_.Length );
            int offset = 0;
            for( int i = 0; i < n_; i++ )
            {
               for( int j = i+1; j < n_; j++ )
               {
                  int u, v;
                  u = i;
                  v = j;
                  // This follows each point up the merge tree. When a merge row contains the
                  // current node, the node becomes the new cluster n + k. The first row where both
                  // points reach the same cluster gives the height at which they were joined.
                  for( int k = 0; k < linkages_.Rows; k++ )
                  {
                     if ( linkages_[k,0] == u || linkages_[k,1] == u )
                     {
                        u = k + n_;
                     }
                     if ( linkages_[k,0] == v || linkages_[k,1] == v )
                     {
                        v = k + n_;
                     }
                     if (u == v)
                     {
                        cophenetic_[offset++] = linkages_[k,2];
                        break;
                     }
                  }
               }
            }
         }
         return cophenetic_;    
      }
   }

   /// <summary>
   /// Accesses the <see cref="Distance.Function">DistanceFunction</see> used
   /// to measure the degree of separation between data points.
   /// </summary>
   public Distance.Function DistanceFunction
   {
      get
      {
         return distanceFunction_;
      }
      set
      {
         distanceFunction_ = value;
      }
   }

   /// <summary>
   /// Accesses the <see cref="Linkage.Function">LinkageFunction</see> used
   /// to measure the distance of a point to a cluster of data points.
   /// </summary>
   public Linkage.Function LinkageFunction
   {
      get
      {
         return linkageFunction_;
      }
      set
      {
         linkageFunction_ = value;
      }
   }

   #endregion

   #region Methods

   /// <summary>
   /// A deep copy of the cluster analysis.
   /// </summary>
   /// <returns>A copy of the cluster analysis.</returns>
   public object Clone()
   {
      var newObject = new ClusterAnalysis();
      newObject.n_ = n_;
      newObject.distanceFunction_ = distanceFunction_;
      newObject.linkageFunction_ = linkageFunction_;
      if ( cophenetic_ != null ) 
         newObject.cophenetic_ = (DoubleVector)cophenetic_.Clone();
      if ( distances_ != null ) 
         newObject.distances_ = (DoubleVector)distances_.Clone();
      if ( linkages_ != null ) 
         newObject.linkages_ = (DoubleMatrix)linkages_.Clone();
      return newObject;
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data.
   /// </summary>
   /// <remarks>
   /// This method solves the same clustering problem as was last solved using
   /// a new data matrix.
   /// </remarks>
   public void Update( DoubleMatrix data )
   {
      ComputeValues( data );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data and a new distance
   /// function.
   /// </summary>
   /// <seealso cref="DefaultLinkageFunction"/>
   public void Update( DoubleMatrix data, Distance.Function distance )
   {
      DistanceFunction = distance;
      ComputeValues( data );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data and a new linkage
   /// function.
   /// </summary>
   /// <seealso cref="DefaultDistanceFunction"/>
   public void Update( DoubleMatrix data, Linkage.Function linkage )
   {
      LinkageFunction = linkage;
      ComputeValues( data );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data and new distance
   /// and linkage functions.
   /// </summary>
   public void Update( DoubleMatrix data, 
                       Distance.Function distance, Linkage.Function linkage )
   {
      DistanceFunction = distance;
      LinkageFunction = linkage;
      ComputeValues( data );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new <paramref
   /// name="data"/>encapsulated in a data frame.
   /// </summary>
   /// <remarks>
   /// This method solves the same clustering problem as was last solved using
   /// a new data matrix.
   /// </remarks>
   public void Update( DataFrame data )
   {
      ComputeValues( data.ToDoubleMatrix() );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data, encapsulated in a
   /// data frame, and a new distance function.
   /// </summary>
   /// <seealso cref="DefaultLinkageFunction"/>
   public void Update( DataFrame data, Distance.Function distance )
   {
      DistanceFunction = distance;
      ComputeValues( data.ToDoubleMatrix() );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data, encapsulated in a
   /// data frame, and a new linkage function.
   /// </summary>
   /// <seealso cref="DefaultDistanceFunction"/>
   public void Update( DataFrame data, Linkage.Function linkage )
   {
      LinkageFunction = linkage;
      ComputeValues( data.ToDoubleMatrix() );
   }

   /// <summary>
   /// Updates the state of a cluster analysis with new data, encapsulated in a
   /// data frame, and new distance and linkage functions.
   /// </summary>
   public void Update( DataFrame data, 
                       Distance.Function distance, Linkage.Function linkage )
   {
      DistanceFunction = distance;
      LinkageFunction = linkage;
      ComputeValues( data.ToDoubleMatrix() );
   }

   /// <summary>
   /// Cuts the cluster tree at the given point to generate the set of
   /// clusters.
   /// </summary>
   /// <param name="k">The number of desired clusters.</param>
   /// <returns>A cluster set with at most k clusters.</returns>
   public ClusterSet CutTree( int k ) 
   {
      // k must be between 1 and N. A call made before any data is loaded always throws, because N
      // is 0.
      if ( k < 1 || k > n_ )
      {
         throw new InvalidArgumentException( 
            "Invalid cutoff in cluster analysis.");
      }

      var clusters = new int[n_];

      if ( k == 1 )
      {
         // This branch is reached when k is 1.
         for( int i = 0; i < clusters.Length; i++ ) clusters[i] = 0;
      }
      else if ( k == n_ )
      {
         for( int i = 0; i < clusters.Length; i++ ) clusters[i] = i;
      }
      else
      {
         for (int clusterIndex = 0; clusterIndex < clusters.Length; clusterIndex++)
         {
            int position = clusterIndex;
            // Only the first n - k merges are applied, and each one reduces the number of clusters
            // by one. This leaves exactly k clusters.
            for (int linkIndex = 0; linkIndex < n_ - k; linkIndex++)
            {
               if (linkages_[linkIndex, 0] == position ||
                   linkages_[linkIndex, 1] == position)
               {
                  // Each merge creates a cluster with id n + linkIndex, which matches the
                  // numbering used in GetLinkages.
                  position = n_ + linkIndex;
               }
            }
            clusters[clusterIndex] = position;
         }

         // renumber in sequence for cluster set
         System.Collections.Hashtable ht = 
            new System.Collections.Hashtable();
         // Internal node ids can reach up to 2n - 2. They are renumbered 0..k-1 in order of first
         // appearance, so ClusterSet.Update counts k clusters.
         int nextFreeId = 0;
         for (int i = 0; i < n_; i++)
         {
            if ( !ht.Contains( clusters[i] ) )
            {
               ht.Add(clusters[i], nextFreeId);
               clusters[i] = nextFreeId;
               nextFreeId++;
            }
            else
            {
               clusters[i] = (int)ht[clusters[i]];
            }
         }
      }

      return new ClusterSet( clusters );
   }
   
   /// <summary>
   /// Cuts the cluster tree at the given height to generate a set of clusters.
   /// </summary>
   /// <param name="height">The cophenetic distance threshold for which to
   /// create clusters from the linkage tree.</param>
   /// <returns>A cluster set resulting from cutting the cluster tree at
   /// <paramref name="height"/>.</returns>
   /// <remarks>
   /// <para>This is a way to create clusters given a threshold cophenetic
   /// distance. Those elements with a larger cophenetic distance will be
   /// separated into different clusters.</para>
   /// <para>This function is intended to be used with single linkage. If using
   /// single linkage, the clusters will satisfy this
   /// criteria: for any two clusters A and B, d(A,B) &gt; h, where d(,)
   /// returns the minimum distance between elements of A and B.</para>
   /// </remarks>
   public ClusterSet CutTree( double height ) 
   {
      // Row n - 2 is the last merge. Because single linkage heights never decrease, any height
      // above it leaves one cluster. This needs n >= 2.
      if ( height > linkages_[n_ - 2, 2] )
      {
         return CutTree( 1 );
      }
      else
      {
        int index = 0;
        // This counts the merges whose height is below the threshold. For example, with n = 5,
        // heights (1,2,3,4) and height 2.5, index is 2, which gives 3 clusters.
        while (height > linkages_[index, 2])
        {
            index++;
        }
        return CutTree( n_ - index );
      }

   }

   #endregion

   #region Private/Protected Methods

   /// <summary>
   /// Generates the vector of pairwise distances for the cluster data
   /// according to the distanceFunction.
   /// </summary>
   /// <remarks>
   /// This method calls the distanceFunction.  distanceFunction can be
   /// changed by the user at anytime and the user can specify a new
   /// distance function for each call to <c>Update</c>.
   /// </remarks>
   protected DoubleVector GetDistances( DoubleMatrix data )
   {
      // generate upper triangle of distance matrix
      // as a vector in column major order.
      // size of vector is data.Rows * (data.Rows - 1)/2
      int size = (data.Rows - 1) * data.Rows / 2;

      var distances = new DoubleVector( size );
      int offset = 0;
      for( int i = 0; i < data.Rows; i++ )
      {
         for( int j = i+1; j < data.Rows; j++ )
         {
            distances[offset++] =
               distanceFunction_( data.Row(i), data.Row(j) );
         }
      }
      return distances;
   }

   /// <summary>
   /// Method containing the agglormerative hierarchical clustering algorithm
   /// implemented as a factory.
   /// </summary>
   protected DoubleMatrix GetLinkages()
   {
      // size of return value and number clusters in hierarchy
      int numClusters = n_ - 1; 

      // agglomerative hierarchical method
      var myLink = new DoubleMatrix( numClusters, 3 );

      // make a copy since algorithm modifies it
      int numClusterDistances = 2 * n_ - 1;
      // This array holds the size of every possible cluster: the n leaves followed by the n - 1
      // merged clusters. A size of 0 marks a cluster that has been merged away.
      var clusters = new int[numClusterDistances];
      // This is the packed triangle for all 2n - 1 nodes. Merged clusters get distance slots next
      // to the leaves.
      var clusterDistances = new DoubleVector( numClusterDistances * 
                                               (numClusterDistances-1) / 2 );
      int m = 0;
      for( int i = 0; i < n_; i++ )
      {
         clusters[i] = 1;
         for( int j = i+1; j < n_; j++ )
         {
            // Points i and j both come before any merged id. Their DataIndex order matches the i<j
            // order used in GetDistances, so entry m lines up with slot (i, j).
            clusterDistances[DataIndex(i,j)] = distances_[m++];
         } 
      }

      for( int id = 0; id < myLink.Rows; id++ )
      {
         // find minimum distance between clusters
         int t = n_ + id;
         int min1 = 0;
         int min2 = 0;
         double min = Double.MaxValue;

         // try all combinations
         for( int u = 0; u < t; u++ )
         {
            if ( clusters[u] != 0 )
            {
               for( int v = u+1; v < t; v++ )
               {
                  if ( clusters[v] != 0 )
                  {
                     double dist = clusterDistances[DataIndex(u,v)];
                     // The strict comparison keeps the first pair found when two distances tie.
                     if ( dist < min )
                     {
                        min1 = u;
                        min2 = v;
                        min = dist;
                     }
                  }
               }
            }
         }
         
         myLink[id,0] = min1;
         myLink[id,1] = min2;
         myLink[id,2] = min;

         for( int k = 0; k < t; k++)
         {
            // The distance to the new cluster t must be computed before the sizes of min1 and min2
            // are cleared below, because the linkage function reads their sizes.
            if ( clusters[k] != 0 && k != min1 && k != min2 )
            {
               // use the linkage function to combine the clusters
               clusterDistances[DataIndex(k,t)] = 
                  linkageFunction_( clusterDistances[DataIndex(k,min1)], 
                                     clusterDistances[DataIndex(k,min2)], 
                                     clusterDistances[DataIndex(min1,min2)],
                                     clusters[k], clusters[min1], 
                                     clusters[min2] );
            }
         }
         // Setting the sizes to 0 removes the merged clusters from every later search.
         clusters[t] = clusters[min1] + clusters[min2];
         clusters[min1] = 0;
         clusters[min2] = 0;
      }
      return myLink;
   }

   /// <summary>
   /// Provides an object that holds cluster analysis data.
   /// </summary>
   /// <remarks>
   /// Use in conjunction with a constructor that accepts a 
   /// <see cref="SerializationInfo">SerializationInfo</see> and a 
   /// <see cref="StreamingContext">StreamingContext</see>.
   /// </remarks>
   public void GetObjectData( SerializationInfo si, StreamingContext ctx )
   {
      si.AddValue( nName_, n_ );
      si.AddValue( distanceFunctionName_, distanceFunction_ );
      si.AddValue( linkageFunctionName_, linkageFunction_ );
      si.AddValue( copheneticName_, cophenetic_ );
      si.AddValue( distancesName_, distances_ );
      si.AddValue( linkagesName_, linkages_ );
   }

   /// <summary>
   /// Map a 2d symmetric array index pair to a unique 1d array index.
   /// </summary>
   /// <param name="r">Row index.</param>
   /// <param name="c">Column index.</param>
   /// <returns>The index into a column-major array representation of
   /// <paramref name="r"/>-th row and <paramref name="c"/>-th column of a
   /// symmetric matrix.</returns>
   private int DataIndex( int r, int c )
   {
      // For r <= c this gives c*(c-1)/2 + r. For example, (1,3) maps to 4. The diagonal (r = c)
      // overlaps slot (0, c+1) and is never used.
      if ( r <= c ) return ( c * (c - 1) / 2 + r );
      return DataIndex( c, r );
   }

   private void ComputeValues( DoubleMatrix data )
   {
      n_ = data.Rows;
      distances_ = GetDistances( data );
      linkages_ = GetLinkages();
      // The cached cophenetic distances were computed from the old linkages, so the cache is
      // cleared and rebuilt lazily on the next read.
      cophenetic_ = null;
   }

   #endregion

   #region Private/Protected Members

   // serialization keys
   private static string nName_ = "n";
   private static string distancesName_ = "distances";
   private static string linkagesName_ = "linkages";
   private static string copheneticName_ = "cophenetic";
   private static string distanceFunctionName_ = "distanceFunction";
   private static string linkageFunctionName_ = "linkageFunction";

   private static Distance.Function DEFAULT_DISTANCE_FUNCTION = Distance.EuclideanFunction;
   private static Linkage.Function DEFAULT_LINKAGE_FUNCTION = Linkage.SingleFunction;

   private static Distance.Function defaultDistanceFunction_ = DEFAULT_DISTANCE_FUNCTION;
   private static Linkage.Function defaultLinkageFunction_ = DEFAULT_LINKAGE_FUNCTION;

   // number of data points
   protected int n_ = 0;

   // distances between data points
   protected DoubleVector distances_ = null;

   // agglomerative linkage
   protected DoubleMatrix linkages_ = null;

   // cophenetic distances
   protected DoubleVector cophenetic_ = null;

   protected Distance.Function distanceFunction_ = null;

   protected Linkage.Function linkageFunction_ = null;

   #endregion
}

} // namespace CenterSpace.NMath.Stats
