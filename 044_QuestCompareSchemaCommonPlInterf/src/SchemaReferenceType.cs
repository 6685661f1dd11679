using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  /// <summary>
  /// Тип связи объекта (сущности)
  /// </summary>
  [Serializable]
  public enum SchemaReferenceType
  {
    /// <summary>
    /// From this to this
    /// </summary>
    ThisToThis = 0,

    /// <summary>
    /// From this to other
    /// </summary>
    ThisToOther = 1,

    /// <summary>
    /// From other to this
    /// </summary>
    OtherToThis = 2,
    SCH_REF_HARD = 3
  }
}
