/*
 * Stores and looks up industry standard weights per product and waste type, and uses them to fill
 * in missing tipp weights on skip jobs. FindISW loads the enabled, non-deleted weights through
 * GetIndustryStandardWeights and hands them to FindISWSearch, first matching on product and waste
 * type and then on product alone. FillIndustryStandardWeights picks the qualifying jobs and writes
 * each one's weight through FindISW. When asked, it also creates a transaction and completes each
 * job that is not pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI.WebControls;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.Core.Modules.Skip;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;
using Common = FenbeNia;

namespace FenbeNia.Lookups
{
    public class IndustryStandardWeightHelper
    {
        /// <summary>
        /// Shared by saving and filtering: a null property means no filter when searching, and a
        /// null Enabled is saved as false.
        /// </summary>
        public class ISWParams
        {
            public int? Id { get; set; }
            public decimal NetWeight { get; set; }
            public int? ProductId { get; set; }
            public int? WasteTypeId { get; set; }
            public bool? Enabled { get; set; }           
            
        }
        /// <summary>
        /// A missing Id inserts a new row. A supplied Id that matches no row changes nothing and
        /// raises no error. The lookup by Id does not check Deleted, so a soft-deleted row can
        /// still be edited.
        /// </summary>
        public static void CreateUpdateISW(ISWParams param,  string user, ZalroniaDataContext dc)
        {
            if (param.Id.HasValue)
            {
                var isw = dc.IndustryStandardWeights.SingleOrDefault(w =>w.Id == param.Id);
                if(isw != null)
                {
                    isw.Weight = param.NetWeight;
                    isw.ProductId = param.ProductId;
                    isw.WasteTypeId = param.WasteTypeId;
                    
                    isw.Enabled = param.Enabled.HasValue ? param.Enabled.Value : false;
                    isw.LastModified = DateTime.Now;
                    isw.LastModifiedBy = user;
                    dc.SubmitChanges();
                }
            }
            else
            {
                IndustryStandardWeight isw = new IndustryStandardWeight();
                isw.Weight = param.NetWeight;                
                isw.ProductId = param.ProductId;
                isw.WasteTypeId = param.WasteTypeId;
                isw.Enabled = param.Enabled.HasValue ? param.Enabled.Value : false;
                isw.Created = DateTime.Now;
                isw.CreatedBy = user;
                dc.IndustryStandardWeights.InsertOnSubmit(isw);
                dc.SubmitChanges();
            }
        }
        
        /// <summary>
        /// Soft-deleted rows are excluded, so a deleted Id gives null.
        /// </summary>
        public static IndustryStandardWeight GetIndustryStandardWeightById(int id, ZalroniaDataContext dc)
        {
            return dc.IndustryStandardWeights.SingleOrDefault(i => i.Id == id && !i.Deleted);
        }
        /// <summary>
        /// Each filter is added only when its value is set, so an empty ISWParams returns every
        /// non-deleted row.
        /// </summary>
        public static List<IndustryStandardWeight> GetIndustryStandardWeights(ISWParams filters, ZalroniaDataContext dc)
        {
            var query = dc.IndustryStandardWeights.Where(i => !i.Deleted);
            if (filters.ProductId.HasValue)
            {
                query = query.Where(i=>i.ProductId == filters.ProductId);
            }
            if (filters.WasteTypeId.HasValue)
            {
                query = query.Where(i => i.WasteTypeId == filters.WasteTypeId);
            }
            if (filters.Enabled.HasValue)
            {
                query = query.Where(i => i.Enabled == filters.Enabled);
            }
            var data = query.ToList();
            
            return data;
        }
        /// <summary>
        /// Falls back to 0 when nothing matches. A job with no configured weight therefore still
        /// gets a value.
        /// </summary>
        public static decimal FindISW(int? productId, int? wastetypeId, ZalroniaDataContext dc)
        {
            decimal? isw = null;
            ISWParams param = new ISWParams();
            param.Enabled = true;
            
            // Only enabled rows can match, because Enabled is fixed to true here.
            var data = GetIndustryStandardWeights(param, dc);
            if(data != null)
            {
                isw = FindISWSearch(productId, wastetypeId,data);                
                if (isw != null)
                {
                    return isw.Value;
                }
                
                // Second attempt ignores waste type. A weight set up for the product under any
                // waste type is used when no exact pair exists.
                isw = FindISWSearch(productId, null, data);
                if (isw != null)
                {
                    return isw.Value;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns how many jobs were selected, which also counts jobs later skipped for
        /// completion. The day cutoff defaults to 30 when the skipiswapplydays setting does not
        /// give a number.
        /// </summary>
        public static int FillIndustryStandardWeights(int? accountId, DateTime? fromDate, DateTime? toDate,bool completeJob, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, Common.Messaging.ZalroniaMessageContext mc)
        {
            int count = 0;
            int daysSetting = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("skipiswapplydays", dc), 30);
            var excludeProductIds = SettingsHelper.LoadSetting("iswexcludedproducts", dc);
            List<string> excludedProductIds = new List<string>();
            if(!string.IsNullOrEmpty(excludeProductIds))
            {
                // The setting is a semicolon-separated list. Entries are compared as strings
                // against each job's ProductId.ToString().
                excludedProductIds.AddRange(excludeProductIds.Split(';'));
            }
            
            // Both dates must be given for a date range. If only one is given, the cutoff of
            // daysSetting days before now is used instead.
            var useDateFilters = fromDate.HasValue && toDate.HasValue;
            // A job's date is its vehicle schedule date when that exists, and otherwise its own
            // date. The range is inclusive at both ends. Only jobs with no TippWeight qualify, so
            // a filled job, even one set to 0, is not picked up again.
            var data = dc.SkipJobs.Where(sj => !sj.Deleted && !sj.SkipOrder.Deleted && !sj.TippWeight.HasValue &&
                                           sj.Type != (int)JobType.Delivery && sj.Status != (int)SkipJobStatus.Cancelled &&
                                                   (accountId.HasValue ? sj.SkipOrder.AccountId == accountId : true) && 
                                                    (sj.SkipOrder.Account != null && sj.SkipOrder.Account.UseIndustryStandardWeights) &&
                                                    (useDateFilters ? (sj.VehicleSchedule != null && sj.VehicleSchedule.Date != null ? sj.VehicleSchedule.Date : sj.Date) >= fromDate && (sj.VehicleSchedule != null && sj.VehicleSchedule.Date != null ? sj.VehicleSchedule.Date : sj.Date) <= toDate
                                                                                 : (sj.VehicleSchedule != null && sj.VehicleSchedule.Date != null ? sj.VehicleSchedule.Date : sj.Date) < DateTime.Now.AddDays(-daysSetting)) &&
                                                                                 (sj.ProductId != null && !excludedProductIds.Contains(sj.ProductId.ToString()))).ToList();
            
            if(data != null)
            {
                count = data.Count();
                foreach (var job in data)
                {
                    var tippWeight = FindISW(job.ProductId, job.WasteTypeId, dc);
                    // Example: a standard weight of 1.5 gives TippWeight 1500 and TippQty 1.5,
                    // with the unit of sale looked up by the code KG.
                    job.TippWeight = tippWeight * 1000;
                    job.TippQty = tippWeight;
                    job.TippUnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc,true);
                    job.LastModified = DateTime.Now;
                    job.LastModifiedBy = user + " - Fill ISW";
                    // Saved before logging and completion, so the weight stays on the job even if
                    // a later step fails.
                    dc.SubmitChanges();
                    var message = string.Format("Skip Ticket No {0} Tipp Weight taken from Industry Standard Weights, initiated by {1}", job.TicketNo, user);
                    LogHelper.Log(LogAction.Modify, message, null, null, job.Id.ToString(), Zalronia.Core.LogType.Skip, dc);

                    if(completeJob)
                    {
                        // Pending jobs keep the weight just written but are not given a
                        // transaction or completed.
                        if(job.Status == (int)SkipJobStatus.Pending)
                        {
                            continue;
                        }
                        // The transaction must exist before Complete, which takes its id.
                        var transactionId = TransactionHelper.CreateTransaction(job.Id, EventType.SkipTicket, SingleChargeType.ChargeDate, new TransactionHelper.TransactionParamaters(), user, dc, dcImage);                        
                        int? companyId = null;
                        // A company id is only looked up per user when multi-company user
                        // companies are enabled. Otherwise null is passed.
                        if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompany_enableusercompanies", dc), false))
                        {
                            companyId = SettingsHelper.LoadSetting("user_companyid", user, dc).ToNullInt32();
                        }
                        SkipJobHelper.Complete(job.Id, transactionId, SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusejobcompletionforrentd", dc), false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skipusejobcompletionforrentall", dc), false), SettingsHelper.LoadSetting("skiprentddayallowance", dc), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalincludeexcasstart", dc), false), user, companyId, SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("retrievecompanyviaoutletforskip", dc), false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiprentalincludewandlandserviceasstart", dc), false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("skiptrackorderqtymultiplier", dc), false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("textingservicesendonjobcomplete", dc),false), SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("webportalenabled", dc), false), dc, mc, dcImage);
                    }
                }
            }  
            return count;
        }
        /// <summary>
        /// Filtering runs in memory on the list passed in. A null productId or wastetypeId applies
        /// no filter for that field. The weight of the first remaining item, in the list's order,
        /// is returned, or null if none remain.
        /// </summary>
        private static decimal? FindISWSearch(int? productId, int? wastetypeId, List<IndustryStandardWeight> data)
        {
            
            if(productId.HasValue)
            {
                data = data.Where(d => d.ProductId == productId.Value).ToList();
            }
            if(wastetypeId.HasValue)
            {
                data = data.Where(d => d.WasteTypeId == wastetypeId.Value).ToList();
            }
            
            return data.FirstOrDefault() != null ? data.FirstOrDefault().Weight : (decimal?)null;           
        }

    }

}
