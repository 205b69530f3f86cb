using System;
using System.Linq;
using FenbeNia.Messaging;
using FenbeNia.Messaging.ZalroniaLive.Banksman;
using FenbeNia.Models.Modules.Weighbridge;
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Weighbridge.LoadAnalysis
{
    /// <summary>
    /// Load analysis of a weighbridge job: the load is split into analysed items, each saved as a
    /// weighbridge job item, optionally linked to the customer address it belongs to.
    /// </summary>
    public class LoadAnalysisJobHelper
    {
        /// <summary>
        /// The customer a load analysis item belongs to: id is the weighbridge job, idstring the
        /// weighbridge job item id as text, addressno the customer address.
        /// </summary>
        public class CustomerLinkData
        {
            public long id { get; set; }
            public string idstring { get; set; }
            public string addressno { get; set; }
        }

        /// <summary>
        /// Saves an analysed item as a weighbridge job item (a new one while WeighbridgeJobItemId is
        /// null) and returns the item with WeighbridgeJobItemId set to the saved item's id.
        /// </summary>
        public static iLoadAnalysisItemVM AddItem4iLoadAnalysisItemVM(iLoadAnalysisItemVM item, string defaultContainerCode, string user, bool sendLoadingList, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            item.Load(defaultContainerCode, dc);

            var param = new WeighbridgeHelper.UpdateJobItemParams
            {
                WeighbridgeJobItemId = item.WeighbridgeJobItemId,
                WeighbridgeJobId = item.WeighbridgeJobId,
                Type = item.OperationJobType,
                Direction = item.Direction,
                ProductId = item.ProductId,
                EwcCodeId = item.EwcCodeId,
                UnitId = item.UnitId,
                ContainerId = item.ContainerId,
                Quantity = item.Quantity,
                NetWeight = item.NetWeight,
                PPU = item.PPU,
                PaymentNet = item.PaymentNet,
                HaulagePartLoadFromPrice = item.HaulagePartLoadFromPrice,
                GenerateWasteAnalysisTicket = item.GenerateWasteAnalysisTicket
            };

            // Value1 is the first weighing: the gross when the vehicle comes in loaded, the tare
            // when it comes in empty.
            if (item.Direction == Direction.In)
            {
                param.Value1 = item.GrossWeight;
                param.InputTypeValue1 = item.InputTypeValue1;
                param.Value2 = item.TareWeight;
                param.InputTypeValue2 = item.InputTypeValue2;
            }
            else
            {
                param.Value1 = item.TareWeight;
                param.InputTypeValue1 = item.InputTypeValue1;
                param.Value2 = item.GrossWeight;
                param.InputTypeValue2 = item.InputTypeValue2;
            }

            LoadingListSendCommandData loadingList = sendLoadingList ? LoadingTicket_Helper.GetMaybeSendingALoadingList(dc) : null;

            item.WeighbridgeJobItemId = WeighbridgeHelper.CreateUpdateJobItem(param, user, loadingList, dc, mc);

            return item;
        }

        /// <summary>
        /// Links a weighbridge job item to the customer (account and address) whose share of the
        /// load it is. An unknown address number links nothing.
        /// </summary>
        public static void AddCustomerLink(CustomerLinkData link, string user, ZalroniaDataContext dc)
        {
            long weighbridgeJobItemId;
            if (link == null || string.IsNullOrEmpty(link.addressno) || !long.TryParse(link.idstring, out weighbridgeJobItemId))
            {
                return;
            }

            var address = dc.Addresses.Where(a => a.AddressNo == link.addressno && a.Deleted == false).FirstOrDefault();
            if (address == null)
            {
                LoggedDataHelper.Log(LogAction.Create_Error, string.Format("Load analysis customer link: address {0} not found for weighbridge job item {1}", link.addressno, link.idstring), null, null, link.id.ToString(), LogType.WeighbridgeJobItem, user, dc, false);
                return;
            }

            int? accountId = dc.AccountAddresses.Where(a => a.AddressId == address.Id).Select(a => (int?)a.AccountId).FirstOrDefault();

            var customerLink = new WeighbridgeJobItemCustomerLink
            {
                WeighbridgeJobItemId = weighbridgeJobItemId,
                AddressId = address.Id,
                AccountId = accountId,
                Deleted = false
            };
            dc.WeighbridgeJobItemCustomerLinks.InsertOnSubmit(customerLink);
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Added, string.Format("Load analysis customer link to address {0} added to weighbridge job item {1}", link.addressno, link.idstring), accountId, address.Id, link.id.ToString(), LogType.WeighbridgeJobItem, user, dc, false);
        }

        /// <summary>
        /// Takes the analysed items' net weights off the weighed load: the initial item keeps as its
        /// net weight what is left of gross less tare (never below nothing).
        /// </summary>
        public static void ApplyWeightLoadSubtraction(WeighbridgeJobItem loadItem, string user, ZalroniaDataContext dc)
        {
            if (loadItem == null)
            {
                return;
            }

            int analysed = dc.WeighbridgeJobItems
                .Where(a => a.WeighbridgeJobId == loadItem.WeighbridgeJobId && a.Id != loadItem.Id && a.Deleted == false)
                .Sum(a => a.NettWeight) ?? 0;

            int load = (loadItem.GrossWeight ?? 0) - (loadItem.TareWeight ?? 0);
            int remaining = Math.Max(load - analysed, 0);

            loadItem.NettWeight = remaining;
            loadItem.LastModified = DateTime.Now;
            loadItem.LastModifiedBy = user;
            dc.SubmitChanges();

            LoggedDataHelper.Log(LogAction.Updated, string.Format("Load subtraction: load {0} less analysed {1} leaves {2}", load, analysed, remaining), null, null, loadItem.Id.ToString(), LogType.WeighbridgeJobItem, user, dc, false);
        }
    }
}
