/*
 * Keeps portal user records and their links to accounts, sites and areas, working through the
 * caller's data context, logging each change and passing the result to the web portal. Creating or
 * updating a user, promoting one to admin and adding a link all commit with SubmitChanges first.
 * They then log against the user Id that the commit has assigned, and finally hand the record to
 * WebPortalHelper to send. Deleting a user or removing a link is soft: it sets Deleted, commits,
 * and queues a delete exchange message through the inherited CreateHeaderSection and SaveToQue.
 * The wscreatedby argument fills the Created and LastModified audit fields throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zalronia.Core;
using Zalronia.Core.External;
using System.IO;
using Zalronia.DataBase;
using System.Net.Mail;
using FenbeNia.Reporting;

namespace FenbeNia.External.WebPortal
{
   /// <summary>
   /// Web portal users helper class.
   /// </summary>
   public class UsersHelper : ExternalBase
   {
      /// <summary>
      /// Inserts or updates a portal user and returns its Id. A null userId, or one that matches no
      /// row, produces a new user. The steps run in a fixed order: compare old and new values,
      /// assign the fields, commit, log, send to the portal, email, then link accounts. Linking
      /// comes after the commit because AddAccountToUser needs the user's Id. Type is used as an
      /// index into userTypes, so it must lie in 0 to 4.
      /// </summary>
      public static int CreateUpdateUser(int? userId, int? accountId, string username, string password, bool enabled, bool mayUploadDocs, bool mayViewInvoices,
         int type, bool deleted, int? contactId, bool restrictDates, DateTime? fromDate, DateTime? toDate, string wscreatedby, int? supplierId, ZalroniaDataContext dc)
      {
         // Replaced by the looked-up row when userId is given; on that path only the lookup result
         // decides whether the user is new.
         WebPortalUser user = new WebPortalUser();

         bool isNew = true;

         if(userId != null)
         {
            // FirstOrDefault returns null for an unknown Id, which sends control to the insert
            // branch below with isNew reset to true.
            user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();
            isNew = false;
         }

         if(user == null)
         {
            user = new WebPortalUser
            {
               Created = DateTime.Now,
               CreatedBy = wscreatedby
            };
            // Queued for insert; the user gets its database Id only at the SubmitChanges further
            // down.
            dc.WebPortalUsers.InsertOnSubmit(user);
            isNew = true;
         }

         // Holds one audit line per changed field and is filled only for existing users.
         List<string> changes = new List<string>();

         // Position equals the numeric type code, so type 1 gives "Admin" and type 4 gives
         // "Supplier".
         string[] userTypes = new string[]
         {
           "Standard","Admin","Site","Area", "Supplier"
         };

         // The comparison must happen before the assignments below overwrite the stored values it
         // reads from.
         if(!isNew)
         {
            if(user.Username != username) changes.Add(string.Format("username changed from {0}", user.Username));
            if(user.Password != password) changes.Add("password changed");
            if(user.Enabled != enabled) changes.Add((enabled ? "enabled" : "disabled"));
            if(user.MayViewInvoices != mayViewInvoices) changes.Add(string.Format("may view invoices changed from {0} to {1}", user.MayViewInvoices, mayViewInvoices));
            if(user.MayUploadDocs != mayUploadDocs) changes.Add(string.Format("may upload documents changed from {0} to {1}", user.MayUploadDocs, mayUploadDocs));
            if(user.Type != type) changes.Add(string.Format("type changed from {0} to {1}", userTypes[Convert.ToInt16(user.Type)], userTypes[Convert.ToInt16(type)]));

            // Added on every update, so an existing user always gets at least one "Updated" log
            // entry even when nothing differs.
            changes.Add(string.Format("Updated"));
         }

         user.LastModified = DateTime.Now;
         user.LastModifiedBy = wscreatedby;
         user.Username = username;
         user.Password = password;
         user.Enabled = enabled;
         user.MayUploadDocs = mayUploadDocs;
         user.MayViewInvoices = mayViewInvoices;
         user.Type = type;
         user.ContactId = contactId;
         user.Deleted = deleted;
         user.RestrictDates = restrictDates;
         user.FromDate = fromDate;
         user.ToDate = toDate;
         user.SupplierId = supplierId;

         // Commits the user row so that user.Id holds the real key for the logs, the portal
         // message and the account links.
         dc.SubmitChanges();

         // Each change is written as its own log entry, for example "Portal User bob@x password
         // changed".
         foreach(string change in changes) LoggedDataHelper.Log(LogAction.Change, string.Format("Portal User {0} {1}", username, change), null, null,
            user.Id.ToString(), LogType.WebPortal, dc);
         if(isNew) LoggedDataHelper.Log(LogAction.Create, string.Format("Portal user {0} Created, Type {1}", username, userTypes[Convert.ToInt16(type)]), null, 
            null, user.Id.ToString(), LogType.WebPortal, dc);

         // Sends the user to the portal whether it was inserted or updated.
         WebPortalHelper.SendPortalUser(user, wscreatedby, dc);

         // If no configuration is loaded, no email is sent and processing continues with account
         // linking.
         AppConfig cfg = AppConfig.Value;
         if(cfg != null)
         {
            if(isNew)
            {
               // The username doubles as the recipient address, and placeholders in the subject
               // and body are filled by SubstitutePortalUserFields.
               if(cfg.WebPortal.UserCreateEmail_Enabled)
               {
                  MailHelper.EmailParameters emailParams = new MailHelper.EmailParameters()
                  {
                     Type = EmailType.Process,
                     ToAddressString = username,
                     LookupId = user.Id.ToString(),
                     LogMailSend = true,
                     MailMessage = new MailMessage()
                     {
                        Subject = SubstitutePortalUserFields(cfg.WebPortal.UserCreateEmail_Subject, user, username, password, dc),
                        Body = SubstitutePortalUserFields(cfg.WebPortal.UserCreateEmail_Body, user, username, password, dc),
                        Priority = MailPriority.Normal
                     }
                  };

                  // The empty second argument is passed as it stands.
                  MailHelper.SendMail(emailParams, "", dc);
               }
            }
            else
            {
               // The update email is chosen whenever isNew is false, even when no field changed.
               if(cfg.WebPortal.UserUpdatedEmail_Enabled)
               {
                  MailHelper.EmailParameters emailParams = new MailHelper.EmailParameters()
                  {
                     Type = EmailType.Process,
                     ToAddressString = username,
                     LookupId = user.Id.ToString(),
                     LogMailSend = true,
                     MailMessage = new MailMessage()
                     {
                        Subject = SubstitutePortalUserFields(cfg.WebPortal.UserUpdatedEmail_Subject, user, username, password, dc),
                        Body = SubstitutePortalUserFields(cfg.WebPortal.UserUpdatedEmail_Body, user, username, password, dc),
                        Priority = MailPriority.Normal
                     }
                  };

                  MailHelper.SendMail(emailParams, "", dc);
               }
            }
         }

         // AddAccountToUser commits, logs and sends the link to the portal on its own, so this
         // adds further round trips after the user commit.
         if(accountId != null)
         {
            AddAccountToUser(user.Id, (int)accountId, wscreatedby, dc);
         }

         // Links the account that owns the contact's address automatically. It is skipped if the
         // contact has no address, the address maps to no account, or an undeleted link to that
         // account already exists.
         if(user.Contact != null)
         {
            if(user.Contact.AddressId != null)
            {
               int? _accountId = AccountAddressHelper.GetAccountIdForAddress(user.Contact.AddressId.Value, dc);

               if(!user.WebPortalUserAccounts.Any(a => a.AccountId == _accountId && a.Deleted == false) && _accountId != null)
               {
                  AddAccountToUser(user.Id, (int)_accountId, wscreatedby, dc);
               }
            }
         }

         return user.Id;
      }

      /// <summary>
      /// Fills the template placeholders for company name, portal link, email and password, and
      /// returns the result. It throws if val is null because Replace is called on it directly.
      /// </summary>
      public static string SubstitutePortalUserFields(string val, WebPortalUser user, string username, string password, ZalroniaDataContext dc)
      {
         val = val.Replace("@CompanyName", SettingsHelper.LoadSetting("companyname", dc));
         // The portal URL setting becomes both the href and the visible text of an HTML anchor.
         val = val.Replace("@PortalLink", string.Format("<a href='{0}'>{0}</a>", SettingsHelper.LoadSetting("webportalurl", dc)));
         val = val.Replace("@Email", username);
         // For example, password "abc" turns @PasswordChange into "Password: abc", while a blank
         // password removes the placeholder entirely.
         if(!string.IsNullOrWhiteSpace(password))
         {
            val = val.Replace("@PasswordChange", "Password: " + password);
         }
         else
         {
            val = val.Replace("@PasswordChange", "");
         }
         // This must run after the @PasswordChange replacement. Otherwise "@Password" would match
         // the start of "@PasswordChange" and leave a stray "Change" behind.
         val = val.Replace("@Password", password);

         return val;
      }

      /// <summary>
      /// Gives Admin type to the undeleted user with this username, commits, logs and re-sends the
      /// user to the portal. It does nothing if no such user exists.
      /// </summary>
      public static void UpdateUserAsAdmin(string username, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUser user = dc.WebPortalUsers.Where(a => a.Username == username && a.Deleted == false).FirstOrDefault();

         if(user != null)
         {
            user.LastModified = DateTime.Now;
            user.LastModifiedBy = wscreatedby;
            user.Type = (int)WebPortalType.Admin;

            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Change, string.Format("Portal User {0} {1}", username, "has been given Admin rights"), null, null,
               user.Id.ToString(), LogType.WebPortal, dc);

            WebPortalHelper.SendPortalUser(user, wscreatedby, dc);
         }
      }

      /// <summary>
      /// Acts only on the first user linked to the contact and does not filter on Deleted, so an
      /// already deleted user can be matched and processed again.
      /// </summary>
      public static void DeleteForContact(int contactId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUser user = dc.WebPortalUsers.Where(u=> u.ContactId == contactId).FirstOrDefault();
         
         if(user != null)
            DeleteUser(user.Id, wscreatedby, dc);
      }

      /// <summary>
      /// Soft-deletes the user by setting Deleted, then queues a portal delete message that carries
      /// only the user's Id. An unknown Id is ignored.
      /// </summary>
      public static void DeleteUser(int userId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUser user = dc.WebPortalUsers.Where(u => u.Id == userId).FirstOrDefault();

         if(user != null)
         {
            user.Deleted = true;

            dc.SubmitChanges();

            // The header names the "w5portaluser" record type with a Delete action, and the "id"
            // item identifies the record for the receiving side.
            ExchangeItem eix = CreateHeaderSection(user.Id, "w5portaluser", DataType.Delete);
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "id",
               Value = user.Id.ToString()
            });

            // The user Id as a string is passed as the queue lookup key.
            SaveToQue(TargetType.WebPortal, eix, user.Id.ToString(), wscreatedby, dc);

            LoggedDataHelper.Log(LogAction.Delete, string.Format("Portal user {0} Deleted", user.Username), null, null,
               user.Id.ToString(), LogType.WebPortal, dc);
         }
      }

      /// <summary>
      /// Links a user to an account and pushes the link to the portal. An existing row for the same
      /// pair is reused and undeleted, whether or not it was deleted, so repeated calls never
      /// create duplicate rows.
      /// </summary>
      public static void AddAccountToUser(int userId, int accountId, string wscreatedby, ZalroniaDataContext dc)
      {
         // Deleted is not part of this filter, so a soft-deleted link is found and revived rather
         // than duplicated.
         WebPortalUserAccount userAccount = dc.WebPortalUserAccounts.Where(a => a.WebPortalUserId == userId && a.AccountId == accountId).FirstOrDefault();

         if(userAccount != null)
         {
            userAccount.Deleted = false;
            userAccount.LastModified = DateTime.Now;
            userAccount.LastModifiedBy = wscreatedby;
         }
         else
         {
            userAccount = new WebPortalUserAccount()
            {
               Created = DateTime.Now,
               CreatedBy = wscreatedby,
               WebPortalUserId = userId,
               AccountId = accountId
            };
            dc.WebPortalUserAccounts.InsertOnSubmit(userAccount);
         }


         dc.SubmitChanges();

         // The user is reloaded only to get the username for the log text; it is assumed to exist.
         WebPortalUser user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();

         string accountCode = AccountHelper.GetAccountCodeFromAccountId(accountId, dc);

         LoggedDataHelper.Log(LogAction.Change, string.Format("Account {0} added to portal user {1}", accountCode, user.Username), null, null,
            user.Id.ToString(), LogType.WebPortal, dc);

         // Runs even when the link was already active, so calling this again re-sends the same
         // link.
         WebPortalHelper.SendPortalUserAccountLink(userAccount, wscreatedby, dc);
      }

      /// <summary>
      /// Works the same way as AddAccountToUser, but keys the link on the site address instead of
      /// the account.
      /// </summary>
      public static void AddSiteToUser(int userId, int addressId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUserAccount userAccount = dc.WebPortalUserAccounts.Where(a => a.WebPortalUserId == userId && a.AddressId == addressId).FirstOrDefault();

         if(userAccount != null)
         {
            userAccount.Deleted = false;
            userAccount.LastModified = DateTime.Now;
            userAccount.LastModifiedBy = wscreatedby;
         }
         else
         {
            userAccount = new WebPortalUserAccount()
            {
               Created = DateTime.Now,
               CreatedBy = wscreatedby,
               WebPortalUserId = userId,
               AddressId = addressId
            };
            dc.WebPortalUserAccounts.InsertOnSubmit(userAccount);
         }

         dc.SubmitChanges();

         WebPortalUser user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();

         // The readable address name is used only for the log message.
         string addressName = AddressHelper.GetAddressNameFromAddressId(addressId, dc);

         LoggedDataHelper.Log(LogAction.Change, string.Format("Site {0} added to portal user {1}", addressName, user.Username), null, null,
            user.Id.ToString(), LogType.WebPortal, dc);

         WebPortalHelper.SendPortalUserAccountLink(userAccount, wscreatedby, dc);
      }

      /// <summary>
      /// Works the same way as AddAccountToUser, but keys the link on the area instead of the
      /// account.
      /// </summary>
      public static void AddAreaToUser(int userId, int areaId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUserAccount userAccount = dc.WebPortalUserAccounts.Where(a => a.WebPortalUserId == userId && a.AreaId == areaId).FirstOrDefault();

         if(userAccount != null)
         {
            userAccount.Deleted = false;
            userAccount.LastModified = DateTime.Now;
            userAccount.LastModifiedBy = wscreatedby;
         }
         else
         {
            userAccount = new WebPortalUserAccount()
            {
               Created = DateTime.Now,
               CreatedBy = wscreatedby,
               WebPortalUserId = userId,
               AreaId = areaId
            };
            dc.WebPortalUserAccounts.InsertOnSubmit(userAccount);
         }

         dc.SubmitChanges();

         WebPortalUser user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();

         // The area code is used only for the log message.
         string areaCode = FenbeNia.Lookups.AreaHelper.GetAreaCodeFromId(areaId, dc);

         LoggedDataHelper.Log(LogAction.Change, string.Format("Area {0} added to portal user {1}", areaCode, user.Username), null, null,
            user.Id.ToString(), LogType.WebPortal, dc);

         WebPortalHelper.SendPortalUserAccountLink(userAccount, wscreatedby, dc);
      }

      /// <summary>
      /// Soft-deletes the user-to-account link and queues a portal delete message. An unknown pair
      /// does nothing.
      /// </summary>
      public static void RemoveAccountFromUser(int userId, int accountId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUserAccount userAccount = dc.WebPortalUserAccounts.Where(a => a.WebPortalUserId == userId && a.AccountId == accountId).FirstOrDefault();

         if(userAccount != null)
         {
            // Records the earlier state so that removing an already removed link writes no second
            // log entry, while the delete message below is still queued.
            bool wasDeleted = userAccount.Deleted;

            userAccount.Deleted = true;
            userAccount.LastModified = DateTime.Now;
            userAccount.LastModifiedBy = wscreatedby;

            dc.SubmitChanges();

            WebPortalUser user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();

            string accountCode = AccountHelper.GetAccountCodeFromAccountId(accountId, dc);

            if(!wasDeleted) LoggedDataHelper.Log(LogAction.Change, string.Format("Account {0} removed from portal user {1}", accountCode, user.Username), null, null,
               user.Id.ToString(), LogType.WebPortal, dc);
         }

         // Repeats the null check of the earlier block; the delete message is built from the same
         // row.
         if(userAccount != null)
         {
            // The header names the "w5portaluseraccount" record type with a Delete action, for the
            // link row identified by its own Id.
            ExchangeItem eix = CreateHeaderSection(userAccount.Id, "w5portaluseraccount", DataType.Delete);
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "id",
               Value = userAccount.Id.ToString()
            });

            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "userwid",
               Value = userAccount.WebPortalUser.Id.ToString()
            });
            // The account Id is read through the Account navigation property, so the link row must
            // have an account attached.
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "accountwid",
               Value = userAccount.Account.Id.ToString()
            });

            SaveToQue(TargetType.WebPortal, eix, userAccount.Id.ToString(), wscreatedby, dc);
         }
      }

      /// <summary>
      /// Soft-deletes the user-to-site link. It logs only if the link was active before, and always
      /// queues a delete message that carries the address Id.
      /// </summary>
      public static void RemoveSiteFromUser(int userId, int addressId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUserAccount userAccount = dc.WebPortalUserAccounts.Where(a => a.WebPortalUserId == userId && a.AddressId == addressId).FirstOrDefault();

         if(userAccount != null)
         {
            bool wasDeleted = userAccount.Deleted;

            userAccount.Deleted = true;
            userAccount.LastModified = DateTime.Now;
            userAccount.LastModifiedBy = wscreatedby;

            dc.SubmitChanges();

            WebPortalUser user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();

            string addressName = AddressHelper.GetAddressNameFromAddressId(addressId, dc);

            if(!wasDeleted) LoggedDataHelper.Log(LogAction.Change, string.Format("Site {0} removed from portal user {1}", addressName, user.Username), null, null,
               user.Id.ToString(), LogType.WebPortal, dc);

            ExchangeItem eix = CreateHeaderSection(userAccount.Id, "w5portaluseraccount", DataType.Delete);
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "id",
               Value = userAccount.Id.ToString()
            });

            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "userwid",
               Value = userAccount.WebPortalUser.Id.ToString()
            });
            // AddressId is nullable, so ToString gives an empty string when it is null.
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "addresswid",
               Value = userAccount.AddressId.ToString()
            });

            SaveToQue(TargetType.WebPortal, eix, userAccount.Id.ToString(), wscreatedby, dc);
         }
      }

      /// <summary>
      /// Soft-deletes the user-to-area link. It logs only on the first removal and queues a delete
      /// message that carries the area Id.
      /// </summary>
      public static void RemoveAreaFromUser(int userId, int areaId, string wscreatedby, ZalroniaDataContext dc)
      {
         WebPortalUserAccount userAccount = dc.WebPortalUserAccounts.Where(a => a.WebPortalUserId == userId && a.AreaId == areaId).FirstOrDefault();

         if(userAccount != null)
         {
            bool wasDeleted = userAccount.Deleted;

            userAccount.Deleted = true;
            userAccount.LastModified = DateTime.Now;
            userAccount.LastModifiedBy = wscreatedby;

            dc.SubmitChanges();

            WebPortalUser user = dc.WebPortalUsers.Where(a => a.Id == userId).FirstOrDefault();

            // Despite the variable name, this holds the area code returned by GetAreaCodeFromId.
            string areaName = FenbeNia.Lookups.AreaHelper.GetAreaCodeFromId(areaId, dc);

            if(!wasDeleted) LoggedDataHelper.Log(LogAction.Change, string.Format("Area {0} removed from portal user {1}", areaName, user.Username), null, null,
               user.Id.ToString(), LogType.WebPortal, dc);

            ExchangeItem eix = CreateHeaderSection(userAccount.Id, "w5portaluseraccount", DataType.Delete);
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "id",
               Value = userAccount.Id.ToString()
            });

            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "userwid",
               Value = userAccount.WebPortalUser.Id.ToString()
            });
            eix.Items.Add(new ExchangeRecordItem
            {
               Name = "areawid",
               Value = userAccount.AreaId.ToString()
            });

            // Queued under the link row's Id, the same key used by the other removal methods.
            SaveToQue(TargetType.WebPortal, eix, userAccount.Id.ToString(), wscreatedby, dc);
         }
      }

   }

}
