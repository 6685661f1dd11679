/*
 * Attribute for a property holding the text to show in place of a null value; it starts as the
 * constructor's argument and can be changed through Value.
 */
using System;

namespace Quest.Toad.GlobalizedProperties
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited=true)]
  public class GlobalizedNullAsAttribute : System.Attribute
  {
    private string nullDesc = String.Empty;

    public GlobalizedNullAsAttribute(string nullDesc)
    {
      this.nullDesc = nullDesc;
    }

    public string Value
    {
      get { return nullDesc; }
      set { nullDesc = value; }
    }
  }
}
