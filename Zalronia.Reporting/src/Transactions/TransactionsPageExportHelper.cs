/*
 * Turns the result of a transaction search into export output: a CSV built with CsvBuilder, or a
 * PDF stream from PDFTransactionsReport. Both methods first run
 * TransactionsPageHelper.GetTransactionsQuery with the same search parameters and data context, so
 * the filters that decide which rows appear live there. The CSV path writes one header record of
 * localised column names, then one record per transaction. Optional columns are appended in the
 * same order to the header and to every row so that positions stay aligned. The PDF path projects
 * rows into TransactionReportSlimOut, builds a summary of filters and totals, and passes both to
 * the report generator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using FenbeNia.Models.Transactions;
using Zalronia.Core;
using FenbeNia;
using FenbeNia.Transactions;
using static FenbeNia.Transactions.TransactionReportHelper;
using System.Data;
using Zalronia.DataBase;


namespace Zalronia.Reporting.Transactions
{
    public class TransactionsPageExportHelper
    {
        /// <summary>
        /// Format "B" selects the shorter layout, and any other value, including null, falls to the
        /// default case and gives the full layout. Column titles come from
        /// globalResources.GetString, so a missing resource name yields a null title rather than an
        /// error.
        /// </summary>
        public static CsvBuilder GetCSVExport(TransactionsSearchParams param, String format, Boolean showWeighbridgeBatchTicketNo, bool showTipTicketNo, System.Resources.ResourceManager globalResources, ZalroniaDataContext dc)
        {
            var csv = new CsvBuilder();
            var transactions = TransactionsPageHelper.GetTransactionsQuery(param, dc);
            // ToList runs the query once, so both layouts iterate the same in-memory list, and the
            // final OrderByDescending on Id sets the output row order.
            var list = transactions.OrderBy(x => x.TicketNo).OrderByDescending(x => x.Id).ToList();
            switch (format)
            {
                case "B":
                    // Each title lines up by position with the row built below. The 26 columns
                    // include Outlet twice, matched by OutletCode appearing twice in each row. "CH
                    // Total Price" is fixed text filled by CHBuyPrice.
                    var header = new List<string>() {
                        globalResources.GetString("Id"), 
                        globalResources.GetString("TicketNo"), 
                        globalResources.GetString("AccountCode"), 
                        globalResources.GetString("AddressName"),
                        globalResources.GetString("Line1"), 
                        globalResources.GetString("Postcode"), 
                        globalResources.GetString("Date"),
                        globalResources.GetString("Type"), 
                        globalResources.GetString("ItemType"),
                        globalResources.GetString("OnHold"), 
                        globalResources.GetString("InvoiceId"), 
                        globalResources.GetString("Product"),
                        globalResources.GetString("Zone"),
                        globalResources.GetString("Unit"), 
                        globalResources.GetString("WasteType"), 
                        globalResources.GetString("Outlet"), 
                        globalResources.GetString("Qty"), 
                        globalResources.GetString("NetWeight"), 
                        globalResources.GetString("UnitPrice"), 
                        globalResources.GetString("HaulSell"), 
                        globalResources.GetString("TotalPrice"), 
                        "CH Total Price", 
                        globalResources.GetString("CanInvoice"), 
                        globalResources.GetString("Vehicle"), 
                        globalResources.GetString("Driver"),
                        globalResources.GetString("Outlet") 

                    };

                    // Optional titles are added here in the same order, batch ticket before tip
                    // ticket, as the row values at the end of each record; swapping either side
                    // would shift every later column.
                    if (showWeighbridgeBatchTicketNo)
                    {
                        header.Add(globalResources.GetString("BatchTicketNo"));
                    }
                    if (showTipTicketNo)
                    {
                        header.Add(globalResources.GetString("TipTicket"));
                    }

                    // The header record must go in before any row, because CsvBuilder records are
                    // written in the order they are appended.
                    csv.AppendRecord(header.ToArray());
                     
                    foreach(var x in list)
                    {
                        // CollectionAddress1 has double quotes stripped and becomes an empty
                        // string when null, while the other text fields pass through unchanged.
                        // Type ids are cast to their enums and printed by name. OnHold reads as
                        // !CreateInvoice && TBC, so TBC true with CreateInvoice false gives "Yes",
                        // and every other combination gives an empty cell.
                        var line = new string[] {
                            Convert.ToString(x.Id), 
                            x.TicketNo,
                            x.AccountCode, 
                            x.CollectionAddressName, 
                            x.CollectionAddress1 != null ? x.CollectionAddress1.Replace("\"", ""):"",
                            x.CollectionPostcode, 
                            Convert.ToString(x.EventTimestamp), 
                            (x.EventTypeId == null ? "" : Convert.ToString((Zalronia.Core.Transaction.EventType)x.EventTypeId)),
                            (x.EventItemTypeId == null ? "" : Convert.ToString((Zalronia.Core.Transaction.ItemType)x.EventItemTypeId)),
                            (!(x.CreateInvoice || !x.TBC) ? "Yes":""), 
                            Convert.ToString(x.DocumentId),
                            x.ProductDescription,
                            x.ZoneCode,
                            x.UnitOfSaleCode, 
                            x.WasteType, 
                            x.OutletCode,
                            Convert.ToString(x.Quantity),
                            Convert.ToString(x.Netweight), 
                            Convert.ToString(x.UnitPrice),
                            Convert.ToString(x.HaulSellUnitPrice),  
                            Convert.ToString(x.TotalPrice),
                            Convert.ToString(x.CHBuyPrice), 
                            x.CreateInvoice ? "Yes":"No",
                            x.VehicleReg, 
                            x.VehicleDriver,
                            x.OutletCode
                        }.ToList();

                        // These appends mirror the header's optional titles, so a row has exactly
                        // as many cells as the header whatever the two flags are.
                        if(showWeighbridgeBatchTicketNo)
                        {
                            line.Add(x.WeighbridgeBatchTicketNo);
                        }
                        if (showTipTicketNo)
                        {
                            line.Add(x.TippTicketNo);
                        }

                        csv.AppendRecord(line.ToArray());
                    }
                    break;
                default:
                    // The full layout has 38 fixed titles, each matched by position to a value in
                    // the row list below. For example, UnitPriceBuy pairs with CHUnitPrice and
                    // TotalPriceBuy with CHBuyPrice.
                    var csvHeader = new List<string>() {
                    globalResources.GetString("Id"),    
                    globalResources.GetString("TicketNo"),
                    globalResources.GetString("AccountCode"),
                    globalResources.GetString("AddressName"),
                    globalResources.GetString("Line1"),
                    globalResources.GetString("Postcode"),
                    globalResources.GetString("Date"),
                    globalResources.GetString("Type"),
                    globalResources.GetString("ItemType"),
                    globalResources.GetString("OnHold"),
                    globalResources.GetString("InvoiceId"),
                    globalResources.GetString("ProductCode"),
                    globalResources.GetString("ProductDescription"),
                    globalResources.GetString("Zone"),
                    globalResources.GetString("Unit"),
                    globalResources.GetString("WasteType"),
                    globalResources.GetString("Outlet"),
                    globalResources.GetString("Qty"),
                    globalResources.GetString("TareWeight"),
                    globalResources.GetString("GrossWeight"),
                    globalResources.GetString("NetWeight"),
                    globalResources.GetString("UnitPrice"),
                    globalResources.GetString("UnitPriceBuy"),
                    globalResources.GetString("HaulSell"),
                    globalResources.GetString("HaulSellTotal"),
                    globalResources.GetString("TotalPrice"),
                    globalResources.GetString("TotalPriceBuy"),
                    globalResources.GetString("VatCode"),
                    globalResources.GetString("VatRate"),
                    globalResources.GetString("CanInvoice"),
                    globalResources.GetString("Vehicle"),
                    globalResources.GetString("Driver"),
                    globalResources.GetString("CustomerOrderNo"),
                    globalResources.GetString("ItemCustomerOrderNo"),
                    globalResources.GetString("PermitRequired"),
                    globalResources.GetString("EwcCode"),
                    globalResources.GetString("BuySell"),
                    globalResources.GetString("TotalProdPrice")
                };

                    if (showWeighbridgeBatchTicketNo)
                    {
                        csvHeader.Add(globalResources.GetString("BatchTicketNo"));
                    }
                    if (showTipTicketNo)
                    {
                        csvHeader.Add(globalResources.GetString("TipTicket"));
                    }


                    // The setting's text becomes the title of an extra column, so its value is
                    // shown to users verbatim. It is read once, before the loop, and the same
                    // value decides whether each row gets the matching cell.
                    var orderRef = SettingsHelper.LoadSetting("SkipOrderExtraRef1Name", dc);
                    // When the setting is null or empty, neither the header nor any row gets the
                    // extra column, which keeps counts equal.
                    if (!string.IsNullOrEmpty(orderRef))
                    {
                        csvHeader.Add(orderRef);
                    }

                    csv.AppendRecord(csvHeader.ToArray());

                    foreach (var x in list)
                    {
                        // DocumentId is tested explicitly and becomes an empty string when null.
                        // BuySell takes SurchargeBuyOrSell when it has a value. Otherwise it takes
                        // ProductPriceBuyOrSell when its text form is not empty, and 'S' when it
                        // is. For example, a null surcharge with product 'B' gives "B", and a null
                        // surcharge with an empty product value gives "S".
                        var line = new List<string>() {
                            Convert.ToString(x.Id),    
                            x.TicketNo,
                            x.AccountCode,
                            x.CollectionAddressName,
                            (x.CollectionAddress1 != null ? x.CollectionAddress1.Replace("\"", "") : ""),
                            x.CollectionPostcode,
                            Convert.ToString(x.EventTimestamp),
                            (x.EventTypeId == null  ? "" :  Convert.ToString((Zalronia.Core.Transaction.EventType)x.EventTypeId)),
                            (x.EventItemTypeId == null ? "" :  Convert.ToString((Zalronia.Core.Transaction.ItemType)x.EventItemTypeId)),
                            (!(x.CreateInvoice || !x.TBC) ? "Yes":""), 
                            (x.DocumentId == null ? "" :  x.DocumentId.ToString()),
                            x.ProductCode,
                            x.ProductDescription,
                            x.ZoneCode,
                            x.UnitOfSaleCode,
                            x.WasteType,
                            x.OutletCode,
                            Convert.ToString(x.Quantity),
                            Convert.ToString(x.Tareweight),
                            Convert.ToString(x.Grossweight),
                            Convert.ToString(x.Netweight),
                            Convert.ToString(x.UnitPrice),
                            Convert.ToString(x.CHUnitPrice),
                            Convert.ToString(x.HaulSellUnitPrice),
                            Convert.ToString(x.HaulSellPrice),
                            Convert.ToString(x.TotalPrice),
                            Convert.ToString(x.CHBuyPrice),
                            x.VatCode,
                            Convert.ToString(x.VatRate),
                            x.CreateInvoice ? "Yes":"No",
                            x.VehicleReg,
                            x.VehicleDriver,
                            x.TransCustomerOrderNo,
                            x.TransItemCustomerOrderNo,
                            Convert.ToString(x.PermitRequired),
                            x.EWCCode,
                            Convert.ToString(x.SurchargeBuyOrSell ?? (x.ProductPriceBuyOrSell.ToString() != "" ? x.ProductPriceBuyOrSell : 'S')),
                            Convert.ToString(x.TotalProductPrice)
                        };

                        // The order here, batch ticket, tip ticket, then ExtraRef1, must match the
                        // header's order of optional titles.
                        if (showWeighbridgeBatchTicketNo)
                        {
                            line.Add(x.WeighbridgeBatchTicketNo);
                        }
                        if (showTipTicketNo)
                        {
                            line.Add(x.TippTicketNo);
                        }
                        if (!string.IsNullOrEmpty(orderRef))
                        {
                            line.Add(x.ExtraRef1);
                        }
                        csv.AppendRecord(line.ToArray());
                        
                    }
                    break;
            }
            return csv;
        }

        /// <summary>
        /// closeStream is handed to the PDFTransactionsReport constructor and format to
        /// GeneratePDF, and the returned stream goes straight back to the caller.
        /// </summary>
        public static System.IO.MemoryStream GetPDFExport(
            TransactionsSearchParams param, 
            String format, 
            bool closeStream, 
            ZalroniaDataContext dc)
        {
            var transactions = TransactionsPageHelper.GetTransactionsQuery(param, dc);
            // The projection keeps only the fields the PDF report uses, and Round is always set to
            // an empty string.
            var list =
                transactions
                .Select(t => new TransactionReportSlimOut()
                {
                    TicketNo = t.TicketNo,
                    AccountId = t.AccountId,
                    AccountCode = t.AccountCode,
                    AccountName = t.AccountName,
                    AddressId = t.AddressId,
                    ProductId = t.ProductId,
                    AddressNo = t.CollectionAddressNo,
                    Address = t.CollectionAddressName,
                    Address1 = t.CollectionAddress1,
                    Address2 = t.CollectionAddress2,
                    Address3 = t.CollectionAddress3,
                    Round = "",
                    Vehicle = t.VehicleReg,
                    Contents = t.WasteType,
                    Total = t.TotalPrice,
                    PPU = t.UnitPrice,
                    Weight = t.Netweight,
                    Product = t.ProductDescription,
                    Qty = t.Quantity,
                    Date = t.EventTimestamp,
                    Unit = t.UnitOfSaleCode
                })
                .ToList();


            // Filter entries are added only for filters that were supplied. Each key is added at
            // most once, so Dictionary.Add never meets a duplicate here.
            Dictionary<string, string> dict = new Dictionary<string, string>();
            if (param.FromDate != null)
            {
                dict.Add("From Date", param.FromDate.ToShortDateString());
            }
            if (param.ToDate != null)
            {
                dict.Add("To Date", param.ToDate.ToShortDateString());
            }
            if (!String.IsNullOrWhiteSpace(param.AccountNo))
            {
                dict.Add("Account No", param.AccountNo);
            }
            if (!String.IsNullOrWhiteSpace(param.AddressNo))
            {
                dict.Add("Address No", param.AddressNo);
            }
            // Transaction Count counts distinct ticket numbers, while Transaction Item Count
            // counts rows. For example, rows with tickets A, A and B give 2 transactions and 3
            // items.
            dict.Add("Transaction Count", list.Select(a => a.TicketNo).Distinct().Count().ToString());
            dict.Add("Transaction Item Count", list.Count().ToString());
            dict.Add("Nett Total", list.Sum(a => a.Total).ToString());
            // Totals and averages are taken over the projected rows and turned to text with
            // ToString. For example, weights of 100 and 200 give Avg Weight 150 and Total Weight
            // 300.
            dict.Add("Avg Weight", list.Average(a => a.Weight).ToString());
            dict.Add("Total Weight", list.Sum(a => a.Weight).ToString());

            // The report is given "Transactions" as its title, the projected rows, the summary
            // dictionary and the requested format.
            PDFTransactionsReport report = new PDFTransactionsReport(10, 15, 10, 30, closeStream);
            return report.GeneratePDF("Transactions", list, dict, format);
        }

    }
}
