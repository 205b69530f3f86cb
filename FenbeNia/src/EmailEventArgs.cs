/*
 * Event data for an email: recipients, subject, body, company details, ticket number, optional job
 * id and a send flag.
 */
using System;
using System.Net.Mail;
using ZalroniaDataBase = Zalronia.DataBase;

namespace FenbeNia
{
    public class EmailEventArgs : EventArgs
    {
        public EmailEventArgs()
        {
            // Starts empty so handlers can add recipients without a null check.
            EmailAddresses = new MailAddressCollection();
        }

        public CompanyInformation CompanyInfo { get; set; }

        public string TicketNo { get; set; }

        public bool SendEmail { get; set; }

        public MailAddressCollection EmailAddresses { get; set; }

        public string To { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public long? JobId { get; set; }
    }
}
