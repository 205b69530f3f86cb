/*
 * Builds name/value exchange records for accounts, addresses, quotes, trade contracts and cash
 * sales responses, and queues each one for the website through SaveToQue. IntializeWebAccount
 * drives a first full sync of one web enabled account. It sends the account with its addresses and
 * contacts, then orders and jobs, then trade contracts. It then pages through recent transactions
 * and invoices, 100 at a time, over a look-back window in months. Several senders take an optional
 * preloaded entity so that a caller that already holds the row skips a second lookup, and all of
 * them work through the data context passed in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.External;
using FenbeNia.External;
using Zalronia.Core.External;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using LanbeZo;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {

        /// <summary>
        ///  Sends a web enabled account to the portal together with its addresses, contacts,
        ///  orders, jobs, trade contracts and its recent transactions and invoices.
        /// </summary>
        /// <param name="accountId">Id of the account, used when no account is passed in.</param>
        /// <param name="wscreatedby">User queuing the records.</param>
        /// <param name="dc">Main data context.</param>
        public static void IntializeWebAccount(int accountId, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, Account account = null)
        {
            // When an account is passed in, accountId is not used for the lookup, and every later
            // call uses account.Id instead.
            if(account == null)
                account = dc.Accounts.FirstOrDefault(a=>a.Id ==accountId);

            // A missing account, or one whose WebEnabled flag is false, queues nothing and returns
            // without any signal to the caller.
            if (account != null && account.WebEnabled)
            {
                // Passing true also queues the account's addresses and contacts, and this happens
                // before any orders, jobs or transactions are queued.
                SendAccount(account.Id,wscreatedby,true,dc,dcImage,account);

                // The setting is the look-back window in months and applies to orders, jobs,
                // transactions and invoices alike.
                string greaterThanString = SettingsHelper.LoadSetting("webportalinitialsynctimespan", dc);
                int greaterThan = 3;
                if (!String.IsNullOrEmpty(greaterThanString))
                {
                    // A value such as "6" widens the window to six months. An empty or missing
                    // setting keeps 3, and non-numeric text makes Convert.ToInt32 throw
                    // FormatException, which aborts the sync after the account has already been
                    // queued.
                    greaterThan = Convert.ToInt32(greaterThanString);
                }


                // The same month window is passed on. The two null arguments are forwarded as they
                // stand.
                SendOrdersAndJobs(account.Id, wscreatedby, greaterThan, null, null, dc,dcImage);
                SendTradeContractsAndItems(account.Id, wscreatedby, dc);

                // The query is deferred, so Count and each page below run as separate database
                // queries against this filter: not deleted, this account, and EventTimestamp
                // within the window.
                var results = dc.Transactions.Where(a => a.Deleted == false
                && a.AccountId == account.Id
                && a.EventTimestamp >= DateTime.Now.AddMonths(-greaterThan));
	                
                var itemsPerPage = 100;
                // itemCount is decimal, so the division is exact and the cast truncates it, while
                // the remainder check adds a page for any partial block.
                decimal itemCount = results.Count();
                // The page count is the ceiling of count over 100. For example, 250 rows give 2 +
                // 1 = 3 pages (0–99, 100–199, 200–249), and 0 rows give 0 pages, so the loop body
                // never runs.
                var pages = (int)(itemCount / itemsPerPage) + ((itemCount % itemsPerPage) != 0 ? 1 : 0);
                 
                for (int p = 0; p <= pages - 1; p++)
                {
                    // Each page is loaded with Skip and Take. Because the filter does not test
                    // WebEnabled, setting that flag below does not move rows between pages.
                    var trans = results.Skip(p * itemsPerPage).Take(itemsPerPage).ToList();
                    foreach (var t in trans)
                    {
                        // The flag is saved to the database before the transaction is queued, with
                        // one SubmitChanges per transaction rather than one per page.
                        t.WebEnabled = true;
                        dc.SubmitChanges();
                        // The loaded transaction is passed in so SendTransaction can skip its own
                        // lookup.
                        SendTransaction(t.Id, false, wscreatedby, dc, dcImage, t);

                    }
                }

                //invoices
                var results2 = dc.Invoices
                            .Where(a=>a.AccountId ==account.Id 
                                && a.InvoiceDate >= DateTime.Now.AddMonths(-greaterThan)
                                );

                // The invoice pass reuses the same page size and ceiling calculation. Unlike the
                // transaction query, this one has no Deleted condition.
                itemCount = results2.Count();
                pages = (int)(itemCount / itemsPerPage) + ((itemCount % itemsPerPage) != 0 ? 1 : 0);

                for (int p = 0; p <= pages - 1; p++)
                {
                    var invs = results2.Skip(p * itemsPerPage).Take(itemsPerPage).ToList();
                    foreach (var i in invs)
                    {
                        // The loaded invoice is handed over directly, so the invoice is not
                        // fetched a second time.
                        SendInvoice(i.Id, wscreatedby, dc, dcImage, i, false);
                    }
                }
            }

        }


        /// <summary>
        /// Queues every non-deleted trade contract of the account, and each contract is queued
        /// before its own items. The contract list is loaded with ToList before sending starts.
        /// </summary>
        public static void SendTradeContractsAndItems(long accountId, string wscreatedby, ZalroniaDataContext dc)
        {
            var tradeContracts = dc.TradeContracts.Where(a => a.Deleted == false
                  && a.AccountId == accountId).ToList();
            foreach (var tc in tradeContracts)
            {
                SendTradeContract(tc.Id, wscreatedby, dc,tc);

                // The item collection is copied with ToList before each item is sent, and items
                // are not filtered by any Deleted flag here.
                foreach (var item in tc.TradeContractItems.ToList())
                {
                    SendTradeContractItem(item.Id, wscreatedby, dc,item);
                }

            }


        }


            /// <summary>
            /// Queues the serialized cash sales part 1 response as one record. A null response is
            /// ignored, but Account and SkipOrder must be non-null or building the target throws.
            /// </summary>
            public static void SendCashSalesPart1Response(CashSalesPart1Response cashSalesPart1, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (cashSalesPart1 == null) return;
            // The header carries id 0, and the whole response object travels as a single
            // serialized string item instead of field-by-field values.
            ExchangeItem ei = CreateHeaderSection(0, "cashsalespart1response", DataType.Normal);

            ei.Items.Add(new ExchangeRecordItem()
            {
                Name = "cashsalespart1response",
                Value = SerializationHelper.ConvertClassToString(cashSalesPart1)
            });

            string targetId;

            // The target is "account|order" when the order has a Zalronia id, else the account
            // alone. For example, 12 and 345 give "12|345", and 12 with no order id gives "12".
            if (cashSalesPart1.SkipOrder.ZalroniaId.HasValue)
                targetId = $"{cashSalesPart1.Account.ZalroniaId}|{cashSalesPart1.SkipOrder.ZalroniaId.Value}";
            else
                targetId = $"{cashSalesPart1.Account.ZalroniaId}";

            // The target id built above becomes the queue entry's target on the website side.
            SaveToQue(TargetType.Website, ei, targetId, wscreatedby, dc);
        }

        /// <summary>
        /// Queues the serialized part 2 response. SkipJob must not be null, and its Zalronia id
        /// alone is the target.
        /// </summary>
        public static void SendCashSalesPart2Response(CashSalesPart2Response cashSalesPart2, string wscreatedby, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (cashSalesPart2 == null) return;
            ExchangeItem ei = CreateHeaderSection(0, "cashsalespart2response", DataType.Normal);

            ei.Items.Add(new ExchangeRecordItem()
            {
                Name = "cashsalespart2response",
                Value = SerializationHelper.ConvertClassToString(cashSalesPart2)
            });

            // The target is taken from the job's Zalronia id alone, with no account part, unlike
            // the part 1 response.
            string targetId = cashSalesPart2.SkipJob.ZalroniaId.ToString();


            SaveToQue(TargetType.Website, ei, targetId, wscreatedby, dc);
        }






            /// <summary>
            /// Builds the full account record, queues the portal logo image if there is one, queues
            /// the account, and then optionally queues its addresses and contacts. Booleans go out
            /// as "True" or "False", and most optional references go out as "" when absent.
            /// </summary>
            public static void SendAccount(int accountId, string wscreatedby, bool sendOutAssociatedAddress, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage,Account account =null)
        {

            if(account == null)
                account = dc.Accounts.Where(a => a.Id == accountId).FirstOrDefault();

            if (account != null)
            {
                ExchangeItem ei = CreateHeaderSection(account.Id, "account", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = account.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "accountNo", Value = account.AccountNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "accountName", Value = account.Name });
                ei.Items.Add(new ExchangeRecordItem() { Name = "live", Value = account.Active.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "onstop", Value = account.OnStop.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "primaryaddressno", Value = account.Address != null ? account.Address.AddressNo :"" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "cashsalesac", Value = account.CashSalesAc.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "internal", Value = Convert.ToString(account.Internal) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = account.Deleted.ToString() });
                // Unlike the other optional fields, invoicetermsid is left out of the record
                // entirely when there are no terms, rather than sent as an empty value.
                if(account.InvoiceTermsId != null)
                    ei.Items.Add(new ExchangeRecordItem() { Name = "invoicetermsid", Value = account.InvoiceTermsId.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoiceoutputgrouping", Value = account.InvoiceOutputGrouping.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicegrouplevel1", Value = account.InvoiceGroupLevel1.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicegrouplevel2", Value = account.InvoiceGroupLevel2.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicegrouplevel3", Value = account.InvoiceGroupLevel3.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "disableticketsoninvoices", Value = account.DisableTicketsOnInvoices.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "enablejobcreation", Value = account.PortalEnableJobCreation.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "directdebit", Value = account.DirectDebit.ToString() });
                // Convert.ToString turns a null nullable value into "", so missing ids and flags
                // are sent as empty strings.
                ei.Items.Add(new ExchangeRecordItem() { Name = "addresswid", Value = Convert.ToString(account.AddressId) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "currency", Value = account.Currency != null ? account.Currency.Code : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "includetransactionschedule", Value = Convert.ToString(account.IncludeTransactionSchedule) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "imageportallogoid", Value = account.ImagePortalLogoId == null ? "" : account.ImagePortalLogoId.Value.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "advancedwastereportformat", Value = Convert.ToString(account.AdvancedWasteReportFormat) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "companyid", Value = Convert.ToString(account.CompanyId) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "attachimagestoinvoices", Value = account.AttachImagesToInvoices.GetValueOrDefault().ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicecategoryid", Value = Convert.ToString(account.InvoiceCategoryId) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicecomments", Value = Convert.ToString(account.InvoiceComment) });


                // The logo image is queued before the account record that refers to it.
                if(account.ImagePortalLogoId != null)
                    SendImage((int)account.ImagePortalLogoId, wscreatedby, dc, dcImage);

                SaveToQue(TargetType.Website, ei, account.Id.ToString(), wscreatedby, dc);



                // The addresses and contacts are queued only after the account record itself.
                if (sendOutAssociatedAddress)
                {
                    // Only links whose address exists and is not deleted are considered.
                    var accountaddress = account.AccountAddresses.Where(a=>a.Address !=null && !a.Address.Deleted);
                    // These are the links that are still open, meaning they have no end date. This
                    // list is not de-duplicated.
                    var outOfTimeAddressId = accountaddress.Where(ad => !ad.EndDate.HasValue && ad.AddressId != null).Select(ad => ad.AddressId).ToList();
                    // These are the links that have ended, de-duplicated by address id. An address
                    // that has both an open and an ended link appears in both lists and is queued
                    // twice.
                    var lastUsedAddressId = accountaddress.OrderByDescending(ad => ad.Id).Where(ad => ad.EndDate.HasValue && ad.AddressId != null).Select(ad => ad.AddressId).Distinct().ToList();

                    foreach (var aid in outOfTimeAddressId)
                    {
                        SendAddress(aid.Value, wscreatedby, dc);
                    }
                    foreach (var aid in lastUsedAddressId)
                    {
                        SendAddress(aid.Value, wscreatedby, dc);
                    }


                    // Contact ids are the union of contacts held directly on the account (with no
                    // Deleted check) and non-deleted contacts at addresses currently linked to it.
                    // Union removes ids found by both queries. This query uses the accountId
                    // argument, not the loaded account, so callers passing an account must also
                    // pass its id.
                    var contactIds = dc.Contacts.Where(c => c.AccountId == accountId).Select(c => c.Id)
                                .Union(dc.Contacts.Join(dc.AccountAddresses, c => c.AddressId, aa => aa.AddressId, (c, aa) => new { c, aa }).Where(h => h.aa.EndDate == null && h.aa.AccountId == accountId && h.c.Deleted == false).Select(h => h.c.Id))
                                .ToList();

                    foreach (var cid in contactIds)
                    {
                        SendContact(cid, wscreatedby, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Queues a short record with only the account id, account number and on-stop flag. An
        /// unknown id queues nothing.
        /// </summary>
        public static void SendAccountOnStop(int accountId, string wscreatedby, ZalroniaDataContext dc)
        {
            var account = dc.Accounts.Where(a => a.Id == accountId).FirstOrDefault();
            if (account != null)
            {
                ExchangeItem ei = CreateHeaderSection(account.Id, "accountonstop", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = account.Id.ToString() });
                // This key is spelled "accountno", while the full account record uses "accountNo".
                ei.Items.Add(new ExchangeRecordItem() { Name = "accountno", Value = account.AccountNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "onstop", Value = account.OnStop.ToString() });


                SaveToQue(TargetType.Website, ei, account.Id.ToString(), wscreatedby, dc);

            }
        }

        /// <summary>
        /// Queues the same short on-stop record for an address. An unknown id queues nothing.
        /// </summary>
        public static void SendAddressOnStop(int addressId, string wscreatedby, ZalroniaDataContext dc)
        {
            var address = dc.Addresses.Where(a => a.Id == addressId).FirstOrDefault();
            if (address != null)
            {
                ExchangeItem ei = CreateHeaderSection(address.Id, "addressonstop", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = address.Id.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "addressno", Value = address.AddressNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "onstop", Value = address.OnStop.ToString() });

                SaveToQue(TargetType.Website, ei, address.Id.ToString(), wscreatedby, dc);

            }
        }


        /// <summary>
        /// Builds and queues the full address record, including the account that currently owns the
        /// address. It does not queue the account itself.
        /// </summary>
        public static void SendAddress(int addressId, string wscreatedby, ZalroniaDataContext dc, Address address = null)
        {
            if (address == null)
                address = dc.Addresses.Where(a => a.Id == addressId).FirstOrDefault();

            if (address != null)
            {
                ExchangeItem ei = CreateHeaderSection(address.Id, "address", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = address.Id.ToString() });

                //load the next link in the chain
               var account = AccountAddressHelper.GetAccountForAddress(address.Id, dc);

                ei.Items.Add(new ExchangeRecordItem() { Name = "accountwid", Value = account !=null ? account.Id.ToString(): "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "accountno", Value = account != null ? account.AccountNo : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "addressno", Value = address.AddressNo });
                ei.Items.Add(new ExchangeRecordItem() { Name = "onstop", Value = address.OnStop.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "name", Value = address.Name });
                ei.Items.Add(new ExchangeRecordItem() { Name = "shortname", Value = address.ShortName });
                ei.Items.Add(new ExchangeRecordItem() { Name = "live", Value = address.Live.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "line1", Value = address.Line1 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "line2", Value = address.Line2 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "line3", Value = address.Line3 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "town", Value = address.Town });
                ei.Items.Add(new ExchangeRecordItem() { Name = "county", Value = address.County });
                ei.Items.Add(new ExchangeRecordItem() { Name = "postcode", Value = address.Postcode });
                // Latitude and longitude go out as "" when null, and otherwise as their default
                // ToString text.
                ei.Items.Add(new ExchangeRecordItem() { Name = "lat", Value = address.Latitude == null ? "" : address.Latitude.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "long", Value = address.Longitude == null ? "" : address.Longitude.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "areacode", Value = address.AreaCode != null ? address.AreaCode.Code : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "zonecode", Value = address.Zone != null ? address.Zone.Code : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "defaultorderno", Value = address.DefaultOrderNo});
                ei.Items.Add(new ExchangeRecordItem() { Name = "cust_sic", Value = address.SicCode != null ? address.SicCode.Code : "" });
                ei.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = address.Deleted.ToString() });
                ei.Items.Add(new ExchangeRecordItem() { Name = "jobrefrequired", Value = address.JobRefRequired.ToString() });
                // The VAT code is read through VATCode whenever VATCodeId is set, so that
                // navigation is expected to load whenever the id is present.
                ei.Items.Add(new ExchangeRecordItem() { Name = "vatcode", Value = address.VATCodeId == null?"" : address.VATCode.Code });
                // The text fields in this record are passed as they stand, so a null column gives
                // a null value.
                ei.Items.Add(new ExchangeRecordItem() { Name = "externalreference1", Value = address.ExternalReference1 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "externalreference2", Value = address.ExternalReference2 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "externalreference3", Value = address.ExternalReference3 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "externalreference4", Value = address.ExternalReference4 });
                ei.Items.Add(new ExchangeRecordItem() { Name = "wastepremisescode", Value = address.WastePremisesCode } );
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicegrouplevel1", Value = Convert.ToString(address.InvoiceGroupLevel1) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicegrouplevel2", Value = Convert.ToString(address.InvoiceGroupLevel2) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "invoicegrouplevel3", Value = Convert.ToString(address.InvoiceGroupLevel3) });


                SaveToQue(TargetType.Website, ei, address.Id.ToString(), wscreatedby, dc);

            }
        }

        /// <summary>
        /// Queues a minimal quote record with its id, portal id, number and deleted flag. An
        /// unknown id queues nothing.
        /// </summary>
        public static void SendQuote(int quoteId, string wscreatedby, ZalroniaDataContext dc)
        {
            var quote = dc.Quotes.Where(a => a.Id == quoteId).FirstOrDefault();

            if (quote != null)
            {
                ExchangeItem ei = CreateHeaderSection(quote.Id, "quote", DataType.Normal);
                ei.Items.Add(new ExchangeRecordItem() { Name = "wid", Value = quote.Id.ToString() });
                // A null PortalId or QuoteNumber becomes "" through Convert.ToString.
                ei.Items.Add(new ExchangeRecordItem() { Name = "portalid", Value = Convert.ToString(quote.PortalId) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "quoteno", Value = Convert.ToString(quote.QuoteNumber) });
                ei.Items.Add(new ExchangeRecordItem() { Name = "deleted", Value = Convert.ToString(quote.Deleted) });
  
                SaveToQue(TargetType.Website, ei, quote.Id.ToString(), wscreatedby, dc);

            }
        }

    }
}
