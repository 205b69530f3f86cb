/*
 * Drives the initialisation of a ZalroniaSite handheld and builds its material order item
 * messages. PerformDeviceInit sends messages in a fixed order through MobileDeviceHelper,
 * bracketed by the init started and finished messages. Between those go the static lists from
 * DeviceInitHelper, filtered by message type. CreateMaterialOrderItemListMessage queries live
 * order items and maps each through CreateMaterialOrderItemData into the flat
 * MaterialOrderItemData the device receives.
 */
using System.Collections.Generic;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Messaging.ZalroniaSite
{
    /// <summary>
    /// Builds the messages for ZalroniaSite handhelds and runs their device initialisation.
    /// </summary>
    public class ZalroniaSiteMessageHelper
    {
        /// <summary>
        /// Sends the init start, the static lists and the current material order items, then the
        /// init finish. After a purge the order items go straight after the start message, so
        /// the device can take tickets again first.
        /// </summary>
        public static void PerformDeviceInit(string DeviceIdentifier, ZalroniaDataContext dc, ZalroniaMessageContext mc, bool IsAResendAfterAPurge)
        {
            MobileDeviceHelper.SendMessageToDevice(new Zalronia_ZalroniaSite_DeviceInitStarted(), DeviceIdentifier, dc, mc);

            if (IsAResendAfterAPurge)
            {
                // Null asks for the items of every live order, so the device gets the full list.
                MobileDeviceHelper.SendMessageToDevice(CreateMaterialOrderItemListMessage(null, dc), DeviceIdentifier, dc, mc);
            }

            List<object> MessagesToSend = new List<object>();
            DeviceInitHelper.GetAllStaticDataMessagesToSend(ApplicationType.ZalroniaSite.ToString(), ref MessagesToSend, dc, mc);

            // Only the first message of each type name is sent, and later ones of that type are
            // skipped, except Zalronia_AddressList, which is sent every time it appears. With two
            // messages of one type and three address lists in the list, one and three go out.
            HashSet<string> alreadySent = new HashSet<string>();
            foreach (object o in MessagesToSend)
            {
                string MessageType = o.GetType().Name;
                if (alreadySent.Contains(MessageType) == false || MessageType.Equals("Zalronia_AddressList"))
                {
                    MobileDeviceHelper.SendMessageToDevice(o, DeviceIdentifier, dc, mc);
                    // Adding the address list type again is harmless, because the set ignores
                    // duplicates.
                    alreadySent.Add(MessageType);
                }
            }

            // Exactly one of the two branches sends the order item list, so every init sends it
            // once.
            if (!IsAResendAfterAPurge)
            {
                MobileDeviceHelper.SendMessageToDevice(CreateMaterialOrderItemListMessage(null, dc), DeviceIdentifier, dc, mc);
            }

            MobileDeviceHelper.SendMessageToDevice(new Zalronia_ZalroniaSite_DeviceInitFinished(), DeviceIdentifier, dc, mc);
        }

        /// <summary>
        /// The live items of one order, or of every live order when materialOrderId is null.
        /// Deleted and hidden items are left out.
        /// </summary>
        public static Zalronia_ZalroniaSite_MaterialOrderItemList CreateMaterialOrderItemListMessage(long? materialOrderId, ZalroniaDataContext dc)
        {
            // Loaded in one query before mapping; the item's order must also be undeleted. A null
            // ID switches off the order filter.
            List<MaterialOrderItem> items = dc.MaterialOrderItems
                                              .Where(i => i.Deleted == false &&
                                                          i.Hidden == false &&
                                                          i.MaterialOrder.Deleted == false &&
                                                          (materialOrderId == null || i.MaterialOrderId == materialOrderId))
                                              .ToList();

            Zalronia_ZalroniaSite_MaterialOrderItemList message = new Zalronia_ZalroniaSite_MaterialOrderItemList();
            // Echoes the argument, so null marks the message as the full list rather than one
            // order's items.
            message.MaterialOrderId = materialOrderId;
            message.MaterialOrderItems = items.Select(i => CreateMaterialOrderItemData(i)).ToList();
            return message;
        }

        public static MaterialOrderItemData CreateMaterialOrderItemData(MaterialOrderItem item)
        {
            // Every related record is null-checked, so an item without an order, account, outlet,
            // product or unit still maps, with those fields left null. LocationId is taken from
            // the item's outlet, not from the order.
            MaterialOrder order = item.MaterialOrder;
            return new MaterialOrderItemData
            {
                MaterialOrderItemId = item.Id,
                MaterialOrderId = item.MaterialOrderId,
                OrderNo = order != null ? System.Convert.ToString(order.OrderNo) : null,
                CustomerOrderNo = item.CustomerOrderNo,
                AccountId = order != null ? order.AccountId : null,
                AccountNo = order != null && order.Account != null ? order.Account.AccountNo : null,
                AccountName = order != null && order.Account != null ? order.Account.Name : null,
                AddressId = order != null ? order.AddressId : null,
                AddressNo = order != null ? System.Convert.ToString(order.DeliveryAddressNo) : null,
                DeliveryAddressName = order != null ? order.DeliveryAddressName : null,
                OutletId = item.OutletId,
                OutletCode = item.Outlet != null ? item.Outlet.Code : null,
                LocationId = item.Outlet != null ? item.Outlet.LocationId : null,
                ProductId = item.ProductId,
                ProductCode = item.Product != null ? item.Product.Code : null,
                ProductDescription = item.Product != null ? item.Product.Description : null,
                QtyReqd = item.QtyReqd,
                UnitOfMeasure = item.UnitOfSale != null ? item.UnitOfSale.Code : null
            };
        }
    }
}
