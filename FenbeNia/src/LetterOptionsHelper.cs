/*
 * Copies letter settings between the LetterOptions object and the LetterOption database entity. It
 * also inserts, loads and soft-deletes those entities through the caller's data context. Create
 * and Get map the same thirteen properties in opposite directions, so a new setting must be added
 * to both mappings. Deletion only sets the Deleted flag, and every lookup here skips flagged rows.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class LetterOptionsHelper
    {
        public static int CreateLetterOptions(LetterOptions letterOptions, ZalroniaDataContext dc)
        {
            LetterOption newLetterOption = new LetterOption();
            newLetterOption.AccountsOnStop = letterOptions.AccountsOnStop;
            newLetterOption.AccountsOverCreditLimit = letterOptions.AccountsOverCreditLimit;
            // Some pairs have different names on each side, such as ActiveAcounts to
            // ActiveAccounts and OnlyRecieveEmailInvoices to OnlyREIContacts. Any rename must keep
            // these pairings.
            newLetterOption.ActiveAccounts = letterOptions.ActiveAcounts;
            newLetterOption.AddressType = letterOptions.AddressType;
            newLetterOption.CashAccounts = letterOptions.CashAccounts;
            newLetterOption.Live = letterOptions.Live;
            newLetterOption.MaterialMonths = letterOptions.MaterialMonths;
            newLetterOption.NonCashAccounts = letterOptions.NonCashAccounts;
            newLetterOption.OnlyREIContacts = letterOptions.OnlyRecieveEmailInvoices;
            newLetterOption.SitesWithNoOrders = letterOptions.SitesWithNoOrders;
            newLetterOption.SkipMonths = letterOptions.SkipMonths;
            newLetterOption.CompanyId = letterOptions.CompanyId;
            newLetterOption.BrokerAccounts = letterOptions.BrokerAccounts;

            dc.LetterOptions.InsertOnSubmit(newLetterOption);
            // SubmitChanges also commits any other pending changes tracked by the same context.
            dc.SubmitChanges();

            // Id is read only after SubmitChanges, so any value the database assigns on insert is
            // available.
            return newLetterOption.Id;
        }

        public static LetterOptions GetLetterOptionsFromId(int? letterOptionId, ZalroniaDataContext dc)
        {
            if (letterOptionId != null)
            {
                LetterOption option = GetLetterOptionFromId(letterOptionId, dc);

                if (option != null)
                {
                    LetterOptions letterOptions = new LetterOptions();
                    letterOptions.AccountsOnStop = option.AccountsOnStop;
                    letterOptions.AccountsOverCreditLimit = option.AccountsOverCreditLimit;
                    letterOptions.ActiveAcounts = option.ActiveAccounts;
                    letterOptions.AddressType = option.AddressType;
                    letterOptions.CashAccounts = option.CashAccounts;
                    letterOptions.Live = option.Live;
                    letterOptions.MaterialMonths = option.MaterialMonths;
                    letterOptions.NonCashAccounts = option.NonCashAccounts;
                    letterOptions.OnlyRecieveEmailInvoices = option.OnlyREIContacts;
                    letterOptions.SitesWithNoOrders = option.SitesWithNoOrders;
                    letterOptions.SkipMonths = option.SkipMonths;
                    letterOptions.CompanyId = option.CompanyId;
                    letterOptions.BrokerAccounts = option.BrokerAccounts;

                    return letterOptions;
                }
            }

            // A null id, a missing row and a deleted row all yield a default LetterOptions rather
            // than null, so callers cannot tell these cases apart.
            return new LetterOptions();
        }

        public static LetterOption GetLetterOptionFromId(int? Id, ZalroniaDataContext dc)
        {
            if (Id != null)
                return dc.LetterOptions.FirstOrDefault(a => a.Id == Id && !a.Deleted);
            else
                return null;
        }

        /// <summary>
        /// The int argument converts implicitly to the nullable Id parameter of the lookup. A
        /// deleted or unknown Id finds no row, so nothing is written.
        /// </summary>
        public static void DeleteLetterOption(int letterOptionId, ZalroniaDataContext dc)
        {
            LetterOption option = GetLetterOptionFromId(letterOptionId, dc);

            if (option != null)
            {
                // The row stays in the table and is only hidden from the lookups that filter on
                // Deleted.
                option.Deleted = true;
                dc.SubmitChanges();
            }
        }
    }
}
