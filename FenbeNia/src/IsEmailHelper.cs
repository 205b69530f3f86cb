/*
 * Checks only the syntax of an email address; nothing is looked up on the network. IsEmailValid
 * clears ResultInfo, splits the address at its last @, and passes the two halves to CheckLocalPart
 * and CheckDomain. Those methods append messages instead of stopping at the first problem, so one
 * call can record several broken rules. The address is valid only when no message was added, and
 * the caller reads ResultInfo afterwards to see why it failed. System.Net is used only to parse
 * address literals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace FenbeNia
{
    /// <summary>
    /// Checks an address against the RFC 5321/5322 rules: lengths, the local part as a dot-atom
    /// or quoted string, and the domain as host name labels or an address literal. Each broken
    /// rule adds a line to ResultInfo.
    /// </summary>
    public class IsEmailHelper
    {
        /// <summary>
        /// Symbols allowed in an unquoted local part besides dots, letters and digits.
        /// Char.IsLetterOrDigit also accepts non-ASCII letters and digits, so those pass too.
        /// </summary>
        private const string AtomChars = "!#$%&'*+-/=?^_`{|}~";

        /// <summary>
        /// Cleared at the start of each IsEmailValid call, so it holds the messages for the latest
        /// address only.
        /// </summary>
        public List<string> ResultInfo { get; private set; }

        public IsEmailHelper()
        {
            ResultInfo = new List<string>();
        }

        public bool IsEmailValid(string email)
        {
            ResultInfo.Clear();
            if (String.IsNullOrEmpty(email))
            {
                ResultInfo.Add("empty email address");
                return false;
            }

            // An over-long address is recorded but checking carries on, so the caller still gets
            // the other messages for the same address.
            if (email.Length > 254)
            {
                ResultInfo.Add(email + " is longer than 254 characters");
            }

            // The last @ is used because a quoted local part may itself contain one. "a@b"@x.com
            // splits into "a@b" and x.com.
            int at = email.LastIndexOf('@');
            if (at < 0)
            {
                ResultInfo.Add(email + " has no @");
                return false;
            }

            CheckLocalPart(email, email.Substring(0, at));
            CheckDomain(email, email.Substring(at + 1));
            return ResultInfo.Count == 0;
        }

        private void CheckLocalPart(string email, string local)
        {
            if (local.Length == 0)
            {
                ResultInfo.Add(email + " has no local part before the @");
                return;
            }
            if (local.Length > 64)
            {
                ResultInfo.Add(email + " has a local part longer than 64 characters");
            }

            if (local.Length >= 2 && local[0] == '"' && local[local.Length - 1] == '"')
            {
                // Quoted string: any printable character, with '"' and '\' only as escaped pairs.
                for (int i = 1; i < local.Length - 1; i++)
                {
                    char c = local[i];
                    if (c == '\\')
                    {
                        // A backslash and the character after it are skipped as one pair. In the
                        // five characters quote, a, b, backslash, quote, the backslash is at index
                        // 3 and the pair would take the closing quote at index 4, so the
                        // lone-backslash message is added.
                        i++;
                        if (i >= local.Length - 1)
                        {
                            ResultInfo.Add(email + " ends its quoted local part with a lone backslash");
                        }
                    }
                    else if (c == '"' || c < 32 || c == 127)
                    {
                        ResultInfo.Add(email + " has an unescaped character in its quoted local part");
                        return;
                    }
                }
                return;
            }

            if (local.StartsWith(".") || local.EndsWith(".") || local.Contains(".."))
            {
                ResultInfo.Add(email + " has a misplaced dot in the local part");
            }
            if (local.Any(c => !(Char.IsLetterOrDigit(c) || c == '.' || AtomChars.IndexOf(c) >= 0)))
            {
                ResultInfo.Add(email + " has a character not allowed in an unquoted local part");
            }
        }

        private void CheckDomain(string email, string domain)
        {
            if (domain.Length == 0)
            {
                ResultInfo.Add(email + " has no domain after the @");
                return;
            }

            if (domain.StartsWith("[") && domain.EndsWith("]"))
            {
                // Address literal: [1.2.3.4] or [IPv6:...]
                string literal = domain.Substring(1, domain.Length - 2);
                IPAddress ip;
                bool isV6 = literal.StartsWith("IPv6:", StringComparison.OrdinalIgnoreCase);
                string text = isV6 ? literal.Substring(5) : literal;
                // IPAddress.TryParse accepts short IPv4 forms such as 127.1, so an IPv4 literal
                // must also contain exactly three dots. An IPv6 literal needs the IPv6: prefix;
                // [::1] without it fails because it is not IPv4.
                if (!IPAddress.TryParse(text, out ip)
                    || (isV6 ? ip.AddressFamily != AddressFamily.InterNetworkV6 : (ip.AddressFamily != AddressFamily.InterNetwork || text.Count(c => c == '.') != 3)))
                {
                    ResultInfo.Add(email + " has an invalid address literal as its domain");
                }
                return;
            }

            if (domain.Length > 253)
            {
                ResultInfo.Add(email + " has a domain longer than 253 characters");
            }

            // Splitting on dots turns a..b, a leading dot or a trailing dot (as in x.com.) into an
            // empty label, which ends the domain checks at once.
            string[] labels = domain.Split('.');
            foreach (string label in labels)
            {
                if (label.Length == 0)
                {
                    ResultInfo.Add(email + " has an empty label in its domain");
                    return;
                }
                if (label.Length > 63)
                {
                    ResultInfo.Add(email + " has a domain label longer than 63 characters");
                }
                if (label.StartsWith("-") || label.EndsWith("-"))
                {
                    ResultInfo.Add(email + " has a domain label that starts or ends with a hyphen");
                }
                // Returns at the first label with a bad character, so one address does not collect
                // the same message several times. Length and hyphen messages from earlier labels
                // are kept.
                if (label.Any(c => !(Char.IsLetterOrDigit(c) || c == '-')))
                {
                    ResultInfo.Add(email + " has a character not allowed in a domain name");
                    return;
                }
            }

            if (labels[labels.Length - 1].All(Char.IsDigit))
            {
                ResultInfo.Add(email + " has an all-numeric top-level domain");
            }
        }
    }
}
