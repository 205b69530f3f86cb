/*
 * Maps email rule types to stored rule ids and strings, and finds the active email rules of a type
 * for an account or an address. Only EmailRuleType.Unknown has a case, and it maps to id 0. Every
 * other type also yields 0 from GetRuleId, while CheckRules returns an empty list for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class EmailRuleHelper
    {
        public class EmailRuleMatch
        {
            public EmailRuleType Type { get; set; }
            public string To { get; set; }
            public string Bcc { get; set; }
        }

        public static int GetRuleId(EmailRuleType type)
        {
            switch (type)
            {
                case EmailRuleType.Unknown:
                    return 0;
            }

            return 0;
        }

        /// <summary>
        /// Compares each enum value's string form with the text exactly, including case; text with
        /// no match gives 0.
        /// </summary>
        public static int GetRuleId(string type)
        {
            var emailRuleTypes = Enum.GetValues(typeof(EmailRuleType)).Cast<EmailRuleType>().ToList<EmailRuleType>();

            foreach (var emailRuleType in emailRuleTypes)
            {
                if (emailRuleType.GetStringValue() == type)
                {
                    return GetRuleId(emailRuleType);
                }
            }

            return 0;
        }

        /// <summary>
        /// A null id gives "unknown", 0 gives the Unknown type's string value, and any other id
        /// gives an empty string.
        /// </summary>
        public static string GetRuleString(int? type)
        {
            if (!type.HasValue)
            {
                return "unknown";
            }


            switch (type)
            {
                case 0:
                    return EmailRuleType.Unknown.GetStringValue();
            }
            return "";
        }

        public static List<EmailRuleMatch> CheckRules(EmailRuleType type, int? accountId, int? addressId, ZalroniaDataContext dc)
        {
            var matches = new List<EmailRuleMatch>();
            switch (type)
            {
                case EmailRuleType.Unknown:
                    // Each id condition becomes true when its id is null, and the two conditions
                    // are joined by OR. With accountId 5 and no addressId, every active Unknown
                    // rule matches. With both ids given, a rule that matches either one is
                    // returned.
                    matches = dc.EmailRules.Where(a => a.Deleted == false && a.Active == true
                                && a.RuleId == GetRuleId(type)
                                && (
                                       (accountId != null ? a.AccountId == accountId : true)
                                       || (addressId != null ? a.AddressId == addressId : true)
                                   )
                                 ).Select(a => new EmailRuleMatch() { Type = type, To = a.Email, Bcc = a.Bcc }).ToList();
                    break;
            }

            return matches;
        }
    }
}
