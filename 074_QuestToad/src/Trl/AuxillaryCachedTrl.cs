using Quest.Toad.Db;

namespace Quest.Toad.Trl {
  /// <summary>
  /// Represents the interface that defines methods and properties applicable uppon the <see cref="CachedTrl"/> that converts given data.
  ///
  /// </summary>
  public abstract class AuxillaryCachedTrl : CachedTrl, ITrlUpdate {
    /// <summary>
    /// Creates a new <see cref="AuxillaryCachedTrl"/> instance.
    /// </summary>
    /// <param name="trl">The TRL string representing a <see cref="AuxillaryCachedTrl"/>.</param>
    public AuxillaryCachedTrl(string trl)
      : base(trl) { }
    /// <summary>
    /// Creates a new <see cref="AuxillaryCachedTrl"/> instance.
    /// </summary>
    /// <param name="trl">TRL string representing a <see cref="AuxillaryCachedTrl"/>.</param>
    /// <param name="conn">The <see cref="IConnection"/>.</param>
    public AuxillaryCachedTrl(string trl, IConnection conn)
      : base(trl,conn) { }
    /// <summary>
    /// Creates a new <see cref="AuxillaryCachedTrl"/> instance.
    /// </summary>
    /// <param name="parser">The <see cref="ITrlParser"/>.</param>
    public AuxillaryCachedTrl(ITrlParser parser)
      : base(parser) { }
    /// <summary>
    /// Creates a new <see cref="AuxillaryCachedTrl"/> instance.
    /// </summary> 
    /// <param name="parser">The <see cref="ITrlParser"/>.</param>
    /// <param name="conn">The <see cref="IConnection"/>.</param>
    public AuxillaryCachedTrl(ITrlParser parser, IConnection conn)
      : base(parser,conn) { }

    #region ITrlUpdate implementation
    /// <summary>
    /// Gets a value indicating whether processing.
    /// </summary>
    public abstract bool Processing { get; }

    /// <summary>
    /// Always true; the setter does nothing, so callers can't switch background processing off.
    /// </summary>
    public bool BackgroundProcessing {
      get {
        return true;
      }

      set {
      }
    }
    #endregion ITrlUpdate implementation

    #region Auxillary definition
    /// <summary>
    /// Data always comes from GenerateData, which the derived class provides.
    /// </summary>
    public override object Data {
      get {
        return GenerateData;
      }
    }
    #endregion AuxillaryDefinition
  }
}
