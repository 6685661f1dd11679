/*
 * Exposes one named script identifier of a SpecialExecuteContext as a debugger watch value. Each
 * access reads or writes the context's Identifiers entry, so the value is never cached. The watch
 * always reports itself as local, valid and writable.
 */
namespace Quest.Toad.Db.ScriptDebugger
{
  using System;
  using System.Text;

  using Quest.Toad.Debugger;
  using Quest.Toad.Util;

  public sealed class ScriptWatchValue : IWatchValue
  {
    string name;
    SpecialExecuteContext context;

    public ScriptWatchValue(string name, SpecialExecuteContext context)
    {
      this.name = name;
      this.context = context;
    }

    #region IWatchValue Members
    /// <summary>
    /// The getter throws when the name is not defined in the context. The setter indexes
    /// Identifiers directly with no such check.
    /// </summary>
    public object Value
    {
      get
      {
        if (context.Identifiers.ContainsKey(name))
          return context.Identifiers[name].Value;

        throw new Exception(Global.GetString(typeof(ScriptWatchValue), "Unknown identifier {0}", name));
      }
      set { context.Identifiers[name].Value = value; }
    }

    public bool ReadOnly { get { return false; } }

    /// <summary>
    /// Classifies the current value: null gives Null, int or double gives Number, bool gives Bool,
    /// and anything else, strings included, gives String. For example, 3.5 reports Number and an
    /// undefined name reports Undefined.
    /// </summary>
    public string DatatypeDescription
    {
      get
      {
        if (!context.Identifiers.ContainsKey(name))
          return Global.GetString(typeof(ScriptWatchValue), "Undefined");

        object val = context.Identifiers[name].Value;
        if (val == null)
          return Global.GetString(typeof(ScriptWatchValue), "Null");
        else if (val is int || val is double)
          return Global.GetString(typeof(ScriptWatchValue), "Number");
        else if (val is bool)
          return Global.GetString(typeof(ScriptWatchValue), "Bool");
        else
          return Global.GetString(typeof(ScriptWatchValue), "String");
      }
    }

    public Debugger.ContextType Context { get { return ContextType.Local; } }
    public bool Valid { get { return true; } }
    #endregion

    /// <summary>
    /// Returns null for a null value. It goes through Value, so an undefined name throws here as
    /// well.
    /// </summary>
    public override string ToString()
    {
      object val = Value;
      if (val == null)
        return null;

      return val.ToString();
    }
  }
}
