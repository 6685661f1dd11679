using System;

namespace Quest.Toad.DatabaseBrowser
{
  /// <summary>
  /// Describes the event of an update of one of the object palette tabs.
  /// </summary>
  public sealed class PaletteTabUpdateEventArgs : EventArgs
  {
    /// <summary>
    /// The object type of the tab needing an update
    /// </summary>
    public readonly ObjectPaletteTabType Type;

    /// <summary>
    /// The selected schema
    /// </summary>
    public readonly string Schema;


    /// <summary>
    /// Schema is stored as given, including null.
    /// </summary>
    public PaletteTabUpdateEventArgs(ObjectPaletteTabType type, string schema)
    {
      Type = type;
      Schema = schema;
    }
  }
}
