/*
 * Stores, reads and maintains customer payment-card records through the LINQ to SQL context passed
 * into every method. Card name, number, dates and type are encrypted with RijndaelHelper on write
 * and decrypted when building the CreditCardOut view objects. Writes branch on
 * PaymentHelper.UseTokenSystem, and in token mode only the cardholder name, a fixed type and the
 * last four digits are kept. Reads mask all but the last four digits of the number and attach the
 * latest transaction and payment totals. Maintenance methods soft-delete cards, clear tokens, flag
 * cards past their MMYY end dates and supply default billing addresses from accounts or orders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Text.RegularExpressions;
using FenbeNia.Encryption;

namespace FenbeNia.Finance.Payment
{
    /// <summary>
    /// Every method is static and works only on the data context it is given, so callers own the
    /// context's lifetime and when changes are committed.
    /// </summary>
    public class CreditCardHelper
    {
        //update or insert a credit card
        public static int? CreateUpdateCreditCard(int? id, int accountId, bool active, string nameOnCard, string startDate, string endDate,
            string issueNo, string cardNumber, string creditCardType, string line1, string line2, string line3, string city, string country,
            string postcode, string telephone, string email, string user, ZalroniaDataContext dc)
        {
            // With an id, the existing row is loaded and changed in place. Without one, a new row
            // is built with the creation stamp and user, and it is queued for insert only at the
            // end, after every field is set.
            CreditCard card;

            //if an id exists use it
            if (id.HasValue)
                card = dc.CreditCards.FirstOrDefault(a => a.Id == id);
            else
                card = new CreditCard { Created = DateTime.Now, CreatedBy = user };

            // Audit fields are set on both paths, so a newly created card also gets modified
            // stamps in the same call.
            card.LastModfiedBy = user;
            card.LastModified = DateTime.Now;

            // Outside token mode every card detail is kept, with name, dates and type encrypted.
            if (!PaymentHelper.UseTokenSystem(accountId, dc))
            {
                // The name is upper-cased before encryption, so the decrypted Name returned by the
                // read methods is upper case.
                card.Name = RijndaelHelper.Encrypt(nameOnCard.ToUpper());

                card.StartDate = RijndaelHelper.Encrypt(startDate);
                card.EndDate = RijndaelHelper.Encrypt(endDate);

                // The issue number is stored as given and unencrypted, unlike the other card
                // details.
                card.IssueNumber = issueNo;

                card.CreditCardType = RijndaelHelper.Encrypt(creditCardType);

                //card number must be encrypted on creation
                if (!id.HasValue)
                {
                    // The number is written only when creating, so an update never replaces the
                    // stored number even if a different cardNumber is passed.
                    card.CreditCardNumber = RijndaelHelper.Encrypt(cardNumber);
                }
            }
            else
            {
                // In token mode the start date, end date and issue number are not touched, so a
                // new token card leaves them unset and an update keeps whatever they held.
                card.Name = RijndaelHelper.Encrypt(nameOnCard.ToUpper());
                // The type is stored as the literal TOKEN, encrypted the same way real type names
                // are.
                card.CreditCardType = RijndaelHelper.Encrypt("TOKEN");

                //card number must be encrypted on creation
                if (!id.HasValue)
                {
                    // Only the last four digits are kept, so 123456789 is stored encrypted as
                    // 6789; later masking leaves a four-character value unchanged.
                    card.CreditCardNumber = RijndaelHelper.Encrypt(FormatCardNumberLastFour(cardNumber));
                }
            }

            card.AccountId = accountId;
            card.Active = active;

            // Address parts are upper-cased and null becomes an empty string. Phone and email
            // below keep their case but also map null to empty.
            card.Line1 = line1 != null ? line1.ToUpper() : "";
            card.Line2 = line2 != null ? line2.ToUpper() : "";
            card.Line3 = line3 != null ? line3.ToUpper() : "";
            card.City = city != null ? city.ToUpper() : "";
            card.Country =  country != null ? country.ToUpper() : "";
            card.Postcode = postcode != null ? postcode.ToUpper() : "";
            card.Phone = telephone != null ? telephone : "";
            card.Email = email != null ? email : "";

            // Only new cards are queued for insert; an existing card is already tracked by the
            // context, so SubmitChanges alone saves its edits.
            if (!id.HasValue)
                dc.CreditCards.InsertOnSubmit(card);

            dc.SubmitChanges();
            
            // The id is read after the submit, once the row has been written.
            return card.Id;
        }

        /// <summary>
        /// This is a soft delete: the row stays, flagged deleted and inactive, which keeps it out
        /// of GetCreditCards and GetCreditCardsUpToDateString. It returns the card's token, which
        /// may be null, or an empty string when no card has that id.
        /// </summary>
        public static string DeleteCard(int id, string user, ZalroniaDataContext dc)
        {
            var card = dc.CreditCards.FirstOrDefault(a => a.Id == id);
            if (card != null)
            {
                card.Deleted = true;
                card.Active = false;
                card.LastModified = DateTime.Now;
                card.LastModfiedBy = user;
                dc.SubmitChanges();

                return card.Token;
            }
            return "";

        }

        /// <summary>
        /// Clears only the token; the card stays active and keeps its other details. An unknown id
        /// changes nothing and submits nothing.
        /// </summary>
        public static void RemoveTokenFromCard(int id, string user, ZalroniaDataContext dc)
        {
            var card = dc.CreditCards.FirstOrDefault(a => a.Id == id);
            if (card != null)
            {
                card.Token = null;
                card.LastModified = DateTime.Now;
                card.LastModfiedBy = user;
                dc.SubmitChanges();

            }

        }


        /// <summary>
        /// Prefills billing fields from the account's address, mapping Town to City and County to
        /// Country. It returns an empty CreditCardOut if the account or its address is missing, and
        /// phone and email are never set here.
        /// </summary>
        public static CreditCardOut GetDefaultCardValuesForAccount(int accountId, ZalroniaDataContext dc)
        {
            var creditCardOut = new CreditCardOut();
            var accountOut = AccountHelper.GetAccountFromAccountId(accountId, dc);
            
            if (accountOut != null)
            {
                if (accountOut.Address != null)
                {
                    creditCardOut.Line1 = accountOut.Address.Line1;
                    creditCardOut.Line2 = accountOut.Address.Line2;
                    creditCardOut.Line3 = accountOut.Address.Line3;
                    creditCardOut.City = accountOut.Address.Town;
                    creditCardOut.Country = accountOut.Address.County;
                    creditCardOut.Postcode = accountOut.Address.Postcode;
                }
            }
            return creditCardOut;
        }

        /// <summary>
        /// orderType picks the source. "skip" and "material" copy the delivery address and the
        /// orderer's contact details from the order, while "account" and any other value, including
        /// null, use the account address as the other overload does.
        /// </summary>
        public static CreditCardOut GetDefaultCardValuesForAccount(int accountId, int? orderId, string orderType, ZalroniaDataContext dc)
        {
            var creditCardOut = new CreditCardOut();
            Account accountOut   = new Account();
            SkipOrder skipOrder      = new SkipOrder();
            MaterialOrder materialOrder = new MaterialOrder();
            switch (orderType)
            {
                case "skip":
                    // A null orderId skips the lookup and leaves every field empty; accountId is
                    // not used in this branch.
                    skipOrder = orderId != null ? SkipOrderHelper.GetOrderFromId((int)orderId, dc) : null;
                    if (skipOrder != null)
                    {
                        // Only non-null order fields are copied. The fourth delivery line becomes
                        // City, and Country is never set from an order.
                        if (skipOrder.DeliveryAddressLine1 != null)
                            creditCardOut.Line1 = skipOrder.DeliveryAddressLine1;
                        if (skipOrder.DeliveryAddressLine2 != null)
                            creditCardOut.Line2 = skipOrder.DeliveryAddressLine2;
                        if (skipOrder.DeliveryAddressLine3 != null)
                            creditCardOut.Line3 = skipOrder.DeliveryAddressLine3;
                        if (skipOrder.DeliveryAddressLine4 != null)
                            creditCardOut.City = skipOrder.DeliveryAddressLine4;
                        if (skipOrder.DeliveryAddressPostcode != null)
                            creditCardOut.Postcode = skipOrder.DeliveryAddressPostcode;
                        if (skipOrder.OrderedByEmail != null)
                            creditCardOut.Email = skipOrder.OrderedByEmail;
                        if (skipOrder.OrderedByTel != null)
                            creditCardOut.Phone = skipOrder.OrderedByTel;
                    }
                    break;
                case "material":
                    // Same mapping as the skip case, read from a material order instead.
                    materialOrder = orderId != null ? MaterialOrderHelper.GetOrderFromId((int)orderId, dc) : null;
                    if (materialOrder != null)
                    {
                        if (materialOrder.DeliveryAddressLine1 != null)
                            creditCardOut.Line1 = materialOrder.DeliveryAddressLine1;
                        if (materialOrder.DeliveryAddressLine2 != null)
                            creditCardOut.Line2 = materialOrder.DeliveryAddressLine2;
                        if (materialOrder.DeliveryAddressLine3 != null)
                            creditCardOut.Line3 = materialOrder.DeliveryAddressLine3;
                        if (materialOrder.DeliveryAddressLine4 != null)
                            creditCardOut.City = materialOrder.DeliveryAddressLine4;
                        if (materialOrder.DeliveryAddressPostcode != null)
                            creditCardOut.Postcode = materialOrder.DeliveryAddressPostcode;
                        if (materialOrder.OrderedByEmail != null)
                            creditCardOut.Email = materialOrder.OrderedByEmail;
                        if (materialOrder.OrderedByTel != null)
                            creditCardOut.Phone = materialOrder.OrderedByTel;
                    }
                    break;
                case "account":
                    accountOut = AccountHelper.GetAccountFromAccountId(accountId, dc);
                    if (accountOut != null)
                    {
                        if (accountOut.Address != null)
                        {
                            creditCardOut.Line1 = accountOut.Address.Line1;
                            creditCardOut.Line2 = accountOut.Address.Line2;
                            creditCardOut.Line3 = accountOut.Address.Line3;
                            creditCardOut.City = accountOut.Address.Town;
                            creditCardOut.Country = accountOut.Address.County;
                            creditCardOut.Postcode = accountOut.Address.Postcode;
                        }
                    }
                    break;
                default:
                    // Any unrecognised orderType gets the same account-address result as
                    // "account".
                    accountOut = AccountHelper.GetAccountFromAccountId(accountId, dc);
                    if (accountOut != null)
                    {
                        if (accountOut.Address != null)
                        {
                            creditCardOut.Line1 = accountOut.Address.Line1;
                            creditCardOut.Line2 = accountOut.Address.Line2;
                            creditCardOut.Line3 = accountOut.Address.Line3;
                            creditCardOut.City = accountOut.Address.Town;
                            creditCardOut.Country = accountOut.Address.County;
                            creditCardOut.Postcode = accountOut.Address.Postcode;
                        }
                    }
                    break;
            }
            return creditCardOut;
        }


        /// <summary>
        /// Returns the single card with this id, or null if there is none. Every encrypted field is
        /// decrypted and the number is masked.
        /// </summary>
        public static CreditCardOut GetCreditCard(int id, ZalroniaDataContext dc)
        {
            return (from a in dc.CreditCards
                    select
                        new
                        {
                            // Each card is paired with its newest transaction by Created,
                            // projected to date, payment value and success flag; the pair holds
                            // null when the card has no transactions.
                            a,
                            LastPayment = (from t in a.CreditCardTransactions.OrderByDescending(t => t.Created)
                                           select new CreditCardOut_LastPayment
                                           {
                                               Created = t.Created,
                                               Value = t.Payment.Value,
                                               Succeeded = t.Success
                                           }).FirstOrDefault()
                        }
                    ).Where(h => h.a.Id == id
                    ).Select(a => new CreditCardOut
                    {
                        Id = a.a.Id,
                        Active = a.a.Active,
                        Name = RijndaelHelper.Decrypt(a.a.Name),
                        Number = FormatCardNumber(RijndaelHelper.Decrypt(a.a.CreditCardNumber)),
                        StartDate = RijndaelHelper.Decrypt(a.a.StartDate),
                        EndDate = RijndaelHelper.Decrypt(a.a.EndDate),
                        IssueNo = a.a.IssueNumber,
                        Type = RijndaelHelper.Decrypt(a.a.CreditCardType),
                        _lastModified = a.a.LastModified,
                        LastModfiedBy = a.a.LastModfiedBy,
                        AccountId = a.a.AccountId,
                        TotalPayments = TranslateTotalPayments(a.a.CreditCardTransactions.ToList()),
                        Line1 = a.a.Line1,
                        Line2 = a.a.Line2,
                        Line3 = a.a.Line3,
                        City = a.a.City,
                        Country = a.a.Country,
                        Postcode = a.a.Postcode,
                        HasToken = a.a.Token != null && a.a.Token != string.Empty ? true : false,
                        Phone = a.a.Phone,
                        Email = a.a.Email,
                        LastPaymentObj = a.LastPayment,
                        Token = a.a.Token
                    }).FirstOrDefault();
        }

        /// <summary>
        /// Each column is compared with the arguments exactly as stored, so name, number, dates and
        /// type must be passed in the same encrypted form CreateUpdateCreditCard wrote them.
        /// </summary>
        public static int? GetCreditCardId(string type, string nameOnCard, string number, string start, string end, int accountId, ZalroniaDataContext dc)
        {
            return dc.CreditCards.Where(a => a.Name == nameOnCard && a.CreditCardNumber == number && a.StartDate == start && a.EndDate == end && a.CreditCardType == type && a.AccountId == accountId).Select(a => a.Id).FirstOrDefault();
        }

        public static IEnumerable<CreditCardOut> GetCreditCardsUpToDateString(string upToDateString, ZalroniaDataContext dc)
        {
            //date given will be midnight last in date sent to TSYS
            DateTime tmp = DateTime.MinValue;
            // An unparsable string returns null rather than an empty list, so callers must check
            // for null.
            bool success = DateTime.TryParse(upToDateString, out tmp);

            if (!success) return null;

            // Adding a day makes the cutoff the midnight that ends the given day. For input day D,
            // Created must be before the start of D+1, so cards created at any time on D are
            // included.
            DateTime upToDatePlusOne = tmp.AddDays(1);
            // Only cards that are not deleted and hold a non-empty token qualify; inactive and
            // expired-flagged cards are still included.
            var cards = dc.CreditCards.Where(c => c.Created.HasValue && c.Created < upToDatePlusOne && c.Deleted == false && c.Token != null && c.Token != string.Empty);

            var r = from o in cards
                    select new CreditCardOut
                    {
                        // Created here is text: the short creation date in the current culture, a
                        // space, then the creator's name.
                        Id = o.Id,
                        AccountId = o.AccountId,
                        Active = o.Active,
                        Number = FormatCardNumber(RijndaelHelper.Decrypt(o.CreditCardNumber)),
                        Type = RijndaelHelper.Decrypt(o.CreditCardType),
                        StartDate = RijndaelHelper.Decrypt(o.StartDate),
                        EndDate = RijndaelHelper.Decrypt(o.EndDate),
                        Name = RijndaelHelper.Decrypt(o.Name),
                        IssueNo = o.IssueNumber,
                        Created = string.Format("{0} {1}", o.Created.Value.ToShortDateString(), o.CreatedBy),
                        _lastModified = o.LastModified,
                        LastModfiedBy = o.LastModfiedBy,
                        Line1 = o.Line1,
                        Line2 = o.Line2,
                        Line3 = o.Line3,
                        City = o.City,
                        Country = o.Country,
                        Postcode = o.Postcode,
                        Token = o.Token,
                        Phone = o.Phone,
                        Email = o.Email
                    };

            // ToList runs the query and decryption now, so the returned list no longer needs the
            // data context.
            var lst = r.ToList();

            return lst;
        }

        /// <summary>
        /// Convenience overload that uses no search text and passes false for popUpMode.
        /// </summary>
        public static IEnumerable<CreditCardOut> GetCreditCards(int accountId, bool? active, FilterOptionType includeExpired, ZalroniaDataContext dc)
        {
            return GetCreditCards(accountId, "", active, false, includeExpired, dc);
        }


        public static IEnumerable<CreditCardOut> GetCreditCards(int accountId, string search, bool? active, bool popUpMode, FilterOptionType includeExpired, ZalroniaDataContext dc)
        {
            // For includeExpired, NoExcludeExpired keeps only cards not flagged expired,
            // YesExclude keeps only flagged ones, and any other value keeps both. Deleted cards
            // and other accounts' cards are always dropped.
            var c = dc.CreditCards.Where(a => a.Deleted == false && (includeExpired == FilterOptionType.NoExcludeExpired ? a.Expired == false : includeExpired == FilterOptionType.YesExclude ? a.Expired == true  :  true)
                && a.AccountId == accountId);

            // A null active keeps both active and inactive cards.
            if (active.HasValue)
            {
                c = c.Where(a => a.Active == active);
            }

            if (!string.IsNullOrEmpty(search))
            {
                // The search text is lower-cased once so the name match ignores case.
                search = search.ToLower();

                //do some searching
                var cq = c.Where(a => a.Name != null || a.CreditCardNumber != null).Select(a => new { Id = a.Id, Name = a.Name, Number = a.CreditCardNumber }).ToList();
                // Names and numbers are encrypted, so they cannot be matched in SQL; the candidate
                // rows are loaded, decrypted and masked in memory first. The number is matched
                // after masking, so only its last four digits can hit: searching "6789" finds
                // *****6789.
                var cq2 = cq.Select(b => new { Id = b.Id, Name = RijndaelHelper.Decrypt(b.Name), Number = RijndaelHelper.Decrypt(b.Number) }).
                    Select(b => new { Id = b.Id, Name = b.Name, Number = FormatCardNumber(b.Number) }).
                    Where(a => (a.Name != null && a.Name.ToLower().Contains(search)) || (a.Number != null && a.Number.Contains(search)));

                // The ids of matching cards then restrict the full query below.
                var searchIds = cq2.Select(a => a.Id);

                // Uses the same newest-transaction pairing as GetCreditCard. PaymentCount counts
                // only transactions not flagged deleted.
                var v = (from a in c
                         select
                             new
                             {
                                 a,
                                 LastPayment = (from t in a.CreditCardTransactions.OrderByDescending(t => t.Created)
                                                select new CreditCardOut_LastPayment
                                                {
                                                    Created = t.Created,
                                                    Value = t.Payment.Value,
                                                    Succeeded = t.Success
                                                }).FirstOrDefault()
                             }
                    ).Where(h => searchIds.Contains(h.a.Id)).Select(a => new CreditCardOut
                    {
                        Id = a.a.Id,
                        Active = a.a.Active,
                        Name = RijndaelHelper.Decrypt(a.a.Name),
                        Number = FormatCardNumber(RijndaelHelper.Decrypt(a.a.CreditCardNumber)),
                        NumberUnFormatted = RijndaelHelper.Decrypt(a.a.CreditCardNumber),
                        StartDate = RijndaelHelper.Decrypt(a.a.StartDate),
                        EndDate = RijndaelHelper.Decrypt(a.a.EndDate),
                        IssueNo = a.a.IssueNumber,
                        Type = RijndaelHelper.Decrypt(a.a.CreditCardType),
                        PaymentCount = a.a.CreditCardTransactions.Count(b => b.Deleted == false),
                        AccountId = a.a.AccountId,
                        LastPaymentObj = a.LastPayment
                    }).ToList();

                // The search branch returns an in-memory list, already run against the database.
                return v.Where(x => x.EndDateExpired == false);
            }
            else
            {
                // Without search text the same projection is built on the filtered query, with no
                // id restriction.
                var cq2 = (from a in c
                           select
                               new
                               {
                                   a,
                                   LastPayment = (from t in a.CreditCardTransactions.OrderByDescending(t => t.Created)
                                                  select new CreditCardOut_LastPayment
                                                  {
                                                      Created = t.Created,
                                                      Value = t.Payment.Value,
                                                      Succeeded = t.Success
                                                  }).FirstOrDefault()
                               });


                var v = cq2.Select(a => new CreditCardOut
                {
                    Id = a.a.Id,
                    Active = a.a.Active,
                    Name = RijndaelHelper.Decrypt(a.a.Name),
                    Number = FormatCardNumber( RijndaelHelper.Decrypt(a.a.CreditCardNumber)),
                    NumberUnFormatted = RijndaelHelper.Decrypt(a.a.CreditCardNumber),
                    StartDate = RijndaelHelper.Decrypt(a.a.StartDate),
                    EndDate = RijndaelHelper.Decrypt(a.a.EndDate),
                    IssueNo = a.a.IssueNumber,
                    Type = RijndaelHelper.Decrypt(a.a.CreditCardType),
                    PaymentCount = a.a.CreditCardTransactions.Count(b => b.Deleted == false),
                    AccountId = a.a.AccountId,
                    LastPaymentObj = a.LastPayment

                });

                // Returned unexecuted: the query, decryption and masking run when the caller
                // enumerates it, so the data context must still be open then.
                return v;
            }
        }



        /// <summary>
        /// Builds text of the transaction's creation time, a space and the payment value as
        /// currency in the current culture. A null transaction gives an empty string.
        /// </summary>
        private static string TranslateLastPayment(CreditCardTransaction trans)
        {
            if (trans != null)
            {
                return trans.Created.ToString() + " " + string.Format("{0:C}", trans.Payment.Value);
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Sums every transaction's Payment.Value starting from zero, so 10.00 and 5.50 give 15.50
        /// formatted as currency and an empty list gives zero. The total is nullable, so one null
        /// value keeps it null for the rest of the loop and the formatted result is an empty
        /// string. A null list also gives an empty string.
        /// </summary>
        private static string TranslateTotalPayments(List<CreditCardTransaction> trans)
        {
            if (trans != null)
            {
                decimal? total = default(decimal);

                foreach (var t in trans)
                {
                    total += t.Payment.Value;
                }

                return string.Format("{0:C}", total);
            }
            else
            {
                return "";
            }
        }



        /// <summary>
        /// Replaces all but the last four characters with asterisks, keeping the length: 123456789
        /// becomes *****6789. Null, empty or strings of four or fewer characters come back
        /// unchanged, so token-mode numbers holding only four digits show as stored.
        /// </summary>
        public static string FormatCardNumber(string cardNumber)
        {
            if (!string.IsNullOrEmpty(cardNumber) && cardNumber.Length > 4)
            {
                int asteriskLength = cardNumber.Length - 4;
                StringBuilder formattedCardNumber = new StringBuilder();
                for (int i = 0; i < asteriskLength; i++)
                {
                    formattedCardNumber.Append("*");
                }

                return formattedCardNumber.ToString() + cardNumber.Substring(asteriskLength);
            }
            else
            {
                return cardNumber;
            }
        }

        /// <summary>
        /// Keeps only the last four characters, so 123456789 gives 6789. Null, empty or input of
        /// four or fewer characters is returned as is.
        /// </summary>
        public static string FormatCardNumberLastFour(string cardNumber)
        {
            if (!string.IsNullOrEmpty(cardNumber) && cardNumber.Length > 4)
            {
                int asteriskLength = cardNumber.Length - 4;
                return cardNumber.Substring(asteriskLength);
            }
            else
            {
                return cardNumber;
            }
        }

        //Mark all cards as expired if the end date has passed
        public static void MarkExpiredCards(string user, ZalroniaDataContext dc)
        {
            // Only cards not yet deleted or flagged expired are checked, so a card flagged once is
            // not revisited on later runs.
            var cards = dc.CreditCards.Where(a => a.Deleted == false && a.Expired == false);

            foreach (var c in cards)
            {
                // Any failure on a card, such as a decrypt error or non-numeric month or year, is
                // swallowed; that card is left unflagged and the loop moves on.
                try
                {
                    string endDate = RijndaelHelper.Decrypt(c.EndDate);

                    // An end date made only of letters is flagged expired at once.
                    bool m = Regex.IsMatch(endDate, "^[a-zA-Z]+$");

                    if (m == true)                    
                    {
                        c.Expired = true;
                        c.LastModified = DateTime.Now;
                        // The modifier is the fixed prefix joined directly to the user name, with
                        // no separator.
                        c.LastModfiedBy = "Expired Process" + user;
                        // Each change is submitted straight away, so cards flagged before a later
                        // failure stay saved.
                        dc.SubmitChanges();
                    }
                    else if (!string.IsNullOrEmpty(endDate) && endDate.Length == 4 )
                    {

                        // The end date is read as MMYY; any length other than four leaves the card
                        // untouched.
                        int month = Convert.ToInt32(endDate.Substring(0, 2));
                        int year = Convert.ToInt32(endDate.Substring(2));

                        // Stepping to the first of the following month and subtracting a day gives
                        // the month's last day. For 1225, month becomes 1 and year 26, so the
                        // result is the last day of month 12 of year 25.
                        if (month == 12)
                        {
                            month = 1;
                            ++year;
                        }
                        else
                        {
                            ++month;
                        }

                        // The two-digit year is prefixed with 20 to form a four-digit year.
                        DateTime expiryDate = Convert.ToDateTime(string.Format("20{0}-{1}-01 23:23:23", year, month)).AddDays(-1);
                        // Because the last day is compared with today's midnight, a card is
                        // flagged only from the day after its last valid day.
                        if (expiryDate < DateTime.Today)
                        {
                            c.Expired = true;
                            c.LastModified = DateTime.Now;
                            c.LastModfiedBy = "Expired Process" + user;
                            dc.SubmitChanges();
                        }
                    }

                }
                catch
                {
                }

            }
        }

        public static List<string> GetCreditCardTypes(string user, ZalroniaDataContext dc)
        {
            // Returns the names of active card types, sorted by name. Unlike the key-value version
            // below, deleted types are not filtered out.
            return dc.CreditCardTypes.Where(a => a.Active == true).OrderBy(a => a.Name).Select(a => a.Name).ToList();
        }

        public static List<KeyValuePair<string, string>> GetCreditCardTypesKV(string user, ZalroniaDataContext dc)
        {
            // The key is the type's code and the value its display name. AsEnumerable moves to
            // memory before the pairs are created, so only code and name are fetched from the
            // database.
            List<KeyValuePair<string, string>> cardTypes = dc.CreditCardTypes.Where(a => a.Active && !a.Deleted).OrderBy(a => a.Name).Select(a => new { Code = a.Code, Name = a.Name }).AsEnumerable().Select(item => new KeyValuePair<string, string>(item.Code, item.Name)).ToList();
            return cardTypes;
        }


        /// <summary>
        /// Returns true if passed end date string rolls over to target date.
        /// </summary>
        /// <param name="endDate"></param>
        /// <param name="targetDate"></param>
        /// <returns></returns>
        public static bool IsEndDateLessThanDate(string endDate, DateTime targetDate)
        {
            // Two input shapes are accepted. A value longer than five characters is taken as an
            // encrypted stored value and decrypted, and a value of exactly five characters is
            // taken as MM/YY. Anything else, including a plain four-character MMYY, returns false.
            if (string.IsNullOrEmpty(endDate)) return false;
            
            if(endDate.Length > 5)
            {
                try
                {
                    // A decrypt failure returns false rather than throwing.
                    endDate = RijndaelHelper.Decrypt(endDate);
                }catch{ return false; }

                // The decrypted value must be exactly four characters, MMYY.
                if (endDate.Length != 4) return false;
            }
            else if (endDate.Length == 5)
            {
                // 05/24 becomes 0524; a five-character value without a slash stays five characters
                // and is rejected.
                endDate = endDate.Replace("/", "");
                if(endDate.Length != 4) return false;
            }
            else
            {
                return false;

            }

            // By here the length is four, since every other case has already returned.
            if (endDate.Length == 4)
            {
                int month = 0;
                int year = 0;
                

                try
                {
                    month = Convert.ToInt32(endDate.Substring(0, 2));
                    year = Convert.ToInt32(endDate.Substring(2));

                    // Same end-of-month rule as MarkExpiredCards: 0524 becomes the first of month
                    // 6 of year 24 minus one day, which is the last day of month 5 at 23:23:23.
                    if (month == 12)
                    {
                        month = 1;
                        ++year;
                    }
                    else
                    {
                        ++month;
                    }

                    DateTime expiryDate = Convert.ToDateTime(string.Format("20{0}-{1}-01 23:23:23", year, month)).AddDays(-1);
                    // Returns true only when that last-day time is strictly before targetDate. A
                    // non-numeric month or year makes Convert throw, which gives false.
                    if (expiryDate < targetDate)
                    {
                        return true;
                    }
                }
                catch
                {
                    return false;
                }

                return false;
            }
            else
            {
                return false;
            }

        }


        /// <summary>
        /// Flat view object filled by the read methods, and which properties are set depends on the
        /// method. Only GetCreditCards sets PaymentCount and NumberUnFormatted, and only
        /// GetCreditCard sets TotalPayments and HasToken.
        /// </summary>
        public class CreditCardOut
        {

            public int Id { get; set; }
            public bool Active { get; set; }
            public string Name { get; set; }
            /// <summary>
            /// Number holds the masked form and NumberUnFormatted the full decrypted number.
            /// </summary>
            public string Number { get; set; }
            public string NumberUnFormatted { get; set; } 
            public string StartDate { get; set; }
            public string EndDate { get; set; }

            
            public bool EndDateExpired
            {
                get
                {
                    return false;
                }
            }

            public string IssueNo { get; set; }
            public string Type { get; set; }
            public int PaymentCount { get; set; }
            public int? AccountId { get; set; }
            public string Created { get; set; }
            /// <summary>
            /// Raw modified timestamp, kept beside LastModfiedBy so LastModified can render both.
            /// </summary>
            public DateTime? _lastModified { get; set; }
            public string LastModfiedBy { get; set; }
            public CreditCardOut_LastPayment LastPaymentObj { get; set; }
            /// <summary>
            /// Joins the timestamp and the modifier with a space; it is empty when there is no
            /// timestamp.
            /// </summary>
            public string LastModified
            {
                get
                {
                    return _lastModified.HasValue ? _lastModified.Value.ToString() + " " + LastModfiedBy : "";
                }
            }

            /// <summary>
            /// Renders the latest transaction's date, its value as currency and Succeeded or
            /// Failed; it is empty when the card has no transactions.
            /// </summary>
            public string LastPayment {
                get {
                    if (LastPaymentObj != null)
                    {
                        return LastPaymentObj.Succeeded ? String.Format("{0} {1:C} (Succeeded)", LastPaymentObj.Created, LastPaymentObj.Value) : String.Format("{0} {1:C} (Failed)", LastPaymentObj.Created, LastPaymentObj.Value);
                    }

                    else return "";

                } 
            }
            public string TotalPayments { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }
            public string Line3 { get; set; }
            public string City { get; set; }
            public string Country { get; set; }
            public string Postcode { get; set; }
            public bool HasToken { get; set; }
            public string Phone { get; set; }
            public string Email { get; set; }
            public string Token { get; set; }

            public CreditCardOut()
            {
            }
        }

        /// <summary>
        /// Creation time, payment value and success flag of a card's newest transaction, as
        /// projected by the read queries.
        /// </summary>
        public class CreditCardOut_LastPayment
        {
            public DateTime? Created { get; set; }
            public decimal? Value { get; set; }
            public bool Succeeded { get; set; }

        }

    }

    
}
