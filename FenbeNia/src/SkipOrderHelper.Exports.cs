/*
 * Builds the text of two spreadsheet exports, each as CSV or TSV: a list of skip orders on site,
 * and a skip transaction report. Each method picks a fixed header array, writes it as the first
 * record, then appends one record per input row whose values must stay in the same order as the
 * header. The on-site export reads the client code from settings and switches both its header and
 * its row layout on it. For one client code it also runs three lookups against the data context
 * for every row. The CSV and TSV branches repeat the same row layouts, so a column change has to
 * be made in all matching places.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Zalronia.DataBase;
using System.Drawing.Imaging;
using Zalronia.Core;
using Zalronia.Core.Transaction;
using System.Web;
using LanbeZo;
using EventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia
{
    public partial class SkipOrderHelper
    {

		/// <summary>
		/// Returns the whole export as one string: the header from the client-code switch, then one
		/// record per SkipOrderProduct in the order given; an empty list gives just the header
		/// line.
		/// </summary>
		public static string GetSkipsOnSiteV2_ForCommaSeparatedExport(FileOutputType type, List<SkipOrderProduct> data, ZalroniaDataContext dc)
		{
			String[] columnsCSVHeader = null;

			// The client code is read once per call from the "clientcode" setting, and the same
			// value picks both the header and the row layout, so the two can never disagree within
			// one export.
			var clientCode = ClientCodeHelper.GetClientCode(SettingsHelper.LoadSetting("clientcode", dc));

			// VALNENIX gets the order's individual prices, its tonnage limits, the last rental
			// charge and the last delivery date. Every other client gets the ex-VAT, VAT and
			// inc-VAT price split plus permit and collection-job columns.
			if (clientCode == ClientCode.VALNENIX)
			{
				// 35 columns; the price and tonnage columns from "Del Price" to "Tonnage Max" come
				// from the order record rather than from the SkipOrderProduct row.
				columnsCSVHeader = new String[]{
									"Skip Order Id",
									"Order No",
									"Last Job TicketNo",
									"Last Job Date Taken",
									"Days Old",
									"Last Job Type",
									"Last Job Status",
									"Account Code",
									"Account Name",
									"Address No",
									"Delivery Name",
									"Delivery Line 1",
									"Delivery PostCode",
									"Product",
									"Waste Type",
									"Price",
									"Del Price",
									"Exc Price",
									"Col Price",
									"WL Price",
									"Rep Price",
									"Tonnage",
									"Tonnage Over",
									"Tonnage Min",
									"Tonnage Max",
									"Area",
									"Supplier",
									"Rental Charge Last Date",
									"Last Rental Charge",
									"Last Del Date",
									"Container No",
									"Ext1",
									"Ext2",
									"Ext3",
									"Outlet",
								};
			}
			else
			{
				// 30 columns; anyone adding a column here must add a value at the same position in
				// both non-VALNENIX AppendRecord calls below.
				columnsCSVHeader = new String[]{
									"Skip Order Id",
									"Order No",
									"Last Job TicketNo",
									"Last Job Date Taken",
									"Days Old",
									"Last Job Type",
									"Last Job Status",
									"Account Code",
									"Account Name",
									"Address No",
									"Delivery Name",
									"Delivery Line 1",
									"Delivery PostCode",
									"Product",
									"Waste Type",
									"Price ex VAT",
									"VAT Amount",
									"Price inc VAT",
									"Area",
									"Supplier",
									"Rental Charge Last Date",
									"Container No",
									"Ext1",
									"Ext2",
									"Ext3",
									"Permit Required",
									"COL Job Booked",
									"COL Job Date",
									"Outlet",
									"Sales Rep",
								};
			}


			// Both builders are created, but only the one matching the output type gets written to
			// and returned.
			CsvBuilder csvBldr = new CsvBuilder();
			TsvBuilder tsvBldr = new TsvBuilder();

            // Any output type other than CSV, not only TSV, takes the tab-separated branch.
            if (type == FileOutputType.CSV)
            {
                // The header goes in before any data row, so it is always the first record even
                // when the data list is empty.
                csvBldr.AppendRecord(columnsCSVHeader);

                foreach (var item in data)
                {
					if (clientCode == ClientCode.VALNENIX)
					{
						// Finds the newest rental line on this order: non-deleted product items on
						// non-deleted skip-ticket transactions whose unit of sale is RENTD, RENTW
						// or RENTM, sorted by event timestamp newest first; FirstOrDefault gives
						// null when none match, which leaves "Last Rental Charge" empty.
						var lastRentalCharge = dc.TransactionItems.Where(a => a.Deleted == false
						 && a.Transaction != null
						 && a.Transaction.SkipOrderId == item.Id
						 && a.Transaction.EventTypeId == (int)EventType.SkipTicket
						 && a.EventItemTypeId == (int)ItemType.Product
						 && (a.UnitOfSaleCode == "RENTD" || a.UnitOfSaleCode == "RENTW" || a.UnitOfSaleCode == "RENTM")
						 && a.Deleted == false && a.Transaction.Deleted == false).OrderByDescending(a => a.Transaction.EventTimestamp).FirstOrDefault();

						// DateTime.Now is read again for each row, so in a long export rows can be
						// checked against slightly different times; a null job leaves "Last Del
						// Date" empty through the null-conditional operators.
						var DeliveryJob = SkipJobHelper.GetLastDelJobForOrder(item.Id, DateTime.Now, dc);



						// This order lookup, the rental query and the delivery job lookup all run
						// once per row, so a VALNENIX export of 100 orders makes 300 separate
						// lookups.
						var Order = GetOrderFromId(item.Id, dc);

						// The 35 values line up with the VALNENIX header. If no order is found,
						// its price and tonnage columns are left empty. "Last Del Date" uses the
						// vehicle schedule date when the delivery job has one, and otherwise the
						// job's own date.
						csvBldr.AppendRecord(item.Id,
										item.OrderNo,
										item.LastJobTicketNo,
										item.LastJobDateTaken,
										item.DaysOld,
										item.LastJobType,
										item.LastJobStatus,
										item.AccountCode,
										item.AccountName,
										item.AddressNo,
										item.DeliveryName,
										item.DeliveryLine1,
										item.DeliveryPostCode,
										item.Product,
										item.WasteTypeCode,
										item.Price,
										Order?.DeliveryPrice,
										Order?.ExchangePrice,
										Order?.CollectionPrice,
										Order?.WaitandLoadPrice,
										Order?.RepositionPrice,
										Order?.TonnageChargeValue,
										Order?.TonnageOverTNS,
										Order?.TonnageMin,
										Order?.TonnageMax,
										item.Area,
										item.Supplier,
										item.RentalChargeLastDate,
										lastRentalCharge?.TotalPrice,
										DeliveryJob?.VehicleSchedule != null ? DeliveryJob?.VehicleSchedule.Date : DeliveryJob?.Date,
										item.ContainerNo,
										item.ExtRef1,
										item.ExtRef2,
										item.ExtRef3,
										item.Outlet
										);
					}
					else
					{
                        // The 30 values line up with the non-VALNENIX header. "Price inc VAT"
                        // takes item.Price, the same field the VALNENIX "Price" column uses.
                        csvBldr.AppendRecord(item.Id,
                                        item.OrderNo,
                                        item.LastJobTicketNo,
                                        item.LastJobDateTaken,
                                        item.DaysOld,
                                        item.LastJobType,
                                        item.LastJobStatus,
                                        item.AccountCode,
                                        item.AccountName,
                                        item.AddressNo,
                                        item.DeliveryName,
                                        item.DeliveryLine1,
                                        item.DeliveryPostCode,
                                        item.Product,
                                        item.WasteTypeCode,
                                        item.PriceExVat,
										item.VatAmount,
										item.Price,
										item.Area,
                                        item.Supplier,
                                        item.RentalChargeLastDate,
                                        item.ContainerNo,
                                        item.ExtRef1,
                                        item.ExtRef2,
                                        item.ExtRef3,
										item.PermitRequired.ToString(),
										item.NextColJob.ToString(),
										item.NextColJobDate,
										item.Outlet,
										item.SalesRep
                                        );
					}


				}

                // Only the CSV builder's text is returned here; the TSV builder stays empty.
                return csvBldr.ToString();
            }
            else
            {
                // The TSV output uses the same header array as CSV, so both formats give the same
                // column names for a client code.
                tsvBldr.AppendRecord(columnsCSVHeader);

                foreach (var item in data)
                {
                    // The TSV rows use the same value layout as the CSV rows for the client code,
                    // so they line up with the chosen header.
                    if (clientCode == ClientCode.VALNENIX)
                    {
                        // Same filter and newest-first order as the CSV branch; a change to which
                        // rental units count must be made in both copies.
                        var lastRentalCharge = dc.TransactionItems.Where(a => a.Deleted == false
                         && a.Transaction != null
                         && a.Transaction.SkipOrderId == item.Id
                         && a.Transaction.EventTypeId == (int)EventType.SkipTicket
                         && a.EventItemTypeId == (int)ItemType.Product
                         && (a.UnitOfSaleCode == "RENTD" || a.UnitOfSaleCode == "RENTW" || a.UnitOfSaleCode == "RENTM")
                         && a.Deleted == false && a.Transaction.Deleted == false).OrderByDescending(a => a.Transaction.EventTimestamp).FirstOrDefault();

                        // As in the CSV branch, a null delivery job gives an empty "Last Del
                        // Date", and the vehicle schedule date wins over the job date when a
                        // schedule is present.
                        var DeliveryJob = SkipJobHelper.GetLastDelJobForOrder(item.Id, DateTime.Now, dc);

                        // A null order leaves the ten order-based price and tonnage columns empty
                        // in this row.
                        var Order = GetOrderFromId(item.Id, dc);

                        // The 35 values follow the VALNENIX header order, the same as the CSV row.
                        tsvBldr.AppendRecord(item.Id,
                                        item.OrderNo,
                                        item.LastJobTicketNo,
                                        item.LastJobDateTaken,
                                        item.DaysOld,
                                        item.LastJobType,
                                        item.LastJobStatus,
                                        item.AccountCode,
                                        item.AccountName,
                                        item.AddressNo,
                                        item.DeliveryName,
                                        item.DeliveryLine1,
                                        item.DeliveryPostCode,
                                        item.Product,
                                        item.WasteTypeCode,
                                        item.Price,
                                        Order?.DeliveryPrice,
                                        Order?.ExchangePrice,
                                        Order?.CollectionPrice,
                                        Order?.WaitandLoadPrice,
                                        Order?.RepositionPrice,
                                        Order?.TonnageChargeValue,
                                        Order?.TonnageOverTNS,
                                        Order?.TonnageMin,
                                        Order?.TonnageMax,
                                        item.Area,
                                        item.Supplier,
                                        item.RentalChargeLastDate,
                                        lastRentalCharge?.TotalPrice,
                                        DeliveryJob?.VehicleSchedule != null ? DeliveryJob?.VehicleSchedule.Date : DeliveryJob?.Date,
                                        item.ContainerNo,
                                        item.ExtRef1,
                                        item.ExtRef2,
                                        item.ExtRef3,
                                        item.Outlet
                                        );
                    }
                    else
                    {
                    // The 30 values follow the non-VALNENIX header. PermitRequired and NextColJob
                    // are written as their ToString text, and "Price inc VAT" takes item.Price.
                    tsvBldr.AppendRecord(item.Id,
                                    item.OrderNo,
                                    item.LastJobTicketNo,
                                    item.LastJobDateTaken,
                                    item.DaysOld,
                                    item.LastJobType,
                                    item.LastJobStatus,
                                    item.AccountCode,
                                    item.AccountName,
                                    item.AddressNo,
                                    item.DeliveryName,
                                    item.DeliveryLine1,
                                    item.DeliveryPostCode,
                                    item.Product,
                                    item.WasteTypeCode,
                                    item.PriceExVat,
                                    item.VatAmount,
                                    item.Price,
                                    item.Area,
                                    item.Supplier,
                                    item.RentalChargeLastDate,
                                    item.ContainerNo,
                                    item.ExtRef1,
                                    item.ExtRef2,
                                    item.ExtRef3,
									item.PermitRequired.ToString(),
									item.NextColJob.ToString(),
									item.NextColJobDate,
									item.Outlet,
									item.SalesRep
                                    );
                    }
                }

                // Returns only the tab-separated text; the CSV builder is unused on this path.
                return tsvBldr.ToString();
            }
        }



        /// <summary>
        /// Flattens the grouped report into one record per transaction, walking group, then
        /// sub-item, then transaction in list order; the group and sub-item levels add no rows or
        /// subtotals of their own.
        /// </summary>
        public static string GetSkipTransactionReport_ForCommaSeparatedExport(FileOutputType type, List<FenbeNia.Transactions.TransactionSkipReportHelper.GroupedHeaderOut> data, ZalroniaDataContext dc)
		{
			String[] columnsCSVHeader = null;

			// 14 columns, the same for every client code, matched one to one by the values in both
			// AppendRecord calls below.
			columnsCSVHeader = new String[]{
								"Date",
								"Product",
								"Unit",
								"Account No",
								"Address Name",
								"Ticket No",
								"Quantity",
								"PPU",
								"Disp R",
								"Disp C",
								"Profit",
								"Nett",
								"NetWeight",
								"Pay Type",
							};

			// As in the on-site export, only one of the two builders is filled, chosen by the
			// output type.
			CsvBuilder csvBldr = new CsvBuilder();
			TsvBuilder tsvBldr = new TsvBuilder();

			// Any type other than CSV falls through to the tab-separated output.
			if (type == FileOutputType.CSV)
			{
				csvBldr.AppendRecord(columnsCSVHeader);

				// A group with no sub-items, or a sub-item with no transactions, adds nothing;
				// empty data gives only the header line.
				foreach (var item in data)
				{
					foreach (var sub in item.SubItems)
					{
						foreach (var trans in sub.Transactions)
						{

							// Quantity and NetWeight are checked for null and written as an empty
							// string; Product, UnitofSale, AccountNo, AddressName, TicketNo, PPU,
							// DispR, DispC and PaymentTypeDescription are turned to strings with
							// no check, while Date, Profit and Nett are passed as they are for the
							// builder to format.
							csvBldr.AppendRecord(
                            trans.Date,
							trans.Product.ToString(),
							trans.UnitofSale.ToString(),
							trans.AccountNo.ToString(),
							trans.AddressName.ToString(),
							trans.TicketNo.ToString(),
							trans.Quantity != null ? trans.Quantity.ToString() : "",
							trans.PPU.ToString(),
							trans.DispR.ToString(),
							trans.DispC.ToString(),
							trans.Profit,
							trans.Nett,
							trans.NetWeight != null ? trans.NetWeight.ToString() : "",
							trans.PaymentTypeDescription.ToString()
							);
						}
					}
				}

				// The CSV text holds the header plus one line per transaction across all groups.
				return csvBldr.ToString();
			}
			else
			{
				// The TSV header is the same 14-name array as in the CSV branch.
				tsvBldr.AppendRecord(columnsCSVHeader);

				foreach (var item in data)
				{
					foreach (var sub in item.SubItems)
					{
						foreach (var trans in sub.Transactions)
						{

							// Same 14 values in the same order as the CSV record, with the same
							// null handling for Quantity and NetWeight, so both formats hold
							// identical data.
							tsvBldr.AppendRecord(
								trans.Date,
								trans.Product.ToString(),
								trans.UnitofSale.ToString(),
								trans.AccountNo.ToString(),
								trans.AddressName.ToString(),
								trans.TicketNo.ToString(),
								trans.Quantity != null ? trans.Quantity.ToString() : "",
								trans.PPU.ToString(),
								trans.DispR.ToString(),
								trans.DispC.ToString(),
								trans.Profit,
								trans.Nett,
								trans.NetWeight != null ? trans.NetWeight.ToString() : "",
								trans.PaymentTypeDescription.ToString()
							);
						}
					}
				}
				// Returns the tab-separated text; the CSV builder stays empty on this path.
				return tsvBldr.ToString();
			}
		}
    }
}
