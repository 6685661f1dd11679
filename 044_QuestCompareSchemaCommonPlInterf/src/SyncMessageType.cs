/*
 * Kinds of sync messages; serializable, so reordering members changes the stored values.
 */
using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  [Serializable]
  public enum SyncMessageType
  {
    Attention,
    Warning,
    Error,
    Info
  }
}
