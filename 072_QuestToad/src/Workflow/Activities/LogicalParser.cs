using System;
using System.Text;

using Antlr.Runtime;
using Quest.Toad.Expression;
  

namespace Quest.Toad.Workflow.Activities
{
  /// <summary>
  /// The interface must to be implemented by a class to can validate a 
  /// logical expresion
  /// </summary>
  public interface IEvaluator
  {
    /// <summary>
    /// Evaluate the Variable node.
    /// </summary>
    /// <param name="text">The name of variable</param>
    /// <param name="type">The type of the value of the variable</param>
    /// <returns></returns>
    bool Variable(string text, ref CalcValueType type);
    /// <summary>
    /// Evalates the Value node
    /// </summary>
    /// <param name="text">The value</param>
    /// <param name="type">The type of the value</param>
    /// <returns></returns>
    bool Value(string text, ref CalcValueType type);
    /// <summary>
    /// Evalulates the logical OR
    /// </summary>
    /// <param name="or1">The left value</param>
    /// <param name="or2">The right value</param>
    /// <returns></returns>
    bool LogicalOR(CalcValueType or1, CalcValueType or2);
    /// <summary>
    /// Evalulates the logical AND
    /// </summary>
    /// <param name="and1">The left value</param>
    /// <param name="and2">The right value</param>
    /// <returns></returns>
    bool LogicalAND(CalcValueType and1, CalcValueType and2);
    /// <summary>
    /// Evalulates the equal compare
    /// </summary>
    /// <param name="op1">The left value</param>
    /// <param name="equals">Type of the compare</param>
    /// <param name="op2">The right value</param>
    /// <returns></returns>
    bool RelationalEq(CalcValueType op1, string equals, CalcValueType op2);
    /// <summary>
    /// Evalulates the Not equal compare
    /// </summary>
    /// <param name="op1">The left value</param>
    /// <param name="equals">Type of the compare</param>
    /// <param name="op2">The right value</param>
    /// <returns></returns>
    bool RelationalNotEq(CalcValueType op1, string equals, CalcValueType op2);
    /// <summary>
    /// Evalulates the AND or OR condition
    /// </summary>
    /// <param name="optional">The left value</param>
    /// <param name="required">The right value</param>
    /// <returns></returns>
    bool LogicalNot(CalcValueType optional, CalcValueType required);
    /// <summary>
    /// Evaluate the NOT logic
    /// </summary>
    /// <param name="not">The value which must to be negated</param>
    /// <returns></returns>
    bool LogicalNot(CalcValueType not);
    /// <summary>
    /// Evaluate the logical parantheses
    /// </summary>
    /// <param name="expr">The logical expresion between the paranteses</param>
    /// <returns></returns>
    bool LogicalParanthese(CalcValueType expr);
    /// <summary>
    /// Evaluate the precendece logical operation.
    /// </summary>
    /// <param name="required"></param>
    /// <param name="optional"></param>
    /// <returns></returns>
    bool LogicalPrecedence(CalcValueType required, CalcValueType optional);
  }

  /// <summary>
  /// Base node of a parsed condition tree. Binary nodes use Left and Right; unary nodes use only
  /// Right.
  /// </summary>
  public abstract class LogicalExpression
  {
    protected LogicalExpression left;
    protected LogicalExpression right;
    public LogicalExpression Left
    {
      get
      {
        return left;
      }
      set
      {
        left = value;
      }
    }
    public LogicalExpression Right
    {
      get
      {
        return right;
      }
      set
      {
        right = value;
      }
    }
    public abstract void Accept(LogicalExpressionVisitor visitor);
    /// <summary>
    /// The default is a shallow memberwise copy; node types with children override it to copy the
    /// subtree.
    /// </summary>
    public virtual object Clone()
    {
      return MemberwiseClone();
    }
  }

  /// <summary>
  /// Unary negation; its operand is kept in Right and Left stays null.
  /// </summary>
  public class Not : LogicalExpression
  {
    public Not(LogicalExpression right)
    {
      base.right = right;
    }
    public override void Accept(LogicalExpressionVisitor visitor)
    {
      visitor.Visit(this);
    }
    /// <summary>
    /// Deep copy; Right must not be null or the Clone call throws.
    /// </summary>
    public override object Clone()
    {
      Not not = new Not((LogicalExpression)Right.Clone());
      return not;
    }
  }

  /// <summary>
  /// A parenthesized sub-expression; the inner expression is held in Right.
  /// </summary>
  public class Precedence : LogicalExpression
  {
    public Precedence(LogicalExpression right)
    {
      base.right = right;
    }
    public override void Accept(LogicalExpressionVisitor visitor)
    {
      visitor.Visit(this);
    }
    public override object Clone()
    {
      Precedence precedence = new Precedence((LogicalExpression)Right.Clone());
      return precedence;
    }
  }

  /// <summary>
  /// Binary node whose operator is kept as the text given by the parser.
  /// </summary>
  public class LogicalOperator : LogicalExpression
  {
    string opType;
    public LogicalOperator(LogicalExpression left, string opType, LogicalExpression right)
    {
      base.left = left;
      this.opType = opType;
      base.right = right;
    }
    public string OperatorType
    {
      get
      {
        return opType;
      }
      set
      {
        opType = value;
      }
    }
    public override void Accept(LogicalExpressionVisitor visitor)
    {
      visitor.Visit(this);
    }
    /// <summary>
    /// Both Left and Right must be set, since each is cloned.
    /// </summary>
    public override object Clone()
    {
      LogicalOperator logicalOperator = new LogicalOperator((LogicalExpression)Left.Clone(), OperatorType, (LogicalExpression)Right.Clone());
      return logicalOperator;
    }
  }

  // ==> This parser is a T-SQL 2008 parser
  // But we are implemented only the logical parser from it
  public class LogicalParser
  {
    /// <summary>
    /// The method to parse and evaluate a logical condition.
    /// </summary>
    /// <param name="expression">The logical condition.</param>
    /// <param name="indicators">The variables and values use to evaluate the condition.</param>
    /// <returns>True if the condition is valid or false if the condition is false.</returns>
    public static bool Parse(string expression, System.Collections.ArrayList indicators)
    {
      // Steps run in a fixed order: strip markup, build the reader, parse into a tree, then walk
      // it with the evaluator. Result is only meaningful after Accept has visited the whole tree.
      try
      {
        // Do replace of <br/> tags with string.Empty
        if (expression.IndexOf("<br/>") != -1)
        {
          // Replacing repeats until no "<br/>" remains, so the text given to the lexer holds no
          // such tag.
          do
          {
            expression = expression.Replace("<br/>", string.Empty);
          }
          while (expression.IndexOf("<br/>") != -1);
        }
        // Prepare the sript file and convert to base64
        string base64Script = ConvertTextToStream(expression);
        // Create a reader
        LexicalReader reader = new LexicalReader(base64Script);
        // The parser is started at its LogicalExpression rule only, so the input must be a single
        // condition.
        TSqlParser parser = new TSqlParser(reader);
        // Begin parsering
        LogicalExpression LE = parser.LogicalExpression();
        // The indicators supply the values for variables the evaluator meets while visiting.
        Evaluator eval = new Evaluator(indicators);
        // accept the evaluator
        LE.Accept(eval);
        // Get the result
        return eval.Result;
      }
      catch (Exception e)
      {
        throw e;
      }
    }
    /// <summary>
    /// The method convert a text to base64 bytes which are used to create the lexical reader for the parser.
    /// </summary>
    /// <param name="text">The text to be parsed.</param>
    /// <returns>The base 64 steam.</returns>
    private static string ConvertTextToStream(string text)
    {
      // Encodes to UTF-16 bytes, to Base64, back to bytes and back to text, so the returned string
      // equals the input, e.g. "a = 1" gives "a = 1".
      return Encoding.Unicode.GetString(Convert.FromBase64String(Convert.ToBase64String(Encoding.Unicode.GetBytes(text))));
    }
  }
}
