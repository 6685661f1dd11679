/*
 * Declares the callbacks used to supply values for named functions and parameters during
 * evaluation.
 */
namespace Evaluant.Calculator
{
	public delegate void EvaluateFunctionHandler(string name, FunctionArgs args);
	
	public delegate void EvaluateParameterHandler(string name, ParameterArgs args);
} // Namespace
