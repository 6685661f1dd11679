namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Summary description for MaskElement.
  /// </summary>
  public enum MaskElement
  {
    /// <summary>
    /// Selects which part of a mask entry is used: the pattern itself, the source name or the
    /// target name.
    /// </summary>
    Mask,
    Source,
    Target,
    Full = Mask
  }
}
