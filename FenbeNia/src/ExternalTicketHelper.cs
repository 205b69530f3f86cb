/*
 * Stores and reads external ticket rows, each holding their ticket number, invoice number, notes
 * and a paid flag, tied to a transaction or to one of its items. It also defines the row shapes
 * and search parameters used around them. Reads skip rows flagged Deleted. Saving and deleting
 * both locate the row by id together with transaction item id, queue any insert or change on the
 * passed data context and submit it at once. Both report through ExternalTicketStatus, which
 * echoes the caller's row indexes so a reply can be matched to the row that sent it, and which
 * carries the exception message instead of throwing.
 */
using Zalronia.DataBase;
using System.Linq;
using System;
using System.Collections.Generic;

namespace FenbeNia
{
    public static class ExternalTicketHelper
    {
        /// <summary>
        /// Row shape returned by ListJobsTicketsForTransaction; that projection never sets
        /// TransactionId, so it stays 0.
        /// </summary>
        public class ExTicketItems
        {
            public long Id { get; set; }
            public long TransactionId { get; set; }
            public string InvoiceNo { get; set; }
            public string TheirTicketNo { get; set; }
            public string Notes { get; set; }
            public bool Paid { get; set; }
        }

        /// <summary>
        /// Prefers tickets tied to the given item, and only when there are none does it fall back
        /// to tickets on the same transaction whose item id is null, so the two sets are never
        /// merged. An empty list results when neither query matches.
        /// </summary>
        public static List<ExTicketItems> ListJobsTicketsForTransaction(long TransactionId, long transactionItemId, ZalroniaDataContext dc)
        {
            var items = dc.ExternalTickets.Where(e => e.Deleted == false && e.TransactionId == TransactionId && e.TransactionItemId == transactionItemId).Select(e => new ExTicketItems()
            {
                Id = e.Id,
                TheirTicketNo = e.TheirTicketNo,
                InvoiceNo = e.InvoiceNo,
                Notes = e.Notes,
                Paid = e.Paid
            }).ToList();

            if (items.Count() == 0)
            {
                items = dc.ExternalTickets.Where(e => e.Deleted == false && e.TransactionId == TransactionId && e.TransactionItemId == null).Select(e => new ExTicketItems()
                {
                    Id = e.Id,
                    TheirTicketNo = e.TheirTicketNo,
                    InvoiceNo = e.InvoiceNo,
                    Notes = e.Notes,
                    Paid = e.Paid
                }).ToList();
            }

            return items;
        }

        public class ExtTickets
        {
            public long Id { get; set; }
            public long TransactionId { get; set; }
            public long TransactionItemId { get; set; }
            public string SupplierCode { get; set; }
            public DateTime? Date { get; set; }
            /// <summary>
            /// Empty when Date is null; otherwise formatted with the current culture's short date
            /// pattern.
            /// </summary>
            public string ShortDate
            {
                get
                {
                    return Date.HasValue ? Date.Value.ToShortDateString() : "";
                }
            }
            public string TicketNo { get; set; }
            public string TheirTicketNo { get; set; }
            public string InvoiceNo { get; set; }
            public string Notes { get; set; }
            public bool Paid { get; set; }
            public decimal? Qty { get; set; }
            public string Outlet { get; set; }
            public int? AddressId { get; set; }
            public long TransItemId { get; set; }
            public string Product { get; set; }
            public string EWC { get; set; }
            public string EWCDescription { get; set; }

            public string Unit { get; set; }
            public string UnitBuyPrice { get; set; }
            public string TotalBuyPrice { get; set; }
            public string SiteAddressNo { get; set; }
            /// <summary>
            /// Joins name, first collection line and postcode, skipping null or empty parts and
            /// putting ", " only between parts present. For example, name "N", an empty collection
            /// line and postcode "P" give "N, P", and all three empty give "".
            /// </summary>
            public string SiteAddress
            {
                get
                {
                    string result = "";

                    if (!string.IsNullOrEmpty(SiteAddressName))
                        result = SiteAddressName;

                    if (!string.IsNullOrEmpty(SiteAddressCollection1))
                    {
                        if (!string.IsNullOrEmpty(result))
                            result += ", ";
                        result += SiteAddressCollection1;
                    }

                    if (!string.IsNullOrEmpty(SiteAddressPostcode))
                    {
                        if (!string.IsNullOrEmpty(result))
                            result += ", ";
                        result += SiteAddressPostcode;
                    }

                    return result;
                }
            }

            public string SiteAddressName { get; set; }
            public string SiteAddressCollection1 { get; set; }
            public string SiteAddressPostcode { get; set; }
            public string TheirOrigTicketNo { get; set; }

        }

        /// <summary>
        /// Reply for create, update and delete calls. RowIndex and ItemRowIndex are copied from the
        /// request, ItemId and NewItemRowIndex are filled only after a successful save, and Error
        /// holds the exception message when the operation failed.
        /// </summary>
        public class ExternalTicketStatus
        {
            public string RowIndex { get; set; }
            public string ItemRowIndex { get; set; }
            public int ItemId { get; set; }
            public string NewItemRowIndex { get; set; }
            public string Error { get; set; }
        }

        public static ExternalTicketStatus CreateUpdateExternalTicket(
             long transactionId
            , long transactionItemId
            , long? externalTicketId
            , string theirTicketNo
            , string theirInvoiceNo
            , string notes
            , bool paid
            , string user
            , string rowIndex
            , string itemRowIndex
            , ZalroniaDataContext dc
            )
        {
            var result = new ExternalTicketStatus();
            result.RowIndex = rowIndex;
            result.ItemRowIndex = itemRowIndex;

            try
            {
                // A ticket is reused only if it is not deleted and belongs to the given item. A
                // null externalTicketId, an id on another item or a deleted ticket all lead to a
                // new row under the given transaction and item.
                var exTicket = dc.ExternalTickets.Where(t => t.Deleted == false && t.Id == externalTicketId && t.TransactionItemId == transactionItemId).FirstOrDefault();
                if (exTicket == null)
                {
                    exTicket = new ExternalTicket()
                    {
                        TransactionId = transactionId,
                        TransactionItemId = transactionItemId,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };

                    dc.ExternalTickets.InsertOnSubmit(exTicket);
                }

                // These fields are overwritten on new and existing rows alike, so a null argument
                // stores null.
                exTicket.TheirTicketNo = theirTicketNo;
                exTicket.InvoiceNo = theirInvoiceNo;
                exTicket.Notes = notes;
                exTicket.Paid = paid;

                exTicket.LastModified = DateTime.Now;
                exTicket.LastModifiedBy = user;

                // The insert or update is committed in this single call, and the Id read next is
                // the one the data context holds after the submit.
                dc.SubmitChanges();
                result.ItemId = exTicket.Id;

                // Counts every non-deleted ticket on the whole transaction, across all its items,
                // and pads to at least two digits: 3 becomes "03", 120 stays "120".
                result.NewItemRowIndex = string.Format("{0:00}", dc.ExternalTickets.Where(a => a.TransactionId == (long)transactionId && a.Deleted == false).Count());

                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including one from SubmitChanges, is reported through Error rather
                // than rethrown, so callers must check Error.
                result.Error = ex.Message;
                return result;
            }
        }

        public static ExternalTicketStatus DeleteExternalTicket(
            long transactionId
          , long transactionItemId
          , long? externalTicketId
          , string user
          , string itemRowIndex
          , ZalroniaDataContext dc
          )
        {
            var result = new ExternalTicketStatus();
            // Only ItemRowIndex is echoed here; RowIndex stays null.
            result.ItemRowIndex = itemRowIndex;

            try
            {
                var exTicket = dc.ExternalTickets.Where(t => t.Deleted == false && t.Id == externalTicketId && t.TransactionItemId == transactionItemId).FirstOrDefault();
                // When no live ticket matches, a new row is still inserted for the transaction and
                // item, and it is then flagged deleted below like a found one.
                if (exTicket == null)
                {
                    exTicket = new ExternalTicket()
                    {
                        TransactionId = transactionId,
                        TransactionItemId = transactionItemId,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };

                    dc.ExternalTickets.InsertOnSubmit(exTicket);
                }


                // Deletion is a soft delete: the row stays, flagged Deleted with its text fields
                // emptied, while Paid keeps its value.
                exTicket.Deleted = true;
                exTicket.TheirTicketNo = "";
                exTicket.InvoiceNo = "";
                exTicket.Notes = "";

                exTicket.LastModified = DateTime.Now;
                exTicket.LastModifiedBy = user;

                dc.SubmitChanges();

                return result;
            }
            catch (Exception ex)
            {
                result.Error = ex.Message;
                return result;
            }
        }

        public class SearchParametersV3
        {
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string SupplierCode { get; set; }
            public string ActivityCode { get; set; }
            public string AddressNo { get; set; }
            public string TicketNo { get; set; }
            public string TheirTicketNo { get; set; }
            public bool IncludePaid { get; set; }
            public long? MaterialJobId { get; set; }
            public long? SkipJobId { get; set; }
            public int? SupplierId { get; set; }
            public long? TransactionItemId { get; set; }
        }

        public class ExtTicket3
        {
            public long? ExternalTicketId { get; set; }
            public long TransactionId { get; set; }
            public long TransactionItemId { get; set; }

            public string Date { get; set; }

            /// <summary>
            /// Parses Date with Convert.ToDateTime under the current culture and always writes a
            /// two-digit day, two-digit month and four-digit year separated by slashes. A null or
            /// empty Date gives "", and a string that does not parse throws a FormatException.
            /// </summary>
            public string DateStr
            {
                get
                {
                    if (!String.IsNullOrEmpty(Date))
                        return string.Format("{0:dd/MM/yyyy}", Convert.ToDateTime(Date));
                    else
                        return "";
                }
            }

            public string TicketNo { get; set; }
            public string TheirTicketNo { get; set; }
            public string TheirInvoiceNo { get; set; }
            public string Vehicle { get; set; }
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public decimal Quantity { get; set; }
            public decimal CHUnitPrice { get; set; }
            public decimal CHBuyPrice { get; set; }
            public string OutletCode { get; set; }
            public decimal NetWeight { get; set; }
            public string ZoneCode { get; set; }
            public bool? Paid { get; set; }
            public bool IsChanged { get; set; }
        }

        public class SearchParametersV4 : SearchParametersV3
        {
            public string WasteType { get; set; }
            public string Product { get; set; }
        }

        public class ExtTicket4 : ExtTicket3
        {
            public string WasteType { get; set; }
            public string AddressName { get; set; }
            public string AddressLine1 { get; set; }
            public string AddressPostcode { get; set; }
        }

        /// <summary>
        /// Inherits every ExtTicket4 field and adds only a nullable TotalQuantity.
        /// </summary>
        public class Totals : ExtTicket4
        {
            public decimal? TotalQuantity { get; set; }
        }

        public class TransCompareJoin
        {
            public long TransactionId { get; set; }
            public long? TransactionItemId { get; set; }
        }
    }
}
