namespace FenbeNia.Invoice
{
    #region Using directives
    using System;
    using System.Linq;
    using Zalronia.DataBase;
    #endregion

    /// <summary>
    /// Invoice runs: the run tracker that every invoice and credit note of a run belongs to, and
    /// the frequency types of a run.
    /// </summary>
    public partial class InvoiceHelper
    {
        /// <summary>
        /// The settings an invoice run is made with: whether the material transaction cut-off time
        /// applies (setting "materialtransactioncutofftime").
        /// </summary>
        public class InvoiceRunSettings
        {
            public bool AllowCutOffTime { get; set; }
        }

        /// <summary>
        /// The settings of an invoice run.
        /// </summary>
        public static InvoiceRunSettings GetInvoiceRunSettings(bool allowCutOffTime, ZalroniaDataContext dc)
        {
            return new InvoiceRunSettings()
            {
                AllowCutOffTime = allowCutOffTime,
            };
        }

        /// <summary>
        /// Starts the tracker of an invoice run of the frequency type, over the dates given as
        /// text, for the company of the code, started by the user. The tracker is saved before it
        /// is returned.
        /// </summary>
        public static InvoiceRunTracker CreateInoviceTracker(int invoiceType, string user, string fromDate, string toDate, string userMessage, bool isSchedule,
            string scheduleDate, string invoiceDate, string companyCode, ZalroniaDataContext dc)
        {
            DateTime from;
            DateTime to;
            var tracker = new InvoiceRunTracker()
            {
                RunType = InvoiceBase.GetInvoiceFrequencyType(invoiceType),
                FromDate = DateTime.TryParse(fromDate, out from) ? from : (DateTime?)null,
                ToDate = DateTime.TryParse(toDate, out to) ? to : (DateTime?)null,
                Completed = false,
                UserStarted = user,
            };

            if (!string.IsNullOrEmpty(companyCode))
            {
                tracker.CompanyId = dc.Companies.Where(a => a.CompanyCode == companyCode && !a.Deleted).Select(a => (int?)a.Id).FirstOrDefault();
            }

            dc.InvoiceRunTrackers.InsertOnSubmit(tracker);
            dc.SubmitChanges();

            return tracker;
        }

        /// <summary>
        /// Widens the tracker's range of document numbers to take in the document given.
        /// </summary>
        public static void UpdateInvoiceTracker(int trackerId, long? documentId, ZalroniaDataContext dc)
        {
            var tracker = dc.InvoiceRunTrackers.FirstOrDefault(a => a.Id == trackerId);
            if (tracker == null || !documentId.HasValue)
            {
                return;
            }

            if (!tracker.InvoiceStartId.HasValue || documentId < tracker.InvoiceStartId)
            {
                tracker.InvoiceStartId = documentId;
            }
            if (!tracker.InvoiceEndId.HasValue || documentId > tracker.InvoiceEndId)
            {
                tracker.InvoiceEndId = (int?)documentId;
            }
            dc.SubmitChanges();
        }

        /// <summary>
        /// Whether the frequency type (its number as text) is a quarterly one.
        /// </summary>
        public static bool IsQuarterlyInvoiceFrequency(string invoiceTypeId, ZalroniaDataContext dc)
        {
            int id;
            if (!int.TryParse(invoiceTypeId, out id))
            {
                return false;
            }

            switch ((Zalronia.Core.Invoice.FrequencyType)id)
            {
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvance:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyArrears:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvance:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrears:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledAdvanceDD:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyScheduledArrearsDD:
                case Zalronia.Core.Invoice.FrequencyType.QuarterlyAdvanceDD:
                    return true;
                default:
                    return false;
            }
        }
    }
}
