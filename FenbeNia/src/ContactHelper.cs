/*
 * Reads and writes contact rows through a ZalroniaDataContext. Small helpers pick a name or phone
 * number to show. The CreateUpdateContact overloads fill in defaults and funnel into one
 * ContactParams method, which finds a matching live contact or builds a new one, copies the inputs
 * onto it and saves. The delete methods set a Deleted flag instead of removing rows, and every
 * query here except Delete's lookup by id skips flagged rows. Per-module override flags on
 * contacts are checked for clashes and used to pick a replacement email or mobile number, trying
 * the address first and then the account.
 */
using FenbeNia.External.WebPortal;
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Linq;
using System.Text;
using System.Web.SessionState;
using DataBase = Zalronia.DataBase;

namespace FenbeNia
{
    public class ContactHelper
    {
        /// <summary>
        /// Treats numbers starting 7 or 07 as mobile unless they start 070. So "07700 900123" and
        /// "7700900123" give true, and "0700 123456" gives false. A number with a leading +44 or
        /// leading spaces gives false, since only the raw prefix is tested.
        /// </summary>
        public static bool IsMobile(string phoneNumber)
        {
            return (phoneNumber.StartsWith("7") || phoneNumber.StartsWith("07")) && !phoneNumber.StartsWith("070");
        }

        /// <summary>
        /// Prefers first name and surname joined by a space, trimmed so a missing half leaves no
        /// stray space: FirstName "Ann" with Surname null gives "Ann". Only when both are null or
        /// empty does it fall back to DisplayName, which may itself be null.
        /// </summary>
        public static string GetName(DataBase.Contact contact)
        {
            if (!string.IsNullOrEmpty(contact.FirstName) || !string.IsNullOrEmpty(contact.Surname))
            {
                return (contact.FirstName + " " + contact.Surname).Trim();
            }
            else
            {
                return contact.DisplayName;
            }
        }

        /// <summary>
        /// Mobile wins over office. An empty string, not null, comes back when neither is set, so
        /// callers can concatenate the result without a null check.
        /// </summary>
        public static string GetPrimaryPhoneNumber(DataBase.Contact contact)
        {
            if (!string.IsNullOrEmpty(contact.MobileTel))
            {
                return contact.MobileTel;
            }
            else if (!string.IsNullOrEmpty(contact.OfficeTel))
            {
                return contact.OfficeTel;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// "MobileFirst" and "OfficeFirst" return a single number, the preferred one if present,
        /// else the other. Any other value, null included, lists both. Mobile "07700 1" with office
        /// "0161 2" gives "07700 1" under MobileFirst and "07700 1 / 0161 2" by default. With
        /// neither set the result is an empty string.
        /// </summary>
        public static string CombinePhoneNumbers(DataBase.Contact contact, string contactTelPref)
        {
            string returnVal = "";

            switch (contactTelPref)
            {
                case "MobileFirst":
                    if (!string.IsNullOrEmpty(contact.MobileTel))
                    {
                        returnVal += contact.MobileTel;
                    }
                    else if (!string.IsNullOrEmpty(contact.OfficeTel))
                    {
                        returnVal += contact.OfficeTel;
                    }
                    break;
                case "OfficeFirst":
                    if (!string.IsNullOrEmpty(contact.OfficeTel))
                    {
                        returnVal += contact.OfficeTel;
                    }
                    else if (!string.IsNullOrEmpty(contact.MobileTel))
                    {
                        returnVal += contact.MobileTel;
                    }
                    break;
                default:
                    if (!string.IsNullOrEmpty(contact.MobileTel))
                    {
                        returnVal += contact.MobileTel;
                    }
                    if (!string.IsNullOrEmpty(contact.OfficeTel))
                    {
                        // The separator is added only after a mobile number was written, so an
                        // office-only contact gets no leading " / ".
                        if (returnVal.Length > 0)
                        {
                            returnVal += " / ";
                        }
                        returnVal += contact.OfficeTel;
                    }
                    break;
            }

            return returnVal;
        }


        /// <summary>
        /// These overloads only supply defaults and forward; all matching and saving happens in the
        /// ContactParams method. This one passes an empty fax, display name and job title, false
        /// for email invoices and true for allowUpdate, so a matching contact is overwritten.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName,
                                                string sharedName, string officeTel, string mobileTel, string email,
                                                int? contactTypeId, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, false, user, true, "", dc);
        }

        /// <summary>
        /// Same defaults as above, but the caller chooses allowUpdate. With false, an existing
        /// match is returned unchanged and nothing is saved.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string email, 
                                                int? contactTypeId, string user, bool allowUpdate, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, false, user, allowUpdate, "", dc);
        }

        /// <summary>
        /// Forwards to the full overload with preferences, so a non-null preferences object
        /// replaces all seven preference flags on save.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string email, 
                                                int? contactTypeId, string user, bool allowUpdate, ContactPreferences contactPreferences, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, false, user, allowUpdate, "", contactPreferences, dc);
        }

        /// <summary>
        /// Adds the receive-email-invoices flag; allowUpdate is fixed at true.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName,
                                                string sharedName, string officeTel, string mobileTel, string email,
                                                int? contactTypeId, bool receiveEmailInvoices, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, receiveEmailInvoices, user, true, "", dc);
        }

        /// <summary>
        /// jobTitle comes before user here, whereas in the other overloads it follows allowUpdate,
        /// so positional callers must keep this order.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName,
                                                string sharedName, string officeTel, string mobileTel, string email,
                                                int? contactTypeId, bool receiveEmailInvoices, string jobTitle, string user, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, receiveEmailInvoices, user, true, jobTitle, dc);
        }

        /// <summary>
        /// Passes null preferences, which leaves a matched contact's preference flags as they are.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string email, 
                                                int? contactTypeId, bool receiveEmailInvoices, string user, bool allowUpdate, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, receiveEmailInvoices, user, allowUpdate, "", null, dc);
        }

        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string email, 
                                                int? contactTypeId, bool receiveEmailInvoices, string user, bool allowUpdate, ContactPreferences contactPreferences, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, "", email, "", contactTypeId, receiveEmailInvoices, user, allowUpdate, "", contactPreferences, dc);
        }

        /// <summary>
        /// Takes fax and display name explicitly and forwards through the overload below with
        /// allowUpdate true and no job title.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string fax, 
                                                string email, string displayName, int? contactTypeId, bool receiveEmailInvoices, 
                                                string user, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, fax, email, displayName, contactTypeId, receiveEmailInvoices, user, true, "", dc);
        }

        /// <summary>
        /// Most overloads without a preferences argument end here, passing null preferences on to
        /// the full overload.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string fax, 
                                                string email, string displayName, int? contactTypeId, bool receiveEmailInvoices, 
                                                string user, bool allowUpdate, string jobTitle, ZalroniaDataContext dc)
        {
            return CreateUpdateContact(accountId, addressId, firstName, surName, sharedName, officeTel, mobileTel, fax, email, displayName, contactTypeId, receiveEmailInvoices, user, allowUpdate, jobTitle, null, dc);
        }

        /// <summary>
        /// Bundles every input of the create-or-update path. CreateUpdateContact may rewrite
        /// FirstName and SurName when it splits SharedName, so the caller's instance is changed by
        /// the call.
        /// </summary>
        public class ContactParams
        {
            public int? AccountId { get; set; }
            public int? AddressId { get; set; }
            public string FirstName { get; set; }
            public string SurName { get; set; }
            public string SharedName { get; set; }
            public string OfficeTel { get; set; }
            public string MobileTel { get; set; }
            public string Fax { get; set; }
            public string Email { get; set; }
            public string DisplayName { get; set; }
            public int? ContactTypeId { get; set; }
            public bool ReceiveEmailInvoices { get; set; }
            /// <summary>
            /// Nullable so the docs flag can be left alone: it is written only when it has a value
            /// and AllowReceiveEmailDOCsOverride is true.
            /// </summary>
            public bool? ReceiveEmailDOCs { get; set; }
            public bool AllowUpdate { get; set; }
            public string JobTitle { get; set; }
            public ContactPreferences ContactPreferences { get; set; }
            /// <summary>
            /// Lets a user string carrying one of the finance-sync markers still set
            /// ReceiveEmailInvoices; other users set it regardless of this flag.
            /// </summary>
            public bool AllowReceiveEmailInvoicesOverride { get; set; }
            public bool AllowReceiveEmailDOCsOverride { get; set; }
        }

        /// <summary>
        /// Holds only the two columns the override lookups need, so those queries project these
        /// fields instead of loading whole contacts.
        /// </summary>
        public class ContactContactInfo
        {
            public string Email { get; set; }
            public string MobileTel { get; set; }
        }

        /// <summary>
        /// Finds or creates one contact, copies the parameters onto it and saves. A match must be a
        /// live contact on the same account or the same address. It must also have the same first
        /// name and surname, or, when both names are empty, the same office number or email, or the
        /// same sync shared name. Fields are then overwritten from param, so nulls replace stored
        /// values. Account and address change only when non-null.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(ContactParams param, string user, ZalroniaDataContext dc)
        {
            // Read on every call, with false as the fallback passed to CastAsBool, so shared-name
            // splitting stays on unless the setting turns it off.
            bool creatingFirstAndLastOnly = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("defaultsavenamesurnameseperately", dc), false);
            if (!string.IsNullOrEmpty(param.SharedName) && !creatingFirstAndLastOnly)
            {
                // Splits on single spaces and uses only the first two pieces. "Mary Ann Smith"
                // gives FirstName "Mary" and SurName "Ann". "Smith" alone becomes FirstName, with
                // SurName left as passed. Two spaces in a row make an empty piece, so "Ann  Lee"
                // gives an empty SurName.
                var namesplit = param.SharedName.Split(' ');
                if (!(namesplit.Length > 1))
                {
                    param.FirstName = param.SharedName;              
                }
                else if (namesplit.Length > 1) 
                {
                               
                    param.FirstName = namesplit[0];
                    param.SurName = namesplit[1];             
                }
            }           

            bool isNew = false;
            // Runs after the split, so a shared name matches both through the derived names and
            // through SyncSharedName. The account-or-address clause lets a same-named contact on
            // another address of the same account match. With no ordering, which of several
            // qualifying rows comes back is not fixed.
            var contact = dc.Contacts.Where(x => ((x.FirstName == param.FirstName && x.Surname == param.SurName) 
                || (param.FirstName == "" && param.SurName == "" && x.OfficeTel == param.OfficeTel) 
                || (param.FirstName == "" && param.SurName == "" && x.Email == param.Email) 
                || (param.SharedName != "" && x.SyncSharedName == param.SharedName)) && x.Deleted == false
                && (x.AccountId == param.AccountId || x.AddressId == param.AddressId)).FirstOrDefault();

            // With AllowUpdate false a match is returned as stored; nothing from param is applied
            // and nothing is saved.
            if (contact != null && !param.AllowUpdate)
            {
                return contact;
            }

            if (contact == null)
            {
                // Only new rows get Created, CreatedBy and the initial AddressId; an existing
                // contact keeps its creation stamp.
                contact = new DataBase.Contact { Created = DateTime.Now, AddressId = param.AddressId, CreatedBy = user };
                isNew = true;
            }

            if (param.AccountId != null)
                contact.AccountId = param.AccountId;
            // Assigns the loaded Address entity. When AddressId is null, the existing address link
            // is kept.
            if (param.AddressId != null)
                contact.Address = AddressHelper.GetAddressFromAddressId(param.AddressId, dc);

            // Overwritten even with null or empty; the block below may set it again.
            contact.DisplayName = param.DisplayName;

            contact.FirstName = param.FirstName;
            contact.Surname = param.SurName;
            contact.SyncSharedName = param.SharedName;

            // With names kept separate, an empty display name is built from the two names. "Ann"
            // and a null surname give "Ann " with a trailing space, because concatenation turns
            // null into an empty string and nothing trims here.
            if (creatingFirstAndLastOnly)
            {
                if (!String.IsNullOrEmpty(param.DisplayName))
                {
                    contact.DisplayName = param.DisplayName;
                }
                else
                {
                    contact.DisplayName = param.FirstName + " " + param.SurName;
                }
            }

            // Phone, fax, type and job title always come from param, so passing null or empty
            // clears the stored value on an update.
            contact.OfficeTel = param.OfficeTel;
            contact.MobileTel = param.MobileTel;
            contact.Fax = param.Fax;
            contact.ContactTypeId = param.ContactTypeId;
            contact.JobTitle = param.JobTitle;

            bool IsSageUser = false;
            // Finance-sync callers are recognised only by one of these markers appearing anywhere
            // in the user string.
            if (!string.IsNullOrEmpty(user) && (user.Contains("Sage50Odbc") || user.Contains("Sage200") || user.Contains("AccessDimensions")))
            {
                IsSageUser = true;
            }

            // Such users change Email only when the financeaccsyncallowemailchange setting allows
            // it, which defaults to true; all other users always write Email.
            if (!IsSageUser || (IsSageUser && SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("financeaccsyncallowemailchange", dc), true)))
            {
                contact.Email = param.Email;
            }

            // Other users always write the invoice flag. Sync users write it only with the
            // override set; otherwise the stored value survives.
            if ((String.IsNullOrEmpty(user) || !IsSageUser) || 
                (IsSageUser && param.AllowReceiveEmailInvoicesOverride))
            {
                contact.ReceiveEmailInvoices = param.ReceiveEmailInvoices;
                LogHelper.LogEventTo4Net("contact.ReceiveEmailInvoices set to " + param.ReceiveEmailInvoices);
            }
            // Unlike the invoice flag, this is gated only on the override and a value, not on the
            // user. The positional overloads never set it, so through them the stored flag is
            // kept.
            if (param.AllowReceiveEmailDOCsOverride && param.ReceiveEmailDOCs.HasValue)
            {
                contact.ReceiveEmailDocs = param.ReceiveEmailDOCs.Value;
                LogHelper.LogEventTo4Net("contact.ReceiveEmailDocs set to " + param.ReceiveEmailDOCs);
            }

            // Null preferences leave all seven stored flags unchanged. A non-null object writes
            // all seven, false values included.
            if (param.ContactPreferences != null)
            {
                contact.ContactPreferencesByTelephone = param.ContactPreferences.CPTelephone;
                contact.ContactPreferencesByTexts = param.ContactPreferences.CPText;
                contact.ContactPreferencesByEmail = param.ContactPreferences.CPEmail;
                contact.ContactPreferencesByMailshot = param.ContactPreferences.CPMailshot;
                contact.ContactPreferencesByLetter = param.ContactPreferences.CPLetter;
                contact.ContactPreferencesByDecisionMaker = param.ContactPreferences.CPDecisionMaker;
                contact.ContactPreferencesByOther = param.ContactPreferences.CPOther;
            }

            // For a new contact Id is not assigned yet at this point, because the insert only
            // happens in SubmitChanges below.
            LogHelper.LogEventTo4Net(user + " " + contact.Id + " " + contact.FirstName + " " + contact.Surname + " " + contact.ReceiveEmailInvoices + " " + contact.Email);
            

            // New rows are queued for insert. Existing ones are already tracked by dc, so only the
            // modified stamps are set before the shared save.
            if (isNew)
            {
                dc.Contacts.InsertOnSubmit(contact);
            }
            else
            {
                contact.LastModified = DateTime.Now;
                contact.LastModifiedUser = user;
            }
            // One save commits the insert or update; if it throws, the closing log line and the
            // return are skipped.
            dc.SubmitChanges();
            LogHelper.LogEventTo4Net("Account contact updated/created");
            return contact;
        }

        /// <summary>
        /// Copies its arguments into ContactParams, leaving ReceiveEmailDOCs null and both override
        /// flags false. So through this path a sync user cannot change the invoice flag, and the
        /// docs flag is never written.
        /// </summary>
        public static DataBase.Contact CreateUpdateContact(int? accountId, int? addressId, string firstName, string surName, 
                                                string sharedName, string officeTel, string mobileTel, string fax, 
                                                string email, string displayName, int? contactTypeId, bool receiveEmailInvoices, 
                                                string user, bool allowUpdate, string jobTitle, ContactPreferences contactPreferences, ZalroniaDataContext dc)
        {
            var param = new ContactParams
            {
                AccountId = accountId,
                AddressId = addressId,
                FirstName = firstName,
                SurName = surName,
                SharedName = sharedName,
                OfficeTel = officeTel,
                MobileTel = mobileTel,
                Fax = fax,
                Email = email,
                DisplayName = displayName,
                ContactTypeId = contactTypeId,
                ReceiveEmailInvoices = receiveEmailInvoices,
                AllowUpdate = allowUpdate,
                JobTitle = jobTitle,
                ContactPreferences = contactPreferences
            };

            return CreateUpdateContact(param, user, dc);
        }

        /// <summary>
        /// Soft delete: the contact with this id, looked up without a Deleted filter, gets the flag
        /// and modified stamps and is saved.
        /// </summary>
        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            var cont = dc.Contacts.SingleOrDefault(a => a.Id == id);
            cont.Deleted = true;
            cont.LastModified = DateTime.Now;
            cont.LastModifiedUser = user;
            dc.SubmitChanges();

            // Runs after SubmitChanges, so the deletion is stored before the portal helpers are
            // called. The contact is sent only if its account is web-enabled, while the user
            // removal runs whenever the portal is enabled.
            if (AppConfig.Value.WebPortalEnabled)
            {
                if (cont.Account != null && cont.Account.WebEnabled) WebPortalHelper.SendContact(id, user, dc);
                UsersHelper.DeleteForContact(id, user, dc);
            }
        }

        /// <summary>
        /// Turns ReceiveEmailInvoices off, in one save, for every live contact on the account that
        /// has it on. With no such contacts the save has nothing to write.
        /// </summary>
        public static void ClearAccountREIEntries(int accountId, string user, ZalroniaDataContext dc)
        {
            var accConts = dc.Contacts.Where(a => a.Deleted == false && a.AccountId == accountId && a.ReceiveEmailInvoices == true);
            foreach (var con in accConts)
            {
                con.ReceiveEmailInvoices = false;
                con.LastModified = DateTime.Now;
                con.LastModifiedUser = user;
            }
            dc.SubmitChanges();
        }

        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user, ZalroniaDataContext dc)
        {
            // Live contacts created within the given dates are flagged; a null date leaves that end
            // open. ToList keeps the same set, so it can be pushed to the portal after the save.
            var cont = dc.Contacts.Where(a => a.Deleted == false
                && (fromDate == null || a.Created >= fromDate)
                && (toDate == null || a.Created <= toDate)).ToList();

            // Each selected contact gets the flag and LastModified before the single save below.
            foreach (var con in cont)
            {
                con.Deleted = true;
                con.LastModified = DateTime.Now;
            }

            dc.SubmitChanges();

            // Portal updates go one contact at a time over the list captured before the save,
            // using each contact's Id.
            if (AppConfig.Value.WebPortalEnabled)
            {
                foreach (var con in cont)
                {
                    if (con.Account != null && con.Account.WebEnabled) WebPortalHelper.SendContact(con.Id, user, dc);
                    UsersHelper.DeleteForContact(con.Id, user, dc);
                }
            }
        }

        /// <summary>
        /// Soft-deletes the account-level contacts, those with no address, of the account found by
        /// number; contacts tied to an address stay. An unknown number gives a null id and nothing
        /// changes. No portal step follows here.
        /// </summary>
        public static void DeleteAll(string accountNo, string user, ZalroniaDataContext dc)
        {
            var accountId = AccountHelper.GetAccountIdFromAccountNo(accountNo, dc, false);
            if (accountId != null)
            {
                var cont = dc.Contacts.Where(a => a.Deleted == false && a.AccountId == accountId && a.AddressId == null);

                foreach (var con in cont)
                {
                    con.Deleted = true;
                    con.LastModified = DateTime.Now;
                    con.LastModifiedUser = user;
                }

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Builds a message listing clashes with per-module override flags, or an empty string when
        /// there are none. For each module whose argument is true, it looks in the same scope for
        /// another live contact, other than contactId, that already has that flag. A null accountId
        /// or addressdId drops that filter: accountId 5 with addressdId null checks every contact
        /// on account 5, and both null check all live contacts.
        /// </summary>
        public static string AnyModuleOverridesAlreadyApplied(long contactId, long? accountId, long? addressdId, bool skipEmailOverride, 
                                                            bool materialEmailOverride, bool rmcEmailOverride, bool tradeEmailOverride, 
                                                            bool hazEmailOverride, ZalroniaDataContext dc)
        {
            StringBuilder issueBuilder = new StringBuilder();
            // Verbatim string, so each entry starts with a line break, then the name, the email
            // and the module label.
            string infoFormat = @"
{0} {1} is currently flagged as the {2} module email override";

            // Built once and reused as the base for each module query below; no query runs until
            // each FirstOrDefault.
            var contacts = dc.Contacts.Where(x => x.Deleted == false && (accountId != null ? x.AccountId == accountId : true) && (addressdId != null ? x.AddressId == addressdId : true) && x.Id != contactId).Select(x => x);
            if (skipEmailOverride) 
            {
                // Only the first flagged contact is reported for each module, even if several have
                // the flag.
                var existingContact = contacts.Where(x => x.SkipEmailOverride).Select(x => new 
                {
                    DisplayName = x.DisplayName,
                    FirstName = x.FirstName,
                    Email = x.Email
                }).
                FirstOrDefault();

                if (existingContact != null)
                {
                    // A null DisplayName falls back to FirstName; an empty DisplayName is used as
                    // it is.
                    issueBuilder.AppendLine(string.Format(infoFormat, existingContact.DisplayName ?? existingContact.FirstName, existingContact.Email, "skip"));
                }
            }
            if (materialEmailOverride) 
            {
                var existingContact = contacts.Where(x => x.MaterialEmailOverride).Select(x => new 
                {
                    DisplayName = x.DisplayName,
                    FirstName = x.FirstName,
                    Email = x.Email
                }).
                FirstOrDefault();

                if (existingContact != null)
                {
                    issueBuilder.AppendLine(string.Format(infoFormat, existingContact.DisplayName ?? existingContact.FirstName, existingContact.Email, "material"));
                }
            }
            if (rmcEmailOverride) 
            {
                var existingContact = contacts.Where(x => x.RMCEmailOverride).Select(x => new 
                {
                    DisplayName = x.DisplayName,
                    FirstName = x.FirstName,
                    Email = x.Email

                }).
                FirstOrDefault();

                if (existingContact != null)
                {
                    issueBuilder.AppendLine(string.Format(infoFormat, existingContact.DisplayName ?? existingContact.FirstName, existingContact.Email, "rmc"));
                }
            }
            if (tradeEmailOverride) 
            {
                var existingContact = contacts.Where(x => x.TradeEmailOverride).Select(x => new 
                {
                    DisplayName = x.DisplayName,
                    FirstName = x.FirstName,
                    Email = x.Email
                }).
                FirstOrDefault();

                if (existingContact != null)
                {
                    issueBuilder.AppendLine(string.Format(infoFormat, existingContact.DisplayName ?? existingContact.FirstName, existingContact.Email, "trade"));
                }
            }
            if (hazEmailOverride) 
            {
                var existingContact = contacts.Where(x => x.HazEmailOverride).Select(x => new 
                {
                    DisplayName = x.DisplayName,
                    FirstName = x.FirstName,
                    Email = x.Email
                }).
                FirstOrDefault();

                if (existingContact != null)
                {
                    issueBuilder.AppendLine(string.Format(infoFormat, existingContact.DisplayName ?? existingContact.FirstName, existingContact.Email, "haz"));
                }
            }

            // The closing instruction is added only when at least one clash was found, so an empty
            // return still means no clashes.
            if (issueBuilder.Length > 0) 
            {
                issueBuilder.AppendLine("Please ensure any overrides have been removed from other contacts for this account/address before applying them to a new contact. ");
            }

            return issueBuilder.ToString();
        }

        /// <summary>
        /// The address-level override wins. The account's flagged contact is tried only when no
        /// address was given, no contact there is flagged, or its email is null or empty. An
        /// address override contact with an empty email therefore falls back to the account's
        /// override contact. Null means no override email was found.
        /// </summary>
        public static string CheckForOverrideEmail(long? accountId, long? addressId, ModuleType moduleType, ZalroniaDataContext dc)
        {
            string returnVal = null;

            if (addressId != null)
            {
                var moduleOverideAddressContact = GetOverrideContactContactInfo(dc.Contacts.Where(x => x.AddressId == addressId && x.Deleted == false), moduleType);

                if (moduleOverideAddressContact != null)
                {
                    returnVal = moduleOverideAddressContact.Email;
                } 
            }

            if (string.IsNullOrEmpty(returnVal) && accountId != null)
            {
                var moduleOverideAccContact = GetOverrideContactContactInfo(dc.Contacts.Where(x => x.AccountId == accountId && x.Deleted == false), moduleType);
                
                if (moduleOverideAccContact != null)
                {
                    returnVal = moduleOverideAccContact.Email;
                } 
            }

            return returnVal;
        }

        /// <summary>
        /// Same address-then-account fallback as the email lookup, but returning MobileTel. The
        /// module's email-override flag is what marks the contact here too.
        /// </summary>
        public static string CheckForOverrideMobileTel(long? accountId, long? addressId, ModuleType moduleType, ZalroniaDataContext dc)
        {
            string returnVal = null;

            if (addressId != null)
            {
                var moduleOverideAddressContact = GetOverrideContactContactInfo(dc.Contacts.Where(x => x.AddressId == addressId && x.Deleted == false), moduleType);

                if (moduleOverideAddressContact != null)
                {
                    returnVal = moduleOverideAddressContact.MobileTel;
                } 
            }

            if (string.IsNullOrEmpty(returnVal) && accountId != null)
            {
                var moduleOverideAccContact = GetOverrideContactContactInfo(dc.Contacts.Where(x => x.AccountId == accountId && x.Deleted == false), moduleType);
                
                if (moduleOverideAccContact != null)
                {
                    returnVal = moduleOverideAccContact.MobileTel;
                } 
            }

            return returnVal;
        }

        /// <summary>
        /// Filters on the flag column for the given module and takes the first flagged contact's
        /// email and mobile. A module value with no case below returns null.
        /// </summary>
        private static ContactContactInfo GetOverrideContactContactInfo(IQueryable<DataBase.Contact> contactQry, ModuleType moduleType)
        {
            ContactContactInfo moduleOverrideContact = null;

            switch (moduleType)
            {
                case ModuleType.Skip:
                    moduleOverrideContact = contactQry.Where(x => x.SkipEmailOverride).Select(x => new ContactContactInfo {
                        Email = x.Email,
                        MobileTel = x.MobileTel,
                    }).FirstOrDefault();
                    break;
                case ModuleType.Material:
                    moduleOverrideContact = contactQry.Where(x => x.MaterialEmailOverride).Select(x => new ContactContactInfo {
                        Email = x.Email,
                        MobileTel = x.MobileTel,
                    }).FirstOrDefault();
                    break;
                case ModuleType.RMC:
                    moduleOverrideContact = contactQry.Where(x => x.RMCEmailOverride).Select(x => new ContactContactInfo {
                        Email = x.Email,
                        MobileTel = x.MobileTel,
                    }).FirstOrDefault();
                    break;
                case ModuleType.Trade:
                    moduleOverrideContact = contactQry.Where(x => x.TradeEmailOverride).Select(x => new ContactContactInfo {
                        Email = x.Email,
                        MobileTel = x.MobileTel,
                    }).FirstOrDefault();
                    break;
                case ModuleType.HAZ:
                    moduleOverrideContact = contactQry.Where(x => x.HazEmailOverride).Select(x => new ContactContactInfo {
                        Email = x.Email,
                        MobileTel = x.MobileTel
                    }).FirstOrDefault();
                    break;
            }
            
            return moduleOverrideContact;
        }

        public class ContactDisplay
        {
            public string Type { get; set; }
            public string ContactText { get; set; }
        }

        /// <summary>
        /// Flattened contact summary. SmsPreference is not filled by the two queries below, so it
        /// stays false.
        /// </summary>
        public class BasicContactData
        {
            public int? Id { get; set; }
            public string Name { get; set; }
            public string Surname { get; set; }
            public string Email { get; set; }
            public string Tel { get; set; }                        
            public bool EmailPreference { get; set; }
            public bool SmsPreference { get; set; }
            public string Type { get; set; }
            public string DisplayName { get; set; }
        }

        /// <summary>
        /// Returns the first live contact on the address, or null. A non-empty contactType filters
        /// on the type's code, but a contact with no type passes anyway, so an untyped contact can
        /// come back for a typed request. Tel carries only the mobile number. DisplayName falls
        /// back to the two names joined by a space and is cleaned up below.
        /// </summary>
        public static BasicContactData GetBasicContactDataByAddressId(int? addressId, string contactType, ZalroniaDataContext dc)
        {
            var contactData = dc.Contacts                
                .Where(c => c.Deleted == false
                    && c.AddressId == addressId
                    && (contactType != null && contactType != "" && c.ContactTypeId != null ? c.ContactType.Code == contactType : true)
                )
                .Select(c => new BasicContactData
                        {
                            Name = c.FirstName,
                            Surname = c.Surname,
                            DisplayName = (c.DisplayName == null || c.DisplayName == "") ? ((c.FirstName ?? "") + " " + (c.Surname ?? "")) : c.DisplayName,
                            Email = c.Email,
                            EmailPreference = c.ContactPreferencesByEmail,
                            Id = c.Id,
                            Tel = c.MobileTel,
                            Type = c.ContactTypeId != null ? c.ContactType.Code : ""
                        })
                .FirstOrDefault();

            if (contactData != null)
            {
                // If both names were null or empty, only the joining space is left, and it becomes
                // null. Otherwise trimming removes the gap left by a missing name, so "Ann "
                // becomes "Ann".
                if (contactData.DisplayName == " ")
                {
                    contactData.DisplayName = null;
                }
                else if (!string.IsNullOrEmpty(contactData.DisplayName))
                {
                    contactData.DisplayName = contactData.DisplayName.Trim();
                }
            }
            
            return contactData;
        }

        /// <summary>
        /// Same query and clean-up as the address version, keyed on the account; a contact that
        /// also has an address can still be returned.
        /// </summary>
        public static BasicContactData GetBasicContactDataByAccountId(int? accountId, string contactType, ZalroniaDataContext dc)
        {
            var contactData = dc.Contacts
                .Where(c => c.Deleted == false
                    && c.AccountId == accountId
                    && (contactType != null && contactType != "" && c.ContactTypeId != null ? c.ContactType.Code == contactType : true)
                )
                .Select(c => new BasicContactData
                        {
                            Name = c.FirstName,
                            Surname = c.Surname,
                            DisplayName = (c.DisplayName == null || c.DisplayName == "") ? ((c.FirstName ?? "") + " " + (c.Surname ?? "")) : c.DisplayName,
                            Email = c.Email,
                            EmailPreference = c.ContactPreferencesByEmail,
                            Id = c.Id,
                            Tel = c.MobileTel,
                            Type = c.ContactTypeId != null ? c.ContactType.Code : ""
                        })
                .FirstOrDefault();

            if (contactData != null)
            {
                if (contactData.DisplayName == " ")
                {
                    contactData.DisplayName = null;
                }
                else if (!string.IsNullOrEmpty(contactData.DisplayName))
                {
                    contactData.DisplayName = contactData.DisplayName.Trim();
                }
            }

            return contactData;
        }

        /// <summary>
        /// Seven independent flags, copied one-to-one onto the contact's ContactPreferencesBy
        /// columns when a non-null instance reaches CreateUpdateContact.
        /// </summary>
        public class ContactPreferences
        {
            public bool CPTelephone { get; set; }
            public bool CPText { get; set; }
            public bool CPEmail { get; set; }
            public bool CPMailshot { get; set; }
            public bool CPLetter { get; set; }
            public bool CPDecisionMaker { get; set; }
            public bool CPOther { get; set; }
        }
    }
}
