using System;
using System.Linq;
using FenbeNia;
using Zalronia.Core;
using Zalronia.DataBase;
using EventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia.Transactions
{
    /// <summary>
    /// Builds the transaction of a batch ticket on top of TransactionBase.
    /// </summary>
    public class TransactionBatchHelper : TransactionBase
    {
        /// <summary>
        /// The explicit parameterless constructor keeps the class constructible with no arguments.
        /// </summary>
        public TransactionBatchHelper() { }

        /// <summary>
        /// Fills the header from the batch ticket (ticketId): its ticket number, account and site,
        /// EWC code, haulier, driver and vehicle. A batch ticket holds no product lines, so no
        /// items are made. The event time is the override when given, and now otherwise. An
        /// unknown or deleted ticket leaves the header as it is.
        /// </summary>
        public static void Create(bool updateMode, Transaction transNew, long? ticketId, EventType type, SingleChargeType schType, TransactionHelper.TransactionParamaters paramaters, string user, ZalroniaDataContext dc)
        {
            var batchTicket = dc.BatchTickets.FirstOrDefault(a => a.Id == ticketId && a.Deleted == false);
            if (batchTicket == null)
            {
                return;
            }

            transNew.BatchTicketId = batchTicket.Id;
            transNew.TicketNo = batchTicket.TicketNo;
            transNew.EventTimestamp = (paramaters != null && paramaters.OverrideEventTimestamp != null) ? paramaters.OverrideEventTimestamp : DateTime.Now;

            if (batchTicket.Account != null)
            {
                AddAccountAddress(transNew, batchTicket.Account, batchTicket.AddressId, dc);
            }
            SetCollectionAddressValues(transNew, batchTicket.Address, dc);

            if (batchTicket.EWCCode != null)
            {
                transNew.EWCCode = batchTicket.EWCCode.Code;
            }
            if (batchTicket.Supplier != null)
            {
                transNew.HaulierId = batchTicket.HaulierId;
                transNew.HaulierCode = batchTicket.Supplier.Code;
                transNew.HaulierName = batchTicket.Supplier.Name;
            }
            if (batchTicket.Driver != null)
            {
                transNew.VehicleDriver = batchTicket.Driver.Name;
            }
            if (batchTicket.Vehicle != null)
            {
                transNew.VehicleId = batchTicket.VehicleId;
                transNew.VehicleReg = batchTicket.Vehicle.Registration;
            }
        }
    }
}
