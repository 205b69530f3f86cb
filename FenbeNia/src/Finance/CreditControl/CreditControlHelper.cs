/*
 * Runs credit control for customer accounts: it checks whether a job would take an account past
 * its credit limit, moves job values between the committed, work-in-progress, not-invoiced and
 * not-posted buckets, syncs limits and balances from external ledgers, and builds account lists
 * for reports. CreditLimitCheck and IsCreditLimitExceeded get an owing total from
 * GenerateFlowValues, which can first ask the data context to recalculate the stored figures and
 * then reads them again through a new context. When the multi-company setting is on, a per-company
 * credit control row replaces the account's own limit and sales ledger balance. Currency strings
 * use the current thread culture, and GenerateFlowValues sets that culture from the account's
 * currency, so any formatting after that call uses that account's culture.
 */
using Zalronia.Core;
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using Zalronia.Core.CreditControl;
using System.Net.Mail;


namespace FenbeNia.Finance.CreditControl
{
    /// <summary>
    /// Static helpers plus the small result and report types they return; no state is kept between
    /// calls, and every method works through the data context it is given.
    /// </summary>
    public class CreditControlHelper
    {
        /// <summary>
        /// Result of a credit limit check. It starts as allowed with an empty message; only the
        /// stop branch of the full CreditLimitCheck overload sets AllowContinue to false.
        /// </summary>
        public class CreditLimitCheckOut
        {
            /// <summary>
            /// HTML fragment to show the user; stays empty when the check neither stops nor warns.
            /// </summary>
            public string ReturnMessage { get; set; }
            public string MultiLineReturnMessage { get; set; }
            public bool AllowContinue { get; set; }
        }

        /// <summary>
        /// One row of a credit control report. The Value properties hold the raw amounts and the
        /// string properties of the same name give them as currency text in the current thread
        /// culture.
        /// </summary>
        public class AccountOut
        {
            public int AccountId { get; set; }
            public string AccountNo { get; set; }
            public string Name { get; set; }
            public bool OnStop { get; set; }
            public bool Active { get; set; }

            public decimal OperationalBalanceValue { get; set; }
            public decimal CreditLimitValue { get; set; }
            /// <summary>
            /// Wraps the over or under amount in a coloured span: red when the account owes more
            /// than its limit, green when it owes the limit or less.
            /// </summary>
            public string Difference
            {
                get
                {
                    if (DifferenceValue > 0)
                    {
                        return "<span style='color:red'>" + string.Format("{0:C}", DifferenceValue) + "</span>";
                    }
                    else
                    {
                        return "<span style='color:green'>" + string.Format("{0:C}", DifferenceValue) + "</span>";
                    }
                }
            }
            /// <summary>
            /// Total owing minus credit limit. For example, owing 1,200 against a limit of 1,000
            /// gives 200, which Difference shows in red; owing 800 gives -200, shown in green.
            /// </summary>
            public decimal DifferenceValue
            {
                get
                {
                    return TotalOwingValue - CreditLimitValue;
                }
            }
            /// <summary>
            /// Owing as a percentage of the limit, rounded to two places, and 0 when the limit is 0
            /// to avoid dividing by zero. Owing 1,200 against 1,000 gives 120.00.
            /// </summary>
            public decimal Percent
            {
                get
                {
                    return CreditLimitValue != 0 ? Math.Round(TotalOwingValue / CreditLimitValue * 100, 2) : 0;
                }
            }
            public string OperationalBalance
            {
                get
                {
                    return string.Format("{0:C}", OperationalBalanceValue);
                }
            }
            public string NotAllocated
            {
                get
                {
                    return string.Format("{0:C}", NotAllocatedValue);
                }
            }
            public string Committed
            {
                get
                {
                    return string.Format("{0:C}", CommittedValue);
                }
            }
            public string WorkInProgress
            {
                get
                {
                    return string.Format("{0:C}", WorkInProgressValue);
                }
            }
            /// <summary>
            /// NotInvoicedValue is nullable; string.Format gives an empty string for a null
            /// argument, so a missing value shows as blank, not as a zero amount.
            /// </summary>
            public string NotInvoiced
            {
                get
                {
                    return string.Format("{0:C}", NotInvoicedValue);
                }
            }
            public string NotPosted
            {
                get
                {
                    return string.Format("{0:C}", NotPostedValue);
                }
            }
            public string OutstandingBalance
            {
                get
                {
                    return string.Format("{0:C}", OutstandingBalanceValue);
                }
            }
            public string SalesLedgerBalance
            {
                get
                {
                    return string.Format("{0:C}", SalesLedgerBalanceValue);
                }
            }
            public string CreditLimit
            {
                get
                {
                    return string.Format("{0:C}", CreditLimitValue);
                }
            }

            public decimal NotAllocatedValue { get; set; }
            public decimal CommittedValue { get; set; }
            public decimal WorkInProgressValue { get; set; }
            /// <summary>
            /// Nullable so a report row can leave these unset; TotalOwingValue counts a null as 0.
            /// </summary>
            public decimal? NotInvoicedValue { get; set; }
            public decimal? NotPostedValue { get; set; }
            
            public decimal OutstandingBalanceValue { get; set; }
            public decimal SalesLedgerBalanceValue { get; set; }
            /// <summary>
            /// Picks one of two owing formulas by the flag field below: with the flag set, sales
            /// ledger balance plus not posted plus not invoiced (nulls as 0); otherwise operational
            /// balance plus sales ledger balance. With balance 500, not posted 100, not invoiced 50
            /// and operational 300, that gives 650 with the flag and 800 without.
            /// </summary>
            public decimal TotalOwingValue
            {
                get
                {
                    if (OwingIsSalesUnpostedInoicesAndUninvoicedTickets)
                    {
                        return SalesLedgerBalanceValue + (NotPostedValue.HasValue ? NotPostedValue.Value : 0) + (NotInvoicedValue.HasValue ? NotInvoicedValue.Value : 0);
                    }
                    else
                    {
                        return OperationalBalanceValue + SalesLedgerBalanceValue;
                    }
                }
            }
            public string TotalOwing
            {
                get
                {
                    return string.Format("{0:C}", TotalOwingValue);
                }
            }

            /// <summary>
            /// Public field, false by default, so rows keep the operational-balance formula unless
            /// the query that builds them sets it; GetOperationalNearOrGreaterThanCredit copies it
            /// from the owing setting.
            /// </summary>
            public bool OwingIsSalesUnpostedInoicesAndUninvoicedTickets = false;
        }

        /// <summary>
        /// Values read back from an external ledger by SyncCreditControlData, which copies them
        /// onto the account and its credit control row according to the external-source
        /// configuration flags.
        /// </summary>
        public class CreditControlValues
        {
            public string Status { get; set; }
            public bool OnStop { get; set; }
            public decimal CreditLimit { get; set; }
            public decimal SalesLedgerBalanace { get; set; }
        }

        /// <summary>
        /// Figures for one account as read from its credit control row, or worked out from job
        /// tables by GenerateBasicFlowValues. TotalOwingValue is not derived here: the caller fills
        /// it according to the owing settings.
        /// </summary>
        public class CreditControlFlowValues
        {
            public string NotAllocated
            {
                get
                {
                    return string.Format("{0:C}", NotAllocatedValue);
                }
            }
            public string Committed
            {
                get
                {
                    return string.Format("{0:C}", CommittedValue);
                }
            }
            public string WorkInProgress
            {
                get
                {
                    return string.Format("{0:C}", WorkInProgressValue);
                }
            }
            public string NotInvoiced
            {
                get
                {
                    return string.Format("{0:C}", NotInvoicedValue);
                }
            }
            public string CannotInvoice
            {
                get
                {
                    return string.Format("{0:C}", CannotInvoiceValue);
                }
            }
            public string NotPosted
            {
                get
                {
                    return string.Format("{0:C}", NotPostedValue);
                }
            }
            public string OperationalBalance
            {
                get
                {
                    return string.Format("{0:C}", OperationalBalanceValue);
                }
            }
            public string TotalOwing
            {
                get
                {
                    return string.Format("{0:C}", TotalOwingValue);
                }
            }

            public decimal NotAllocatedValue { get; set; }
            public decimal CommittedValue { get; set; }
            public decimal WorkInProgressValue { get; set; }
            public decimal NotInvoicedValue { get; set; }
            public decimal CannotInvoiceValue { get; set; }
            public decimal NotPostedValue { get; set; }
            public decimal OperationalBalanceValue { get; set; }
            public decimal TotalOwingValue { get; set; }
        }

        /// <summary>
        /// Credit limit and sales ledger balance taken from a per-company credit control row, used
        /// in place of the account's own figures.
        /// </summary>
        public class LinkedAccountCreditControl
        {
            public decimal SalesLedgerBalance { get; set; }
            public decimal CreditLimit { get; set; }
        }

        /// <summary>
        /// Weighbridge overload: the job price is the whole amount checked, since fromOps is false
        /// and priceDiff 0.
        /// </summary>
        public static CreditLimitCheckOut CreditLimitCheck(OperationJobType jobType, int accountId, int? companyId, DateTime? jobDate, decimal jobPrice, CompanyInformation companyInfo, string user, bool fromWeighbridge, ZalroniaDataContext dc)
        {
            return CreditLimitCheck(jobType, accountId, companyId, jobDate, jobPrice, companyInfo, user, false, 0, fromWeighbridge, dc);
        }

        /// <summary>
        /// Operations overload: with fromOps true, priceDiff rather than jobPrice is added to the
        /// total; the weighbridge stop setting is not used.
        /// </summary>
        public static CreditLimitCheckOut CreditLimitCheck(OperationJobType jobType, int accountId, int? companyId, DateTime? jobDate, decimal jobPrice, CompanyInformation companyInfo, string user, bool fromOps, decimal priceDiff, ZalroniaDataContext dc)
        {
            return CreditLimitCheck(jobType, accountId, companyId, jobDate, jobPrice, companyInfo, user, fromOps, priceDiff, false, dc);
        }

        /// <summary>
        /// Plain overload: full job price, no weighbridge stop setting.
        /// </summary>
        public static CreditLimitCheckOut CreditLimitCheck(OperationJobType jobType, int accountId, int? companyId, DateTime? jobDate, decimal jobPrice, CompanyInformation companyInfo, string user, ZalroniaDataContext dc)
        {
            return CreditLimitCheck(jobType, accountId, companyId, jobDate, jobPrice, companyInfo, user, false, 0, false, dc);
        }

        /// <summary>
        /// Decides whether a job may go ahead against the account's credit limit. Total = job
        /// amount + operational balance + sales ledger balance; over a positive limit it stops
        /// (when stop is on and no bypass applies) or warns, and sends a summary mail when
        /// recipients are set. Otherwise it may mail an alert when the remaining headroom falls
        /// below a percentage setting. It returns early only on a stop; every other path returns
        /// the allowing object, possibly with a warning message.
        /// </summary>
        public static CreditLimitCheckOut CreditLimitCheck(OperationJobType jobType, int accountId, int? companyId, DateTime? jobDate, decimal jobPrice, CompanyInformation companyInfo, string user, bool fromOps, decimal priceDiff, bool fromWeighbridge, ZalroniaDataContext dc)
        {
            CreditLimitCheckOut returnObj = new CreditLimitCheckOut
            {
                AllowContinue = true,
                ReturnMessage = ""
            };
            // Material job mail type is the default, so any job type not listed in the switch is
            // mailed under it.
            EmailType emailType = EmailType.OpsMaterialJobCreditLimitAction;
            switch (jobType)
            {
                case OperationJobType.SkipJob:
                    emailType = EmailType.OpsSkipJobCreditLimitAction;
                    break;
                case OperationJobType.MaterialJob:
                    emailType = EmailType.OpsMaterialJobCreditLimitAction;
                    break;
                case OperationJobType.GeneratorJob:
                    emailType = EmailType.OpsGeneratorJobCreditLimitAction;
                    break;
            }

            // Sets the isolation level for the reads that follow on this connection, so the
            // account, setting and credit control queries do not wait on locks held by other
            // transactions and may see uncommitted rows.
            dc.ExecuteCommand("SET TRANSACTION ISOLATION LEVEL READ UNCOMMITTED;");
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            // An unknown account id skips every check and the job is allowed with an empty
            // message.
            if (account != null)
            {
                // When true, the stop and warn messages leave out the breakdown table and account
                // number and give only a generic sentence.
                bool committedViaCreditLimitHistory = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccifcommittedabovecreditlimithidevalues", dc), false);
                // Applies to warning mails only; stop mails are sent whether or not this is set.
                bool emailWarnings = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccemailwhencreditlimitwarningshown", dc), true);
                // Holds the mail recipient list; an empty value turns off the stop and warning
                // mails.
                string emailMessage = SettingsHelper.LoadSetting("ccemailifcommittedabovecreditlimit", dc);
                bool stopIfCommittedAbove = false;
                // The weighbridge path has its own stop setting, so stopping can be turned on for
                // operations but off at the weighbridge, or the other way round.
                if (fromWeighbridge)
                {
                    stopIfCommittedAbove = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccstopifcommittedabovecreditlimitonweighbridge", dc), false);
                }
                else
                {
                    stopIfCommittedAbove = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccstopifcommittedabovecreditlimit", dc), false);
                }
                bool warnIfCommittedAbove = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("ccwarningifcommittedabovecreditlimit", dc), false);

                //over ride the config values with account values
                if (account.CreditLimitCheckStopIfCommittedAboveCreditLimit) { stopIfCommittedAbove = true; }
                if (account.CreditLimitCheckWarnIfCommittedAboveCreditLimit) { warnIfCommittedAbove = true; }

                // An account with no credit control row counts as limit 0 and balance 0; a zero
                // limit disables stop and warn below.
                decimal creditValue = account.CreditControl != null ? account.CreditControl.CreditLimit : 0;
                decimal salesLedgerBalanceInMyLanguage = account.CreditControl != null ? account.CreditControl.SalesLedgerBalance : 0;
                // With multi-company linked limits on, a credit control row for this account and
                // company, if one exists, replaces both figures; with no such row the account's
                // own figures stay.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccountcreditlimits", dc), false))
                {
                    LinkedAccountCreditControl cclinked = GetLinkedCreditControl(accountId, companyId, dc);
                    if (cclinked != null)
                    {
                        creditValue = cclinked.CreditLimit;
                        salesLedgerBalanceInMyLanguage = cclinked.SalesLedgerBalance;
                    }
                }

                // Without a credit control row, or with both stop and warn off, nothing is checked
                // or mailed, including the approaching-limit alert.
                if (account.CreditControl != null && (stopIfCommittedAbove || warnIfCommittedAbove))
                {
                    decimal operationalValue = 0;
                    // Calls with recalculation on, so the stored figures are refreshed before the
                    // operational balance is read; the returned object is never null.
                    CreditControlFlowValues flowValues = GenerateFlowValues(accountId, user, companyId, dc);
                    if (flowValues != null) { operationalValue = flowValues.OperationalBalanceValue; }
                    // Worked example: job price 200, operational balance 400, sales ledger 500
                    // gives 1,100; against a limit of 1,000 that is over. From operations only
                    // priceDiff is added, so a price change from 150 to 200 adds 50.
                    decimal totalValue = (fromOps ? priceDiff : jobPrice) + operationalValue + salesLedgerBalanceInMyLanguage;
                    string approachingCreditLimitAlert = SettingsHelper.LoadSetting("ccapproachingcreditlimitalert", dc);

                    // Breakdown table shown inside the stop and warn messages; amounts use the
                    // thread culture that GenerateFlowValues set from the account currency.
                    string tableString = string.Format("<div id='creditTableContainer'><table class='genericTable'>" +
                                                            "<tr><td>Operational Balance</td><td>{0}</td></tr>" +
                                                            "<tr><td>Job Price</td><td>{1}</td></tr>" +
                                                            "<tr><td>Sales Ledger Balance</td><td>{2}</td></tr>" +
                                                            "<tr class='totalJobAccValue'><td>Total</td><td>{3}</td></tr>" +
                                                            "<tr class='creditLimit'><td>Credit Limit</td><td>{4}</td></tr></table></div>",
                                                            string.Format("{0:C}", operationalValue), string.Format("{0:C}", jobPrice), string.Format("{0:C}", salesLedgerBalanceInMyLanguage), string.Format("{0:C}", totalValue), string.Format("{0:C}", creditValue)
                                                            );

                    if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), false))
                    {
                        LogHelper.Log(LogAction.Extended, string.Format("Credit limit check raised: credit limit {0}, op balance {1}, sales leg {2}, total inc job {3}", creditValue, operationalValue, salesLedgerBalanceInMyLanguage, totalValue), accountId, null, accountId.ToString(), LogType.CreditControl, dc);
                    }

                    //stop and do not allow
                    if (creditValue > 0 && totalValue > creditValue && stopIfCommittedAbove && !account.ByPassCreditLimitCheck)
                    {
                        // The dated extension lifts the stop until the end of that day; when it is
                        // today or later, the outer branch still matched, so the else-if branches
                        // are skipped and the job goes ahead with no message and no mail.
                        if (!(account.ByPassCreditLimitCheckExtention >= DateTime.Today))
                        {
                            if (committedViaCreditLimitHistory)
                            {
                                returnObj.ReturnMessage = string.Format("You cannot continue this {0} job as the account operational balance + this job price + sales ledger balance is greater than the credit limit<br/><br/>", jobType);
                            }
                            else
                            {
                                returnObj.ReturnMessage = string.Format("<span class='spnOverCredit'>You cannot continue this {0} job as the account {1} is over the credit limit<br/><br/>{2}</span>", jobType, string.Format("{0:C}", account.AccountNo), tableString);
                            }
                            if (!string.IsNullOrEmpty(emailMessage))
                            {
                                // Format arguments run 0 to 12, with the job type last as {12}
                                // even though it appears first in the text; adding a field means
                                // renumbering the placeholders.
                                string messageStop = string.Format("Account {12} Job Stopped<br/><br/>{0} {1} has created a job which sends them over credit limit of {2}, total {3}, job {4}, operational {5}, sales ledger {6}<br/><br/>Job Date {7}<br/>By Pass Credit Limit Ext {8}<br/><br/>Created By {9}<br/><br/>{10}<br/>{11}",
                                                                    account.AccountNo, account.Name, string.Format("{0:C}", creditValue), string.Format("{0:C}", totalValue), string.Format("{0:C}", jobPrice), string.Format("{0:C}", operationalValue), string.Format("{0:C}", salesLedgerBalanceInMyLanguage), string.Format("{0: dd/MM/yyyy}", jobDate), account.ByPassCreditLimitCheckExtention, user, companyInfo.Name, companyInfo.Phone, jobType);
                                MailHelper.EmailParameters eps = new MailHelper.EmailParameters
                                {
                                    Type = emailType,
                                    LogMailSend = true,
                                    User = user,
                                    MailMessage = new MailMessage
                                    {
                                        Subject = string.Format("Account {0} Job Stopped", jobType),
                                        Body = messageStop,
                                        Priority = MailPriority.High
                                    }
                                };
                                // The recipient list setting is passed to MailHelper to add the To
                                // addresses.
                                MailHelper.AddAddresses(eps.MailMessage.To, emailMessage);
                                // The company code from the account is passed with the parameters
                                // to SendMail.
                                MailHelper.SendMail(eps, AccountHelper.GetCompanyCode(account), dc);
                            }

                            // The only place that blocks the job; the early return means no
                            // warning or alert runs after a stop.
                            returnObj.AllowContinue = false;
                            return returnObj;
                        }
                    }

                    //warn 
                    else if (creditValue > 0 && totalValue > creditValue && warnIfCommittedAbove)
                    {
                        if (committedViaCreditLimitHistory)
                        {
                            returnObj.ReturnMessage = "<span class='spnOverCredit'>This accounts operational balance + this job price + sales ledger balance is greater than the credit limit</span>";
                        }
                        else
                        {
                            returnObj.ReturnMessage = string.Format("<span class='spnOverCredit'>This account {0} is over the credit limit<br/><br/>{1}</span>", string.Format("{0:C}", account.AccountNo), tableString);
                        }
                        // Warning mails need both the warning-mail setting and a non-empty
                        // recipient list.
                        if (emailWarnings && !string.IsNullOrEmpty(emailMessage))
                        {
                            string messageWarn = string.Format("Account {12} Job Warning shown to user<br/><br/>{0} {1} job sends them over credit limit of {2}, total {3}, job {4}, operational {5}, sales ledger {6}<br/><br/>Job Date {7}<br/>By Pass Credit Limit Ext {8}<br/><br/>Created By {9}<br/><br/>{10}<br/>{11}",
                                                                account.AccountNo, account.Name, string.Format("{0:C}", creditValue), string.Format("{0:C}", totalValue), string.Format("{0:C}", jobPrice), string.Format("{0:C}", operationalValue), string.Format("{0:C}", salesLedgerBalanceInMyLanguage), string.Format("{0: dd/MM/yyyy}", jobDate), account.ByPassCreditLimitCheckExtention, user, companyInfo.Name, companyInfo.Phone, jobType);
                            MailHelper.EmailParameters epw = new MailHelper.EmailParameters
                            {
                                Type = emailType,
                                User = user,
                                LogMailSend = true,
                                MailMessage = new MailMessage
                                {
                                    Subject = string.Format("Account {0} Job Warning Shown", jobType),
                                    Body = messageWarn,
                                    Priority = MailPriority.High
                                }
                            };
                            MailHelper.AddAddresses(epw.MailMessage.To, emailMessage);
                            MailHelper.SendMail(epw, AccountHelper.GetCompanyCode(account), dc);
                        }
                    }
                    else if (!string.IsNullOrEmpty(approachingCreditLimitAlert) && creditValue != 0 && (100 - (totalValue / creditValue * 100)) > 0 && (100 - (totalValue / creditValue * 100)) < Convert.ToDecimal(approachingCreditLimitAlert))
                    {
                        // Here the job type is placeholder {10}, unlike the {12} used by the stop
                        // and warn mails.
                        string message = string.Format("Account Credit Limit Alert<br/><br/>{0} {1} has requested a {10} job which brings them near to their credit limit of {2}, total {3}, job {4}, operational {5}, sales ledger {6}<br/><br/>Created By {7}<br/><br/>{8}<br/>{9}",
                                                        account.AccountNo, account.Name, string.Format("{0:C}", creditValue), string.Format("{0:C}", totalValue), string.Format("{0:C}", jobPrice), string.Format("{0:C}", operationalValue), string.Format("{0:C}", salesLedgerBalanceInMyLanguage), user, companyInfo.Name, companyInfo.Phone, jobType);
                        // Unlike warnings, this alert does not check the warning-mail setting or
                        // test for an empty recipient list.
                        MailHelper.EmailParameters eps = new MailHelper.EmailParameters
                        {
                            Type = emailType,
                            User = user,
                            LogMailSend = true,
                            MailMessage = new MailMessage
                            {
                                Subject = "Account Credit Limit Alert",
                                Body = message,
                                Priority = MailPriority.High
                            }
                        };
                        MailHelper.AddAddresses(eps.MailMessage.To, emailMessage);
                        MailHelper.SendMail(eps, AccountHelper.GetCompanyCode(account), dc);
                    }
                }
            }
            return returnObj;
        }

        /// <summary>
        /// Same owing total as CreditLimitCheck but with no job amount and no stop or warn
        /// settings: true only when a positive limit is exceeded and the bypass flag is off. The
        /// bypass extension date is not consulted here.
        /// </summary>
        public static bool IsCreditLimitExceeded(int accountId, int? companyId, string user, ZalroniaDataContext dc)
        {
            CreditLimitCheckOut returnObj = new CreditLimitCheckOut
            {
                AllowContinue = true,
                ReturnMessage = ""
            };
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                decimal creditValue = account.CreditControl != null ? account.CreditControl.CreditLimit : 0;
                decimal salesLedgerBalanceInMyLanguage = account.CreditControl != null ? account.CreditControl.SalesLedgerBalance : 0;
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccountcreditlimits", dc), false))
                {
                    LinkedAccountCreditControl cclinked = GetLinkedCreditControl(accountId, companyId, dc);
                    if (cclinked != null)
                    {
                        creditValue = cclinked.CreditLimit;
                        salesLedgerBalanceInMyLanguage = cclinked.SalesLedgerBalance;
                    }
                }

                if (account.CreditControl != null)
                {
                    decimal operationalValue = 0;
                    // Passes false so no recalculation runs; the check reads the figures already
                    // stored on the credit control row.
                    CreditControlFlowValues flowValues = GenerateFlowValues(accountId, user, companyId, dc, false);
                    if (flowValues != null) { operationalValue = flowValues.OperationalBalanceValue; }
                    // Operational balance plus sales ledger balance; for example, 400 + 700
                    // against a limit of 1,000 returns true.
                    decimal totalValue = operationalValue + salesLedgerBalanceInMyLanguage;

                    if (creditValue > 0 && totalValue > creditValue  && !account.ByPassCreditLimitCheck)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Single-amount overload: the same value is used as both the added and the removed amount,
        /// so a move between buckets transfers it unchanged. CommittedToWIP with 50 takes 50 off
        /// Committed and adds 50 to WorkInProgress, leaving the operational balance as it was.
        /// </summary>
        public static void UpdateCreditControl(CreditControlType type, int accountId, decimal? value, string user, ZalroniaDataContext dc)
        {
            UpdateCreditControl(type, accountId, value, value, user, dc);
           
        }

        /// <summary>
        /// Applies one bucket movement to the account's credit control row, creating the row if
        /// missing, then recomputes the operational balance and saves. Separate add and remove
        /// amounts let a move change the value, such as a job repriced as it moves on; a null
        /// amount counts as 0.
        /// </summary>
        public static void UpdateCreditControl(CreditControlType type, int accountId, decimal? addValue, decimal? removeValue, string user, ZalroniaDataContext dc)
        {
           
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                // The new row is attached to the account, so the SubmitChanges below inserts it
                // together with the bucket change.
                if (account.CreditControl == null)
                {
                    account.CreditControl = new Zalronia.DataBase.CreditControl
                    {
                        Created = DateTime.Now,
                        CreatedBy = string.Format("CreditControlHelper.UpdateCreditControl by {0}", user)
                    };
                }

                // A type not listed here changes no bucket but still recomputes the operational
                // balance, stamps the update and saves.
                switch (type)
                {
                    case CreditControlType.CommittedAdd:
                        account.CreditControl.Committed += addValue.HasValue ? addValue.Value : 0;
                        break;

                    case CreditControlType.CommittedToWIP:
                        account.CreditControl.Committed -= removeValue.HasValue ? removeValue.Value : 0;
                        account.CreditControl.WorkInProgress += addValue.HasValue ? addValue.Value : 0;
                        break;

                    case CreditControlType.WIPToCommitted:
                        account.CreditControl.WorkInProgress -= removeValue.HasValue ? removeValue.Value : 0;
                        account.CreditControl.Committed += addValue.HasValue ? addValue.Value : 0;
                        break;

                    case CreditControlType.WIPToNotInvoiced:
                        account.CreditControl.WorkInProgress -= removeValue.HasValue ? removeValue.Value : 0;
                        account.CreditControl.NotInvoiced += addValue.HasValue ? addValue.Value : 0;
                        break;

                    // Moves the amount from not invoiced to not posted; the total of the four
                    // buckets changes only if the added and removed amounts differ.
                    case CreditControlType.NotInvoiceToNotPostedInvoice:
                        account.CreditControl.NotInvoiced -= removeValue.HasValue ? removeValue.Value : 0;
                        account.CreditControl.NotPosted += addValue.HasValue ? addValue.Value : 0;
                        break;

                    // Only removes, so posting an invoice lowers the operational balance; the
                    // amount then belongs to the sales ledger balance read from the ledger.
                    case CreditControlType.NotPostedInvoicePosted:
                        account.CreditControl.NotPosted -= removeValue.HasValue ? removeValue.Value : 0;
                        break;

                    case CreditControlType.CommittedRemove:
                        account.CreditControl.Committed -= removeValue.HasValue ? removeValue.Value : 0;
                        break;
                }

                // Operational balance is always the sum of the four buckets; NotAllocated is not
                // part of it. Committed 100, WIP 200, not invoiced 50, not posted 25 gives 375.
                account.CreditControl.OperationalBalance = account.CreditControl.Committed + account.CreditControl.WorkInProgress + account.CreditControl.NotInvoiced + account.CreditControl.NotPosted;
                account.CreditControl.LastUpdated = DateTime.Now;
                account.CreditControl.LastUpdatedBy = user;

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Reads the stored not-invoiced bucket with no recalculation; 0 when the account or its
        /// credit control row is missing.
        /// </summary>
        public static decimal GetNotInvoiced(int accountId, ZalroniaDataContext dc)
        {
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                return account.CreditControl != null ? account.CreditControl.NotInvoiced : 0;
            }
            return 0;
        }
       
        /// <summary>
        /// Refreshes the stored not-allocated value from the ledger's outstanding credit, creating
        /// the credit control row first if needed, and saves.
        /// </summary>
        public static void UpdateNotAllocated(int accountId, ZalroniaDataContext dc)
        {
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                if (account.CreditControl == null)
                {
                    account.CreditControl = new Zalronia.DataBase.CreditControl
                    {
                        Created = DateTime.Now,
                        CreatedBy = string.Format("CreditControlHelper.UpdateNotAllocated")
                    };
                }
                account.CreditControl.NotAllocated = GetNotAllocated(account.Id, dc);

                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Outstanding credit for the account from the ledger with no further filters; a null
        /// result counts as 0.
        /// </summary>
        public static decimal GetNotAllocated(int accountId, ZalroniaDataContext dc)
        {
            decimal? outstandingCredit = LedgerHelper.GetOustandingCredit(accountId, null, null, dc);
            return outstandingCredit.HasValue ? outstandingCredit.Value : 0;
        }

        /// <summary>
        /// Logs the calling method's name, taken from the stack frame one above this one, then asks
        /// the data context to recalculate this account's stored credit control figures.
        /// </summary>
        public static void CalculateInternalValues(int accountId, bool includeCashAccounts, string user, ZalroniaDataContext dc)
        {
            LogHelper.LogEventTo4Net(string.Format("CalculateInternalValues via {0} for account {1}", new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name, accountId));
            dc.CalcCreditControlValues(accountId, includeCashAccounts, user);
        }
        /// <summary>
        /// Per-company form of the recalculation; the company id is passed through to the context
        /// call.
        /// </summary>
        public static void CalculateInternalValuesLinked(int accountId, bool includeCashAccounts, string user, int companyId, ZalroniaDataContext dc)
        {
            dc.CalcCreditControlValuesMulti(accountId, includeCashAccounts, user, companyId);
        }

        /// <summary>
        /// Returns the bucket figures and total owing for an account, always as a new object, all
        /// zeros when the account is missing. Unless calculateInternalValuesLinked is false it
        /// first recalculates the stored figures, then reads them through a new context. It uses
        /// the per-company row when linked limits are on, such a row exists and a company id is
        /// given; otherwise it reads the account's own row.
        /// </summary>
        public static CreditControlFlowValues GenerateFlowValues(int accountId, string user, int? companyId, ZalroniaDataContext dc, bool calculateInternalValuesLinked = true)
        {
            LogHelper.LogEventTo4Net(string.Format("GenerateFlowValues via {0} for account {1}", new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().Name, accountId));
            CreditControlFlowValues values = new CreditControlFlowValues();

            string showTotalOwingAsOPplusInvoice = SettingsHelper.LoadSetting("accountshowtotalowingasopplusinvoice", dc);
            bool showTotalOwingAsOPplusInvoiceBool = false;
            // Parsed only when not empty; an empty setting means false. Convert.ToBoolean accepts
            // "True" or "False" in any letter case.
            if (!string.IsNullOrEmpty(showTotalOwingAsOPplusInvoice)) { showTotalOwingAsOPplusInvoiceBool = Convert.ToBoolean(showTotalOwingAsOPplusInvoice); }

            string owingIsSalesUnpostedInoicesAndUninvoicedTickets = SettingsHelper.LoadSetting("owingissalesunpostedinoicesanduninvoicedtickets", dc);
            bool owingIsSalesUnpostedInoicesAndUninvoicedTicketsBool = false;
            if (!string.IsNullOrEmpty(owingIsSalesUnpostedInoicesAndUninvoicedTickets)) { owingIsSalesUnpostedInoicesAndUninvoicedTicketsBool = Convert.ToBoolean(owingIsSalesUnpostedInoicesAndUninvoicedTickets); }

            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);

            if (account != null && account.Currency != null && !string.IsNullOrEmpty(account.Currency.CultureCode))
            {
                // Changes the culture of the calling thread, not just this method, so later
                // currency formatting by the caller, such as the CreditLimitCheck table and mails,
                // follows the account's currency culture.
                Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo(account.Currency.CultureCode);
            }
            // Called even when account is null, after the culture may have been set above.
            CultureHelper.SetFromAccount(account);

            if (account != null)
            {
                // All three must hold: the setting, at least one non-deleted per-company row for
                // the account, and a company id. A null companyId, as GetAccountsCreditControl
                // passes, always takes the account-level branch.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablelinkedaccountcreditlimits", dc), false) && dc.CreditControls.Any(a => a.Deleted == false && a.AccountId == account.Id && a.CompanyId.HasValue) && companyId.HasValue)
                {
                    if (calculateInternalValuesLinked)
                    {
                        CalculateInternalValuesLinked(accountId, false, user, companyId.Value, dc);
                    }
                    // A new context built from the same connection string reads the rows again, so
                    // the figures just recalculated are not served from entities the caller's
                    // context already holds. Only local code below sees the new context.
                    dc = new ZalroniaDataContext(dc.Connection.ConnectionString);
                    account = AccountHelper.GetAccountFromAccountId(accountId, dc);
                    // If the account has no row for this company, every value stays 0, including
                    // TotalOwingValue.
                    Zalronia.DataBase.CreditControl cc = dc.CreditControls.FirstOrDefault(a => a.Deleted == false && a.AccountId == account.Id && a.CompanyId == companyId.Value);
                    if (cc != null)
                    {
                        values.CommittedValue = cc.Committed;
                        values.NotAllocatedValue = cc.NotAllocated;
                        values.NotInvoicedValue = cc.NotInvoiced;
                        values.NotPostedValue = cc.NotPosted;
                        values.OperationalBalanceValue = cc.OperationalBalance;
                        values.WorkInProgressValue = cc.WorkInProgress;
                        values.CannotInvoiceValue = cc.CannotInvoice.GetValueOrDefault();

                        // With the total-owing-as-operational-plus-invoice setting on, the linked
                        // branch leaves TotalOwingValue at 0.
                        if (showTotalOwingAsOPplusInvoiceBool)
                        {
                            //do nothing here, ignore linked as it goes outside the scope of the project
                        }
                        else if (owingIsSalesUnpostedInoicesAndUninvoicedTicketsBool)
                        {
                            // Same formula as the flagged AccountOut total: sales ledger balance
                            // plus not posted plus not invoiced, from the company row.
                            values.TotalOwingValue = cc.SalesLedgerBalance + cc.NotPosted + cc.NotInvoiced;
                        }
                        else
                        {
                            values.TotalOwingValue = values.OperationalBalanceValue + cc.SalesLedgerBalance;
                        }
                    }

                }
                else
                {
                    if (calculateInternalValuesLinked)
                    {
                        CalculateInternalValues(accountId, false, user, dc);
                    }
                    dc = new ZalroniaDataContext(dc.Connection.ConnectionString);
                    account = AccountHelper.GetAccountFromAccountId(accountId, dc);
                    // Without a credit control row the bucket values stay 0, and TotalOwingValue
                    // below falls back to 0 or to outstanding invoices only.
                    if (account.CreditControl != null)
                    {
                        values.CommittedValue = account.CreditControl.Committed;
                        values.NotAllocatedValue = account.CreditControl.NotAllocated;
                        values.NotInvoicedValue = account.CreditControl.NotInvoiced;
                        values.NotPostedValue = account.CreditControl.NotPosted;
                        values.OperationalBalanceValue = account.CreditControl.OperationalBalance;
                        values.WorkInProgressValue = account.CreditControl.WorkInProgress;
                        values.CannotInvoiceValue = account.CreditControl.CannotInvoice.GetValueOrDefault();
                    }

                    // Settings are tried in order, so the operational-plus-outstanding-invoices
                    // mode wins when both owing settings are on.
                    if (showTotalOwingAsOPplusInvoiceBool)
                    {
                        // Outstanding invoices come from the ledger with no date or company
                        // filter; null counts as 0. Operational 300 and outstanding invoices 450
                        // give 750.
                        decimal? outstandingInv = LedgerHelper.GetActivityTypeOustanding(LedgerActType.Invoice, accountId, null, null, dc);
                        values.TotalOwingValue = values.OperationalBalanceValue + (outstandingInv.HasValue ? outstandingInv.Value : 0);
                    }
                    else if (owingIsSalesUnpostedInoicesAndUninvoicedTicketsBool)
                    {
                        values.TotalOwingValue = account.CreditControl != null ? account.CreditControl.SalesLedgerBalance + account.CreditControl.NotPosted + account.CreditControl.NotInvoiced : 0;
                    }
                    else
                    {
                        values.TotalOwingValue = values.OperationalBalanceValue + (account.CreditControl != null ? account.CreditControl.SalesLedgerBalance : 0);
                    }

                }
            }

            return values;
        }
      
        /// <summary>
        /// Works the figures out directly from job and ticket rows instead of the stored credit
        /// control values, and writes nothing. Only skip and material jobs count; not allocated and
        /// not posted are always 0, and TotalOwingValue and CannotInvoiceValue stay 0.
        /// </summary>
        public static CreditControlFlowValues GenerateBasicFlowValues(int accountId, string user, ZalroniaDataContext dc)
        {
            CreditControlFlowValues values = new CreditControlFlowValues();

            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                //NotAllocated
                values.NotAllocatedValue = 0;

                //Committed
                var cSkip = dc.SkipJobs.Where(a => a.Deleted == false && a.VehicleSchedule == null && a.SkipOrder.AccountId == account.Id && a.Status != (int)SkipJobStatus.Completed && a.Status != (int)SkipJobStatus.Invoiced && a.Status != (int)SkipJobStatus.Cancelled).Sum(a => a.PaymentTotal);
                var cMat = dc.MaterialJobs.Where(a => a.Deleted == false && a.VehicleSchedule == null && a.MaterialOrder.AccountId == account.Id && a.Status != (int)MaterialJobStatus.Completed && a.Status != (int)MaterialJobStatus.Invoiced && a.Status != (int)MaterialJobStatus.Cancelled).Sum(a => a.PaymentTotal);
                values.CommittedValue = (cSkip.HasValue ? cSkip.Value : 0) + (cMat.HasValue ? cMat.Value : 0);

                //WIP
                var wipSkip = dc.SkipJobs.Where(a => a.Deleted == false && a.VehicleSchedule != null && a.SkipOrder.AccountId == account.Id && a.Status != (int)SkipJobStatus.Invoiced && a.Status != (int)SkipJobStatus.Completed && a.Status != (int)SkipJobStatus.Cancelled).Sum(a => a.PaymentTotal);
                var wipMat = dc.MaterialJobs.Where(a => a.Deleted == false && a.VehicleSchedule != null && a.MaterialOrder.AccountId == account.Id && a.Status != (int)MaterialJobStatus.Completed && a.Status != (int)MaterialJobStatus.Invoiced && a.Status != (int)MaterialJobStatus.Cancelled).Sum(a => a.PaymentTotal);
                values.WorkInProgressValue = (wipSkip.HasValue ? wipSkip.Value : 0) + (wipMat.HasValue ? wipMat.Value : 0);

                //NotInvoiced
                decimal ticketTotalNIS = 0;
                // Not invoiced sums ticket items with no invoice that are marked to create one, on
                // non-deleted transactions for the account; a missing item price counts as 0.
                foreach (TransactionItem ti in dc.TransactionItems.Where(a => a.Deleted == false && a.Invoice == null && a.Transaction.AccountId == account.Id && a.Transaction.Deleted == false && a.CreateInvoice == true))
                {
                    ticketTotalNIS += ti.TotalPrice.HasValue ? ti.TotalPrice.Value : 0;
                }
                values.NotInvoicedValue = ticketTotalNIS;

                //NotPosted
                values.NotPostedValue = 0;

                //OB
                values.OperationalBalanceValue = values.CommittedValue + values.WorkInProgressValue + values.NotInvoicedValue + values.NotPostedValue;
            }

            return values;
        }

        /// <summary>
        /// Only one ledger system in the switch delegates account creation; every other system,
        /// including the one with an empty case, returns an empty string.
        /// </summary>
        public static string CreateAccount(FinanceSetting setting, int accountId, ZalroniaDataContext dc)
        {
            switch (setting.CreditControlSystem)
            {
                case LedgerSystem.Sage50:
                    return FenbeNia.Finance.CreditControl.Sage50.Sage50.CreateAccount(accountId, setting, dc);

                case LedgerSystem.Sage200:
                    break;
            }
            return "";
        }
        
        /// <summary>
        /// Pulls or pushes credit control data for one account against the configured ledger
        /// system, creating its credit control row if missing, then stamps the last sync time and
        /// saves. saveData selects the direction for the first ledger case: false reads limit, stop
        /// state, status and balance into the account, true writes and derives the status from the
        /// stop flag. Other systems call their own account routines; only two return a response
        /// message.
        /// </summary>
        public static string SyncCreditControlData(FinanceSetting setting, bool saveData, int accountId, string user, ZalroniaDataContext dc)
        {
            string responseMsg = "";
            Account account = AccountHelper.GetAccountFromAccountId(accountId, dc);
            if (account != null)
            {
                if (account.CreditControl == null)
                {
                    account.CreditControl = new Zalronia.DataBase.CreditControl
                    {
                        AccountId = accountId,
                        Created = DateTime.Now,
                        CreatedBy = string.Format("CreditControlHelper.SyncCreditControlData by {0}", user)
                    };
                }

                // The ledger account number wins when set, so an account can be known under a
                // different number in the ledger.
                string tempAC = !string.IsNullOrEmpty(account.AccountNoLedger) ? account.AccountNoLedger : account.AccountNo;

                CreditControlValues values = new CreditControlValues();
                switch (setting.CreditControlSystem)
                {
                    case LedgerSystem.Sage50:
                        // Reading with both local paths set goes through the ODBC path.
                        if (!saveData && !string.IsNullOrEmpty(setting.LocalPath2) && !string.IsNullOrEmpty(setting.LocalPath3))
                        {
                            values = FenbeNia.Finance.CreditControl.Sage50.Sage50.SyncAccountValuesFromODBC(setting.LocalPath2, setting.LocalPath3, tempAC, setting, dc);
                        }
                        else
                        {
                            // The sync call is skipped only when both the credit limit and the
                            // on-stop state are configured as externally owned.
                            if (!AppConfig.Value.Finance.CreditControl.CreditLimitExternal || !AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                values = FenbeNia.Finance.CreditControl.Sage50.Sage50.SyncAccountValues(tempAC, saveData, account.CreditControl.CreditLimit, account.OnStop, setting, dc);
                            }
                        }

                        if (saveData)
                        {
                            // When saving, status is derived locally from the stop flag unless the
                            // stop state is owned by the external ledger.
                            if (!AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                if (account.OnStop)
                                {
                                    account.CreditControl.Status = "Exceeded Credit Limit";
                                }
                                else
                                {
                                    account.CreditControl.Status = "Open";
                                }
                            }
                        }
                        else
                        {
                            // Each externally owned field is copied from the ledger values; the
                            // sales ledger balance below is copied on every read.
                            if (AppConfig.Value.Finance.CreditControl.AccountStatusExternal)
                            {
                                account.CreditControl.Status = values.Status;
                            }
                            if (AppConfig.Value.Finance.CreditControl.CreditLimitExternal)
                            {
                                account.CreditControl.CreditLimit = values.CreditLimit;
                            }
                            if (AppConfig.Value.Finance.CreditControl.AccountOnStopExternal)
                            {
                                // A change of stop state is logged before the flag is overwritten,
                                // so the log shows each put-on or taken-off event.
                                if (account.OnStop != values.OnStop)
                                {
                                    if (values.OnStop)
                                    {
                                        LoggedDataHelper.Log(LogAction.Add, "Account put on stop", account.Id, null, "", LogType.CreditControl, dc, true);
                                    }
                                    else
                                    {
                                        LoggedDataHelper.Log(LogAction.Add, "Account taken off stop", account.Id, null, "", LogType.CreditControl, dc, true);
                                    }
                                }
                                account.OnStop = values.OnStop;
                            }
                            account.CreditControl.SalesLedgerBalance = values.SalesLedgerBalanace;
                        }
                        break;

                    case LedgerSystem.AccessDimensions:
                        // This system is only read from; saving does nothing for it.
                        if (!saveData)
                        {
                            AccessDimensions.SyncAccountValues(AppConfig.Value.Finance.CreditControl.LocalPath, tempAC, user, dc);
                        }
                        break;

                    case LedgerSystem.Sage200:
                        // Without the first local path set, this system is skipped and the
                        // response stays empty.
                        if (!string.IsNullOrEmpty(setting.LocalPath1))
                        {
                            responseMsg = Posting.Sage200.GetAccounts(tempAC, setting, dc);
                        }
                        break;

                    case LedgerSystem.Xero:
                        responseMsg = Xero.XeroHelper.GetAccounts(tempAC, null, setting, dc);

                        break;
                }

                // Stamped for every system, including those whose case made no call.
                account.CreditControl.SalesLedgerLastSync = DateTime.Now;
                dc.SubmitChanges();
                
                // Extended logging records the sync direction, ledger system, local paths and the
                // values read back.
                if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("logginextendedenabled", dc), false))
                {
                    string dbgtxt = string.Format("RAONLOAD save: {0}, finance {1}, local2 '{2}', local3 '{3}', onstop {4}, creditlimit {5}, status '{6}'", saveData, setting.CreditControlSystem, setting.LocalPath2, setting.LocalPath3, (values != null) ? values.OnStop.ToString() : "", (values != null) ? values.CreditLimit.ToString() : "", (values != null) ? values.Status : "");
                    LoggedDataHelper.Log(LogAction.Extended, dbgtxt, accountId, null, accountId.ToString(), LogType.CreditControl, dc, true);
                }

            }
            return responseMsg;
        }

        /// <summary>
        /// Lists active accounts with a non-zero credit limit whose owing is over the limit once
        /// withinLimit is added, or at least withinLimitPercent of the limit (100 when null),
        /// largest excess first. Cash sale accounts are left out unless includeCash is true. The
        /// owing formula follows the same setting as AccountOut.TotalOwingValue. Limit 1,000, owing
        /// 950 and withinLimit 100 gives 1,050, over the limit, so listed; 95 percent alone would
        /// not reach the default 100.
        /// </summary>
        public static List<AccountOut> GetOperationalNearOrGreaterThanCredit(decimal? withinLimit, int? withinLimitPercent, bool includeCash, ZalroniaDataContext dc)
        {
            decimal wl = withinLimit ?? 0;
            int wlp = withinLimitPercent ?? 100;
            bool _owingIsSalesUnpostedInoicesAndUninvoicedTickets = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("owingissalesunpostedinoicesanduninvoicedtickets", dc), false);
                       
            // The query is translated to SQL, so the conditional expressions run in the database;
            // the non-zero limit filter keeps the percentage from dividing by zero.
            var output = from a in dc.Accounts
                         where a.CreditControl != null && a.Deleted == false && a.Active == true && 
                         //only credit - unless configured to allow cash sales
                         (includeCash ? true : a.CashSalesAc == false) &&
                         a.CreditControl.CreditLimit != 0 &&
                         //over the credit limit OR near the credit limit wrt percent
                         (_owingIsSalesUnpostedInoicesAndUninvoicedTickets
                            ? ((a.CreditControl.NotPosted + a.CreditControl.NotInvoiced + a.CreditControl.SalesLedgerBalance) + withinLimit > a.CreditControl.CreditLimit
                               || (a.CreditControl.NotPosted + a.CreditControl.NotInvoiced + a.CreditControl.SalesLedgerBalance) / a.CreditControl.CreditLimit * 100 >= wlp)
                            : ((a.CreditControl.OperationalBalance + a.CreditControl.SalesLedgerBalance) + withinLimit > a.CreditControl.CreditLimit
                               || (a.CreditControl.OperationalBalance + a.CreditControl.SalesLedgerBalance) / a.CreditControl.CreditLimit * 100 >= wlp))
                         orderby a.CreditControl.OperationalBalance + a.CreditControl.SalesLedgerBalance - a.CreditControl.CreditLimit descending
                         select new AccountOut
                         {
                             // Passing the setting into each row makes its TotalOwing and
                             // Difference use the same formula as the filter; the ordering,
                             // though, always uses operational balance plus sales ledger balance.
                             OwingIsSalesUnpostedInoicesAndUninvoicedTickets = _owingIsSalesUnpostedInoicesAndUninvoicedTickets,
                             AccountId = a.Id,
                             AccountNo = a.AccountNo.ToUpper(),
                             Name = a.Name.ToUpper(),
                             OnStop = a.OnStop,
                             Active = a.Active == true,
                             SalesLedgerBalanceValue = a.CreditControl.SalesLedgerBalance,
                             NotInvoicedValue = a.CreditControl.NotInvoiced,
                             NotPostedValue = a.CreditControl.NotPosted,
                             OperationalBalanceValue = a.CreditControl.OperationalBalance,
                             CreditLimitValue = a.CreditControl.CreditLimit
                         };
            return output.ToList<CreditControlHelper.AccountOut>();
        }

        /// <summary>
        /// Builds the full credit control report. Stored values are loaded first, then each
        /// account's figures are replaced with those from GenerateFlowValues, with the outstanding
        /// ledger balance added, before sorting. Each account therefore triggers a recalculation, a
        /// second context read and a culture change, so the cost grows with the number of accounts.
        /// </summary>
        public static List<AccountOut> GetAccountsCreditControl(bool showActiveOnly, int? orderBy, ZalroniaDataContext dc)
        {
            var accounts = (dc.Accounts.Where(a => a.CreditControl != null && a.Deleted == false && (showActiveOnly ? a.Active == true : true)).OrderByDescending(a => a.CreditControl.OperationalBalance).Select(a => new AccountOut
            {
                AccountId = a.Id,
                AccountNo = a.AccountNo.ToUpper(),
                Name = a.Name.ToUpper(),
                OnStop = a.OnStop,
                Active = a.Active == true,

                OperationalBalanceValue = a.CreditControl.OperationalBalance,
                CreditLimitValue = a.CreditControl.CreditLimit,
                NotAllocatedValue = a.CreditControl.NotAllocated,
                CommittedValue = a.CreditControl.Committed,
                WorkInProgressValue = a.CreditControl.WorkInProgress,
                NotInvoicedValue = a.CreditControl.NotInvoiced,
                NotPostedValue = a.CreditControl.NotPosted,
                SalesLedgerBalanceValue = a.CreditControl.SalesLedgerBalance,
            })).ToList();

            foreach (var account in accounts)
            {
                // An empty user and null company always select the account-level branch of
                // GenerateFlowValues, with recalculation on.
                CreditControlFlowValues flowValues = GenerateFlowValues(account.AccountId, "", null, dc);
                if (flowValues != null)
                {
                    // Not allocated is not replaced here, so it keeps the stored value from the
                    // query above.
                    account.CommittedValue = flowValues.CommittedValue;
                    account.WorkInProgressValue = flowValues.WorkInProgressValue;
                    account.NotInvoicedValue = flowValues.NotInvoicedValue;
                    account.NotPostedValue = flowValues.NotPostedValue;
                    account.OperationalBalanceValue = flowValues.OperationalBalanceValue;
                    account.OutstandingBalanceValue = LedgerHelper.GetOustandingBalanceValue(account.AccountId, dc);
                }
            }

            // Sorting happens in memory after the per-account refresh; a null orderBy sorts by
            // name. Every case sorts descending, name included, so names run from Z to A.
            switch (orderBy.HasValue ? orderBy.Value : (int)AccountListOrderby.AccountName)
            {
                case (int)AccountListOrderby.NotAllocatedValue:
                    return accounts.OrderByDescending(a => a.NotAllocatedValue).ToList();

                case (int)AccountListOrderby.CommittedValue:
                    return accounts.OrderByDescending(a => a.CommittedValue).ToList();

                case (int)AccountListOrderby.WorkInProgressValue:
                    return accounts.OrderByDescending(a => a.WorkInProgressValue).ToList();

                case (int)AccountListOrderby.NotInvoicedValue:
                    return accounts.OrderByDescending(a => a.NotInvoicedValue).ToList();

                case (int)AccountListOrderby.NotPostedValue:
                    return accounts.OrderByDescending(a => a.NotPostedValue).ToList();

                case (int)AccountListOrderby.OperationalBalanceValue:
                    return accounts.OrderByDescending(a => a.OperationalBalanceValue).ToList();

                case (int)AccountListOrderby.CreditLimitValue:
                    return accounts.OrderByDescending(a => a.CreditLimitValue).ToList();

                case (int)AccountListOrderby.OutstandingBalanceValue:
                    return accounts.OrderByDescending(a => a.OutstandingBalanceValue).ToList();

                case (int)AccountListOrderby.AccountName:
                    return accounts.OrderByDescending(a => a.Name).ToList();

                default:
                    return accounts.OrderByDescending(a => a.Name).ToList();
            }
        }

        /// <summary>
        /// Maps the stored numeric text of a ledger system setting to the enum; "0" to "13" each
        /// have a case, and any other text, including null, gives the same system as "0".
        /// </summary>
        public static LedgerSystem GetSystemFromString(string value)
        {
            switch (value)
            {
                case "0":
                    return LedgerSystem.Sage50;

                case "1":
                    return LedgerSystem.Sage200;

                case "2":
                    return LedgerSystem.None;

                case "3":
                    return LedgerSystem.AccessDimensions;

                case "4":
                    return LedgerSystem.FreeAgentApi;

                case "5":
                    return LedgerSystem.OracleNetsuite;
                
                case "6":
                    return LedgerSystem.QuickBooks;

                case "7":
                    return LedgerSystem.QuickBooksOnline;  

                case "8":
                    return LedgerSystem.SagePay;

                case "9":
                    return LedgerSystem.GoCardless;

                case "10":
                    return LedgerSystem.GoCardlessDirectDebits;

                case "11":
                    return LedgerSystem.Xero;

                case "12":
                    return LedgerSystem.Nominal;

                case "13":
                    return LedgerSystem.Banking;

                default:
                    return LedgerSystem.Sage50;
            }
        }

        /// <summary>
        /// Maps stored version text to the enum; "200" and any unlisted text, including null, give
        /// Blank.
        /// </summary>
        public static LedgerSystemVersion GetSystemVersionFromString(string value)
        {
            switch (value)
            {
                case "150":
                    return LedgerSystemVersion.v150; 
                    
                case "180":
                    return LedgerSystemVersion.v180; 
                    
                case "190":
                    return LedgerSystemVersion.v190; 

                case "200":
                    return LedgerSystemVersion.Blank;

                case "210":
                    return LedgerSystemVersion.v210;

                case "220":
                    return LedgerSystemVersion.v220;

                case "230":
                    return LedgerSystemVersion.v230;

                case "240":
                    return LedgerSystemVersion.v240;

                case "250":
                    return LedgerSystemVersion.v250;

                case "260":
                    return LedgerSystemVersion.v260;

                case "270":
                    return LedgerSystemVersion.v270;
                
                default:
                    return LedgerSystemVersion.Blank;
            }
        }

        /// <summary>
        /// Limit from the first non-deleted credit control row for this account and company. The
        /// cast to decimal? makes a missing row give null, so the passed-in limit is returned
        /// instead of 0.
        /// </summary>
        public static decimal  GetLinkedCreditLimit(decimal originalCreditControl, int? accountId, int? companyId, ZalroniaDataContext dc)
        {
            decimal? linkedCreditLimit = dc.CreditControls.Where(a => a.Deleted == false && a.AccountId == accountId && a.CompanyId == companyId).Select(a => (decimal?)a.CreditLimit).FirstOrDefault();
            if (linkedCreditLimit.HasValue)
            {
                return linkedCreditLimit.Value;
            }
            return originalCreditControl;
        }

        /// <summary>
        /// Same lookup and fallback as GetLinkedCreditLimit, for the sales ledger balance.
        /// </summary>
        public static decimal GetLinkedSalesLedgerBalance(decimal originalSalesLedger, int? accountId, int? companyId, ZalroniaDataContext dc)
        {
            decimal? linkedSalesLedger = dc.CreditControls.Where(a => a.Deleted == false && a.AccountId == accountId && a.CompanyId == companyId).Select(a => (decimal?)a.SalesLedgerBalance).FirstOrDefault();
            if (linkedSalesLedger.HasValue)
            {
                return linkedSalesLedger.Value;
            }
            return originalSalesLedger;
        }
        
        /// <summary>
        /// Returns null when no non-deleted row exists for this account and company; callers then
        /// keep the account's own figures.
        /// </summary>
        public static LinkedAccountCreditControl GetLinkedCreditControl(int? accountId, int? companyId, ZalroniaDataContext dc)
        {
            Zalronia.DataBase.CreditControl cc = dc.CreditControls.Where(a => a.Deleted == false && a.AccountId == accountId && a.CompanyId == companyId).FirstOrDefault();
            if (cc != null)
            {
                return new LinkedAccountCreditControl { CreditLimit = cc.CreditLimit, SalesLedgerBalance = cc.SalesLedgerBalance};                
            }
            return null;
        }

        /// <summary>
        /// Updates a per-company credit control row found by ledger account number and company, as
        /// fed by an external sync, and saves. Returns false without creating a row when none
        /// matches.
        /// </summary>
        public static bool SetLinkedAccountCreditControl(string accNo, int? companyId, string credit_limit, string account_balance, string status, string user, ZalroniaDataContext dc)
        {
            Zalronia.DataBase.CreditControl cc = dc.CreditControls.Where(a => a.Deleted == false && a.AccountNoLedger == accNo && a.CompanyId == companyId).FirstOrDefault();
            if (cc != null)
            {
                // An empty credit limit or balance leaves the stored value; non-empty text is
                // parsed with Convert.ToDecimal in the current thread culture, which decides the
                // decimal and grouping separators.
                if (!string.IsNullOrEmpty(credit_limit))
                {
                    cc.CreditLimit = Convert.ToDecimal(credit_limit);
                }

                if (!string.IsNullOrEmpty(account_balance))
                {
                    cc.SalesLedgerBalance = Convert.ToDecimal(account_balance);                  
                }

                cc.SalesLedgerLastSync = DateTime.Now;
                // Status is always overwritten, even when the passed status is empty or null.
                cc.Status = status;               
                cc.LastUpdated = DateTime.Now;
                cc.LastUpdatedBy = user;
                dc.SubmitChanges();
                return true;
            }
            return false;
        }
    }
}
