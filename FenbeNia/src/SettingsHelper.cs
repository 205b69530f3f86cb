/*
 * Issues sequential document and order numbers, reads and writes key/value rows in the Settings
 * table through a ZalroniaDataContext, and adds string-to-type conversion extensions used when
 * reading those values. Most number generators do one of two things: call a database procedure
 * when the matching ExtractionType setting is "2" or unset, or read a counter with LoadSetting,
 * add one and write it back with SaveSetting. Invoice, purchase and self-billed numbers may be
 * kept on the Company row instead of in Settings. Settings writes other than SaveUserSetting all
 * pass through the SaveSetting overload that takes a user, which does nothing while
 * AppConfig.LoadingSettings is set and logs each change. Invoice and ticket numbering keep static
 * state guarded by locks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using Zalronia.DataBase;
using Zalronia.Core;
using System.Net.Http.Headers;

namespace FenbeNia
{
    /// <summary>
    /// Static, so its fields are shared by every caller in the process; the CastAs methods are
    /// extension methods on string because they are declared in this top-level static class.
    /// </summary>
    public static class SettingsHelper
    {
        /// <summary>
        /// Holds the invoice number being worked on during a GetNewInvoiceDocId call; that method
        /// resets it to null on success and on failure, so outside a call it is normally null.
        /// </summary>
        public static long? NewDocId = null;
        /// <summary>
        /// Serialises GetNewInvoiceDocId calls within this process only; other processes using the
        /// same database are not coordinated by it.
        /// </summary>
        private static readonly object InvoiceDocIdLock = new object();
        /// <summary>
        /// Returns the next skip order number. With ExtractionType "2" or no setting, the stored
        /// procedure fills rnd, and a null result becomes 0. Otherwise the SkipOrderNo setting is
        /// used as a counter, for example "41" is saved as "42" and 42 is returned.
        /// </summary>
        public static long GetNextSkipOrderNo(ZalroniaDataContext dc)
        {
            string extractionMethod = LoadSetting("SkipOrderNoExtractionType", dc);
            if (extractionMethod == "2" || String.IsNullOrEmpty(extractionMethod))
            {
                int? rnd = null;
                dc.GetNextSkipOrderNo(ref rnd);
                return rnd != null ? rnd.Value : 0;
            }
            else
            {
                string lastSkipOrderNo = LoadSetting("SkipOrderNo", dc);
                // First use of the counter: it is seeded with "0" and 0 is returned, so the next
                // call returns 1.
                if (String.IsNullOrEmpty(lastSkipOrderNo))
                {
                    SaveSetting("SkipOrderNo", "0", dc);
                    return 0;
                }
                else
                {
                    // Convert.ToInt64 throws FormatException on a non-numeric stored value, and
                    // nothing here catches it.
                    long lastJobId = Convert.ToInt64(lastSkipOrderNo) + 1;
                    SaveSetting("SkipOrderNo", lastJobId.ToString(), dc);
                    return lastJobId;
                }
            }
        }

        /// <summary>
        /// Same pattern as GetNextSkipOrderNo, but using the MaterialOrderNoExtractionType and
        /// MaterialOrderNo keys and the material order procedure.
        /// </summary>
        public static long GetNextMaterialOrderNo(ZalroniaDataContext dc)
        {
            string extractionMethod = LoadSetting("MaterialOrderNoExtractionType", dc);
            if (extractionMethod == "2" || String.IsNullOrEmpty(extractionMethod))
            {
                int? rnd = null;
                dc.GetNextMaterialOrderNo(ref rnd);
                return rnd != null ? rnd.Value : 0;
            }
            else
            {
                string lastSkipOrderNo = LoadSetting("MaterialOrderNo", dc);
                if (String.IsNullOrEmpty(lastSkipOrderNo))
                {
                    SaveSetting("MaterialOrderNo", "0", dc);
                    return 0;
                }
                else
                {
                    long lastJobId = Convert.ToInt64(lastSkipOrderNo) + 1;
                    SaveSetting("MaterialOrderNo", lastJobId.ToString(), dc);
                    return lastJobId;
                }
            }
        }

        /// <summary>
        /// True only when a xerocertificate row exists for this company and its Data column is not
        /// null; a row that has a Value but no Data does not count.
        /// </summary>
        public static bool XeroCertificateExists(int companyId, ZalroniaDataContext dc)
        {
            return dc.Settings.Where(s => s.Key == "xerocertificate" && s.CompanyId == companyId && s.Data != null).Any();
        }

        /// <summary>
        /// Always uses the stored procedure; there is no settings-counter alternative for this
        /// number, and a null output becomes 0.
        /// </summary>
        public static long GetNextRMCOrderNo(ZalroniaDataContext dc)
        {
            long? rnd = null;
            dc.GetNextRMCOrderNo(ref rnd);
            return rnd != null ? rnd.Value : 0;
        }

        /// <summary>
        /// Settings-counter only, stored as int: an empty setting is seeded with "0" and returns 0,
        /// and "9" becomes 10. Values beyond the int range make Convert.ToInt32 throw.
        /// </summary>
        public static int GetNextTradeOrderNo(ZalroniaDataContext dc)
        {
            string lastskipOrderNo = LoadSetting("TradeOrderNo", dc);
            if (String.IsNullOrEmpty(lastskipOrderNo))
            {
                SaveSetting("TradeOrderNo", "0", dc);
                return 0;
            }
            else
            {
                int lastJobId = Convert.ToInt32(lastskipOrderNo) + 1;
                SaveSetting("TradeOrderNo", lastJobId.ToString(), dc);
                return lastJobId;
            }
        }

        /// <summary>
        /// Overwrites the TradeContractNo setting with the given number, with no check against the
        /// current value.
        /// </summary>
        public static void SetTradeContractNo(long docId, ZalroniaDataContext dc)
        {
            SaveSetting("TradeContractNo", docId.ToString(), dc);
        }

        /// <summary>
        /// Returns the raw stored string, or the definition default, or null when neither exists.
        /// </summary>
        public static string GetTradeContractNo(ZalroniaDataContext dc)
        {
            return LoadSetting("TradeContractNo", dc);
        }

        /// <summary>
        /// Increments TradeContractNo and returns it. If the stored value does not parse, TryParse
        /// leaves newDocId at 0, "0" is saved, and the number is then incremented, so the first
        /// call returns 1. A stored "14" returns 15.
        /// </summary>
        public static long GetNewTradeContractNo(ZalroniaDataContext dc)
        {
            string lastDocId = LoadSetting("TradeContractNo", dc);
            long newDocId = 1;
            if (!long.TryParse(lastDocId, out newDocId))
            {
                SetTradeContractNo(newDocId, dc);
            }
            newDocId++;
            SetTradeContractNo(newDocId, dc);
            return newDocId;
        }

        /// <summary>
        /// Returns the next invoice number, either for a company's own sequence (companyCode given
        /// and found) or for the global InvoiceDocId setting. The number is never lower than one
        /// past the highest DocumentId of undeleted invoices in the same company scope, and it is
        /// written back before being returned.
        /// </summary>
        public static long GetNewInvoiceDocId(String companyCode, ZalroniaDataContext dc)
        {
            lock (InvoiceDocIdLock)
            {
            try
            {
            string lastDocId = LoadSetting("InvoiceDocId",dc);
            Company company = null;
            int? companyId = null;
            // An unknown or empty companyCode leaves company null, so the global setting and the
            // invoice rows with no company are used instead.
            if (!string.IsNullOrEmpty(companyCode))
            {
                company = CompanyHelper.GetCompanyFromCode(companyCode, dc);
                if (company != null)
                {
                    companyId = company.Id;
                    if (!string.IsNullOrEmpty(company.InvoiceNo))
                    {
                        lastDocId = company.InvoiceNo;
                    }
                    else
                    {
                        // A company with no InvoiceNo starts its own sequence from zero rather
                        // than from the global setting.
                        lastDocId = "0";
                    }
                }
            }
            long newDocId = 1;
            // When TryParse fails, the out value is 0, so it is reset to 1; an absent global
            // setting therefore gives 2 after the increment below, unless stored invoices are
            // higher.
            if (!long.TryParse(lastDocId,out newDocId))
            {
                newDocId = 1;
            }
            // A value already in NewDocId takes precedence over the stored number and is advanced
            // by one.
            if (NewDocId != null) newDocId = NewDocId.Value + 1;
            NewDocId = newDocId;
            // Highest DocumentId among undeleted invoices whose run tracker has the same company,
            // or none for the global scope; FirstOrDefault gives 0 when there are no such
            // invoices.
            var storedDocId = dc.Invoices.Where(a => a.Deleted == false && a.DocumentId != null && (companyId != null ? a.InvoiceRunTracker.CompanyId == companyId : a.InvoiceRunTracker.CompanyId == null)).OrderByDescending(a => a.DocumentId).Select(a => a.DocumentId.Value).FirstOrDefault();
            if (storedDocId > 0 && storedDocId >= NewDocId) //get the last invoice number from invoice table and check it's lower than getting back from settings/companytable incase of settings/companytable not corrected
            {
                // Worked numbers: stored 100 with highest invoice 90 returns 101. Stored 100 with
                // highest invoice 120 gives 120 here and 121 after the increment below.
                newDocId = storedDocId;
                NewDocId = newDocId;
            }

            newDocId++;
            // The result goes back to wherever it was read from: the global setting, or the
            // company row saved directly with SubmitChanges.
            if (company == null)
            {
                SaveSetting("InvoiceDocId", newDocId.ToString(),dc);
            }
            else
            {
                company.InvoiceNo = newDocId.ToString();
                dc.SubmitChanges();
            }
            NewDocId = null;

            return newDocId;
            }
            catch
            {
                NewDocId = null;
                throw;
            }
            }
        }

        /// <summary>
        /// Writes only the global InvoiceDocId setting; company-level InvoiceNo values are not
        /// touched.
        /// </summary>
        public static void SetInvoiceDocId(long docId, ZalroniaDataContext dc)
        {
            SaveSetting("InvoiceDocId", docId.ToString(),dc);
        }

        /// <summary>
        /// Returns the next purchase invoice number from the company's PurchaseNo when companyId
        /// points to an existing company, otherwise from the purchasingddocumentno setting. An
        /// unparsable or missing value makes TryParse output 0, so the first number issued is 1,
        /// and "7" gives 8. No invoice-table check or lock is used here.
        /// </summary>
        public static long GetNewPurchaseInvoiceDocId(int? companyId, ZalroniaDataContext dc)
        {
            string purchaselastDocId = LoadSetting("purchasingddocumentno",dc);
            Company company = null;
            if (companyId.HasValue)
            {
                company = CompanyHelper.GetCompanyFromId(companyId.Value, dc);
                if (company != null)
                {
                    if (!string.IsNullOrEmpty(company.PurchaseNo))
                    {
                        purchaselastDocId = company.PurchaseNo;
                    }
                    else
                    {
                        purchaselastDocId = "0";
                    }
                }
            }
            long purchasenewDocId = 1;
            long.TryParse(purchaselastDocId, out purchasenewDocId);
            purchasenewDocId++;
            if (company == null)
            {
                SaveSetting("purchasingddocumentno", purchasenewDocId.ToString(),dc);
            }
            else
            {
                company.PurchaseNo = purchasenewDocId.ToString();
                dc.SubmitChanges();
            }

            return purchasenewDocId;
        }

        /// <summary>
        /// Same flow as GetNewPurchaseInvoiceDocId, but using the company's SelfBillNo or the
        /// selfbilleddocumentno setting.
        /// </summary>
        public static long GetNewSelfBilledInvoiceDocId(int? companyId, ZalroniaDataContext dc)
        {
            string purchaselastDocId = LoadSetting("selfbilleddocumentno",dc);
            Company company = null;
            if (companyId.HasValue)
            {
                company = CompanyHelper.GetCompanyFromId(companyId.Value, dc);
                if (company != null)
                {
                    if (!string.IsNullOrEmpty(company.SelfBillNo))
                    {
                        purchaselastDocId = company.SelfBillNo;
                    }
                    else
                    {
                        purchaselastDocId = "0";
                    }
                }
            }
            long purchasenewDocId = 1;
            long.TryParse(purchaselastDocId, out purchasenewDocId);
            purchasenewDocId++;
            if (company == null)
            {
                SaveSetting("selfbilleddocumentno", purchasenewDocId.ToString(),dc );
            }
            else
            {
                company.SelfBillNo = purchasenewDocId.ToString();
                dc.SubmitChanges();
            }
            return purchasenewDocId;
        }

        /// <summary>
        /// Reads through the compiled query, which matches on key only (any user or company) and
        /// falls back to the SettingsDefinitions default for the key; null when neither has a
        /// value.
        /// </summary>
        public static string LoadSetting(string key,ZalroniaDataContext dc)
        {
            var val = GetSettingOrSettingDefinition(dc, key);
            return val != null ? val : null;
        }

        /// <summary>
        /// Matches key and Username exactly and takes the lowest Id; there is no fallback to global
        /// rows or definition defaults.
        /// </summary>
        public static string LoadSetting(string key, string username, ZalroniaDataContext dc)
        {
            var val = GetCompiledUserSetting(dc, key, username);
            return val != null ? val : null;
        }

        /// <summary>
        /// Reads Settings directly, without the definitions fallback. A row with an empty Value is
        /// treated like a missing row, so defaultVal is returned.
        /// </summary>
        public static string LoadSettingWithDefault(string key, string defaultVal, ZalroniaDataContext dc)
        {
            var setting = dc.Settings.Where(s => s.Key == key).OrderBy(s => s.Id).FirstOrDefault();
            if (setting != null && !String.IsNullOrEmpty(setting.Value))
            {
                return setting.Value;
            }
            else
            {
                return defaultVal;
            }
        }

        /// <summary>
        /// Stores a value plus binary data for a company; Data and CompanyId are written only when
        /// the key is "xerocertificate" (see the final SaveSetting).
        /// </summary>
        public static void SaveSetting(string key, string value, byte[] Data, int? companyId,ZalroniaDataContext dc)
        {
            SaveSetting(key, value, false, dc, null, Data, companyId);
        }

        public static void SaveSetting(string key, string value, ZalroniaDataContext dc)
        {
            SaveSetting(key, value, false, dc, null);
        }

        public static void SaveSetting(string key, string value, string settingUser, ZalroniaDataContext dc)
        {
            SaveSetting(key, value, false, dc, settingUser);
        }

        /// <summary>
        /// Returns the Data column for a key and company. The read runs after the connection is
        /// switched to READ UNCOMMITTED, so it can see rows that other transactions have not
        /// committed yet.
        /// </summary>
        internal static byte[] LoadDataSetting(string key, int? companyId, ZalroniaDataContext dc)
        {
            dc.ExecuteCommand("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED;");
            var val = GetCompiledDataSetting(dc, key, companyId);
            return val != null ? val : null;
        }

        /// <summary>
        /// Resolves the acting user name from the current HTTP request. Outside a request, when
        /// there is no user, or when reading the context throws, "unknown" is recorded instead.
        /// </summary>
        public static void SaveSetting(string key, string value, bool overrideLoadLoadingSettings, ZalroniaDataContext dc, string settingUser = null, byte[] Data = null, int? companyId = null)
        {
            string user = "";
            try
            {
                if (System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.User != null)
                {
                    user = System.Web.HttpContext.Current.User.Identity.Name;
                }
                else
                {
                    user = "unknown";
                }
            }
            catch
            {
                user = "unknown";
            }

            SaveSetting(key, value, user, overrideLoadLoadingSettings, dc, settingUser, Data, companyId);
        }

        /// <summary>
        /// Creates or updates a Settings row and logs the change. It does nothing while
        /// AppConfig.LoadingSettings is true, unless overrideLoadLoadingSettings is set.
        /// </summary>
        public static void SaveSetting(string key, string value, string user, bool overrideLoadLoadingSettings, ZalroniaDataContext dc, string settingUser = null, byte[] data = null, int? companyId = null)
        {
            if (!AppConfig.LoadingSettings || overrideLoadLoadingSettings)
            {
                // Filters by settingUser and companyId only when they are given. With both null,
                // the lowest-Id row for the key is updated whichever user or company it belongs
                // to.
                Setting setting = dc.Settings.Where(s => s.Key == key).Where(s => settingUser != null ? s.Username == settingUser : true).Where(s => companyId != null ? s.CompanyId == companyId : true).OrderBy(s => s.Id).FirstOrDefault();

                bool isNewSetting = false;
                if (setting == null)
                {
                    setting = new Setting() { Created= DateTime.Now,CreatedBy = user, Username = settingUser };
                    setting.Key = key;
                    isNewSetting = true;
                }
                else
                {
                    // An unchanged non-empty value returns early, without saving or logging.
                    // Writing "" always goes through, even when the value is already empty.
                    if (setting.Value == value && value != "")
                    {
                        return;
                    }
                }
                setting.Value = value;
                setting.LastModified = DateTime.Now;
                setting.LastModifiedBy = user;
                // Data and CompanyId are assigned only for the xerocertificate key; for other keys
                // those arguments are ignored, and new rows keep a null CompanyId.
                if(key == "xerocertificate" && companyId.HasValue)
                {
                    setting.Data = data;
                    setting.CompanyId = companyId;
                }

                // New rows must be queued with InsertOnSubmit before SubmitChanges, or they would
                // not be persisted.
                if (isNewSetting) dc.Settings.InsertOnSubmit(setting);
                dc.SubmitChanges();

                // Logs only after a successful submit; a failure in SubmitChanges propagates and
                // nothing is logged.
                LoggedDataHelper.Log(LogAction.Update, String.Format("Setting: {0}, value: {1}, user: {2}", key, value, user), null, null, null, LogType.System, dc);                
            }
        }

        /// <summary>
        /// Upserts a per-user setting matching key and username. CreatedBy and LastModifiedBy are
        /// recorded as an empty string, nothing is logged, and no same-value shortcut is taken. It
        /// is skipped entirely while AppConfig.LoadingSettings is true.
        /// </summary>
        public static void SaveUserSetting(string key, string username, string value,ZalroniaDataContext dc)
        {
            if (!AppConfig.LoadingSettings)
            {
                Setting setting = dc.Settings.Where(s => s.Key == key && s.Username == username).FirstOrDefault();

                bool isNewSetting = false;
                string user = "";
                if (setting == null)
                {
                    setting = new Setting() { Created = DateTime.Now, CreatedBy = user };
                    setting.Key = key;
                    isNewSetting = true;
                }
                setting.Username = username;
                setting.Value = value;
                setting.LastModified = DateTime.Now;
                setting.LastModifiedBy = user;

                if (isNewSetting) dc.Settings.InsertOnSubmit(setting);
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Next address number, using the stored procedure or the AddressNo counter, like
        /// GetNextSkipOrderNo.
        /// </summary>
        public static long GetNextAddressNo(ZalroniaDataContext dc)
        {
            string extractionMethod = LoadSetting("AddressNoExtractionType", dc);
            if (extractionMethod == "2" || String.IsNullOrEmpty(extractionMethod))
            {
                long? rnd = null;
                dc.GetNextAddressNo(ref rnd);
                return rnd != null ? rnd.Value : 0;
            }
            else
            {
                // Reloads every Setting row with OverwriteCurrentValues, so tracked entities that
                // SaveSetting later finds and compares carry database values rather than ones
                // cached earlier in this DataContext.
                dc.Refresh(RefreshMode.OverwriteCurrentValues, dc.Settings);
                string lastjobId = LoadSetting("AddressNo", dc);
                if (String.IsNullOrEmpty(lastjobId))
                {
                    SaveSetting("AddressNo", "0", dc);
                    return 0;
                }
                else
                {
                    long lastJobId = Convert.ToInt64(lastjobId) + 1;
                    SaveSetting("AddressNo", lastJobId.ToString(),dc);
                    return lastJobId;
                }
            }
        }

        /// <summary>
        /// Next portal account number from the portalautostartno counter: empty seeds "0" and
        /// returns 0, and "25" returns 26. Callers can pass refreshDataContext false to skip
        /// reloading all settings first.
        /// </summary>
        public static long GetNextPortalAccountNo(ZalroniaDataContext dc, bool refreshDataContext = true)
        {
            if (refreshDataContext)
            {
                dc.Refresh(RefreshMode.OverwriteCurrentValues, dc.Settings);
            }
            string lastjobId = LoadSetting("portalautostartno", dc);
            if (String.IsNullOrEmpty(lastjobId))
            {
                SaveSetting("portalautostartno", "0", dc);
                return 0;
            }
            else
            {
                long lastJobId = Convert.ToInt64(lastjobId) + 1;
                SaveSetting("portalautostartno", lastJobId.ToString(),dc);
                return lastJobId;
            }
        }


        /// <summary>
        /// Always uses the stored procedure; a null output becomes 0.
        /// </summary>
        public static long GetNextCertificateOfDestructionNo(ZalroniaDataContext dc)
        {
            long? rnd = null;
            dc.GetNextCertificateOfDestructionNo(ref rnd);
            return rnd != null ? rnd.Value : 0;
        }

        /// <summary>
        /// Returns the next ticket number. The non-procedure path keeps the SystemTicketNo setting
        /// ahead of every ticket already used by skip, material and weighbridge jobs. Skip and
        /// material tickets that carry an OriginalTicketNo are left out of the comparison.
        /// </summary>
        public static long GetNextSystemTicketNo(ZalroniaDataContext dc)
        {
            string extractionMethod = LoadSetting("TicketNoExtractionType", dc);
            if (extractionMethod == "2" || String.IsNullOrEmpty(extractionMethod))
            {
                long? rnd = null;
                dc.GetNextTicketNo(ref rnd);
                return rnd != null ? rnd.Value : 0;
            }
            else
            {
                // Monitor locks are re-entrant, so the recursive call below can take TicketNoLock
                // again on the same thread without blocking.
                lock (TicketNoLock)
                {
                try
                {
                long? skip = dc.SkipJobs.Where(a => a.TicketNo != null && (a.OriginalTicketNo == "" || a.OriginalTicketNo == null)).OrderByDescending(a => Convert.ToInt64(a.TicketNo)).Select(a => Convert.ToInt64(a.TicketNo)).FirstOrDefault();
                long? mat = dc.MaterialJobs.Where(a => a.TicketNo != null && (a.OriginalTicketNo == "" || a.OriginalTicketNo == null)).OrderByDescending(a => Convert.ToInt64(a.TicketNo)).Select(a => Convert.ToInt64(a.TicketNo)).FirstOrDefault();
                // Max over the nullable column gives null when no weighbridge row qualifies; the
                // checks below turn each missing maximum into 0.
                long? wb = dc.WeighbridgeJobs.Where(a => a.TicketNo != null).Max(a => a.TicketNo);
                skip = skip == null ? 0 : skip;
                mat = mat == null ? 0 : mat;
                wb = wb == null ? 0 : wb;
                string lastJobIdStr = LoadSetting("SystemTicketNo", dc);

                // With no stored counter, "0" is saved and 0 is returned without comparing against
                // job tickets.
                if (String.IsNullOrEmpty(lastJobIdStr))
                {
                    SaveSetting("SystemTicketNo", "0", dc);
                    return 0;
                }
                else
                {
                    long lastDocId = Convert.ToInt64(lastJobIdStr) + 1;
                    // From the second pass of a recursive call on, the previous candidate plus one
                    // is used instead of the reloaded setting.
                    if (NextTicketNo != null)
                    {
                        lastDocId = NextTicketNo.Value + 1;
                    }
                    
                    NextTicketNo = lastDocId;
                    // The candidate must exceed all three maxima. Trace: stored 50, skip 60,
                    // material 40, weighbridge 55 gives candidate 51, which fails; 60 is saved and
                    // the recursion tries 52, 53 and so on, returning 61 on the eleventh pass.
                    if (lastDocId > skip && lastDocId > mat && lastDocId > wb)
                    {

                        SaveSetting("SystemTicketNo", lastDocId.ToString(), dc);
                        // Cleared on this successful return or when a pass throws. The recursive
                        // path keeps the candidate for the next pass.
                        NextTicketNo = null;
                        return lastDocId;
                    }
                    else
                    {
                        // Strict comparisons mean ties between the largest values fall to the last
                        // branch. For example, skip 60, material 60 and weighbridge 10 stores 10.
                        if (skip > mat && skip > wb)
                        {
                            SaveSetting("SystemTicketNo", skip.ToString(), dc);
                        }
                        else if (mat > skip && mat > wb)
                        {
                            SaveSetting("SystemTicketNo", mat.ToString(), dc);
                        }
                        else
                        {
                            SaveSetting("SystemTicketNo", wb.ToString(), dc);
                        }
                        // Recurses while still holding the lock; NextTicketNo keeps the candidate
                        // for the next pass.
                        return GetNextSystemTicketNo(dc);
                    }
                }
                }
                catch
                {
                    NextTicketNo = null;
                    throw;
                }
                }
            }
        }

        /// <summary>
        /// Parses loose boolean text. Empty or null gives defaultValue; "0" or "n"/"N" gives false;
        /// "1" or "y"/"Y" gives true. Anything else goes to Convert.ToBoolean, which accepts
        /// "true"/"false" in any case, and a failure such as "yes" returns defaultValue.
        /// </summary>
        public static bool CastAsBool(this string value, bool defaultValue = false)
        {
            if (string.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else if (value == "0" || value.ToLower() == "n")
            {
                return false;
            }
            else if (value == "1" || value.ToLower() == "y")
            {
                return true;
            }
            else
            {
                try
                {
                    return Convert.ToBoolean(value);
                }
                catch
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Never throws: empty, non-numeric and out-of-range input all return defaultValue, for
        /// example "abc" and "99999999999" both give 0.
        /// </summary>
        public static int CastAsInt(this string value, int defaultValue = 0)
        {
            try
            {
                if (String.IsNullOrEmpty(value))
                {
                    return defaultValue;
                }
                else
                {
                    return Convert.ToInt32(value);
                }
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Unlike the non-nullable CastAsInt, conversion errors are not caught: "abc".CastAsLong(5)
        /// throws FormatException. Empty or null returns defaultValue.
        /// </summary>
        public static long? CastAsLong(this string value, long? defaultValue)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                return Convert.ToInt64(value);
            }
        }

        /// <summary>
        /// Calling CastAsInt(null) picks this overload, which throws on bad input, while
        /// CastAsInt() or CastAsInt(5) picks the catching one above.
        /// </summary>
        public static int? CastAsInt(this string value, int? defaultValue)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                return Convert.ToInt32(value);
            }
        }

        /// <summary>
        /// Convert.ToDecimal parses with the current culture and throws on invalid text; only empty
        /// or null gives defaultValue.
        /// </summary>
        public static decimal CastAsDecimal(this string value, decimal defaultValue = 0)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                return Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Nullable-default form of the decimal conversion; invalid text still throws.
        /// </summary>
        public static decimal? CastAsDecimal(this string value, decimal? defaultValue)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                return Convert.ToDecimal(value);
            }
        }

        /// <summary>
        /// Parses with the current culture; invalid text throws FormatException.
        /// </summary>
        public static double CastAsDouble(this string value, double defaultValue)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                return Convert.ToDouble(value);
            }
        }

        /// <summary>
        /// Invalid text returns defaultValue instead of throwing, because TryParse is used.
        /// </summary>
        public static DateTime CastAsDateTime(this string value, DateTime defaultValue)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                DateTime outValue;
                if (DateTime.TryParse(value, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// "text".CastAsDateTime() with no argument resolves here and yields null for empty or
        /// unparsable input.
        /// </summary>
        public static DateTime? CastAsDateTime(this string value, DateTime? defaultValue = null)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                DateTime outValue;
                if (DateTime.TryParse(value, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Unparsable input returns defaultValue, for example "25:99" gives defaultValue.
        /// </summary>
        public static TimeSpan? CastAsTimeSpan(this string value, TimeSpan? defaultValue)
        {
            if (String.IsNullOrEmpty(value))
            {
                return defaultValue;
            }
            else
            {
                TimeSpan outValue;
                if (TimeSpan.TryParse(value, out outValue))
                {
                    return outValue;
                }
                else
                {
                    return defaultValue;
                }
            }
        }

        /// <summary>
        /// Returns the next quote number, either from the quote procedure or from the QuoteNumber
        /// counter. With increment false the counter is only read, so "7" returns 7 without saving;
        /// with increment true "7" is saved as "8" and 8 is returned. An empty counter is seeded
        /// with "0" first.
        /// </summary>
        public static int GetNextQuoteNumber(ZalroniaDataContext dc, bool increment)
        {
            string extractionMethod = LoadSetting("QuoteNoExtractionType", dc);
            if (extractionMethod == "2" || String.IsNullOrEmpty(extractionMethod))
            {
                int? quoteno = null;
                dc.GetNextQuoteNo(ref quoteno);
                return quoteno != null ? quoteno.Value : 0;
            }
            else
            {
                string lastQuote = LoadSetting("QuoteNumber", dc);
                int currentquote = 0;
                if (String.IsNullOrEmpty(lastQuote))
                {
                    SaveSetting("QuoteNumber", currentquote.ToString(),dc);
                }
                else
                {
                    currentquote = Convert.ToInt32(lastQuote);
                }
                if (increment)
                {
                    currentquote++;
                    SaveSetting("QuoteNumber", currentquote.ToString(),dc);
                }
                return currentquote;
            }
        }

        /// <summary>
        /// Default values applied to new accounts, filled by LoadDefaultNewAccountSettings from
        /// settings keys.
        /// </summary>
        public class DefaultNewAccountSettings
        {
            public string CompanyName { get; set; }
            public string AccountExcludeAccountWhereNameContains { get; set; }
            public bool AccountCodeAutoCreate { get; set; }
            public string AccountCodeAutoPreFix { get; set; }
            public bool AccountCodeAutoIsCash { get; set; }
            public bool DisableTicketsOnInvoice { get; set; }
            public bool EmailInvoices { get; set; }
            public bool PrintInvoices { get; set; }
            public bool CreateInvoices { get; set; }
            public bool NoPost { get; set; }
            public bool Internal { get; set; }
            public int InvoiceMaxItems { get; set; }
            public string InvoiceComment { get; set; }
            public int? InvoiceTermsId { get; set; }
            public int? InvoiceCategoryId { get; set; }
            public int? InvoiceGroupLevel1 { get; set; }
            public int? TradeInvoiceGroupLevel1 { get; set; }
            public bool InvoiceGroupLevel2 { get; set; }
            public bool InvoiceGroupLevel3 { get; set; }
            public int? InvoiceOutputGrouping { get; set; }
            public bool CongestionCharge { get; set; }
            public string Priority { get; set; }
            public string LoadSize { get; set; }
            public bool OrderRefRequired { get; set; }
            public bool JobUniqueOrderNo { get; set; }
            public bool WasteAnalyzerRequired { get; set; }
            public bool FromImportKeepExistingIfNull { get; set; }
            public string SQLWhere { get; set; }
            public bool CreditLimitCheckWarnIfCommittedAboveCreditLimit { get; set; }
            public bool CreditLimitCheckStopIfCommittedAboveCreditLimit { get; set; }
            public int? InvoiceOutputGroupingTrade { get; set; }
        }

        /// <summary>
        /// Builds CompanyInformation from individual settings, each of which may be null when
        /// neither a row nor a definition default exists.
        /// </summary>
        public static CompanyInformation LoadCompanyInfo(ZalroniaDataContext dc)
        {
            CompanyInformation companyInfo = new CompanyInformation();
            companyInfo.Name = LoadSetting("companyname", dc);
            companyInfo.Address1 = LoadSetting("companyaddress1", dc);
            companyInfo.Address2 = LoadSetting("companyaddress2", dc);
            companyInfo.Address3 = LoadSetting("companyaddress3", dc);
            companyInfo.Town = LoadSetting("companytown", dc);
            companyInfo.Postcode = LoadSetting("companypostcode", dc);
            companyInfo.Phone = LoadSetting("companyphone", dc);
            companyInfo.Email = LoadSetting("companyemail", dc);
            companyInfo.Fax = LoadSetting("companyfax", dc);
            companyInfo.Website = LoadSetting("companywebsite", dc);
            companyInfo.WasteCarrierNo = LoadSetting("companywastecarrierno", dc);
            companyInfo.WasteCarrierNoExpiry = LoadSetting("companywastecarriernoexpiry", dc);
            companyInfo.PermitNo = LoadSetting("companypermitno", dc);
            companyInfo.VatNo = LoadSetting("companyvatreg", dc);
            companyInfo.LicenceNo = LoadSetting("companylicence", dc);
            companyInfo.Reference1 = LoadSetting("companyreference1", dc);
            companyInfo.Reference2 = LoadSetting("companyreference2", dc);
            companyInfo.Reference3 = LoadSetting("companyreference3", dc);
            companyInfo.Reference4 = LoadSetting("companyreference4", dc);

            //doc images
            String contextDomain = LoadSetting("syscontextdomain", dc);
            String protocol = LoadSetting("sysdefaultprotocol", dc);
            // Image URLs are set only when both the protocol and the domain are configured;
            // otherwise they keep whatever defaults CompanyInformation gives them.
            if (!String.IsNullOrEmpty(contextDomain) && !String.IsNullOrEmpty(protocol))
            {
                // Joins protocol and domain with "://" and appends a fixed image handler path for
                // each document image.
                contextDomain = protocol + "://" + contextDomain;
                companyInfo.ImgHeaderUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=InvoiceHeader";
                companyInfo.ImgWatermarkUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=invoicewatermark";
                companyInfo.ImgFooterUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=InvoiceFooter";
                companyInfo.ImgSubFooterUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=InvoiceSubFooterImage";
                companyInfo.ImgSignatureUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=Signature";
                companyInfo.ImgRollPrinterHeaderUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=rollprinterheader";
                companyInfo.ImgTicketUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=ticketimage";
                companyInfo.ImgWasteReportUrl = contextDomain + "/Icons/SiteStyleIcon.ashx?image=wastereportimage";
                companyInfo.ImgDoCHeader = contextDomain + "/Icons/SiteStyleIcon.ashx?image=DocHeader";
            }

            return companyInfo;
        }

        /// <summary>
        /// Reads each default with its own fallback. Booleans go through CastAsBool with the
        /// defaults shown, and integers go through Convert.ToInt32, which throws on non-numeric
        /// stored text.
        /// </summary>
        public static DefaultNewAccountSettings LoadDefaultNewAccountSettings(ZalroniaDataContext dc)
        {
            DefaultNewAccountSettings dset = new DefaultNewAccountSettings();
            dset.CompanyName = LoadSetting("companyname", dc);
            dset.AccountExcludeAccountWhereNameContains = LoadSetting("accountexcludeaccountwherenamecontains", dc);
            dset.AccountCodeAutoCreate = CastAsBool(LoadSetting("accountcodeautocreate", dc), true);
            dset.AccountCodeAutoPreFix = LoadSetting("accountcodeautoprefix", dc);
            dset.AccountCodeAutoIsCash = CastAsBool(LoadSetting("accountcodeautoiscash", dc), false);
            dset.EmailInvoices = CastAsBool(LoadSetting("defaultemailinvoices", dc), false);
            dset.DisableTicketsOnInvoice = CastAsBool(LoadSetting("defaultdisableticketsoninvoices", dc), false);
            dset.CreateInvoices = CastAsBool(LoadSetting("defaultcreateinvoices", dc), true);
            dset.PrintInvoices = CastAsBool(LoadSetting("defaultprintinvoices", dc), true);
            dset.NoPost = CastAsBool(LoadSetting("defaultnopost", dc), false);
            dset.Internal = CastAsBool(LoadSetting("defaultinternal", dc), false);
            string maxItems = LoadSetting("defaultinvoicemaxitems", dc);
            // 12 is used when defaultinvoicemaxitems is unset or empty.
            dset.InvoiceMaxItems = 12;
            if (!string.IsNullOrEmpty(maxItems))
            {
                dset.InvoiceMaxItems = Convert.ToInt32(maxItems);
            }
            dset.InvoiceComment = LoadSetting("defaultinvoicecomments", dc);
            string terms = LoadSetting("defaultinvoiceterms", dc);
            dset.InvoiceTermsId = null;
            if (!string.IsNullOrEmpty(terms))
            {
                dset.InvoiceTermsId = Convert.ToInt32(terms);
            }
            string category = LoadSetting("defaultcategory", dc);
            dset.InvoiceCategoryId = null;
            // A category of "0" is treated the same as no category and leaves the value null.
            if (!string.IsNullOrEmpty(category) && category != "0")
            {
                dset.InvoiceCategoryId = Convert.ToInt32(category);
            }
            string invoicegrouplevel1 = LoadSetting("defaultinvoicegrouplevel1", dc);
            // Unlike terms and category, level-1 grouping defaults to 0 rather than null.
            dset.InvoiceGroupLevel1 = 0;
            if (!string.IsNullOrEmpty(invoicegrouplevel1))
            {
                dset.InvoiceGroupLevel1 = Convert.ToInt32(invoicegrouplevel1);
            }
            string tradeinvoicegrouplevel1 = LoadSetting("defaulttradeinvoicegrouplevel1", dc) ?? "";
            dset.TradeInvoiceGroupLevel1 = tradeinvoicegrouplevel1.ToDefaultedInt32();
            dset.InvoiceGroupLevel2 = CastAsBool(LoadSetting("defaultinvoicegrouplevel2", dc), false);
            dset.InvoiceGroupLevel3 = CastAsBool(LoadSetting("defaultinvoicegrouplevel3", dc), false);
            string invoiceoutputgrouping = LoadSetting("defaultinvoiceoutputgrouping", dc);
            dset.InvoiceOutputGrouping = null;
            if (!string.IsNullOrEmpty(invoiceoutputgrouping))
            {
                dset.InvoiceOutputGrouping = Convert.ToInt32(invoiceoutputgrouping);
            }
            dset.InvoiceOutputGroupingTrade = (LoadSetting("defaultinvoiceoutputgroupingtrade", dc)).ToDefaultedInt32();
            dset.CongestionCharge = CastAsBool(LoadSetting("defaultcongestioncharge", dc), false);
            dset.Priority = LoadSetting("defaultpriority", dc);
            dset.LoadSize = LoadSetting("defaultloadsize", dc);
            dset.OrderRefRequired = CastAsBool(LoadSetting("defaultorderrefrequired", dc), false);
            dset.JobUniqueOrderNo = CastAsBool(LoadSetting("defaultjobuniqueorderno", dc), false);
            dset.WasteAnalyzerRequired = CastAsBool(LoadSetting("defaultwasteanalyzerrequired", dc), true);
            dset.FromImportKeepExistingIfNull = CastAsBool(LoadSetting("ccfromimportkeepexistingifnull", dc), true);
            dset.SQLWhere = LoadSetting("ccsqlwhere", dc);
            dset.CreditLimitCheckWarnIfCommittedAboveCreditLimit = CastAsBool(LoadSetting("defaultcreditlimitcheckwarnifcommittedabovecreditlimit", dc), false);
            dset.CreditLimitCheckStopIfCommittedAboveCreditLimit = CastAsBool(LoadSetting("defaultcreditlimitcheckstopifcommittedabovecreditlimit", dc), false);

            // Stored trimmed and in lower case, or as "" when unset, so the property is never null
            // after loading.
            if (String.IsNullOrEmpty(dset.AccountExcludeAccountWhereNameContains))
            {
                dset.AccountExcludeAccountWhereNameContains = "";
            }
            else
            {
                dset.AccountExcludeAccountWhereNameContains = dset.AccountExcludeAccountWhereNameContains.Trim().ToLower();
            }
            return dset;
        }

        /// <summary>
        /// Returns global (no-user) values for the given keys in one query. Keys without a row are
        /// missing from the result rather than mapped to null, definition defaults are not
        /// included, and two global rows with the same key make ToDictionary throw
        /// ArgumentException. Null or empty input returns an empty dictionary.
        /// </summary>
        public static Dictionary<string, string> GetDictionaryFromKeys(string[] settingsKeys, ZalroniaDataContext dc)
        {
            if ((settingsKeys != null)&&(settingsKeys.Length > 0))
            {
                return dc.Settings.Where(a => (a.Username == "" || a.Username == null) && settingsKeys.Contains(a.Key)).Select(a=> new {Key = a.Key, Value = a.Value}).ToDictionary(a=> a.Key, a => a.Value);
            }
            return new Dictionary<string, string>();
        }

        /// <summary>
        /// Only "true" or "false" (any case) parse; "1" or "yes" make Convert.ToBoolean throw,
        /// which is caught and returns false, as does an unset value.
        /// </summary>
        public static bool GetIsTrade(ZalroniaDataContext dc)
        {
            string setting = LoadSetting("IsTrade", dc);
            if (!string.IsNullOrEmpty(setting))
            {
                try
                {
                    return Convert.ToBoolean(setting);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The first call, when the value is null, seeds "0" and returns an empty string; later
        /// calls return "1", "2" and so on. A stored empty string is not null and makes
        /// Convert.ToInt64 throw.
        /// </summary>
        public static string GetNextAutoIncrementAddressExtRefValue(ZalroniaDataContext tdc)
        {
            string lastvalue = LoadSetting("addautoincrmentextref1lastvalue", tdc);
            if (lastvalue == null)
            {
                SaveSetting("addautoincrmentextref1lastvalue", "0", tdc);
                return "";
            }
            else
            {
                long value = Convert.ToInt64(lastvalue) + 1;
                SaveSetting("addautoincrmentextref1lastvalue", value.ToString(), tdc);
                return value.ToString();
            }
        }

        /// <summary>
        /// Projection of a setting's value and last-modified time, returned by GetSettingData.
        /// </summary>
        public class SettingData 
        {
            public string Value { get; set; }
            public DateTime? LastModified { get; set; }
        }

        /// <summary>
        /// Returns the first row for the key without ordering or user filter, or null when none
        /// exists.
        /// </summary>
        public static SettingData GetSettingData(string key, ZalroniaDataContext dc)
        {
            return dc.Settings.Where(x => x.Key == key).Select(x => new SettingData() {Value = x.Value, LastModified = x.LastModified}).FirstOrDefault();
        }

        /// <summary>
        /// Compiled once and reused with any ZalroniaDataContext. It concatenates the Settings
        /// values for the key with the SettingsDefinitions default for the key and takes the first
        /// row of the combined result.
        /// </summary>
        public static readonly Func<ZalroniaDataContext, String, String> GetSettingOrSettingDefinition =
        System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, String key) =>
        (
            dc.Settings.Where(s => s.Key == key).Select(s => s.Value)
            .Concat(dc.SettingsDefinitions.Where(d => d.Key == key).Select(d => d.DefaultValue))
            .FirstOrDefault()
        )
        );

        /// <summary>
        /// Lowest-Id value for the key, ignoring user and company; there is no definition fallback.
        /// </summary>
        public static readonly Func<ZalroniaDataContext, string, string> GetCompiledSetting = 
        System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string key) => 
        ((from setting in dc.Settings where setting.Key == key orderby setting.Id select setting.Value).FirstOrDefault()));

        /// <summary>
        /// Value for an exact key and username pair, lowest Id first.
        /// </summary>
        public static readonly Func<ZalroniaDataContext, string, string, string> GetCompiledUserSetting =
        System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string key, string username) =>
        ((from setting in dc.Settings where setting.Key == key && setting.Username == username orderby setting.Id select setting.Value).FirstOrDefault()));

        /// <summary>
        /// Binary Data for a key and company, lowest Id first, used by LoadDataSetting.
        /// </summary>
        public static readonly Func<ZalroniaDataContext, string, int?, byte[]> GetCompiledDataSetting =
        System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string key, int? companyid) => 
        ((from setting in dc.Settings where setting.Key == key && setting.CompanyId == companyid orderby setting.Id select setting.Data).FirstOrDefault()));

        /// <summary>
        /// Candidate carried between recursive passes of GetNextSystemTicketNo; it is cleared on a
        /// successful return or when a pass throws.
        /// </summary>
        public static long? NextTicketNo = null;
        /// <summary>
        /// Guards the settings-counter path of GetNextSystemTicketNo within this process.
        /// </summary>
        private static readonly object TicketNoLock = new object();
    }
}
