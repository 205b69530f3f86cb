/*
 * Splits T-SQL text into typed tokens, skipping whitespace and comments, and writes token runs
 * back as text with strings, names and binary values re-quoted.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SqlServerStandIn
{
    public enum TokenKind
    {
        Word,
        QuotedName,
        String,
        Number,
        Binary,
        Variable,
        Symbol
    }

    public class Token
    {
        public TokenKind Kind;
        public string Text;

        public Token(TokenKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public string Upper
        {
            get { return Kind == TokenKind.Word ? Text.ToUpperInvariant() : null; }
        }

        public bool Is(string word)
        {
            return Kind == TokenKind.Word && string.Equals(Text, word, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsSymbol(string symbol)
        {
            return Kind == TokenKind.Symbol && Text == symbol;
        }

        /// <summary>A name: a plain word or a [bracketed] / "quoted" name.</summary>
        public bool IsName
        {
            get { return Kind == TokenKind.Word || Kind == TokenKind.QuotedName; }
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>Splits T-SQL into tokens; comments are dropped.</summary>
    public static class Lexer
    {
        public static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            int i = 0;
            int n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                    continue;
                }
                if (c == '-' && i + 1 < n && sql[i + 1] == '-')
                {
                    while (i < n && sql[i] != '\n')
                    {
                        i++;
                    }
                    continue;
                }
                // A block comment ends at the first closing mark or, if unclosed, at the end of
                // the text; SQL Server nests block comments and reports an unclosed one as an
                // error.
                if (c == '/' && i + 1 < n && sql[i + 1] == '*')
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? n : end + 2;
                    continue;
                }
                // The N prefix is dropped, so N'x' and 'x' give the same token, and Join writes
                // every string back with N; SQL Server types them as nvarchar and varchar.
                if ((c == 'N' || c == 'n') && i + 1 < n && sql[i + 1] == '\'')
                {
                    i++;
                    c = '\'';
                }
                if (c == '\'')
                {
                    var sb = new StringBuilder();
                    i++;
                    // An unclosed literal runs silently to the end of the text, where SQL Server
                    // reports an unclosed quotation mark.
                    while (i < n)
                    {
                        if (sql[i] == '\'')
                        {
                            if (i + 1 < n && sql[i + 1] == '\'')
                            {
                                sb.Append('\'');
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    tokens.Add(new Token(TokenKind.String, sb.ToString()));
                    continue;
                }
                // Double quotes always give a name here, whatever QUOTED_IDENTIFIER is set to;
                // with it OFF, SQL Server reads them as strings.
                if (c == '[' || c == '"')
                {
                    char close = c == '[' ? ']' : '"';
                    var sb = new StringBuilder();
                    i++;
                    while (i < n)
                    {
                        if (sql[i] == close)
                        {
                            if (i + 1 < n && sql[i + 1] == close)
                            {
                                sb.Append(close);
                                i += 2;
                                continue;
                            }
                            i++;
                            break;
                        }
                        sb.Append(sql[i++]);
                    }
                    tokens.Add(new Token(TokenKind.QuotedName, sb.ToString()));
                    continue;
                }
                if (c == '0' && i + 1 < n && (sql[i + 1] == 'x' || sql[i + 1] == 'X'))
                {
                    int start = i + 2;
                    i = start;
                    while (i < n && Uri.IsHexDigit(sql[i]))
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Binary, sql.Substring(start, i - start)));
                    continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(sql[i + 1])))
                {
                    int start = i;
                    while (i < n && (char.IsDigit(sql[i]) || sql[i] == '.'))
                    {
                        i++;
                    }
                    if (i < n && (sql[i] == 'e' || sql[i] == 'E') && i + 1 < n && (char.IsDigit(sql[i + 1]) || sql[i + 1] == '-' || sql[i + 1] == '+'))
                    {
                        i += 2;
                        while (i < n && char.IsDigit(sql[i]))
                        {
                            i++;
                        }
                    }
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                    continue;
                }
                if (c == '@')
                {
                    int start = i;
                    i++;
                    if (i < n && sql[i] == '@')
                    {
                        i++;
                    }
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$' || sql[i] == '@'))
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Variable, sql.Substring(start, i - start)));
                    continue;
                }
                if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    int start = i;
                    while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '_' || sql[i] == '#' || sql[i] == '$'))
                    {
                        i++;
                    }
                    tokens.Add(new Token(TokenKind.Word, sql.Substring(start, i - start)));
                    continue;
                }
                if (i + 1 < n)
                {
                    string two = sql.Substring(i, 2);
                    if (two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "!<" || two == "!>" || two == "+=" || two == "-=" || two == "*=" || two == "/=" || two == "||")
                    {
                        tokens.Add(new Token(TokenKind.Symbol, two));
                        i += 2;
                        continue;
                    }
                }
                tokens.Add(new Token(TokenKind.Symbol, c.ToString()));
                i++;
            }
            return tokens;
        }

        public static string Quote(string text)
        {
            return "'" + text.Replace("'", "''") + "'";
        }

        public static string QuoteName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        public static string Join(List<Token> tokens, int start, int end)
        {
            var sb = new StringBuilder();
            for (int i = start; i < end; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append(' ');
                }
                Token t = tokens[i];
                switch (t.Kind)
                {
                    case TokenKind.String:
                        sb.Append("N").Append(Quote(t.Text));
                        break;
                    case TokenKind.QuotedName:
                        sb.Append('[').Append(t.Text.Replace("]", "]]")).Append(']');
                        break;
                    case TokenKind.Binary:
                        sb.Append("0x").Append(t.Text);
                        break;
                    default:
                        sb.Append(t.Text);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
