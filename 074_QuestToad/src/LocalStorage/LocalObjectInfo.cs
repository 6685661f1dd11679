/*
 * Holds a fixed description of one locally stored object: its identifier, a description text, and
 * its creation and last-access times. All four values are set once in the constructor and are
 * exposed through read-only properties of ILocalObjectInfo.
 */
using System;

namespace Quest.Toad.LocalStorage
{
  public class LocalObjectInfo : ILocalObjectInfo
  {
    readonly DateTime accessed;
    readonly DateTime created;
    readonly string description;
    readonly string identifer;

    public string Identifier
    {
      get
      {
        return identifer;
      }
    }

    public string Description
    {
      get
      {
        return description;
      }
    }

    public DateTime Created
    {
      get
      {
        return created;
      }
    }

    public DateTime Accessed
    {
      get
      {
        return accessed;
      }
    }

    /// <summary>
    /// Arguments are stored as given, with no null or range checks.
    /// </summary>
    public LocalObjectInfo(string identifer, string description, DateTime created, DateTime accessed)
    {
      this.accessed = accessed;
      this.identifer = identifer;
      this.description = description;
      this.created = created;
    }
  }
}
