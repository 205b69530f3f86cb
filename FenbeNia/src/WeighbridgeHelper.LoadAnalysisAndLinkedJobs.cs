/*
 * Weighbridge job helpers cover five tasks: splitting a job's items into load-analysis invoice
 * transactions by customer account and address, copying weighings onto a material job item,
 * building HTML for choosing a trade round, copying a ticket's results onto its skip job
 * (including the tonnage surcharge), and turning a ticket number into a screen address. The
 * methods are static and independent, sharing only the data contexts passed in. The material and
 * skip methods save through dc.SubmitChanges themselves, so callers should not rely on deferring
 * those changes. The skip method also writes audit entries via LoggedDataHelper.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using System.Text;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using FenbeNia.Transactions;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using Zalronia.DataBase;
using FenbeNia;
using FenbeNia.Messaging;
using System.Net.Http.Headers;
using FenbeNia.External;
using ZalroniaStoreDatabase;
using log4net.Config;
using log4net.Core;
using log4net;
using FenbeNia.External.WebPortal;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Creates one invoice transaction for each distinct account and address pair found on live
        /// customer links of live items in job id. Items with no live link at all then go together
        /// into one more transaction, charged to the job's own account and address.
        /// </summary>
        public static void CreateLoadAnalysisTransactionSeperations(long id, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Only links that carry an address take part, and each such link must also have an
            // account, or AccountId.Value fails.
            var UniqueAccountAddress = dc.WeighbridgeJobItemCustomerLinks.Where(a => a.WeighbridgeJobItem != null
                   && a.WeighbridgeJobItem.WeighbridgeJobId == id
                   && a.Deleted == false
                   && a.WeighbridgeJobItem.Deleted == false
                   && a.AddressId.HasValue)
                   .Select(a => new WeighbridgeItemSeperationHeader { AccountId = a.AccountId.Value, AddressId = a.AddressId.Value })
                   .Distinct().ToList();


            foreach (var customerLink in UniqueAccountAddress)
            {
                TransactionHelper.TransactionParamaters transParams = new TransactionHelper.TransactionParamaters();

                transParams.WeighbridgeItemSeperationMode = true;
                transParams.AddressId = customerLink.AddressId;
                transParams.AccountId = customerLink.AccountId;
                // Items are matched on address alone. Distinct removes repeats when one item has
                // several live links to the same address.
                transParams.WeighbridgeJobItemIds = dc.WeighbridgeJobItemCustomerLinks.Where(a => a.WeighbridgeJobItem != null
                        && a.WeighbridgeJobItem.WeighbridgeJobId == id
                        && a.Deleted == false
                        && a.WeighbridgeJobItem.Deleted == false
                        && a.AddressId == customerLink.AddressId)
                        .Select(a => a.WeighbridgeJobItemId.Value).Distinct().ToList();
                // Each pair becomes its own invoice transaction for this job, raised under the
                // load-analysis event type.
                var newTransId = TransactionHelper.CreateTransaction(id, EventType.WeighbridgeLoadAnalysis, SingleChargeType.Invoice, transParams, user, dc, dcImage);
            }

            //now handle any items with no link - put them all together
            var noLinks = dc.WeighbridgeJobItems.Where(a => a.WeighbridgeJob != null
                   && a.WeighbridgeJobId == id
                   && a.Deleted == false
                   && !a.WeighbridgeJobItemCustomerLinks.Any(t => t.Deleted == false));
            // Id is part of the projection, so Distinct yields one row per item rather than per
            // account and address. The job must have both AccountId and AddressId set, or .Value
            // fails.
            var UniqueAccountAddress_noLinks = noLinks
                   .Select(a => new { Id = a.Id, AccountId = a.WeighbridgeJob.AccountId.Value, AddressId = a.WeighbridgeJob.AddressId.Value })
                   .Distinct();
            // This is a deferred query, so Any, each First and the Select below each run it again
            // against the database.
            if (UniqueAccountAddress_noLinks.Any())
            {
                TransactionHelper.TransactionParamaters transParams = new TransactionHelper.TransactionParamaters();

                transParams.WeighbridgeItemSeperationMode = true;
                // Every row comes from the same job, so the first row's account and address are
                // those of the job and stand for the whole group.
                transParams.AddressId = UniqueAccountAddress_noLinks.First().AddressId;
                transParams.AccountId = UniqueAccountAddress_noLinks.First().AccountId;
                transParams.WeighbridgeJobItemIds = UniqueAccountAddress_noLinks.Select(a => a.Id).Distinct().ToList();
                var newTransId = TransactionHelper.CreateTransaction(id, EventType.WeighbridgeLoadAnalysis, SingleChargeType.Invoice, transParams, user, dc, dcImage);
            }
        }

        /// <summary>
        /// Copies both weighings (weight, time, type, user and tally) and the net weight from the
        /// weighbridge item onto the material item, and links the two. It saves, then pushes the
        /// item to the web portal when the order's account is web enabled.
        /// </summary>
        protected static void UpdateMaterialItemDetails(MaterialJobItem materialJobItem, WeighbridgeJobItem weighbridgeJobItem, bool isMaterialInbound, string user, ZalroniaDataContext dc)
        {
            materialJobItem.WeighbridgeJobItem = weighbridgeJobItem;
            materialJobItem.TareWeight = weighbridgeJobItem.TareWeight;
            materialJobItem.TareWeightDateTime = weighbridgeJobItem.TareWeightDateTime;
            materialJobItem.TareWeightType = weighbridgeJobItem.TareWeightType;
            materialJobItem.TareWeightUser = weighbridgeJobItem.TareWeightUser;
            materialJobItem.TareTally = weighbridgeJobItem.TareTally;
            materialJobItem.GrossWeight = weighbridgeJobItem.GrossWeight;
            materialJobItem.GrossWeightDateTime = weighbridgeJobItem.GrossWeightDateTime;
            materialJobItem.GrossWeightType = weighbridgeJobItem.GrossWeightType;
            materialJobItem.GrossWeightUser = weighbridgeJobItem.GrossWeightUser;
            materialJobItem.GrossTally = weighbridgeJobItem.GrossTally;
            materialJobItem.NetWeight = weighbridgeJobItem.NettWeight;

            // Inbound material keeps its quantities untouched. Only outbound items take the
            // weighed unit count.
            if (!isMaterialInbound)
            {
                materialJobItem.QtyRecorded = weighbridgeJobItem.QtyUnits;
                // An ordered quantity already present is kept, and only an empty one is filled
                // from the weighbridge.
                if (!materialJobItem.Qty.HasValue)
                {
                    materialJobItem.Qty = weighbridgeJobItem.QtyUnits;
                }
            }

            // Saved before the portal send, which receives only the item's id.
            dc.SubmitChanges();

            // This walks MaterialJob, MaterialOrder and Account, so all of them must be loaded and
            // non-null.
            if (materialJobItem.MaterialJob.MaterialOrder.Account.WebEnabled)
                WebPortalHelper.SendMaterialJobItem(materialJobItem.Id, user, dc, null);
        }

        /// <summary>
        /// Returns a table cell listing the rounds, each with a Select link that calls
        /// submitTradeRoundSelection(weighbridgeId, roundId). Round description and driver name are
        /// HTML-encoded. With zero or one round, nothing is emitted and an empty string is
        /// returned.
        /// </summary>
        public static string GenerateTradeDisposalLinks(long weighbridgeId, List<Round> rounds, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            string resp = "";
            if (rounds.Count() > 1)
            {
                resp += "<td colspan='4'><div id='pnlTradeDisposals'>Please select a trade round to allocate disposal";

                foreach (var round in rounds)
                {
                    // Collections counts non-deleted collections, and Mobile Lifts counts those
                    // that also have MobileTimeComplete. For example, 5 live collections with 3
                    // completed on mobile shows "Collections 5, Mobile Lifts 3".
                    resp += string.Format("<div class='pnlTdRow'><a href='#' class='LargeBtn3' onclick='javascript:submitTradeRoundSelection({0}, {1});'>Select</a> {2} <span class='smallSideText'>Driver</span> {3}, <span class='smallSideText'>Collections</span> {4}, <span class='smallSideText'>Mobile Lifts</span> {5}</div>",
                         weighbridgeId, round.Id, System.Net.WebUtility.HtmlEncode(round.RoundTemplate.Description),
                         System.Net.WebUtility.HtmlEncode(round.Driver != null ? round.Driver.Name : "unknown"),
                         round.Collections.Count(a => !a.Deleted),
                         round.Collections.Count(a => !a.Deleted && a.MobileTimeComplete.HasValue));
                }

                resp += "</div></td>";
            }


            return resp;
        }




        /// <summary>
        /// Moves the skip job to the holding area and copies vehicle, driver, outlet and ticket
        /// number onto it. When a matching item is found, it also copies the tip quantity, weight,
        /// price and surcharge. The skip job is saved and logged in every case.
        /// </summary>
        public static void FillSkipTicketDetails(WeighbridgeJob weighbridgeJob, ZalroniaDataContext dc, string user)
        {
            weighbridgeJob.SkipJob.Status = (int)SkipJobStatus.HOLDINGAREA;

            weighbridgeJob.SkipJob.VehicleOverride = weighbridgeJob.Vehicle != null ? weighbridgeJob.Vehicle.Registration : "";
            weighbridgeJob.SkipJob.Driver = weighbridgeJob.Driver != null ? weighbridgeJob.Driver.Name : "";
            weighbridgeJob.SkipJob.TippOutletId = weighbridgeJob.OutletId;
            weighbridgeJob.SkipJob.TippTicketNo = weighbridgeJob.TicketNo.ToString();

            //send private notes to skip notes
            if (!string.IsNullOrWhiteSpace(weighbridgeJob.NotesPrivate))
            {
                // The setting defaults to false, so private notes are copied only when it is
                // switched on.
                var append = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("wbappendprivatenotestojobs", dc), false);
                if (append)
                {
                    string newLine = "";
                    if (!string.IsNullOrEmpty(weighbridgeJob.SkipJob.NotesPrivate))
                    {
                        newLine = "\n\n";
                    }
                    // Existing skip notes are first removed from the weighbridge notes, so a
                    // repeat run does not append them twice. For example, skip notes "Gate code"
                    // and weighbridge notes "Gate code" give "Gate code" followed by two newlines.
                    weighbridgeJob.SkipJob.NotesPrivate = weighbridgeJob.SkipJob.NotesPrivate + newLine + (!string.IsNullOrWhiteSpace(weighbridgeJob.SkipJob.NotesPrivate) ? weighbridgeJob.NotesPrivate.Replace(weighbridgeJob.SkipJob.NotesPrivate, "") : weighbridgeJob.NotesPrivate);
                }
            }

            StringBuilder sb = new StringBuilder();
            sb.Append("tipOld:" + weighbridgeJob.SkipJob.TippTicketNo + ",new:" + weighbridgeJob.TicketNo.ToString() + ";");
            sb.Append("tipOutletOld:" + weighbridgeJob.SkipJob.TippOutletId.ToString() + ",new:" + weighbridgeJob.OutletId.ToString() + ";");
            // The item whose container matches the skip order's product is chosen first. Failing
            // that, the sole live item is used. With several live items and no match, the tip
            // fields below stay as they were.
            WeighbridgeJobItem jobItem = weighbridgeJob.WeighbridgeJobItems.Where(a => a.ContainerId == weighbridgeJob.SkipJob.SkipOrder.ProductId && !a.Deleted).FirstOrDefault();
            if (jobItem == null && weighbridgeJob.WeighbridgeJobItems.Count(a => !a.Deleted) == 1) //only one item so use it
                jobItem = weighbridgeJob.WeighbridgeJobItems.FirstOrDefault(a => !a.Deleted);

            if (jobItem != null)
            {
                // These are logged before the assignments below, so the old values are the skip
                // job's previous ones.
                sb.Append("tipUnitOld:" + weighbridgeJob.SkipJob.TippUnitOfSaleId.ToString() + ",new:" + jobItem.UnitId.ToString() + ";");
                sb.Append("tipWasteTypeOld:" + weighbridgeJob.SkipJob.TippWasteTypeId.ToString() + ",new:" + jobItem.ProductId.ToString() + ";");
                weighbridgeJob.SkipJob.TippQty = jobItem.QtyUnits;
                weighbridgeJob.SkipJob.TippWeight = jobItem.NettWeight != null ? (decimal?)jobItem.NettWeight : null;
                weighbridgeJob.SkipJob.TippUnitOfSaleId = jobItem.UnitId;
                weighbridgeJob.SkipJob.TippWasteTypeId = jobItem.ProductId;
                weighbridgeJob.SkipJob.TippPrice = jobItem.UnitPrice;
                weighbridgeJob.SkipJob.TippNet = jobItem.NettTotal;
                // Counts the live items other than the chosen one.
                weighbridgeJob.SkipJob.TippAdditionalItems = weighbridgeJob.WeighbridgeJobItems.Count(a => !a.Deleted && a.Id != jobItem.Id);


                // Missing thresholds count as zero, so the whole quantity is treated as over the
                // threshold.
                decimal surchargeAmountOver = weighbridgeJob.SkipJob.SurchargeAmountOver != null ? (decimal)weighbridgeJob.SkipJob.SurchargeAmountOver : 0;
                decimal qty = weighbridgeJob.SkipJob.CHTonnageOverTNS != null ? (decimal)weighbridgeJob.SkipJob.CHTonnageOverTNS : 0;

                if (weighbridgeJob.SkipJob.Surcharge != null)
                {
                    // The setting defaults to true. In that case the calculation is handed to
                    // SkipJobHelper, with the rate and net weight passed as strings.
                    bool useLinkId = SettingsHelper.LoadSetting("skip_useskiptonangechargerouteonwb", dc).ToDefaultedBoolean(true);
                    if (useLinkId)
                    {
                        SkipJobHelper.PriceCalcsOut resp = new SkipJobHelper.PriceCalcsOut();
                        SkipJobHelper.CalculateSurcharge(resp, weighbridgeJob.SkipJob.Id, Convert.ToString(weighbridgeJob.SkipJob.Surcharge), jobItem.NettWeight.ToString(), "", dc);
                    }
                    else
                    {
                        decimal surcharge = 0;
                        decimal? surchargeQty = 0;

                        decimal surchargeMin = weighbridgeJob.SkipJob.SurchargeMin != null ? (decimal)weighbridgeJob.SkipJob.SurchargeMin : 0;
                        // A minimum charge above the tipped quantity replaces both figures. For
                        // example, a minimum of 2 with 1.5 units gives 2 and 2.
                        if (surchargeMin > 0 && surchargeMin > jobItem.QtyUnits)
                        {
                            surcharge = surchargeMin;
                            surchargeQty = surchargeMin;
                        }
                        else
                        {
                            // Otherwise only the part above each threshold counts. For example,
                            // 3.5 units with a surcharge threshold of 1 and a tonnage threshold of
                            // 2 give 2.5 and 1.5.
                            if (jobItem.QtyUnits > surchargeAmountOver)
                            {
                                surcharge = jobItem.QtyUnits.GetValueOrDefault() - surchargeAmountOver;
                            }

                            if (jobItem.QtyUnits > qty)
                            {
                                surchargeQty = jobItem.QtyUnits.GetValueOrDefault() - qty;
                            }

                        }

                        // A positive maximum caps both figures. For example, a maximum of 2 turns
                        // 2.5 into 2.
                        if (weighbridgeJob.SkipJob.SurchargeMax != null && weighbridgeJob.SkipJob.SurchargeMax > 0 && surcharge > weighbridgeJob.SkipJob.SurchargeMax)
                        {
                            surcharge = weighbridgeJob.SkipJob.SurchargeMax.Value;
                        }

                        if (weighbridgeJob.SkipJob.SurchargeMax != null && weighbridgeJob.SkipJob.SurchargeMax > 0 && surchargeQty > weighbridgeJob.SkipJob.SurchargeMax)
                        {
                            surchargeQty = weighbridgeJob.SkipJob.SurchargeMax.Value;
                        }

                        // With no tonnage charge value, the tonnage over-quantity is stored as
                        // empty rather than zero.
                        if (weighbridgeJob.SkipJob.CHTonnageChargeValue == null)
                        {
                            surchargeQty = null;
                        }

                        weighbridgeJob.SkipJob.SurchargeActualOver = surcharge;
                        weighbridgeJob.SkipJob.CHTonnageActualOver = surchargeQty;

                        // The surcharge figure is a quantity, which is multiplied by the rate
                        // here. For example, a rate of 40 and 2 over gives 80.
                        weighbridgeJob.SkipJob.SurchargeNett = weighbridgeJob.SkipJob.Surcharge * surcharge;

                        sb.Append("tipSurcharge:" + weighbridgeJob.SkipJob.SurchargeNett.ToString() + ";");
                        LoggedDataHelper.Log(LogAction.Update, "Skip ticketno " + weighbridgeJob.SkipJob.TicketNo + " weighbridge details updated, Surcharge - " + weighbridgeJob.SkipJob.Surcharge.ToString() + " TotalCharge - " + surcharge.ToString() + " SurchargeNett - " + weighbridgeJob.SkipJob.SurchargeNett.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.SkipJobId.ToString(), LogType.Weighbridge, dc, true);
                    }

                    // In either surcharge route, extra charges whose product is linked to the
                    // weighbridge quantity take the tipped unit count as their override quantity.
                    foreach (var item in weighbridgeJob.SkipJob.SkipJobCharges.Where(x => x.Deleted == false && x.SkipOrderCharge.ProductId != null && x.SkipOrderCharge.Product.LinkWeighbridgeQuantity == true))
                    {
                        item.OverrideQty = jobItem.QtyUnits;
                        LoggedDataHelper.Log(LogAction.Update, string.Format("Changhed skip ticketno {0} extra charge item {1} quantity from {2} to {3}.", weighbridgeJob.SkipJob.TicketNo, item.SkipOrderCharge.Product.Code, item.SkipOrderCharge.Qty, jobItem.QtyUnits), weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.SkipJobId.ToString(), LogType.Weighbridge, dc, true);
                    }
                }
                else
                {
                    // Without a surcharge, linked extra charges are left alone and only the log
                    // notes it.
                    sb.Append("tipSurcharge:nosurcharge;");
                }

                weighbridgeJob.SkipJob.LastModified = DateTime.Now;
                weighbridgeJob.SkipJob.LastModifiedBy = user;
            }
            // Runs even when no item matched, so the status, vehicle, driver, outlet and ticket
            // changes above are still stored.
            dc.SubmitChanges();
            LoggedDataHelper.Log(LogAction.Update, "Skip ticketno " + weighbridgeJob.SkipJob.TicketNo + " weighbridge details updated, parameters: " + sb.ToString(), weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.SkipJobId.ToString(), LogType.Weighbridge, dc, true);
        }


        /// <summary>
        /// Resolves a ticket number to a screen address. It tries a weighbridge job first, then a
        /// skip job, then a material job. A skip or material job that has a live weighbridge job
        /// opens that job instead, and no match returns an empty string.
        /// </summary>
        public static string FindTicket(string _ticketNo, string inputScreen, ZalroniaDataContext dc)
        {
            long? ticketNo = null;
            if (!String.IsNullOrEmpty(_ticketNo))
            {
                // Non-numeric input makes Convert.ToInt64 throw a FormatException, while empty
                // input falls through to the empty result.
                ticketNo = Convert.ToInt64(_ticketNo);
            }

            if (ticketNo != null)
            {
                //search for weighbridge job
                long? weighbridgeId = (from a in dc.WeighbridgeJobs
                                       where a.TicketNo == ticketNo && a.Deleted == false
                                       select (long?)a.Id).FirstOrDefault();

                if (weighbridgeId != null)
                {
                    return inputScreen + "?weighbridgeId=" + weighbridgeId;
                }
                else
                {
                    //search for skip and load aswell
                    long? skip = (from a in dc.SkipJobs
                                  where a.TicketNo == _ticketNo && a.Deleted == false
                                  select (long?)a.Id).FirstOrDefault();

                    if (skip != null)
                    {
                        WeighbridgeJob job = (from a in dc.WeighbridgeJobs
                                              where a.Deleted == false && a.SkipJobId == skip
                                              select a).FirstOrDefault();

                        if (job != null)
                        {
                            return inputScreen + "?weighbridgeId=" + job.Id;
                        }
                        else
                        {
                            // With no weighbridge job yet, the caller opens the skip job itself.
                            // For example, skip job 55 gives "?jobId=55&jobType=" followed by the
                            // Waste job type number.
                            return inputScreen + "?jobId=" + skip + "&jobType=" + (int)OperationJobType.Waste;
                        }
                    }
                    else
                    {
                        long? material = (from a in dc.MaterialJobs
                                          where a.TicketNo == _ticketNo && a.Deleted == false
                                          select (long?)a.Id).FirstOrDefault();

                        if (material != null)
                        {
                            WeighbridgeJob job = (from a in dc.WeighbridgeJobs
                                                  where a.Deleted == false && a.MaterialJobId == material
                                                  select a).FirstOrDefault();

                            if (job != null)
                            {
                                return inputScreen + "?weighbridgeId=" + job.Id;
                            }
                            else
                            {
                                return inputScreen + "?jobId=" + material + "&jobType=" + (int)OperationJobType.Material;
                            }
                        }
                    }
                }
            }


            return "";
        }



    }



}
