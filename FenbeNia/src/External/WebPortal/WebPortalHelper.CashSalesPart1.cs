/*
 * Turns a stored inbound web portal message for a cash sale (part 1) into database records and
 * builds the reply. ProcessCashSalesPart1Data loads the message and deserializes its
 * CashSalesPart1 item. It then runs the create helpers in a fixed order (account, address,
 * contact, quote, quote items, skip order, skip order charges) and stores each result on one
 * shared CashSalesPart1Response before sending it. The order matters because later helpers read
 * ids that earlier ones put on that response: the contact and quote use the account and address
 * ids, and the items use the quote id. Each helper matches existing rows by PortalId, creates a
 * row when none matches, copies the portal fields over and calls SubmitChanges itself, so each
 * step is saved before the next begins.
 */
using FenbeNia.Quotes;
using FenbeNia.Lookups;
using Zalronia.Core;
using Zalronia.DataBase;
using LanbeZo;
using ZalroniaStoreDatabase;
using System;
using System.Collections.Generic;
using System.Data.Linq.SqlClient;
using System.Linq;
using System.Data.Objects.SqlClient;

namespace FenbeNia.External.WebPortal
{
    /// <summary>
    /// Helper methods specifically for WEbPortal imports/exports
    /// </summary>
    public partial class WebPortalHelper : ExternalBase
    {



        /// <summary>
        /// Process CSP1
        /// </summary>
        /// <param name="msgId">ExternalMsg Id</param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcImage"></param>
        public static void ProcessCashSalesPart1Data(long msgId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Any failure in the steps below ends in the catch. Since every step has already
            // called SubmitChanges, rows saved by earlier steps stay saved, and the send call at
            // the end is skipped.
            try
            {
                // Deleted messages are ignored. An unknown or deleted id makes the method return
                // without doing anything and without logging.
                var extMess = dc.ExternalMsgs.FirstOrDefault(extMess => extMess.Deleted == false && extMess.Id == msgId);
                if (extMess != null)
                {
                    // Only the first non-deleted item whose Key is "CashSalesPart1" is used. A
                    // message without such an item is left untouched.
                    var imExMsgItem = extMess.ExternalMsgItems.FirstOrDefault(c => c.Deleted == false
                                                                                    && c.Key == "CashSalesPart1");
                    if (imExMsgItem == null) return;

                    // The item's Value holds the serialized request. The cast throws if the
                    // returned object is not a CashSalesPart1, and the catch below logs that.
                    CashSalesPart1 CSP1Object = (CashSalesPart1)SerializationHelper.DeSerializeAnObject(imExMsgItem.Value, "CashSalesPart1");
                    // Filled in step by step. Each helper after the first receives it so it can
                    // read the ids stored by the steps before it.
                    CashSalesPart1Response CSP1ResponseObject = new CashSalesPart1Response();

                    #region Setup Account object

                    // The account goes first because its ZalroniaId is what the contact and quote
                    // steps link to.
                    CashSalesPart1ResponseAccount accountResponse = CreateAccountForCashSalesPart1(CSP1Object, user, dc, dcImage);
                    CSP1ResponseObject.Account = accountResponse;

                    #endregion

                    #region Setup Address object

                    // The address step links the address to the account saved above by looking the
                    // account up again through the request's portal account id, not through this
                    // response.
                    CashSalesPart1ResponseAddress addressResponse = CreateAddressForCashSalesPart1(CSP1Object, CSP1ResponseObject, user, dc, dcImage);
                    CSP1ResponseObject.Address = addressResponse;

                    #endregion

                    #region Setup Contact Object

                    // Needs both the account and the address ids on the response, so it must run
                    // after the two steps above.
                    CashSalesPart1ResponseContact contactResponse = CreateContactForCashSalesPart1(CSP1Object, CSP1ResponseObject, user, dc, dcImage);
                    CSP1ResponseObject.Contact = contactResponse;

                    #endregion

                    #region Setup Quote Object

                    // Takes the account id from the response and the saved address id as the
                    // delivery address.
                    CashSalesPart1ResponseQuote quoteResponse = CreateQuoteForCashSalesPart1(CSP1Object, CSP1ResponseObject, user, dc, dcImage);
                    CSP1ResponseObject.Quote = quoteResponse;

                    #endregion

                    #region Setup Quote Items Object

                    // Each item is tied to the quote id that the quote step stored on the
                    // response.
                    List<CashSalesPart1ResponseQuoteItem> quoteItemsResponse = CreateQuoteItemsForCashSalesPart1(CSP1Object,
                                                                                                CSP1ResponseObject, user,
                                                                                                dc, dcImage);
                    CSP1ResponseObject.QuoteItems = quoteItemsResponse;

                    #endregion

                    #region Setup Skip Order Object

                    CashSalesPart1ResponseSkipOrder skipOrderResponse = CreateSkipOrderForCashSalesPart1(CSP1Object, CSP1ResponseObject, user, dc, dcImage);
                    CSP1ResponseObject.SkipOrder = skipOrderResponse;

                    #endregion

                    #region Setup Skip Order Charge Object

                    List<CashSalesPart1ResponseSkipOrderCharge> skipOrderChargeResponse = CreateSkipOrderChargesForCashSalesPart1(CSP1Object, CSP1ResponseObject, user, dc, dcImage);
                    CSP1ResponseObject.SkipOrderCharges = skipOrderChargeResponse;

                    #endregion

                    // Sent with the fixed user name "Portal User" rather than the user argument.
                    SendCashSalesPart1Response(CSP1ResponseObject, "Portal User", dc, dcImage);

                }
            }
            catch (Exception ex)
            {
                // Only the message and stack trace are logged. The exception is not rethrown, so
                // callers get no sign that processing failed.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Carries out the tasks related to the endpoint type "Create Account". A record is created/updated and the
        /// response details for the WP are returned
        /// </summary>
        /// <param name="cashSalesPart1"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcImage"></param>
        /// <returns></returns>
        private static CashSalesPart1ResponseAccount CreateAccountForCashSalesPart1(CashSalesPart1 cashSalesPart1, string user,
                                                                 ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Set when no matching account exists, so the new row is queued for insert just before
            // SubmitChanges.
            var insert = false;
            var portalId = cashSalesPart1.Account.AccountId;
            // Accounts are matched by the portal's own id, and deleted rows are skipped. A portal
            // id whose account was soft-deleted therefore gets a new account.
            Account acc = dc.Accounts.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
            if (acc == null)
            {
                acc = new Account()
                {
                    PortalId = portalId,
                    Active = true,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    AccountNoAlternative = SettingsHelper.LoadSetting("portalaccountnoalternative", dc) //empty if not exist.

                };

                // A new account gets an invoice category only when this setting names one that
                // exists. The name match ignores case, and the first non-deleted match wins.
                string defaultInvoiceCategory = SettingsHelper.LoadSetting("extappserviceportaldefaultinvoicecategory", dc);
                if (!string.IsNullOrEmpty(defaultInvoiceCategory))
                {
                    var invoiceCat = dc.InvoiceCategories.Where(x => x.Deleted == false && x.Name != null && x.Name.ToLower() == defaultInvoiceCategory.ToLower()).FirstOrDefault();
                    if (invoiceCat != null)
                    {
                        acc.InvoiceCategoryId = invoiceCat.Id;
                    }
                }

                insert = true;
            }
            // These flags are set on every run, for new and existing accounts alike.
            acc.PortalCreated = true;
            acc.WebEnabled = true;

            // A number is generated only when the portal sent none and the account has none, so an
            // existing number is never replaced here.
            if (string.IsNullOrEmpty(cashSalesPart1.Account.AccountNumber) && string.IsNullOrEmpty(acc.AccountNo))
            {
                // No account number supplied - generate one
                string portallocalprefix = SettingsHelper.LoadSetting("portalautoprefix", dc);
                // Example: with portalautoprefix unset and a next portal account number of 42, the
                // number becomes CSP000042. The {0:000000} format pads to six digits, and longer
                // numbers are kept whole.
                acc.AccountNo = (!string.IsNullOrEmpty(portallocalprefix) ? portallocalprefix : "CSP") //CSP - cash salesorder part 1
                                + string.Format("{0:000000}",
                                SettingsHelper.CastAsInt(SettingsHelper.GetNextPortalAccountNo(dc).ToString()));
            }

            // From here the portal values overwrite the stored ones, including null or empty
            // values, except for the fields guarded below.
            acc.Name = cashSalesPart1.Account.Name;


            // Setting of the credit limit creates a credit control record if none exists
            if (acc.CreditControl == null)
                acc.CreditControl = new CreditControl()
                {
                    Created = DateTime.Now,
                    CreatedBy = string.Format("WebPortalHelper.CreateAccount by {0}", user)
                };


            // The credit control record always exists at this point, either loaded or just created
            // above, so these assignments cannot hit a null.
            acc.CreditControl.CreditLimit = cashSalesPart1.Account.CreditLimit;
            acc.OnStop = cashSalesPart1.Account.OnStop;
            acc.CreditControl.NotInvoiced = cashSalesPart1.Account.NotInvoiced;
            acc.CreditControl.NotPosted = cashSalesPart1.Account.NotPosted;
            acc.NominalAccountCode = cashSalesPart1.Account.NominalAcDefault;
            acc.NominalCostCentreCode = cashSalesPart1.Account.NominalCCDefault;
            acc.NominalDepartmentCode = cashSalesPart1.Account.NominalDeptDefault;

            // Terms, like the company id below, is only filled while the account has none (null or
            // 0). Later portal changes to either are not applied.
            if (!string.IsNullOrEmpty(cashSalesPart1.Account.Terms) && acc.InvoiceTermsId.GetValueOrDefault() == 0)
            {
                acc.InvoiceTermsId = AccountHelper.GetAccountTermIdFromDesc(cashSalesPart1.Account.Terms, dc);
            }

            acc.CreateInvoices = cashSalesPart1.Account.GenerateInvoices;
            acc.Internal = cashSalesPart1.Account.Internal;
            acc.DirectDebit = cashSalesPart1.Account.DirectDebit;
            acc.Notes = cashSalesPart1.Account.Notes;
            acc.LastModified = cashSalesPart1.Account.LastEdited;
            acc.LastModifiedUser = cashSalesPart1.Account.EditedBy;
            acc.CashSalesAc = cashSalesPart1.Account.CashSalesAc;

            if (!string.IsNullOrEmpty(cashSalesPart1.Account.CompanyId) && acc.CompanyId.GetValueOrDefault() == 0)
            {
                // Convert.ToInt32 throws on a non-numeric or out-of-range string, which aborts the
                // whole message through the outer catch.
                acc.CompanyId = Convert.ToInt32(cashSalesPart1.Account.CompanyId);
            }



            // An account manager record is created on demand so the mobile number below has a
            // record to be stored on.
            if (acc.AccountManager == null)
                acc.AccountManager = new AccountManager()
                {
                    Created = DateTime.Now,
                    CreatedBy = string.Format("WebPortalHelper.ProcessCashSalesPart1Data by {0}", user)
                };

            acc.AccountManager.Mobile = cashSalesPart1.Account.Mobile;

            // New accounts are only added to the context here. SubmitChanges then writes them and
            // fills acc.Id, which the response returns.
            if (insert)
            {
                acc.Created = DateTime.Now;
                acc.CreatedBy = user;
                dc.Accounts.InsertOnSubmit(acc);
            }

            dc.SubmitChanges();

            // ZalroniaId is the database id that the later steps link to. AccountNumber is the
            // stored or newly generated number.
            return new CashSalesPart1ResponseAccount()
            {
                PortalId = portalId,
                ZalroniaId = acc.Id,
                AccountNumber = acc.AccountNo
            };
        }

        /// <summary>
        /// Creates/updates the address and links it to the account
        /// </summary>
        /// <param name="cashSalesPart1"></param>
        /// <param name="cashSalesPart1Response"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcImage"></param>
        private static CashSalesPart1ResponseAddress CreateAddressForCashSalesPart1(CashSalesPart1 cashSalesPart1, CashSalesPart1Response cashSalesPart1Response,
                                                            string user, ZalroniaDataContext dc,
                                                            ZalroniaStoreDataContext dcImage)
        {

            // Set when no address matches the portal id, so the new row is inserted just before
            // the save.
            bool _InsertAddress = false;

            var portalId = cashSalesPart1.Address.AddressId;

            // Addresses are matched the same way as accounts: by portal id, skipping deleted rows.
            var _Address = dc.Addresses.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);


            if (_Address == null)
            {
                _Address = new Address()
                {
                    PortalId = portalId,
                    Active = true,
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Live = true
                };
                _InsertAddress = true;
            }

        
            _Address.PortalCreated = true;



            //generate an address No when none was supplied and none exists yet
            if (string.IsNullOrEmpty(cashSalesPart1.Address.AddressNo) && string.IsNullOrEmpty(_Address.AddressNo))
                _Address.AddressNo = SettingsHelper.GetNextAddressNo(dc).ToString();

            // Name and address lines are overwritten with the portal values on every run, even
            // when they are empty.
            _Address.Name = cashSalesPart1.Address.Name;
            _Address.ShortName = cashSalesPart1.Address.ShortName;
            _Address.Line1 = cashSalesPart1.Address.Address1;
            _Address.Line2 = cashSalesPart1.Address.Address2;
            _Address.Line3 = cashSalesPart1.Address.Address3;
            
            _Address.Town = cashSalesPart1.Address.Town;

            _Address.Postcode = cashSalesPart1.Address.Postcode;

            // Zone and area from the portal are applied only while the address has none stored
            // (null or 0).
            if (cashSalesPart1.Address.ZoneId.HasValue && _Address.ZoneId.GetValueOrDefault() == 0)
                _Address.ZoneId = cashSalesPart1.Address.ZoneId.Value;

            if (cashSalesPart1.Address.AreaId.HasValue && _Address.AreaId.GetValueOrDefault() == 0)
                _Address.AreaId = cashSalesPart1.Address.AreaId.Value;

            
            // The Live value set at creation is replaced here by the portal value, so a new
            // address can start as not live.
            _Address.Live = cashSalesPart1.Address.Live;

            _Address.LastModified = cashSalesPart1.Address.LastEdited;
            _Address.LastModifiedUser = cashSalesPart1.Address.EditedBy;

            if (_InsertAddress)
            {
                _Address.Created = DateTime.Now;
                _Address.CreatedBy = user;
                dc.Addresses.InsertOnSubmit(_Address);
            }

            // Saved before the area lookup and the account link so that _Address.Id exists for the
            // link rows below.
            dc.SubmitChanges();

            // Falls back to deriving the area from the postcode only when no area id is set at
            // all. An area id of 0 counts as set here, unlike in the check above.
            if (!_Address.AreaId.HasValue && !string.IsNullOrEmpty(_Address.Postcode))
            {
                //Find the area in code form
                string areaCode = AreaPostcodeHelper.GetAreaCodeFromPostcode(_Address.Postcode, dc);
                // When the postcode maps to no area code, the address stays without an area and no
                // extra save happens.
                if (!string.IsNullOrEmpty(areaCode))
                {
                    _Address.AreaId = AreaHelper.GetAreaIdFromCode(areaCode, dc);
                    dc.SubmitChanges();
                }
            }


            // Link the account
            // Existing code doesnt always tie the new address record to the "main" account record. This rectifies that
            var PortalAccountId = cashSalesPart1.Account.AccountId;

            // A portal account id of 0 skips the link. Otherwise each call adds a new
            // AccountAddress row, also when the address already existed.
            if (PortalAccountId != null && PortalAccountId != 0)
            {

                // Finds the account saved by the account step again, through the same portal id.
                var _ThisAccount = dc.Accounts.Where(x => x.PortalId == PortalAccountId && x.Deleted == false).FirstOrDefault();

                var _AccountAddress = new AccountAddress()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    Account = _ThisAccount,
                    Address = _Address,
                    StartDate = DateTime.Now
                };

                dc.AccountAddresses.InsertOnSubmit(_AccountAddress);
                dc.SubmitChanges();


                // An account keeps its main address once it has one. Only an account without an
                // AddressId is given this address.
                if (_AccountAddress.Account != null && !_AccountAddress.Account.AddressId.HasValue)
                {
                    _AccountAddress.Account.Address = _Address;
                    dc.SubmitChanges();
                }

            }


            // Returns the database id and the stored or generated address number for the reply.
            return new CashSalesPart1ResponseAddress()
            {
                PortalId = portalId,
                ZalroniaId = _Address.Id,
                AddressNo = _Address.AddressNo
            };
        }


        /// <summary>
        /// Creates a contact within the WS datastructure -- Maybe should be split into two methods int the future
        /// </summary>
        /// <param name="cashSalesPart1"></param>
        /// <param name="cashSalesPart1Response"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcImage"></param>
        private static CashSalesPart1ResponseContact CreateContactForCashSalesPart1(CashSalesPart1 cashSalesPart1, CashSalesPart1Response cashSalesPart1Response,
                                                                     string user, ZalroniaDataContext dc,
                                                                     ZalroniaStoreDataContext dcImage)
        {
            // Set when no contact matches the portal id, so the new row is inserted just before
            // the save.
            bool insertContact = false;

            var portalId = cashSalesPart1.Contact.ContactId;
            // Contacts are matched by portal id, skipping deleted rows.
            var contact = dc.Contacts.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
            if (contact == null)
            {
                contact = new Contact()
                {
                    PortalId = portalId,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                insertContact = true;
            }
            contact.PortalCreated = true;

            // Account and address come from the ids saved by the earlier steps. They are filled
            // only while the contact has none, so an existing contact keeps its original links.
            // Convert.ToInt32 throws if an id exceeds the int range.
            if (cashSalesPart1Response.Account.ZalroniaId.HasValue && contact.AccountId.GetValueOrDefault() == 0)
                   contact.AccountId = Convert.ToInt32(cashSalesPart1Response.Account.ZalroniaId.Value);

            if (cashSalesPart1Response.Address.ZalroniaId.HasValue && contact.AddressId.GetValueOrDefault() == 0)
                contact.AddressId = Convert.ToInt32(cashSalesPart1Response.Address.ZalroniaId.Value);

            // The contact type is taken only when the portal sends one and the contact has none
            // (null or 0).
            if (cashSalesPart1.Contact.ContactTypeId.HasValue && contact.ContactTypeId.GetValueOrDefault() == 0)
                contact.ContactTypeId = cashSalesPart1.Contact.ContactTypeId;
            // The remaining fields are overwritten with the portal values on every run.
            contact.DisplayName = cashSalesPart1.Contact.DisplayName;
            contact.Email = cashSalesPart1.Contact.Email;
            contact.Fax = cashSalesPart1.Contact.Fax;
            contact.FirstName = cashSalesPart1.Contact.FirstName;
            contact.JobTitle = cashSalesPart1.Contact.JobTitle;
            contact.MobileTel = cashSalesPart1.Contact.MobileTel;
            contact.MonthlyAccountSalesReport = cashSalesPart1.Contact.MonthlyAccountSalesReport;
            contact.MonthlyAccountWasteReport = cashSalesPart1.Contact.MonthlyAccountWasteReport;
            contact.OfficeTel = cashSalesPart1.Contact.OfficeTel;
            contact.ReceiveEmailInvoices = cashSalesPart1.Contact.ReceiveEmailInvoices;
            contact.Surname = cashSalesPart1.Contact.Surname;
            contact.Title = cashSalesPart1.Contact.Title;
            // The portal can soft-delete a contact this way. Because the lookup above skips
            // deleted rows, a later message with the same ContactId then creates a new contact.
            contact.Deleted = cashSalesPart1.Contact.Deleted;
            contact.ContactPreferencesByEmail = cashSalesPart1.Contact.ReceiveMarketingInfo; // now assigned to contact
            contact.LastModified = cashSalesPart1.Contact.LastEdited;
            contact.LastModifiedUser = cashSalesPart1.Contact.EditedBy;

            if (insertContact)
            {
                contact.Created = DateTime.Now;
                contact.CreatedBy = user;
                dc.Contacts.InsertOnSubmit(contact);
            }
            dc.SubmitChanges();

            // SupplierWid is 0 when the contact has no supplier.
            return new CashSalesPart1ResponseContact()
            {
                PortalId = portalId,
                ZalroniaId = contact.Id,
                SupplierWid = contact.SupplierId.HasValue ? contact.SupplierId.Value : 0
            };
        }

        /// <summary>
        /// Creates/updates the quote for the cash sale
        /// </summary>
        /// <param name="cashSalesPart1"></param>
        /// <param name="cashSalesPart1Response"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcImage"></param>
        private static CashSalesPart1ResponseQuote CreateQuoteForCashSalesPart1(CashSalesPart1 cashSalesPart1, CashSalesPart1Response cashSalesPart1Response,
                                                                      string user, ZalroniaDataContext dc,
                                                                      ZalroniaStoreDataContext dcImage)
        {
            // Set when no quote matches, so the new quote is inserted just before the save.
            bool insertQuote = false;

            // A missing QuoteId gives a null PortalId, which is used both for the lookup and for a
            // new quote.
            var portalId = cashSalesPart1.Quote.QuoteId == null
                               ? (long?)null
                               : Convert.ToInt64((long)cashSalesPart1.Quote.QuoteId);
            var quote = dc.Quotes.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
            if (quote == null)
            {
                quote = new Quote()
                {
                    PortalId = portalId,
                    Created = DateTime.Now,
                    CreatedBy = user
                };
                insertQuote = true;
            }
            quote.PortalCreated = true;
            // Both flags are set on every run, for new and existing quotes.
            quote.IsPortalRequest = true;

            // This setting, with false as the default, decides whether contact names are split
            // into a first name and a surname below.
            var CadUseFullname = SettingsHelper.LoadSetting("defaultsavenamesurnameseperately", dc).ToDefaultedBoolean(false);

            // The quote is tied to the saved account only while it has no account (null or 0).
            if (cashSalesPart1Response.Account.ZalroniaId.HasValue && quote.AccountId.GetValueOrDefault() == 0)
                quote.AccountId = Convert.ToInt32(cashSalesPart1Response.Account.ZalroniaId.Value);
            // The account address fields are copied from the request's address section, not from
            // the saved Address row.
            quote.AccountAddressLine1 = cashSalesPart1.Address.Address1;
            quote.AccountAddressLine2 = cashSalesPart1.Address.Address2;
            quote.AccountAddressLine3 = cashSalesPart1.Address.Address3;
            quote.AccountAddressName = cashSalesPart1.Address.Name;
            quote.AccountAddressPostcode = cashSalesPart1.Address.Postcode;
            quote.AccountAddressTown = cashSalesPart1.Address.Town;
            quote.CashQuote = cashSalesPart1.Quote.CashQuote;

            quote.QuoteContactEmail = cashSalesPart1.Quote.ContactEmail;

            // Example with the setting on: "Ann Smith" gives the name "Ann" and the surname
            // "Smith", and only the first two space-separated words are used. With the setting
            // off, or with a single word, the whole trimmed name goes into the name field and the
            // surname is left as it was.
            if (!string.IsNullOrWhiteSpace(cashSalesPart1.Quote.ContactName))
            {
                string[] fnechunks = cashSalesPart1.Quote.ContactName.Trim().Split(' ');
                if (CadUseFullname && fnechunks.Length > 1)
                {
                    quote.QuoteContactName = fnechunks[0];
                    quote.QuoteContactSurname = fnechunks[1];
                }
                else
                {
                    quote.QuoteContactName = cashSalesPart1.Quote.ContactName.Trim();
                }
            }

            quote.QuoteContactTel = cashSalesPart1.Quote.ContactTel;
            // The saved address becomes the delivery address only while the quote has none. The
            // delivery text fields below come from the quote section of the request.
            if (cashSalesPart1Response.Address.ZalroniaId.HasValue && quote.DeliveryAddressId.GetValueOrDefault() == 0)
                quote.DeliveryAddressId = Convert.ToInt32(cashSalesPart1Response.Address.ZalroniaId.Value);
            quote.DeliveryAddressLine1 = cashSalesPart1.Quote.DeliveryAddressLine1;
            quote.DeliveryAddressLine2 = cashSalesPart1.Quote.DeliveryAddressLine2;
            quote.DeliveryAddressLine3 = cashSalesPart1.Quote.DeliveryAddressLine3;
            quote.DeliveryAddressName = cashSalesPart1.Quote.DeliveryAddressName;
            quote.DeliveryAddressPostcode = cashSalesPart1.Quote.DeliveryAddressPostcode;
            quote.DeliveryAddressTown = cashSalesPart1.Quote.DeliveryAddressTown;
            quote.StartDate = cashSalesPart1.Quote.JobDate;

            // A quote number is generated only when the portal sent none and the quote has none. A
            // QuoteNo sent by the portal is copied onto a quote that has none stored.
            if (cashSalesPart1.Quote.QuoteNo == null && quote.QuoteNumber == null)
                quote.QuoteNumber = SettingsHelper.GetNextQuoteNumber(dc, true);
            else if (quote.QuoteNumber == null)
                quote.QuoteNumber = cashSalesPart1.Quote.QuoteNo;

            quote.QuoteType = cashSalesPart1.Quote.QuoteType;

            // A status code is converted to a status id only while the quote has no status (null
            // or 0), so later status changes from the portal are not applied here.
            if (!string.IsNullOrEmpty(cashSalesPart1.Quote.Status) && quote.StatusId.GetValueOrDefault() == 0)
                quote.StatusId = QuoteHelper.GetStatusIdFromCode(cashSalesPart1.Quote.Status, dc);
            // The zone is applied only while the quote has none stored (null or 0).
            if (cashSalesPart1.Quote.ZalroniaZoneId.HasValue && quote.ZoneId.GetValueOrDefault() == 0)
                quote.ZoneId = cashSalesPart1.Quote.ZalroniaZoneId.Value;
            // Copied from the portal, so a deleted quote is no longer matched by the lookup above.
            quote.Deleted = cashSalesPart1.Quote.Deleted;
            quote.PortalPermitEnableYesNoAnswer = cashSalesPart1.Quote.PermitEnableYesNoAnswer;
            quote.SkipCollectionDate = cashSalesPart1.Quote.CollectionDate;
            quote.SiteContactEmail = cashSalesPart1.Quote.SiteContactEmail;

            // Same splitting rule as for the quote contact name above.
            if (!string.IsNullOrWhiteSpace(cashSalesPart1.Quote.SiteContactName))
            {
                string[] fnechunks = cashSalesPart1.Quote.SiteContactName.Trim().Split(' ');
                if (CadUseFullname && fnechunks.Length > 1)
                {
                    quote.SiteContactName = fnechunks[0];
                    quote.SiteContactSurname = fnechunks[1];
                }
                else
                {
                    quote.SiteContactName = cashSalesPart1.Quote.SiteContactName.Trim();
                }
            }

            quote.SiteContactTel = cashSalesPart1.Quote.SiteContactTel;
            quote.LastModified = cashSalesPart1.Quote.LastEdited;
            quote.LastModifiedBy = cashSalesPart1.Quote.EditedBy;

            // Only a new quote is added to the context. An existing one is updated in place by the
            // save.
            if (insertQuote)
            {
                quote.Created = DateTime.Now;
                quote.CreatedBy = user;
                dc.Quotes.InsertOnSubmit(quote);
            }
            // Saving gives quote.Id, which the quote items step reads from the response.
            dc.SubmitChanges();

            // Returns the portal id, the database id and the stored or newly generated quote
            // number.
            return new CashSalesPart1ResponseQuote()
            {
                PortalId = portalId,
                ZalroniaId = quote.Id,
                QuoteNo = quote.QuoteNumber
            };
        }

        /// <summary>
        /// Creates/updates the quote items for the cash sale
        /// </summary>
        /// <param name="cashSalesPart1"></param>
        /// <param name="cashSalesPart1Response"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <param name="dcImage"></param>
        private static List<CashSalesPart1ResponseQuoteItem> CreateQuoteItemsForCashSalesPart1(CashSalesPart1 cashSalesPart1, CashSalesPart1Response cashSalesPart1Response,
           string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            // Filled in the same order as the request's items.
            List<CashSalesPart1ResponseQuoteItem> csp1QuoteItemResponseList =
                new List<CashSalesPart1ResponseQuoteItem>();
            // Each portal item is matched, updated and saved on its own. Items earlier in the list
            // stay saved if a later one fails, and an empty list gives an empty response list.
            foreach (CashSalesPart1QuoteItem off in cashSalesPart1.QuoteItems)
            {
                bool insertQuoteItems = false;
                // A missing QuoteItemId gives a null PortalId, which is used for both the lookup
                // and a new item.
                var portalId = off.QuoteItemId == null ? (long?)null : Convert.ToInt64((long)off.QuoteItemId);
                var qi =
                    dc.QuoteItems.FirstOrDefault(a => a.PortalId == portalId && a.Deleted == false);
                if (qi == null)
                {
                    qi = new QuoteItem()
                    {
                        PortalId = portalId,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };
                    insertQuoteItems = true;
                }
                qi.PortalCreated = true;

                // Items are tied to the quote saved in the previous step, but only while the item
                // has no quote yet.
                if (cashSalesPart1Response.Quote.ZalroniaId.HasValue && qi.QuoteId.GetValueOrDefault() == 0)
                    qi.QuoteId = Convert.ToInt32(cashSalesPart1Response.Quote.ZalroniaId.Value);
                qi.Converted = off.Converted;
                // Missing amounts are stored as 0 rather than null. The same holds for price per
                // unit, product price, total and VAT amount.
                qi.Nett = off.Nett.HasValue ? off.Nett.Value : 0;

                // Outlet, product, unit of sale and waste type ids are taken only when positive
                // and only while the item has none, so a 0 from the portal never clears a stored
                // id.
                if (off.Outletid > 0 && qi.OutletId.GetValueOrDefault() == 0)
                    qi.OutletId = off.Outletid;

                qi.PricePerUnit = off.PricePerUnit.HasValue ? off.PricePerUnit.Value : 0;

                if (off.ProductId > 0 && qi.ProductId.GetValueOrDefault() == 0)
                    qi.ProductId = off.ProductId;


                qi.ProductPrice = off.ProductPrice.HasValue ? off.ProductPrice.Value : 0;
                qi.Quantity = off.Quantity;
                qi.Total = off.Total.HasValue ? off.Total.Value : 0;

                if (off.UnitOfSaleId > 0 && qi.UnitOfSaleId.GetValueOrDefault() == 0)
                    qi.UnitOfSaleId = off.UnitOfSaleId;


                qi.VATAmount = off.VatAmount.HasValue ? off.VatAmount.Value : 0;
                qi.VATCode = off.VatCode;

                if (off.WasteTypeProductId > 0 && qi.WasteTypeProductId.GetValueOrDefault() == 0)
                    qi.WasteTypeProductId = off.WasteTypeProductId;

                // Deleted, order number and edit details are overwritten with the portal values on
                // every run.
                qi.Deleted = off.Deleted;
                qi.CustOrderNo = off.CustomerOrderNo;
                qi.LastModified = off.LastEdited;
                qi.LastModifiedBy = off.EditedBy;

                // Only a new item is added to the context. An existing one is updated in place by
                // the save.
                if (insertQuoteItems)
                {
                    qi.Created = DateTime.Now;
                    qi.CreatedBy = user;
                    dc.QuoteItems.InsertOnSubmit(qi);
                }

                // Saving inside the loop gives each item its Id before its response entry is
                // built.
                dc.SubmitChanges();

                // Writes the database id back onto the request item, so anything reading
                // cashSalesPart1.QuoteItems afterwards sees it.
                off.ZalroniaId = qi.Id;

                // QuoteId is 0 in the response when the item is not tied to any quote.
                var csp1ResponseQuoteItem = new CashSalesPart1ResponseQuoteItem()
                {
                    PortalId = portalId,
                    ZalroniaId = qi.Id,
                    QuoteId = qi.QuoteId == null ? 0 : Convert.ToInt64((int)qi.QuoteId)
                };

                csp1QuoteItemResponseList.Add(csp1ResponseQuoteItem);
            }

            // One response entry per request item, in request order.
            return csp1QuoteItemResponseList;
        }

    }
}
