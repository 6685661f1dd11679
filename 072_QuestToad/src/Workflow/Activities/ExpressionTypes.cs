/*
 * Operator, value-type and callback definitions for expression evaluation: binary and unary
 * operators, the value kinds a calculation can produce, and delegates that receive a function or
 * parameter name together with an args object to resolve it.
 */
using System;

namespace Quest.Toad.Workflow.Activities
{
    public enum BinaryExpressionType
    {
        And,
        Or,
        NotEqual,
        LesserOrEqual,
        GreaterOrEqual,
        Lesser,
        Greater,
        Equal,
        Minus,
        Plus,
        Modulo,
        Div,
        Times,
        Pow
    }

    public enum UnaryExpressionType
    {
        Not,
        Negate
    }

    public enum CalcValueType
    {
        Integer,
        String,
        DateTime,
        Float,
        Boolean
    }

    public delegate void EvaluateFunctionHandler(string name, FunctionArgs args);

    public delegate void EvaluateParameterHandler(string name, ParameterArgs args);
}
