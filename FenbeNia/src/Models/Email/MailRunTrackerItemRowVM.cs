/*
 * Flat row model with one property per value shown for a mail-run tracker item and no logic of its
 * own; the nullable members, such as Created, SentDateTime, AccountId and both invoice ids, may
 * each be left unset on their own.
 */
using System;
using System.Web;
using FenbeNia.Models.Modules;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Models.Email
{
    public class MailRunTrackerItemRowVM
    {
        public long Id { get; set; }
        public DateTime? Created { get; set; }
        public DateTime? SentDateTime { get; set; }
        public string Status { get; set; }
        public string To { get; set; }
        public string Bcc { get; set; }
        public string Attachment { get; set; }
        public string Error { get; set; }
        public int? AccountId { get; set; }
        public string AccountLink { get; set; }
        public string Account { get; set; }
        public string Address { get; set; }
        public string ContractNo { get; set; }
        public long? InvoiceDocumentId { get; set; }
        public bool Opened { get; set; }
        public long? InvoiceId { get; set; }
        /// <summary>
        /// Held as text, not a bool, so the view reads its string value directly.
        /// </summary>
        public string ShowCancel { get; set; }
    }
}
