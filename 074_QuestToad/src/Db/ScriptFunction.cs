/*
 * Base for named script functions kept in a static, case-insensitive registry. Constructing a
 * subclass with a name registers that instance, and its finalizer unregisters it. Call first waits
 * on AssemblyInit.WaitForSql and then looks the function up by name. It runs ImplementCall on the
 * main thread through Global.Invoke unless the function reports ThreadSafe. Evaluate lets
 * implementations compute their parameter text as an expression, resolving identifiers from the
 * context.
 */
namespace Quest.Toad.Db
{
  using System;
  using System.Collections.Generic;

  using Quest.Toad.Exceptions;
  using Quest.Toad.Expression;

  using Quest.Toad.Loading;
  using Quest.Toad.Util;

  public abstract class ScriptFunction
  {
    delegate void CallDelegate(string name, string parameters, SpecialExecuteContext context);
    /// <summary>
    /// Keys compare without regard to case, so "file" and "FILE" name the same function.
    /// Registration, lookup and unregistration lock this dictionary.
    /// </summary>
    static Dictionary<string, ScriptFunction> functions = new Dictionary<string, ScriptFunction>(StringComparer.InvariantCultureIgnoreCase);

    string name;
    
    public abstract void ImplementCall(string name, string parameters, SpecialExecuteContext context);

    #region Public functions
    public static Dictionary<string, ScriptFunction>.KeyCollection AvailableFunctions { get { return functions.Keys; } }

    /// <summary>
    /// Functions are only used in reparse, that are done on main thread which is same used for executeSql
    /// </summary>
    public virtual bool ThreadSafe { get { return false; } }

    public virtual string DescribeCall(string function) { return null; }

    /// <summary>
    /// Throws InformationException when the name is not registered.
    /// </summary>
    public static ScriptFunction Function(string function)
    {
      lock (functions)
      {
        if (!functions.ContainsKey(function))
          throw new InformationException(Util.Global.GetString(typeof(ScriptFunction), "Tried to call unimplemented script function {0}", function));

        return functions[function];
      }
    }

    /// <summary>
    /// With ThreadSafe false and InvokeRequired true, the call is marshalled through Global.Invoke.
    /// In every other case ImplementCall runs directly on the calling thread.
    /// </summary>
    public static void Call(string name, string parameters, SpecialExecuteContext context)
    {
      AssemblyInit.WaitForSql();

      ScriptFunction func = ScriptFunction.Function(name);
      if (!func.ThreadSafe && Global.InvokeRequired)
        Global.Invoke(new CallDelegate(func.ImplementCall), new object[] { name, parameters, context });
      else
        func.ImplementCall(name, parameters, context);
    }

    /// <summary>
    /// Evaluate a script expression. Identifiers will be evaluated relative to the support expression.
    /// </summary>
    internal static object Evaluate(SpecialExecuteContext context, string expression)
    {
      Evaluator eval = new Evaluator();
      eval.SetIdentifierEvaluationHandler(new Evaluator.IdentifierEvaluationHandler(EvaluateIdentifier));
      return eval.Evaluate(context, expression);
    }
    #endregion

    /// <summary>
    /// An identifier missing from the context evaluates to null rather than throwing.
    /// </summary>
    private static object EvaluateIdentifier(object tag, string name)
    {
      SpecialExecuteContext context = (SpecialExecuteContext)tag;
      if (context.Identifiers.ContainsKey(name))
        return context.Identifiers[name].Value;

      return null;
    }

    /// <summary>
    /// Registers nothing and leaves name null, so the finalizer does not unregister anything.
    /// </summary>
    public ScriptFunction() { }
    
    #region Private functions
    /// <summary>
    /// Registration comes before the name is stored. If the name is a duplicate, the constructor
    /// throws with name still null, and the failed instance's finalizer leaves the existing entry
    /// in place.
    /// </summary>
    public ScriptFunction(string name)
    {
      RegisterFunction(name);
      this.name = name;
    }

    /// <summary>
    /// Throws BaseException if the name is already taken; the first registration stays.
    /// </summary>
    protected void RegisterFunction(string name)
    {
      lock (functions)
      {
        if (functions.ContainsKey(name))
          throw new BaseException(String.Format("Tried to register function already registered {0}", name));

        functions.Add(name, this);
      }
    }
    
    /// <summary>
    /// Throws BaseException when the name is not registered.
    /// </summary>
    protected static void UnregisterFunction(string name)
    {
      lock (functions)
      {
        if (functions.ContainsKey(name))
          functions.Remove(name);
        else
          throw new BaseException(String.Format("Tried to unregister function not registered {0}", name));
      }
    }

    ~ScriptFunction()
    {
      if (name != null)
        UnregisterFunction(name);
    }
    #endregion
  }
}
