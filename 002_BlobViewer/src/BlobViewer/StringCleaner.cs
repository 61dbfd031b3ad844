/*
 * Text helpers applied to query text. TrimLines and TrimLinesChars split on CRLF, trim each line
 * and join the lines with CRLF again. StripSeparators chains the two to strip white space, ';',
 * '+' and double quotes from line ends. ApplyTemplates rewrites quoted SQL literals and the ~...~
 * placeholder tokens according to two flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

using log4net;

namespace BlobViewer
{
    public static class StringCleaner
    {
        /// <summary>
        /// Only this exact pair splits lines, so text with bare "\n" endings stays one line.
        /// </summary>
        private const string SQL_NEW_LINE_CR_LF = "\r\n";

        /// <summary>
        /// Trim the white space from every non-empty line of the text.
        /// </summary>
        /// <param name="text"></param>
        /// <returns>the cleaned string</returns>
        public static string TrimLines(string text)
        {
            if (text == null)
            {
                return text;
            }
            // Only entries that are empty before trimming are dropped. A line of spaces trims to
            // "" and is kept, so "a\r\n\r\n  \r\nb" becomes "a\r\n\r\nb".
            string[] items = text.Split(new string[] { SQL_NEW_LINE_CR_LF }, StringSplitOptions.RemoveEmptyEntries);

            List<string> newArgs = new List<string>();

            foreach (string item in items)
            {
                newArgs.Add(item.Trim());
            }

            return String.Join(SQL_NEW_LINE_CR_LF, newArgs);
        }

        /// <summary>
        /// Splits like TrimLines but trims only the given characters, from both ends: with ';',
        /// "x;;" gives "x". A null array trims white space, as String.Trim(null) does.
        /// </summary>
        public static string TrimLinesChars(string text, char[] charsToBeRemoved)
        {            
            if (text == null)
            {
                return text;
            }
            string[] items = text.Split(new string[] { SQL_NEW_LINE_CR_LF }, StringSplitOptions.RemoveEmptyEntries);

            List<string> newArgs = new List<string>();

            foreach (string item in items)
            {
                newArgs.Add(item.Trim(charsToBeRemoved));
            }

            return String.Join(SQL_NEW_LINE_CR_LF, newArgs);
        }

        public static string StripSeparators(string text)
        {
            if (text == null)
            {
                return text;
            }

            // White space comes off first so ';' and '+' at line ends can be reached, with the
            // spaces between them, then again before the quotes. Example: a line "\"abc\" + ;"
            // ends as abc.
            return TrimLinesChars(
                           TrimLines(
                                 TrimLinesChars(
                                       TrimLines(text),
                                       new char[] { ';', '+', ' ' }))
                           , new char[] { '\"' });
        }

        /// <summary>
        /// Literals starting with ''' become ~ANYTHINGELSE~ when canReturnNull is false, or have
        /// ~STRING~ turned into ~KEYWORD~ when it is true. A '~VARCHARSTRING~' literal has its
        /// token replaced by ~ANYTHINGELSE~ or ~KEYWORD~ likewise. Other matches stay unchanged
        /// unless isTestArgument is set.
        /// </summary>
        public static string ApplyTemplates(string text, bool canReturnNull, bool isTestArgument = false)
        {
            const string SQL_STRING = "~STRING~";
            const string SQL_VARCHARSTRING = "~VARCHARSTRING~";
            const string SQL_KEYWORD = "~KEYWORD~";
            const string SQL_WHOLE_NUMBER = "~WHOLENUMBER~";
            const string SQL_DECIMAL_NUMBER = "~DECIMALNUMBER~";
            const string SQL_ANYTHING_ELSE = "~ANYTHINGELSE~";

            const string SQL1 = "'''";
            const string SQL2 = @"'~VARCHARSTRING~'";
            const string SQL3 = "'~WHOLENUMBER~'";
            const string SQL4 = "'~DECIMALNUMBER~'";
            const string SQL5 = "'~ANYTHINGELSE~'";

            MatchEvaluator evaluator = delegate(Match m)
            {
                if (m.Value.StartsWith(SQL1) && canReturnNull)
                {
                    return Regex.Replace(m.Value, SQL_STRING, SQL_KEYWORD);
                }
                else if (m.Value.StartsWith(SQL1) && !canReturnNull)
                {
                    return SQL_ANYTHING_ELSE;
                }

                if (m.Value.StartsWith(SQL2) && canReturnNull)
                {
                    return Regex.Replace(m.Value, SQL_VARCHARSTRING, SQL_KEYWORD);
                }
                else if (m.Value.StartsWith(SQL2) && !canReturnNull)
                {
                    return Regex.Replace(m.Value, SQL_VARCHARSTRING, SQL_ANYTHING_ELSE);
                }

                // Number placeholders in quotes stay as they are under every flag, and with
                // isTestArgument false every other match stays too.
                if (m.Value.StartsWith(SQL3) || m.Value.StartsWith(SQL4))
                {
                    return m.Value;
                }
                else if (!isTestArgument)
                {
                    return m.Value;
                }

                // A test argument has its outer characters swapped for braces, so 'abc' becomes
                // {abc}; without canReturnNull every such match becomes {~ANYTHINGELSE~}.
                if (isTestArgument && canReturnNull)
                {
                    string newValue = Regex.Replace(m.Value, SQL_STRING, SQL_KEYWORD);

                    return "{" + newValue.Substring(1, newValue.Length - 2) + "}";
                }

                return "{" + SQL_ANYTHING_ELSE + "}";
            };

            // The first branch is a single-quoted literal with '' as an escaped quote, so 'it''s'
            // is one match. At a quote this branch is tried first, so '~WHOLENUMBER~' matches as a
            // literal and reaches the SQL3 test.
            string SQLPattern = @"('(''|[^'])*')|" +
                                SQL_VARCHARSTRING + @"|" +
                                SQL_WHOLE_NUMBER + @"|" +
                                SQL_DECIMAL_NUMBER + @"|" +
                                SQL_ANYTHING_ELSE;

            // Regex.Replace throws ArgumentNullException on null text, whereas the other helpers
            // return null.
            return Regex.Replace(text, SQLPattern, evaluator, RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
        }
    }
}
