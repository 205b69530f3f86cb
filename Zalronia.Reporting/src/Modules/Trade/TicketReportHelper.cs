/*
 * Builds trade-ticket PDFs for collections and emails them. GetTicketsAsAttachments does most of
 * the work. It reads grouping and report-engine settings. When grouping is on, it groups
 * collections by waste type, or by product plus waste type, using rows from
 * GetTicketGroupingDetails. It then renders one PDF per group, one combined PDF, or one PDF per
 * collection. Rendering uses either a Crystal template or GetCollectionTicketPDFStream, which
 * picks a client-specific ticket layout. EmailCollectionTicket and SendJobCompleteEmailToCustomer
 * wrap those attachments in EmailParameters and send them with mail settings resolved from the
 * company code of the first collection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Mail;
using FenbeNia;
using static FenbeNia.LogHelper;
using static FenbeNia.MailHelper;
using FenbeNia.Modules.Trade;
using Zalronia.Core;
using Zalronia.DataBase;
using Zalronia.Reporting.Modules.Trade.Tickets;
using ZalroniaStoreDatabase;
using EventType = Zalronia.Core.Transaction.EventType;

namespace Zalronia.Reporting.Modules.Trade
{
    /// <summary>
    /// Holds only static members and no fields, so each call depends on its arguments and on the
    /// settings read through dc.
    /// </summary>
    public class TicketReportHelper
    {
        /// <summary>
        /// One row per collection, used to form ticket groups: Id is the collection, and
        /// WasteTypeId and ProductId together form the grouping key.
        /// </summary>
        public class TradeTicketGroupedObject
        {
            public long Id { get; set; }
            /// <summary>
            /// Set to 0 on every row unless product-plus-waste-type grouping is requested, so in
            /// waste-type-only mode the product part of the key never splits a group.
            /// </summary>
            public int? ProductId { get; set; }
            public int? WasteTypeId { get; set; }
            public int? AccountId { get; set; }
            /// <summary>
            /// Id of the first matching non-deleted RecordGross or RecordNet transaction for the
            /// collection; it stays 0 when there is none.
            /// </summary>
            public long TransactionId { get; set; }
        }

        /// <summary>
        /// Renders the single job in details as a ticket PDF and returns the stream produced by the
        /// chosen layout. When collectionId is null, the item list stays empty and details is
        /// neither read nor changed. dcImage is not read in this method.
        /// </summary>
        public static MemoryStream GetCollectionTicketPDFStream(TradeHelper.TradeJobDetails details, long? collectionId, string title, CompanyInformation compInfo, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            MemoryStream stream = null;
            List<TradeHelper.TradeJobDetails> items = new List<TradeHelper.TradeJobDetails>();
            if (collectionId.HasValue)
            {
                // Converts raw signature and photo data into the Pdf* image properties that go to
                // the generator with the item; a null source gives a null image and CreateImage is
                // not called for it.
                details.PdfSignature1 = details.Signature1 != null ? ImageHelper.CreateImage(details.Signature1) : null;
                details.PdfSignature2 = details.Signature2 != null ? ImageHelper.CreateImage(details.Signature2) : null;
                details.PdfPhoto1 = details.Photo1 != null ? ImageHelper.CreateImage(details.Photo1) : null;
                details.PdfPhoto2 = details.Photo2 != null ? ImageHelper.CreateImage(details.Photo2) : null;
                // Clears the raw photo data after conversion, so details is changed in place: a
                // caller reusing the object sees Photo1 and Photo2 as null, while Signature1 and
                // Signature2 keep their raw data.
                details.Photo1 = null;
                details.Photo2 = null;
                items.Add(details);
            }

            // The companycode setting, mapped through ClientCodeHelper, chooses the layout class,
            // and codes without a case fall through to PDFTradeTicket1. Every branch passes the
            // same title, items and compInfo; only the class differs, plus the fourth constructor
            // argument for _5 (15 instead of 0).
            switch (ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("companycode", dc)))
            {
                case ClientCode._25:
                    var ps25 = new PDFTradeTicket25(10, 15, 10, 0, false, compInfo);
                    stream = ps25.GeneratePDF(title, items);
                    break;
                case ClientCode._20:
                    var ps20 = new PDFTradeTicket20(10, 15, 10, 0, false, compInfo);
                    stream = ps20.GeneratePDF(title, items);
                    break;
                case ClientCode._5:
                    var ps5 = new PDFTradeTicket5(10, 15, 10, 15, false, compInfo);
                    stream = ps5.GeneratePDF(title, items);
                    break;
                case ClientCode._27:
                    var ps27 = new PDFTradeTicket27(10, 15, 10, 0, false, compInfo);
                    stream = ps27.GeneratePDF(title, items);
                    break;
                default:
                    var ps1 = new PDFTradeTicket1(10, 15, 10, 0, false, compInfo);
                    stream = ps1.GeneratePDF(title, items);
                    break;
            }

            return stream;
        }

        /// <summary>
        /// Sends one completion email for the whole batch and reports the outcome in a
        /// MessageReturn instead of throwing. An empty list returns a blank MessageReturn without a
        /// warning. Any exception inside the send path is caught and turned into a warning that
        /// carries the exception message.
        /// </summary>
        public static MessageReturn SendJobCompleteEmailToCustomer(List<long> collectionIds, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            MessageReturn retval = new MessageReturn();

            if (collectionIds.Any())
            {
                try
                {
                    // Only the first id drives the recipient, the placeholder substitution and the
                    // company code; the other ids are used only when ticket attachments are built.
                    var firstId = collectionIds.FirstOrDefault();
                    Collection collection = dc.Collections.FirstOrDefault(c => c.Id == firstId);

                    if (collection != null)
                    {
                        string subject = SettingsHelper.LoadSetting("TradeJobMobileCompleteEmailSubject", dc);
                        string body = SettingsHelper.LoadSetting("TradeJobMobileCompleteEmailBody", dc);

                        // Blank settings fall back to built-in text; the @ tokens in the default
                        // body are later replaced by SubstituteCollectionFields, as in the
                        // configured text.
                        if (string.IsNullOrEmpty(body))
                        {
                            body = "@jobno - @productcode has been completed on @timestamp";
                        }

                        if (string.IsNullOrEmpty(subject))
                        {
                            subject = "Job Mobile Complete";
                        }

                        MailAddressCollection mailCollection = new MailAddressCollection();
                        var ci = CollectionHelper.GetTradeContractItem(collection.Id, dc);
                        // Recipients come only from the trade contract's Email field. Without a
                        // contract item, a contract or an email, the collection stays empty and
                        // the not-sent message below is returned without the warning flag.
                        if ((ci != null) && (ci.TradeContract != null) && !string.IsNullOrEmpty(ci.TradeContract.Email))
                        {
                            MailHelper.AddAddresses(mailCollection, ci.TradeContract.Email);
                        }

                        if (mailCollection.Count > 0)
                        {
                            var mp = new EmailParameters
                            {
                                Type = EmailType.TradeCollection,
                                ToAddressString = MailHelper.GetMailAddressCollectionAsString(mailCollection),
                                LogMailSend = true,
                                User = user,
                                MailMessage = new MailMessage
                                {
                                    Subject = TradeHelper.SubstituteCollectionFields(subject, collection, dc),
                                    Body = TradeHelper.SubstituteCollectionFields(body, collection, dc),
                                    Priority = MailPriority.Normal
                                }
                            };

                            var attachments = new List<EmailAttachment>();
                            // Tickets are attached only when the attach-ticket setting reads as
                            // true; CastAsBool is given false as its default, so a missing setting
                            // means no attachments.
                            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("TradeJobMobileCompleteEmailAttachTicket", dc), false))
                            {
                                attachments = GetTicketsAsAttachments(collectionIds, "Trade Ticket", dc, dcImage);
                            }
                            MailHelper.EmailAcknowlegment ma = null;
                            // Chooses between two SendMail overloads: with attachments, the mail
                            // settings are resolved first from the job's company code; without
                            // them, the company code itself is passed. Either way, ma.Sent decides
                            // between the success text and the warning text.
                            if (attachments.Any())
                            {
                                ma = MailHelper.SendMail(mp, MailHelper.GetEmailSettings(TradeHelper.GetCompanyCodeForJob(collection, dc), dc), attachments, dc);
                            }
                            else
                            {
                                ma = MailHelper.SendMail(mp, TradeHelper.GetCompanyCodeForJob(collection, dc), dc);
                            }
                            if (ma.Sent)
                            {
                                retval.Message = string.Format("Trade ticket complete email sent successfully to: {0}", MailHelper.GetMailAddressCollectionAsString(mailCollection));
                            }
                            else
                            {
                                retval.IsWarning = true;
                                retval.Message = string.Format("Unable to send trade ticket complete email to: {0}, {1}", MailHelper.GetMailAddressCollectionAsString(mailCollection), ma.FailedMessage);
                            }
                        }
                        else
                        {
                            retval.Message = "A trade ticket complete email was not sent because no recipients were specified.";
                        }
                    }
                    else
                    {
                        retval.IsWarning = true;
                        retval.Message = "Unable to send trade ticket complete email because the collection object is null.";
                    }
                }
                catch (Exception ex)
                {
                    retval.IsWarning = true;
                    retval.Message = string.Format("Unable to send trade ticket complete email because an error occurred: {0} ", ex.Message);
                }
            }

            return retval;
        }

        /// <summary>
        /// Emails tickets for all the given collections to an explicit address and an optional CC.
        /// Nothing is built or sent when the list is empty or the email is blank. The
        /// acknowledgment returned by SendMail is not inspected, so the caller gets no result.
        /// </summary>
        public static void EmailCollectionTicket(List<long> collectionIds, string subject, string body, string email, string cc, string title, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            if (collectionIds.Any() && !string.IsNullOrWhiteSpace(email))
            {
                var attachments = GetTicketsAsAttachments(collectionIds, title, dc, dcImage);

                // Newlines in the body become <br/> tags, so line breaks in plain text survive
                // HTML rendering. Subject and body are used as given, with none of the placeholder
                // substitution done for the completion email.
                EmailParameters mp = new EmailParameters
                {
                    Type = EmailType.TradeCollection,
                    ToAddressString = email,
                    CCAddressString = cc,
                    User = user,
                    LogMailSend = true,
                    MailMessage = new MailMessage
                    {
                        Subject = subject,
                        Body = body.Replace("\n", "<br/>"),
                        Priority = MailPriority.Normal
                    }
                };

                // Mail settings come from the company code of the first collection's job, looked
                // up via GetCollectionById.
                MailHelper.SendMail(mp, MailHelper.GetEmailSettings(TradeHelper.GetCompanyCodeForJob(CollectionHelper.GetCollectionById(collectionIds.First(), dc), dc), dc), attachments, dc);
            }
        }

        /// <summary>
        /// Two switches decide the path: whether any grouping setting is on, and whether Crystal
        /// Reports or the built-in ticket layouts render the PDFs. Grouped paths give one
        /// attachment per distinct key, the ungrouped Crystal path gives one combined attachment,
        /// and the ungrouped built-in path gives one attachment per collection.
        /// </summary>
        public static List<EmailAttachment> GetTicketsAsAttachments(List<long> collectionIds, string title, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage)
        {
            var attachments = new List<EmailAttachment>();

            bool groupingModes = false;
            IEnumerable<int?> distinctStreams = null;
            List<TradeTicketGroupedObject> groupedObjs = new List<TradeTicketGroupedObject>();
            // Any of the three settings turns grouping on. Product-plus-waste-type takes
            // precedence when it is set. The one-ticket setting has no branch of its own, so on
            // its own it groups by waste type.
            var groupOntoOneTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reporttradeticketemailgroupcollectionsontooneticket", dc), false);
            var groupByWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbywastetype", dc), false);
            var groupByProductWasteType = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportgrouptradecollectionbyproductwastetype", dc), false);
            
            if (groupOntoOneTicket || groupByWasteType || groupByProductWasteType)
            {
                groupingModes = true;

                groupedObjs = GetTicketGroupingDetails(collectionIds, groupByProductWasteType, dc);
                // Holds each WasteTypeId once, null included; the query is deferred and is only
                // enumerated by the waste-type-only loops.
                distinctStreams = groupedObjs.Select(a => a.WasteTypeId).Distinct();
            }

            if (SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("reportsusecrystallreports", dc), false))
            {
                // The company code and outlet of the first collection choose the Crystal template
                // for the whole batch, so every attachment uses that one template.
                var companyInfo = TradeHelper.GetCompanyCodeForTicket(collectionIds[0], dc);
                var template = ReportFileHelper.GetReportRPT(ReportType.TradeTicket, companyInfo.CompanyCode, companyInfo.Outlet, dc, "", "");

                if (groupingModes)
                {
                    if (groupByProductWasteType)
                    {
                        // Anonymous types compare by value, so Distinct gives one entry per
                        // (ProductId, WasteTypeId) pair; for example, rows (A,1), (A,1) and (B,1)
                        // give two groups.
                        var distinctProdWasteTypes = groupedObjs.Select(a => new { stream = new { p = a.ProductId, w = a.WasteTypeId } }).Distinct();
                        foreach (var stream in distinctProdWasteTypes)
                        {
                            // Each group is represented by the id of its first matching row, and
                            // only that single id is passed to the Crystal report call.
                            long firstId = groupedObjs.Where(a => a.ProductId == stream.stream.p && a.WasteTypeId == stream.stream.w).Select(a => a.Id).FirstOrDefault();

                            var cIds = new List<long>();
                            cIds.Add(firstId);

                            MemoryStream ms1 = PDFBase.CrystalGenericLongIdReport(cIds, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = companyInfo.CompanyId }, StoreType.ScheduleJob, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteraction", dc), "", template, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.TradeTicket, dc);

                            if (ms1 != null)
                            {
                                // The filename is based on the size of the whole batch, not the
                                // group, so whenever more than one collection was requested every
                                // grouped file uses the plural TradeTickets pattern.
                                attachments.Add(new EmailAttachment { DataStream = ms1, Filename = GetPdfFilenameWithAddress(collectionIds.Count, firstId, dc) });
                            }
                        }
                    }
                    else
                    {
                        foreach (int? stream in distinctStreams)
                        {
                            // Comparing int? values with == matches null to null, so collections
                            // without a waste type form their own group.
                            long firstId = groupedObjs.Where(a => a.WasteTypeId == stream).Select(a => a.Id).FirstOrDefault();

                            var cIds = new List<long>();
                            cIds.Add(firstId);

                            MemoryStream ms1 = PDFBase.CrystalGenericLongIdReport(cIds, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = companyInfo.CompanyId }, StoreType.ScheduleJob, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteraction", dc), "", template, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.TradeTicket, dc);

                            if (ms1 != null)
                            {
                                attachments.Add(new EmailAttachment { DataStream = ms1, Filename = GetPdfFilenameWithAddress(collectionIds.Count, firstId, dc) });
                            }
                        }
                    }
                }
                else
                {
                    // Without grouping, all ids go into one report call and become a single
                    // attachment named from the first collection's address.
                    MemoryStream ms = PDFBase.CrystalGenericLongIdReport(collectionIds, new PDFBase.CrystalReportParams { SupplierId = 0, CompanyId = companyInfo.CompanyId }, StoreType.ScheduleJob, CompanyHelper.GetCompanyInfoFromOutletCode(null, dc), SettingsHelper.LoadSetting("printinteraction", dc), "", template, false, PDFBase.FormatType.Email, CrystalHelper.CreateEmailParameters(), ReportType.TradeTicket, dc);
                    if (ms != null)
                    {
                        long firstId = 0;
                        if (collectionIds.Any())
                        {
                            firstId = collectionIds[0];
                        }

                        attachments.Add(new EmailAttachment { DataStream = ms, Filename = GetPdfFilenameWithAddress(collectionIds.Count, firstId, dc) });
                    }
                }

            }
            else
            {
                if (groupingModes)
                {
                    if (groupByProductWasteType)
                    {
                        var distinctProdWasteTypes = groupedObjs.Select(a => new { stream = new { p = a.ProductId, w = a.WasteTypeId } }).Distinct();
                        foreach (var stream in distinctProdWasteTypes)
                        {
                            long firstId = groupedObjs.Where(a => a.ProductId == stream.stream.p && a.WasteTypeId == stream.stream.w).Select(a => a.Id).FirstOrDefault();
                            
                            // Loads the full job details for each group's representative id; ids
                            // that return no details are skipped, and no attachment is made for
                            // them.
                            var details = TradeHelper.GetJobDetails(firstId, dc, dcImage);

                            if (details != null)
                            {
                                // Company info comes from each job's own outlet code, whereas the
                                // Crystal path passes a null outlet code.
                                MemoryStream ms = GetCollectionTicketPDFStream(details, firstId, title, CompanyHelper.GetCompanyInfoFromOutletCode(details.OutletCode, dc), dc, dcImage);
                                if (ms != null)
                                {
                                    // Names on this path carry the collection id, for example
                                    // TradeTicket-1042.pdf, rather than an address.
                                    attachments.Add(new EmailAttachment { DataStream = ms, Filename = string.Format("TradeTicket-{0}.pdf", firstId) });
                                }
                            }
                        }
                    }
                    else
                    {
                        foreach (int? stream in distinctStreams)
                        {

                            long firstId = groupedObjs.Where(a => a.WasteTypeId == stream).Select(a => a.Id).FirstOrDefault();

                            var details = TradeHelper.GetJobDetails(firstId, dc, dcImage);

                            if (details != null)
                            {
                                MemoryStream ms = GetCollectionTicketPDFStream(details, firstId, title, CompanyHelper.GetCompanyInfoFromOutletCode(details.OutletCode, dc), dc, dcImage);
                                if (ms != null)
                                {
                                    attachments.Add(new EmailAttachment { DataStream = ms, Filename = string.Format("TradeTicket-{0}.pdf", firstId) });
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without grouping, every collection that has details gets its own PDF
                    // attachment.
                    foreach (var collectionId in collectionIds)
                    {
                        var details = TradeHelper.GetJobDetails(collectionId, dc, dcImage);

                        if (details != null)
                        {
                            MemoryStream ms = GetCollectionTicketPDFStream(details, collectionId, title, CompanyHelper.GetCompanyInfoFromOutletCode(details.OutletCode, dc), dc, dcImage);
                            if (ms != null)
                            {
                                attachments.Add(new EmailAttachment { DataStream = ms, Filename = string.Format("TradeTicket-{0}.pdf", collectionId) });
                            }
                        }
                    }
                }
            }

            return attachments;
        }

        /// <summary>
        /// Fills the filename placeholder with the collection's address name, spaces replaced by
        /// underscores. For example, count 1 with address name "High St" gives
        /// TradeTicket_High_St.pdf, and count 3 gives TradeTickets_High_St.pdf. A missing
        /// collection, address or name leaves the placeholder empty, giving TradeTicket_.pdf.
        /// </summary>
        private static string GetPdfFilenameWithAddress(long count, long collectionId, ZalroniaDataContext dc)
        {
            string multipleTicketFilename = "TradeTickets_{0}.pdf";
            string address = "";
            var coll = dc.Collections.FirstOrDefault(x => x.Id == collectionId);

            if (coll != null)
                if (coll.Address != null)
                    if (!string.IsNullOrEmpty(coll.Address.Name)) address = coll.Address.Name.Replace(' ', '_');

            string filename = "TradeTicket_{0}.pdf";

            if (count > 1)
            {
                filename = multipleTicketFilename;                
            }

            filename = String.Format(filename, address);

            return filename;
        }

        /// <summary>
        /// Loads grouping rows in batches of 2000 ids, which keeps the Contains list in each query
        /// bounded. Rows follow the order the query returns, not the order of collectionIds, and
        /// ids with no matching collection produce no row.
        /// </summary>
        public static List<TradeTicketGroupedObject> GetTicketGroupingDetails(List<long> collectionIds, bool groupByProductWasteType, ZalroniaDataContext dc)
        {
            var retval = new List<TradeTicketGroupedObject>();
            int counter = 0;

            // counter goes 0, 2000, 4000 and so on; with 4500 ids the batches cover positions
            // 0–1999, 2000–3999 and 4000–4499, and the loop ends once counter passes the count.
            while (counter <= collectionIds.Count)
            {
                var subSetIds = collectionIds.Skip(counter).Take(2000).ToList();
                var collections = dc.Collections.Where(a => subSetIds.Contains(a.Id));

                foreach (var coll in collections)
                {
                    var tg = new TradeTicketGroupedObject
                    {
                        Id = coll.Id,
                        ProductId = groupByProductWasteType ? coll.ProductId : 0,
                        WasteTypeId = coll.WasteTypeId,
                        AccountId = coll.AccountId
                    };


                    // Runs a separate query for each collection; FirstOrDefault yields 0 when no
                    // non-deleted RecordGross or RecordNet transaction exists, which leaves
                    // TransactionId at its default.
                    long transId = dc.Transactions.Where(a => a.Deleted == false && (a.EventTypeId == (int)EventType.RecordGross || a.EventTypeId == (int)EventType.RecordNet) && a.CollectionId == coll.Id).Select(a => a.Id).FirstOrDefault();
                    if (transId != 0)
                    {
                        tg.TransactionId = transId;
                    }
                    retval.Add(tg);
                }
                counter += 2000;
            }

            return retval;
        }
    }
}
