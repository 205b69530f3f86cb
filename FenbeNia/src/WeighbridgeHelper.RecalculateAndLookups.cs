/*
 * Helper operations on weighbridge jobs, all working through the caller's ZalroniaDataContext and
 * saving only where the method itself calls SubmitChanges. Price recalculation takes each live job
 * item, asks MaterialPriceHelper for a price, writes the item and job totals back, then rebuilds
 * the ticket's transaction if none of its items is invoiced yet. Company resolution is chosen by
 * stored settings: outlet company first, then account company, with an optional per-product
 * override for job items. The rest are lookups (devices, input types, product text, ticket layout,
 * banded quantities), soft bulk deletion, creation of extra priced items and the manual-override
 * email.
 */
namespace FenbeNia
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using Zalronia.Core.Modules.Weighbridge;
    using Zalronia.DataBase;
    using ZalroniaStoreDatabase;
    using Zalronia.Core;
    using System.Web;
    using FenbeNia.Messaging;
    using FenbeNia.Transactions;
    using FenbeNia.Prices;
    using Core = Zalronia.Core;
    
    public partial class WeighbridgeHelper
    {

        /// <summary>
        /// Soft-deletes every not-yet-deleted job dated within the range, together with all its
        /// items, in one SubmitChanges at the end. A null bound leaves that side open and both
        /// bounds are inclusive, so two nulls mark every live job as deleted.
        /// </summary>
        public static void DeleteBulk(DateTime? fromDate, DateTime? toDate, string user,ZalroniaDataContext dc)
        {
            var jobs = dc.WeighbridgeJobs.Where(a => a.Deleted == false && (fromDate != null ? a.Date >= fromDate : true) && (toDate != null ? a.Date <= toDate : true));

            foreach (var job in jobs)
            {
                job.Deleted = true;
                // Both the Deleted flag and the status are set so that queries filtering on either
                // one treat the job as gone.
                job.Status = (int)WeighbridgeJobStatus.Deleted;
                foreach (var jobItem in job.WeighbridgeJobItems)
                {
                    jobItem.Deleted = true;
                }
            }

            dc.SubmitChanges();
        }

        /// <summary>
        /// Emails an HTML summary when at least one of gross or tare was entered manually and
        /// differs from the original reading. Nothing is sent unless the wbenablemanualweightemail
        /// setting reads true (false when it cannot be read) and wbmanualweightemails is non-empty.
        /// </summary>
        public static void SendManualOverrideWeightEmail(ManualWeightDetail weightDetails, string username, ZalroniaDataContext dc)
        {
            if ((weightDetails.GrossInputType == WeightInputType.Manual && weightDetails.GrossIsDifferent) || (weightDetails.TareInputType == WeightInputType.Manual && weightDetails.TareIsDifferent))
            {
                bool manualWeightEmailFlag = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbenablemanualweightemail", dc), false);
                string manualWeightEmails = SettingsHelper.LoadSetting("wbmanualweightemails", dc);

                if (manualWeightEmailFlag && !string.IsNullOrEmpty(manualWeightEmails))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("Manual Weight Override<br/><br/>");
                    sb.Append(string.Format("Account No: {0}<br/>", weightDetails.AccountNo));
                    sb.Append(string.Format("Account: {0}<br/><br/>", weightDetails.AccountName));
                    sb.Append(string.Format("Ticket No: {0}<br/>", weightDetails.TicketNo));
                    sb.Append(string.Format("Vehicle Reg: {0}<br/><br/>", weightDetails.VehicleReg));
                    sb.Append(string.Format("Product: {0}<br/><br/>", weightDetails.Product));

                    // Original values appear only for a side that was actually overridden; the
                    // current gross and tare are always listed.
                    if (weightDetails.GrossInputType == WeightInputType.Manual && weightDetails.GrossIsDifferent)
                    {
                        sb.Append(string.Format("Original Gross: {0}<br/>", weightDetails.OriginalGrossWeight));
                        sb.Append(string.Format("Original Gross Input: {0}<br/>", weightDetails.OriginalGrossInputType));
                    }

                    sb.Append(string.Format("Gross: {0}<br/>", weightDetails.GrossWeight));
                    sb.Append(string.Format("Gross Input: {0}<br/><br/>", weightDetails.GrossInputType));

                    if (weightDetails.TareInputType == WeightInputType.Manual && weightDetails.TareIsDifferent)
                    {
                        sb.Append(string.Format("Original Tare: {0}<br/>", weightDetails.OriginalTareWeight));
                        sb.Append(string.Format("Original Tare Input: {0}<br/>", weightDetails.OriginalTareInputType));
                    }

                    sb.Append(string.Format("Tare: {0}<br/>", weightDetails.TareWeight));
                    sb.Append(string.Format("Tare Input: {0}<br/><br />", weightDetails.TareInputType));
                    sb.Append(string.Format("Entered By: {0}<br/>", username));

                    var com = new MailHelper.EmailParameters
                    {
                        Type = Core.EmailType.General,
                        ToAddressString = manualWeightEmails,
                        User = username,
                        LogMailSend = true,
                        MailMessage = new MailMessage
                        {
                            Subject = "Manual Weight Override",
                            Body = sb.ToString(),
                            Priority = MailPriority.High
                        }
                    };

                    // The sending company comes from the job through GetCompanyCodeForJob, which
                    // gives an empty string when no job or company is found.
                    MailHelper.SendMail(com, GetCompanyCodeForJob(weightDetails.Job, dc), dc);
                }
            }
        }

        /// <summary>
        /// Lists the connected, non-deleted devices at the location of the outlet with the given
        /// code. The Id is returned as a string and Config is URL-encoded before it leaves the
        /// server.
        /// </summary>
        public static List<WeighbridgeDevice> GetWeighbridgeDevices(string outletCode, ZalroniaDataContext dc)
        {
            var outlet = OutletHelper.GetOutletFromCode(outletCode, dc);
            var results = dc.WeighbridgeDevices.Where(a => a.Deleted == false && a.LocationId == outlet.LocationId && a.Connected == true)
                .Select(a => new WeighbridgeDevice
                {
                    Id = a.Id.ToString(),
                    Name = a.Name,
                    Config = HttpUtility.UrlEncode(a.Config),
                }
                ).ToList();

            return results;
        }

        /// <summary>
        /// Maps an input type to its display text; any value without a case here, such as
        /// PartLoadTare, gives "Unknown".
        /// </summary>
        public static string GetWeightType(WeightInputType type)
        {
            switch (type)
            {
                case WeightInputType.Automatic:
                    return "Automatic";
                case WeightInputType.Manual:
                    return "Manual";
                case WeightInputType.TareFile:
                    return "TareFile";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// Reads the single-letter stored code of an input type. A null char becomes an empty
        /// string through Convert.ToString, so both null and any unrecognised letter come back as
        /// Manual.
        /// </summary>
        public static WeightInputType GetWeightInputType(char? abbr)
        {
            switch (Convert.ToString(abbr))
            {
                case "A":
                    return WeightInputType.Automatic;
                case "M":
                    return WeightInputType.Manual;
                case "T":
                    return WeightInputType.TareFile;
                case "P":
                    return WeightInputType.PartLoadTare;
                default:
                    return WeightInputType.Manual;
            }
        }

        /// <summary>
        /// Gives an empty string when the item is null or has no product, so callers can print the
        /// result directly.
        /// </summary>
        private static string GetProductCode(MaterialJobItem item)
        {
            if (item != null)
            {
                return item.ProductId != null ? item.Product.Code : "";
            }
            else
            {
                return "";
            }
        }

        private static string  GetProductDescription(MaterialJobItem item)
        {
            if (item != null)
            {
                return item.ProductId != null ? item.Product.Description : "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Needs both a product and a unit of sale; if either is missing the result is an empty
        /// string.
        /// </summary>
        private static string GetUnitCode(MaterialJobItem item)
        {
            if (item != null)
            {
                return item.ProductId != null ? item.UnitOfSale != null ? item.UnitOfSale.Code : "" : "";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Reprices each live job item that has a product, using the job's account, address,
        /// outlet, zone, haulier and date plus the item's quantity and unit. Only the first
        /// returned price item is used. Job totals are then summed from the live items and saved
        /// before the transaction check.
        /// </summary>
        public static void RecalculateWeighbridgeJob(long weighbridgeJobId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var weighbridgeJob = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == weighbridgeJobId);

            if (weighbridgeJob != null)
            {
                foreach (var weighbridgeJobItem in weighbridgeJob.WeighbridgeJobItems.Where(a => a.Deleted == false))
                {
                    if (weighbridgeJobItem.Product != null)
                    {
                        // One request is sent per job item, so the result always relates to that
                        // single item.
                        var paramaters = new List<MaterialPriceHelper.InputParamters>();

                        var par = new MaterialPriceHelper.InputParamters
                        {
                            Quantity = weighbridgeJobItem.QtyUnits ?? 0,
                        };

                        var par2 = par;

                        // Linking the material order item and material job lets the price lookup
                        // use the order-level price for this item.
                        if (weighbridgeJobItem != null && weighbridgeJobItem.MaterialJobItem != null)
                        {
                            par2.MaterialOrderItemId = weighbridgeJobItem.MaterialJobItem.MaterialOrderItemId;
                            par2.MaterialJobId = weighbridgeJobItem.MaterialJobItem.MaterialJobId;
                        }

                        // Without an account the lookup runs with no account, price group or
                        // cash-sale flag, leaving it to outlet, zone and product prices.
                        if (weighbridgeJob.Account != null)
                        {
                            par2.PriceLookupParams.AccountId = weighbridgeJob.Account.Id;
                            par2.PriceLookupParams.PriceGroupId = weighbridgeJob.Account.PriceGroupId;
                            par2.CashSale = weighbridgeJob.Account.CashSalesAc;
                        }

                        par2.PriceLookupParams.AddressId = weighbridgeJob.AddressId;
                        par2.PriceLookupParams.OutletId = weighbridgeJob.OutletId;
                        par2.PriceLookupParams.ProductId = weighbridgeJobItem.ProductId;
                        par2.PriceLookupParams.UnitId = weighbridgeJobItem.UnitId;

                        par2.PriceLookupParams.ZoneId = weighbridgeJob.ZoneId;
                        par2.PriceLookupParams.SupplierId = weighbridgeJob.HualierId;
                        par2.PriceLookupParams.HaulierId = weighbridgeJob.HualierId;
                        par2.PriceLookupParams.HaulierCode = weighbridgeJob.HaulierRef;
                        par2.PriceLookupParams.Date = weighbridgeJob.Date;
                        paramaters.Add(par2);

                        var result = MaterialPriceHelper.GetMaterialPrices(paramaters, dc);

                        if (result != null)
                        {
                            if (result.PriceItems.Count > 0)
                            {
                                // The modified flag is only ever raised here, never cleared, so it
                                // stays set once any recalculation has changed the unit price.
                                if (weighbridgeJobItem.UnitPrice != result.PriceItems[0].UnitPrice)
                                {
                                    weighbridgeJobItem.PricePerUnitModifiedAtWeighbridge = true;
                                }

                                weighbridgeJobItem.UnitPrice = result.PriceItems[0].UnitPrice;
                                weighbridgeJobItem.NettTotal = result.PriceItems[0].Net.Value;
                                weighbridgeJobItem.Tax = result.PriceItems[0].Tax.Value;

                                weighbridgeJobItem.ProductPrice = result.PriceItems[0].ProductPrice;
                                // Haulage sell total is unit rate times quantity, e.g. 2.50 per
                                // tonne on 12 tonnes gives 30.00.
                                weighbridgeJobItem.HaulSell = result.PriceItems[0].HaulageSellUnitPrice * result.PriceItems[0].Qty;
                                weighbridgeJobItem.HaulUnitSell = result.PriceItems[0].HaulageSellUnitPrice;
                                weighbridgeJobItem.VatTotal = result.Vat;
                            }
                        }                     
                    }
                }

                // Sum over nullable values skips nulls, so items that were never priced add
                // nothing. Example: nett 100 and 40 with VAT 20 and 8 give PaymentNett 140,
                // PaymentVatt 28 and PaymentTotal 168.
                weighbridgeJob.PaymentNett = weighbridgeJob.WeighbridgeJobItems.Where(a => a.Deleted == false).Select(a => a.NettTotal).Sum();
                weighbridgeJob.PaymentVatt = weighbridgeJob.WeighbridgeJobItems.Where(a => a.Deleted == false).Select(a => a.VatTotal).Sum();
                weighbridgeJob.PaymentTotal = (weighbridgeJob.PaymentNett ?? 0) + (weighbridgeJob.PaymentVatt ?? 0);

                weighbridgeJob.LastModified = DateTime.Now;
                weighbridgeJob.LastModifiedBy = "Price Func Recalc";

                dc.SubmitChanges();

                // True only when a live transaction exists for this ticket and none of its items
                // carries an invoice id; invoiced tickets keep their existing transaction.
                var trans = dc.Transactions.Where(a => a.Deleted == false && a.WeighbridgeTicketId == weighbridgeJob.Id && a.TransactionItems.Any(p => p.InvoiceId.HasValue) == false).Any();

                if (trans)
                {
                    long? transactionId = TransactionHelper.CreateTransaction(weighbridgeJob.Id, Core.Transaction.EventType.WeighbridgeTicket, Core.SingleChargeType.Generic, new TransactionHelper.TransactionParamaters(), user, dc, dcImage);
                }
            }
        }

        /// <summary>
        /// Returns how much of the linked material job is still to be weighed: live material item
        /// quantity minus live weighed quantity, both leaving out PARTLOAD lines. Example: 20
        /// ordered and 12 weighed gives 8; a negative result means more was weighed than ordered.
        /// Gives 0 when the job, its vehicle load size or its material job is missing.
        /// </summary>
        public static decimal AutoBalanceWeighbridgeJobCheck(long jobId, ZalroniaDataContext dc)
        {
            var job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && job.Vehicle != null && job.Vehicle.Loadsize.HasValue && job.MaterialJob != null)
            {
                decimal materialQty = dc.MaterialJobItems.Where(a => a.Deleted == false && a.MaterialJobId == job.MaterialJobId && a.Product != null && a.Product.Code != "PARTLOAD").Sum(a => a.Qty) ?? 0;
                decimal weighbridgeQty = job.WeighbridgeJobItems.Where(a => a.Deleted == false && a.Product != null && a.Product.Code != "PARTLOAD").Sum(a => a.QtyUnits.HasValue ? a.QtyUnits.Value : 0);

                return materialQty - weighbridgeQty;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Gives null when the job is not found or has no outlet; otherwise the outlet's layout,
        /// which may itself be null.
        /// </summary>
        public static int? GetJobOutletTicketLayout(long? jobId, ZalroniaDataContext dc)
        {
            int? layout = null;
            var job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == jobId);

            if (job != null && job.Outlet != null)
            {
                layout = job.Outlet.TicketLayout;
            }

            return layout;
        }

        /// <summary>
        /// SingleOrDefault throws if more than one job matches, unlike the FirstOrDefault lookup
        /// below.
        /// </summary>
        public static WeighbridgeJob GetWeighbridgeJob(long jobId, ZalroniaDataContext dc)
        {
            return dc.WeighbridgeJobs.SingleOrDefault(m => m.Id == jobId);
        }

        /// <summary>
        /// A null id returns null without querying the database.
        /// </summary>
        public static WeighbridgeJob GetWeighbridgeJobById(long? jobId, ZalroniaDataContext dc)
        {
            if (jobId == null)
            {
                return null;
            }

            return dc.WeighbridgeJobs.FirstOrDefault(m => m.Id == jobId);
        }

        /// <summary>
        /// Sums the quantity of live transaction items for the product, unit and outlet since the
        /// start of a rolling window ending now: one month back for Monthly, one year back for
        /// Annually. Only the stored unit code is upper-cased, so unitCode must already be upper
        /// case to match. With no matching rows the result is 0.
        /// </summary>
        public static decimal? GetExternalWeighbridgeQuantityForPriceBand(PriceBandingPeriod bandPeriod, long? addressId, int? productId, string unitCode, int? outletId, ZalroniaDataContext dc)
        {
            DateTime? FromDate = null;
            decimal? bandedQty = new decimal(0);
            switch (bandPeriod)
            {
                case  PriceBandingPeriod.Monthly:
                    FromDate = DateTime.Now.AddMonths(-1);
                    break;
                case  PriceBandingPeriod.Annually:
                    FromDate = DateTime.Now.AddYears(-1);
                    break;
                default:
                    break;
            }
            bandedQty = dc.TransactionItems.Where(x => x.Deleted == false && x.Transaction.Deleted == false && x.ProductId == productId 
            && x.UnitOfSaleCode != null && x.UnitOfSaleCode.ToUpper() == unitCode && x.Transaction.EventTimestamp >= FromDate && x.OutletId == outletId).Sum(x => x.Quantity) ?? 0;

            return bandedQty;
        }

        /// <summary>
        /// Adds one new job item for each selected extra whose PriceId finds a price row; extras
        /// with no price row are skipped without error. A null WeighbridgeJobItemId makes
        /// CreateUpdateJobItem create an item rather than update one.
        /// </summary>
        public static void CreateAdditionalJobItems(long wbJobId, OperationJobType jobType, string wasteDirection, List<WeighbridgeHelper.AdditionalItem> selectedAdditionalItems, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            foreach (var item in selectedAdditionalItems)
            {
                var priceEntry = dc.Prices.FirstOrDefault(p => p.Id == item.PriceId);

                if (priceEntry != null)
                {
                    var updateParams = new UpdateJobItemParams
                    {
                        WeighbridgeJobItemId = null,
                        WeighbridgeJobId = wbJobId,
                        ProductId = item.ProductId,
                        EwcCodeId = ProductHelper.GetEWCCodeIdForProductId(item.ProductId, dc),
                        UnitId = item.UnitOfSaleId,
                        ContainerId = null,
                        PenId = null,
                        LoadingPointId = null,
                        Quantity = item.Quantity,
                        RequestedQuantity = null,
                        Type = jobType,
                        Value1 = "",
                        Value2 = "",
                        NetWeight = "",
                        PPU = Convert.ToString(priceEntry.PriceAccount),
                        PPUPriceId = "",
                        PPUPriceLevel = "",
                        ProductPrice = Convert.ToString(priceEntry.PriceAccount),
                        HaulBuyUnit = "",
                        HaulBuy = "",
                        HaulSellUnit = "",
                        HaulSell = "",
                        PPUModified = "0",
                        Tax = "0",
                        PaymentNet = Convert.ToString(priceEntry.PriceAccount * item.Quantity),
                        InputTypeValue1 = WeightInputType.Manual,
                        InputTypeValue2 = WeightInputType.Manual,
                        TareWeightFileWeight = "",
                        TareWeightFileDate = "",
                        WeighbridgeDeviceId = "",
                        WeighbridgeTallyNo1 = "",
                        WeighbridgeTallyNo2 = "",
                        Direction = (Direction)Enum.Parse(typeof(Direction), wasteDirection),
                        ContractNo = "",
                        HaulagePartLoadFromPrice = false,
                        MinPrice = "",
                        MaxPrice = "",
                        OriginalPrice = "",
                        GenerateWasteAnalysisTicket = false,
                        ProductPriceBuyOrSell = "S"
                    };

                    // No loading-list data is sent for these extra items.
                    CreateUpdateJobItem(updateParams, user, (LoadingListSendCommandData)null, dc, mc);

                }
            }
        }

        /// <summary>
        /// Resolves company and outlet for a ticket, preferring the first live transaction item of
        /// a live transaction for that ticket. Otherwise it reads the outlet code from the live job
        /// and the company from GetCompanyForJob. If neither is found the fields stay at their
        /// defaults.
        /// </summary>
        public static ReportFileParams GetCompanyCodeForTicket(long ticketId, ZalroniaDataContext dc)
        {
            var report = new ReportFileParams();
            var transItem = dc.TransactionItems.FirstOrDefault(a => a.Deleted == false && a.Transaction != null && a.Transaction.Deleted == false && a.Transaction.WeighbridgeTicketId == ticketId);
            if (transItem != null)
            {
                report.CompanyId = transItem.CompanyId;
                report.CompanyCode = transItem.CompanyCode;
                report.Outlet = transItem.OutletCode;
            }
            else
            {
                var job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Deleted == false && a.Id == ticketId);
                if (job != null && job.Outlet != null)
                {
                    report.Outlet = job.Outlet.Code;
                }

                // Safe to call with a null job here, since GetCompanyForJob returns null for it.
                Company company = GetCompanyForJob(job, dc);
                if (company != null)
                {
                    report.CompanyId = company.Id;
                    report.CompanyCode = company.CompanyCode;
                }
            }
            return report;
        }

        /// <summary>
        /// Gives an empty string when there is no job or no company resolves.
        /// </summary>
        public static string GetCompanyCodeForJob(WeighbridgeJob job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return "";
            }
            else
            {
                Company company = GetCompanyForJob(job, dc);
                if (company != null)
                {
                    return company.CompanyCode;
                }
                return "";
            }
        }

        /// <summary>
        /// Finds the internal weighbridge account: first through the account number on the outlet's
        /// company, then through the weighbridgeinternalaccid setting when that gives nothing.
        /// Returns null when neither resolves.
        /// </summary>
        public static int? GetCompanyWeighbridgeInternalAccountId(int? outletId, ZalroniaDataContext dc)
        {
            int? weighbridgeInternalAccountId = null;
            if (outletId.HasValue)
            {
                var weighbridgeInternalAccountNo = dc.Outlets.Where(a =>  a.Id == outletId && a.Company != null).Select(a => a.Company.WeighbridgeInternalAccountNo).FirstOrDefault();
                if (!string.IsNullOrEmpty(weighbridgeInternalAccountNo))
                {
                    weighbridgeInternalAccountId = AccountHelper.GetAccountIdFromAccountNo(weighbridgeInternalAccountNo, dc, false);
                }
            }

            if (weighbridgeInternalAccountId == null)
            {
                weighbridgeInternalAccountId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternalaccid", dc), null);
            }

            return weighbridgeInternalAccountId;
        }

        /// <summary>
        /// With the retrievecompanyviaoutletforweighbridge setting true (the default when it cannot
        /// be read) the outlet's company is used. The account's company is the fallback, also when
        /// the setting is true but the outlet has no company.
        /// </summary>
        public static Company GetCompanyForJob(WeighbridgeJob job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return null;
            }

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforweighbridge", dc), true)
                && job.Outlet != null && job.Outlet.Company != null)
            {
                return job.Outlet.Company;
            }
            else if (job.Account != null && job.Account.Company != null)
            {
                return job.Account.Company;
            }
            return null;
        }

        /// <summary>
        /// Returns a Company for a job item in three steps. When the address/outlet/product
        /// override setting is on (default off), the company is looked up by the job's address,
        /// outlet and the item's product, falling back to the outlet company. Otherwise the outlet
        /// setting picks the outlet company, which may be null, and failing that the account
        /// company.
        /// </summary>
        public static Company GetCompanyCodeForJobItem(WeighbridgeJobItem job, ZalroniaDataContext dc)
        {
            if (job == null)
            {
                return null;
            }

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenablecompanybyaddressoutletproductoverride", dc), false) && job.WeighbridgeJob != null)
            {
                var comp = CompanyHelper.GetCompanyByAddressOutletWaste(job.WeighbridgeJob.AddressId, job.WeighbridgeJob.OutletId, job.ProductId, dc);

                if (comp == null && job.WeighbridgeJob.Outlet != null)
                {
                    comp = job.WeighbridgeJob.Outlet.Company;
                }
                return comp;
            }

            else if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforweighbridge", dc), true)
                && job.WeighbridgeJob != null && job.WeighbridgeJob.Outlet != null)
            {
                return job.WeighbridgeJob.Outlet.Company;
            }
            else if (job.WeighbridgeJob.Account != null)
            {
                return job.WeighbridgeJob.Account.Company;
            }

            return null;
        }
    }
}
