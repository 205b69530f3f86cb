/*
 * Applies inbound web portal messages to local records. Each public method loads an ExternalMsg by
 * id and finds or creates an Account, Address or Contact using the portal id held in the message's
 * items. It then copies each item onto that record by key and saves through the shared data
 * context. After saving, the methods link the record to related rows such as account addresses or
 * the account's main address. The account and address methods also acknowledge the portal row, and
 * every method pushes the saved record back with SendAccount, SendAddress or SendContact. Any
 * exception is logged and swallowed, so callers get no signal of failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;
using FenbeNia.Lookups;
using ZalroniaStoreDatabase;
using Newtonsoft.Json;

namespace FenbeNia.External.WebPortal
{
    /// <summary>
    /// Allows the Web Portal responses to be processed by ZalroNia7
    /// </summary>
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Finds the account whose PortalId matches the message's portalaccountid item, or builds a
        /// new one, copies every recognised item onto it, saves, acknowledges the row and sends the
        /// saved account back. dcImage is only passed on to SendAccount. A missing or deleted
        /// message means nothing happens, and any error is only logged.
        /// </summary>
        public static void CreateAccount(long msgId, String user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            try
            {
                // Deleted messages are ignored, so a deleted id behaves like an unknown one and
                // the method does nothing.
                ExternalMsg msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    long? PortalId = null;
                    bool newAccount = false;
                    // This lookup matches the key exactly as stored, while the switch below
                    // lowercases keys. An item keyed with other casing is therefore applied by the
                    // switch but not used to find an existing account. A value that is not a whole
                    // number makes Convert.ToInt64 throw, which lands in the catch block before
                    // anything is saved.
                    string portalAccountId = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalaccountid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(portalAccountId)) PortalId = Convert.ToInt64(portalAccountId);
                    Account account = null;
                    // When several live accounts share the portal id, the first one returned is
                    // the one updated.
                    account = dc.Accounts.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    if (account == null)
                    {
                        // A new account gets AccountNoAlternative from the
                        // portalaccountnoalternative setting once, at creation; an existing
                        // account keeps whatever it already has.
                        account = new Account()
                        {
                            Active = true,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            AccountNoAlternative = SettingsHelper.LoadSetting("portalaccountnoalternative", dc)
                        };
                        // newAccount decides both whether the account is inserted before saving
                        // and whether the default invoice category is applied.
                        newAccount = true;
                    }

                    // Items are applied in the order the collection returns them, so if two items
                    // share a key the later one wins. Keys not listed in the switch are ignored.
                    foreach (ExternalMsgItem item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portalaccountid":
                                // The PortalCreated and WebEnabled flags are set here, so an
                                // existing account that matched on this id gets them set again on
                                // every message.
                                account.PortalId = Convert.ToInt64(item.Value);
                                account.PortalCreated = true;
                                account.WebEnabled = true;
                                if (newAccount) // Only look at creating invoice category on a new account to preserve any changes the user had made
                                {
                                    // The setting and category names are both lowercased before
                                    // comparing, so a setting of Standard matches a category named
                                    // STANDARD. An empty setting or no match leaves
                                    // InvoiceCategoryId untouched.
                                    String defaultInvoiceCategory = SettingsHelper.LoadSetting("extappserviceportaldefaultinvoicecategory", dc);
                                    if (!String.IsNullOrEmpty(defaultInvoiceCategory))
                                    {
                                        InvoiceCategory category = dc.InvoiceCategories.Where(x => x.Deleted == false && x.Name != null && x.Name.ToLower() == defaultInvoiceCategory.ToLower()).FirstOrDefault();
                                        if (category != null)
                                        {
                                            account.InvoiceCategoryId = category.Id;
                                        }
                                    }
                                }
                                break;

                            // The incoming value is never copied. A non-empty account number
                            // leaves AccountNo as it is, and only an empty one triggers
                            // generation.
                            case "accountnumber":
                                if (String.IsNullOrEmpty(item.Value))
                                {
                                    string portalAutoPrefix = SettingsHelper.LoadSetting("portalautoprefix", dc);
                                    // The number is the portalautoprefix setting, or CSP when that
                                    // setting is empty, followed by the next portal account number
                                    // padded to six digits. For example, prefix WEB and next
                                    // number 42 give WEB000042, while 1234567 gives WEB1234567,
                                    // because the format pads but never cuts. The next number
                                    // passes through CastAsInt with 0 as its fallback argument.
                                    account.AccountNo = (!String.IsNullOrEmpty(portalAutoPrefix) ? portalAutoPrefix : "CSP") + String.Format("{0:000000}", SettingsHelper.CastAsInt(SettingsHelper.GetNextPortalAccountNo(dc, false).ToString(), 0));
                                }
                                break;

                            // Empty names are skipped, so the portal never blanks an existing
                            // account name.
                            case "name":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.Name = item.Value;
                                }
                                break;

                            case "creditlimit":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // Whichever of creditlimit, notinvoiced or notposted arrives
                                    // first creates the credit control record. The later ones then
                                    // fill the same record instead of replacing it.
                                    if (account.CreditControl == null)
                                    {
                                        account.CreditControl = new CreditControl()
                                        {
                                            Created = DateTime.Now,
                                            CreatedBy = String.Format("WebPortalHelper.CreateAccount by {0}", user)
                                        };
                                    }
                                    // Convert.ToDecimal parses with the current culture, so the
                                    // expected decimal separator depends on the server. Text that
                                    // does not parse throws, and nothing from this message is
                                    // saved.
                                    account.CreditControl.CreditLimit = Convert.ToDecimal(item.Value);
                                }
                                break;

                            case "onstop":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // Convert.ToBoolean accepts only True or False text, in any
                                    // letter case; values such as 1 or yes throw.
                                    account.OnStop = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "notinvoiced":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    if (account.CreditControl == null)
                                    {
                                        account.CreditControl = new CreditControl()
                                        {
                                            Created = DateTime.Now,
                                            CreatedBy = String.Format("WebPortalHelper.CreateAccount by {0}", user)
                                        };
                                    }
                                    account.CreditControl.NotInvoiced = Convert.ToDecimal(item.Value);
                                }
                                break;

                            case "notposted":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    if (account.CreditControl == null)
                                    {
                                        account.CreditControl = new CreditControl()
                                        {
                                            Created = DateTime.Now,
                                            CreatedBy = String.Format("WebPortalHelper.CreateAccount by {0}", user)
                                        };
                                    }
                                    account.CreditControl.NotPosted = Convert.ToDecimal(item.Value);
                                }
                                break;

                            case "nominalacdefault":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.NominalAccountCode = item.Value;
                                }
                                break;

                            case "nominalccdefault":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.NominalCostCentreCode = item.Value;
                                }
                                break;

                            case "nominaldeptdefault":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.NominalDepartmentCode = item.Value;
                                }
                                break;

                            case "terms":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // The value is stored directly as a local terms id, with no
                                    // mapping from a portal id.
                                    account.InvoiceTermsId = Convert.ToInt32(item.Value);
                                }
                                break;

                            case "generateinvoices":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.CreateInvoices = Convert.ToBoolean(item.Value);
                                }
                                else
                                {
                                    // Unlike the other flags, an empty value here does not leave
                                    // the field alone but turns invoice creation on.
                                    account.CreateInvoices = true;
                                }
                                break;

                            case "internal":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.Internal = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "directdebit":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.DirectDebit = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "notes":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.Notes = item.Value;
                                }
                                break;

                            case "lastedited":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // The portal's edit time and editor replace the account's
                                    // local LastModified and LastModifiedUser values.
                                    account.LastModified = Convert.ToDateTime(item.Value);
                                }
                                break;

                            case "editedby":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.LastModifiedUser = item.Value;
                                }
                                break;

                            case "cashsalesac":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    account.CashSalesAc = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "companyid":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // Stored as sent, with no portal-to-local lookup.
                                    account.CompanyId = Convert.ToInt32(item.Value);
                                }
                                break;
                        }
                    }

                    // Has to be a new account
                    if (newAccount) dc.Accounts.InsertOnSubmit(account);
                    // A single SubmitChanges writes the account fields, any new credit control
                    // record and the insert of a new account. After that, account.Id holds the
                    // saved record's id, which the confirmation and send steps use.
                    dc.SubmitChanges();

                    //Lets Acknoledge it now 
                    if (account.PortalId.HasValue)
                    {
                        // Only accounts carrying a portal id are acknowledged, since the
                        // confirmation pairs that portal id with the local Id.
                        SendRowConfirmationReceived("account", account.PortalId.Value, account.Id, user, dc);
                    }

                    // The saved account is sent back under the fixed name Portal User, not the
                    // caller's user, with false as the third argument.
                    SendAccount(account.Id, "Portal User", false, dc, dcImage);
                }
            }

            catch (Exception ex)
            {
                // The error's message and stack are logged and then dropped, so a failed message
                // looks the same to callers as a processed one. A failure after SubmitChanges
                // leaves the saved account in place.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Applies an address message. It finds or creates the address by portaladdressid, copies
        /// fields, saves, and fills the area from the postcode when none was given. It then
        /// acknowledges the row, links the address to the portal account if one is named, and sends
        /// the saved address back.
        /// </summary>
        public static void CreateAddress(long msgId, String user, ZalroniaDataContext dc)
        {
            try
            {
                ExternalMsg msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    long? PortalId = null;
                    bool newAddress = false;
                    // As in CreateAccount, this exact-key lookup and the lowercased switch below
                    // can treat differently cased keys differently.
                    string portalAddressId = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portaladdressid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(portalAddressId)) PortalId = Convert.ToInt64(portalAddressId);
                    Address address = null;
                    address = dc.Addresses.Where(x => x.PortalId == PortalId && x.Deleted == false).FirstOrDefault();
                    if (address == null)
                    {
                        // New addresses start active and live.
                        address = new Address()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user,
                            Active = true,
                            Live = true
                        };
                        newAddress = true;
                    }

                    foreach (ExternalMsgItem item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portaladdressid":
                                // There is no empty check here, so an empty portaladdressid value
                                // makes Convert.ToInt64 throw before anything is saved.
                                address.PortalId = Convert.ToInt64(item.Value);
                                address.PortalCreated = true;
                                break;

                            case "addressno":
                                if (String.IsNullOrEmpty(item.Value))
                                {
                                    // Only an empty value triggers a number from GetNextAddressNo;
                                    // a supplied address number is not copied.
                                    address.AddressNo = SettingsHelper.GetNextAddressNo(dc).ToString();
                                }
                                break;

                            case "name":
                                // Text fields in this method are copied as sent, so an empty or
                                // null value blanks the stored field. The account fields above
                                // skip empties instead.
                                address.Name = item.Value;
                                break;

                            case "shortname":
                                address.ShortName = item.Value;
                                break;

                            case "address1":
                                address.Line1 = item.Value;
                                break;

                            case "address2":
                                address.Line2 = item.Value;
                                break;

                            case "address3":
                                address.Line3 = item.Value;
                                break;

                            case "town":
                                address.Town = item.Value;
                                break;

                            case "postcode":
                                address.Postcode = item.Value;
                                break;

                            case "zalroniazoneid":
                                // Empty and 0 both mean no zone and leave ZoneId unchanged, so an
                                // existing zone is never cleared by the portal.
                                if (!String.IsNullOrEmpty(item.Value) && item.Value != "0") address.ZoneId = Convert.ToInt32(item.Value);
                                break;

                            case "zalroniaareaid":
                                if (!String.IsNullOrEmpty(item.Value) && item.Value != "0")
                                {
                                    // Setting an area here stops the postcode-based area lookup
                                    // after saving from running.
                                    address.AreaId = Convert.ToInt32(item.Value);
                                }
                                break;

                            case "live":
                                // Any live item sets Live to true, whatever its value; the value
                                // itself is never read.
                                address.Live = true;
                                break;

                            case "editedby":
                                address.LastModifiedUser = item.Value;
                                break;

                            case "lastedited":
                                // An empty value makes Convert.ToDateTime throw here, because this
                                // field has no empty check.
                                address.LastModified = Convert.ToDateTime(item.Value);
                                break;
                        }
                    }

                    // Has to be a new address
                    if (newAddress) dc.Addresses.InsertOnSubmit(address);
                    // The first save gives a new address its Id before the area lookup, the
                    // confirmation and the linking below use it.
                    dc.SubmitChanges();

                    // Sort the area and the zone
                    if (address.AreaId == null && !String.IsNullOrEmpty(address.Postcode))
                    {
                        // Only AreaId is derived, in two steps: postcode to area code, then area
                        // code to area id. A second save runs only when a code is found; ZoneId is
                        // never filled in from the postcode.
                        string Area = AreaPostcodeHelper.GetAreaCodeFromPostcode(address.Postcode, dc);
                        if (!String.IsNullOrEmpty(Area))
                        {
                            address.AreaId = AreaHelper.GetAreaIdFromCode(Area, dc);
                            dc.SubmitChanges();
                        }
                    }

                    //Lets Acknoledge it now 
                    if (address.PortalId != null)
                        SendRowConfirmationReceived("address", address.PortalId.Value, address.Id, user, dc);

                    // Need to the write invoice details to our accountaddress as well
                    long? PortalAccountId = Convert.ToInt64(msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalaccountid").Select(x => x.Value).FirstOrDefault());
                    // Convert.ToInt64 turns a missing portalaccountid item into 0, so this check
                    // is what skips the linking step for messages without an account.
                    if (PortalAccountId != null && PortalAccountId != 0)
                    {
                        // The portal account id is matched to a local account, and the first live
                        // match is used.
                        Account account = dc.Accounts.Where(x => x.PortalId == PortalAccountId && x.Deleted == false).FirstOrDefault();
                        // A new link row starting now is inserted on every call that names an
                        // account, whether the address was just created or already existed.
                        AccountAddress accountAddress = new AccountAddress()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user
                        };
                        accountAddress.Account = account;
                        accountAddress.Address = address;
                        accountAddress.StartDate = DateTime.Now;
                        dc.AccountAddresses.InsertOnSubmit(accountAddress);
                        dc.SubmitChanges();

                        // The address becomes the account's main address only when the account has
                        // none yet, so an existing main address is kept.
                        if (accountAddress.Account != null && accountAddress.Account.AddressId == null)
                        {
                            accountAddress.Account.Address = address;
                            dc.SubmitChanges();
                        }
                    }

                    // SendAddress receives the saved address Id and the fixed name Portal User.
                    SendAddress(address.Id, "Portal User", dc);
                }
            }

            catch (Exception ex)
            {
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Applies a contact message. It finds or creates the contact by portalcontactid and copies
        /// fields, mapping the portal account and address ids to local ids. After saving, it may
        /// set the contact's address as the account's main address and link the two, then sends the
        /// contact back.
        /// </summary>
        public static void CreateContact(long msgId, String user, ZalroniaDataContext dc)
        {
            try
            {
                ExternalMsg msg = dc.ExternalMsgs.Where(a => a.Deleted == false && a.Id == msgId).FirstOrDefault();
                if (msg != null)
                {
                    long? PortalId = null;
                    bool newContact = false;
                    string portalContactId = msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalcontactid").Select(x => x.Value).FirstOrDefault();
                    if (!String.IsNullOrEmpty(portalContactId)) PortalId = Convert.ToInt64(portalContactId);
                    Contact contact = null;
                    // SingleOrDefault throws when more than one live contact shares the portal id.
                    // The catch then logs the error, and nothing from the message is saved.
                    contact = dc.Contacts.Where(x => x.PortalId == PortalId && x.Deleted == false).SingleOrDefault();
                    if (contact == null)
                    {
                        // New contacts only get creation details here; unlike accounts and
                        // addresses, no active flag is set.
                        contact = new Contact()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user
                        };
                        newContact = true;
                    }

                    foreach (ExternalMsgItem item in msg.ExternalMsgItems.Where(a => a.Deleted == false))
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portalcontactid":
                                contact.PortalId = Convert.ToInt64(item.Value);
                                contact.PortalCreated = true;
                                break;

                            case "account_accountid":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // The value is parsed with Convert.ToInt32, so it must fit in
                                    // 32 bits, and AccountHelper then maps the portal id to the
                                    // local account id.
                                    contact.AccountId = AccountHelper.GetAccountIdFromPortalId(Convert.ToInt32(item.Value), dc);
                                }
                                break;

                            case "address_addressid":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // The address id is mapped the same way, through
                                    // AddressHelper, from the portal id to the local address id.
                                    contact.AddressId = AddressHelper.GetAddressIdFromPortalId(Convert.ToInt32(item.Value), dc);
                                }
                                break;

                            case "contacttype_codetypeid":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // Stored directly as a contact type id, with no mapping.
                                    contact.ContactTypeId = Convert.ToInt32(item.Value);
                                }
                                break;

                            case "displayname":
                                // Text fields are copied as sent, so an empty value blanks the
                                // stored field.
                                contact.DisplayName = item.Value;
                                break;

                            case "email":
                                contact.Email = item.Value;
                                break;

                            case "fax":
                                contact.Fax = item.Value;
                                break;

                            case "firstname":
                                contact.FirstName = item.Value;
                                break;

                            case "jobtitle":
                                contact.JobTitle = item.Value;
                                break;

                            case "mobiletel":
                                contact.MobileTel = item.Value;
                                break;

                            case "monthlyaccountsalesreport":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    contact.MonthlyAccountSalesReport = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "monthlyaccountwastereport":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    contact.MonthlyAccountWasteReport = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "officetel":
                                contact.OfficeTel = item.Value;
                                break;

                            case "receiveemailinvoices":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    contact.ReceiveEmailInvoices = Convert.ToBoolean(item.Value);
                                }
                                break;

                            case "surname":
                                contact.Surname = item.Value;
                                break;

                            case "title":
                                contact.Title = item.Value;
                                break;

                            case "deleted":
                                // The portal can mark a contact deleted, and it is still saved and
                                // sent back. A later message with the same portal id then finds no
                                // live contact and creates a new one.
                                contact.Deleted = Convert.ToBoolean(item.Value);
                                break;

                            case "created":
                                // The portal's creation time replaces the local Created value set
                                // when the contact was built.
                                contact.Created = Convert.ToDateTime(item.Value);
                                break;

                            case "lastedited":
                                contact.LastModified = Convert.ToDateTime(item.Value);
                                break;

                            case "receivemarketinginfobyemail":
                                if (!String.IsNullOrEmpty(item.Value))
                                {
                                    // The portal's marketing-by-email flag is stored in
                                    // ContactPreferencesByEmail.
                                    contact.ContactPreferencesByEmail = Convert.ToBoolean(item.Value);
                                }
                                break;


                        }
                    }

                    // Has to be a new contact
                    if (newContact) dc.Contacts.InsertOnSubmit(contact);
                    // Saving first gives a new contact its Id and commits its AddressId before the
                    // account step reads it.
                    dc.SubmitChanges();

                    //Need to write primary contact details to our account as well
                    long? PortalAccountId = Convert.ToInt64(msg.ExternalMsgItems.Where(a => a.Deleted == false && a.Key == "portalaccountid").Select(x => x.Value).FirstOrDefault());
                    // As in CreateAddress, a missing portalaccountid item converts to 0, and this
                    // check then skips the account step.
                    if (PortalAccountId != null && PortalAccountId != 0)
                    {
                        Account account = dc.Accounts.Where(x => x.PortalId == PortalAccountId && x.Deleted == false).FirstOrDefault();
                        // The account step runs only when the account exists locally and the
                        // contact has a resolved address.
                        if (account != null && contact.AddressId != null)
                        {
                            // Unlike CreateAddress, this replaces the account's main address with
                            // the contact's address even when one is already set. It also adds a
                            // new link row on every such message.
                            account.AddressId = Convert.ToInt32(contact.AddressId);
                        AccountAddress accountAddress = new AccountAddress()
                        {
                            Created = DateTime.Now,
                            CreatedBy = user
                        };
                        accountAddress.AccountId = Convert.ToInt32(account.Id);
                        accountAddress.AddressId = Convert.ToInt32(contact.AddressId);
                        accountAddress.StartDate = DateTime.Now;
                        dc.AccountAddresses.InsertOnSubmit(accountAddress);
                        dc.SubmitChanges();
                        }
                    }

                    // Unlike the other two methods, the contact is sent with the caller's user,
                    // and no row confirmation goes to the portal.
                    SendContact(contact.Id, user, dc);
                }
            }

            catch (Exception ex)
            {
                // As in the other methods, errors are logged and dropped. Saves made before the
                // failure remain in place.
                LogHelper.LogErrorTo4Net(string.Format("An unexpected error occurred in the inbound Website updater. Message: {0}, Stack: {1}", ex.Message, ex.StackTrace));
            }
        }
    }
}
