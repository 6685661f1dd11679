using System;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Specifies what type of bias to include in a statistic.
  /// </summary>
  public enum BiasType
  {
    /// <summary>
    /// Biased estimator.
    /// </summary>
    Biased,
    /// <summary>
    /// Unbiased estimator.
    /// </summary>
    Unbiased
  };

  /// <summary>
  /// Specifies what type of hypothesis test you are interested in performing.
  /// </summary>
  public enum HypothesisType
  {
    /// <summary>
    /// Right hypothesis test.
    /// </summary>
    Right,
    /// <summary>
    /// Left hypothesis test.
    /// </summary>
    Left,
    /// <summary>
    /// Two-sided hypothesis test.
    /// </summary>
    TwoSided
  };

  /// <summary>
  /// Specifies a direction (for use with table print methods).
  /// </summary>
  internal enum DirectionType
  {
    /// <summary>
    /// Top.
    /// </summary>
    Top,
    /// <summary>
    /// Bottom.
    /// </summary>
    Bottom,
    /// <summary>
    /// Left.
    /// </summary>
    Left,
    /// <summary>
    /// Right.
    /// </summary>
    Right,
    /// <summary>
    /// Middle row.
    /// </summary>
    MiddleRow,
    /// <summary>
    /// Middle column.
    /// </summary>
    MiddleColumn,
    /// <summary>
    /// Front.
    /// </summary>
    Front,
    /// <summary>
    /// Back.
    /// </summary>
    Back
  }; // end DirectionType

  /// <summary>
  /// Specifies the kind of set.
  /// </summary>
  internal enum SetType
  {
    /// <summary>
    /// Sorted set.
    /// </summary>
    SortedSet,
    /// <summary>
    /// Sorted multi-set.
    /// </summary>
    SortedMultiSet,
    /// <summary>
    /// Hash set.
    /// </summary>
    HashSet,
    /// <summary>
    /// Hash multi-set.
    /// </summary>
    HashMultiSet
  }; // end SetType

  /// <summary>
  /// Enumerates a continuous random variable's finite moments.
  /// </summary>
  public interface IRandomVariableMoments
  {
    /// <summary>
    /// Returns the first moment of the distribution, the mean.
    /// </summary>
    double Mean { get; }
    /// <summary>
    /// Returns the second moment of the distribution about the mean, the variance.
    /// </summary>
    double Variance { get; }
    /// <summary>
    /// Returns the third moment of the distribution about the mean, the skewness.
    /// </summary>
    double Skewness { get; }
    /// <summary>
    /// Returns the fourth moment of the distribution about the mean, the kurtosis.
    /// </summary>
    double Kurtosis { get; }
  }; // end IRandomVariableMoments

}
