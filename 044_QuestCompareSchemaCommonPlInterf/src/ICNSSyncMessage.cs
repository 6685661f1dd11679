/*
 * Pairs a message text with the SyncMessageType that classifies it.
 */
using System;

namespace Quest.Compare.Schema.Common.PlInterfaces
{
  public interface ICNSSyncMessage
  {
    string Message      { get; }
    SyncMessageType Type  { get; }
  }
}
