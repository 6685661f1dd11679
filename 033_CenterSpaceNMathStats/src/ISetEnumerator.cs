using System;
using System.Collections;

namespace CenterSpace.NMath.Stats
{
  /// <summary>
  /// Enumerator over the entries of a set.
  /// </summary>
  internal interface ISetEnumerator
    : IEnumerator
  {
    /// <summary>
    /// The number of entries enumerated.
    /// </summary>
    int Length { get; }

    /// <summary>
    /// The current set entry.
    /// </summary>
    SetEntry SetEntry { get; }
  }
}
