#region Using

using System;
using Torritix.Common.Attributes;

#endregion

namespace Quest.Toad.Controls
{
  /// <summary>
  /// Specifies the large icon index of a property or field.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
  public sealed class LargeIconIndexAttribute : IntValuedAttribute
  {
    /// <summary>
    /// Stores the index through IntValuedAttribute; AttributeUsage allows one per member, also
    /// found on overrides.
    /// </summary>
    public LargeIconIndexAttribute (int value) : base(value) 
    {}
  }
}
