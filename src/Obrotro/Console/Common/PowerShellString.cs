/*
 * Turns any text into a double-quoted PowerShell string literal. Each character that is special
 * inside such a string gets a backtick prefix, and control characters are written as backtick
 * escapes; for example a$b"c becomes "a`$b`"c". A null input throws when the loop starts, and an
 * empty one gives "".
 */
using System;
using System.Text;

namespace Obrotro.Console.Common
{
    public static class PowerShellString
    {
        /// <summary>
        /// Escapes the string back-tick (`) escaping, so that it can be included as a Powershell literal string.
        /// Using double-quotes (").
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string Escape(string input)
        {
            // List of characters that need escaping
            // https://ss64.com/ps/syntax-esc.html
            var output = new StringBuilder();
            foreach (var c in input)
            {
                switch (c)
                {
                    case ' ':
                        output.Append(c);
                        break;
                    case '\n':
                        output.Append("`n");
                        break;
                    case '\r':
                        output.Append("`r");
                        break;
                    case '\t':
                        output.Append("`t");
                        break;
                    case '\a':
                        output.Append("`a");
                        break;
                    case '\b':
                        output.Append("`b");
                        break;
                    case '\"':
                        output.Append("`\"");
                        break;
                    // Curly double quotes, which PowerShell also treats as double quotes, would
                    // otherwise end the literal, so they keep their form and get a backtick.
                    case '\u201C':
                    case '\u201D':
                    case '\u201E':
                        output.Append('`').Append(c);
                        break;
                    // Escaping $ stops variable and subexpression expansion inside the quotes.
                    case '$':
                        output.Append("`$");
                        break;
                    case '\'':
                        output.Append("`'");
                        break;
                    // A lone backtick would otherwise combine with the next character as an
                    // escape.
                    case '`':
                        output.Append("``");
                        break;
                    case '[':
                        output.Append("`[");
                        break;
                    case ']':
                        output.Append("`]");
                        break;
                    case '\0':
                        output.Append("`0");
                        break;
                    default:
                        output.Append(c);
                        break;
                }
            }

            // The quotes are added only after the loop, so they are never escaped themselves.
            return "\"" + output + "\"";
        }
    }
}
