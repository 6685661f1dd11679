// The conditions and variables of the automation steps are read by the data cleansing calculator's
// lexer and parser (073, Evaluant.Calculator): one expression language, one parser.
global using ECalcLexer = Evaluant.Calculator.ECalcLexer;
global using ECalcParser = Evaluant.Calculator.ECalcParser;
global using CalculatorTreeParser = Evaluant.Calculator.CalculatorTreeParser;
global using RuleReturnScope = Evaluant.Calculator.RuleReturnScope;
