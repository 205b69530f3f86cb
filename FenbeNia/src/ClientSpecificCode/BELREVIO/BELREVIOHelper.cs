/*
 * Builds a CSV export of consolidated monthly invoices for two fixed accounts, one row per
 * transaction, and records how far it got. A saved setting holds the highest invoice TrackerId
 * already exported. Only invoices above that id and dated up to the given date are read, and after
 * writing, the setting is moved to the last invoice written. Each transaction's row takes its
 * quantity and amounts from one of three pricing branches chosen by unit of sale, and shared
 * helpers turn dates and money into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenbeNia.Finance.Posting;
using FenbeNia.Invoice;
using Zalronia.DataBase;
using LanbeZo;
using Common = FenbeNia;

namespace FenbeNia.ClientSpecificCode.BELREVIO
{
    public class BELREVIOHelper
    {
        /// <summary>
        /// postUpTo is parsed with Convert.ToDateTime under the current culture and throws
        /// FormatException on text it cannot read. The position is saved through dc before
        /// returning, so a second call skips the invoices written by the first.
        /// </summary>
        public static CsvBuilder GenerateInvoicePostingOutput(string postUpTo, ZalroniaDataContext dc)
        {
            DateTime uptoDate = Convert.ToDateTime(postUpTo);
            int _uptoId = 0;
            string currentUptoId = SettingsHelper.LoadSetting("LCCCardSystemUpto", dc);
            // With no saved position the start id stays 0, so every invoice with a positive
            // TrackerId qualifies.
            if (!string.IsNullOrEmpty(currentUptoId))
            {
                _uptoId = Convert.ToInt32(currentUptoId);
            }

            CsvBuilder result = new CsvBuilder();
            // There are 23 header columns, and every AppendRecord below passes its values in this
            // same order, so a column added here needs a value added in all three branches.
            result.AppendRecord("Invoice No", "Inv. Date", "Type", "Ac.No.", "Account Name", "Addr.Ref.", "Address Name",
                "Trans. Date", "Ticket No.", "Outlet", "Product", "Quantity", "Unit", "Nett", "VAT Code", "Nom Analysis",
                "Net Weight", "Gross Weight", "Tare Weight", "Time", "Veh Reg", "Prod Price", "Address Cost Centre");

            // Only invoices on these two account numbers are exported.
            int? lccId = AccountHelper.GetAccountIdFromAccountNo("LCCTRADE", dc, false);
            int? leedsId = AccountHelper.GetAccountIdFromAccountNo("LEEDSMU", dc, false);

            // Sorting by ascending TrackerId writes invoices in export order. The query is
            // deferred, so the position saved below is taken from the last invoice written rather
            // than from a second query.
            var invoices = dc.Invoices.Where(a => a.InvoiceFrequencyId == (int)Zalronia.Core.Invoice.FrequencyType.Monthly && a.GroupingCategory == "Consolidated Monthly" && (a.AccountId == lccId || a.AccountId == leedsId) && a.RunType.ToString() == "C" && a.InvoiceDate <= uptoDate && a.TrackerId > _uptoId && a.Deleted == false).OrderBy(a => a.TrackerId);

            Zalronia.DataBase.Invoice lastWritten = null;
            foreach (Zalronia.DataBase.Invoice inv in invoices)
            {
                // Kept so that the saved position after the loop is this invoice's TrackerId.
                lastWritten = inv;
                List<Common.Invoice.InvoiceHelper.InvoiceItemsReturn> invoiceItemsReturn = Common.Invoice.InvoiceHelper.GetBELREVIOCreditNoteArrearsBasedOnTransactions(inv.Id, dc);

                foreach (var transaction in invoiceItemsReturn)
                {
                    foreach (var tran in transaction.Transactions)
                    {
                        // The nominal code is looked up per transaction from its product, outlet
                        // and account, with null passed as the fourth argument.
                        string nominalCode = PostingHelper.GetInvoiceAnalysisCode(tran.ProductId, tran.OutletId, tran.AccountId, null, dc).NominalCode;

                        // Transactions with these three unit-of-sale codes are written with
                        // quantity 1 and with TotalPriceRaw as both Nett and Prod Price, ignoring
                        // Quantity and Net.
                        if (tran.UnitOfSaleCode == "RENTM" || tran.UnitOfSaleCode == "RENTW" || tran.UnitOfSaleCode == "RENTD")
                        {
                            // Account number and name are read through inv.Account only when
                            // AccountId is set. Commas are stripped from the account name and
                            // address so they add no separators to the row.
                            result.AppendRecord(inv.DocumentId, FormatDate(inv.InvoiceDate), "C", inv.AccountId != null ? inv.Account.AccountNo : "",
                                (inv.AccountId != null ? inv.Account.Name : "").Replace(",", ""), tran.AddressExtRef, tran.Address.Replace(",", ""), FormatDate(tran.EventTimestamp),
                                tran.Id, "ATW", tran.ProductDescription, 1, tran.UnitOfSaleDesc,
                                FormatCurrency(tran.TotalPriceRaw), tran.Vat, nominalCode, tran.NetWeight, tran.GrossWeight, tran.TareWeight, tran.EventTimestamp != null ? tran.EventTimestamp.Value.ToString("HH:mm") : "",
                                tran.Vehicle, FormatCurrency(tran.TotalPriceRaw), tran.ExternalReference4);
                        }
                        // Check if unit of sale is weight surcharge then quantity * rate
                        else if (tran.UnitOfSaleDesc == "Weight Surcharge")
                        {
                            // Fixed at 1, so Nett equals TotalPriceRaw, giving the same figures as
                            // the rental branch.
                            int quantity = 1;

                            result.AppendRecord(inv.DocumentId, FormatDate(inv.InvoiceDate), "C", inv.AccountId != null ? inv.Account.AccountNo : "",
                                (inv.AccountId != null ? inv.Account.Name : "").Replace(",", ""), tran.AddressExtRef, tran.Address.Replace(",", ""),
                                FormatDate(tran.EventTimestamp), tran.Id, "ATW", tran.ProductDescription, quantity, tran.UnitOfSaleDesc,
                                FormatCurrency(quantity * tran.TotalPriceRaw), tran.Vat, nominalCode, tran.NetWeight, tran.GrossWeight, tran.TareWeight, tran.EventTimestamp != null ? tran.EventTimestamp.Value.ToString("HH:mm") : "",
                                tran.Vehicle, FormatCurrency(tran.TotalPriceRaw), tran.ExternalReference4);
                        }
                        else
                        {
                            // For other units, Nett is Quantity times Net with a null quantity
                            // counted as 0, and Prod Price is the unit Net. For example, Quantity
                            // 3 and Net 12.50 give a Nett of 37.50.
                            result.AppendRecord(inv.DocumentId, FormatDate(inv.InvoiceDate), "C", inv.AccountId != null ? inv.Account.AccountNo : "",
                                (inv.AccountId != null ? inv.Account.Name : "").Replace(",", ""), tran.AddressExtRef, tran.Address.Replace(",", ""),
                                FormatDate(tran.EventTimestamp), tran.Id, "ATW", tran.ProductDescription, tran.Quantity, tran.UnitOfSaleDesc,
                                FormatCurrency((tran.Quantity ?? 0) * tran.Net), tran.Vat, nominalCode, tran.NetWeight, tran.GrossWeight, tran.TareWeight, tran.EventTimestamp != null ? tran.EventTimestamp.Value.ToString("HH:mm") : "",
                                tran.Vehicle, FormatCurrency(tran.Net), tran.ExternalReference4);
                        }
                    }
                }
            }

            // When nothing qualified, the saved position is left as it was.
            if (lastWritten != null)
            {
                var lastTrackerId = lastWritten.TrackerId;
                // The position moves forward as soon as the rows are built, before the caller has
                // used the CSV.
                SettingsHelper.SaveSetting("LCCCardSystemUpto", lastTrackerId.ToString(), dc);
            }

            return result;
        }

        private static String FormatString(Object val)
        {
            return Convert.ToString(val).Trim().Replace(",", "");
        }

        /// <summary>
        /// Gives the day padded to two digits, the month unpadded and a four-digit year, joined by
        /// hyphens. Null gives an empty field.
        /// </summary>
        private static String FormatDate(DateTime? date)
        {
            if (date != null)
            {
                return ((DateTime)date).ToString("dd-M-yyyy");
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Formats as currency under the current culture and drops the pound sign, keeping the
        /// group separator. For example, 1234.5 under en-GB gives 1,234.50. Null gives "0".
        /// </summary>
        private static String FormatCurrency(decimal? value)
        {
            if (value != null)
            {
                return String.Format("{0:C}", value).Replace("£", "");
            }
            else
            {
                return "0";
            }
        }

    }
}
