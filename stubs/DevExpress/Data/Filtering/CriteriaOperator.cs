// Stand-in for DevExpress: a filter criterion as a tree (properties, values, operators, functions), parsed from and written back to the criteria language.
using System;
using System.Globalization;
using System.Text;

namespace DevExpress.Data.Filtering
{
    [Serializable]
    public abstract class CriteriaOperator
    {
        /// <summary>Parses criteria text; the values of its '?' parameters come back in parameters.</summary>
        public static CriteriaOperator Parse(string criteria, out OperandValue[] parameters)
        {
            var p = new CriteriaParser(criteria);
            var result = p.ParseAll();
            parameters = p.Parameters.ToArray();
            return result;
        }

        /// <summary>Parses criteria text, giving its '?' parameters the values in order.</summary>
        public static CriteriaOperator Parse(string criteria, params object[] parameters)
        {
            var result = Parse(criteria, out OperandValue[] ps);
            for (int i = 0; i < ps.Length && parameters != null && i < parameters.Length; i++) ps[i].Value = parameters[i];
            return result;
        }

        /// <summary>The criteria text with C-style operators (==, !=, &amp;&amp;, ||, !).</summary>
        public static string ToCStyleString(string criteria)
        {
            if (string.IsNullOrEmpty(criteria)) return criteria;
            var sb = new StringBuilder();
            int i = 0;
            while (i < criteria.Length)
            {
                char c = criteria[i];
                if (c == '\'' || c == '[' || c == '#')
                {
                    char close = c == '[' ? ']' : c;
                    int j = i + 1;
                    while (j < criteria.Length && !(criteria[j] == close && !(j + 1 < criteria.Length && criteria[j + 1] == close && close == '\''))) j += criteria[j] == close ? 2 : 1;
                    j = Math.Min(j + 1, criteria.Length);
                    sb.Append(criteria, i, j - i);
                    i = j;
                    continue;
                }
                if (char.IsLetter(c))
                {
                    int j = i;
                    while (j < criteria.Length && (char.IsLetterOrDigit(criteria[j]) || criteria[j] == '_')) j++;
                    var word = criteria.Substring(i, j - i);
                    sb.Append(word.Equals("And", StringComparison.OrdinalIgnoreCase) ? "&&" : word.Equals("Or", StringComparison.OrdinalIgnoreCase) ? "||"
                        : word.Equals("Not", StringComparison.OrdinalIgnoreCase) ? "!" : word);
                    i = j;
                    continue;
                }
                if (c == '<' && i + 1 < criteria.Length && criteria[i + 1] == '>') { sb.Append("!="); i += 2; continue; }
                if (c == '=' && (i + 1 >= criteria.Length || criteria[i + 1] != '=') && (i == 0 || "<>!=".IndexOf(criteria[i - 1]) < 0)) { sb.Append("=="); i++; continue; }
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }

        /// <summary>The criteria text in the older syntax; the same text here.</summary>
        public string LegacyToString() => ToString();

        public override string ToString()
        {
            var sb = new StringBuilder();
            Write(sb, false);
            return sb.ToString();
        }

        /// <summary>Writes the criterion; nested tells that it stands inside another one (groups then take parentheses).</summary>
        internal abstract void Write(StringBuilder sb, bool nested);

        internal static void WriteOperand(StringBuilder sb, CriteriaOperator op)
        {
            if (ReferenceEquals(op, null)) sb.Append("null");
            else op.Write(sb, true);
        }

        public static GroupOperator And(params CriteriaOperator[] operands) => new GroupOperator(GroupOperatorType.And, operands);
        public static GroupOperator Or(params CriteriaOperator[] operands) => new GroupOperator(GroupOperatorType.Or, operands);

        public override bool Equals(object obj) => obj is CriteriaOperator c && c.GetType() == GetType() && c.ToString() == ToString();
        public override int GetHashCode() => ToString().GetHashCode();
    }
}
