/*
 * Evaluates infix expressions. The token stream is first turned into reverse Polish order using an
 * operator stack, and that order is then run over a value stack. Operator recognition, precedence,
 * grouping and evaluation go through replaceable delegates, which the constructor points at the
 * Default handlers; identifiers resolve only through a handler set by
 * SetIdentifierEvaluationHandler. The default handlers give arithmetic on doubles, string
 * concatenation, comparisons, IN, AND/OR, comma-built arrays, brackets for arrays and indexing,
 * and function calls. ParseNumber and ParseBool throw NullReferenceException to mean a missing or
 * unparsable operand, which most operators turn into false or null.
 */
using System;
using System.Collections;

using Quest.Toad.Exceptions;
using Quest.Toad.Util;

namespace Quest.Toad.Expression
{
    /// <summary>
    /// The evaluator class
    /// </summary>
    public sealed class Evaluator
    {
        /// <summary>
        /// Signature for operator evaluation procedures
        /// </summary>
        public delegate object OperatorEvaluationHandler(object tag, string oped, params object[] values);

        /// <summary>
        /// Signature for identifier evaluation procedures
        /// </summary>
        public delegate object IdentifierEvaluationHandler(object tag, string identifier);

        /// <summary>
        /// Signature for operator group procedures
        /// </summary>
        public delegate string OperatorGroupHandler(object tag, string oper);

        /// <summary>
        /// Signature for operator presedence determination procedures
        /// </summary>
        public delegate int OperatorPrecedenceHandler(object tag, string oper, bool unary);

        /// <summary>
        /// Signature for operator unary recognition procedures
        /// </summary>
        public delegate bool OperatorUnaryHandler(object tag, string oper);

        /// <summary>
        /// Signature for operator binary recognition procedures
        /// </summary>
        public delegate bool OperatorBinaryHandler(object tag, string oper);

        /// <summary>
        /// Each handler receives the tag passed to Evaluate. The constructor sets all of them
        /// except identifierEvaluationEvent.
        /// </summary>
        private OperatorPrecedenceHandler operatorPrecedenceEvent;
        private OperatorBinaryHandler operatorBinaryEvent;
        private OperatorUnaryHandler operatorUnaryEvent;
        private OperatorEvaluationHandler operatorEvaluationEvent;
        private OperatorGroupHandler operatorGroupEvent;
        /// <summary>
        /// Stays null until set. Evaluating any identifier while it is null raises "Invalid
        /// identifier".
        /// </summary>
        private IdentifierEvaluationHandler identifierEvaluationEvent;

        /// <summary>
        /// Both sides are converted by GetComparable, and a null on either side makes any
        /// comparison false. Two strings compare as text, so "10" &lt; "9" is true. Against a
        /// double, "9" is parsed first, so 10 &gt; "9" is true. An operator that is not listed
        /// returns null.
        /// </summary>
        static private object Compare( string oper, object val1, object val2 )
        {
            IComparable ct1 = GetComparable(val1);
            IComparable ct2 = GetComparable(val2);
            if (ct1 == null || ct2 == null) {
                return false;
            }
            bool isDouble1 = ct1 is double;
            bool isDouble2 = ct2 is double;
            // When only one side is a double the other is parsed as a number, so 5 and "5.0"
            // compare equal; a side that will not parse is treated as a null operand, giving false.
            try {
                if (isDouble1 && !isDouble2) {
                    // ParseNumber returns a double, so after this both sides are doubles and
                    // CompareTo does not mix types.
                    ct2 = (IComparable)ParseNumber(ct2);
                } else if (isDouble2 && !isDouble1) {
                    ct1 = (IComparable)ParseNumber(ct1);
                }
            } catch (NullReferenceException) {
                return false;
            }
            // ToUpper only matters for letters. All the operators listed are symbols.
            switch (oper.ToUpper()) {
                case ">=":
                    return ct1.CompareTo(ct2) >= 0;
                case "<=":
                    return ct1.CompareTo(ct2) <= 0;
                case ">":
                    return ct1.CompareTo(ct2) > 0;
                case "<":
                    return ct1.CompareTo(ct2) < 0;
                case "=":
                    return ct1.CompareTo(ct2) == 0;
                case "<>":
                case "!=":
                    return ct1.CompareTo(ct2) != 0;
            }
            return null;
        }
        /// <summary>
        /// Sets an evaluator handler for identifiers
        /// </summary>
        public void SetIdentifierEvaluationHandler(IdentifierEvaluationHandler handler)
        {
            identifierEvaluationEvent = handler;
        }
        /// <summary>
        /// Sets an evaluator handler for operators
        /// </summary>
        public void SetOperatorEvaluationHandler(OperatorEvaluationHandler handler)
        {
            operatorEvaluationEvent = handler;
        }
        /// <summary>
        /// Sets an binary recognition handler for operators
        /// </summary>
        public void SetOperatorBinaryHandler(OperatorBinaryHandler handler)
        {
            operatorBinaryEvent = handler;
        }
        /// <summary>
        /// Sets an unary recognition handler for operators
        /// </summary>
        public void SetOperatorUnaryHandler(OperatorUnaryHandler handler)
        {
            operatorUnaryEvent = handler;
        }
        /// <summary>
        /// Sets a precedence handler for operators
        /// </summary>
        public void SetOperatorPrecedenceHandler(OperatorPrecedenceHandler handler)
        {
            operatorPrecedenceEvent = handler;
        }
        /// <summary>
        /// Sets a group handler for operators
        /// </summary>
        public void SetOperatorGroupHandler(OperatorGroupHandler handler)
        {
            operatorGroupEvent = handler;
        }

        /// <summary>
        /// Default operator presedence handler
        /// </summary>
        public int DefaultOperatorPrecedenceHandler(object tag, string oper, bool unary)
        {
            switch (oper) {
                // Opening groupers get the lowest number, but they are never popped by precedence
                // because they carry a GroupEnd.
                case "(":
                case "[":
                    return 0;
                   
                case ")":
                case "]":
                    return 1;

                case "!":
                    return 2;

                case "/":
                case "*":
                case "%":
                    return 3;

                case "+":
                case "-":
                    // Unary plus and minus bind like '!'. Binary plus and minus break out and get
                    // 4, the same level as '||'.
                    if (unary) {
                        return 2;
                    }
                    break;

                case "||":
                    return 4;

                case "<=":
                case ">=":
                case "<":
                case ">":
                    return 5;

                case "!=":
                case "=":
                case "IN":
                case "In":
                case "iN":
                case "in":
                    return 6;

                case "|":
                case "&":
                    return 7;

                case "and":
                case "And":
                case "aNd":
                case "anD":
                case "AnD":
                case "aND":
                case "ANd":
                case "AND":
                case "or":
                case "Or":
                case "oR":
                case "OR":
                    return 8;
                case ",":
                    return 9;
                // Any operator not listed here, "<>" included, is rejected.
                default:
                    throw new InformationException(Global.GetString(typeof(Evaluator),"Invalid operator: {0}",oper));
            }
            // Only binary '+' and '-' reach this line.
            return 4;
        }
        /// <summary>
        /// Default operator unary recognition handler
        /// </summary>
        public bool DefaultOperatorUnaryHandler(object tag, string oper)
        {
            if (oper == "!" || oper == "-" || oper == "+" || oper == "(" || oper == "[") {
                return true;                
            }
            return false;
        }
        /// <summary>
        /// Default operator binary recognition handler
        /// </summary>
        public bool DefaultOperatorBinaryHandler(object tag, string oper)
        {
            // Only '!' is refused as binary. That lets '(' and '[' after an operand act as a call
            // or an index.
            if (oper == "!") {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Default operator group handler
        /// </summary>
        public string DefaultOperatorGroupHandler(object tag, string oper)
        {
            if (oper == "(") {
                return ")";
            }
            if (oper == "[") {
                return "]";
            }
            if (oper == "]") {
                return "[";
            }
            if (oper == ")") {
                return "(";
            }
            return null;
        }

        /// <summary>
        /// Default operator evaluation handler
        /// </summary>
        public object DefaultOperatorEvaluatorHandler(object tag, string oper, params object[] values)
        {
            switch (oper) {
                // The '(' token itself is added to the reverse Polish output when its group
                // closes. As a unary token it holds one value, a plain group; as a binary token it
                // holds the function value and its arguments.
                case "(": {   // Function call
                        switch (values.Length) {
                            case 1:       // Regular expression block
                                return values[0];
                            default: {    // Function call
                                    IEvaluatorValue func = values[0] as IEvaluatorValue;
                                    if (func != null) {
                                        object[] param;
                                        // An array operand, as built by commas, spreads into
                                        // several arguments. Any other value becomes the single
                                        // argument.
                                        IEvaluatorValue pars = values[1] as IEvaluatorValue;
                                        if (pars != null) {
                                            if (pars.Type == IdentifierType.Array) {
                                                param = (object[])pars.Value;
                                            } else {
                                                param = new object[] { pars.Value };
                                            }
                                        } else {
                                            param = new object[] { values[1] };
                                        }
                                        return func.Evaluate(param);
                                    }
                                }
                                // A binary '(' whose left side is not an IEvaluatorValue breaks
                                // out to the invalid-operator error.
                                break;
                        }
                    } break;

                // Commas chain onto one array: "1,2,3" is ordered 1 2 , 3 , and the second comma
                // adds 3 to the array made by the first.
                case ",":
                    SimpleArrayValue arr = values[0] as SimpleArrayValue;
                    if (arr != null) {
                        arr.Add(values[1]);
                        return values[0];
                    } else {
                        arr = new SimpleArrayValue();
                        arr.Add(values[0]);
                        arr.Add(values[1]);
                        return arr;
                    }
                case "[": {   // This is a new array value
                        IEvaluatorValue vobj = values[0] as IEvaluatorValue;
                        switch (values.Length) {
                            // A unary '[' builds an array literal, copying the elements of an
                            // array operand or wrapping a single value.
                            case 1: {
                                    SimpleArrayValue sav = new SimpleArrayValue();
                                    if (vobj != null && vobj.Type == IdentifierType.Array) {
                                        sav.Array.AddRange((ICollection)((IEvaluatorValue)values[0]).Value);
                                    } else {
                                        sav.Add(values[0]);
                                    }
                                    return sav;
                                }
                            default: // Indexed value
                                if (vobj != null) {
                                    IEvaluatorValue par = values[1] as IEvaluatorValue;
                                    // A binary '[' indexes the left value, unwrapping the index if
                                    // it is an IEvaluatorValue.
                                    return vobj.Index(par != null ? par.Value : values[1]);
                                }
                                break;
                        }
                    } break;

                // A null side is skipped, so null || "a" gives "a". Numbers are doubles, so 1 || 2
                // gives "12".
                case "||":    // String concat
                    if (values[0] == null) {
                        if (values[1] == null) {
                            return null;
                        } else {
                            return values[1];
                        }
                    } else {
                        if (values[1] == null) {
                            return values[0];
                        } else {
                            return values[0].ToString() + values[1].ToString();
                        }
                    }
                case "!":    // Unary not
                    try {
                        // A null or unparsable operand makes '!' return false, not true.
                        return !ParseBool(values[0]);
                    } catch (NullReferenceException) {
                        return false;
                    }
                case "IN":
                case "In":
                case "iN":
                case "in":
                    // Against an array, the result is true if any element is equal under Compare.
                    // Otherwise it is a single equality test.
                    IEvaluatorValue val = values[1] as IEvaluatorValue;
                    if (val != null && val.Type == IdentifierType.Array) {
                        foreach (object v in (IEnumerable)((IEvaluatorValue)values[1]).Value) {
                            object eval = Compare("=", values[0], v);
                            if (eval is bool && (bool)eval) {
                                return true;
                            }
                        }
                        return false;
                    } else {
                        return Compare("=", values[0], values[1]);
                    }
                // Boolean operators
                case "and":
                case "And":
                case "aNd":
                case "anD":
                case "AnD":
                case "aND":
                case "ANd":
                case "AND":
                case "or":
                case "Or":
                case "oR":
                case "OR": {
                        try {
                            // Both sides are parsed before deciding, so there is no short-circuit.
                            // A null on either side returns false even for OR. Non-boolean text
                            // throws ArgumentException, which Evaluate wraps.
                            bool v1 = ParseBool(values[0]);
                            bool v2 = ParseBool(values[1]);
                            // Comparing case-insensitively sends every listed casing of AND down
                            // this branch and every casing of OR down the other.
                            if (String.Compare(oper, "AND", true) == 0) {
                                if (!v1) {
                                    return false;
                                } else {
                                    return v2;
                                }
                            } else {
                                if (v1) {
                                    return true;
                                } else {
                                    return v2;
                                }
                            }
                        } catch (NullReferenceException) {
                            // Return false if any of values was null
                            return false;
                        }
                    }

                // Comparisons
                case ">=":
                case "<=":
                case ">":
                case "<":
                case "=":
                case "!=": {
                        object o = Compare(oper, values[0], values[1]);
                        if (o != null) {
                            return o;
                        }
                        break;
                    }

                // Mathematical operators
                default:
                    try {
                        // Operands are converted to double. If either is null or unparsable, the
                        // result is null.
                        double v1 = ParseNumber(values[0]);
                        if (values.Length == 1) {
                            switch (oper) {
                                case "+":
                                    return v1;
                                case "-":
                                    return -v1;
                            }
                        } else {
                            double v2 = ParseNumber(values[1]);
                            switch (oper) {
                                case "*":
                                    return v1 * v2;
                                case "/":
                                    // These are double operations, so 5/0 gives infinity rather
                                    // than an exception.
                                    return v1 / v2;
                                case "%":
                                    return v1 % v2;
                                case "+":
                                    return v1 + v2;
                                case "-":
                                    return v1 - v2;
                                case "&":
                                    // Bitwise operators truncate both doubles to int first, so 6.9
                                    // & 3 gives 2.
                                    return ((int)v1 & (int)v2);
                                case "|":
                                    return ((int)v1 | (int)v2);
                            }
                        }
                        // An arithmetic operator that is not listed breaks out to the
                        // invalid-operator error below.
                        break;
                    } catch (NullReferenceException) {
                        return null;
                    }
            }
            throw new InformationException(Global.GetString(typeof(Evaluator),"Invalid operator: {0}",oper));
        }

        /// <summary>
        /// Parse a value into bool
        /// </summary>
        static public bool ParseBool(object value)
        {
            // A missing value is reported as NullReferenceException, which the operator cases
            // catch to produce false or null.
            if (value == null || value.ToString() == null) {
                throw new NullReferenceException();
            }
            if (value is bool) {
                return (bool)value;
            }
            string s = value.ToString();
            // Text "true" and "false" are accepted in any case. Other text is an error rather than
            // false.
            if (String.Compare(s, "TRUE", true) == 0) {
                return true;
            }
            if (String.Compare(s, "FALSE", true) == 0) {
                return false;
            }
            throw new ArgumentException(Global.GetString(typeof(Evaluator),"Used non bool value in boolean expression"));
        }

        /// <summary>
        /// Parse a value into comparable
        /// </summary>
        static public IComparable GetComparable(object value)
        {
            // The value is unwrapped first, so wrapped and plain values compare the same way.
            IEvaluatorValue objValue = value as IEvaluatorValue;
            if (objValue != null) {
                value = objValue.Value;
            }

            if (value == null || value.ToString() == null) {
                return null;
            }
            if (value is double) {
                return (IComparable)((double)value);
            }
            {
                // Strings are kept as text, so two numeric strings compare textually unless
                // Compare parses one of them.
                string s = value as string;
                if (s != null) {
                    return s;
                }
            }
            try {
                IConvertible conv = value as IConvertible;
                if (conv != null) {
                    // Other convertible values become doubles, for example an int 5 becomes 5.0
                    // and true becomes 1.0. A value that cannot convert, such as a DateTime, falls
                    // through to its text.
                    return (IComparable)conv.ToDouble(new System.Globalization.CultureInfo(""));
                }
            } catch {}
            return value.ToString();
        }

        /// <summary>
        /// Parse a value into a double
        /// </summary>
        static public double ParseNumber(object val)
        {
            try {
                IEvaluatorValue objValue = val as IEvaluatorValue;
                if (objValue != null) {
                    val = objValue.Value;
                }
                if (val is double) {
                    return (double)val;
                }
                // Non-double values are parsed from their text by double.Parse. A null value
                // throws NullReferenceException here directly.
                return double.Parse(val.ToString());
            } catch (ArgumentNullException) {
            } catch (FormatException) {
            }
            // Format and null-argument failures are turned into the same NullReferenceException
            // used to signal a missing operand.
            throw new NullReferenceException();
        }

        /// <summary>
        /// Initialize an evaluator with default
        /// operators and precedences
        /// </summary>
        public Evaluator()
        {
            // The default handlers are installed here. The identifier handler is left unset, so
            // expressions containing identifiers need SetIdentifierEvaluationHandler first.
            operatorPrecedenceEvent = new OperatorPrecedenceHandler(DefaultOperatorPrecedenceHandler);
            operatorBinaryEvent = new OperatorBinaryHandler(DefaultOperatorBinaryHandler);
            operatorUnaryEvent = new OperatorUnaryHandler(DefaultOperatorUnaryHandler);
            operatorEvaluationEvent = new OperatorEvaluationHandler(DefaultOperatorEvaluatorHandler);
            operatorGroupEvent = new OperatorGroupHandler(DefaultOperatorGroupHandler);
        }

        /// <summary>
        /// Evaluate an expression tokenized by a tokenizer
        /// </summary>        
        public object Evaluate(string value)
        {
            // Wraps the text in a DefaultTokenizer and evaluates it with a null tag.
            return Evaluate(null, new DefaultTokenizer(value));
        }

        /// <summary>
        /// Evaluate an expression tokenized by a tokenizer
        /// </summary>
        public object Evaluate(ITokenizer tokenizer)
        {
            return Evaluate(null, tokenizer);
        }

        /// <summary>
        /// Evaluate an expression tokenized by a tokenizer
        /// </summary>        
        public object Evaluate(object tag, string value)
        {
            return Evaluate(tag, new DefaultTokenizer(value));
        }

        /// <summary>
        /// Evaluate an expression tokenized by a tokenizer
        /// </summary>
        public object Evaluate(object tag, ITokenizer tokenizer)
        {
            // grouper holds the text of open groupers awaiting their closers, rpnStack collects
            // the reverse Polish output, opStack holds pending operators, and valueStack is used
            // in the evaluation pass.
            ArrayList grouper = new ArrayList();
            ArrayList rpnStack = new ArrayList();
            ArrayList opStack = new ArrayList();
            ArrayList valueStack = new ArrayList();
            // Starting as true makes a leading operator unary, as in "-5".
            bool wasOperator = true;
            
            try {
                while (true) {
                    Token tok = tokenizer.NextToken();
                    if (tok == null) break;  // No more tokens

                    switch (tok.Type) {
                        case TokenType.BinaryOperator:
                        case TokenType.UnaryOperator:
                        case TokenType.Operator: {
                                // An operator at the start or right after another operator is
                                // unary. One that follows an operand or a closed group is binary.
                                if (wasOperator) {
                                    tok.SetTokenType(TokenType.UnaryOperator);
                                    if (!operatorUnaryEvent(tag, tok.Value)) {
                                        throw new EvaluationException(tokenizer, Global.GetString(typeof(Evaluator),"Invalid unary operator: {0}",tok.Value));
                                    }
                                } else {
                                    tok.SetTokenType(TokenType.BinaryOperator);
                                    if (!operatorBinaryEvent(tag, tok.Value)) {
                                        throw new EvaluationException(tokenizer, Global.GetString(typeof(Evaluator),"Invalid unary operator: {0}",tok.Value));
                                    }
                                }
                                // After any operator the next token is expected to be an operand,
                                // unless the operator closes a group below.
                                wasOperator = true;
                                string oper = operatorGroupEvent(tag,tok.Value);
                                if (oper != null) {
                                    string otop = null;
                                    if (grouper.Count > 0) {
                                        otop = (string)(grouper[grouper.Count - 1]);
                                    }
                                    // This is a ending grouper ) -> (
                                    if (otop == oper) {
                                        grouper.RemoveAt(grouper.Count - 1);
                                        // After a closed group an operator is binary, as in
                                        // "(1)+2" or "f(x)(y)".
                                        wasOperator = false;
                                        Token grpt = (Token)opStack[opStack.Count - 1];
                                        // Pops everything inside the group and then the opening
                                        // grouper itself, which goes to the output to evaluate the
                                        // group.
                                        do {
                                            grpt = (Token)opStack[opStack.Count - 1];
                                            opStack.RemoveAt(opStack.Count - 1);
                                            rpnStack.Add(grpt);
                                        } while (((Token)grpt).GroupEnd != tok.Value);
                                        // The closing token is never pushed. It has done its work
                                        // by draining the group.
                                        break;
                                    } else {
                                        tok.GroupEnd = oper;   // This is beginning grouper ( -> )
                                        grouper.Add(tok.Value);
                                    }
                                }
                                // An opening grouper also gets a precedence here, but its GroupEnd
                                // stops the loop below from ever popping it.
                                tok.Precedence = operatorPrecedenceEvent(tag, tok.Value, tok.Type == TokenType.UnaryOperator);
                                if (tok.Type == TokenType.UnaryOperator) {
                                    // Unary operators are pushed without popping anything, so they
                                    // apply once their operand is complete. Example: "-2*3" gives
                                    // 2 - 3 *, which is (-2)*3.
                                    opStack.Add(tok);
                                } else {
                                    if (opStack.Count > 0) {
                                        Token ntok = (Token)opStack[opStack.Count - 1];
                                        // Equal precedence also pops, making binary operators
                                        // left-associative: "8-3-2" gives 8 3 - 2 -, which is 3.
                                        while (ntok.Precedence <= tok.Precedence && ntok.GroupEnd == null) {
                                            opStack.RemoveAt(opStack.Count - 1);
                                            rpnStack.Add(ntok);
                                            if (opStack.Count <= 0) {
                                                break;
                                            }
                                            ntok = (Token)opStack[opStack.Count - 1];
                                        }
                                    }
                                    opStack.Add(tok);
                                }
                            } break;
                        case TokenType.Literal:
                        case TokenType.Identifier:
						case TokenType.Number:
                            rpnStack.Add(tok);
                            wasOperator = false;
                            break;
                    }
                }
                // The remaining operators are moved to the output from the top of the stack down.
                foreach (Token tok in new Util.Iterators.IterReverse(opStack)) {
                    rpnStack.Add(tok);
                }
                // A closer without a matching opener is also caught here. Its group lookup returns
                // an opener that is not on top, so the closer is pushed as a new open grouper that
                // is never closed.
                if (grouper.Count > 0) {
                    throw new EvaluationException(Global.GetString(typeof(Evaluator),"Mismatching parenthesis"));
                }
                // We now have rpn ready after this foreach
                foreach (Token tok in rpnStack) {
                    switch (tok.Type) {
                        case TokenType.Identifier: 
                            if (identifierEvaluationEvent == null) {
                                throw new EvaluationException(Global.GetString(typeof(Evaluator),"Invalid identifier: {0}",tok.Value));
                            }
                            valueStack.Add(identifierEvaluationEvent(tag, tok.Value));
                            break;
                        case TokenType.Literal:
                            // Literals go onto the value stack as their raw token text.
                            valueStack.Add(tok.Value);
                            break;
						case TokenType.Number:
							// Number tokens are converted to double here.
							valueStack.Add(ParseNumber(tok.Value));
							break;
                        case TokenType.UnaryOperator: {
                                if (valueStack.Count < 1) {
                                    throw new System.Data.EvaluateException(Global.GetString(typeof(Evaluator),"Unary operator without operand: {0}",tok.Value));
                                }
                                // A unary operator consumes only the top value and pushes its
                                // result back.
                                object[] val = new object[] { valueStack[valueStack.Count - 1] };
                                valueStack.RemoveAt(valueStack.Count - 1);
                                valueStack.Add(operatorEvaluationEvent(tag, tok.Value, val));
                            } break;
                        case TokenType.BinaryOperator: {
                                if (valueStack.Count < 2) {
                                    throw new System.Data.EvaluateException(Global.GetString(typeof(Evaluator),"Binary operator without operand: {0}",tok.Value));
                                }
                                // Operands keep their source order: the deeper value is the left
                                // operand.
                                object[] val = new object[] { valueStack[valueStack.Count - 2], valueStack[valueStack.Count - 1] };
                                valueStack.RemoveAt(valueStack.Count - 1);
                                valueStack.RemoveAt(valueStack.Count - 1);
                                valueStack.Add(operatorEvaluationEvent(tag, tok.Value, val));
                            } break;
                    }
                }
                // Exactly one value must remain. "1 2" leaves two values and an empty expression
                // leaves none, and both raise this error.
                if (valueStack.Count != 1) {
                    throw new EvaluationException(Global.GetString(typeof(Evaluator), "Unexpected operands after end of expression"));
                }
                return valueStack[0];
            }
            catch( Exception exc) {
                // EvaluationExceptions pass through unchanged. Every other exception, including
                // the operand-count errors above, is wrapped together with the tokenizer.
                if (exc is EvaluationException) {
                    throw;
                }
                throw new EvaluationException(tokenizer, exc);
            }
        }
    }
}
