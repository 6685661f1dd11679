/*
 * Lists the operator and value kinds an expression tree can hold: binary and unary operators and
 * the literal value types.
 */
namespace Evaluant.Calculator.Domain
{
	/// <summary>
	/// Members are numbered from 0 in declaration order, and no member relies on these numbers
	/// having meaning.
	/// </summary>
	public enum BinaryExpressionType
	{
		And = 0,
		Or = 1,
		NotEqual = 2,
		LesserOrEqual = 3,
		GreaterOrEqual = 4,
		Lesser = 5,
		Greater = 6,
		Equal = 7,
		Minus = 8,
		Plus = 9,
		Modulo = 10,
		Div = 11,
		Times = 12,
		Pow = 13
	}
	
	public enum UnaryExpressionType
	{
		Not = 0,
		Negate = 1
	}
	
	public enum ValueType
	{
		Integer = 0,
		String = 1,
		DateTime = 2,
		Float = 3,
		Boolean = 4
	}
} // Namespace
