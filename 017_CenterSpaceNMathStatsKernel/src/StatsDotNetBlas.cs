using System;

namespace CenterSpace.NMath.StatsKernel
{
  /// <summary>
  /// Holds the fixed chunk size for splitting matrix work into blocks.
  /// </summary>
  public class StatsDotNetBlas
  {
    /// <summary>
    /// The size of the block to process.
    /// </summary>
    private static int BLOCKSIZE = 64;
  }
}
