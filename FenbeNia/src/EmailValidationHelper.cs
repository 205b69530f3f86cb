/*
 * Checks the addresses on a MailMessage with up to three validators and logs any problems, never
 * letting validation throw to the caller. LogPotentialMailIssues passes one shared error stack
 * through IsValid, which runs ValidateAddressList on each address field. That method calls IsEmail
 * at every level, adds the IsValidEmailRegexMs test from Medium upward and the IsValidEmailPh
 * pattern at High. Because the errors are kept on a stack, the log lists them newest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Globalization;

namespace FenbeNia
{
    public class EmailValidationHelper
    {
        /// <summary>
        /// Writes one log entry, and only when validation fails. The entry is built from the stack
        /// contents with empty strings and bare newlines dropped.
        /// </summary>
        static public void LogPotentialMailIssues(ValidationLevel level,MailMessage message)
        {
            try
            {
                Stack<string> errs = new Stack<string>();
                if (!IsValid(level,ref errs, message))
                {
                    var sb = new StringBuilder();
                    foreach (var line in errs)
                    {
                        if (!String.IsNullOrEmpty(line) ) //handle nulls and empty lines
                        {
                            if (line != Environment.NewLine) // get rid of excessive vertical spacings
                            {
                                sb.AppendLine(line);  
                            }
                        }
                    }
                    LogHelper.LogEventTo4Net(sb.ToString());
                }
            }
            catch
            {
                // if validation code fails, don't break the main script,  validation is meant to do positive checks only.
                //swallow any exception
            }
        }

        /// <summary>
        /// Only the To list must be non-empty; CC, BCC, the reply-to list, From, Sender and ReplyTo
        /// may be absent. Every field is checked even after one fails, so all problems are
        /// collected in a single run.
        /// </summary>
        protected static bool IsValid(ValidationLevel level,ref Stack<string> errs, MailMessage message)
        {
            bool isValid = true;
            if (errs == null)
            {
                errs = new Stack<string>();
            }

            if (!ValidateAddressList(level,ref errs, false, message.To, "Recipient address test"))
            {
                isValid = false;
            }
            if (!ValidateAddressList(level,ref errs, true, message.CC, "Recipient CC test"))
            {
                isValid = false;
            }
            if (!ValidateAddressList(level,ref errs, true, message.Bcc, "Recipient BCC test"))
            {
                isValid = false;
            }
            if (!ValidateAddressList(level,ref errs, true, message.ReplyToList, "ReplyToList test"))
            {
                isValid = false;
            }
            if (message.From != null && message.From.Address != null && message.From.Address.Any())
            {
                var mac = new MailAddressCollection();
                mac.Add(message.From);
                if (!ValidateAddressList(level,ref errs, true, mac, "From test"))
                {
                    isValid = false;
                }
            }
            if (message.Sender != null && message.Sender.Address != null && message.Sender.Address.Any())
            {
                var mac = new MailAddressCollection();
                mac.Add(message.Sender);
                if (!ValidateAddressList(level,ref errs, true, mac, "Sender test"))
                {
                    isValid = false;
                }
            }
            try
            {
                if (message.ReplyTo != null && message.ReplyTo.Address != null && message.ReplyTo.Address.Any())
                {
                    var mac = new MailAddressCollection();
                    mac.Add(message.ReplyTo);
                    if (!ValidateAddressList(level,ref errs, true, mac, "Reply to test"))
                    {
                        isValid = false;
                    }
                }
            }
            catch
            {
                // if message.ReplyTo is not set, an exception is thrown and will be relayed here. Simply ignore it.
            }
            return isValid;
        }

        /// <summary>
        /// Returns true at once for a null or empty collection when empty is allowed. Otherwise
        /// each address is tested, and the result is false if any validator rejects any address. An
        /// empty address counts as a failure only when empties are not allowed.
        /// </summary>
        protected static bool ValidateAddressList(ValidationLevel level,ref Stack<string> errs, bool emptyAllowed, MailAddressCollection col, string description)
        {
            bool isValid = true;
            if (emptyAllowed)
            {
                if (col == null)
                {
                    return isValid;
                }

                if (col.Count() < 1)
                {
                    return isValid;
                }
            }
            foreach (var maItem in col)
            {
                if (string.IsNullOrEmpty(maItem.Address))
                {
                    if (!emptyAllowed)
                    {
                        isValid = false;
                        errs.Push("Empty address");
                    }
                }
                else
                {
                    var tempOk = IsEmail(maItem.Address, ref errs);
                    if (!tempOk) isValid = false;

                    if (level >= ValidationLevel.Medium)
                    {
                        tempOk = IsValidEmailRegexMs(maItem.Address, ref errs);
                        if (!tempOk) isValid = false;
                    }

                    if (level >= ValidationLevel.High)
                    {
                        tempOk = IsValidEmailPh(maItem.Address, ref errs);
                        if (!tempOk) isValid = false;
                    }
                }
            }
            return isValid;
        }

        /// <summary>
        /// The order of these values matters, because the checks compare levels with &gt;=; High
        /// therefore also runs the Medium test.
        /// </summary>
        public enum ValidationLevel
        {
            Low,
            Medium,
            High
        }

        /// <summary>
        /// Internal routine
        /// </summary>
        /// <param name="strIn"></param>
        /// <param name="errs"></param>
        /// <returns></returns>
        protected static bool IsEmail(string strIn, ref Stack<string> errs)
        {
            // Pushes each detail line from IsEmailHelper followed by an empty string; the empty
            // entries are dropped again when the log text is built.
            IsEmailHelper ieh = new IsEmailHelper();
            var ok = ieh.IsEmailValid(strIn);
            if (!ok)
            {
                if (ieh.ResultInfo != null && ieh.ResultInfo.Count > 0)
                {
                    foreach (var line in ieh.ResultInfo)
                    {
                        errs.Push(line);
                        errs.Push("");
                    }
                }
            }
            return ok;
        }

        protected static bool IsValidEmailPh(string strIn, ref Stack<string> errs)
        {
            // Return true if strIn is in valid email format.
            try
            {
                String emailPattern =
                      "^(?!\\.)(\"([^\"\\r\\\\]|\\\\[\"\\r\\\\])*\"" +
                      "|([-a-z0-9!#$%&'*+/=?^_`{|}~]|(?<!\\.)\\.)*)(?<!\\.)" +
                      "@[a-z0-9][\\w\\.-]*[a-z0-9]\\.[a-z][a-z\\.]*[a-z]$";

                Regex re = new Regex(emailPattern, RegexOptions.IgnoreCase);
                bool ok = re.IsMatch(strIn);
                if (!ok)
                {
                    errs.Push(strIn + " error noted by email pattern rule");
                }
                return ok;
            }
            catch (Exception e)
            {
                errs.Push(e.Message + " unexpected error in  email pattern rule tests");
                return false;
            }
        }

        /// <summary>
        /// Converts the domain to its ASCII form first, so a Unicode domain is tested in punycode.
        /// The pattern accepts a quoted local part, or one that starts and ends with a letter or
        /// digit. The domain must be either a bracketed IPv4 literal or dotted labels whose final
        /// label is 2 to 24 characters long.
        /// </summary>
        protected static bool IsValidEmailRegexMs(string strIn, ref Stack<string> errs)
        {
            var origString = strIn;
            if (String.IsNullOrEmpty(strIn))
            {
                errs.Push("empty email address");
                return false;
            }

            try
            {
                // Use IdnMapping class to convert Unicode domain names. 
                strIn = Regex.Replace(strIn, @"(@)(.+)$", DomainMapper);
            }
            catch (Exception e)
            {
                errs.Push(origString + " ");
                errs.Push(e.Message + " Unicode domain name mapping issue noted by Microsoft email pattern test");
                return false;
            }
            bool ok= Regex.IsMatch(strIn,
                "^(?(\")(\".+?(?<!\\\\)\"@)|(([0-9a-z]((\\.(?!\\.))|[-!#\\$%&'\\*\\+/=\\?\\^`\\{\\}\\|~\\w])*)(?<=[0-9a-z])@))" +
                @"(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9][\-a-z0-9]{0,22}[a-z0-9]))$",
                RegexOptions.IgnoreCase);
            if (!ok)
            {
                // The address is pushed first, so when the stack is read the message line comes
                // before the address.
                errs.Push(origString + " ");
                errs.Push("issue noted by Microsoft email pattern test");
            }

            return ok;

        }

        /// <summary>
        /// Group 1 is the "@" and group 2 is the rest of the address, so only the domain is
        /// converted. For example, "bücher.example" becomes "xn--bcher-kva.example". An
        /// ArgumentException from IdnMapping is passed up to the caller.
        /// </summary>
        protected static string DomainMapper(Match match)
        {
            // IdnMapping class with default property values.
            IdnMapping idn = new IdnMapping();

            string domainName = match.Groups[2].Value;
            try
            {
                domainName = idn.GetAscii(domainName);
            }
            catch (ArgumentException)
            {
                throw;
            }
            return match.Groups[1].Value + domainName;
        }
    }
}
