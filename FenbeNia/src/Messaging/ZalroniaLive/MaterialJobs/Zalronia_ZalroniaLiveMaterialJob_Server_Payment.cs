/*
 * Data holder pairing a material job's optional id and GUID and its ticket number with one
 * PaymentData. With no access modifier, the class is internal.
 */
using System;

using Zalronia.Core;
using Zalronia.Core.External;
using Zalronia.DataBase;
using FenbeNia.Messaging.Shared;

namespace FenbeNia.Messaging.ZalroniaLive.MaterialJobs
{
    class Zalronia_ZalroniaLiveMaterialJob_Server_Payment
    {
        public Int64? MaterialJobId { get; set; }
        public Guid? GUID { get; set; }

        public string TicketNumber { get; set; }

        public PaymentData Payment { get; set; }
    }
}
