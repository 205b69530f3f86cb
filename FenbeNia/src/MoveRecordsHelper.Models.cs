/*
 * Holds the filters, count totals, list results and row model for moving records, plus the
 * routines that move several kinds of record to a target address or account. Each Move method
 * walks a list of ids and loads each row from the shared data context. When the row's current
 * address or account differs from the target, it logs the move, reassigns the row and stamps it
 * through EditStamp. It then commits with SubmitChanges once per row. Ids that match no row are
 * skipped, and a null target leaves rows untouched. Project phase moves also send the row to the
 * web portal when either side's account is web-enabled.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Data.Objects.SqlClient;
using System.Net.Http;

using Zalronia.Core;

using Zalronia.DataBase;
using System.Dynamic;

namespace FenbeNia
{
	public partial class MoveRecordsHelper
	{
	    /// <summary>
	    /// Filter settings for a record search; AddressId is the only required key, while AccountId
	    /// and FromDate are optional and left null when unused.
	    /// </summary>
	    public class SearchParams
	    {
	        public int AddressId { get; set; }
	        public int? AccountId { get; set; }
	        public DateTime? FromDate { get; set; }
	        public bool IncludeDeleted { get; set; }
	        public bool ExcludeConvertedQuotes { get; set; }
	        public bool IncludeConvertedQuoteOrders { get; set; }
	        public bool ExcludeClosedSkipOrders { get; set; }
	        public bool ExcludeCompletedMaterialOrders { get; set; }
	        public bool ShowOnlyLiveTradeContracts { get; set; }
	    }

        /// <summary>
        /// Per-kind totals for a search; AccountsCount has no matching list in RecordsOut, which
        /// holds only the record kinds below it.
        /// </summary>
        public class RecordsCountsOut
        {
            public int AccountsCount { get; set; }
            public int QuotesCount { get; set; }
            public int SkipOrdersCount { get; set; }
            public int MaterialOrdersCount { get; set; }
            public int TradeContractsCount { get; set; }
            public int TransactionsCount { get; set; }
            public int InvoicesCount { get; set; }
            public int PricesCount { get; set; }
            public int WeighbridgeTemplatesCount { get; set; }
            public int WeighbridgeJobsCount { get; set; }
            public int ContactsCount { get; set; }
            public int BatchesCount { get; set; }
            public int VehicleOwnersCount { get; set; }
            public int WebPortalUserAccountsCount { get; set; }
            public int SuspensionsCount { get; set; }
            public int RMCOrdersCount { get; set; }
            public int CollectionsCount { get; set; }
            public int ProductComponentsCount { get; set; }
            public int CasesCount { get; set; }
            public int EventsCount { get; set; }
            public int AddressRiskAssessmentsCount { get; set; }
            public int AddressProjectPhasesCount { get; set; }
            public int MailQuesCount { get; set; }
            public int AddressOutletProductCompanyCount { get; set; }
            public int AddressOutletZoneCount { get; set; }
            public int TransactionReportParamCount { get; set; }
            public int TaxExemptionCertificateCount { get; set; }
        }

        public class RecordsOut
        {
            /// <summary>
            /// Every list starts empty, not null, so callers can Add to any kind straight away and
            /// an empty search yields empty lists.
            /// </summary>
            public RecordsOut()
            {
                Quotes = new List<Record>();
                SkipOrders = new List<Record>();
                MaterialOrders = new List<Record>();
                TradeContracts = new List<Record>();
                Transactions = new List<Record>();
                Invoices = new List<Record>();
                Prices = new List<Record>();
                WeighbridgeTemplates = new List<Record>();
                WeighbridgeJobs = new List<Record>();
                Contacts = new List<Record>();
                Batches = new List<Record>();
                VehicleOwners = new List<Record>();
                WebPortalUserAccounts = new List<Record>();
                Suspensions = new List<Record>();
                RMCOrders = new List<Record>();
                Collections = new List<Record>();
                ProductComponents = new List<Record>();
                Cases = new List<Record>();
                Events = new List<Record>();
                AddressRiskAssessments = new List<Record>();
                AddressProjectPhases = new List<Record>();
                MailQues = new List<Record>();
                AddressOutletProductCompanies = new List<Record>();
                AddressOutletZones = new List<Record>();
                TransactionReportParams = new List<Record>();
                TaxExemptionCertificates = new List<Record>();
            }

            public List<Record> Quotes { get; set; }
            public List<Record> SkipOrders { get; set; }
            public List<Record> MaterialOrders { get; set; }
            public List<Record> TradeContracts { get; set; }
            public List<Record> Transactions { get; set; }
            public List<Record> Invoices { get; set; }
            public List<Record> Prices { get; set; }
            public List<Record> WeighbridgeTemplates { get; set; }
            public List<Record> WeighbridgeJobs { get; set; }
            public List<Record> Contacts { get; set; }
            public List<Record> Batches { get; set; }
            public List<Record> VehicleOwners { get; set; }
            public List<Record> WebPortalUserAccounts { get; set; }
            public List<Record> Suspensions { get; set; }
            public List<Record> RMCOrders { get; set; }
            public List<Record> Collections { get; set; }
            public List<Record> ProductComponents { get; set; }
            public List<Record> Cases { get; set; }
            public List<Record> Events { get; set; }
            public List<Record> AddressRiskAssessments { get; set; }
            public List<Record> AddressProjectPhases { get; set; }
            public List<Record> MailQues { get; set; }
            public List<Record> AddressOutletProductCompanies { get; set; }
            public List<Record> AddressOutletZones { get; set; }
            public List<Record> TransactionReportParams { get; set; }
            public List<Record> TaxExemptionCertificates { get; set; }

        }
        
        /// <summary>
        /// A generic display row shared by every record kind, so fields like Identifier2, Vehicle
        /// or WasteTypeDesc are filled only where a kind has them.
        /// </summary>
        public class Record
        {
            public bool Selected { get; set; }
            public long Id { get; set; }
            public string Date { get; set; }
            public string Date2 { get; set; }
            /// <summary>
            /// Date is kept as a string; when ToNullDateTime gives no value the result is an empty
            /// string, otherwise a short date in the current culture's format.
            /// </summary>
            public string StringDate { get { var date = Date.ToNullDateTime(); return date.HasValue ? date.Value.ToShortDateString() : ""; } }
            public string StringDate2 { get { var date = Date2.ToNullDateTime(); return date.HasValue ? date.Value.ToShortDateString() : ""; } }
            public string Type { get; set; }
            public string Identifier { get; set; }
            public string Identifier2 { get; set; }
            public string AccountName { get; set; }
            public string Contact { get; set; }
            public string Vehicle { get; set; }
            public string Status { get; set; }
            public string ProductDesc { get; set; }
            public string WasteTypeDesc { get; set; }
            public bool Deleted { get; set; }
        }

        /// <summary>
        /// Moves project phases to toAddress and, after each commit, may send the phase to the web
        /// portal. For example, a phase at address 10 whose account is not web-enabled, moved to
        /// address 20 whose account is web-enabled, sets webPortalOn to true, so it is sent when
        /// webEnabled is true.
        /// </summary>
        public static void MoveAddressProjectPhases(Address toAddress, List<long> addressProjectPhases, bool webEnabled, string user, ZalroniaDataContext dc)
        {
            foreach (var id in addressProjectPhases)
            {
                var addressProjectPhase = dc.AddressProjectPhases.FirstOrDefault(c => c.Id == id);

                if (addressProjectPhase != null)
                {
                    // Stays false when the phase is already at toAddress or toAddress is null, so
                    // unmoved phases are never sent to the portal.
                    var webPortalOn = false;

                    if (toAddress != null && addressProjectPhase.AddressId != toAddress.Id)
                    {
                        // The old address may be null, so only a present one is checked for a
                        // web-enabled account; either the old or the new account being web-enabled
                        // is enough.
                        if (addressProjectPhase.AddressId != null)
                        {
                            var account = AccountHelper.GetAccountFromAddressId(addressProjectPhase.AddressId.Value, dc);
                            if (account != null && account.WebEnabled)
                            {
                                webPortalOn = true;
                            }
                        }

                        var account2 = AccountHelper.GetAccountFromAddressId(toAddress.Id, dc);
                        if (account2 != null && account2.WebEnabled)
                        {
                            webPortalOn = true;
                        }

                        // Logged before the reassignment so that Address still points at the old
                        // address; after the assignment both numbers in the message would be the
                        // new one.
                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Project Phase {0} moved from address {1} to {2}",
                            addressProjectPhase.ProjectPhase != null ? addressProjectPhase.ProjectPhase.Code : "",
                            addressProjectPhase.Address != null ? addressProjectPhase.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        addressProjectPhase.Address = toAddress;
                        EditStamp(addressProjectPhase, user);
                    }

                    // Commits per phase, even when nothing changed, so the portal send below sees
                    // the saved row; a failure here stops the loop with earlier phases already
                    // committed.
                    dc.SubmitChanges();

                    if (webEnabled && webPortalOn)
                    {
                        External.WebPortal.WebPortalHelper.SendAddressProjectPhases(addressProjectPhase.Id, user, dc);
                    }
                }
            }
        }

        /// <summary>
        /// Moves mail queue items; the address and the account are checked independently, so an
        /// item can move on one, both or neither.
        /// </summary>
        public static void MoveMailQues(Address toAddress, Account toAccount, List<long> mailQues, string user, ZalroniaDataContext dc)
        {
            foreach (var id in mailQues)
            {
                var mailQue = dc.MailQues.FirstOrDefault(c => c.Id == id);

                if (mailQue != null)
                {
                    // A repeated id finds the item already at toAddress, so it is neither logged
                    // nor stamped a second time.
                    if (toAddress != null && mailQue.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Mail Queue Item {0} moved from address {1} to {2}",
                            mailQue.Id,
                            mailQue.Address != null ? mailQue.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        mailQue.Address = toAddress;
                        EditStamp(mailQue, user);
                    }

                    // Account moves are logged with LogType.Account and the account id in place of
                    // the address id, unlike the address branch above.
                    if (toAccount != null && mailQue.AccountId != toAccount.Id)
                    {
                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Mail Queue Item {0} moved from account {1} to {2}",
                            mailQue.Id,
                            mailQue.Account != null ? mailQue.Account.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, toAccount.Id.ToString(), LogType.Account, dc);

                        mailQue.Account = toAccount;
                        // EditStamp may run twice for one item when both address and account
                        // change; the second call only rewrites the same stamp fields.
                        EditStamp(mailQue, user);
                    }

                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Moves company overrides to toAddress only; the log names the override by its company
        /// code, or an empty string when no company is linked.
        /// </summary>
        public static void MoveAddressOutletProductCompanies(Address toAddress, List<long> addressOutletProductCompanies, string user, ZalroniaDataContext dc)
        {
            foreach (var id in addressOutletProductCompanies)
            {
                var addressOutletProductCompany = dc.AddressOutletProductCompanies.FirstOrDefault(c => c.Id == id);

                if (addressOutletProductCompany != null)
                {
                    if (toAddress != null && addressOutletProductCompany.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Company Override {0} moved from address {1} to {2}",
                            addressOutletProductCompany.Company != null ? addressOutletProductCompany.Company.CompanyCode : "",
                            addressOutletProductCompany.Address != null ? addressOutletProductCompany.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        addressOutletProductCompany.Address = toAddress;
                        EditStamp(addressOutletProductCompany, user);
                    }

                    // Commits once per override, whether or not it moved.
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Moves outlet zone rows to toAddress; the log names both outlet and zone codes, using
        /// empty strings for missing links.
        /// </summary>
        public static void MoveAddressOutletZones(Address toAddress, List<long> addressOutletZones, string user, ZalroniaDataContext dc)
        {
            foreach (var id in addressOutletZones)
            {
                var addressOutletZone = dc.AddressOutletZones.FirstOrDefault(c => c.Id == id);

                if (addressOutletZone != null)
                {
                    if (toAddress != null && addressOutletZone.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Address Outlet {0} Zone {1} moved from address {2} to {3}",
                            addressOutletZone.Outlet != null ? addressOutletZone.Outlet.Code : "",
                            addressOutletZone.Zone != null ? addressOutletZone.Zone.Code : "",
                            addressOutletZone.Address != null ? addressOutletZone.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        addressOutletZone.Address = toAddress;
                        EditStamp(addressOutletZone, user);
                    }

                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Moves report parameter rows by setting AddressId and AccountId directly rather than
        /// navigation properties, so the old address and account are looked up through helpers for
        /// the log message.
        /// </summary>
        public static void MoveTransactionReportParams(Address toAddress, Account toAccount, List<long> transactionReportParams, string user, ZalroniaDataContext dc)
        {
            foreach (var id in transactionReportParams)
            {
                var transactionReportParam = dc.TransactionReportParams.FirstOrDefault(c => c.Id == id);

                if (transactionReportParam != null)
                {
                    if (toAddress != null && transactionReportParam.AddressId != toAddress.Id)
                    {
                        // Looked up before AddressId is overwritten below; reversing the order
                        // would log the new address number as the old one.
                        var oldAddress = AddressHelper.GetAddressFromAddressId(transactionReportParam.AddressId, dc);

                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Dynamic Transaction Report {0} moved from address {1} to {2}",
                            transactionReportParam.ReportName,
                            oldAddress != null ? oldAddress.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        transactionReportParam.AddressId = toAddress.Id;
                        EditStamp(transactionReportParam, user);
                    }

                    // Only rows that already have an account are moved; a row with a null
                    // AccountId keeps it null even when toAccount is given.
                    if (toAccount != null && transactionReportParam.AccountId != null && transactionReportParam.AccountId != toAccount.Id)
                    {
                        var oldAccount = AccountHelper.GetAccountFromAccountId(transactionReportParam.AccountId, dc);

                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Dynamic Transaction Report {0} moved from account {1} to {2}",
                            transactionReportParam.ReportName,
                            oldAccount != null ? oldAccount.AccountNo : "", toAccount.AccountNo), toAccount.Id, null, toAccount.Id.ToString(), LogType.Account, dc);

                        transactionReportParam.AccountId = toAccount.Id;
                        EditStamp(transactionReportParam, user);
                    }

                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Moves tax exemption certificates to toAddress, naming each in the log by its
        /// CertificateNumber.
        /// </summary>
        public static void MoveTaxExemptionCertificates(Address toAddress, List<long> taxExemptionCertificates, string user, ZalroniaDataContext dc)
        {
            foreach (var id in taxExemptionCertificates)
            {
                var taxExemptionCertificate = dc.TaxExcemptionCertificates.FirstOrDefault(c => c.Id == id);

                if (taxExemptionCertificate != null)
                {
                    if (toAddress != null && taxExemptionCertificate.AddressId != toAddress.Id)
                    {
                        LogHelper.Log(LogAction.MovedAddress, string.Format("Move Records: Tax Exemption Certificate {0} moved from address {1} to {2}",
                            taxExemptionCertificate.CertificateNumber,
                            taxExemptionCertificate.Address != null ? taxExemptionCertificate.Address.AddressNo : "", toAddress.AddressNo), null, toAddress.Id, toAddress.Id.ToString(), LogType.Address, dc);

                        taxExemptionCertificate.Address = toAddress;
                        EditStamp(taxExemptionCertificate, user);
                    }

                    // Commits once per certificate, whether or not it moved.
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Sets whichever audit fields the entity has. Because record is dynamic, assigning a
        /// property the type lacks throws at run time; each assignment is caught on its own, so a
        /// missing LastModifiedBy does not stop LastModifiedUser from being set. Any other failure
        /// in an assignment is swallowed too.
        /// </summary>
        public static void EditStamp(dynamic record, string user)
        {
            try { record.LastModified = DateTime.Now; }
            catch { }
            try { record.LastModifiedBy = user; }
            catch { }
            try { record.LastModifiedUser = user; }
            catch { }
        }

	}
}
