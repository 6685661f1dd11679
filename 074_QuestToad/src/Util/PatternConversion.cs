namespace Quest.Toad.Util {
 /// PatternConversion performs glob->regex, like->regex, regex->glob, glob->like
 /// and like->glob conversions.

    using System;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Static helpers that turn one pattern syntax into another. Glob uses '?' for one char, '*'
    /// for any run and '\' to escape; LIKE uses '_' and '%'; regex output is anchored.
    /// </summary>
    public static class PatternConversion {

        /// Collapses runs of stars into a single star
        static Regex stripDuplicate = new Regex(@"\*+", RegexOptions.Singleline);

        /// Regular expression extract info from parentheses
        /// Matches any string surrounded by parentheses 
        /// parenthesized useful data grouped inside second pair of parentheses
        static Regex stripParenthesis = new Regex(@"(?:^\((?:(?:\?\<[^\>]*\>)|(?:\?[imnsx]*(?:\-[imnsx]+)?\:)|(?:[\<\>]?[\=\!]))?(.*)\)$)", RegexOptions.Singleline);

        /// <summary>
        /// Escapes each regex metacharacter listed in EscapeCharForRegEx so the text matches
        /// itself, e.g. "a+b" becomes "a\+b". Unlike GlobToRegex it adds no anchors.
        /// </summary>
        public static string LiteralToRegex(string literal) {
            StringBuilder regex = new StringBuilder(literal.Length + 5);

            foreach (char ch in literal) {
                if (EscapeCharForRegEx(ch))
                    regex.Append('\\');
                regex.Append(ch);
            }

            return regex.ToString();
        }

        /// <summary>
        /// Maps '_' to '?' and '%' to '*', and escapes glob metacharacters already in the input so
        /// they stay literal, e.g. "a*%%_" becomes "a\**?". LIKE bracket sets are copied unchanged.
        /// </summary>
        public static string LikeToGlob(string like) {
            StringBuilder glob = new StringBuilder(like.Length + 10);
            for (int i = 0; i < like.Length; i++) {
                switch (like[i]) {
                    case '*':
                    case '?':
                    case '\\':
                        glob.Append('\\');
                        glob.Append(like[i]);
                        continue;
                    case '_':
                        glob.Append('?');
                        continue;
                    case '%':
                        glob.Append('*');
                        // Folds a run of '%' into one '*', because "%%" and "%" match the same
                        // text.
                        while (i < like.Length - 1 && like[i + 1] == '%')
                            i++;
                        continue;
                    default:
                        glob.Append(like[i]);
                        continue;
                }
            }

            return glob.ToString();
        }




        #region GlobToRegex function

        /// <summary>
        /// Builds a regex anchored with '^' and '$', so the glob must match the whole input, e.g.
        /// "a?b*" becomes "^a.b.*$". An empty glob gives "^$".
        /// </summary>
        public static string GlobToRegex(string glob) {
            StringBuilder regex = new StringBuilder(glob.Length * 2);

            regex.Append('^');

            for (int i = 0; i < glob.Length; i++) {
                /// Convert magic symbols (or other symbols that denote metacharacter in regular expression)
                char ch = glob[i];

                if (ch == '?')
                    regex.Append(".");

                else if (ch == '*') {
                    /// Convert magic symbol
                    /// If the next character is star (i.e. if we have double star)
                    if (i + 1 < glob.Length && glob[i + 1] == '*') {
                        // Advances i to the last star of the run, so "a**b" yields a single ".*"
                        // and not ".*.*".
                        for (i++; i < glob.Length && (i + 1) < glob.Length && glob[i + 1] == '*'; i++)
                            ;
                    }
                    regex.Append(".*");
                }
                else if (ch == '\\') {
                    // A trailing backslash with nothing after it is dropped from the output.
                    i++;
                    if (i < glob.Length) {
                        // Escaped letters and digits keep their backslash, so "\d" in a glob stays
                        // a regex class and does not become a literal 'd'.
                        if (EscapeCharForRegEx(glob[i]) || IsLetterOrDigit(glob[i])) {
                            regex.Append('\\');
                            regex.Append(glob[i]);
                        }
                        else
                            regex.Append(glob[i]);
                    }
                }
                else {
                    // Unescaped brackets keep their bracket-set meaning.
                    if (EscapeCharForRegEx(ch) && ch != '[' && ch != ']')
                        regex.Append('\\');
                    regex.Append(ch);

                }
            }

            regex.Append('$');

            return regex.ToString();
        }


        /// Returns true if character should be escaped in result regex
        private static bool EscapeCharForRegEx(char c) {
            // GlobToRegex still passes an unescaped '[' or ']' through, so glob bracket sets keep
            // their regex meaning.
            switch (c) {
                case '!':
                case '"':
                case '.':
                case '[':
                case ']':
                case '|':
                case '$':
                case '\'':
                case '(':
                case ')':
                case '*':
                case '+':
                case '-':
                case ':':
                case ';':
                case '?':
                case '\\':
                case '^':
                case '{':
                case '}':
                    return true;
            }
            return false;
        }

        /// Returns true if character is alphanumeric i.e. a-z,0-9,A-Z
        private static bool IsLetterOrDigit(char c) {
            if (c >= '0' && c <= '9')
                return true;
            if (c >= 'a' && c <= 'z')
                return true;
            if (c >= 'A' && c <= 'Z')
                return true;
            return false;
        }
        #endregion

        #region RegexToGlob function

        /** The most important function:
         * converts regex to glob. It's recursive.
         *
         * Parameters:
         *  string regex         - regex to be converted
         *  boolean caseInsensitive - want match case-insensitive or not
         *  boolean first           - checks whether it is the first element or not
         *
         */
        private static string RegexToGlob(string regex, bool caseInsensetive, bool first) {
            // Returns a glob that matches at least what the regex matches. Anything it cannot
            // express, such as alternation or an inner anchor, collapses to "*". An unanchored
            // top-level regex is wrapped in stars.
            StringBuilder glob = new StringBuilder(regex.Length);

            string globBegin = first ? "*" : "";
            string globEnd = first ? "*" : "";

            /** for cycle is used as 'automaton' over chars: depending on the 'state'
             * (like '^', '\\', '.', etc - in switch.)
             */

            for (int i = 0; i < regex.Length; i++) {
                char ch;

                /** We need it to be case insensitive, so make a char
                 * lowercase.
                 */

                if (caseInsensetive)
                    ch = char.ToLower(regex[i]);
                else
                    ch = regex[i];

                // Defaults to one unknown character, which is what a '[' left without a closing
                // ']' produces.
                string seq = "?";

                switch (ch) {
                    case '[': /** A pack of characters */
                        /** From this point we'll go to the ']',so we need to preserve index */
                        int start = i;
                        /** Go while needed character */
                        i++; /** Jump 1 symbol */
                        for (; i < regex.Length && regex[i] != ']'; i++)
                            if (regex[i] == '\\')
                                i++;
                        /** Subscolony is read */
                        if (i + 1 > regex.Length)
                            break;
                        // Keeps the whole bracket set, e.g. "[a-z]", because glob uses the same
                        // syntax.
                        seq = regex.Substring(start, i - start + 1);
                        break;
                    case '(': /** Read pack */
                        int parentheses = 1;
                        /** From this point we'll go to the ')',so we need to preserve index */
                        start = i;
                        // Counts nesting depth and skips escaped characters, so "(a\)b)" closes on
                        // the last ')'.
                        while (parentheses > 0 && i + 1 < regex.Length) {
                            /** Go while needed character */
                            i++;
                            /** Check escapes */
                            switch (regex[i]) {
                                case ')':
                                    parentheses--;
                                    break;
                                case '(':
                                    parentheses++;
                                    break;
                                case '\\':
                                    i++;
                                    break; /// Run additional one cycle
                            }
                        }
                        // An unclosed group cannot be converted, so it stands for any text.
                        if (i + 1 > regex.Length) {
                            seq = "*";
                            break;
                        }
                        /** Get parenthesized expression and make recursive call on it */
                        Match match = stripParenthesis.Match(regex.Substring(start, i - start + 1));
                        // Removes the outer parentheses and any group prefix such as "?<name>",
                        // "?i:" or "?=", then converts the body without adding the outer stars.
                        seq = RegexToGlob(match.Groups[1].Value, caseInsensetive, false);
                        break;
                    case '^':
                        if (i == 0) {
                            if (first) {
                                globBegin = "";
                                continue;
                            }
                        }
                        // '^' anywhere except the first position of the top-level pattern makes
                        // the whole result "*".
                        return "*";
                    case '$':
                        if (i == regex.Length - 1) {
                            if (first) {
                                globEnd = "";
                                continue;
                            }
                        }
                        // The same rule applies to '$': it is only accepted as the last character
                        // of the top-level pattern.
                        return "*";
                    case '|':
                        return "*";
                    case '.':
                        seq = "?";
                        break;
                    case '\\':
                        i++;
                        /** Add checker for end of regex */
                        if (i < regex.Length) {
                            ch = regex[i];

                            /** '\d' == [0-9], and '\w' == [a-zA-Z0-9] */
                            if (IsLetterOrDigit(ch)) {
                                /// Back-references and anchors are passed through as '%',
                                /// other escape sequences match a single character
                                char prefix = ch;
                                // Escapes not listed here, such as \d, \w and \s, fall through
                                // with seq "?", which stands for one character.
                                switch (prefix) {
                                    case '0':
                                        /// Octal escape: skip its digits
                                        while ((i + 1 < regex.Length) && char.IsDigit(regex[i + 1]))
                                            i++;
                                        break;
                                    /// Control character: skip its letter
                                    case 'c':
                                        i++;
                                        break;
                                    case 'P':
                                    case 'p':
                                        /// Unicode category: skip up to the closing brace
                                        do {
                                            i++;
                                        } while (i < regex.Length && regex[i] != '}');
                                        break;
                                    case 'k':
                                        /// Named back-reference: skip up to the closing bracket
                                        do {
                                            i++;
                                        } while (i < regex.Length && regex[i] != '>');
                                        glob.Append('%'); /// just pass-through
                                        continue;
                                    case 'x':
                                        i += 2;
                                        break;
                                    case 'u':
                                        i += 4;
                                        break;
                                    case '1':
                                    case '2':
                                    case '3':
                                    case '4':
                                    case '5':
                                    case '6':
                                    case '7':
                                    case '8':
                                    case '9':
                                    case 'A':
                                    case 'B':
                                    case 'G':
                                    case 'Z':
                                    case 'b':
                                    case 'z':
                                        // Back-references and anchors are written as '%' directly
                                        // and are not subject to a following quantifier.
                                        glob.Append('%'); /// just pass-through
                                        continue;
                                }

                            }
                            else
                                seq = "\\" + ch; /// keep the escaped char escaped
                        }
                        break;
                    default:
                        seq = ch.ToString();
                        break;
                }


                // Applies the quantifier that follows the atom. '*' and '?' both become "*"
                // because a glob cannot express "optional".
                if (i + 1 < regex.Length) {
                    switch (regex[i + 1]) {
                        case '*':
                        case '?':
                            glob.Append('*');
                            break;
                        case '+':
                            glob.Append(seq);
                            glob.Append('*');
                            break;
                        case '{':
                            // {n} repeats the atom n times. {n,} and {n,m} repeat it n times and
                            // add "*", e.g. "a{2,5}" becomes "aa*".
                            int howMuch = 0;
                            bool quantifier = true; /// Is it quantifier {3} or range {3,5}?
                            bool emptyBraces = false;
                            i++;

                            /// Calculate value inside braces
                            while (((i + 1) < regex.Length) && (regex[i + 1] != '}')) {
                                ch = regex[i + 1];
                                if (ch == ',')
                                    emptyBraces = true;
                                if (quantifier) {
                                    // The count stops at the first non-digit, so only the minimum
                                    // in "{3,5}" is used.
                                    if (char.IsDigit(ch))
                                        howMuch = 10 * howMuch + (ch - '0');
                                    else
                                        quantifier = false;
                                }
                                i++;
                            }

                            /** Let's duplicate our sequence appending '*' (star) */
                            while (howMuch > 0) {
                                glob.Append(seq);
                                howMuch--;
                            }

                            /** Open range */
                            if (emptyBraces)
                                glob.Append('*');
                            break;
                        default:
                            /** A regular sequence */

                            glob.Append(seq);
                            continue;
                    }

                    /// Skip the quantifier
                    i++;

                    /// Hack to support minimal matching '??'
                    if (i + 1 < regex.Length && regex[i + 1] == '?')
                        i++;
                }
                else
                    glob.Append(seq);
            }

            /// We have history about begin and end of glob-string. 
            string result = string.Format("{0}{1}{2}", globBegin, glob.ToString(), globEnd);

            /// Last change: collapse runs of stars into one star (to optimize glob)
            return stripDuplicate.Replace(result, "*");
        }

        /// Returns glob-expression based on regex. If second param is true, then
        /// function works case insensitive (needed for Set Filter)
        public static string RegexToGlob(string regex, bool caseInsensitive) {
            // Top-level entry point: the result is padded with '*' unless the regex is anchored
            // with '^' or '$'.
            return RegexToGlob(regex, caseInsensitive, true);
        }

        #endregion

        #region GlobToLike function

        /* Returns like-expression based on glob.WARNING: Conversion can't work with 
         * subscollonies ([character-set], [character-range])
         */
        public static string GlobToLike(string glob, bool caseInsensitive) {
            // Maps '?' to '_' and '*' to '%'. An escaped letter or digit, and a whole bracket set,
            // each become '_' because LIKE has no class syntax, e.g. "a[xy]*" becomes "a_%".
            StringBuilder like = new StringBuilder(glob.Length);
            /** We'll iterate chars and convert magic glob-symbols to like-symbols */
            for (int i = 0; i < glob.Length; i++) {
                switch (glob[i]) {
                    case '?':
                        like.Append('_');
                        continue;
                    case '*':
                        like.Append('%');
                        continue;
                    case '\\':
                        i++;
                        if (i < glob.Length) {
                            // An escaped letter is treated as a regex class such as \d, which is
                            // one unknown character.
                            if (IsLetterOrDigit(glob[i]))
                                like.Append('_');
                            else
                                like.Append(glob[i]);
                        }
                        continue;
                    case '[':
                        i++; /** Jump to next symbol */
                        for (; i < glob.Length && glob[i] != ']'; i++) {
                            if (glob[i] == '\\')
                                i++;
                        }
                        like.Append('_');
                        continue;
                    default:
                        if (caseInsensitive)
                            like.Append(char.ToLower(glob[i]));
                        else
                            like.Append(glob[i]);
                        continue;
                }
            }

            return like.ToString();
        }

        #endregion

        #region RegexToLike function

        /** Returns like-expression based on regex.
         * First translate regex to glob, and then glob to like.
         */
        public static string RegexToLike(string regex, bool caseInsensitive) {
            // Lowercasing is done only once, inside RegexToGlob, so false is passed on to
            // GlobToLike.
            string glob = RegexToGlob(regex, caseInsensitive);
            return GlobToLike(glob, false);
        }

        #endregion

        #region LikeToRegex function

        /** Returns regex-expression based on like.
         * First translate like to glob, and then glob to regex.
         */
        public static string LikeToRegex(string like) {
            // LIKE is turned into a glob first so the anchoring and escaping rules of GlobToRegex
            // apply, e.g. "a%" becomes "^a.*$".
            return GlobToRegex(LikeToGlob(like));
        }
        #endregion
    }
}
