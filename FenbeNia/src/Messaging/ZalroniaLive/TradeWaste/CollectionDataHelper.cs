/*
 * Builds the CollectionData sent for one Collection row, copying its ids, EWC code and unit of
 * sale, and adding the trade contract item's flags and a suspension check read through the data
 * context. The update mode can force the record to read as deleted.
 */
using System;
using FenbeNia;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaLive.TradeWaste
{
    public class CollectionDataHelper
    {
        public static CollectionData CreateCollectionData(Collection collection, long? jobId, bool hasSuspensions, ZalroniaDataContext dc, TradeWasteMessageHelper.Server_UPDATE_MODES UpdateMode)
        {
            var retVal = new CollectionData();
            retVal.CollectionId = collection.Id;
            retVal.CollectionGuid = collection.Guid;
            retVal.IsGroupSummaryRecord = collection.IsGroupSummaryRecord;

            // In Delete mode the record is sent as deleted whatever the stored flag says.
            if (UpdateMode == TradeWasteMessageHelper.Server_UPDATE_MODES.Delete)
            {
                retVal.Deleted = true;
            }
            else
            {
                retVal.Deleted = collection.Deleted;
            }

            // The nullable database ids are widened to long?, keeping null as null.
            retVal.RoundId = collection.RoundId == null ? (long?)null : (long)collection.RoundId;
            retVal.SiteAddressId = collection.AddressId == null ? (long?)null : (long)collection.AddressId;
            retVal.JobId = jobId;
            retVal.RFID = collection.RFID;
            retVal.TimeSlotId = collection.TimeSlotId;
            retVal.ProductId = collection.ProductId;
            retVal.WasteTypeId = collection.WasteTypeId;

            // Without an EWC code both EWC fields stay null.
            if (collection.EWCCode != null)
            {
                retVal.EWCCode = collection.EWCCode.Code;
                retVal.EWCCodeDescription = collection.EWCCode.Description;
            }
            retVal.AdditionalLift = collection.OneOff;

            var tradeContractItem = CollectionHelper.GetTradeContractItem(collection.Id, dc);
            // When no contract item is found, the two flags stay false and TradeContractItemId
            // stays null.
            if (tradeContractItem != null)
            {
                retVal.CertificateOfDestructionRequired = tradeContractItem.CertificateOfDestructionRequired;
                retVal.PayByWeight = tradeContractItem.PayByWeight;
                retVal.TradeContractItemId = tradeContractItem.Id;
            }

            // When the caller reports no suspensions, no lookup runs and Suspended stays false.
            if (hasSuspensions)
            {
                // The setting is loaded on each call, with true given as the default.
                var excludeOneOffs = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("trademobilesuspensionexcludeoneoffs", dc), true);

                // Both operands of & are evaluated; one-off collections skip the suspension lookup
                // only while the setting is true.
                if (collection.OneOff & excludeOneOffs)
                {
                    // Don't check
                    retVal.Suspended = false;
                }
                else
                {
                    retVal.Suspended = SuspensionHelper.IsCollectionSuspended(collection, dc);
                }
            }

            retVal.Transferred = collection.Transferred;

            retVal.UnitOfSaleId = collection.UnitOfSaleId;
            if (collection.UnitOfSale!=null)
            {
                retVal.UnitOfSaleCode = collection.UnitOfSale.Code;
                retVal.UnitOfSaleDescription = collection.UnitOfSale.Description;
                // Action is written as its enum member name, or null when the unit of sale has no
                // action.
                retVal.UnitOfSaleAction = collection.UnitOfSale.Action==null ? null : Enum.GetName(typeof(Zalronia.Core.UnitOfSaleAction),collection.UnitOfSale.Action);
            }
            retVal.Quantity = collection.Qty;

            return retVal;
        }

    }
}
