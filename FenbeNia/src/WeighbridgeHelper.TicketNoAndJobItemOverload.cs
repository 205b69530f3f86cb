/*
 * Weighbridge job lookups and a wrapper for saving a job item, each working through the
 * ZalroniaDataContext it is given. Two lookups convert between a job's Id and its ticket number,
 * in either direction. The long CreateUpdateJobItem overload packs its loose arguments into an
 * UpdateJobItemParams object. It then hands that object to the overload taking
 * UpdateJobItemParams, along with the user, loading-list data and both contexts. No state is kept
 * between calls.
 */
using System;
using System.Linq;
using FenbeNia.Messaging;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;

namespace FenbeNia
{
    public partial class WeighbridgeHelper
    {
        /// <summary>
        /// Returns the ticket number as text for the job whose Id matches, or an empty string when
        /// no job matches.
        /// </summary>
        public static string GetTicketNoFromJobId(long? id, ZalroniaDataContext dc)
        {
            var job = dc.WeighbridgeJobs.FirstOrDefault(x => x.Id == id);
            if (job != null)
            {
                return job.TicketNo.ToString();
            }
            // Callers get "" rather than null, so a missing job can be displayed without a null
            // check.
            return "";
        }

        /// <summary>
        /// Reverse of GetTicketNoFromJobId: for "1042" it parses 1042 and returns the Id of the
        /// first job with that TicketNo. It returns null for null or empty input, text that is not
        /// a whole number such as "12a", or no matching job.
        /// </summary>
        public static long? GetTicketIdFromTicketNo(string ticketNo, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrEmpty(ticketNo))
            {
                long _ticketNo;
                // TryParse keeps bad input from throwing; the match is done on the numeric
                // TicketNo, not on text.
                if (long.TryParse(ticketNo, out _ticketNo))
                {
                    WeighbridgeJob Wj = dc.WeighbridgeJobs.FirstOrDefault(x => x.TicketNo == _ticketNo);
                    if (Wj != null)
                    {
                        return Wj.Id;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Callers passing arguments by position must follow this parameter order. It differs from
        /// the order of the property assignments below, e.g. haulBuyUnit comes before haulBuy and
        /// tareWeightFileWeight sits near the end.
        /// </summary>
        public static long CreateUpdateJobItem(
            long? weighBridgeJobItemId,
            long weighbridgeJobId, string jobItemId, int? productId, int? ewcCodeId, int? unitId, int? containerId, int? penId, int? loadingPointId, decimal? quantity, decimal? requestedQty,
            OperationJobType type, string value1, string value2, string netWeight, string ppu, string ppuPriceId, string ppuPriceLevel, string productPrice, string haulBuyUnit,
            string haulBuy, string haulSellUnit, string haulSell, string ppuModified, string tax, string paymentNet, Zalronia.Core.Modules.Weighbridge.WeightInputType inputTypeValue1,
            Zalronia.Core.Modules.Weighbridge.WeightInputType inputTypeValue2, string tareWeightFileDate, string weighbridgeTallyNo1, string weighbridgeTallyNo2, string weighbridgeDeviceId,
            Direction direction, string contractNo, bool haulagePartLoadFromPrice, string minPrice, string maxPrice, string orginalPrice, string user,
            bool generateWasteAnalysisTicket, string tareWeightFileWeight, LoadingListSendCommandData MaybeSendingALoadingList, ZalroniaDataContext dc,
            ZalroniaMessageContext mc)
        {
            // user, MaybeSendingALoadingList and both contexts are left out of the params object
            // and passed separately below.
            UpdateJobItemParams jobItemParams = new UpdateJobItemParams
            {
                WeighbridgeJobItemId = weighBridgeJobItemId,
                WeighbridgeJobId = weighbridgeJobId,
                JobItemId = jobItemId,
                ProductId = productId,
                EwcCodeId = ewcCodeId,
                UnitId = unitId,
                ContainerId = containerId,
                PenId = penId,
                LoadingPointId = loadingPointId,
                Quantity = quantity,
                RequestedQuantity = requestedQty,
                Type = type,
                Value1 = value1,
                Value2 = value2,
                NetWeight = netWeight,
                PPU = ppu,
                PPUPriceId = ppuPriceId,
                PPUPriceLevel = ppuPriceLevel,
                ProductPrice = productPrice,
                HaulBuy = haulBuy,
                HaulBuyUnit = haulBuyUnit,
                HaulSellUnit = haulSellUnit,
                HaulSell = haulSell,
                PPUModified = ppuModified,
                Tax = tax,
                PaymentNet = paymentNet,
                InputTypeValue1 = inputTypeValue1,
                InputTypeValue2 = inputTypeValue2,
                TareWeightFileDate = tareWeightFileDate,
                TareWeightFileWeight = tareWeightFileWeight,
                WeighbridgeTallyNo1 = weighbridgeTallyNo1,
                WeighbridgeTallyNo2 = weighbridgeTallyNo2,
                WeighbridgeDeviceId = weighbridgeDeviceId,
                Direction = direction,
                ContractNo = contractNo,
                HaulagePartLoadFromPrice = haulagePartLoadFromPrice,
                MinPrice = minPrice,
                MaxPrice = maxPrice,
                OriginalPrice = orginalPrice,
                GenerateWasteAnalysisTicket = generateWasteAnalysisTicket
            };

            // The returned long is whatever the params-based overload returns.
            return CreateUpdateJobItem(jobItemParams, user, MaybeSendingALoadingList, dc, mc);
        }
    }
}
