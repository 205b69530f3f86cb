/*
 * Builds the HTML summary for one duty-of-care record and keeps duty-of-care data in step with
 * trade contracts. GetDocumentInfo loads the record and writes a left panel of contract or skip
 * order details. It then writes a right panel with the reference, dates, de-duplicated EWC codes,
 * product codes and SIC code, taking items either from the record's own contract or order or from
 * every contract or order found for its address. Other methods set the next due date on live
 * contracts from their latest record and mark records as signed, one or many, saving each change
 * at once. Two private helpers turn a frequency code or name into a yearly count or a display
 * name.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.Text;
using System.Web;
using Zalronia.DataBase;

namespace FenbeNia.Modules.DutyOfCare
{
    public partial class DutyofCareHelper
    {
        /// <summary>
        /// The string parameters from contractNumber to supplier are row labels and column
        /// headings; they are written into the HTML as given, while values read from the record are
        /// HTML-encoded. Returns an empty string when no record has this id; otherwise the two
        /// floated panels are closed by a clearing div.
        /// </summary>
        public static string GetDocumentInfo(int id, int? moduleTypeEnumId, string contractNumber, string customerOrderRef, string startDate,
                                             string endDate, string orderNo, string date, string dutyOfCare, string dateFrom, string dateTo,
                                             string ewcCode, string product, string sicCode, string account, string address, string supplier,
                                             ZalroniaDataContext sdc)
        {

            // Every later branch reads this record's TradeContract, SkipOrder, Address and
            // RunType.
            var item = sdc.DutyofCares.FirstOrDefault(x => x.Id == id);
            if (item == null) return "";

            var sb = new StringBuilder();
            sb.AppendLine(string.Format("<div class='tbLeft'>"));
            sb.Append("<table class='genericTable'>");
            // These two lists are filled only in the address branches below and are read again
            // when products are gathered, so those later loops add nothing when they stay empty.
            List<TradeContract> TradeContractRecords = new List<TradeContract>();
            List<SkipOrder> SkipOrderRecords = new List<SkipOrder>();

            // A module type that is neither Trade nor Skip leaves the left table empty apart from
            // its opening and closing tags, and it also skips the product section.
            if (moduleTypeEnumId == (int) Zalronia.Core.ModuleType.Trade)
            {
                sb.AppendLine("<tr><td colspan='2'><h5>Contract Details</h5></td></tr>");
                if (item.TradeContract != null)
                {
                    // A record tied to one contract shows that contract's details; otherwise the
                    // record stands for an address and lists every contract found for it.
                    sb = SetContractDetails(sb, item.TradeContract, contractNumber, customerOrderRef, startDate, endDate, account, address, supplier, true, false);
                }
                else if (item.Address != null)
                {
                    // The account, address and supplier block is built from the first contract
                    // only, and FirstOrDefault passes null when none is found.
                    TradeContractRecords = GetDOCTradeContractsByDocId(id, sdc);
                    sb.AppendLine("<tr><table class='genericTable'>");
                    DisplayAccountAndAddress(sb, TradeContractRecords.FirstOrDefault(), null, account, address, supplier);
                    // Heading row for the per-contract rows that the loop below appends, one row
                    // set per contract.
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td><b>{1}</b></td><td><b>{2}</b></td><td><b>{3}</b></td>", contractNumber, customerOrderRef, startDate, endDate));
                    foreach (var TradeContractRecord in TradeContractRecords)
                    {
                        sb = SetContractDetailsBySite(sb, TradeContractRecord);
                    }
                    sb.AppendLine(string.Format("</table></tr>"));
                }
            }
            else if (moduleTypeEnumId == (int) Zalronia.Core.ModuleType.Skip)
            {
                sb.AppendLine("<tr><td colspan='2'><h5>Order Details</h5></td></tr>");
                if (item.SkipOrder != null)
                {
                    sb = SetSkipOrderDetails(sb, item.SkipOrder, orderNo, customerOrderRef, date, account, address, supplier, true, false);
                }
                else if (item.Address != null)
                {
                    // Same pattern as the trade branch, using the skip orders found for this
                    // record's address.
                    SkipOrderRecords = GetDOCSkipOrdersByDocId(item.Id, sdc);
                    sb.AppendLine("<tr><table class='genericTable'>");
                    DisplayAccountAndAddress(sb, null, SkipOrderRecords.FirstOrDefault(), account, address, supplier);
                    // Heading row with three columns, one fewer than the trade heading because
                    // there is no end date.
                    sb.AppendLine(string.Format("<tr><td><b>{0}</b></td><td><b>{1}</b></td><td><b>{2}</b></td>", orderNo, customerOrderRef, date));
                    foreach (var SkipOrderRecord in SkipOrderRecords)
                    {
                        sb = SetSkipOrderDetailsBySite(sb, SkipOrderRecord);
                    }
                    sb.AppendLine(string.Format("</table></tr>"));
                }
            }

            sb.AppendLine(string.Format("</table>"));
            sb.AppendLine(string.Format("</div>"));

            // Right hand side - Duty Period
            sb.AppendLine(string.Format("<div class='tbRight'>"));
            sb.AppendLine(string.Format("<table class='genericTable'>"));
            sb.AppendLine("<tr><td colspan='2'><h5>Selected Duty Of Care</h5></td></tr>");

            sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", dutyOfCare, HttpUtility.HtmlEncode(item.DOCRef)));
            // ToShortDateString formats with the current culture, and a missing date leaves the
            // cell blank.
            sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", dateFrom, item.DateFrom.HasValue ? item.DateFrom.Value.ToShortDateString() : ""));
            sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", dateTo, item.DateTo.HasValue ? item.DateTo.Value.ToShortDateString() : ""));
            sb.AppendLine("<tr><td colspan='2'>&nbsp;</td></tr>");

            // ewcCodeCodes and ewcCodeDescriptions are parallel lists: index i of one always pairs
            // with index i of the other.
            var ewcCodeCodes = new List<string>();
            var ewcCodeDescriptions = new List<string>();
            var prodCodes = new List<string>();

            // Product
            var docProducts = new List<DoCProductData>();
            var docHelperProducts = new List<DoCProductData>();

            // Items come from one of four sources: each address contract's collections, the
            // record's own contract, each address skip order's jobs, or the record's own skip
            // order.
            if (moduleTypeEnumId == (int) Zalronia.Core.ModuleType.Trade)
            {
                //loop through trade sites
                if (item.RunType == (int)Zalronia.Core.DutyOfCareType.Address)
                {
                    List<TradeContractItem> trdContrItem = new List<TradeContractItem>();

                    foreach (var cols in TradeContractRecords)
                    {
                        // Takes the contract items linked from this contract's address collections
                        // that are not deleted. The list is rebuilt for each contract and appended
                        // to docProducts.
                        trdContrItem = cols.Address.Collections.Where(a => a.Deleted == false && a.TradeContractItem != null).Select(a => a.TradeContractItem).ToList();
                        if (trdContrItem != null && trdContrItem.Count() > 0)
                        {
                            // The filter is a conditional: an item that is not deleted, not
                            // excluded from duty of care and has a product is kept only if its
                            // product code is not in excludeProds. Any other item is kept when it
                            // has no unit of sale or its unit code is not in excludeUnits. The
                            // grouping key includes quantity, frequency and reference, but only
                            // four fields are projected. Groups that differ only in those fields
                            // therefore produce repeated entries, which the loop further down
                            // removes.
                            docHelperProducts = (from p in trdContrItem
                                                 where (!p.Deleted && !p.ExcludeFromDOC && p.Product != null) ? !excludeProds.Contains(p.Product.Code) : (p.UnitOfSale == null || !excludeUnits.Contains(p.UnitOfSale.Code))
                                                 group p by new { Product = p.ProductId.HasValue ? p.Product.Code : "", EWCCode = p.EWCCodeId.HasValue ? p.EWCCode.Code.Trim() : "", EWCDescription = p.EWCCodeId.HasValue ? p.EWCCode.Description : "", WasteType = ProductHelper.GetProductCode(p.WasteTypeId, sdc), WasteDescription = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, sdc), PrdContainer = p.ProductId.HasValue ? p.Product.Container : false, p.QtyOfBins, p.Qty, p.Frequency, p.OverridePricePerUnitFrequency, p.ExternalReference } into g
                                                 select new DoCProductData { ProductName = g.Key.Product, EWCCode = g.Key.EWCCode, EWCDescription = g.Key.EWCDescription, WasteType = g.Key.WasteType }).ToList();

                            docProducts.AddRange(docHelperProducts);

                        }
                    }
                }
                else
                {
                    // This is the same query as above, run over the items of the record's own
                    // trade contract.
                    docProducts = (from p in item.TradeContract.TradeContractItems
                                   where (!p.Deleted && !p.ExcludeFromDOC && p.Product != null) ? !excludeProds.Contains(p.Product.Code) : (p.UnitOfSale == null || !excludeUnits.Contains(p.UnitOfSale.Code))
                                   group p by new { Product = p.ProductId.HasValue ? p.Product.Code : "", EWCCode = p.EWCCodeId.HasValue ? p.EWCCode.Code.Trim() : "", EWCDescription = p.EWCCodeId.HasValue ? p.EWCCode.Description : "", WasteType = ProductHelper.GetProductCode(p.WasteTypeId, sdc), WasteDescription = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, sdc), PrdContainer = p.ProductId.HasValue ? p.Product.Container : false, p.QtyOfBins, p.Qty, p.Frequency, p.OverridePricePerUnitFrequency, p.ExternalReference }
                                       into g
                                       select new DoCProductData { ProductName = g.Key.Product, EWCCode = g.Key.EWCCode, EWCDescription = g.Key.EWCDescription, WasteType = g.Key.WasteType }).ToList();
                }

            }
            else if (moduleTypeEnumId == (int) Zalronia.Core.ModuleType.Skip)
            {
                //loop through skip sites
                if (item.RunType == (int)Zalronia.Core.DutyOfCareType.Address)
                {

                    // Produces one SkipJobs collection for each non-deleted skip order. Each
                    // collection is queried on its own and the results are appended.
                    var skipsCols = SkipOrderRecords.Where(a => !a.Deleted).Select(a => a.SkipJobs).ToList();
                    var docProducts2 = new List<DoCProductData>();

                    foreach (var cols2 in skipsCols)
                    {
                        // Skip jobs are filtered only by deletion and by the product code against
                        // excludeProds, and a job with no product is kept. The EWC code comes from
                        // the job's parent skip order, not from the job.
                        docProducts2 = (from p in cols2
                                        where !p.Deleted && (p.Product == null || !excludeProds.Contains(p.Product.Code))
                                        group p by new { Product = p.ProductId.HasValue ? p.Product.Code : "", EWCCode = p.SkipOrder.EWCCode != null ? p.SkipOrder.EWCCode.Code.Trim() : "", EWCDescription = p.SkipOrder.EWCCodeId.HasValue ? p.SkipOrder.EWCCode.Description : "", WasteType = ProductHelper.GetProductCode(p.WasteTypeId, sdc), WasteDescription = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, sdc), PrdContainer = p.ProductId.HasValue ? p.Product.Container : false } into g
                                        select new DoCProductData { ProductName = g.Key.Product, EWCCode = g.Key.EWCCode, EWCDescription = g.Key.EWCDescription, WasteType = g.Key.WasteType }).ToList();

                        docProducts.AddRange(docProducts2);
                    }
                }
                else
                {
                    docProducts = (from p in item.SkipOrder.SkipJobs
                                   where !p.Deleted && (p.Product == null || !excludeProds.Contains(p.Product.Code))
                                   group p by new { Product = p.ProductId.HasValue ? p.Product.Code : "", EWCCode = p.SkipOrder.EWCCode != null ? p.SkipOrder.EWCCode.Code.Trim() : "", EWCDescription = p.SkipOrder.EWCCodeId.HasValue ? p.SkipOrder.EWCCode.Description : "", WasteType = ProductHelper.GetProductCode(p.WasteTypeId, sdc), WasteDescription = ProductHelper.GetProductDescriptionFromId(p.WasteTypeId, sdc), PrdContainer = p.ProductId.HasValue ? p.Product.Container : false }
                                       into g
                                       select new DoCProductData { ProductName = g.Key.Product, EWCCode = g.Key.EWCCode, EWCDescription = g.Key.EWCDescription, WasteType = g.Key.WasteType }).ToList();
                }
            }

            // De-duplicates across every source, and empty codes and names are skipped. For an EWC
            // code seen twice, only the description from its first occurrence is kept. For
            // example, entries (A, desc1), (A, desc2), (B, desc3) give the codes A, B and the
            // descriptions desc1, desc3.
            foreach (var prod in docProducts)
            {
                if (!string.IsNullOrEmpty(prod.EWCCode) && !ewcCodeCodes.Contains(prod.EWCCode))
                {
                    ewcCodeCodes.Add(prod.EWCCode);
                    ewcCodeDescriptions.Add(prod.EWCDescription);
                }
                if (!string.IsNullOrEmpty(prod.ProductName) && !prodCodes.Contains(prod.ProductName))
                {
                    prodCodes.Add(prod.ProductName);
                }
            }

            // Each distinct EWC code gets its own row: code, a space, then its description.
            if (ewcCodeCodes.Any())
            {
                for (var i = 0; i < ewcCodeCodes.Count; i++)
                {
                    //Display EWC Code(s)
                    sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", ewcCode, HttpUtility.HtmlEncode(ewcCodeCodes[i] + " " + ewcCodeDescriptions[i])));
                }
            }

            if (prodCodes.Any())
            {
                // The codes are joined with a bare comma, so products X and Y show as "X,Y" in a
                // single row.
                var prods = string.Join(",", prodCodes.ToArray());
                //Display Product(s)
                sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", product, HttpUtility.HtmlEncode(prods)));
            }


            // Address records take their SIC code from their own address. Other records use the
            // contract's address first and fall back to the skip order's address only when there
            // is no contract.
            if (item.RunType == (int)Zalronia.Core.DutyOfCareType.Address)
            {
                if (item.Address != null)
                {
                    if (item.Address.SicCode != null)
                    {
                        // A row is written only when the SIC code string is non-empty.
                        if (!string.IsNullOrEmpty(item.Address.SicCode.Code))
                        {
                            sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", sicCode, HttpUtility.HtmlEncode(item.Address.SicCode.Code + " " + item.Address.SicCode.Description)));
                        }
                    }
                }
            }
            else
            {
                if (item.TradeContract != null)
                {
                    if (item.TradeContract.Address != null)
                    {
                        if (item.TradeContract.Address.SicCode != null)
                        {
                            if (!string.IsNullOrEmpty(item.TradeContract.Address.SicCode.Code))
                            {
                                sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", sicCode, HttpUtility.HtmlEncode(item.TradeContract.Address.SicCode.Code + " " + item.TradeContract.Address.SicCode.Description)));
                            }
                        }
                    }
                }
                else if (item.SkipOrder != null)
                {
                    if (item.SkipOrder.Address != null)
                    {
                        if (item.SkipOrder.Address.SicCode != null)
                        {
                            if (!string.IsNullOrEmpty(item.SkipOrder.Address.SicCode.Code))
                            {
                                sb.AppendLine(string.Format("<tr><td>{0}</td><td>{1}</td></tr>", sicCode, HttpUtility.HtmlEncode(item.SkipOrder.Address.SicCode.Code + " " + item.SkipOrder.Address.SicCode.Description)));
                            }
                        }
                    }
                }
            }
            // Closes the right panel; the clearing div stops the two floated panels from
            // overlapping the content that follows.
            sb.AppendLine(string.Format("</table></div><div style='clear:both;'></div>"));

            return sb.ToString();
        }

        /// <summary>
        /// Sets DutyOfCareDue on each live, non-deleted contract that needs duty of care and ends
        /// after today. The new date is addDays days after the latest DateTo among the contract's
        /// non-deleted records; for example, addDays 14 puts the due date 14 days after that latest
        /// DateTo. When userCompanyId is null, no company filter applies. Otherwise the company is
        /// matched through the contract items' outlets when retrieveCompanyViaOutletForTrade is
        /// true, or through the contract's account when it is false.
        /// </summary>
        public static void SetContractNextDocToMatchActualDoc(int addDays, int? userCompanyId, bool retrieveCompanyViaOutletForTrade, string username, ZalroniaDataContext dc)
        {

            // The query is deferred, so it runs when the foreach below starts to enumerate it.
            var contracts = dc.TradeContracts.Where(a =>
                                      a.Deleted == false &&
                                      a.Live == true &&
                                      a.DutyOfCareRequired == true &&
                                      a.EndDate > DateTime.Today &&
                                      ((userCompanyId.HasValue)
                                           ? (retrieveCompanyViaOutletForTrade)
                                                 ? a.TradeContractItems.Any(
                                                     i =>
                                                     i.Deleted == false && i.Outlet != null &&
                                                     i.Outlet.CompanyId.HasValue
                                                         ? i.Outlet.CompanyId == userCompanyId
                                                         : true)
                                                 : (a.Account != null
                                                        ? a.Account.CompanyId == userCompanyId
                                                        : true)
                                           : true)
                );

            foreach (var contract in contracts)
            {
                // Each contract gets its own query ordered by DateTo descending. When the contract
                // has no non-deleted record, FirstOrDefault yields null and the contract is left
                // unchanged.
                var lastDate =
                    dc.DutyofCares.Where(a => a.Deleted == false && a.ContractId == contract.Id).OrderByDescending(
                        a => a.DateTo).Select(a => a.DateTo).FirstOrDefault();

                if (lastDate.HasValue)
                {
                    contract.DutyOfCareDue = lastDate.Value.AddDays(addDays);
                    contract.LastModified = DateTime.Now;
                    contract.LastModifiedBy = username;
                    // Changes are saved once per contract inside the loop, so contracts updated
                    // before a failing save stay saved.
                    dc.SubmitChanges();
                }
            }
        }


        /// <summary>
        /// Finds the first non-deleted record whose trimmed DOCRef exactly equals contractRef.
        /// contractRef itself is not trimmed, so surrounding spaces in it prevent a match. Returns
        /// the signed record's Id, or null if none matched.
        /// </summary>
        public static int? SignDoc(string contractRef, ZalroniaDataContext dc)
        {
            var item = dc.DutyofCares.FirstOrDefault(a => a.DOCRef != null && a.DOCRef.Trim() == contractRef && a.Deleted == false);
            if (item != null)
            {
                item.Signed = true;
                // SignedDate is the server's local time. Signing an already signed record simply
                // overwrites this date.
                item.SignedDate = DateTime.Now;
                dc.SubmitChanges();
                return item.Id;
            }
            return null;
        }

        /// <summary>
        /// This overload looks the record up by id alone, with no check on the Deleted flag, unlike
        /// the string overload and SignMultipleDocs.
        /// </summary>
        public static int? SignDoc(long? id, ZalroniaDataContext dc)
        {
            var item = dc.DutyofCares.FirstOrDefault(a => a.Id == id);
            if (item != null)
            {
                item.Signed = true;
                item.SignedDate = DateTime.Now;
                dc.SubmitChanges();
                return item.Id;
            }
            return null;
        }

        /// <summary>
        /// Returns the ids actually signed. Ids that are deleted or not found are left out, and a
        /// repeated id is signed and returned once, because the records come from a single Where
        /// query.
        /// </summary>
        public static List<int> SignMultipleDocs(int[] selectedIds, ZalroniaDataContext dc)
        {
            var items = dc.DutyofCares.Where(a => a.Deleted == false && selectedIds.Contains(a.Id)).ToList();
            var signedIds = new List<int>();
            foreach (var item in items)
            {
                item.Signed = true;
                item.SignedDate = DateTime.Now;
                // Saving inside the loop means that records signed before a failing save stay
                // signed, even though the method then returns no list.
                dc.SubmitChanges();
                signedIds.Add(item.Id);
            }
            return signedIds;
        }


        /// <summary>
        /// Turns a frequency into collections per year, given either as a code "1" to "5" or as a
        /// name such as "Weekly" or "Tri Weekly". overridetype is used only when type is null or
        /// empty. For example, type "" with overridetype "3" gives "17.3", which is 52 weeks
        /// divided by 3. Fortnightly gives 26, four-weekly gives 13 and monthly gives 12.
        /// </summary>
        private static string ChangeFrequency(string type, string overridetype)
        {
            string type2 = type;
            if (string.IsNullOrEmpty(type))
            {
                type2 = overridetype;
            }
            switch (type2)
            {
                case "1":
                    {
                        return "52";
                    }
                case "2":
                    {
                        return "26";
                    }
                case "3":
                    {
                        return "17.3";
                    }
                case "4":
                    {
                        return "13";
                    }
                case "5":
                    {
                        return "12";
                    }
                case "Weekly":
                    {
                        return "52";
                    }
                case "Fortnightly":
                    {
                        return "26";
                    }
                case "TriWeekly":
                    {
                        return "17.3";
                    }
                case "Tri Weekly":
                    {
                        return "17.3";
                    }
                case "FourWeekly":
                    {
                        return "13";
                    }
                case "Four Weekly":
                    {
                        return "13";
                    }
                case "Monthly":
                    {
                        return "12";
                    }
                default:
                    {
                        return "type";
                    }
            }
        }

        /// <summary>
        /// Maps the codes "1" to "5" to display names, taking overridetype when type is null or
        /// empty. Any other value, including a name that is already readable, is returned
        /// unchanged; for example, "Monthly" stays "Monthly" and "5" becomes "Monthly".
        /// </summary>
        private static string ChangeFrequencyToString(string type, string overridetype)
        {
            string type2 = type;
            if (string.IsNullOrEmpty(type))
            {
                type2 = overridetype;
            }
            switch (type2)
            {
                case "1":
                    {
                        return "Weekly";
                    }
                case "2":
                    {
                        return "Fortnightly";
                    }
                case "3":
                    {
                        return "Tri Weekly";
                    }
                case "4":
                    {
                        return "Four Weekly";
                    }
                case "5":
                    {
                        return "Monthly";
                    }
            }
            return type2;
        }



    }
}
