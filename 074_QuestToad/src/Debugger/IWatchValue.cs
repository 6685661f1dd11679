/*
 * One debugger value, with its ContextType scope, a datatype description, and flags for read-only
 * and validity.
 */
namespace Quest.Toad.Debugger
{
  public interface IWatchValue
  {
    object Value { get; set;}
    bool ReadOnly { get;}
    string DatatypeDescription { get; }
    ContextType Context { get; }
    bool Valid { get; }
  }
}
