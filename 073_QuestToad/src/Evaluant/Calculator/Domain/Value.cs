using System;

namespace Evaluant.Calculator.Domain
{
  /// <summary>
  /// Leaf node holding a literal's text and its ValueType. It has no children, so it keeps the
  /// inherited memberwise Clone, and Left and Right stay null.
  /// </summary>
  public class Value : LogicalExpression
  {
    private string text;
    private ValueType type;

    /// <summary>
    /// Instantiate a instace of class Value
    /// </summary>
    /// <param name="text">The text of the value</param>
    /// <param name="type">Then type of the value</param>
    public Value(string text, ValueType type)
    {
      this.text = text;
      this.type = type;
    }

    /// <summary>
    /// Identify the value
    /// </summary>
    public string Text
    {
      get 
      { 
        return text; 
      }
      set 
      { 
        text = value; 
      }
    }
    /// <summary>
    /// Identify the type of the value.
    /// </summary>
    public ValueType Type
    {
      get
      {
        return type;
      }
      set
      {
        type = value;
      }
    }
    /// <summary>
    /// The method to visit the current instance
    /// </summary>
    /// <param name="visitor"></param>
    public override void Accept(LogicalExpressionVisitor visitor)
    {
      visitor.Visit(this);
    }
  }
}
