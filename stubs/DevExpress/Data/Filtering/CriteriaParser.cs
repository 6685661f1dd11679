// Stand-in for DevExpress: reads criteria text into criteria: Or over And over Not over comparisons (=, <>, <, >, Like, Between, In, Is [Not] Null) over arithmetic over operands ([Property], 'text', numbers, #date#, ?, True/False/Null, functions, parentheses).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    internal sealed class CriteriaParser
    {
        readonly string s;
        int pos;

        public CriteriaParser(string text) { s = text ?? ""; }

        public List<OperandValue> Parameters { get; } = new List<OperandValue>();

        public CriteriaOperator ParseAll()
        {
            SkipSpace();
            if (pos >= s.Length) return null;
            var r = ParseOr();
            SkipSpace();
            if (pos < s.Length) throw Error("unexpected '" + s.Substring(pos) + "'");
            return r;
        }

        CriteriaParserException Error(string what) => new CriteriaParserException("Criteria '" + s + "': " + what + " at " + pos);

        void SkipSpace() { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }

        bool Symbol(string sym)
        {
            SkipSpace();
            if (string.CompareOrdinal(s, pos, sym, 0, sym.Length) != 0) return false;
            pos += sym.Length;
            return true;
        }

        /// <summary>Takes a keyword (any case) when a whole word matches it.</summary>
        bool Word(string word)
        {
            SkipSpace();
            if (pos + word.Length > s.Length || string.Compare(s, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            int end = pos + word.Length;
            if (end < s.Length && (char.IsLetterOrDigit(s[end]) || s[end] == '_')) return false;
            pos = end;
            return true;
        }

        CriteriaOperator ParseOr()
        {
            var left = ParseAnd();
            List<CriteriaOperator> list = null;
            while (Word("Or") || Symbol("||")) (list ?? (list = new List<CriteriaOperator> { left })).Add(ParseAnd());
            return list == null ? left : new GroupOperator(GroupOperatorType.Or, list);
        }

        CriteriaOperator ParseAnd()
        {
            var left = ParseNot();
            List<CriteriaOperator> list = null;
            while (Word("And") || Symbol("&&")) (list ?? (list = new List<CriteriaOperator> { left })).Add(ParseNot());
            return list == null ? left : new GroupOperator(GroupOperatorType.And, list);
        }

        CriteriaOperator ParseNot()
        {
            if (Word("Not") || SymbolNot()) return new UnaryOperator(UnaryOperatorType.Not, ParseNot());
            return ParseComparison();
        }

        bool SymbolNot()
        {
            SkipSpace();
            if (pos < s.Length && s[pos] == '!' && !(pos + 1 < s.Length && s[pos + 1] == '=')) { pos++; return true; }
            return false;
        }

        CriteriaOperator ParseComparison()
        {
            var left = ParseAdditive();
            SkipSpace();
            if (Symbol("==") || Symbol("=")) return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Equal);
            if (Symbol("<>") || Symbol("!=")) return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.NotEqual);
            if (Symbol("<=")) return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.LessOrEqual);
            if (Symbol(">=")) return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.GreaterOrEqual);
            if (Symbol("<")) return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Less);
            if (Symbol(">")) return new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Greater);
            int save = pos;
            bool not = Word("Not");
            if (Word("Like")) return Negate(not, new BinaryOperator(left, ParseAdditive(), BinaryOperatorType.Like));
            if (Word("Between"))
            {
                Expect("(");
                var begin = ParseAdditive();
                Expect(",");
                var end = ParseAdditive();
                Expect(")");
                return Negate(not, new BetweenOperator(left, begin, end));
            }
            if (Word("In"))
            {
                Expect("(");
                var op = new InOperator { LeftOperand = left };
                if (!Symbol(")"))
                {
                    do op.Operands.Add(ParseAdditive()); while (Symbol(","));
                    Expect(")");
                }
                return Negate(not, op);
            }
            if (not) pos = save;
            if (Word("Is"))
            {
                bool isNot = Word("Not");
                if (!Word("Null")) throw Error("Null expected");
                return Negate(isNot, new UnaryOperator(UnaryOperatorType.IsNull, left));
            }
            return left;
        }

        static CriteriaOperator Negate(bool not, CriteriaOperator op) => not ? new UnaryOperator(UnaryOperatorType.Not, op) : op;

        void Expect(string sym) { if (!Symbol(sym)) throw Error("'" + sym + "' expected"); }

        CriteriaOperator ParseAdditive()
        {
            var left = ParseMultiplicative();
            while (true)
            {
                if (Symbol("+")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Plus);
                else if (Symbol("-")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.Minus);
                else if (PeekSingle('&')) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.BitwiseAnd);
                else if (PeekSingle('|')) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.BitwiseOr);
                else if (Symbol("^")) left = new BinaryOperator(left, ParseMultiplicative(), BinaryOperatorType.BitwiseXor);
                else return left;
            }
        }

        bool PeekSingle(char c)
        {
            SkipSpace();
            if (pos < s.Length && s[pos] == c && !(pos + 1 < s.Length && s[pos + 1] == c)) { pos++; return true; }
            return false;
        }

        CriteriaOperator ParseMultiplicative()
        {
            var left = ParseUnary();
            while (true)
            {
                if (Symbol("*")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Multiply);
                else if (Symbol("/")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Divide);
                else if (Symbol("%")) left = new BinaryOperator(left, ParseUnary(), BinaryOperatorType.Modulo);
                else return left;
            }
        }

        CriteriaOperator ParseUnary()
        {
            if (Symbol("-"))
            {
                var o = ParseUnary();
                if (o is OperandValue v && v.Value is IConvertible && !(v.Value is string) && !(v.Value is bool) && !(v.Value is DateTime))
                    return new OperandValue(Negative(v.Value));
                return new UnaryOperator(UnaryOperatorType.Minus, o);
            }
            if (Symbol("+")) return new UnaryOperator(UnaryOperatorType.Plus, ParseUnary());
            if (Symbol("~")) return new UnaryOperator(UnaryOperatorType.BitwiseNot, ParseUnary());
            return ParsePrimary();
        }

        static object Negative(object v)
        {
            switch (v)
            {
                case int i: return -i;
                case long l: return -l;
                case decimal m: return -m;
                case double d: return -d;
                case float f: return -f;
                default: return v;
            }
        }

        CriteriaOperator ParsePrimary()
        {
            SkipSpace();
            if (pos >= s.Length) throw Error("operand expected");
            char c = s[pos];
            if (c == '(')
            {
                pos++;
                var r = ParseOr();
                Expect(")");
                return r;
            }
            if (c == '[')
            {
                // Only the text up to the first ']' is read, unlike DevExpress criteria text,
                // which also reads collection syntax such as [Orders][[Price] > 10].Count(). Here
                // the second bracketed part is left over, and an error is thrown on it.
                int end = s.IndexOf(']', pos + 1);
                if (end < 0) throw Error("']' expected");
                var name = s.Substring(pos + 1, end - pos - 1);
                pos = end + 1;
                return new OperandProperty(name);
            }
            if (c == '\'')
            {
                var sb = new StringBuilder();
                pos++;
                while (true)
                {
                    if (pos >= s.Length) throw Error("unterminated string");
                    if (s[pos] == '\'')
                    {
                        if (pos + 1 < s.Length && s[pos + 1] == '\'') { sb.Append('\''); pos += 2; continue; }
                        pos++;
                        break;
                    }
                    sb.Append(s[pos++]);
                }
                if (pos < s.Length && s[pos] == 'c' && sb.Length == 1 && !(pos + 1 < s.Length && char.IsLetterOrDigit(s[pos + 1]))) { pos++; return new OperandValue(sb[0]); }
                return new OperandValue(sb.ToString());
            }
            if (c == '#')
            {
                int end = s.IndexOf('#', pos + 1);
                if (end < 0) throw Error("'#' expected");
                var text = s.Substring(pos + 1, end - pos - 1);
                pos = end + 1;
                if (!DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) throw Error("bad date");
                return new OperandValue(d);
            }
            if (c == '?')
            {
                pos++;
                var p = new OperandValue();
                Parameters.Add(p);
                return p;
            }
            if (char.IsDigit(c) || c == '.' && pos + 1 < s.Length && char.IsDigit(s[pos + 1])) return ParseNumber();
            if (char.IsLetter(c) || c == '_')
            {
                int start = pos;
                while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '.')) pos++;
                var word = s.Substring(start, pos - start);
                if (Symbol("(")) return ParseFunction(word);
                if (word.Equals("True", StringComparison.OrdinalIgnoreCase)) return new OperandValue(true);
                if (word.Equals("False", StringComparison.OrdinalIgnoreCase)) return new OperandValue(false);
                if (word.Equals("Null", StringComparison.OrdinalIgnoreCase)) return new OperandValue(null);
                return new OperandProperty(word);
            }
            // Any other first character ends in an error here, including the '{' of a Guid
            // literal, which DevExpress criteria text reads as a Guid value.
            throw Error("unexpected '" + c + "'");
        }

        CriteriaOperator ParseNumber()
        {
            int start = pos;
            while (pos < s.Length && (char.IsDigit(s[pos]) || s[pos] == '.')) pos++;
            if (pos < s.Length && (s[pos] == 'e' || s[pos] == 'E') && pos + 1 < s.Length && (char.IsDigit(s[pos + 1]) || s[pos + 1] == '-' || s[pos + 1] == '+'))
            {
                pos += 2;
                while (pos < s.Length && char.IsDigit(s[pos])) pos++;
            }
            var text = s.Substring(start, pos - start);
            char suffix = pos < s.Length ? char.ToLowerInvariant(s[pos]) : '\0';
            var inv = CultureInfo.InvariantCulture;
            switch (suffix)
            {
                case 'm': pos++; return new OperandValue(decimal.Parse(text, NumberStyles.Float, inv));
                case 'f': pos++; return new OperandValue(float.Parse(text, NumberStyles.Float, inv));
                case 'd': pos++; return new OperandValue(double.Parse(text, NumberStyles.Float, inv));
                case 'l': pos++; return new OperandValue(long.Parse(text, inv));
            }
            if (text.IndexOfAny(new[] { '.', 'e', 'E' }) >= 0) return new OperandValue(double.Parse(text, NumberStyles.Float, inv));
            if (int.TryParse(text, NumberStyles.Integer, inv, out var i)) return new OperandValue(i);
            return new OperandValue(long.Parse(text, inv));
        }

        CriteriaOperator ParseFunction(string name)
        {
            var args = new List<CriteriaOperator>();
            if (!Symbol(")"))
            {
                do args.Add(ParseOr()); while (Symbol(","));
                Expect(")");
            }
            if (name.Equals("IsNull", StringComparison.OrdinalIgnoreCase) && args.Count == 1) return new UnaryOperator(UnaryOperatorType.IsNull, args[0]);
            if (Enum.TryParse(name, true, out FunctionOperatorType type) && type != FunctionOperatorType.None && type != FunctionOperatorType.Custom)
                return new FunctionOperator(type, args.ToArray());
            return new FunctionOperator(name, args.ToArray());
        }
    }
}
