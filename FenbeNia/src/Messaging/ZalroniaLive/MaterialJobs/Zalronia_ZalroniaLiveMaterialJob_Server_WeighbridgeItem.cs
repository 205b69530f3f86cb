/*
 * Builds a per-item weighbridge message from a material job, one of its items and the matching
 * weighbridge item. From the job it copies the id, ticket number and the loading flag based on
 * traffic direction. From the job item it copies the item id, product code and unit code. From the
 * weighbridge item it copies the weights and their times, with the EWC code and loaded quantity
 * falling back to the material job item when the weighbridge item lacks them.
 */
using System;
using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{

    public class Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeItem
    {
        public bool IsALoadingWeighbridgeMessage { get; set; }

        public string TicketNumber { get; set; }
        public string Product { get; set; }
        public long? MaterialJobItemId { get; set; }
        public long WeighbridgeItemId { get; set; }
        public Guid? MaterialJobGUID { get; set; }
        public long? MaterialJobId { get; set; }
        public long? TransactionId { get; set; }
        public long? TransactionItemId { get; set; }
        public string UnitOfMeasure { get; set; }
        public string EwcCode { get; set; }
        public string EwcDescription { get; set; }
        public int? Tareweight { get; set; }
        public DateTime? TareWeightDatetime { get; set; }
        public int? NettWeight { get; set; }
        public int? GrossWeight { get; set; }
        public DateTime? GrossWeightDatetime { get; set; }
        public decimal? LoadedQuantity { get; set; }
        public decimal PriceNett { get; set; }
        public decimal PriceVAT { get; set; }
        public decimal PriceTotal { get; set; }


        /// <summary>
        /// Each of the three source objects may be null. The section that uses a null source is
        /// skipped and its fields keep their defaults.
        /// </summary>
        internal static Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeItem Create(MaterialJob MatJob, MaterialJobItem MatJobItem ,WeighbridgeJobItem wbJobItem, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var rtn = new Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeItem();
            if (MatJob != null)
            {
                rtn.MaterialJobId = MatJob.Id;
                rtn.TicketNumber = MatJob.TicketNo;
                // True only when the job's traffic direction is Inbound.
                rtn.IsALoadingWeighbridgeMessage = MatJob.TrafficDirection == TrafficDirection.Inbound;

            }
            if (MatJobItem != null)
            {
                rtn.MaterialJobItemId = MatJobItem.Id;
                // When the item exists but has no Product or UnitOfSale, these fields become empty
                // strings. When MatJobItem itself is null, they stay null.
                rtn.Product = MatJobItem.Product != null ? MatJobItem.Product.Code : "";
                rtn.UnitOfMeasure = MatJobItem.UnitOfSale != null ? MatJobItem.UnitOfSale.Code : "";
            }

            if(wbJobItem!=null)
            {
                // The weighbridge item's EWC code wins over the one on the material job item. The
                // job item's code is used only when the weighbridge item has none and the job item
                // is present. If neither has a code, both EWC fields stay null.
                if(wbJobItem.EWCCode!= null)
                {
                    rtn.EwcCode = wbJobItem.EWCCode.Code;
                    rtn.EwcDescription = wbJobItem.EWCCode.Description;

                } else if (MatJobItem != null && MatJobItem.EWCCode!= null)
                {
                    rtn.EwcCode = MatJobItem.EWCCode.Code;
                    rtn.EwcDescription = MatJobItem.EWCCode.Description;
                }

                // Uses the weighbridge quantity when it has a value, or when there is no job item
                // to fall back on; otherwise it uses the job item's Qty. For example, QtyUnits 5
                // gives 5. QtyUnits null with a job item Qty of 12 gives 12. QtyUnits null with no
                // job item gives null.
                rtn.LoadedQuantity = wbJobItem.QtyUnits.HasValue || MatJobItem == null ? wbJobItem.QtyUnits : MatJobItem.Qty;
                // The gross, nett and tare weights and their times are copied exactly as stored on
                // the weighbridge item; nett is not worked out from gross minus tare here.
                rtn.GrossWeight = wbJobItem.GrossWeight;
                rtn.GrossWeightDatetime = wbJobItem.GrossWeightDateTime;
                rtn.NettWeight = wbJobItem.NettWeight;
                rtn.Tareweight = wbJobItem.TareWeight;
                rtn.TareWeightDatetime = wbJobItem.TareWeightDateTime;
          
            }



            return rtn;

        }
    }
}
