/*
 * Event data carrying two data contexts, an event type, an optional job id and email settings:
 * recipients, subject, body, job status and a send flag.
 */
using System;
using System.Net.Mail;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using ZalroniaDataBase = Zalronia.DataBase;

namespace FenbeNia
{
    public class ExternalEventArgs : EventArgs
    {      
        public ExternalEventArgs()
        {
            // Starts empty so recipients can be added without a null check.
            EmailAddresses = new MailAddressCollection();
        }

        public ZalroniaDataBase.ZalroniaDataContext dc { get; set; }

        public ZalroniaStoreDatabase.ZalroniaStoreDataContext dcImage { get; set; }

        public bool SendEmail { get; set; }

        public JobStatusType EmailJobStatusType { get; set; }

        public MailAddressCollection EmailAddresses { get; set; }

        public string EmailSubject { get; set; }

        public string EmailBody { get; set; }

        public EventType JobType { get; set; }

        public long? JobId { get; set; }
    }
}
