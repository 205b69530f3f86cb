/*
 * Builds a weighbridge-completion message from a material job and its weighbridge job. It copies
 * the job id, ticket number and GUID, sets a loading flag from the traffic direction, copies the
 * weighbridge payment amounts, and looks up the haulier name in the Suppliers table. Timestamp is
 * set to local time when the object is constructed.
 */
using System;
using System.Linq;
using Zalronia.DataBase;
namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    public class Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeComplete
    {
        public Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeComplete()
        {
            // Uses local time (DateTime.Now) at construction, and Create keeps this value.
            this.Timestamp = DateTime.Now;
        }

        public bool IsALoadingWeighbridgeMessage { get; set; }
        public string TicketNumber { get; set; }
        public DateTime Timestamp { get; set; }
        public Guid? MaterialJobGUID { get; set; }
        public long? MaterialJobId { get; set; }
        public long? TransactionId { get; set; }

        public string HaulierName { get; set; }

        public decimal? PriceNett { get; set; }
        public decimal? PriceVAT { get; set; }
        public decimal? PriceTotal { get; set; }



        /// <summary>
        /// Either input may be null. A null MatJob leaves the ids, ticket and GUID unset and the
        /// loading flag false. A null wbJob leaves the prices and HaulierName null.
        /// </summary>
        internal static Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeComplete Create(MaterialJob MatJob, WeighbridgeJob wbJob, string user, ZalroniaDataContext dc, ZalroniaMessageContext mc)
        {
            var rtn = new Zalronia_ZalroniaLiveMaterialJob_Server_WeighbridgeComplete();
            if (MatJob != null)
            {
                rtn.MaterialJobId = MatJob.Id;
                rtn.TicketNumber = MatJob.TicketNo;
                // Builds the Guid from the job's GUID string. The Guid string constructor throws
                // if that string is not in a valid GUID format.
                rtn.MaterialJobGUID = new Guid(MatJob.GuidString(dc));
                // True only for Inbound traffic; any other direction gives false.
                rtn.IsALoadingWeighbridgeMessage = MatJob.TrafficDirection == Zalronia.Core.External.TrafficDirection.Inbound;
            }

            if( wbJob!= null)
            {
                rtn.PriceNett = wbJob.PaymentNett;
                rtn.PriceTotal = wbJob.PaymentTotal;
                rtn.PriceVAT = wbJob.PaymentVatt;
            }

            if (wbJob != null)
            {
                // Finds the supplier whose Id matches the weighbridge job's haulier id. The name
                // is copied only when a supplier is found and its name is non-empty, otherwise
                // HaulierName stays null.
                var supp = dc.Suppliers.FirstOrDefault(p => p.Id == wbJob.HualierId);
                if (supp != null && !string.IsNullOrEmpty(supp.Name)) rtn.HaulierName = supp.Name;
            }

            return rtn;

        }


    }
}
